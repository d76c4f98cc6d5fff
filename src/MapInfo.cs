/// <summary>
/// 關卡資料
/// </summary>
public class MapInfo
{
    #region 變數宣告
    /// <summary>
    /// Every field is a plain slot filled by callers through its property; construction sets
    /// nothing, so strings start null and numbers 0.
    /// </summary>
    private string strObjectID;
    private int nID;
    private string strName;
    private string strIntro;
    private int nHP;
    /// <summary>
    /// Five fixed monster slots rather than a list; a slot left unset reads 0, and callers that
    /// walk them must read Monster1 through Monster5 one by one.
    /// </summary>
    private int nMonster1;
    private int nMonster2;
    private int nMonster3;
    private int nMonster4;
    private int nMonster5;
    /// <summary>
    /// Coin and Exp are ints, so totals above int.MaxValue cannot be stored in them.
    /// </summary>
    private int nCoin;
    private int nExp;
    private int nBossTime;
    private int nBossID;
    private string strPicName;
    private int nAmount;
    /// <summary>
    /// Lv and TrainLv are independent fields; nothing here checks one against the other or against
    /// any range.
    /// </summary>
    private int nLv;
    private int nTrainLv;
    private string strRemark;
	#endregion

	#region 建構子
	/// <summary>
	/// Calls the empty Init, so a new MapInfo carries no data until its properties are set.
	/// </summary>
	public MapInfo()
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
    /// <summary>
    /// ObjectID is a string while ID is an int; the class keeps both and never derives one from the
    /// other.
    /// </summary>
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

    #region Name
    public string Name
    {
        get { return this.strName; }
        set { this.strName = value; }
    }
	#endregion

    #region Intro
    public string Intro
    {
        get { return this.strIntro; }
        set { this.strIntro = value; }
    }
	#endregion

    #region HP
    public int HP
    {
        get { return this.nHP; }
        set { this.nHP = value; }
    }
    #endregion

    #region Monster1
    public int Monster1
    {
        get { return this.nMonster1; }
        set { this.nMonster1 = value; }
    }
    #endregion

    #region Monster2
    public int Monster2
    {
        get { return this.nMonster2; }
        set { this.nMonster2 = value; }
    }
    #endregion

    #region Monster3
    public int Monster3
    {
        get { return this.nMonster3; }
        set { this.nMonster3 = value; }
    }
    #endregion

    #region Monster4
    public int Monster4
    {
        get { return this.nMonster4; }
        set { this.nMonster4 = value; }
    }
    #endregion

    #region Monster5
    public int Monster5
    {
        get { return this.nMonster5; }
        set { this.nMonster5 = value; }
    }
    #endregion

    #region Coin
    public int Coin
    {
        get { return this.nCoin; }
        set { this.nCoin = value; }
    }
	#endregion

    #region Exp
    public int Exp
    {
        get { return this.nExp; }
        set { this.nExp = value; }
    }
	#endregion

    #region BossTime
    /// <summary>
    /// BossTime and BossID are stored as given; a zero BossID cannot be told apart here from one
    /// that was never set.
    /// </summary>
    public int BossTime
    {
        get { return this.nBossTime; }
        set { this.nBossTime = value; }
    }
    #endregion

    #region BossID
    public int BossID
    {
        get { return this.nBossID; }
        set { this.nBossID = value; }
    }
    #endregion

    #region PicName
    public string PicName
    {
        get { return this.strPicName; }
        set { this.strPicName = value; }
    }
    #endregion

    #region Amount
    /// <summary>
    /// Amount accepts any int, including negative values, since the setter does no checking.
    /// </summary>
    public int Amount
    {
        get { return this.nAmount; }
        set { this.nAmount = value; }
    }
    #endregion

    #region Lv
    public int Lv
    {
        get { return this.nLv; }
        set { this.nLv = value; }
    }
    #endregion

    #region TrainLv
    public int TrainLv
    {
        get { return this.nTrainLv; }
        set { this.nTrainLv = value; }
    }
    #endregion

    #region Remark
    /// <summary>
    /// Remark is free text, kept as given and null until set.
    /// </summary>
    public string Remark
    {
        get { return this.strRemark; }
        set { this.strRemark = value; }
    }
    #endregion
    #endregion
}
