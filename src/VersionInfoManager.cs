/*
 * Keeps the latest VersionInfo for the game's channel, read from one cloud VersionInfo row.
 */
using AVOSCloud;

/// <summary>
/// 渠道的最新版本（云端VersionInfo表）
/// </summary>
public class VersionInfoManager
{
    private static VersionInfoManager instance;
    private VersionInfo versionInfo;

    public static VersionInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new VersionInfoManager();
        }
        return instance;
    }

    public void ReadInfoJson(AVObject obj)
    {
        VersionInfo info = new VersionInfo();
        info.ID = obj.Get<int>("ID");
        info.Name = obj.Get<string>("Name");
        info.Intro = obj.Get<string>("Intro");
        info.DownloadUrl = obj.Get<string>("DownloadUrl");
        info.ServerUrl = obj.Get<string>("ServerUrl");
        // Stored only after every column is read, so a read that throws leaves the earlier version
        // in place.
        versionInfo = info;
    }
}
