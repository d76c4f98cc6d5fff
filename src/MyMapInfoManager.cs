/*
 * Holds the player's map progress rows. ReadInfoJson sorts the rows before handing them to the
 * base class, and ReadInfo maps each AVObject column onto a MyMapInfo.
 */
using System.Collections.Generic;
using AVOSCloud;

/// <summary>
/// 玩家的地图进度（云端MapInfo表），按地图ID排序，下标即地图序号
/// </summary>
public class MyMapInfoManager : CloudInfoManager<MyMapInfo>
{
    private static MyMapInfoManager instance;

    public static MyMapInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new MyMapInfoManager();
        }
        return instance;
    }

    // 云端的行不排序，按ID排好再读
    public override void ReadInfoJson(IEnumerable<AVObject> objs)
    {
        List<AVObject> rows = new List<AVObject>(objs);
        // Sorts in ascending order by ID. For example, rows arriving with IDs 3, 1, 2 become 1, 2,
        // 3, so index 0 holds map 1. List.Sort is not stable, so rows that share an ID may come
        // out in either order.
        rows.Sort((a, b) => a.Get<int>("ID").CompareTo(b.Get<int>("ID")));
        // The base reader gets the sorted copy, not the original sequence.
        base.ReadInfoJson(rows);
    }

    protected override MyMapInfo ReadInfo(AVObject obj)
    {
        MyMapInfo info = new MyMapInfo();
        info.ObjectID = obj.ObjectId;
        info.ID = obj.Get<int>("ID");
        info.Name = obj.Get<string>("Name");
        info.BossTimer = obj.Get<int>("BossTimer");
        info.MonsterTimer = obj.Get<int>("MonsterTimer");
        info.MonsterID = obj.Get<int>("MonsterID");
        info.MonsterCount = obj.Get<int>("MonsterCount");
        info.MonsterMax = obj.Get<int>("MonsterMax");
        info.FightWithMonsterTimes = obj.Get<int>("FightWithMonsterTimes");
        info.IsNewMapOpen = obj.Get<bool>("IsNewMapOpen");
        return info;
    }

    public MyMapInfo GetInfoByID(int id)
    {
        // Returns the first row with a matching ID, or the default when there is none.
        return infoList.Find(info => info.ID == id);
    }
}
