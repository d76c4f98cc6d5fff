/*
 * Stores a large set of game values for other code to read and write: profile numbers, power,
 * monster and boss refresh settings, login and exit times, offline reward amounts and many boolean
 * flags. Every property passes straight through to its own field with no events, locking or
 * cross-checks. The one exception is OfflineTime, whose setter turns negatives into zero. The
 * class never reads the clock or changes a value by itself, so flags and timestamps move only when
 * callers assign them. Login and exit times exist both as DateTime and as string, and nothing here
 * keeps each pair in step.
 */
using UnityEngine;

public class GameInfo
{
    private int nID;
    private int nVersionID;
    private string strName;
    private string strIntro;
    private int nAllHP;
    private int nFame;
    /// <summary>
    /// PowerMax and PowerValue are independent ints, and nothing here keeps PowerValue at or below
    /// PowerMax.
    /// </summary>
    private int nPowerMax;
    private int nPowerValue;
    /// <summary>
    /// These refresh settings accept any int, zero and negatives included, because their setters do
    /// no checking.
    /// </summary>
    private int nMonsterUpdateTime;
    private int nMonsterUpdateValue;
    private int nBossUpdateValue;

    /// <summary>
    /// Unlike the fields beside it this holds a string, not a DateTime.
    /// </summary>
    private string strSystemDateTime;
    /// <summary>
    /// The DateTime fields start as DateTime.MinValue until assigned, so a span measured from one
    /// before it is set reaches back to year 1.
    /// </summary>
    private System.DateTime dtLastLoginTime;
    private System.DateTime dtLastExitTime;
    private System.DateTime dtCurrentTime;
    /// <summary>
    /// The string times start null and are written separately from the DateTime fields above, so
    /// setting one form never updates the other.
    /// </summary>
    private string strLoginTime;
    private string strExitTime;

    /// <summary>
    /// SystemTime has no bounds check. OfflineTime is kept non-negative only when it is written
    /// through its property.
    /// </summary>
    private int nSystemTime;
    private int nOfflineTime;
    /// <summary>
    /// The offline amounts are doubles, so very large totals keep their size but lose exact integer
    /// values beyond 2^53.
    /// </summary>
    private double dOfflineCoin;
    private double dOfflineExp;
    private double dOfflineExp2;
    private double dOfflineDiamond;

    /// <summary>
    /// Each flag here matches the offline amount of the same name above, but changing a flag leaves
    /// its amount as it was.
    /// </summary>
    private bool bGetOfflineCoin;
    private bool bGetOfflineExp;
    private bool bGetOfflineExp2;
    private bool bGetOfflineDiamond;
    private bool bUpdateChallengeLeftTime;
    private bool bUpdateRewardLeftTime;
    private bool bUpdateHiddenMapLeftTime;
    /// <summary>
    /// The flags from here on are set to false explicitly, which is the same value the earlier ones
    /// get by default, so every bool in the class starts false.
    /// </summary>
    private bool bUpdateTimer = false;
    private bool bUpdatePower = false;
    private bool bLogin = false;
    private bool bExit = false;
    private bool bQuit = false;
    private bool bStartUpdateInfo = false;
    private bool bPopupOfflinePanel = false;

    /// <summary>
    /// None of these three experience values is computed from another in this class.
    /// </summary>
    private double dExtraExp;
    private double dMaxMapExpAvg;
    private double dMapExpAvg;
    private int nRoleCount = 0;
    private bool bEnterMapAgain = false; 
    private bool bEnterHiddenMapAgain = false; 
    private bool bContinueGuide = false;
    private bool bGetNewMsg = false;
    private int nSceneValue = 0;

    private bool bUpdateUserInfoToChannel = false;

    public int ID
    {
        set { this.nID = value; }
        get { return this.nID; }
    }

    public int VersionID
    {
        set { this.nVersionID = value; }
        get { return this.nVersionID; }
    }

    public string Name
    {
        set { this.strName = value; }
        get { return this.strName; }
    }

    public string Intro
    {
        set { this.strIntro = value; }
        get { return this.strIntro; }
    }

    public int AllHP
    {
        set { this.nAllHP = value; }
        get { return this.nAllHP; }
    }

    public int Fame
    {
        set { this.nFame = value; }
        get { return this.nFame; }
    }

    public int PowerMax
    {
        set { this.nPowerMax = value; }
        get { return this.nPowerMax; }
    }

    public int PowerValue
    {
        set { this.nPowerValue = value; }
        get { return this.nPowerValue; }
    }

    public int MonsterUpdateTime
    {
        set { this.nMonsterUpdateTime = value; }
        get { return this.nMonsterUpdateTime; }
    }

    public int MonsterUpdateValue
    {
        set { this.nMonsterUpdateValue = value; }
        get { return this.nMonsterUpdateValue; }
    }

    public int BossUpdateValue
    {
        set { this.nBossUpdateValue = value; }
        get { return this.nBossUpdateValue; }
    }

    public string SystemDateTime
    {
        set { this.strSystemDateTime = value; }
        get { return this.strSystemDateTime; }
    }

    public string LoginTime
    {
        set { this.strLoginTime = value; }
        get { return this.strLoginTime; }
    }

    public string ExitTime
    {
        set { this.strExitTime = value; }
        get { return this.strExitTime; }
    }

    public int SystemTime
    {
        set { this.nSystemTime = value; }
        get { return this.nSystemTime; }
    }

