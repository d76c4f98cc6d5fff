/*
 * The shared reader for email and notice rows. ReadInfo fills in the common columns and passes
 * IsRead to the subclass, because each row type keeps its own flag.
 */
using System.Collections.Generic;
using AVOSCloud;

/// <summary>
/// 公告形式的行（邮件、公告）：标题、内容、是否已读
/// </summary>
public abstract class NoticeInfoManager<T> : CloudInfoManager<T> where T : NoticeInfo, new()
{
    protected override T ReadInfo(AVObject obj)
    {
        T info = new T();
        info.ObjectID = obj.ObjectId;
        // The ID is read as a long here, whereas map and prop IDs are read as int.
        info.ID = obj.Get<long>("ID");
        info.Title = obj.Get<string>("Title");
        info.Content = obj.Get<string>("Content");
        SetIsRead(info, obj.Get<bool>("IsRead"));
        return info;
    }

    // 邮件和公告各有自己的IsRead
    protected abstract void SetIsRead(T info, bool isRead);

    public int GetCount()
    {
        return GetInfoCount();
    }

    // 清空列表
    public void DelInfo()
    {
        // Swaps in a new empty list instead of clearing the old one.
        infoList = new List<T>();
    }
}
