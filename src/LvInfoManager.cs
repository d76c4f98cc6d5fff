/// <summary>
/// 等级表 (Csv/LvInfo): Param1-3 at each Level and Lv. Nothing reads it yet, so the table holds
/// no rows.
/// </summary>
public class LvInfoManager : CsvInfoManager<LvInfoManager, LvInfo>
{
    public LvInfoManager() : base("LvInfo")
    {
    }
}
