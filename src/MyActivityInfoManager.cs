/// <summary>
/// 玩家的活动进度（云端ActivityInfo表）
/// </summary>
public class MyActivityInfoManager : TaskProgressManager<MyActivityInfo>
{
    private static MyActivityInfoManager instance;

    /// <summary>
    /// Creates the instance lazily the first time it is asked for.
    /// </summary>
    public static MyActivityInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new MyActivityInfoManager();
        }
        return instance;
    }

    /// <summary>
    /// Copies the two counters and the finished and collected flags onto an activity row for the
    /// base TaskProgressManager.
    /// </summary>
    protected override void SetProgress(MyActivityInfo info, int count1, int count2, bool isFinished, bool isGet)
    {
        info.Count1 = count1;
        info.Count2 = count2;
        info.IsFinished = isFinished;
        info.IsGet = isGet;
    }
}
