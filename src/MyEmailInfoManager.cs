/// <summary>
/// 玩家的邮件（云端EmailInfo表）
/// </summary>
public class MyEmailInfoManager : NoticeInfoManager<MyEmailInfo>
{
    private static MyEmailInfoManager instance;

    /// <summary>
    /// Creates the instance lazily on the first call.
    /// </summary>
    public static MyEmailInfoManager GetInstance()
    {
        if (instance == null)
        {
            instance = new MyEmailInfoManager();
        }
        return instance;
    }

    /// <summary>
    /// Stores the read flag on an email row.
    /// </summary>
    protected override void SetIsRead(MyEmailInfo info, bool isRead)
    {
        info.IsRead = isRead;
    }
}
