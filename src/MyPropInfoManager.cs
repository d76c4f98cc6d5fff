/*
 * Holds the player's inventory props. ReadInfo copies each cloud column into a MyPropInfo. The two
 * finders search the loaded list and return the first match, or the default when nothing matches.
 */
using AVOSCloud;

/// <summary>
/// 玩家的背包道具（云端PropInfo表）
/// </summary>
public class MyPropInfoManager : CloudInfoManager<MyPropInfo>
{
    private static MyPropInfoManager instance;

    public static MyPropInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new MyPropInfoManager();
        }
        return instance;
    }

    protected override MyPropInfo ReadInfo(AVObject obj)
    {
        MyPropInfo info = new MyPropInfo();
        info.ObjectID = obj.ObjectId;
        info.ID = obj.Get<int>("ID");
        info.ClassID = obj.Get<int>("ClassID");
        info.Name = obj.Get<string>("Name");
        info.Price = obj.Get<int>("Price");
        info.Count = obj.Get<int>("Count");
        // The four totals by currency and AllPrice are read as long, while Price, Count and
        // AllCount are read as int.
        info.AllCoinPrice = obj.Get<long>("AllCoinPrice");
        info.AllDiamondPrice = obj.Get<long>("AllDiamondPrice");
        info.AllFamePrice = obj.Get<long>("AllFamePrice");
        info.AllCashPrice = obj.Get<long>("AllCashPrice");
        info.AllPrice = obj.Get<long>("AllPrice");
        info.AllCount = obj.Get<int>("AllCount");
        return info;
    }

    public MyPropInfo GetInfoByID(int id)
    {
        return infoList.Find(info => info.ID == id);
    }

    public MyPropInfo GetInfoByName(string name)
    {
        // Compares names with ==, which is an exact, case-sensitive match. If two props share a
        // name, the first one in the list is returned.
        return infoList.Find(info => info.Name == name);
    }
}
