/// <summary>
/// 玩家的公告（云端AdInfo表）
/// </summary>
public class MyNoticeInfoManager : NoticeInfoManager<MyNoticeInfo>
{
    private static MyNoticeInfoManager instance;

    /// <summary>
    /// Spelled GetInstance, like the email manager.
    /// </summary>
    public static MyNoticeInfoManager GetInstance()
    {
        if (instance == null)
        {
            instance = new MyNoticeInfoManager();
        }
        return instance;
    }

    protected override void SetIsRead(MyNoticeInfo info, bool isRead)
    {
        info.IsRead = isRead;
    }
}
