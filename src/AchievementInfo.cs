/// <summary>
/// Achievement row: the same columns as a task row.
/// </summary>
public class AchievementInfo : TaskInfo
{
}
