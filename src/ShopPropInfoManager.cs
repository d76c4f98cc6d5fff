/// <summary>
/// 商城道具表 (Csv/ShopPropInfo): the props and their prices in coin, diamond, fame and cash;
/// 9999999999 means not sold for that currency. Row 0 is sold for none, so the lists that start
/// at row 1 and those that start at row 0 agree. The six rows each of 精灵雷达 and 冒险证书 are
/// the price tiers of one prop, in buying order.
/// </summary>
public class ShopPropInfoManager : CsvInfoManager<ShopPropInfoManager, ShopPropInfo>
{
    public ShopPropInfoManager() : base("ShopPropInfo")
    {
    }

    public ShopPropInfo GetInfoByID(int id)
    {
        return listInfo.Find(info => info.ID == id);
    }

    public ShopPropInfo GetInfoByName(string name)
    {
        return listInfo.Find(info => info.Name.Equals(name));
    }

    // 道具所在的行，即商城列表的序号
    public int GetIndexByID(int id)
    {
        return listInfo.FindIndex(info => info.ID == id);
    }
}
