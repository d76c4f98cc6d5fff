/*
 * Turns each cloud ServerInfo row into a ServerInfo by copying its columns one by one. One lazily
 * created manager serves the whole game. GetInfoByID searches the loaded list by the row's ID
 * column, not by ObjectID. When no row has that ID it returns List.Find's default.
 */
using System.Collections.Generic;
using AVOSCloud;

/// <summary>
/// 区服列表（运营配置的云端ServerInfo表），ID从1起连续，GetInfo(ID-1)即该区
/// </summary>
public class ServerInfoManager : CloudInfoManager<ServerInfo>
{
    private static ServerInfoManager instance;

    public static ServerInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new ServerInfoManager();
        }
        return instance;
    }

    protected override ServerInfo ReadInfo(AVObject obj)
    {
        // Unlike UserInfoManager.ReadInfo, every column is read without a default, so each row
        // needs all of these columns to be read.
        ServerInfo info = new ServerInfo();
        info.ObjectID = obj.ObjectId;
        info.TID = obj.Get<int>("TID");
        info.ID = obj.Get<int>("ID");
        info.ClassID = obj.Get<int>("ClassID");
        info.ClassName = obj.Get<string>("ClassName");
        info.GameID = obj.Get<int>("GameID");
        info.GameName = obj.Get<string>("GameName");
        info.Name = obj.Get<string>("Name");
        info.Intro = obj.Get<string>("Intro");
        info.UserCount = obj.Get<int>("UserCount");
        info.IsRecom = obj.Get<bool>("IsRecom");
        info.IsOpenActivity = obj.Get<bool>("IsOpenActivity");
        info.ActivityTime = obj.Get<string>("ActivityTime");
        info.Remark = obj.Get<string>("Remark");
        return info;
    }

    public ServerInfo GetInfoByID(int id)
    {
        // infoList is the base class's loaded list; the lookup is a linear scan.
        return infoList.Find(info => info.ID == id);
    }
}
