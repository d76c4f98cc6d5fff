/// <summary>
/// Extends RoleInfo with growth rates, a Train value and a catch rate, some of which reuse base
/// names. Gro and Catch declare new fields that hide RoleInfo.Gro and RoleInfo.Catch, so a PetInfo
/// read through a RoleInfo reference reports the base fields instead. Construction runs
/// RoleInfo.Init, then PetInfo.Init, which sets Catch to 100.
/// </summary>
public class PetInfo : RoleInfo
{
    #region 變數宣告
    private float nGrow;
    private float nAttackGrow;
    private float nDefenseGrow;
    private float nEvadeGrow;
    private float nSpeedGrow;
    private int nTrain;
    private int nCatchRate;
    #endregion

    #region 建構子
    public PetInfo()
    {
        this.Init();
    }
    #endregion

    #region 函數
    #region Init
    public void Init()
    {
        // Only this Init gives a field a nonzero start; because Catch is hidden, RoleInfo.Catch on
        // the same object stays 0.
        this.Catch = 100;
    }
    #endregion
    #endregion

    #region 屬性
    #region Gro
    public float Gro
    {
        get { return this.nGrow; }
        set { this.nGrow = value; }
    }
    #endregion

    #region AttackGro
    public float AttackGro
    {
        get { return this.nAttackGrow; }
        set { this.nAttackGrow = value; }
    }
    #endregion

    #region DefenseGro
    public float DefenseGro
    {
        get { return this.nDefenseGrow; }
        set { this.nDefenseGrow = value; }
    }
    #endregion

    #region EvadeGro
    public float EvadeGro
    {
        get { return this.nEvadeGrow; }
        set { this.nEvadeGrow = value; }
    }
    #endregion

    #region SpeedGro
    public float SpeedGro
    {
        get { return this.nSpeedGrow; }
        set { this.nSpeedGrow = value; }
    }
    #endregion

    #region Train
    public int Train
    {
        get { return this.nTrain; }
        set { this.nTrain = value; }
    }
    #endregion

    #region Catch
    /// <summary>
    /// 捕捉几率
    /// </summary>
    public int Catch
    {
        get { return this.nCatchRate; }
        set { this.nCatchRate = value; }
    }
    #endregion
    #endregion
}
