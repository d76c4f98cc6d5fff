/// <summary>
/// 伺服器的設定值
/// </summary>
public class ServerInfo
{
    #region 變數宣告
    /// <summary>
    /// Every field is set only through its property, with no checks; the constructor calls the
    /// empty Init, so strings start null, numbers 0 and flags false.
    /// </summary>
    private string strObjectID;
    /// <summary>
    /// TID and ID here are ints, unlike the long TID and ID in RoleInfo.
    /// </summary>
    private int nTID;
    private int nID;
    /// <summary>
    /// ClassID and ClassName, like GameID and GameName, are stored side by side; nothing keeps an
    /// id and its name in agreement.
    /// </summary>
    private int nClassID;
    private string strClassName;
    private int nGameID;
    private string strGameName;
    private string strName;
    private string strIntro;
    /// <summary>
    /// UserCount is a stored number, not computed here, and accepts negative values.
    /// </summary>
    private int nUserCount;
    /// <summary>
    /// Defaults to false, so a server is not marked recommended until IsRecom is set.
    /// </summary>
    private bool bRecom;
    /// <summary>
    /// IsOpenActivity and ActivityTime are independent; the flag can be true while ActivityTime is
    /// null, and the time string is never parsed here.
    /// </summary>
    private bool bOpenActivity;
    private string strActivityTime;
    private string strRemark;
    #endregion

    #region 建構子
    public ServerInfo()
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

    #region TID
    public int TID
    {
        get { return this.nTID; }
        set { this.nTID = value; }
    }
    #endregion

    #region ID
    public int ID
    {
        get { return this.nID; }
        set { this.nID = value; }
    }
    #endregion

    #region ClassID
    public int ClassID
    {
        get { return this.nClassID; }
        set { this.nClassID = value; }
    }
    #endregion

    #region ClassName
    public string ClassName
    {
        get { return this.strClassName; }
        set { this.strClassName = value; }
    }
    #endregion

    #region GameID
    public int GameID
    {
        get { return this.nGameID; }
        set { this.nGameID = value; }
    }
    #endregion

    #region GameName
    public string GameName
    {
        get { return this.strGameName; }
        set { this.strGameName = value; }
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

    #region UserCount
    public int UserCount
    {
        get { return this.nUserCount; }
        set { this.nUserCount = value; }
    }
    #endregion

    #region IsRecom
    public bool IsRecom
    {
        get { return this.bRecom; }
        set { this.bRecom = value; }
    }
    #endregion

    #region IsOpenActivity
    public bool IsOpenActivity
    {
        get { return this.bOpenActivity; }
        set { this.bOpenActivity = value; }
    }
    #endregion

    #region ActivityTime
    public string ActivityTime
    {
        get { return this.strActivityTime; }
        set { this.strActivityTime = value; }
    }
    #endregion

    #region Remark
    /// <summary>
    /// Remark is free text, null until set.
    /// </summary>
    public string Remark
    {
        get { return this.strRemark; }
        set { this.strRemark = value; }
    }
	#endregion
	#endregion
}
