/// <summary>
/// Carries a main command type and a sub command type from AVOSCloudReq, each set and read
/// separately and starting at its enum's zero value.
/// </summary>
public class MessageInfo
{
    private AVOSCloudReq.MainCmdType mainCmdType;
    private AVOSCloudReq.SubCmdType subCmdType;

    public void Init()
    {

    }

    public AVOSCloudReq.MainCmdType MainCmdType
    {
        set { this.mainCmdType = value; }
        get { return this.mainCmdType; }
    }

    public AVOSCloudReq.SubCmdType SubCmdType
    {
        set { this.subCmdType = value; }
        get { return this.subCmdType; }
    }
}
