/// <summary>
/// 道具資訊
/// </summary>
public class PropInfo
{
    #region 變數宣告
    /// <summary>
    /// Each field is filled only through its property; construction runs an empty Init, so strings
    /// start null and prices 0.
    /// </summary>
    private string strObjectID;
    private int nID;
    /// <summary>
    /// ClassID and ID are separate ints and ObjectID a string; none is derived from another here.
    /// </summary>
    private int nClassID;
    private string strName;
    private string strIntro;
    /// <summary>
    /// ResID and ResName are kept side by side without any link, so one may be set while the other
    /// stays unset.
    /// </summary>
    private int nResID;
    private string strResName;
    /// <summary>
    /// Price is an int while the four currency prices are longs, so only the latter can hold values
    /// above int.MaxValue; nothing here picks which price applies.
    /// </summary>
    private int nPrice;
    private long lCoinPrice;
    private long lFamePrice;
    /// <summary>
    /// A zero price is stored the same as an unset one, so callers cannot tell the two apart from
    /// this object alone.
    /// </summary>
    private long lDiamondPrice;
    private long lCashPrice;
    private string strRemark;
    #endregion

    #region 建構子
    public PropInfo()
    {
        this.Init();
    }
    #endregion

    #region 函數
	#region Init
	public void Init()
	{
	}
	#endregion
	#endregion

	#region 屬性
	#region ObjectID
	public string ObjectID
    {
        get { return this.strObjectID; }
        set { this.strObjectID = value; }
    }
    #endregion

    #region ID
    public int ID
    {
        get { return this.nID; }
        set { this.nID = value; }
    }
    #endregion

    #region Class
    public int ClassID
    {
        get { return this.nClassID; }
        set { this.nClassID = value; }
    }
    #endregion

    #region Name
    public string Name
    {
        get { return this.strName; }
        set { this.strName = value; }
    }
    #endregion

    #region Introduce
    public string Intro
    {
        get { return this.strIntro; }
        set { this.strIntro = value; }
    }
    #endregion

    #region ResID
    public int ResID
    {
        get { return this.nResID; }
        set { this.nResID = value; }
    }
    #endregion

    #region ResName
    public string ResName
    {
        get { return this.strResName; }
        set { this.strResName = value; }
    }
    #endregion

    #region Price
    public int Price
    {
        get { return this.nPrice; }
        set { this.nPrice = value; }
    }
    #endregion

    #region CoinPrice
    public long CoinPrice
    {
        get { return this.lCoinPrice; }
        set { this.lCoinPrice = value; }
    }
    #endregion

    #region FamePrice
    public long FamePrice
    {
        get { return this.lFamePrice; }
        set { this.lFamePrice = value; }
    }
    #endregion

    #region DiamondPrice
    public long DiamondPrice
    {
        get { return this.lDiamondPrice; }
        set { this.lDiamondPrice = value; }
    }
    #endregion

    #region CashPrice
    public long CashPrice
    {
        get { return this.lCashPrice; }
        set { this.lCashPrice = value; }
    }
    #endregion

    #region Remark
    /// <summary>
    /// Remark is free text, stored as given and null until set.
    /// </summary>
    public string Remark
    {
        get { return this.strRemark; }
        set { this.strRemark = value; }
    }
    #endregion
    #endregion
}
