using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's central service: the session's GameInfo (the game's settings and the session flags),
/// the player's task, activity and achievement progress, rewards, the tutorial popup and the
/// helpers the screens share.
/// </summary>
public class GameInfoManager
{
    private static GameInfoManager instance;

    /// <summary>
    /// Set by StartScene once the start screen has been shown, so a reload goes straight to login.
    /// </summary>
    public static bool bGameStart = false;

    private GameInfo info;

    /// <summary>
    /// Set by InitMgr: the player's data loads once the reply with the player's row comes.
    /// </summary>
    private bool bLoadUserData = false;

    /// <summary>
    /// The row whose last login and exit times this session holds; they are read once per row,
    /// before this login's time is saved over them.
    /// </summary>
    private string strTimeUserID;

    /// <summary>
    /// Face sprite of the last pet reward GetRewardResName named, for GetPetAtlas.
    /// </summary>
    private string strPetResName;

    /// <summary>
    /// Props whose new row is being made, with how many more were granted before the row was read
    /// back (a ten-draw can give the same new prop twice).
    /// </summary>
    private Dictionary<int, int> dicNewPropCount = new Dictionary<int, int>();

    private static string[] arrTip = new string[]
    {
        "体力用完后，宠物停止挂机，记得补充食物",
        "离线期间宠物也会继续挂机，上线即可领取奖励",
        "VIP玩家的怪物刷新更快，每天登录还有VIP奖励",
        "连续登录可以领取签到奖励",
    };

    public static GameInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new GameInfoManager();
        }
        return instance;
    }

    private GameInfoManager()
    {
        info = NewInfo();
        AVOSCloudReq.OnHttpEvent += OnHttpReceive;
    }

    /// <summary>
    /// A new session: the game's settings and every flag cleared (the tutorial starts once the main
    /// screen has run, MainScene.Init).
    /// </summary>
    private GameInfo NewInfo()
    {
        GameInfo gameInfo = new GameInfo();
        gameInfo.ID = 1;
        gameInfo.VersionID = GameManager.NVersionId;
        gameInfo.Name = "挂机宠物";
        gameInfo.PowerMax = 72000;
        gameInfo.PowerValue = 1;
        gameInfo.MonsterUpdateTime = 3600;
        gameInfo.MonsterUpdateValue = 1;
        gameInfo.BossUpdateValue = 1;
        return gameInfo;
    }

    public GameInfo GetInfo()
    {
        return info;
    }

    /// <summary>
    /// After login, before the player's row is read: the row comes with the reply to the
    /// GetUserInfo that follows, and the player's data loads then.
    /// </summary>
    public void InitMgr()
    {
        bLoadUserData = true;
    }

    /// <summary>
    /// Before login or a server switch: the player's lists go (not the server list). The player's
    /// row stays until the next one is read over it.
    /// </summary>
    public void ReleaseMgr()
    {
        bLoadUserData = false;
        MyHeroInfoManager.getInstance().Release();
        MyPetInfoManager.getInstance().Release();
        MyPropInfoManager.getInstance().Release();
        MyMapInfoManager.getInstance().Release();
        MyTaskInfoManager.getInstance().Release();
        MyActivityInfoManager.getInstance().Release();
        MyAchievementInfoManager.getInstance().Release();
        MyEmailInfoManager.GetInstance().Release();
        MyNoticeInfoManager.GetInstance().Release();
    }

    /// <summary>
    /// On logout: a new session, so the next login starts over (and AVOSCloudReq.Update stops
    /// logging out).
    /// </summary>
    public void Reset()
    {
        info = NewInfo();
        bLoadUserData = false;
        strTimeUserID = null;
    }

    private void OnHttpReceive(AVOSCloudReq.MainCmdType mainCmdType, AVOSCloudReq.SubCmdType subCmdType, string strResult)
    {
        switch (mainCmdType)
        {
            case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_USERINFOBYID:
                if (bLoadUserData)
                {
                    bLoadUserData = false;
                    LoadUserData();
                }
                break;
            // A new progress row is read back so that later steps update it.
            case AVOSCloudReq.MainCmdType.MAIN_CMD_ADD_TASKINFO:
                AVOSCloudReq.instance.GetTaskInfoList();
                break;
            case AVOSCloudReq.MainCmdType.MAIN_CMD_ADD_ACTIVITYINFO:
                AVOSCloudReq.instance.GetActivityInfoList();
                break;
            case AVOSCloudReq.MainCmdType.MAIN_CMD_ADD_ACHIEVEMENTINFO:
                AVOSCloudReq.instance.GetAchievementInfoList();
                break;
            // A new prop's row is read back: what was granted of it meanwhile goes into the row.
            case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_PROPINFOLIST:
                foreach (int nPropID in new List<int>(dicNewPropCount.Keys))
                {
                    if (MyPropInfoManager.getInstance().GetInfoByID(nPropID) != null)
                    {
                        int nCount = dicNewPropCount[nPropID];
                        dicNewPropCount.Remove(nPropID);
                        if (nCount > 0)
                        {
                            AddProp(nPropID, nCount);
                        }
                    }
                }
                break;
            // Unread mail or notices light the mail button's red dot; each read of the mail (as after a
            // mail is read) sets it from the mail anew.
            case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_EMAILINFOLIST:
                info.IsGetNewMsg = false;
                for (int i = 0; i < MyEmailInfoManager.GetInstance().GetCount(); i++)
                {
                    if (!MyEmailInfoManager.GetInstance().GetInfo(i).IsRead)
                    {
                        info.IsGetNewMsg = true;
                    }
                }
                break;
            case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_ADINFOLIST:
                for (int i = 0; i < MyNoticeInfoManager.GetInstance().GetCount(); i++)
                {
                    if (!MyNoticeInfoManager.GetInstance().GetInfo(i).IsRead)
                    {
                        info.IsGetNewMsg = true;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The player's row is read: the offline time (from the row's last login and exit), this
    /// login's time, and the player's lists, which the main screen and its popups read.
    /// </summary>
    private void LoadUserData()
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo.ObjectID != strTimeUserID)
        {
            strTimeUserID = userInfo.ObjectID;
            info.LastLoginTime = DateTime.Parse(userInfo.LoginTime).ToLocalTime();
            info.LastExitTime = DateTime.Parse(userInfo.ExitTime).ToLocalTime();
            AVOSCloudReq.instance.GetServerSystemTime(AVOSCloudReq.SubCmdType.SUB_CMD_GET_OFFLINETIME);
            AVOSCloudReq.instance.GetServerSystemTime(AVOSCloudReq.SubCmdType.SUB_CMD_GET_LOGINTIME);
        }
        AVOSCloudReq.instance.GetMapInfoList();
        AVOSCloudReq.instance.GetPropInfoList();
        AVOSCloudReq.instance.GetTaskInfoList();
        AVOSCloudReq.instance.GetActivityInfoList();
        AVOSCloudReq.instance.GetAchievementInfoList();
        AVOSCloudReq.instance.GetEmailInfoList();
        AVOSCloudReq.instance.GetNoticeInfoList();
    }

    /// <summary>
    /// Calendar days from the last login to today: 0 the same day, 1 the next day, 2 or more after
    /// a gap (negative only when the clock went back).
    /// </summary>
    public int GetOffDay()
    {
        return (DateTime.Now.Date - info.LastLoginTime.Date).Days;
    }

    /// <summary>
    /// One step of a player's progress row (myInfo, null before its first step) against its table
    /// row: a reset starts the count again at this step, a value (DoAchievementTask2) replaces it,
    /// else it counts one more; a finished row takes no value but counts on, staying finished until a
    /// reset (the catch tab shows 捉宠礼包 90201's count as the catches made). The first step adds the
    /// row (add), later ones update it (update), with the count and whether the target is reached.
    /// </summary>
    private void DoStep(TaskInfo taskInfo, TaskInfo myInfo, int nCount, bool bFinished, bool bReset, int nValue,
                        Action<int, bool> add, Action<int, bool> update)
    {
        if (taskInfo == null || (bFinished && !bReset && nValue >= 0) || nCount == nValue)
        {
            return;
        }
        nCount = bReset ? 1 : (nValue >= 0 ? nValue : nCount + 1);
        if (myInfo == null)
        {
            add(nCount, nCount >= taskInfo.TargetValue1);
        }
        else
        {
            update(nCount, (bFinished && !bReset) || nCount >= taskInfo.TargetValue1);
        }
    }

    /// <summary>
    /// 签到任务 and 日常任务: one more step; reset restarts the count (after a missed login day).
    /// </summary>
    public void DoTask(int nTaskID, bool bReset)
    {
        TaskInfo taskInfo = TaskInfoManager.getInstance().GetInfoByID(nTaskID);
        MyTaskInfo myInfo = MyTaskInfoManager.getInstance().GetInfoByID(nTaskID);
        DoStep(taskInfo, myInfo, myInfo != null ? myInfo.Count1 : 0, myInfo != null && myInfo.IsFinished, bReset, -1,
               (nCount, bFinished) => AVOSCloudReq.instance.AddTaskInfo(0, nTaskID, taskInfo.TaskType, taskInfo.TaskIntro, nCount, 0, bFinished, false),
               (nCount, bFinished) => { myInfo.Count1 = nCount; myInfo.IsFinished = bFinished; AVOSCloudReq.instance.UpdateTaskInfo(myInfo); });
    }

    /// <summary>
    /// Activity gifts (捉宠礼包, 进化礼包, 登录礼包): as DoTask.
    /// </summary>
    public void DoActivityTask(int nTaskID, bool bReset)
    {
        ActivityInfo activityInfo = ActivityInfoManager.getInstance().GetInfoByID(nTaskID);
        MyActivityInfo myInfo = MyActivityInfoManager.getInstance().GetInfoByID(nTaskID);
        DoStep(activityInfo, myInfo, myInfo != null ? myInfo.Count1 : 0, myInfo != null && myInfo.IsFinished, bReset, -1,
               (nCount, bFinished) => AVOSCloudReq.instance.AddActivityInfo(0, nTaskID, activityInfo.TaskType, activityInfo.TaskIntro, nCount, 0, bFinished, false),
               (nCount, bFinished) => { myInfo.Count1 = nCount; myInfo.IsFinished = bFinished; AVOSCloudReq.instance.UpdateActivityInfo(myInfo); });
    }

    /// <summary>
    /// Achievements counted by events (catches, trainings, evolutions): as DoTask.
    /// </summary>
    public void DoAchievementTask(int nTaskID, bool bReset)
    {
        DoAchievement(nTaskID, bReset, -1);
    }

    /// <summary>
    /// Achievements of a value (hero Lv, total HP, fame): the count becomes the value.
    /// </summary>
    public void DoAchievementTask2(int nTaskID, int nValue)
    {
        DoAchievement(nTaskID, false, nValue);
    }

    private void DoAchievement(int nTaskID, bool bReset, int nValue)
    {
        AchievementInfo achievementInfo = AchievementInfoManager.getInstance().GetInfoByID(nTaskID);
        MyAchievementInfo myInfo = MyAchievementInfoManager.getInstance().GetInfoByID(nTaskID);
        DoStep(achievementInfo, myInfo, myInfo != null ? myInfo.Count1 : 0, myInfo != null && myInfo.IsFinished, bReset, nValue,
               (nCount, bFinished) => AVOSCloudReq.instance.AddAchievementInfo(0, nTaskID, achievementInfo.TaskType, achievementInfo.TaskIntro, nCount, 0, bFinished, false),
               (nCount, bFinished) => { myInfo.Count1 = nCount; myInfo.IsFinished = bFinished; AVOSCloudReq.instance.UpdateAchievementInfo(myInfo); });
    }

    /// <summary>
    /// Grants a reward: 金币, 钻石, 声望, 探索点 and 标记上限 go to the player's row, 道具 and
    /// 元素石包 (one of each element stone per unit) to the props, 宠物 (ID 100000 + Number×100 +
    /// Gro) becomes a new pet; "空" is nothing. petIndex counts the pets granted before this one in
    /// the same batch, so each new pet gets its own place at the end of the list.
    /// </summary>
    public void GetReward(string strRewardType, int nRewardID, int nRewardValue, int nPetIndex = 0)
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        switch (strRewardType)
        {
            case "金币":
                userInfo.Coin += nRewardValue;
                break;
            case "钻石":
                userInfo.Diamond += nRewardValue;
                break;
            case "声望":
                userInfo.Fame += nRewardValue;
                break;
            case "探索点":
                userInfo.LeftSearchPoint += nRewardValue;
                break;
            case "标记上限":
                userInfo.MonsterMax += nRewardValue;
                break;
            case "道具":
                AddProp(nRewardID, nRewardValue);
                return;
            case "元素石包":
                for (int nID = 50501; nID <= 50504; nID++)
                {
                    AddProp(nID, nRewardValue);
                }
                return;
            case "宠物":
                AddPet(nRewardID, nPetIndex);
                return;
            default:
                return;
        }
        AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
    }

    /// <summary>
    /// A claimed task, activity or achievement row's two rewards, as the popups show them: a VIP
    /// gets the VIP reward where the normal one is "空".
    /// </summary>
    public void GetTaskReward(TaskInfo taskInfo)
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        bool bVip = userInfo.VipID != 0 && userInfo.VipLeftDay > 0;
        if (bVip && taskInfo.RewardType1.Equals("空"))
        {
            GetReward(taskInfo.VIPRewardType1, taskInfo.VIPRewardID1, taskInfo.VIPRewardValue1);
        }
        else
        {
            GetReward(taskInfo.RewardType1, taskInfo.RewardID1, taskInfo.RewardValue1);
        }
        if (bVip && taskInfo.RewardType2.Equals("空"))
        {
            GetReward(taskInfo.VIPRewardType2, taskInfo.VIPRewardID2, taskInfo.VIPRewardValue2);
        }
        else
        {
            GetReward(taskInfo.RewardType2, taskInfo.RewardID2, taskInfo.RewardValue2);
        }
    }

    private void AddProp(int nPropID, int nCount)
    {
        MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByID(nPropID);
        if (myPropInfo != null)
        {
            myPropInfo.Count += nCount;
            myPropInfo.AllCount += nCount;
            AVOSCloudReq.instance.UpdatePropInfo(myPropInfo, AVOSCloudReq.SubCmdType.SUB_CMD_NULL);
        }
        else if (dicNewPropCount.ContainsKey(nPropID))
        {
            dicNewPropCount[nPropID] += nCount;
        }
        else
        {
            dicNewPropCount[nPropID] = 0;
            ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance().GetInfoByID(nPropID);
            AVOSCloudReq.instance.AddPropInfo(shopPropInfo.ID, 1, shopPropInfo.Name, shopPropInfo.Intro,
                                              shopPropInfo.Price, nCount, 0, 0, 0, 0, 0, nCount);
        }
    }

    /// <summary>
    /// How many of the prop the player holds; none held counts as 0.
    /// </summary>
    public int GetPropCount(string strName)
    {
        MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByName(strName);
        return myPropInfo != null ? myPropInfo.Count : 0;
    }

    /// <summary>
    /// Spends props the player holds (training and evolving check the count first).
    /// </summary>
    public void SpendProp(string strName, int nCount)
    {
        MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByName(strName);
        myPropInfo.Count -= nCount;
        AVOSCloudReq.instance.UpdatePropInfo(myPropInfo, AVOSCloudReq.SubCmdType.SUB_CMD_NULL);
    }

    private void AddPet(int nPetID, int nPetIndex)
    {
        int nNumber = (nPetID - 100000) / 100;
        int nGro = (nPetID - 100000) % 100;
        PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(nNumber);
        int nSkillID = PetConfigManager.getInstance().GetInfoByID(nNumber, nGro).SkillID;
        AVOSCloudReq.instance.AddRoleInfo(RoleInfoType.PET, nNumber, MyPetInfoManager.getInstance().GetSortMax() + 1 + nPetIndex, "男",
                                          petInfo.Name, petInfo.Intro, petInfo.Level, 1, 0, petInfo.HP, petInfo.AttackGro, petInfo.DefenseGro,
                                          petInfo.EvadeGro, petInfo.SpeedGro, nGro / 10.0f, petInfo.Train, nSkillID, false, 100);
    }

    /// <summary>
    /// Buys nCount of a shop prop for lAllPrice in 金币, 钻石 or 声望: too little gives a tip and
    /// false. 精灵雷达 and 冒险证书 move up their price tiers (BuyPropCount1/2) and raise by one a unit
    /// MonsterMax and the forest's SearchPointMax. The player's row and the prop are saved; the
    /// prop's reply closes the shop's prop popup.
    /// </summary>
    public bool BuyProp(int nPropID, string strName, string strIntro, long lPrice, int nCount, string strPriceType, long lAllPrice)
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        long lCoin = 0;
        long lDiamond = 0;
        long lFame = 0;
        long lCash = 0;
        switch (strPriceType)
        {
            case "金币":
                lCoin = lAllPrice;
                break;
            case "钻石":
                lDiamond = lAllPrice;
                break;
            case "声望":
                lFame = lAllPrice;
                break;
            default:
                // 现金 is paid through the device's payment service.
                if (!AVOSCloudReq.instance.Pay(lAllPrice, strName))
                {
                    return false;
                }
                lCash = lAllPrice;
                userInfo.Cash += lCash;
                break;
        }
        if (userInfo.Coin < lCoin || userInfo.Diamond < lDiamond || userInfo.Fame < lFame)
        {
            AddTip(strPriceType + "不足");
            return false;
        }
        userInfo.Coin -= (int)lCoin;
        userInfo.Diamond -= (int)lDiamond;
        userInfo.Fame -= (int)lFame;
        if (strName.Equals("精灵雷达"))
        {
            userInfo.BuyPropCount1 += nCount;
            userInfo.MonsterMax += nCount;
        }
        else if (strName.Equals("冒险证书"))
        {
            userInfo.BuyPropCount2 += nCount;
            userInfo.SearchPointMax += nCount;
        }
        AVOSCloudReq.instance.UpdateUserInfo(userInfo);

        MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByID(nPropID);
        if (myPropInfo != null)
        {
            myPropInfo.Count += nCount;
            myPropInfo.AllCount += nCount;
            myPropInfo.AllCoinPrice += lCoin;
            myPropInfo.AllDiamondPrice += lDiamond;
            myPropInfo.AllFamePrice += lFame;
            myPropInfo.AllCashPrice += lCash;
            myPropInfo.AllPrice += lAllPrice;
            AVOSCloudReq.instance.UpdatePropInfo(myPropInfo);
        }
        else
        {
            AVOSCloudReq.instance.AddPropInfo(nPropID, 1, strName, strIntro, lPrice, nCount, lCoin, lDiamond, lFame, lCash, lAllPrice, nCount);
        }
        return true;
    }

    /// <summary>
    /// A tip on the tip layer.
    /// </summary>
    public void AddTip(string strTip)
    {
        TipManager.getInstance().AddTip(Resources.Load("Prefabs/TipLabel") as GameObject, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), strTip);
    }

    /// <summary>
    /// The VIP daily bundle the offline popup lists: 大师球, 饭团, 野果 and 进化水晶 one each, 2000
    /// coins, 10 diamonds and one 探索点 (指南针).
    /// </summary>
    public void GetFirstLoginReward()
    {
        string[] arrPropName = new string[] { "大师球", "饭团", "野果", "进化水晶" };
        for (int i = 0; i < arrPropName.Length; i++)
        {
            GetReward("道具", ShopPropInfoManager.getInstance().GetInfoByName(arrPropName[i]).ID, 1);
        }
        GetReward("金币", 0, 2000);
        GetReward("钻石", 0, 10);
        GetReward("探索点", 0, 1);
    }

    /// <summary>
    /// A reward's name without its count: the prop's or pet's name, else the type itself; "None"
    /// for "空".
    /// </summary>
    public string GetRewardName(string strRewardType, int nRewardID)
    {
        switch (strRewardType)
        {
            case "道具":
                return ShopPropInfoManager.getInstance().GetInfoByID(nRewardID).Name;
            case "宠物":
                return PetInfoManager.getInstance().GetInfoByNumber((nRewardID - 100000) / 100).Name;
            case "金币":
            case "钻石":
            case "声望":
            case "探索点":
            case "标记上限":
            case "元素石包":
                return strRewardType;
        }
        return "None";
    }

    /// <summary>
    /// A reward's sprite name, as the popups show it: props by their name, pets by their face
    /// sprite (in the atlas GetPetAtlas gives).
    /// </summary>
    public string GetRewardResName(string strRewardType, int nRewardID)
    {
        switch (strRewardType)
        {
            case "金币":
                return "icon_coin";
            case "钻石":
                return "icon_diamond";
            case "声望":
                return "icon_fame";
            case "探索点":
                return "指南针";
            case "标记上限":
                return "精灵雷达";
            case "道具":
                return ShopPropInfoManager.getInstance().GetInfoByID(nRewardID).Name;
            case "宠物":
                strPetResName = PetInfoManager.getInstance().GetInfoByNumber((nRewardID - 100000) / 100).ResName.Substring(1, 3);
                return strPetResName;
            case "元素石包":
                return strRewardType;
        }
        return "None";
    }

    /// <summary>
    /// The pet atlas holding the sprite of the last pet reward named (ten pets to an atlas).
    /// </summary>
    public UIAtlas GetPetAtlas()
    {
        return Resources.Load("Atlas/PetAtlas" + (300 + (int.Parse(strPetResName) - 1) / 10), typeof(UIAtlas)) as UIAtlas;
    }

    /// <summary>
    /// Fixes one side of a widget (size plus extra) and lets the other follow the sprite's aspect
    /// ratio, so icons from different atlases line up.
    /// </summary>
    public void SetUiWidgetSize(UIWidget widget, UIWidget.AspectRatioSource source, int nSize, int nExtra = 0)
    {
        widget.MakePixelPerfect();
        widget.aspectRatio = (float)widget.width / widget.height;
        widget.keepAspectRatio = source;
        if (source == UIWidget.AspectRatioSource.BasedOnHeight)
        {
            widget.height = nSize + nExtra;
            widget.width = Mathf.RoundToInt(widget.height * widget.aspectRatio);
        }
        else
        {
            widget.width = nSize + nExtra;
            widget.height = Mathf.RoundToInt(widget.width / widget.aspectRatio);
        }
    }

    /// <summary>
    /// Puts the pets in their places (Sort 1, 2, ...) after the list is read from the server, and
    /// saves the pets whose place changed (a pet set free leaves a gap).
    /// </summary>
    public void UpdateRoleSort()
    {
        int nCount = MyPetInfoManager.getInstance().GetInfoCount();
        MyPetInfo[] arrMyPetInfo = new MyPetInfo[nCount];
        for (int i = 0; i < nCount; i++)
        {
            arrMyPetInfo[i] = MyPetInfoManager.getInstance().GetInfo(i);
        }
        Array.Sort(arrMyPetInfo, (a, b) => a.Sort.CompareTo(b.Sort));
        for (int i = 0; i < nCount; i++)
        {
            if (arrMyPetInfo[i].Sort != i + 1)
            {
                arrMyPetInfo[i].Sort = i + 1;
                AVOSCloudReq.instance.UpdateMyPetInfo(arrMyPetInfo[i], -1);
            }
        }
        MyPetInfoManager.getInstance().ResetInfoList(arrMyPetInfo);
    }

    /// <summary>
    /// The recruit pool: every pet Number in the pet table (each Level 1, 2 and 3 is there).
    /// </summary>
    public int[] GetNumber()
    {
        List<int> listNumber = new List<int>();
        for (int i = 0; i < PetInfoManager.getInstance().GetInfoCount(); i++)
        {
            listNumber.Add(PetInfoManager.getInstance().GetInfo(i).Number);
        }
        return listNumber.ToArray();
    }

    /// <summary>
    /// Prefab under Prefabs/Role/Pet/ of a pet Number: ten pets to a prefab, 1-10 in
    /// NewPet1AnimatedSprite up to 171-180 in NewPet18AnimatedSprite.
    /// </summary>
    public string GetNewPetPrefabName(int nNumber)
    {
        if (nNumber >= 1 && nNumber <= 180)
        {
            return "NewPet" + ((nNumber - 1) / 10 + 1) + "AnimatedSprite";
        }
        return "NewPetAnimatedSprite";
    }

    /// <summary>
    /// Large numbers for labels: 123456 gives "12万", 300000000 gives "3亿".
    /// </summary>
    public string ChangeNumber(int nNumber)
    {
        if (nNumber >= 100000000)
        {
            return nNumber / 100000000 + "亿";
        }
        if (nNumber >= 100000)
        {
            return nNumber / 10000 + "万";
        }
        return nNumber.ToString();
    }

    /// <summary>
    /// Seconds as hh:mm:ss, without the hours when there are none: 3725 gives "01:02:05", 125
    /// gives "02:05".
    /// </summary>
    public string ParseTime(int nLeftTime)
    {
        string strTime = (nLeftTime / 60 % 60).ToString("00") + ":" + (nLeftTime % 60).ToString("00");
        if (nLeftTime >= 3600)
        {
            strTime = (nLeftTime / 3600).ToString("00") + ":" + strTime;
        }
        return strTime;
    }

    /// <summary>
    /// Seconds in words for the offline popup: 90061 gives "1天1小时1分1秒", 59 gives "59秒".
    /// </summary>
    public string ParseTime2(int nTime)
    {
        string strTime = string.Empty;
        if (nTime >= 86400)
        {
            strTime += nTime / 86400 + "天";
        }
        if (nTime >= 3600)
        {
            strTime += nTime / 3600 % 24 + "小时";
        }
        if (nTime >= 60)
        {
            strTime += nTime / 60 % 60 + "分";
        }
        return strTime + nTime % 60 + "秒";
    }

    /// <summary>
    /// The channel the game is built for (GameManager's), saved on the user and used to find the
    /// channel's version.
    /// </summary>
    public string GetChannel()
    {
        return GameManager.instance.channel.ToString();
    }

    /// <summary>
    /// A loading-screen tip, drawn at random.
    /// </summary>
    public string GetTip()
    {
        return arrTip[UnityEngine.Random.Range(0, arrTip.Length)];
    }

    /// <summary>
    /// The tutorial step's popup: input is held while the step waits its delay, then the guide
    /// popup goes on top (UI Root/GuidePopup) and GuideScene shows the step; closing it restores
    /// the UI saved in LastUI.
    /// </summary>
    public IEnumerator PopupGuidePanel(SceneManager.Scene scene, GuideScene.Type type, float fDelay, GameObject highLightObj,
                                       string strContent, int nContentY, int nExtraSize)
    {
        SceneManager.instance.LastUI = SceneManager.instance.CurrentUI;
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_ROOT_TYPE_GUIDE_READY;
        yield return new WaitForSeconds(fDelay);

        GameObject guidePopup = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GuidePopup")) as GameObject;
        guidePopup.name = "GuidePopup";
        guidePopup.transform.parent = GameObject.Find("UI Root").transform;
        guidePopup.transform.localScale = new Vector3(1, 1, 1);
        guidePopup.transform.localPosition = new Vector3(0, 0, 0);

        SceneManager.instance.CurrentUI = SceneManager.UI.UI_ROOT_TYPE_GUIDE;
        guidePopup.GetComponent<GuideScene>().Init(type, highLightObj, strContent, nContentY, nExtraSize);
    }

    /// <summary>
    /// Opens a screen's popup as PopupCheckInButton opens the check-in: the copy under the panel,
    /// else a new one from "Prefabs/" + strName + "3".
    /// </summary>
    public GameObject PopupPanel(string strPanelPath, string strName)
    {
        GameObject popupGo = GameObject.Find(strPanelPath + "/" + strName);
        if (popupGo == null)
        {
            popupGo = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + strName + "3")) as GameObject;
            popupGo.name = strName;
            popupGo.transform.parent = GameObject.Find(strPanelPath).transform;
            popupGo.transform.localScale = new Vector3(1, 1, 1);
            popupGo.transform.localPosition = new Vector3(0, 0, 0);
        }
        TweenManager.instance.StartCoroutine(TweenManager.instance.OnTweenOpen(popupGo, 0.0f, true));
        return popupGo;
    }
}
