/// <summary>
/// 玩家所擁有的寵物資訊
/// </summary>
public class MyPetInfo : PetInfo
{
    #region 變數宣告
    private float nMaxHP;
    private double dExp;
    private bool bBattle;
    #endregion

    #region 建構子
    public MyPetInfo()
    {
        this.Init();
    }

    /// <summary>
    /// Copies the listed PetInfo and RoleInfo values one by one; ObjectID, ID, MaxHP, Catch and the
    /// other unlisted fields are not copied. The implicit PetInfo constructor runs first, so Catch
    /// is 100 here whatever the source held, then the copy runs, then the empty MyPetInfo.Init. A
    /// null info throws on the first read.
    /// </summary>
    public MyPetInfo(PetInfo info) {
        // All copied values are numbers or strings, so later changes to info do not affect this
        // object.
        this.Number = info.Number;
        this.Sort = info.Sort;
        this.Species = info.Species;
        this.Level = info.Level;
        this.Name = info.Name;
        this.AttackGro = info.AttackGro;
        this.DefenseGro = info.DefenseGro;
        this.EvadeGro = info.EvadeGro;
        this.SpeedGro = info.SpeedGro;
        this.Atc = info.Atc;
        this.Def = info.Def;
        this.Evd = info.Evd;
        this.Spe = info.Spe;
        this.HP = info.HP;
        this.Train = info.Train;
        this.Gro = info.Gro;
        this.Intro = info.Intro;
        this.ResName = info.ResName;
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
    public float MaxHP
    {
        get { return this.nMaxHP; }
        set { this.nMaxHP = value; }
    }
    #endregion

    #region Exp
    public double Exp
    {
        get { return this.dExp; }
        set { this.dExp = value; }
    }
    #endregion

    #region IsBattle
    public bool IsBattle
    {
        get { return this.bBattle; }
        set { this.bBattle = value; }
    }
    #endregion
    #endregion
}
