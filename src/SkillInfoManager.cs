/// <summary>
/// 技能表 (Csv/SkillInfo): every SkillID that PetConfig gives a pet.
/// </summary>
public class SkillInfoManager : CsvInfoManager<SkillInfoManager, SkillInfo>
{
    public SkillInfoManager() : base("SkillInfo")
    {
    }

    public SkillInfo GetInfoBySkillID(int skillID)
    {
        return listInfo.Find(info => info.ID == skillID);
    }
}
