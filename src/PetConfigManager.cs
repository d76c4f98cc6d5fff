/// <summary>
/// 宠物配置表 (Csv/PetConfig): the skill of a pet Number at a growth value (Gro × 10, 50-99). A row's
/// ID is 100000 + Number × 100 + Gro, the same form as a recruited pet's reward ID.
/// </summary>
public class PetConfigManager : CsvInfoManager<PetConfigManager, PetConfig>
{
    public PetConfigManager() : base("PetConfig")
    {
    }

    public PetConfig GetInfoByID(int number, int gro)
    {
        return listInfo.Find(info => info.ID == 100000 + number * 100 + gro);
    }
}
