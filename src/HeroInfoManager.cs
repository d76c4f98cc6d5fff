/// <summary>
/// 英雄表 (Csv/HeroInfo): the hero's stats at each Level (1-3) and Lv (1-100).
/// </summary>
public class HeroInfoManager : CsvInfoManager<HeroInfoManager, HeroInfo>
{
    public HeroInfoManager() : base("HeroInfo")
    {
    }

    public HeroInfo GetInfo(int level, int lv)
    {
        return listInfo.Find(info => info.Level == level && info.Lv == lv);
    }
}
