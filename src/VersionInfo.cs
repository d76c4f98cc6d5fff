/// <summary>
/// Holds one version record of ID, name, intro, download URL and server URL as plain properties.
/// Setters store values unchecked, so the URLs are not validated here, and the empty constructor
/// leaves the strings null and the ID at zero.
/// </summary>
public class VersionInfo
{
    private int nID;
    private string strName;
    private string strIntro;
    private string strDownloadUrl;
    private string strServerUrl;
    
    public VersionInfo()
    {
    }

    // 编号
    public int ID
    {
        get { return nID; }
        set { nID = value; }
    }

    // 名称
    public string Name
    {
        get { return strName; }
        set { strName = value; }
    }

    // 介绍
    public string Intro
    {
        get { return strIntro; }
        set { strIntro = value; }
    }

    // 下载URL
    public string DownloadUrl
    {
        get { return strDownloadUrl; }
        set { strDownloadUrl = value; }
    }

    // 服务器URL
    public string ServerUrl
    {
        get { return strServerUrl; }
        set { strServerUrl = value; }
    }
}
