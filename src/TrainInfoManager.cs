/// <summary>
/// 训练表 (Csv/TrainInfo): the cost, success rate and extra HP % of each training level 0-20.
/// </summary>
public class TrainInfoManager : CsvInfoManager<TrainInfoManager, TrainInfo>
{
    public TrainInfoManager() : base("TrainInfo")
    {
    }

    public TrainInfo GetInfoByLv(int lv)
    {
        return listInfo.Find(info => info.Lv == lv);
    }
}
