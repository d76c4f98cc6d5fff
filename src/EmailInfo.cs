/// <summary>
/// Mail content: the same fields as a notice.
/// </summary>
public class EmailInfo : NoticeInfo
{
}
