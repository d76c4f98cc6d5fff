/*
 * Maps a cloud progress row onto a TaskInfo-derived T. The ID and Name columns become TaskID and
 * TaskType. The two counts and the two flags go to SetProgress, and each subclass decides where
 * they belong.
 */
using AVOSCloud;

/// <summary>
/// 任务形式的进度行（日常任务、活动、成就）：行的ID是任务ID，Name是任务类型
/// </summary>
public abstract class TaskProgressManager<T> : CloudInfoManager<T> where T : TaskInfo, new()
{
    protected override T ReadInfo(AVObject obj)
    {
        T info = new T();
        info.ObjectID = obj.ObjectId;
        info.TaskID = obj.Get<int>("ID");
        info.TaskType = obj.Get<string>("Name");
        SetProgress(info, obj.Get<int>("Count1"), obj.Get<int>("Count2"), obj.Get<bool>("IsFinished"), obj.Get<bool>("IsGet"));
        return info;
    }

    // 三种进度各有自己的计数和完成、领取标记
    protected abstract void SetProgress(T info, int count1, int count2, bool isFinished, bool isGet);

    /// <summary>
    /// Looks up by TaskID, the row's ID column, not by ObjectID.
    /// </summary>
    public T GetInfoByID(int id)
    {
        return infoList.Find(info => info.TaskID == id);
    }
}
