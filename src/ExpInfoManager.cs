/// <summary>
/// 经验表 (Csv/ExpInfo): LvInfo rows whose Param1 is the exp a hero or pet needs to leave Lv at
/// Level (1-3, Lv 1-100).
/// </summary>
public class ExpInfoManager : CsvInfoManager<ExpInfoManager, LvInfo>
{
    public ExpInfoManager() : base("ExpInfo")
    {
    }

    public double GetNeedExp(int level, int lv)
    {
        return listInfo.Find(info => info.Level == level && info.Lv == lv).Param1;
    }
}
