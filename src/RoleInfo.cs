/// <summary>
/// 角色資訊
/// </summary>
public class RoleInfo
{
    #region 變數宣告
    /// <summary>
    /// Base record for HeroInfo, MonsterInfo and PetInfo: every field is a plain slot behind a
    /// property with no validation, and construction runs only the empty Init, so strings start
    /// null and numbers 0.
    /// </summary>
    private string strObjectID;
    /// <summary>
    /// TID and ID are both longs and unrelated here; ObjectID is a separate string key.
    /// </summary>
    private long lTID;
    private long lID;
    private int nClassID;
    private int nNumber;
    private int nSort;
    private int nSpecies;
    private string strName;
    private string strIntro;
    private int nResID;
    private string strResName;
    /// <summary>
    /// Level and Lv are two separate fields; setting one does not update the other.
    /// </summary>
    private int nLevel;
    private int nLv;
    /// <summary>
    /// MaxHP and HP are floats with no check that HP stays within MaxHP or above 0; subclasses that
    /// redeclare MaxHP keep their own field apart from this one.
    /// </summary>
    private float nMaxHP;
    private float nHP;
    /// <summary>
    /// The field names are spelled out while the properties use the short forms Atc, Def, Evd and
    /// Spe; each property maps to exactly one field.
    /// </summary>
    private float nAttack;
    private float nDefense;
    private float nEvade;
    private float nSpeed;
    private float nGrow;
    private int nSkillID;
    /// <summary>
    /// PetInfo declares its own Catch and Gro over these fields, so for a pet these base values are
    /// reached only through a RoleInfo-typed reference.
    /// </summary>
    private int nCatchRate;
    /// <summary>
    /// Sex is a free string; no set of allowed values is enforced.
    /// </summary>
    private string strSex;
    private string strRemark;
    #endregion

    #region 建構子
    /// <summary>
    /// Runs before any subclass constructor, and because Init is not virtual this call always
    /// reaches RoleInfo.Init, not a subclass Init of the same name.
    /// </summary>
    public RoleInfo()
    {
        this.Init();
    }
    #endregion

    #region 函數
    #region Init
    /// <summary>
    /// Empty, so it resets nothing; calling it again later leaves every field as it is.
    /// </summary>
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
    public long TID
    {
        get { return this.lTID; }
        set { this.lTID = value; }
    }
    #endregion

    #region ID
    public long ID
    {
        get { return this.lID; }
        set { this.lID = value; }
    }
    #endregion

    #region Class
    public int ClassID
    {
        get { return this.nClassID; }
        set { this.nClassID = value; }
    }
    #endregion

    #region Number
    public int Number
    {
        get { return this.nNumber; }
        set { this.nNumber = value; }
    }
    #endregion

    #region Sort
    public int Sort
    {
        get { return this.nSort; }
        set { this.nSort = value; }
    }
    #endregion

    #region Species
    public int Species
    {
        get { return this.nSpecies; }
        set { this.nSpecies = value; }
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

    #region MaxHP
    public float MaxHP
    {
        get { return this.nMaxHP; }
        set { this.nMaxHP = value; }
    }
    #endregion

    #region HP
    public float HP
    {
        get { return this.nHP; }
        set { this.nHP = value; }
    }
    #endregion

    #region Attack
    public float Atc
    {
        get { return this.nAttack; }
        set { this.nAttack = value; }
    }
	#endregion

    #region Defense
    public float Def
    {
        get { return this.nDefense; }
        set { this.nDefense = value; }
    }
	#endregion

    #region Evade
    public float Evd
    {
        get { return this.nEvade; }
        set { this.nEvade = value; }
    }
	#endregion

    #region Speed
    public float Spe
    {
        get { return this.nSpeed; }
        set { this.nSpeed = value; }
    }
	#endregion

    #region Grow
    public float Gro
    {
        get { return this.nGrow; }
        set { this.nGrow = value; }
    }
	#endregion

    #region SkillID
    public int SkillID
    {
        get { return this.nSkillID; }
        set { this.nSkillID = value; }
    }
    #endregion

    #region Catch
    public int Catch
    {
        get { return this.nCatchRate; }
        set { this.nCatchRate = value; }
    }
    #endregion

    #region Sex
    public string Sex
    {
        get { return this.strSex; }
        set { this.strSex = value; }
    }
    #endregion

    #region Remark
    public string Remark
    {
        get { return this.strRemark; }
        set { this.strRemark = value; }
    }
	#endregion
	#endregion
}
