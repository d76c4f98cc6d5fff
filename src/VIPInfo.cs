/// <summary>
/// Holds one VIP level's ID, name, intro and price as plain properties; setters do no checks, and
/// the empty constructor leaves the ints at zero and the strings null.
/// </summary>
public class VIPInfo
{
    private int nID;
    private string strName;
    private string strIntro;
    private int nPrice;
    
    public VIPInfo()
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

    // 价格
    public int Price
    {
        get { return nPrice; }
        set { nPrice = value; }
    }
}
