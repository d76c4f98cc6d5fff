/*
 * Base for per-player lists read from cloud rows. ReadInfoJson builds a fresh list through the
 * subclass's ReadInfo and skips rows that return null, then swaps the list in. GetInfo and
 * GetInfoCount read the current list, and Release empties it.
 */
using System.Collections.Generic;
using AVOSCloud;
using LitJson;

/// <summary>
/// 云端行的列表：每个玩家数据管理器把一行读成一个信息对象，按下标取出
/// </summary>
public abstract class CloudInfoManager<T> where T : class
{
    // 读取时整表替换，云端回调在别的线程填表时主线程读到的总是完整的列表
    protected List<T> infoList = new List<T>();

    // 一行读成信息对象；不属于本表的行返回null
    protected abstract T ReadInfo(AVObject obj);

    public virtual void ReadInfoJson(IEnumerable<AVObject> objs)
    {
        List<T> list = new List<T>();
        foreach (AVObject obj in objs)
        {
            T info = ReadInfo(obj);
            if (info != null)
            {
                list.Add(info);
            }
        }
        infoList = list;
    }

    // 旧HTTP接口(HttpReq)的数据
    public void ReadInfoJson(JsonData data)
    {
        ReadInfoJson(JsonRow.ToAVObjects(data));
    }

    // 下标越界返回null
    public T GetInfo(int index)
    {
        // The field is read once into a local, so the bounds check and the indexing use the same
        // list even if a reload swaps it in between.
        List<T> list = infoList;
        if (index < 0 || index >= list.Count)
        {
            return null;
        }
        return list[index];
    }

    public int GetInfoCount()
    {
        return infoList.Count;
    }

    // 登录、换服前清空
    public void Release()
    {
        infoList = new List<T>();
    }
}
