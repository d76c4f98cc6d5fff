/// <summary>
/// 活动表 (Csv/ActivityInfo): the gifts in task-shaped rows: 钻石礼包, 捉宠礼包 (90201-90206), 进化礼包
/// (90301-90306), 登录礼包 (90401-90407) and the timed gifts 计时礼包 (90501 on, consecutive;
/// TargetValue1 is the wait in seconds). A reward slot with nothing in it has the type "空".
/// </summary>
public class ActivityInfoManager : CsvInfoManager<ActivityInfoManager, ActivityInfo>
{
    public ActivityInfoManager() : base("ActivityInfo")
    {
    }

    public ActivityInfo GetInfoByID(int id)
    {
        return listInfo.Find(info => info.TaskID == id);
    }
}
