/*
 * Runs the forest exploration screen, where the player spends search points to roll for a monster
 * and then fights it or escapes. Awake finds the search, battle and escape buttons. Init is a
 * coroutine: it finds the other widgets, resets the pending reward, enters READY_SEARCH, refreshes
 * the user panel and wires the buttons. A search click calls GetSearchBossNumber, which spends a
 * point, raises a monster level and writes the result label; GetReward then fills the reward
 * fields, and PlaySearch switches to READY_BATTLE after a half-second sound and animation. Update
 * refreshes the user panel every frame while SceneManager reports the forest scene, and Release
 * drops the widget references.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 探索界面
/// </summary>
public class ForestScene : MonoBehaviour {

    /// <summary>
    /// Set in Awake; if several instances exist, it refers to the one that woke last.
    /// </summary>
    public static ForestScene instance;

    /// <summary>
    /// 探索
    /// </summary>
    public AudioClip searchEffect;
    /// <summary>
    /// 探索成功
    /// </summary>
    public AudioClip searchSuccessEffect;

    /// <summary>
    /// 金币标签
    /// </summary>
    private UILabel coinLabel;
    /// <summary>
    /// 钻石标签
    /// </summary>
    private UILabel diamondLabel;
    /// <summary>
    /// VIP灰色精灵
    /// </summary>
    private UISprite vipSprite;
    /// <summary>
    /// 探索点标签
    /// </summary>
    private UILabel searchPointLabel;
    /// <summary>
    /// 怪物等级标签
    /// </summary>
    private UILabel bossLvLabel;
    /// <summary>
    /// 探索结果标签
    /// </summary>
    private UILabel searchResultLabel;
    /// <summary>
    /// 探索结果背景精灵
    /// </summary>
    private UISprite searchResultBgSprite;
    /// <summary>
    /// 探索按钮精灵
    /// </summary>
    private UISprite searchBtSprite;
    /// <summary>
    /// 战斗按钮精灵
    /// </summary>
    private UISprite battleBtSprite;
    /// <summary>
    /// 逃跑按钮精灵
    /// </summary>
    private UISprite escapeBtSprite;
    /// <summary>
    /// 重置按钮精灵
    /// </summary>
    private UISprite resetBtSprite;
    /// <summary>
    /// 进度条滑动器
    /// </summary>
    private UISlider progressSlider;
    /// <summary>
    /// 战力值
    /// </summary>
    private UILabel allHPLabel;
    /// <summary>
    /// 出战宠物数量
    /// </summary>
    private UILabel battleRoleCountLabel;
    /// <summary>
    /// 紫金碎片标签
    /// </summary>
    private UILabel crystalLabel;
    /// <summary>
    /// 风之石标签
    /// </summary>
    private UILabel windStoneLabel;
    /// <summary>
    /// 水之石标签
    /// </summary>
    private UILabel waterStoneLabel;
    /// <summary>
    /// 火之石标签
    /// </summary>
    private UILabel fireStoneLabel;
    /// <summary>
    /// 土之石标签
    /// </summary>
    private UILabel soilStoneLabel;

    /// <summary>
    /// 探索动画
    /// </summary>
    private GameObject searchAnimationGo;

    #region 新手引导

    /// <summary>
    /// 探索按钮精灵
    /// </summary>
    private GameObject guide1035;
    /// <summary>
    /// 战斗按钮精灵
    /// </summary>
    private GameObject guide1036;
    /// <summary>
    /// 返回按钮精灵
    /// </summary>
    private GameObject guide1039;
    /// <summary>
    /// 难度选项精灵
    /// </summary>
    private GameObject guide1062;
    /// <summary>
    /// 探索点精灵
    /// </summary>
    private GameObject guide1064;
    /// <summary>
    /// 重置按钮精灵
    /// </summary>
    private GameObject guide1065;

    #endregion

    /// <summary>
    /// 探索到的怪物编号
    /// </summary>
    private int nSearchBossNumber;
    /// <summary>
    /// 探索到的怪物等级
    /// </summary>
    private int nSearchBossLv;
    /// <summary>
    /// 钻石
    /// </summary>
    private int nDiamond;
    /// <summary>
    /// 血
    /// </summary>
    private int nHP;
    /// <summary>
    /// 经验值
    /// </summary>
    private float fExp;
    /// <summary>
    /// 紫金碎片
    /// </summary>
    private int nCrystal;
    /// <summary>
    /// 风之石
    /// </summary>
    private int nWindStone;
    /// <summary>
    /// 水之石
    /// </summary>
    private int nWaterStone;
    /// <summary>
    /// 火之石
    /// </summary>
    private int nFireStone;
    /// <summary>
    /// 土之石
    /// </summary>
    private int nSoilStone;

    /// <summary>
    /// ChangeStatus updates it together with the button visibility. It starts at NULL, which shows
    /// or hides nothing, until Init switches to READY_SEARCH.
    /// </summary>
    public Status CurrentStatus = Status.NULL;

    /// <summary>
    /// 特效是否开启
    /// </summary>
    private bool bEffectOpen = false;

    /// <summary>
    /// 状态枚举
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// 空
        /// </summary>
        NULL,
        /// <summary>
        /// 准备探索
        /// </summary>
        READY_SEARCH,
        /// <summary>
        /// 准备战斗
        /// </summary>
        READY_BATTLE
    }

    /// <summary>
    /// Kind of monster from the latest search: 0 for none, 1 normal, 2 mutated, 3 high-tier, 4
    /// king, matching the labels GetSearchBossNumber writes. A search that fails for lack of points
    /// returns before the write, so the previous value remains. OnBattleClick passes this value on,
    /// and GetReadyBattlePopupTitle maps it to a title.
    /// </summary>
    public int SearchBossNumber
    {
        get { return nSearchBossNumber; }
        set { nSearchBossNumber = value; }
    }

    /// <summary>
    /// Level of the monster found, copied from the matching SearchBossNLv after it was raised. Only
    /// a successful find updates it, so after a miss it still holds the earlier monster's level.
    /// </summary>
    public int SearchBossLv
    {
        get { return nSearchBossLv; }
        set { nSearchBossLv = value; }
    }

    /// <summary>
    /// This field and those through SoilStone form the pending reward of the current search.
    /// InitReward zeroes them all, and GetReward sets only the ones a roll grants, leaving the rest
    /// at zero.
    /// </summary>
    public int Diamond
    {
        get { return nDiamond; }
        set { nDiamond = value; }
    }

    public int HP
    {
        get { return nHP; }
        set { nHP = value; }
    }

    /// <summary>
    /// Float, filled from integer products such as SearchBoss1Lv * 100. Case 0 of GetReward also
    /// adds it to ExtraExp right away.
    /// </summary>
    public float Exp
    {
        get { return fExp; }
        set { fExp = value; }
    }

    public int Crystal
    {
        get { return nCrystal; }
        set { nCrystal = value; }
    }

    public int WindStone
    {
        get { return nWindStone; }
        set { nWindStone = value; }
    }

    public int WaterStone
    {
        get { return nWaterStone; }
        set { nWaterStone = value; }
    }

    public int FireStone
    {
        get { return nFireStone; }
        set { nFireStone = value; }
    }

    public int SoilStone
    {
        get { return nSoilStone; }
        set { nSoilStone = value; }
    }

    /// <summary>
    /// Only the search, battle and escape buttons are looked up here. UpdateUserInfo reads
    /// searchBtSprite and battleBtSprite without a null check, ChangeStatus toggles all three, and
    /// both can run as soon as Init starts.
    /// </summary>
    void Awake()
    {
        instance = this;

        if (null == searchBtSprite)
        {
            searchBtSprite = transform.FindChild("MainPanel/UIContainer/SearchBtSprite").GetComponent<UISprite>();
        }
        if (null == battleBtSprite)
        {
            battleBtSprite = transform.FindChild("MainPanel/UIContainer/BattleBtSprite").GetComponent<UISprite>();
        }
        if (null == escapeBtSprite)
        {
            escapeBtSprite = transform.FindChild("MainPanel/UIContainer/EscapeBtSprite").GetComponent<UISprite>();
        }
    }

	void Start ()
    {
	}
	
	/// <summary>
	/// Skips the refresh while any other scene is current.
	/// </summary>
	void Update ()
    {
        if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_FOREST)
        {
            UpdateUserInfo();
        }
	}

    /// <summary>
    /// 初始化
    /// </summary>
    public IEnumerator Init()
    {
        // Each widget is found by a fixed path under this object, and only when its field is null.
        // So an Init after Release finds them afresh, while a second Init without Release reuses
        // them. If a path is wrong, FindChild returns null and the chained GetComponent throws.
        if (null == coinLabel)
        {
            coinLabel = transform.FindChild("MainPanel/UIContainer/CoinLabel").GetComponent<UILabel>();
        }
        if (null == diamondLabel)
        {
            diamondLabel = transform.FindChild("MainPanel/UIContainer/DiamondLabel").GetComponent<UILabel>();
        }
        if (null == searchPointLabel)
        {
            searchPointLabel = transform.FindChild("MainPanel/UIContainer/SearchPointLabel").GetComponent<UILabel>();
        }
        if (null == bossLvLabel)
        {
            bossLvLabel = transform.FindChild("MainPanel/UIContainer/BossLvLabel").GetComponent<UILabel>();
        }
        if (null == searchResultLabel)
        {
            searchResultLabel = transform.FindChild("MainPanel/UIContainer/SearchResultLabel").GetComponent<UILabel>();
        }
        if (null == searchResultBgSprite)
        {
            searchResultBgSprite = transform.FindChild("MainPanel/UIContainer/SearchResultBgSprite").GetComponent<UISprite>();
        }
        if (null == resetBtSprite)
        {
            resetBtSprite = transform.FindChild("MainPanel/UIContainer/ResetBtSprite").GetComponent<UISprite>();
        }
        if (null == vipSprite)
        {
            vipSprite = transform.FindChild("MainPanel/UIContainer/TopContainer/VipSprite").GetComponent<UISprite>();
        }
        if (null == allHPLabel)
        {
            allHPLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel>();
        }
        if (null == battleRoleCountLabel)
        {
            battleRoleCountLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/BattleRoleCountLabel").GetComponent<UILabel>();
        }
        if (null == crystalLabel)
        {
            crystalLabel = transform.FindChild("MainPanel/UIContainer/CrystalLabel").GetComponent<UILabel>();
        }
        if (null == windStoneLabel)
        {
            windStoneLabel = transform.FindChild("MainPanel/UIContainer/WindStoneLabel").GetComponent<UILabel>();
        }
        if (null == waterStoneLabel)
        {
            waterStoneLabel = transform.FindChild("MainPanel/UIContainer/WaterStoneLabel").GetComponent<UILabel>();
        }
        if (null == fireStoneLabel)
        {
            fireStoneLabel = transform.FindChild("MainPanel/UIContainer/FireStoneLabel").GetComponent<UILabel>();
        }
        if (null == soilStoneLabel)
        {
            soilStoneLabel = transform.FindChild("MainPanel/UIContainer/SoilStoneLabel").GetComponent<UILabel>();
        }
        if (null == searchAnimationGo)
        {
            // The animation object sits under the search button, which READY_BATTLE hides;
            // PlayAnimation and StopAnimation toggle it.
            searchAnimationGo = transform.FindChild("MainPanel/UIContainer/SearchBtSprite/SearchAnimation").gameObject;
        }

        // 探索奖励初始化
        InitReward();
        // 探索界面状态初始化
        ChangeStatus(Status.READY_SEARCH);
        // 用户信息显示
        UpdateUserInfo();

        // 按钮：探索，战斗，逃跑，重置，商店，返回（UpdateUserInfo已找到引导按钮）
        UIEventListener.Get(guide1035).onClick = OnSearchClick;
        // guide1035 and guide1036 are the same objects as searchBtSprite and battleBtSprite, and
        // guide1039 and guide1065 are the back and reset buttons. UpdateUserInfo assigns them only
        // when UserInfoManager returns a user, so these registrations need a loaded user.
        UIEventListener.Get(guide1036).onClick = OnBattleClick;
        // The escape button is registered through the sprite found in Awake, since no guide field
        // refers to it.
        UIEventListener.Get(escapeBtSprite.gameObject).onClick = OnEscapeClick;
        UIEventListener.Get(guide1065).onClick = OnResetClick;
        // The shop button is looked up only here and is not kept in a field.
        UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/ShopBtSprite").gameObject).onClick = OnShopClick;
        UIEventListener.Get(guide1039).onClick = OnBackClick;

        // A zero-second wait still suspends the coroutine until a later frame, so the loading
        // transition is released after the setup frame, not during it.
        yield return new WaitForSeconds(0.0f);

        // 释放探索界面加载过渡动画
        TweenManager.instance.ReleaseLoadingScene();
    }

    /// <summary>
    /// 探索：花一个探索点；没找到怪物得经验，找到了定下奖励，播完探索动画再显示结果和战斗、逃跑按钮
    /// </summary>
    private void OnSearchClick(GameObject go)
    {
        // The local variable hides the field of the same name; GetSearchBossNumber stores its
        // result in SearchBossNumber itself. A result of -1 means no point could be spent, and
        // then nothing is saved, rewarded or animated.
        int nSearchBossNumber = GetSearchBossNumber();
        // Any value from 0 up means a point was spent, plus a monster level on a find, so misses
        // are uploaded as well as finds.
        if (nSearchBossNumber >= 0)
        {
            // 保存花掉的探索点和怪物等级
            AVOSCloudReq.instance.UpdateUserInfo(UserInfoManager.getInstance().GetInfo(), false);
        }
        // A miss grants experience at once through GetReward(0) and stays in READY_SEARCH without
        // animation.
        if (nSearchBossNumber == 0)
        {
            GetReward(0);
        }
        else if (nSearchBossNumber > 0)
        {
            // 引导601014的普通怪物和进化水晶都在这一步定下；奖励打赢后由BattleSuccess1Popup发放
            GetReward(nSearchBossNumber);
            // GetSearchBossNumber wrote the result; it is shown when the animation ends.
            string strSearchResult = searchResultLabel.text;
            // The label is cleared now so the text does not show before PlaySearch puts it back.
            SetSearchResult(string.Empty);
            StartCoroutine(PlaySearch(strSearchResult));
        }
    }

    /// <summary>
    /// 探索动画（在探索按钮上，所以先播完再切换状态）
    /// </summary>
    private IEnumerator PlaySearch(string strSearchResult)
    {
        // Sound and animation start together. The coroutine then waits for StopEffect, which stops
        // the audio after 0.5 seconds, and only then hides the animation and switches state. The
        // sound plays only when effects are on, but the half-second wait happens either way.
        PlaySearchEffect();
        PlayAnimation();
        yield return StartCoroutine(StopEffect());
        StopAnimation();

        // READY_BATTLE hides the search button and shows battle, escape and the result background.
        // It leaves the label text alone, so the result written next stays visible.
        ChangeStatus(Status.READY_BATTLE);
        SetSearchResult(strSearchResult);
    }

    /// <summary>
    /// 战斗：弹出准备战斗框
    /// </summary>
    private void OnBattleClick(GameObject go)
    {
        GameInfoManager.getInstance().PopupPanel("UI Root/ForestPanel", "ReadyBattlePopupPanel");
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_FOREST_TYPE_READY_BATTLE;
        // Reads ReadyBattlePopup.instance right after PopupPanel, so it expects that instance to
        // be the panel just opened, and passes it the title and monster number.
        StartCoroutine(ReadyBattlePopup.instance.Init(GetReadyBattlePopupTitle(), SearchBossNumber));
    }

    /// <summary>
    /// 逃跑：放弃找到的怪物，继续探索
    /// </summary>
    private void OnEscapeClick(GameObject go)
    {
        // Only the view goes back to READY_SEARCH. The spent point and the raised monster level
        // are not restored, and the reward fields keep their values until the next GetReward.
        ChangeStatus(Status.READY_SEARCH);
    }

    /// <summary>
    /// 重置：弹出确认框（按钮只在ForestResetTimes小于1时可点）
    /// </summary>
    private void OnResetClick(GameObject go)
    {
        GameObject resetPopupGo = GameInfoManager.getInstance().PopupPanel("UI Root/ForestPanel", "ResetPopupPanel");
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_FOREST_TYPE_RESET;
        // Handlers are attached to the popup's ConfirmBtSprite and CloseBtSprite children each
        // time the popup opens.
        UIEventListener.Get(resetPopupGo.transform.FindChild("ConfirmBtSprite").gameObject).onClick = OnResetConfirmClick;
        UIEventListener.Get(resetPopupGo.transform.FindChild("CloseBtSprite").gameObject).onClick = OnResetCloseClick;
    }

    /// <summary>
    /// 确认重置：探索点回满，记一次重置
    /// </summary>
    private void OnResetConfirmClick(GameObject go)
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        // Refills to SearchPointMax however many were left; for example, 0 of 10 becomes 10 of 10.
        userInfo.LeftSearchPoint = userInfo.SearchPointMax;
        // After this reset ForestResetTimes is at least 1, so UpdateUserInfo disables the reset
        // button on the next frame.
        userInfo.ForestResetTimes++;
        AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);

        // Closing reuses the close handler, which destroys the popup and clears CurrentUI.
        OnResetCloseClick(go);
    }

    /// <summary>
    /// 关闭重置确认框
    /// </summary>
    private void OnResetCloseClick(GameObject go)
    {
        // The popup is found by name among this object's children, so it must be a direct child
        // named ResetPopupPanel.
        Destroy(transform.FindChild("ResetPopupPanel").gameObject);
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
    }

    /// <summary>
    /// 商店：打开商店界面（从森林进入显示钻石页）
    /// </summary>
    private void OnShopClick(GameObject go)
    {
        SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_SHOP);
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    private void OnBackClick(GameObject go)
    {
        SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_MAIN);
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Release()
    {
        // Clears the references Init found, so a later Init looks them up again. The three buttons
        // from Awake and the guide objects are kept.
        coinLabel = null;
        diamondLabel = null;
        vipSprite = null;
        searchPointLabel = null;
        bossLvLabel = null;
        searchResultLabel = null;
        searchResultBgSprite = null;
        resetBtSprite = null;
        allHPLabel = null;
        battleRoleCountLabel = null;
        crystalLabel = null;
        windStoneLabel = null;
        waterStoneLabel = null;
        fireStoneLabel = null;
        soilStoneLabel = null;
        searchAnimationGo = null;

        // Runs after the fields are cleared, so they no longer hold those objects during the
        // unload and the forced collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 初始化探索奖励
    /// </summary>
    private void InitReward()
    {
        // Called from Init and at the start of every GetReward, so values from an earlier search
        // never carry into the next one.
        Diamond = 0;
        HP = 0;
        Exp = 0.0f;
        Crystal = 0;
        WindStone = 0;
        WaterStone = 0;
        FireStone = 0;
        SoilStone = 0;
    }

    /// <summary>
    /// 初始化用户探索信息
    /// </summary>
    private void InitUserInfo()
    {
        // Does nothing without a user. It caps LeftSearchPoint at SearchPointMax and uploads only
        // when it had to cap: 12 left with a maximum of 10 becomes 10 and is saved, while 8 of 10
        // changes nothing.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (null != userInfo)
        {
            if (userInfo.LeftSearchPoint > userInfo.SearchPointMax)
            {
                userInfo.LeftSearchPoint = userInfo.SearchPointMax;
                AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
            }
        }
    }

    /// <summary>
    /// 更新用户探索信息
    /// </summary>
    private void UpdateUserInfo()
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (null != userInfo)
        {
            // The effect setting is copied from the user on every refresh, so a change takes
            // effect by the next search sound.
            IsEffectOpen = userInfo.IsEffectOpen;

            // 设置VIP
            if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
            {
                // The VIP sprite's button is enabled only when VipID is nonzero and VipLeftDay is
                // above 0; otherwise it is disabled.
                if (null != vipSprite)
                {
                    vipSprite.GetComponent<UIButton>().isEnabled = true;
                }
            }
            else
            {
                if (null != vipSprite)
                {
                    vipSprite.GetComponent<UIButton>().isEnabled = false;
                }
            }

            if (null != coinLabel)
            {
                coinLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Coin);
            }
            if (null != diamondLabel)
            {
                diamondLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Diamond);
            }
            if (null != searchPointLabel)
            {
                // Remaining points over the maximum, both passed through ChangeNumber.
                searchPointLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.LeftSearchPoint) + "/"
                    + GameInfoManager.getInstance().ChangeNumber(userInfo.SearchPointMax);
            }
            if (null != bossLvLabel)
            {
                // Lists the four levels that GetSearchBossNumber raises, read from the user rather
                // than from SearchBossLv.
                bossLvLabel.text = "普通怪物等级：" + userInfo.SearchBoss1Lv
                    + "\n变异怪物等级：" + userInfo.SearchBoss2Lv
                    + "\n高阶怪物等级：" + userInfo.SearchBoss3Lv
                    + "\n怪物之王等级：" + userInfo.SearchBoss4Lv;
            }
            // One reset is allowed: the button is enabled only while ForestResetTimes is below 1.
            if (userInfo.ForestResetTimes < 1)
            {
                if (null != resetBtSprite)
                {
                    resetBtSprite.GetComponent<UIButton>().isEnabled = true;
                }
            }
            else
            {
                if (null != resetBtSprite)
                {
                    resetBtSprite.GetComponent<UIButton>().isEnabled = false;
                }
            }
            if (null != allHPLabel)
            {
                allHPLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.AllHP);
            }
            if (null != battleRoleCountLabel)
            {
                battleRoleCountLabel.text = userInfo.BattleRoleCount + " / " + userInfo.BattleRoleCountMax;
            }

            #region 新手引导

            // Guide objects are looked up once. guide1035 and guide1036 reuse the Awake buttons,
            // so Awake must have run, and Init attaches click handlers to these objects. guide1062
            // and guide1064 are only looked up here.
            if (null == guide1035)
            {
                guide1035 = searchBtSprite.gameObject;
            }
            if (null == guide1036)
            {
                guide1036 = battleBtSprite.gameObject;
            }
            if (null == guide1039)
            {
                guide1039 = transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject;
            }
            if (null == guide1062)
            {
                guide1062 = transform.FindChild("MainPanel/UIContainer/ForestInfoBgSprite").gameObject;
            }
            if (null == guide1064)
            {
                guide1064 = transform.FindChild("MainPanel/UIContainer/SearchPointBgSprite").gameObject;
            }
            if (null == guide1065)
            {
                guide1065 = transform.FindChild("MainPanel/UIContainer/ResetBtSprite").gameObject;
            }

            #endregion
        }

        // Inventory counts are read by item name on every refresh, outside the user check. This
        // block needs the five labels that Init assigns.
        MyPropInfo crystalMyPropInfo = MyPropInfoManager.getInstance().GetInfoByName("进化水晶");
        MyPropInfo windStoneMyPropInfo = MyPropInfoManager.getInstance().GetInfoByName("风之石");
        MyPropInfo waterStoneMyPropInfo = MyPropInfoManager.getInstance().GetInfoByName("水之石");
        MyPropInfo fireStoneMyPropInfo = MyPropInfoManager.getInstance().GetInfoByName("火之石");
        MyPropInfo soilStoneMyPropInfo = MyPropInfoManager.getInstance().GetInfoByName("土之石");

        // An item that MyPropInfoManager does not return shows as 0.
        crystalLabel.text = (null == crystalMyPropInfo) ? "0" : crystalMyPropInfo.Count.ToString();
        windStoneLabel.text = (null == windStoneMyPropInfo) ? "0" : windStoneMyPropInfo.Count.ToString();
        waterStoneLabel.text = (null == waterStoneMyPropInfo) ? "0" : waterStoneMyPropInfo.Count.ToString();
        fireStoneLabel.text = (null == fireStoneMyPropInfo) ? "0" : fireStoneMyPropInfo.Count.ToString();
        soilStoneLabel.text = (null == soilStoneMyPropInfo) ? "0" : soilStoneMyPropInfo.Count.ToString();
    }

    /// <summary>
    /// 获取用户剩余探索点
    /// </summary>
    /// <returns>-1：探索点不足</returns>
    public int GetLeftSearchPoint()
    {
        // Returns 0, not the point count, whenever a point is available or no user is loaded. The
        // -1 case shows the same tip as GetSearchBossNumber.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (null != userInfo)
        {
            if (userInfo.LeftSearchPoint < 1)
            {
                TipManager.getInstance().AddTip(
                    Resources.Load("Prefabs/TipLabel") as GameObject,
                    transform.FindChild("MainPanel/UIContainer/TipLabelPivot").gameObject,
                    "探索点不足");
                return -1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 获取探索到的怪物编号
    /// </summary>
    /// <returns></returns>
    public int GetSearchBossNumber()
    {
        // Starts at 0, so a missing user or a roll that matches no branch reports no monster.
        int nSearchBossNumber = 0;

        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (null != userInfo)
        {
            // Guide step 6/601014 spends a point without the usual check and always finds a normal
            // monster, so that search cannot fail or miss.
            if (userInfo.GuideID == 6 && userInfo.StepID == 601014)
            {
                userInfo.LeftSearchPoint--;

                #region 测试日志
                    
                if (GameManager.IsDebug)
                {
                    UnityEngine.Debug.Log("新手引导特殊处理：" + userInfo.GuideID + "-" + userInfo.StepID);
                }

                #endregion
            }
            else
            {
                // 剩余探索点判断
                if (userInfo.LeftSearchPoint < 1)
                {
                    TipManager.getInstance().AddTip(
                        Resources.Load("Prefabs/TipLabel") as GameObject,
                        transform.FindChild("MainPanel/UIContainer/TipLabelPivot").gameObject,
                        "探索点不足");
                    // Returns before any change, leaving SearchBossNumber, SearchBossLv and the
                    // label as they were.
                    return -1;
                }

                // The point is spent before the roll, so a miss still costs it.
                userInfo.LeftSearchPoint--;
            }

            // 随机探索Boss号
            int nRandomNumber = UnityEngine.Random.Range(1, 101);

            // nRandomNumber comes from Random.Range(1, 101), an integer from 1 to 100, so each
            // unit of the roll is one percent. The guide step ignores it.
            if (userInfo.GuideID == 6 && userInfo.StepID == 601014)
            {
                // Each monster level rises by one when that monster is found, with caps of 999 for
                // normal, 200 for mutated, 100 for high-tier and 50 for king. The level shown is
                // the raised one.
                userInfo.SearchBoss1Lv++;
                if (userInfo.SearchBoss1Lv > 999)
                {
                    userInfo.SearchBoss1Lv = 999;
                }

                nSearchBossNumber = 1;

                SearchBossLv = userInfo.SearchBoss1Lv;
                if (null != searchResultLabel)
                {
                    searchResultLabel.text = "发现" + userInfo.SearchBoss1Lv + "级普通怪物";
                }

                #region 测试日志

                if (GameManager.IsDebug)
                {
                    UnityEngine.Debug.Log("新手引导特殊处理：" + userInfo.GuideID + "-" + userInfo.StepID);
                }

                #endregion
            }
            else
            {
                // 【0，50】
                if (userInfo.SearchBoss1Lv >= 0
                    && userInfo.SearchBoss1Lv <= 50)
                {
                    // 概率：50%
                    if (nRandomNumber >= 1 && nRandomNumber <= 50)
                    {
                        // This band covers normal levels 0 to 50. Rolls 1 to 50 find a normal
                        // monster, and 51 to 100 find nothing. A negative normal level matches no
                        // band and always returns 0.
                        userInfo.SearchBoss1Lv++;
                        if (userInfo.SearchBoss1Lv > 999)
                        {
                            userInfo.SearchBoss1Lv = 999;
                        }

                        nSearchBossNumber = 1;

                        SearchBossLv = userInfo.SearchBoss1Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss1Lv + "级普通怪物";
                        }
                    }
                }
                // 【51，200】
                else if (userInfo.SearchBoss1Lv >= 51
                    && userInfo.SearchBoss1Lv <= 200)
                {
                    // 概率：50%
                    if (nRandomNumber >= 1 && nRandomNumber <= 50)
                    {
                        // Normal levels 51 to 200 add mutated monsters: 1 to 50 normal, 51 to 60
                        // mutated, 61 to 100 nothing. For example, normal level 120, mutated level
                        // 3 and roll 55 give mutated level 4 and a return of 2.
                        userInfo.SearchBoss1Lv++;
                        if (userInfo.SearchBoss1Lv > 999)
                        {
                            userInfo.SearchBoss1Lv = 999;
                        }

                        nSearchBossNumber = 1;

                        SearchBossLv = userInfo.SearchBoss1Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss1Lv + "级普通怪物";
                        }
                    }
                    // 概率：10%
                    else if (nRandomNumber >= 51 && nRandomNumber <= 60)
                    {
                        userInfo.SearchBoss2Lv++;
                        if (userInfo.SearchBoss2Lv > 200)
                        {
                            userInfo.SearchBoss2Lv = 200;
                        }

                        nSearchBossNumber = 2;

                        SearchBossLv = userInfo.SearchBoss2Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss2Lv + "级变异怪物";
                        }
                    }
                }
                // 【201，300）
                else if (userInfo.SearchBoss1Lv >= 201
                    && userInfo.SearchBoss1Lv < 300)
                {
                    // 概率：50%
                    if (nRandomNumber >= 1 && nRandomNumber <= 50)
                    {
                        userInfo.SearchBoss1Lv++;
                        if (userInfo.SearchBoss1Lv > 999)
                        {
                            userInfo.SearchBoss1Lv = 999;
                        }

                        nSearchBossNumber = 1;

                        SearchBossLv = userInfo.SearchBoss1Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss1Lv + "级普通怪物";
                        }
                    }
                    // 概率：10%
                    else if (nRandomNumber >= 51 && nRandomNumber <= 60)
                    {
                        userInfo.SearchBoss2Lv++;
                        if (userInfo.SearchBoss2Lv > 200)
                        {
                            userInfo.SearchBoss2Lv = 200;
                        }

                        nSearchBossNumber = 2;

                        SearchBossLv = userInfo.SearchBoss2Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss2Lv + "级变异怪物";
                        }
                    }
                    // 概率：5%
                    else if (nRandomNumber >= 61 && nRandomNumber <= 65)
                    {
                        // Normal levels 201 to 299 add high-tier monsters on rolls 61 to 65,
                        // leaving 66 to 100 (35 percent) as misses.
                        userInfo.SearchBoss3Lv++;
                        if (userInfo.SearchBoss3Lv > 100)
                        {
                            userInfo.SearchBoss3Lv = 100;
                        }

                        nSearchBossNumber = 3;

                        SearchBossLv = userInfo.SearchBoss3Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss3Lv + "级高阶怪物";
                        }
                    }
                }
                // 300下一个boss
                else if (userInfo.SearchBoss1Lv >= 300)
                {
                    // 等级为100的整数倍时（找到怪物之王后普通怪物升一级，下次探索照常）
                    if (userInfo.SearchBoss1Lv % 100 == 0)
                    {
                        // From 300 up, a normal level that is a multiple of 100 yields the king
                        // whatever the roll. For example, level 400 gives a king and becomes 401,
                        // and the next searches roll normally until finds reach 500. The normal
                        // path caps at 999, so 900 is the last level that leads to a king.
                        userInfo.SearchBoss1Lv++;
                        userInfo.SearchBoss4Lv++;
                        if (userInfo.SearchBoss4Lv > 50)
                        {
                            userInfo.SearchBoss4Lv = 50;
                        }

                        nSearchBossNumber = 4;

                        SearchBossLv = userInfo.SearchBoss4Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss4Lv + "级怪物之王";
                        }
                    }
                    // 概率：50%
                    else if (nRandomNumber >= 1 && nRandomNumber <= 50)
                    {
                        // Otherwise the odds of the 201 to 299 band apply.
                        userInfo.SearchBoss1Lv++;
                        if (userInfo.SearchBoss1Lv > 999)
                        {
                            userInfo.SearchBoss1Lv = 999;
                        }

                        nSearchBossNumber = 1;

                        SearchBossLv = userInfo.SearchBoss1Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss1Lv + "级普通怪物";
                        }
                    }
                    // 概率：10%
                    else if (nRandomNumber >= 51 && nRandomNumber <= 60)
                    {
                        userInfo.SearchBoss2Lv++;
                        if (userInfo.SearchBoss2Lv > 200)
                        {
                            userInfo.SearchBoss2Lv = 200;
                        }

                        nSearchBossNumber = 2;
                        
                        SearchBossLv = userInfo.SearchBoss2Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss2Lv + "级变异怪物";
                        }
                    }
                    // 概率：5%
                    else if (nRandomNumber >= 61 && nRandomNumber <= 65)
                    {
                        userInfo.SearchBoss3Lv++;
                        if (userInfo.SearchBoss3Lv > 100)
                        {
                            userInfo.SearchBoss3Lv = 100;
                        }

                        nSearchBossNumber = 3;

                        SearchBossLv = userInfo.SearchBoss3Lv;
                        if (null != searchResultLabel)
                        {
                            searchResultLabel.text = "发现" + userInfo.SearchBoss3Lv + "级高阶怪物";
                        }
                    }
                }
            }
        }

        // Reached on every path that did not return -1; a miss sets it to 0.
        SearchBossNumber = nSearchBossNumber;

        return nSearchBossNumber;
    }

    /// <summary>
    /// 获取探索奖励
    /// </summary>
    /// <param name="nSearchBossNumber">探索到的怪物编号</param>
    public void GetReward(int nSearchBossNumber)
    {
        // 初始化探索奖励
        InitReward();

        // Rewards depend on the monster number and a second roll from 1 to 100, separate from the
        // search roll. Only case 0 grants anything here; cases 1 to 4 only fill the fields.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (null != userInfo)
        {
            // In guide step 6/601014 the reward is one crystal, whatever monster number is passed.
            if (userInfo.GuideID == 6 && userInfo.StepID == 601014)
            {
                Crystal = 1;

                #region 测试日志

                if (GameManager.IsDebug)
                {
                    UnityEngine.Debug.Log("新手引导特殊处理：" + userInfo.GuideID + "-" + userInfo.StepID);
                }

                #endregion
            }
            else
            {
                int nRandomRewardNumber = UnityEngine.Random.Range(1, 101);

                switch (nSearchBossNumber)
                {
                    // 普通怪
                    case 0:
                        // A miss gives ten times the normal level as extra experience; level 12
                        // gives 120. At level 0 or below the product is not positive, so a flat 10
                        // is added and Exp keeps the non-positive product.
                        Exp = userInfo.SearchBoss1Lv * 10;
                        if (Exp > 0)
                        {
                            GameInfoManager.getInstance().GetInfo().ExtraExp += Exp;
                            TipManager.getInstance().AddTip(
                                Resources.Load("Prefabs/TipLabel") as GameObject,
                                transform.FindChild("MainPanel/UIContainer/TipLabelPivot").gameObject,
                                "经验值 +" + Exp);
                        }
                        else
                        {
                            GameInfoManager.getInstance().GetInfo().ExtraExp += 10;
                            TipManager.getInstance().AddTip(
                                Resources.Load("Prefabs/TipLabel") as GameObject,
                                transform.FindChild("MainPanel/UIContainer/TipLabelPivot").gameObject,
                                "经验值 +" + 10);
                        }
                        break;

                    // 一阶怪物
                    case 1:
                        // 概率：40%
                        if (nRandomRewardNumber >= 1 && nRandomRewardNumber <= 40)
                        {
                            // Normal monster: 40 percent one crystal, 40 percent experience of 100
                            // times the normal level (level 30 gives 3000), 20 percent 10 HP.
                            Crystal = 1;
                        }
                        // 概率：40%
                        else if (nRandomRewardNumber >= 41 && nRandomRewardNumber <= 80)
                        {
                            Exp = userInfo.SearchBoss1Lv * 100;
                        }
                        // 概率：20%
                        else if (nRandomRewardNumber >= 81 && nRandomRewardNumber <= 100)
                        {
                            HP = 10;
                        }
                        break;

                    // 二阶怪
                    case 2:
                        // 概率：60%
                        if (nRandomRewardNumber >= 1 && nRandomRewardNumber <= 60)
                        {
                            // Mutated monster: 60 percent two crystals, 20 percent one random
                            // stone, 20 percent 50 HP.
                            Crystal = 2;
                        }
                        // 概率：20%
                        else if (nRandomRewardNumber >= 61 && nRandomRewardNumber <= 80)
                        {
                            // 随机获得一颗石子
                            for (int i = 0; i < 1; i++)
                            {
                                // Random.Range(1, 5) picks 1 to 4, one per stone kind. Reusing
                                // nRandomRewardNumber does not change the branch, which is already
                                // chosen.
                                nRandomRewardNumber = UnityEngine.Random.Range(1, 5);
                                switch (nRandomRewardNumber)
                                {
                                    case 1:
                                        WindStone++;
                                        break;

                                    case 2:
                                        WaterStone++;
                                        break;

                                    case 3:
                                        FireStone++;
                                        break;

                                    case 4:
                                        SoilStone++;
                                        break;
                                }
                            }
                        }
                        // 概率：20%
                        else if (nRandomRewardNumber >= 81 && nRandomRewardNumber <= 100)
                        {
                            HP = 50;
                        }
                        break;

                    // 三阶怪
                    case 3:
                        // 概率：20%
                        if (nRandomRewardNumber >= 1 && nRandomRewardNumber <= 20)
                        {
                            Crystal = 3;
                        }
                        // 概率：60%
                        else if (nRandomRewardNumber >= 21 && nRandomRewardNumber <= 80)
                        {
                            // 随机获得二颗石子
                            for (int i = 0; i < 2; i++)
                            {
                                // High-tier monster: two independent draws, so one kind can come
                                // twice. For example, draws 3 and 3 give FireStone 2 and the
                                // others 0.
                                nRandomRewardNumber = UnityEngine.Random.Range(1, 5);
                                switch (nRandomRewardNumber)
                                {
                                    case 1:
                                        WindStone++;
                                        break;

                                    case 2:
                                        WaterStone++;
                                        break;

                                    case 3:
                                        FireStone++;
                                        break;

                                    case 4:
                                        SoilStone++;
                                        break;
                                }
                            }
                        }
                        // 概率：20%
                        else if (nRandomRewardNumber >= 81 && nRandomRewardNumber <= 100)
                        {
                            HP = 100;
                        }
                        break;

                    // 四阶怪
                    case 4:
                        // 概率：95%
                        if (nRandomRewardNumber >= 1 && nRandomRewardNumber <= 95)
                        {
                            // King: 95 percent two of each stone, 5 percent 20 diamonds. Any other
                            // monster number, including -1, leaves every field at zero.
                            WindStone = 2;
                            WaterStone = 2;
                            FireStone = 2;
                            SoilStone = 2;
                        }
                        // 概率：5%
                        else if (nRandomRewardNumber >= 96 && nRandomRewardNumber <= 100)
                        {
                            Diamond = 20;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 切换探索界面状态
    /// </summary>
    /// <param name="currentStatus"></param>
    public void ChangeStatus(Status currentStatus)
    {
        // Records the status first, then shows or hides widgets. Each widget is null-checked, so
        // this can run before Init has found them.
        CurrentStatus = currentStatus;

        switch (currentStatus)
        {
            // 准备探索
            case Status.READY_SEARCH:
                {
                    if (null != searchBtSprite)
                    {
                        searchBtSprite.gameObject.SetActive(true);
                    }
                    if (null != battleBtSprite)
                    {
                        battleBtSprite.gameObject.SetActive(false);
                    }
                    if (null != escapeBtSprite)
                    {
                        escapeBtSprite.gameObject.SetActive(false);
                    }
                    if (null != searchResultBgSprite)
                    {
                        searchResultBgSprite.gameObject.SetActive(false);
                    }
                    if (null != searchResultLabel)
                    {
                        // Only READY_SEARCH clears the result text; READY_BATTLE leaves it for the
                        // caller to set.
                        searchResultLabel.text = string.Empty;
                    }
                }
                break;

            // 准备战斗
            case Status.READY_BATTLE:
                {
                    if (null != searchBtSprite)
                    {
                        searchBtSprite.gameObject.SetActive(false);
                    }
                    if (null != battleBtSprite)
                    {
                        battleBtSprite.gameObject.SetActive(true);
                    }
                    if (null != escapeBtSprite)
                    {
                        escapeBtSprite.gameObject.SetActive(true);
                    }
                    if (null != searchResultBgSprite)
                    {
                        searchResultBgSprite.gameObject.SetActive(true);
                    }
                }
                break;

            // NULL, or any other value, only records the status and changes no widget.
            default:
                break;
        }
    }

    /// <summary>
    /// 设置探索结果
    /// </summary>
    /// <param name="strSearchResult">探索结果</param>
    public void SetSearchResult(string strSearchResult)
    {
        // OnSearchClick uses this to blank the label during the animation, and PlaySearch uses it
        // to restore the saved result.
        searchResultLabel.text = strSearchResult;
    }

    /// <summary>
    /// 获取准备战斗弹出框标题
    /// </summary>
    /// <returns></returns>
    public string GetReadyBattlePopupTitle()
    {
        // Numbers other than 1 to 4, including 0 after a miss, give an empty title.
        string strReadyBattlePopupTitle = string.Empty;

        switch (SearchBossNumber)
        {
            case 1:
                strReadyBattlePopupTitle = "敌方：普通怪物";
                break;

            case 2:
                strReadyBattlePopupTitle = "敌方：变异怪物";
                break;

            case 3:
                strReadyBattlePopupTitle = "敌方：高阶怪物";
                break;

            case 4:
                strReadyBattlePopupTitle = "敌方：怪物之王";
                break;
        }

        return strReadyBattlePopupTitle;
    }

    /// <summary>
    /// 特效是否开启
    /// </summary>
    public bool IsEffectOpen
    {
        get { return bEffectOpen; }
        set { bEffectOpen = value; }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySearchEffect()
    {
        // Stops any current clip first so searches do not stack sounds, then plays the search clip
        // at volume scale 2. Nothing plays with effects off or without an AudioSource.
        if (IsEffectOpen && null != audio)
        {
            audio.Stop();
            audio.PlayOneShot(searchEffect, 2.0f);
        }
    }

    /// <summary>
    /// 停止播放音效
    /// </summary>
    public IEnumerator StopEffect()
    {
        // Waits half a second and then stops the audio whether or not anything was played;
        // PlaySearch waits on this to time the animation.
        yield return new WaitForSeconds(0.5f);
        if (null != audio)
        {
            audio.Stop();
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnimation()
    {
        if (null != searchAnimationGo)
        {
            // Does nothing once Release has cleared the reference.
            searchAnimationGo.SetActive(true);
        }
    }

    /// <summary>
    /// 停止播放动画
    /// </summary>
    public void StopAnimation()
    {
        if (null != searchAnimationGo)
        {
            searchAnimationGo.SetActive(false);
        }
    }
}
