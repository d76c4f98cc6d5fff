/// <summary>
/// 成就表 (Csv/AchievementInfo): the achievements whose IDs the game advances (hero Lv 60001-60020,
/// AllHP 60101-60118, catches 60201-60213 and 60301, training 60401-60407, evolving 60501-60504,
/// fame 61401-61408), in task-shaped rows.
/// </summary>
public class AchievementInfoManager : CsvInfoManager<AchievementInfoManager, AchievementInfo>
{
    public AchievementInfoManager() : base("AchievementInfo")
    {
    }

    public AchievementInfo GetInfoByID(int id)
    {
        return listInfo.Find(info => info.TaskID == id);
    }
}
