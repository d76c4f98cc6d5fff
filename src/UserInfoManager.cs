/*
 * Holds the current player's UserInfo and the two arena lists, all filled from cloud rows given as
 * AVObjects or as JSON converted by JsonRow. The static ReadInfo serves all three. A column
 * missing from a row takes a new-player default through Get, except LoginTime and ExitTime, which
 * are read directly. The JSON overload of ReadMyTop5InfoJson reuses the n stored by the last
 * AVObject call, and AddNpc fills empty ranks within that same n. Release methods put in a new
 * empty list instead of clearing the old one.
 */
using System;
using System.Collections.Generic;
using AVOSCloud;
using LitJson;

/// <summary>
/// 当前玩家的用户信息（云端UserInfo表），和竞技场的两张名单：前三名、我前面可挑战的对手
/// </summary>
public class UserInfoManager
{
    private static UserInfoManager instance;
    // 读到行之前是空的用户信息：UpdateUser在读行之前就写它的ServerID
    private UserInfo userInfo = new UserInfo();
    private List<UserInfo> top3InfoList = new List<UserInfo>();
    private List<UserInfo> myTop5InfoList = new List<UserInfo>();
    // 对手名单的名次范围：我前面N名
    private int nMyTop5N;

    public static UserInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new UserInfoManager();
        }
        return instance;
    }

    public UserInfo GetInfo()
    {
        return userInfo;
    }

    // 我的用户信息；行里的登录、退出时间是上次的，GameInfoManager登录后从这里取一次，算离线时长
    public void ReadInfoJson(AVObject obj)
    {
        userInfo = ReadInfo(obj);
    }

    public void ReadInfoJson(JsonData data)
    {
        // Converts the JSON with JsonRow.ToAVObject, then takes the same path as the AVObject
        // overload.
        ReadInfoJson(JsonRow.ToAVObject(data));
    }

    // 新建的行只有AddUserInfo写的8列，其余列取新玩家的初始值
    public static UserInfo ReadInfo(AVObject obj)
    {
        UserInfo info = new UserInfo();
        info.ObjectID = obj.ObjectId;
        info.UserID = Get(obj, "ID", string.Empty);
        info.ServerID = Get(obj, "ServerID", 0);
        info.VersionID = Get(obj, "VersionID", 0);
        info.VipID = Get(obj, "VipID", 0);
        info.VipLeftDay = Get(obj, "VipLeftDay", 0);
        info.UserName = Get(obj, "UserName", string.Empty);
        info.Tel = Get(obj, "Tel", string.Empty);
        info.Email = Get(obj, "Email", string.Empty);
        info.Coin = Get(obj, "Coin", 0);
        info.Diamond = Get(obj, "Diamond", 0);
        info.Fame = Get(obj, "Fame", 0);
        // A new player ranks 10000, so GetN(10000) gives 10000 / 20 = 500 ranks to challenge.
        info.Rank = Get(obj, "Rank", 10000);
        info.RankMin = Get(obj, "RankMin", 0);
        info.TodayChallengeTimes = Get(obj, "TodayChallengeTimes", 0);
        info.ChallengeTimesMax = Get(obj, "ChallengeTimesMax", 5);
        info.ChallengeLeftTime = Get(obj, "ChallengeLeftTime", 0);
        info.AllHP = Get(obj, "AllHP", 0);
        info.ExtraHP = Get(obj, "ExtraHP", 0);
        info.BattleRoleCount = Get(obj, "BattleRoleCount", 0);
        info.BattleRoleCountMax = Get(obj, "BattleRoleCountMax", 5);
        info.MapID = Get(obj, "MapID", 0);
        info.SelectedMapID = Get(obj, "SelectedMapID", 0);
        // 新玩家体力1万（引导前体力限制1万，MainScene.UpdateUserInfo），引导第1步才能吃送的饭团（1.8万以下可吃）
        info.Power = Get(obj, "Power", 10000);
        info.MonsterMax = Get(obj, "MonsterMax", 3);
        info.LeftSearchPoint = Get(obj, "LeftSearchPoint", 10);
        info.SearchPointMax = Get(obj, "SearchPointMax", 10);
        info.SearchBoss1Lv = Get(obj, "SearchBoss1Lv", 0);
        info.SearchBoss2Lv = Get(obj, "SearchBoss2Lv", 0);
        info.SearchBoss3Lv = Get(obj, "SearchBoss3Lv", 0);
        info.SearchBoss4Lv = Get(obj, "SearchBoss4Lv", 0);
        info.ForestResetTimes = Get(obj, "ForestResetTimes", 0);
        info.IsSoundOpen = Get(obj, "IsSoundOpen", true);
        info.IsEffectOpen = Get(obj, "IsEffectOpen", true);
        info.IsWarn1 = Get(obj, "IsWarn1", true);
        info.IsWarn2 = Get(obj, "IsWarn2", true);
        info.IsWarn3 = Get(obj, "IsWarn3", true);
        info.IsWarn4 = Get(obj, "IsWarn4", true);
        info.IsWarn5 = Get(obj, "IsWarn5", true);
        // -1：还没有首充
        info.FirstRechargeStatus = Get(obj, "FirstRechargeStatus", -1);
        // GetRechargeTimes runs for every row read, even when the column exists, because the
        // default is evaluated before Get is called. The recharge table must therefore be loaded
        // first.
        info.RechargeTimes = Get(obj, "RechargeTimes", GetRechargeTimes());
        info.LastServerID = Get(obj, "LastServerID", 0);
        // 捕捉各需1个球
        info.CatchNeedProp1Count = Get(obj, "CatchNeedProp1Count", 1);
        info.CatchNeedProp2Count = Get(obj, "CatchNeedProp2Count", 1);
        info.CatchNeedProp3Count = Get(obj, "CatchNeedProp3Count", 1);
        info.CatchNeedProp3CountIndex = Get(obj, "CatchNeedProp3CountIndex", 0);
        info.BuyPropCount1 = Get(obj, "BuyPropCount1", 0);
        info.BuyPropCount2 = Get(obj, "BuyPropCount2", 0);
        // 0/0：新玩家从头开始新手引导
        info.GuideID = Get(obj, "GuideID", 0);
        info.StepID = Get(obj, "StepID", 0);
        info.BuyTimesToday = Get(obj, "BuyTimesToday", 0);
        info.BuyChallengeTimesTimesToday = Get(obj, "BuyChallengeTimesTimesToday", 0);
        info.LoginTimesToday = Get(obj, "LoginTimesToday", 0);
        info.KeepLoginDays = Get(obj, "KeepLoginDays", 0);
        // 计时礼包：任务ID|计时|完成|已领取
        info.RewardTimer = Get(obj, "RewardTimer", "0|0|False|False");
        info.HiddenMapType = Get(obj, "HiddenMapType", 0);
        info.HiddenMapLeftTime = Get(obj, "HiddenMapLeftTime", 0);
        info.HiddenMapTimer = Get(obj, "HiddenMapTimer", 0);
        info.IsEnterHiddenMap = Get(obj, "IsEnterHiddenMap", false);
        // 时间存成UTC的字符串，和GameInfo的LoginTime、ExitTime一样，UpdateUserInfo再解析回去
        info.LoginTime = obj.Get<DateTime>("LoginTime").ToUniversalTime().ToString();
        info.ExitTime = obj.Get<DateTime>("ExitTime").ToUniversalTime().ToString();
        // 创建角色时写入主角的性别
        info.Sex = Get(obj, "Sex", string.Empty);
        // The 0L makes Get read the column as a long; a plain 0 would read it as an int.
        info.Cash = Get(obj, "Cash", 0L);
        info.Remark = Get(obj, "Remark", string.Empty);
        return info;
    }

    /// <summary>
    /// T is inferred from the default's type, so the default literal decides how the column is
    /// read: 0 reads an int, 0L a long, and string.Empty a string.
    /// </summary>
    private static T Get<T>(AVObject obj, string key, T defaultValue)
    {
        if (!obj.ContainsKey(key))
        {
            return defaultValue;
        }
        return obj.Get<T>(key);
    }

    // 每个充值档位的充值次数，都是0
    private static string GetRechargeTimes()
    {
        // One "0" per RechargeInfo row, joined with "|". For example, 4 rows give "0|0|0|0".
        string[] times = new string[RechargeInfoManager.getInstance().GetInfoCount()];
        for (int i = 0; i < times.Length; i++)
        {
            times[i] = "0";
        }
        return string.Join("|", times);
    }

    private static List<UserInfo> ReadInfoList(IEnumerable<AVObject> objs)
    {
        // Keeps the order in which the query returned the rows.
        List<UserInfo> list = new List<UserInfo>();
        foreach (AVObject obj in objs)
        {
            list.Add(ReadInfo(obj));
        }
        return list;
    }

    /*********** 前三名 ***********/

    public void ReadTop3InfoJson(IEnumerable<AVObject> objs)
    {
        top3InfoList = ReadInfoList(objs);
    }

    public void ReadTop3InfoJson(JsonData data)
    {
        ReadTop3InfoJson(JsonRow.ToAVObjects(data));
    }

    public UserInfo GetTop3Info(int index)
    {
        // An index at or past GetTop3InfoCount throws ArgumentOutOfRangeException.
        return top3InfoList[index];
    }

    public int GetTop3InfoCount()
    {
        return top3InfoList.Count;
    }

    public void ReleaseTop3InfoList()
    {
        top3InfoList = new List<UserInfo>();
    }

    /*********** 可挑战的对手 ***********/

    public void InitMyTop5InfoList()
    {
        myTop5InfoList = new List<UserInfo>();
    }

    // 可挑战的名次范围：前面5名，名次靠后时放宽到前5%
    public int GetN(int rank)
    {
        // Integer division: rank 300 gives 15, while rank 50 gives 2, which is raised to 5 below.
        int n = rank / 20;
        if (n < 5)
        {
            n = 5;
        }
        // Capped at the number of players ahead. Rank 3 gives 0, raised to 5, then capped to 2.
        // Rank 1 ends at 0, so the top player has no opponents.
        if (n > rank - 1)
        {
            n = rank - 1;
        }
        return n;
    }

    // n：名次范围，即GetN的值
    public void ReadMyTop5InfoJson(IEnumerable<AVObject> objs, int n)
    {
        myTop5InfoList = ReadInfoList(objs);
        // Stored for the JSON overload and for AddNpc's range.
        nMyTop5N = n;
    }

    public void ReadMyTop5InfoJson(JsonData data)
    {
        // Uses the n from the last AVObject call, or 0 if there was none yet.
        ReadMyTop5InfoJson(JsonRow.ToAVObjects(data), nMyTop5N);
    }

    // 测试：范围内没有玩家的名次由NPC补上，从我前一名往前，凑够5个名次（ArenaScene要从名单里抽出5个不同的名次）
    public void AddNpc()
    {
        // Collects the distinct ranks already present, including any outside the range, so each
        // one counts once toward five.
        List<int> ranks = new List<int>();
        foreach (UserInfo info in myTop5InfoList)
        {
            if (!ranks.Contains(info.Rank))
            {
                ranks.Add(info.Rank);
            }
        }
        // Walks from Rank-1 down to Rank-n and stops at five distinct ranks. For example, at rank
        // 20 with n = 5 and players at 17 and 19, NPCs are added at 18, 16 and 15. When n is below
        // 5, at most n ranks are filled.
        for (int rank = userInfo.Rank - 1; rank >= userInfo.Rank - nMyTop5N && ranks.Count < 5; rank--)
        {
            if (!ranks.Contains(rank))
            {
                // An NPC has no ObjectID or UserID; only Rank, UserName and Sex are set.
                UserInfo npc = new UserInfo();
                npc.Rank = rank;
                npc.UserName = "NPC" + rank;
                npc.Sex = "男";
                myTop5InfoList.Add(npc);
                ranks.Add(rank);
            }
        }
    }

    public UserInfo GetMyTop5Info(int index)
    {
        return myTop5InfoList[index];
    }

    public UserInfo GetMyTop5InfoByRank(int rank)
    {
        // If two entries share a rank, the first one is returned.
        return myTop5InfoList.Find(info => info.Rank == rank);
    }

    public int GetMyTop5InfoCount()
    {
        return myTop5InfoList.Count;
    }

    public void ReleaseMyTop5InfoList()
    {
        myTop5InfoList = new List<UserInfo>();
    }
}
