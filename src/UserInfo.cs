/// <summary>
/// Holds one player's account and game state as get/set properties over private fields. Most
/// setters store the value as given, but Coin, Diamond, Fame, Power, LeftSearchPoint, VipLeftDay
/// and Cash clamp negative input to zero; for example, setting Coin to -5 stores 0, so a
/// subtraction that goes too far leaves a zero balance, not a negative one. Counters are never
/// checked against their limits, such as TodayChallengeTimes against ChallengeTimesMax. Login, exit
/// and reward times are kept as unparsed strings. The empty constructor assigns nothing, so strings
/// start null, numbers zero and flags false.
/// </summary>
public class UserInfo
{
    private string strObjectID;
    private int nID;
    private string strID;
    private int nServerID;
    private int nVersionID;
    private int nVipID;
    private int nVipLeftDay;
    private string strUserName;
    private string strTel;
    private string strEmail;
    private int nCoin;
    private int nDiamond;
    private int nFame;

    // 玩家名次
    private int nRank;

    // 玩家最小排名
    private int nRankMin;
    private int nTodayChallengeTimes;
    private int nChallengeTimesMax;
    private int nChallengeLeftTime;

    // 玩家当前血量
    private int nAllHP;

    // 玩家额外血量
    private int nExtraHP;

    // 玩家当前可温出战个数
    private int nBattleRoleCount;

    // 玩家最大可温出战个数
    private int nBattleRoleCountMax;
    private int nMapID;
    private int nSelectedMapID;
    private bool bNewMapOpen;
    private int nPower;

    // BOSS计时计数
    private int nBossTimer;

    // 怪物计时计数
    private int nMonsterTimer;

    // 怪物ID
    private int nMonsterID;

    // 怪物累积个数
    private int nMonsterCount;

    // 怪物累积最大值
    private int nMonsterMax;

    // 累计打怪次数
    private int nFightWithMonsterTimes;

    // BOSS出现剩余时间
    private int nBossLeftTime;
    private int nBossID;
    private int nLeftSearchPoint;
    private int nSearchPointMax;
    private int nSearchBoss1Lv;
    private int nSearchBoss2Lv;
    private int nSearchBoss3Lv;
    private int nSearchBoss4Lv;
    private int nForestResetTimes;
    private bool bSoundOpen;
    private bool bEffectOpen;
    private bool bWarn1;
    private bool bWarn2;
    private bool bWarn3;
    private bool bWarn4;
    private bool bWarn5;
    private int nFirstRechargeStatus;
    private string strRechargeTimes;
    private int nLastServerID;
    private int nCatchNeedProp1Count;
    private int nCatchNeedProp2Count;
    private int nCatchNeedProp3Count;
    private int nCatchNeedProp3CountIndex;
    private int nBuyPropCount1;
    private int nBuyPropCount2;
    private int nGuideID;
    private int nStepID;
    private int nBuyTimesToday;
    private int nBuyChallengeTimesTimesToday;
    private int nLoginTimesToday;
    private int nKeepLoginDays;
    private string strRewardTimer;
    private int nHiddenMapType;
    private int nHiddenMapLeftTime;
    private int nHiddenMapTimer;
    private bool bEnterHiddenMap;
    private string strLoginTime;
    private string strExitTime;
    private string strSex;
    private long nCash;
    private string strRemark;
    
    public UserInfo()
    {
    }
    
    // 主ID
    public string ObjectID
    {
        get { return strObjectID; }
        set { strObjectID = value; }
    }

    // 编号
    public int ID
    {
        get { return nID; }
        set { nID = value; }
    }

    // 用户ID
    public string UserID
    {
        get { return strID; }
        set { strID = value; }
    }

    // 服务器编号
    public int ServerID
    {
        get { return nServerID; }
        set { nServerID = value; }
    }

    // 版本编号
    public int VersionID
    {
        get { return nVersionID; }
        set { nVersionID = value; }
    }

    // VIP编号
    public int VipID
    {
        get { return nVipID; }
        set { nVipID = value; }
    }

    // VIP剩余天数
    public int VipLeftDay
    {
        get { return nVipLeftDay; }
        set
        {
            nVipLeftDay = value;
            if (nVipLeftDay <= 0)
            {
                nVipLeftDay = 0;
            }
        }
    }

    // 姓名
    public string UserName
    {
        get { return strUserName; }
        set { strUserName = value; }
    }

    // 手机号码
    public string Tel
    {
        get { return strTel; }
        set { strTel = value; }
    }

    // 邮箱
    public string Email
    {
        get { return strEmail; }
        set { strEmail = value; }
    }

    // 金币
    public int Coin
    {
        get { return nCoin; }
        set
        {
            nCoin = value;
            if (nCoin <= 0)
            {
                nCoin = 0;
            }
        }
    }

