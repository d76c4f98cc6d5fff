/*
 * Every method locks the same list, so a callback thread can append while the main thread reads
 * and removes. The reader takes GetInfo(0) and then calls DelInfo, and each of these takes the
 * lock on its own.
 */
using System.Collections.Generic;

/// <summary>
/// 云端回复的消息队列：回调线程放入，AVOSCloudReq.Update每帧从队首取出处理
/// </summary>
public class MessageManager
{
    // 第一次使用可能就在回调线程里，所以直接创建
    private static MessageManager instance = new MessageManager();
    private List<MessageInfo> infoList = new List<MessageInfo>();

    public static MessageManager getInstance()
    {
        return instance;
    }

    public void AddInfo(MessageInfo info)
    {
        lock (infoList)
        {
            infoList.Add(info);
        }
    }

    public int GetCount()
    {
        lock (infoList)
        {
            return infoList.Count;
        }
    }

    public MessageInfo GetInfo(int index)
    {
        lock (infoList)
        {
            // An out-of-range index, including any index when the queue is empty, returns null
            // instead of throwing.
            if (index < 0 || index >= infoList.Count)
            {
                return null;
            }
            return infoList[index];
        }
    }

    // 删除队首的消息
    public void DelInfo()
    {
        lock (infoList)
        {
            // On an empty queue DelInfo does nothing.
            if (infoList.Count > 0)
            {
                infoList.RemoveAt(0);
            }
        }
    }
}
