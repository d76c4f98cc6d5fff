/// <summary>
/// 任务表 (Csv/TaskInfo): the check-in days (签到任务, 95101-95107) and the daily tasks (每日任务).
/// A reward slot with nothing in it has the type "空".
/// </summary>
public class TaskInfoManager : CsvInfoManager<TaskInfoManager, TaskInfo>
{
    public TaskInfoManager() : base("TaskInfo")
    {
    }

    public TaskInfo GetInfoByID(int id)
    {
        return listInfo.Find(info => info.TaskID == id);
    }
}
