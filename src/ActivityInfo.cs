/// <summary>
/// Activity and gift row: the same columns as a task row.
/// </summary>
public class ActivityInfo : TaskInfo
{
}
