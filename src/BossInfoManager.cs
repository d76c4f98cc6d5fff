/// <summary>
/// Boss表 (Csv/BossInfo): each map's boss (ID = MapInfo.BossID) as a monster row: the pet Number it
/// shows and its stats.
/// </summary>
public class BossInfoManager : CsvInfoManager<BossInfoManager, MonsterInfo>
{
    public BossInfoManager() : base("BossInfo")
    {
    }

    public MonsterInfo GetInfoByID(int id)
    {
        return listInfo.Find(info => info.ID == id);
    }
}
