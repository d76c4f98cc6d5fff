/// <summary>
/// 英雄名字表 (Csv/HeroNameInfo): pairs of a boy name and a girl name for the create-role screen.
/// </summary>
public class HeroNameInfoManager : CsvInfoManager<HeroNameInfoManager, HeroNameInfo>
{
    public HeroNameInfoManager() : base("HeroNameInfo")
    {
    }
}