    // 钻石
    public int Diamond
    {
        get { return nDiamond; }
        set
        {
            nDiamond = value;
            if (nDiamond <= 0)
            {
                nDiamond = 0;
            }
        }
    }

    // 声望
    public int Fame
    {
        get { return nFame; }
        set
        {
            nFame = value;
            if (nFame <= 0)
            {
                nFame = 0;
            }
        }
    }

    // 玩家名次
    public int Rank
    {
        get { return nRank; }
        set { nRank = value; }
    }

    // 玩家最小排名
    public int RankMin
    {
        get { return nRankMin; }
        set { nRankMin = value; }
    }

    // 今日玩家挑战次数
    public int TodayChallengeTimes
    {
        get { return nTodayChallengeTimes; }
        set { nTodayChallengeTimes = value; }
    }

    // 每日玩家挑战次数上限
    public int ChallengeTimesMax
    {
        get { return nChallengeTimesMax; }
        set { nChallengeTimesMax = value; }
    }

    // 玩家挑战剩余时间
    public int ChallengeLeftTime
    {
        get { return nChallengeLeftTime; }
        set { nChallengeLeftTime = value; }
    }

    // 玩家当前血量
    public int AllHP
    {
        get { return nAllHP; }
        set { nAllHP = value; }
    }

    // 玩家额外血量
    public int ExtraHP
    {
        get { return nExtraHP; }
        set { nExtraHP = value; }
    }

    // 玩家当前可温出战个数
    public int BattleRoleCount
    {
        get { return nBattleRoleCount; }
        set { nBattleRoleCount = value; }
    }

    // 玩家最大可温出战个数
    public int BattleRoleCountMax
    {
        get { return nBattleRoleCountMax; }
        set { nBattleRoleCountMax = value; }
    }
    
    // 玩家地图编号
    public int MapID
    {
        get { return nMapID; }
        set { nMapID = value; }
    }

    // 玩家选择的地图编号
    public int SelectedMapID
    {
        get { return nSelectedMapID; }
        set { nSelectedMapID = value; }
    }

    // 是否新开地图标识
    public bool IsNewMapOpen
    {
        get { return bNewMapOpen; }
        set { bNewMapOpen = value; }
    }
    
    // 体力
    public int Power
    {
        get { return nPower; }
        set
        {
            nPower = value;
            if (nPower <= 0)
            {
                nPower = 0;
            }
        }
    }

    // BOSS计时计数
    public int BossTimer
    {
        get { return nBossTimer; }
        set { nBossTimer = value; }
    }

    // 怪物计时计数
    public int MonsterTimer
    {
        get { return nMonsterTimer; }
        set { nMonsterTimer = value; }
    }

    // 怪物ID
    public int MonsterID
    {
        get { return nMonsterID; }
        set { nMonsterID = value; }
    }

    // 怪物累积个数
    public int MonsterCount
    {
        get { return nMonsterCount; }
        set { nMonsterCount = value; }
    }

    // 怪物累积最大值
    public int MonsterMax
    {
        get { return nMonsterMax; }
        set { nMonsterMax = value; }
    }

    // 累计打怪次数
    public int FightWithMonsterTimes
    {
        get { return nFightWithMonsterTimes; }
        set { nFightWithMonsterTimes = value; }
    }

    // BOSS出现剩余时间
    public int BossLeftTime
    {
        get { return nBossLeftTime; }
        set { nBossLeftTime = value; }
    }

    // BOSS出现怪物编号
    public int BossID
    {
        get { return nBossID; }
        set { nBossID = value; }
    }

    // 剩余搜索点
    public int LeftSearchPoint
    {
        get { return nLeftSearchPoint; }
        set
        {
            nLeftSearchPoint = value;
            if (nLeftSearchPoint <= 0)
            {
                nLeftSearchPoint = 0;
            }
        }
    }

    // 搜索点上限
    public int SearchPointMax
    {
        get { return nSearchPointMax; }
        set { nSearchPointMax = value; }
    }

    public int SearchBoss1Lv
    {
        get { return nSearchBoss1Lv; }
        set { nSearchBoss1Lv = value; }
    }

    public int SearchBoss2Lv
    {
        get { return nSearchBoss2Lv; }
        set { nSearchBoss2Lv = value; }
    }

    public int SearchBoss3Lv
    {
        get { return nSearchBoss3Lv; }
        set { nSearchBoss3Lv = value; }
    }

    public int SearchBoss4Lv
    {
        get { return nSearchBoss4Lv; }
        set { nSearchBoss4Lv = value; }
    }

    public int ForestResetTimes
    {
        get { return nForestResetTimes; }
        set { nForestResetTimes = value; }
    }

