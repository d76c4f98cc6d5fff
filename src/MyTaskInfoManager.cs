/// <summary>
/// 玩家的日常任务进度（云端TaskInfo表）
/// </summary>
public class MyTaskInfoManager : TaskProgressManager<MyTaskInfo>
{
    private static MyTaskInfoManager instance;

    /// <summary>
    /// Creates the instance lazily on the first call.
    /// </summary>
    public static MyTaskInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new MyTaskInfoManager();
        }
        return instance;
    }

    /// <summary>
    /// Writes both counters and both flags onto a daily task row for the base TaskProgressManager.
    /// </summary>
    protected override void SetProgress(MyTaskInfo info, int count1, int count2, bool isFinished, bool isGet)
    {
        info.Count1 = count1;
        info.Count2 = count2;
        info.IsFinished = isFinished;
        info.IsGet = isGet;
    }
}
