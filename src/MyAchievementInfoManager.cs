/// <summary>
/// 玩家的成就进度（云端AchievementInfo表）
/// </summary>
public class MyAchievementInfoManager : TaskProgressManager<MyAchievementInfo>
{
    private static MyAchievementInfoManager instance;

    /// <summary>
    /// Creates the instance on the first call. Nothing guards against two threads making that first
    /// call at once.
    /// </summary>
    public static MyAchievementInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new MyAchievementInfoManager();
        }
        return instance;
    }

    /// <summary>
    /// The hook through which the base TaskProgressManager stores both counters and both flags on
    /// an achievement row.
    /// </summary>
    protected override void SetProgress(MyAchievementInfo info, int count1, int count2, bool isFinished, bool isGet)
    {
        info.Count1 = count1;
        info.Count2 = count2;
        info.IsFinished = isFinished;
        info.IsGet = isGet;
    }
}