    public bool IsSoundOpen
    {
        get { return bSoundOpen; }
        set { bSoundOpen = value; }
    }

    public bool IsEffectOpen
    {
        get { return bEffectOpen; }
        set { bEffectOpen = value; }
    }

    public bool IsWarn1
    {
        get { return bWarn1; }
        set { bWarn1 = value; }
    }

    public bool IsWarn2
    {
        get { return bWarn2; }
        set { bWarn2 = value; }
    }

    public bool IsWarn3
    {
        get { return bWarn3; }
        set { bWarn3 = value; }
    }

    public bool IsWarn4
    {
        get { return bWarn4; }
        set { bWarn4 = value; }
    }

    public bool IsWarn5
    {
        get { return bWarn5; }
        set { bWarn5 = value; }
    }

    public int FirstRechargeStatus
    {
        get { return nFirstRechargeStatus; }
        set { nFirstRechargeStatus = value; }
    }
    
    // 累积充值
    public string RechargeTimes
    {
        get { return strRechargeTimes; }
        set { strRechargeTimes = value; }
    }

    // 上一次选择的初始化服务器编号
    public int LastServerID
    {
        get { return nLastServerID; }
        set { nLastServerID = value; }
    }

    // 捕捉鸟类需要的铜板数量
    public int CatchNeedProp1Count
    {
        get { return nCatchNeedProp1Count; }
        set { nCatchNeedProp1Count = value; }
    }

    // 捕捉鸟类需要的英雄碎片数量
    public int CatchNeedProp2Count
    {
        get { return nCatchNeedProp2Count; }
        set { nCatchNeedProp2Count = value; }
    }

    // 捕捉鸟类需要的鸟蛋数量1
    public int CatchNeedProp3Count
    {
        get { return nCatchNeedProp3Count; }
        set { nCatchNeedProp3Count = value; }
    }

    // 捕捉鸟类需要的鸟蛋数量索引
    public int CatchNeedProp3CountIndex
    {
        get { return nCatchNeedProp3CountIndex; }
        set { nCatchNeedProp3CountIndex = value; }
    }

    // BuyPropCount1
    public int BuyPropCount1
    {
        get { return nBuyPropCount1; }
        set { nBuyPropCount1 = value; }
    }

    // BuyPropCount2
    public int BuyPropCount2
    {
        get { return nBuyPropCount2; }
        set { nBuyPropCount2 = value; }
    }

    // 引导标志
    public int GuideID
    {
        get { return nGuideID; }
        set { nGuideID = value; }
    }

    // 步骤标志
    public int StepID
    {
        get { return nStepID; }
        set { nStepID = value; }
    }

    // 今天购买次数
    public int BuyTimesToday
    {
        get { return nBuyTimesToday; }
        set { nBuyTimesToday = value; }
    }

    // 今天购买体力次数
    public int BuyChallengeTimesTimesToday
    {
        get { return nBuyChallengeTimesTimesToday; }
        set { nBuyChallengeTimesTimesToday = value; }
    }

    // 今天登陆次数
    public int LoginTimesToday
    {
        get { return nLoginTimesToday; }
        set { nLoginTimesToday = value; }
    }

    // 保持登陆天数
    public int KeepLoginDays
    {
        get { return nKeepLoginDays; }
        set { nKeepLoginDays = value; }
    }

    // 奖励计时
    public string RewardTimer
    {
        get { return strRewardTimer; }
        set { strRewardTimer = value; }
    }

    public int HiddenMapType
    {
        get { return nHiddenMapType; }
        set { nHiddenMapType = value; }
    }

    public int HiddenMapLeftTime
    {
        get { return nHiddenMapLeftTime; }
        set { nHiddenMapLeftTime = value; }
    }

    public int HiddenMapTimer
    {
        get { return nHiddenMapTimer; }
        set { nHiddenMapTimer = value; }
    }

    // 是否进入过隐藏地图
    public bool IsEnterHiddenMap
    {
        get { return bEnterHiddenMap; }
        set { bEnterHiddenMap = value; }
    }

    // 登陆时间
    public string LoginTime
    {
        get { return strLoginTime; }
        set { strLoginTime = value; }
    }

    // 退出时间
    public string ExitTime
    {
        get { return strExitTime; }
        set { strExitTime = value; }
    }

    // 性别
    public string Sex
    {
        get { return strSex; }
        set { strSex = value; }
    }

    // 现金
    public long Cash
    {
        get { return nCash; }
        set
        {
            nCash = value;
            if (nCash <= 0)
            {
                nCash = 0;
            }
        }
    }

    // 备注
    public string Remark
    {
        get { return strRemark; }
        set { strRemark = value; }
    }
}