    /// <summary>
    /// This is the only property with logic: it stores the value first and then clamps it, so the
    /// field is never left negative after a write through this setter.
    /// </summary>
    public int OfflineTime
    {
        set
        {
            this.nOfflineTime = value;
            // For example, assigning -30 stores 0, while 0 and 120 are kept as given.
            if (this.nOfflineTime < 0)
            {
                this.nOfflineTime = 0;
            }
        }
        get { return this.nOfflineTime; }
    }

    public double OfflineCoin
    {
        set { this.dOfflineCoin = value; }
        get { return this.dOfflineCoin; }
    }

    public double OfflineExp
    {
        set { this.dOfflineExp = value; }
        get { return this.dOfflineExp; }
    }

    public double OfflineExp2
    {
        set { this.dOfflineExp2 = value; }
        get { return this.dOfflineExp2; }
    }

    public double OfflineDiamond
    {
        set { this.dOfflineDiamond = value; }
        get { return this.dOfflineDiamond; }
    }

    public bool IsGetOfflineCoin
    {
        set { this.bGetOfflineCoin = value; }
        get { return this.bGetOfflineCoin; }
    }

    public bool IsGetOfflineExp
    {
        set { this.bGetOfflineExp = value; }
        get { return this.bGetOfflineExp; }
    }

    public bool IsGetOfflineExp2
    {
        set { this.bGetOfflineExp2 = value; }
        get { return this.bGetOfflineExp2; }
    }

    public bool IsGetOfflineDiamond
    {
        set { this.bGetOfflineDiamond = value; }
        get { return this.bGetOfflineDiamond; }
    }

    public bool IsUpdateChallengeLeftTime
    {
        set { this.bUpdateChallengeLeftTime = value; }
        get { return this.bUpdateChallengeLeftTime; }
    }

    public bool IsUpdateRewardLeftTime
    {
        set { this.bUpdateRewardLeftTime = value; }
        get { return this.bUpdateRewardLeftTime; }
    }

    public bool IsUpdateHiddenMapLeftTime
    {
        set { this.bUpdateHiddenMapLeftTime = value; }
        get { return this.bUpdateHiddenMapLeftTime; }
    }

    /// <summary>
    /// Setting this flag or any flag near it triggers nothing in the class, so code that depends on
    /// it has to read the getter.
    /// </summary>
    public bool IsUpdateTimer
    {
        set { this.bUpdateTimer = value; }
        get { return this.bUpdateTimer; }
    }

    public bool IsUpdatePower
    {
        set { this.bUpdatePower = value; }
        get { return this.bUpdatePower; }
    }

    /// <summary>
    /// IsLogin, IsExit and IsQuit are independent, and the class does not stop more than one of
    /// them being true at once.
    /// </summary>
    public bool IsLogin
    {
        set { this.bLogin = value; }
        get { return this.bLogin; }
    }

    public bool IsExit
    {
        set { this.bExit = value; }
        get { return this.bExit; }
    }

    public bool IsQuit
    {
        set { this.bQuit = value; }
        get { return this.bQuit; }
    }

    public bool IsStartUpdateInfo
    {
        set { this.bStartUpdateInfo = value; }
        get { return this.bStartUpdateInfo; }
    }

    public bool IsPopupOfflinePanel
    {
        set { this.bPopupOfflinePanel = value; }
        get { return this.bPopupOfflinePanel; }
    }

    /// <summary>
    /// DateTime is a value type, so this property copies it in and out, and no caller can alter the
    /// stored time through a returned value.
    /// </summary>
    public System.DateTime LastLoginTime
    {
        set { this.dtLastLoginTime = value; }
        get { return this.dtLastLoginTime; }
    }

    public System.DateTime LastExitTime
    {
        set { this.dtLastExitTime = value; }
        get { return this.dtLastExitTime; }
    }

    public System.DateTime CurrentTime
    {
        set { this.dtCurrentTime = value; }
        get { return this.dtCurrentTime; }
    }

    public double ExtraExp
    {
        set { this.dExtraExp = value; }
        get { return this.dExtraExp; }
    }

    public double MaxMapExpAvg
    {
        set { this.dMaxMapExpAvg = value; }
        get { return this.dMaxMapExpAvg; }
    }

    public double MapExpAvg
    {
        set { this.dMapExpAvg = value; }
        get { return this.dMapExpAvg; }
    }

    public int RoleCount
    {
        set { this.nRoleCount = value; }
        get { return this.nRoleCount; }
    }

    public bool IsEnterMapAgain
    {
        set { this.bEnterMapAgain = value; }
        get { return this.bEnterMapAgain; }
    }

    public bool IsEnterHiddenMapAgain
    {
        set { this.bEnterHiddenMapAgain = value; }
        get { return this.bEnterHiddenMapAgain; }
    }

    public bool IsContinueGuide
    {
        set { this.bContinueGuide = value; }
        get { return this.bContinueGuide; }
    }

    public bool IsGetNewMsg
    {
        set { this.bGetNewMsg = value; }
        get { return this.bGetNewMsg; }
    }

    public int SceneValue
    {
        set { this.nSceneValue = value; }
        get { return this.nSceneValue; }
    }

    public bool IsUpdateUserInfoToChannel
    {
        set { this.bUpdateUserInfoToChannel = value; }
        get { return this.bUpdateUserInfoToChannel; }
    }
}
