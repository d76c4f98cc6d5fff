/// <summary>
/// 英雄資訊
/// </summary>
public class HeroInfo : RoleInfo
{
    #region 變數宣告
    private int nTrain;
    #endregion

    #region 建構子
    public HeroInfo()
    {
        this.Init();
    }
    #endregion

    #region 函數
    #region Init
    /// <summary>
    /// Hides RoleInfo.Init rather than overriding it; the RoleInfo constructor has already run its
    /// own Init before this empty one runs.
    /// </summary>
    public void Init()
    {
    }
    #endregion
    #endregion

    #region 屬性
    #region Train
    public int Train
    {
        get { return this.nTrain; }
        set { this.nTrain = value; }
    }
    #endregion
    #endregion
}
