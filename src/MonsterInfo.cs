/// <summary>
/// 怪物資訊
/// </summary>
public class MonsterInfo : RoleInfo
{
    #region 變數宣告
    private int nMaxHP;
    #endregion

    #region 建構子
    public MonsterInfo()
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
    #region MaxHP
    /// <summary>
    /// Declares an int MaxHP that hides the float RoleInfo.MaxHP; the two have separate fields, so
    /// which one a caller reads depends on the reference type used.
    /// </summary>
    public int MaxHP
    {
        get { return this.nMaxHP; }
        set { this.nMaxHP = value; }
    }
    #endregion
    #endregion
}
