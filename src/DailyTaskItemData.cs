/*
 * Carries one daily-task row for the loop scroll view: its table index, the user record and the
 * task entry.
 */
using UnityEngine;

public class DailyTaskItemData : Syvenex_LoopItemData
{
    public string name = "-1";
    public int i;
    public UserInfo userInfo;
    public TaskInfo taskInfo;

    //构造函数
    public DailyTaskItemData(int i, UserInfo userInfo, TaskInfo taskInfo)
    {
        name = i.ToString();
        this.i = i;
        this.userInfo = userInfo;
        this.taskInfo = taskInfo;
    }
}
