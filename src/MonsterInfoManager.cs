/// <summary>
/// 怪物表 (Csv/MonsterInfo): the stats of the monsters met on the maps, one row per pet Number
/// that MapInfo's Monster1-5 name.
/// </summary>
public class MonsterInfoManager : CsvInfoManager<MonsterInfoManager, MonsterInfo>
{
    public MonsterInfoManager() : base("MonsterInfo")
    {
    }

    public MonsterInfo GetInfoByNumber(int number)
    {
        return listInfo.Find(info => info.Number == number);
    }
}
