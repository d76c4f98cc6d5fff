/// <summary>
/// 等級資訊
/// </summary>
public class LvInfo
{
    #region 變數宣告
    /// <summary>
    /// Level and Lv are two separate fields; setting one never changes the other.
    /// </summary>
    private int nLevel;
    private int nLv;
    /// <summary>
    /// The three Param values are plain floats with no meaning fixed by this class; each starts at
    /// 0 and is stored exactly as set.
    /// </summary>
    private float fParam1;
    private float fParam2;
    private float fParam3;
	#endregion

	#region 建構子
	/// <summary>
	/// Init is empty, so construction only leaves every field at its default.
	/// </summary>
	public LvInfo()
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
    #region Level
    public int Level
    {
        get { return this.nLevel; }
        set { this.nLevel = value; }
    }
    #endregion

    #region Lv
    public int Lv
    {
        get { return this.nLv; }
        set { this.nLv = value; }
    }
    #endregion

    #region Param1
    public float Param1
    {
        get { return this.fParam1; }
        set { this.fParam1 = value; }
    }
    #endregion

    #region Param2
    public float Param2
    {
        get { return this.fParam2; }
        set { this.fParam2 = value; }
    }
    #endregion

    #region Param3
    public float Param3
    {
        get { return this.fParam3; }
        set { this.fParam3 = value; }
    }
    #endregion
    #endregion
}
