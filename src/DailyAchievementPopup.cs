/*
 * Shows a two-tab panel of daily tasks and achievements and lets the player claim finished
 * rewards. Init turns the TaskInfoManager rows whose TaskType is "每日任务", and every
 * AchievementInfoManager row, into item-data lists and hands each list to a
 * Syvenex_LoopScrollView. The scroll view calls OnDailyTaskItemInit or OnAchievementItemInit to
 * fill a row widget with the ID, intro and reward text. UpdateContainer then sets the row's
 * progress, claim button and claimed mark from the player's MyTaskInfo or MyAchievementInfo
 * record. A claim click reaches OnGetClick, which reads the row's ID label and uses CurrentTAB to
 * pick the table, so CurrentTAB must match the tab on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Popup with two tabs, daily tasks and achievements; each builds a list of row data from the
/// config tables and hands it to a Syvenex_LoopScrollView, which calls back to fill each row.
/// </summary>
public class DailyAchievementPopup : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it refers to whichever popup awoke last; nothing in this class clears it
	/// when the popup is destroyed.
	/// </summary>
	public static DailyAchievementPopup instance;

	/// <summary>
	/// SwitchTab has no case for TAB_NULL, so passing it leaves both grids hidden and both tab
	/// backgrounds in the unselected sprite.
	/// </summary>
	public enum TAB {TAB_NULL, TAB_DAILY_TASK, TAB_ACHIEVEMENT}

    // 当前页签
    private TAB currentTAB;
    /// <summary>
    /// OnGetClick reads this to decide whether a claimed ID is looked up in the task tables or the
    /// achievement tables; within this class only SwitchTab writes it.
    /// </summary>
    public TAB CurrentTAB
    {
        get
        {
            return currentTAB;
        }
        set
        {
            currentTAB = value;
        }
    }

    /// <summary>
    /// Each of these objects must carry a Syvenex_LoopScrollView, which receives the data list
    /// built in InitDailyTask2 or InitAchievement2.
    /// </summary>
    public GameObject dailyTaskScrollViewGo;
    public GameObject achievementScrollViewGo;

    /// <summary>
    /// ResetScrollBar resets both bars on every tab switch, whichever tab is shown.
    /// </summary>
    public UIScrollBar dailyTaskScrollBar;
    public UIScrollBar achievementScrollBar;

    /// <summary>
    /// Rows are parented here, so toggling this grid in SwitchTab shows or hides the whole tab's
    /// rows at once.
    /// </summary>
    public GameObject dailyTaskGridGo;          //每日任务Grid
    public GameObject achievementGridGo;        //成就Grid

    /// <summary>
    /// These backgrounds are also the click targets; OnTabClick compares the clicked object with
    /// dailyTaskTabBgGo to choose the tab.
    /// </summary>
    public GameObject dailyTaskTabBgGo;        //每日任务TabBg
    public GameObject achievementTabBgGo;       //成就TabBg

    private static Dictionary<string, int> dicResIntro = new Dictionary<string, int> 
    {
		{AudioManager.AUDIO_NAME_CLICK_1, 4},
		{AudioManager.AUDIO_NAME_CLICK_2, 6},
		{AudioManager.AUDIO_NAME_CLICK_3, 8},
		{AudioManager.AUDIO_NAME_LAUNCHER_1, 1},
		{AudioManager.AUDIO_NAME_LAUNCHER_2, 3},
		{AudioManager.AUDIO_NAME_SWORD_1, 3},
		{AudioManager.AUDIO_NAME_SWORD_2, 5},
		{AudioManager.AUDIO_NAME_SWORD_3, 9},
		{AudioManager.AUDIO_NAME_SWORD_5, 5},
		{AudioManager.AUDIO_NAME_SWORD_4, 6},
		{AudioManager.AUDIO_NAME_ETF_1, 21},
		{AudioManager.AUDIO_NAME_ETF_2, 5},
		{AudioManager.AUDIO_NAME_2_PI, 13},
		{AudioManager.AUDIO_NAME_ETF_3, 33},
		{AudioManager.AUDIO_NAME_METRO_ROUND_01, 16},
		{AudioManager.AUDIO_NAME_METRO_ROUND_11, 15},
		{AudioManager.AUDIO_NAME_BM_ROUND_10, 11},

		{AudioManager.AUDIO_NAME_T2_2_PI, 12},
		{AudioManager.AUDIO_NAME_ROUND_53, 2},
		{AudioManager.AUDIO_NAME_INBRESS, 1},
		{AudioManager.AUDIO_NAME_SOUND_111, 5},
		{AudioManager.AUDIO_NAME_SOUND_15, 1},
		{AudioManager.AUDIO_NAME_SOUND_17, 5},
		{AudioManager.AUDIO_NAME_SOUND_23, 2},
		{AudioManager.AUDIO_NAME_SOUND_37, 5},
		{AudioManager.AUDIO_NAME_SOUND_47, 3},
		{AudioManager.AUDIO_NAME_SOUND_72, 3},
    };

    private static Dictionary<string, int> dicResVideo = new Dictionary<string, int> 
    {
		{"01", 2},
		{"02", 6},
		{"03", 6},
		{"04", 3},
		{"05", 7},
		{"06", 6},
		{"07", 3},
		{"08", 4},
		{"09", 6},
		{"17", 3},
		{"18", 5},
		{"19", 5},
		{"20", 6},
		{"21", 5},
		{"27", 5},
		{"28", 5},
		{"29", 2},
		{"30", 7},
		{"31", 5},
		{"32", 5},
		{"90", 7},

		{"91", 5},
		{"92", 5},
		{"93", 5},
		{"94", 6},
		{"98", 8},
		{"99", 8},
		{"100", 5},
		{"101", 3},
		{"102", 6},
		{"103", 5},
		{"104", 4},
		{"998", 7}
    };

	private static Dictionary<string, int> dicResTexture = new Dictionary<string, int> 
	{
		{"01_choose", 1},
		{"01_defense_card_bg_b_down", 1},
		{"bk_01", 1},
		{"bk_02", 1},
		{"bk_03", 1},
		{"bk_04", 1},
		{"bk_05", 1},
		{"bk_06", 1},
		{"bk_07", 1},
		{"bk_08", 1},
		{"bk_09", 1},
		{"bk_10", 1},

		{"bk_11", 1},
		{"bk_12", 1},
		{"bk_13", 1},
		{"bk_14", 1},
		{"bk_15", 1},
		{"bk_16", 1},
		{"bk_17", 1},
		{"bk_18", 1},
		{"bk_19", 1},
		{"bk_20", 1},

		{"bk_21", 1},
		{"bk_22", 1},
		{"bk_23", 1},
		{"bk_24", 1},
		{"bk_25", 1},
		{"bk_26", 1},
		{"bk_27", 1},
		{"bk_28", 1},
		{"bk_29", 1},
		{"bk_30", 1},
		{"bk_31", 1},
		{"bk_32", 1},
		{"bk_35", 1},
		{"bk_unchoose", 1},
		{"tower_use_progress_bar_bg", 1},
		{"tower_use_progress_bar_content", 1}
	};

	private static Dictionary<string, int> dicResModel = new Dictionary<string, int> 
	{
		{"01_agmg", 1},
		{"01_lzdd", 1},
		{"01_nt", 1},
		{"02_dkagsg", 1},
		{"02_dkzzy(new)", 1},
		{"02_hycl", 1},
		{"03_byl", 1},
		{"03_js", 1},
		{"03_txjq", 1},
		{"04_mlll", 1},
		{"04_zcqycm", 1},
		{"04_zsjq", 1},

		{"05_lwt", 1},
		{"05_yhqjdcs", 1},
		{"05_zzgj", 1},
		{"06_dctl", 1},
		{"06_dkzzy(new)", 1},
		{"06_yhz", 1},
		{"06_zczs(new)", 1},
		{"06_zifl", 1},
		{"07_cyz_bxhz(new)", 1},
		{"07_hs", 1},
		{"07_sxjj", 1},
		{"08_aj", 1},
		{"08_hwz(new)", 1},
		{"08_hxj(new)", 1},
		{"08_mstl(new)", 1},
		{"09_qsxg", 1},
		{"09_shs", 1},
		{"09_wycp", 1},

		{"11_cymz", 1},
		{"11_shs", 1},
		{"11_wycp", 1},
		{"12_xms", 1},
		{"12_yhjs", 1},
		{"13_cl", 1},
		{"14_ghjjdjs", 1},
		{"14_ycz", 1},
		{"15_swcyz", 1},
		{"16_mstl(new)", 1},
		{"16_ycz", 1},
		{"17_xms", 1},

		{"18_shs", 1},
		{"18_wycp", 1},
		{"19_lwt", 1},
		{"19_yhjs", 1},
		{"20_yyaj", 1},

		{"21_bhhw", 1},
		{"21_lh", 1},
		{"21_lzlj", 1},
		{"22_cqcm", 1},
		{"22_lyz", 1},
		{"23_lyz", 1},
		{"23_tm_d", 1},

		{"24_mstl", 1},
		{"24_swcyz", 1},
		{"25_lbj", 1},
		{"26_bhhw", 1},
		{"26_cqcm", 1},
		{"27_dzy", 1},
		{"27_malh", 1},
		{"27_lfysz", 1},
		{"28_bdtl", 1},
		{"29_ndea", 1},

		{"29_syzz", 1},
		{"30_rykj", 1},
		{"30_yscs", 1},
		{"31_lqzs", 1},
		{"31_yyaj", 1},

		{"35_lbj", 1},
		{"42_lzlj", 1},
		{"49_dzy", 1},
		{"49_malh", 1},
		{"49_lzlj", 1},
		{"49_lfysz", 1},

		{"51_mstl", 1},
		{"52_ndea", 1},
		{"52_syzz", 1},
		{"53_rykj", 1},
		{"53_yscs", 1},
		{"54_falh", 1},
		{"54_hq", 1},
		{"55_bhhw", 1},           
		{"55_lh", 1},

		{"11_djyzz", 1},
		{"13_shs", 1},
		{"13_wycp", 1},
		{"18_djyzz", 1},

		{"23_cqcm", 1},
		{"26_lh", 1},
		{"26_lyz(new)", 1},

		{"106_dzy", 1},
		{"106_md", 1},
		{"201_md_up", 1},
		{"201_md_down", 1},

		{"64_shs", 1},   
		{"64_djyzz", 1},   
		{"66_hycl", 1},  

		{"_003_cl", 1},
		{"_003_7", 1},   
		{"_003_t7", 1},    

		{"10_hycl", 1},   
		{"10_7", 1}, 
		{"10_bd", 1},     

		{"07_zczs", 1},   
		{"07_cyz", 1}, 
		{"07_t_cyz_bxhz_new", 1}, 
		{"07_ycz_cyjhz_new", 1}, 

		{"08_t_hwz_new", 1},
		
		{"bk_33", 1}, 
		{"bk_34", 1}, 
		{"pk_20_tl", 1}, 

		{"effect_19_block", 1},
		{"effect_19", 1}, 
		{"effect_child_19", 1},
		{"effect_child_19_attack", 1},

		{"effect_20", 1},
		{"effect_child_20", 1},
		{"effect_child_20_attack", 1},

		{"effect_21_block", 1},
		{"effect_21", 1},

		{"effect_22", 1},
		{"effect_child_22", 1}, 
		{"effect_child_22_attack", 1},
		
		{"effect_23", 1},
		{"effect_24", 1},

		//教学字体
		{"jxcj_ljswjxwc", 1},
		{"jxcj_wckj", 1}, 
		{"jxcj_wzljxdybq", 1}, 
	};

	void Awake()
	{
		// Runs before Init can be called on this component, so code reaching the popup through
		// instance finds it as soon as it exists.
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    /// <summary>
    /// Both tab lists are built up front, so a later tab switch only toggles grid visibility and
    /// never rebuilds rows; the daily tab is the one selected first.
    /// </summary>
    public void Init()
    {
		//初始化每日任务页签
		InitDailyTask2();

		//初始化成就页签
		InitAchievement2();

		SwitchTab(TAB.TAB_DAILY_TASK);

		// Assigning onClick replaces any earlier delegate, so calling Init again does not stack
		// duplicate handlers on the tab backgrounds.
		UIEventListener.Get(dailyTaskTabBgGo).onClick = OnTabClick;
		UIEventListener.Get(achievementTabBgGo).onClick = OnTabClick;
		// With a plain name, FindChild only searches direct children, so CloseBtSprite must sit
		// directly under this popup's transform.
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
    }

    /// <summary>
    /// 切换页签按钮
    /// </summary>
    private void OnTabClick(GameObject go)
    {
		// Any object other than the daily tab background maps to TAB_ACHIEVEMENT, so only the two
		// tab backgrounds should ever route here.
		SwitchTab(go == dailyTaskTabBgGo ? TAB.TAB_DAILY_TASK : TAB.TAB_ACHIEVEMENT);
    }

    /// <summary>
    /// 领取当前页签（每日任务或成就）的奖励：按钮只在完成且未领取时可按
    /// </summary>
    private void OnGetClick(GameObject go)
    {
		// The button must be a direct child of the row, because the row's TaskIDLabel, written
		// during row fill, is the only source of the ID; int.Parse throws if that label is empty
		// or non-numeric.
		GameObject containerGo = go.transform.parent.gameObject;
		int nTaskID = int.Parse(containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text);
		bool bTask = CurrentTAB == TAB.TAB_DAILY_TASK;
		// Both branches of the conditional must convert to TaskInfo, so an AchievementInfo is
		// usable as a TaskInfo and the same GetTaskReward call serves both tabs.
		TaskInfo taskInfo = bTask ? TaskInfoManager.getInstance().GetInfoByID(nTaskID) : AchievementInfoManager.getInstance().GetInfoByID(nTaskID);
		GameInfoManager.getInstance().GetTaskReward(taskInfo);
		// The reward is granted first; then the player record is flagged, sent through
		// AVOSCloudReq, and the row refreshed in place so it switches to the claimed look without
		// a rebuild.
		if (bTask)
		{
			MyTaskInfo myTaskInfo = MyTaskInfoManager.getInstance().GetInfoByID(nTaskID);
			// UpdateContainer only shows an enabled claim button when it found a record for this
			// ID, so the lookup here is expected to return non-null.
			myTaskInfo.IsGet = true;
			AVOSCloudReq.instance.UpdateTaskInfo(myTaskInfo);
			UpdateContainer(containerGo, taskInfo);
		}
		else
		{
			MyAchievementInfo myAchievementInfo = MyAchievementInfoManager.getInstance().GetInfoByID(nTaskID);
			myAchievementInfo.IsGet = true;
			AVOSCloudReq.instance.UpdateAchievementInfo(myAchievementInfo);
			// The cast makes the compiler choose the AchievementInfo overload of UpdateContainer;
			// without it the TaskInfo overload would look the ID up in MyTaskInfoManager instead.
			UpdateContainer(containerGo, (AchievementInfo)taskInfo);
		}
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void OnCloseClick(GameObject go)
    {
		// Clears the scene's current-UI marker before this popup object is destroyed.
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Release();
		Destroy(gameObject);
    }

    /// <summary>
    /// Only forces a full garbage collection; rows and listeners go with the destroyed GameObject
    /// and its children, not with this method.
    /// </summary>
    public void Release()
    {
		//释放托管堆
		System.GC.Collect();
    }

	//初始化每日任务页签
	public void InitDailyTask()
	{
		//显示TaskInfo表数据，并根据MyTaskInfo表更新相应项
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		// Unlike InitDailyTask2, this path instantiates a prefab row for each matching table entry
		// and adds it to the UIGrid itself, with no loop scroll view involved.
		for(int i=0; i<TaskInfoManager.getInstance().GetInfoCount(); i++)
		{
		    TaskInfo taskInfo = TaskInfoManager.getInstance().GetInfo(i);
			// The switch has a single case, so it acts as a filter: entries with any other
			// TaskType produce no row.
			switch(taskInfo.TaskType)
			{
				//每日任务
				case "每日任务":

					// 每日任务项
				    GameObject dailyTaskContainerGo = Instantiate(Resources.Load("Prefabs/DailyTaskItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
				    // The suffix is the index in the whole TaskInfo table, so names can skip
				    // numbers where non-daily entries sit between daily ones.
				    dailyTaskContainerGo.name = "DailyTaskItemContainer" + i;
				    dailyTaskContainerGo.transform.parent = dailyTaskGridGo.transform;
				    dailyTaskContainerGo.transform.localScale = new Vector3(1f, 1f, 1f);
				    dailyTaskContainerGo.transform.localPosition = new Vector3(0f, 0f, 0f);
				    //显示任务ID
				    dailyTaskContainerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = taskInfo.TaskID.ToString();
				    //显示任务描述
				    dailyTaskContainerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = taskInfo.TaskIntro;
				    //显示任务奖励
				    UILabel rewardLabel1 = dailyTaskContainerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>();
				    UISprite rewardSprite1 = dailyTaskContainerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>();
				    //Label、Sprite构造逻辑
				    rewardLabel1.text = "奖励 ";
				    // With no user record the label keeps only the "奖励 " prefix and the sprite
				    // keeps whatever name the prefab had.
				    if (userInfo != null)
				    {
				        // Same reward-selection rules as OnDailyTaskItemInit: in VIP state a
				        // normal reward slot wins over its VIP slot, and VIP slots are ignored
				        // otherwise.
				        if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
				        {
				            if (!taskInfo.RewardType1.Equals("空"))
				            {
				                rewardLabel1.text += GetRewardName(taskInfo.RewardType1, taskInfo.RewardID1, taskInfo.RewardValue1);
				                rewardSprite1.spriteName = GetRewardResName(taskInfo.RewardType1, taskInfo.RewardID1);
				            }
				            else if (!taskInfo.VIPRewardType1.Equals("空"))
				            {
				                rewardLabel1.text += GetRewardName(taskInfo.VIPRewardType1, taskInfo.VIPRewardID1, taskInfo.VIPRewardValue1);
				                rewardSprite1.spriteName = GetRewardResName(taskInfo.VIPRewardType1, taskInfo.VIPRewardID1);
				            }
				            if (!taskInfo.RewardType2.Equals("空"))
				            {
				                rewardLabel1.text += " + " + GetRewardName(taskInfo.RewardType2, taskInfo.RewardID2, taskInfo.RewardValue2);
				            }
				            else if (!taskInfo.VIPRewardType2.Equals("空"))
				            {
				                rewardLabel1.text += " + " + GetRewardName(taskInfo.VIPRewardType2, taskInfo.VIPRewardID2, taskInfo.VIPRewardValue2);
				            }

				        }
				        else
				        {
				            if (!taskInfo.RewardType1.Equals("空"))
				            {
				                rewardLabel1.text += GetRewardName(taskInfo.RewardType1, taskInfo.RewardID1, taskInfo.RewardValue1);
				                rewardSprite1.spriteName = GetRewardResName(taskInfo.RewardType1, taskInfo.RewardID1);
				            }
				            if (!taskInfo.RewardType2.Equals("空"))
				            {
				                rewardLabel1.text += " + " + GetRewardName(taskInfo.RewardType2, taskInfo.RewardID2, taskInfo.RewardValue2);
				            }
				        }
				    }

				    // UpdateContainer returns the object it was given, so this reassignment keeps
				    // the same reference.
				    dailyTaskContainerGo = UpdateContainer(dailyTaskContainerGo, taskInfo);

				    dailyTaskGridGo.GetComponent<UIGrid>().AddChild(dailyTaskContainerGo.transform);
					
				    break;
			}
		}
	}

	//初始化每日任务页签
	public void InitDailyTask2()
	{
		//显示TaskInfo表数据，并根据MyTaskInfo表更新相应项
	    List<Syvenex_LoopItemData> datas = new List<Syvenex_LoopItemData>();
		// The user record is read once and stored in every item, so all rows show the VIP state as
		// of this call, not as of when the row is drawn.
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		for(int i=0; i<TaskInfoManager.getInstance().GetInfoCount(); i++)
		{
		    TaskInfo taskInfo = TaskInfoManager.getInstance().GetInfo(i);
			switch(taskInfo.TaskType)
			{
				//每日任务
				case "每日任务":
				    {
				        // i is the index in the whole TaskInfo table, not the position in the
				        // list; if only table rows 0 and 2 are daily tasks, the two items carry i
				        // = 0 and i = 2.
				        datas.Add(new DailyTaskItemData(i, userInfo, taskInfo));

				    }
				    
				                 
				    break;
			}
		}

        //初始化样例滑动视图
        dailyTaskScrollViewGo.GetComponent<Syvenex_LoopScrollView>().Init(datas, OnDailyTaskItemInit);
	}

    /// <summary>
    /// The loop scroll view calls this to fill one row widget from one DailyTaskItemData. Every
    /// shown field, the sprite, the depths and the click handler are set here rather than taken
    /// from the prefab.
    /// </summary>
    public void OnDailyTaskItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
    {

	    // "as" yields null for any other data type, which would throw at the next member access;
	    // the view must therefore only receive DailyTaskItemData, as InitDailyTask2 supplies.
	    DailyTaskItemData dailyTaskItemData = data as DailyTaskItemData;
        // item.widget must carry a DailyTaskItemContainer; that component has no members and
        // serves only as a marker to locate the row's GameObject.
        DailyTaskItemContainer dailyTaskItemContainer = item.widget.GetComponent<DailyTaskItemContainer>();
	 
	    GameObject dailyTaskContainerGo = dailyTaskItemContainer.gameObject;
        UserInfo userInfo = dailyTaskItemData.userInfo;
        TaskInfo taskInfo = dailyTaskItemData.taskInfo;
        int i = dailyTaskItemData.i;

	    dailyTaskContainerGo.name = "DailyTaskItemContainer" + i;
	    // Parenting under the daily grid ties the row's visibility to that grid, which SwitchTab
	    // turns on and off.
	    dailyTaskContainerGo.transform.parent = dailyTaskGridGo.transform;
	    dailyTaskContainerGo.transform.localScale = new Vector3(1f, 1f, 1f);
	    dailyTaskContainerGo.transform.localPosition = new Vector3(0f, 0f, 0f);
	    //显示任务ID
	    dailyTaskContainerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = taskInfo.TaskID.ToString();
	    //显示任务描述
	    dailyTaskContainerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = taskInfo.TaskIntro;

        //解决层串增新方法
        dailyTaskContainerGo.transform.FindChild("GetBtSprite").GetComponent<UISprite>().depth = 6 + i;
        // Depths grow with the table index and keep the text one above its button; for i = 3 the
        // button gets depth 9 and its text 10, and for i = 4 they get 10 and 11.
        dailyTaskContainerGo.transform.FindChild("GetBtSprite/GetTxtSprite").GetComponent<UISprite>().depth = 7 + i;

	    //显示任务奖励
	    UILabel rewardLabel1 = dailyTaskContainerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>();
	    // When no reward applies, the reused widget's sprite is left blank.
	    UISprite rewardSprite1 = dailyTaskContainerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>();
	    //Label、Sprite构造逻辑
	    rewardLabel1.text ="奖励 ";
	    rewardSprite1.spriteName = "";
	    if(userInfo != null)
	    {
			// VIP state needs both a non-zero VipID and days left; VipID 2 with VipLeftDay 0 takes
			// the non-VIP branch. Example: RewardType1 "空" with VIPRewardType1 "钻石" and
			// VIPRewardValue1 5 gives "奖励 钻石x[ff0000]5[-]" and sprite icon_diamond here.
			if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
			{
				// The normal slot takes precedence, and its VIP counterpart is used only when the
				// normal slot holds the "空" marker, so each slot contributes at most one reward.
				if (!taskInfo.RewardType1.Equals ("空"))
				{
				    rewardLabel1.text += GetRewardName(taskInfo.RewardType1, taskInfo.RewardID1, taskInfo.RewardValue1);
				    rewardSprite1.spriteName = GetRewardResName (taskInfo.RewardType1, taskInfo.RewardID1);
				}
				else if(!taskInfo.VIPRewardType1.Equals ("空"))
				{
				    rewardLabel1.text += GetRewardName(taskInfo.VIPRewardType1, taskInfo.VIPRewardID1,taskInfo.VIPRewardValue1);
				    rewardSprite1.spriteName = GetRewardResName (taskInfo.VIPRewardType1, taskInfo.VIPRewardID1);
				}
				// The second slot only appends text and never changes the sprite; with 金币 100
				// first and 钻石 5 second the label reads "奖励 金币x[ff0000]100[-] + 钻石x[ff0000]5[-]"
				// with icon_coin.
				if (!taskInfo.RewardType2.Equals ("空"))
				{
				    rewardLabel1.text += " + " + GetRewardName(taskInfo.RewardType2, taskInfo.RewardID2, taskInfo.RewardValue2);
				}
				else if(!taskInfo.VIPRewardType2.Equals ("空"))
				{
				    rewardLabel1.text += " + " + GetRewardName(taskInfo.VIPRewardType2, taskInfo.VIPRewardID2,taskInfo.VIPRewardValue2);
				}

			}
			else
			{
				// Outside VIP state the VIP fields are never consulted; if RewardType1 is "空" the
				// sprite stays blank and the label may hold only the second reward after " + ".
				if (!taskInfo.RewardType1.Equals ("空"))
				{
				    rewardLabel1.text += GetRewardName(taskInfo.RewardType1, taskInfo.RewardID1,taskInfo.RewardValue1);
				    rewardSprite1.spriteName = GetRewardResName (taskInfo.RewardType1, taskInfo.RewardID1);
				}
				if (!taskInfo.RewardType2.Equals ("空"))
				{
				    rewardLabel1.text += " + " + GetRewardName(taskInfo.RewardType2, taskInfo.RewardID2,taskInfo.RewardValue2);
				}
			}
	    }

	    // Progress, claim button and claimed mark are set last, from the player's MyTaskInfo
	    // record for this TaskID.
	    dailyTaskContainerGo = UpdateContainer(dailyTaskContainerGo, taskInfo);
	    // Assigning rather than adding keeps one handler per button even when the same widget is
	    // filled many times.
	    UIEventListener.Get(dailyTaskContainerGo.transform.FindChild("GetBtSprite").gameObject).onClick = OnGetClick;

    }

    //初始化成就页签
    public void InitAchievement()
	{
		//显示AchievementInfo表数据，并根据MyAchievementInfo表更新相应项
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		// Unlike the daily tab there is no TaskType filter: every achievement table row gets a
		// row.
		for(int i=0; i<AchievementInfoManager.getInstance().GetInfoCount(); i++)
		{
		    AchievementInfo achievementInfo = AchievementInfoManager.getInstance().GetInfo(i);

		    GameObject achievementContainerGo = Instantiate(Resources.Load("Prefabs/AchievementItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
		    achievementContainerGo.name = "AchievementItemContainer" + i;
		    achievementContainerGo.transform.parent = achievementGridGo.transform;
		    achievementContainerGo.transform.localScale = new Vector3(1f, 1f, 1f);
		    achievementContainerGo.transform.localPosition = new Vector3(0f, 0f, 0f);	
		    //显示任务ID
		    achievementContainerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = achievementInfo.TaskID.ToString();
		    //显示任务描述
		    achievementContainerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = achievementInfo.TaskIntro;
		    //显示任务奖励
		    UILabel rewardLabel1 = achievementContainerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>();
		    UISprite rewardSprite1 = achievementContainerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>();
		    //Label、Sprite构造逻辑
		    rewardLabel1.text ="奖励 ";
		    if(userInfo != null)
		    {
				if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
				{
					if (!achievementInfo.RewardType1.Equals ("空"))
					{
				        // Assigning with = replaces the "奖励 " prefix set above, so the prefix only
				        // survives when no first-slot reward applies.
				        rewardLabel1.text = GetRewardName(achievementInfo.RewardType1, achievementInfo.RewardID1, achievementInfo.RewardValue1);
				        rewardSprite1.spriteName = GetRewardResName (achievementInfo.RewardType1, achievementInfo.RewardID1);
					}
					else if(!achievementInfo.VIPRewardType1.Equals ("空"))
					{
				        rewardLabel1.text = GetRewardName(achievementInfo.VIPRewardType1, achievementInfo.VIPRewardID1, achievementInfo.VIPRewardValue1);
				        rewardSprite1.spriteName = GetRewardResName (achievementInfo.VIPRewardType1, achievementInfo.VIPRewardID1);
					}
					if (!achievementInfo.RewardType2.Equals ("空"))
					{
				        rewardLabel1.text += " + " + GetRewardName(achievementInfo.RewardType2, achievementInfo.RewardID2, achievementInfo.RewardValue2);
					}
					else if(!achievementInfo.VIPRewardType2.Equals ("空"))
					{
				        rewardLabel1.text += " + " + GetRewardName(achievementInfo.VIPRewardType2, achievementInfo.VIPRewardID2, achievementInfo.VIPRewardValue2);
					}
				}
				else
				{

					if (!achievementInfo.RewardType1.Equals ("空"))
					{
				        rewardLabel1.text = GetRewardName(achievementInfo.RewardType1, achievementInfo.RewardID1, achievementInfo.RewardValue1);
				        rewardSprite1.spriteName = GetRewardResName (achievementInfo.RewardType1, achievementInfo.RewardID1);
					}
					if (!achievementInfo.RewardType2.Equals ("空"))
					{
				        rewardLabel1.text += " + " + GetRewardName(achievementInfo.RewardType2, achievementInfo.RewardID2, achievementInfo.RewardValue2);
					}
				}
		    }

		    // UpdateContainer returns the object it was given, so the reference is unchanged.
		    achievementContainerGo = UpdateContainer(achievementContainerGo, achievementInfo);

		    achievementGridGo.GetComponent<UIGrid>().AddChild(achievementContainerGo.transform);
		}
	}

    //初始化成就页签
    public void InitAchievement2()
    {
        //显示AchievementInfo表数据，并根据MyAchievementInfo表更新相应项
        List<Syvenex_LoopItemData> datas = new List<Syvenex_LoopItemData>();

        // Read once and shared by every item, as in InitDailyTask2.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        for (int i = 0; i < AchievementInfoManager.getInstance().GetInfoCount(); i++)
        {
            AchievementInfo achievementInfo = AchievementInfoManager.getInstance().GetInfo(i);

            // Here i is also the item's position in the list, since no rows are skipped.
            datas.Add(new AchievementItemData(i, userInfo, achievementInfo));
        }

        //初始化样例滑动视图
        achievementScrollViewGo.GetComponent<Syvenex_LoopScrollView>().Init(datas, OnAchievementItemInit);
    }

    /// <summary>
    /// Fills one achievement row the same way OnDailyTaskItemInit fills a daily row, but the reward
    /// label is built with assignment rather than appending to the prefix.
    /// </summary>
    public void OnAchievementItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
    {

        // The view must only receive AchievementItemData, as InitAchievement2 supplies; any other
        // type gives null here and throws below.
        AchievementItemData achievementItemData = data as AchievementItemData;
        AchievementItemContainer achievementItemContainer = item.widget.GetComponent<AchievementItemContainer>();

        GameObject achievementContainerGo = achievementItemContainer.gameObject;
        UserInfo userInfo = achievementItemData.userInfo;
        AchievementInfo achievementInfo = achievementItemData.achievementInfo;
        int i = achievementItemData.i;

        achievementContainerGo.name = "AchievementItemContainer" + i;
        achievementContainerGo.transform.parent = achievementGridGo.transform;
        achievementContainerGo.transform.localScale = new Vector3(1f, 1f, 1f);
        achievementContainerGo.transform.localPosition = new Vector3(0f, 0f, 0f);
        //显示任务ID
        achievementContainerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = achievementInfo.TaskID.ToString();
        //显示任务描述
        achievementContainerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = achievementInfo.TaskIntro;


        //解决层串增新方法
        achievementContainerGo.transform.FindChild("GetBtSprite").GetComponent<UISprite>().depth = 6 + i;
        // Same depth scheme as daily rows: for i = 2 the button gets 8 and its text 9.
        achievementContainerGo.transform.FindChild("GetBtSprite/GetTxtSprite").GetComponent<UISprite>().depth = 7 + i;

        //显示任务奖励
        UILabel rewardLabel1 = achievementContainerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>();
        UISprite rewardSprite1 = achievementContainerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>();
        //Label、Sprite构造逻辑
        rewardLabel1.text = "奖励 ";
        // Cleared first so a widget that held a rewarded entry shows no sprite when this entry has
        // none.
        rewardSprite1.spriteName = "";
        if (userInfo != null)
        {
            if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
            {
                if (!achievementInfo.RewardType1.Equals("空"))
                {
                    // Assigning with = drops the "奖励 " prefix, so an achievement with 钻石 5 reads
                    // "钻石x[ff0000]5[-]"; the prefix shows only when no first-slot reward applies.
                    rewardLabel1.text = GetRewardName(achievementInfo.RewardType1, achievementInfo.RewardID1, achievementInfo.RewardValue1);
                    rewardSprite1.spriteName = GetRewardResName(achievementInfo.RewardType1, achievementInfo.RewardID1);
                }
                else if (!achievementInfo.VIPRewardType1.Equals("空"))
                {
                    rewardLabel1.text = GetRewardName(achievementInfo.VIPRewardType1, achievementInfo.VIPRewardID1, achievementInfo.VIPRewardValue1);
                    rewardSprite1.spriteName = GetRewardResName(achievementInfo.VIPRewardType1, achievementInfo.VIPRewardID1);
                }
                if (!achievementInfo.RewardType2.Equals("空"))
                {
                    rewardLabel1.text += " + " + GetRewardName(achievementInfo.RewardType2, achievementInfo.RewardID2, achievementInfo.RewardValue2);
                }
                else if (!achievementInfo.VIPRewardType2.Equals("空"))
                {
                    rewardLabel1.text += " + " + GetRewardName(achievementInfo.VIPRewardType2, achievementInfo.VIPRewardID2, achievementInfo.VIPRewardValue2);
                }
            }
            else
            {

                if (!achievementInfo.RewardType1.Equals("空"))
                {
                    rewardLabel1.text = GetRewardName(achievementInfo.RewardType1, achievementInfo.RewardID1, achievementInfo.RewardValue1);
                    rewardSprite1.spriteName = GetRewardResName(achievementInfo.RewardType1, achievementInfo.RewardID1);
                }
                if (!achievementInfo.RewardType2.Equals("空"))
                {
                    rewardLabel1.text += " + " + GetRewardName(achievementInfo.RewardType2, achievementInfo.RewardID2, achievementInfo.RewardValue2);
                }
            }
        }

        // Status comes from MyAchievementInfoManager, because the static type AchievementInfo
        // selects the achievement overload.
        achievementContainerGo = UpdateContainer(achievementContainerGo, achievementInfo);
        // Assigning replaces any handler left from a previous fill of this widget.
        UIEventListener.Get(achievementContainerGo.transform.FindChild("GetBtSprite").gameObject).onClick = OnGetClick;

    }

    //释放每日任务页签
    private void ReleaseDailyTask()
	{
	    // The child count is read once before the loop, and each child is taken out of the UIGrid
	    // before being destroyed.
	    int i = dailyTaskGridGo.transform.childCount;
	    for (int j = 0; j < i; j++ )
	    {
	        GameObject childGo = dailyTaskGridGo.transform.GetChild(j).gameObject;
	        dailyTaskGridGo.GetComponent<UIGrid>().RemoveChild(childGo.transform); // 将子对象从网格中移除
	        Destroy(childGo); // 销毁子对象	        
	    }
	}

    //释放成就页签
    private void ReleaseAchievement()
    {
        // Same removal pattern as ReleaseDailyTask, applied to the achievement grid.
        int i = achievementGridGo.transform.childCount;
        for (int j = 0; j < i; j++)
        {
            GameObject childGo = achievementGridGo.transform.GetChild(j).gameObject;
            achievementGridGo.GetComponent<UIGrid>().RemoveChild(childGo.transform); // 将子对象从网格中移除
            Destroy(childGo); // 销毁子对象
        }
    }

    public void SwitchTab(TAB currentTAB)
	{
	    // Resetting both tabs first means each case below only has to turn its own grid and
	    // background back on.
	    SetUnActive();

	    // Set before the switch because the switch reads the property, and OnGetClick later
	    // depends on it.
	    this.CurrentTAB = currentTAB;
		//解决页签背景图标变化
	    switch (CurrentTAB)
	    {
            case TAB.TAB_DAILY_TASK: // 显示每日任务
	            dailyTaskGridGo.SetActive(true);
                // Both the sprite and UIButton.normalSprite are set; with only spriteName the
                // button would swap back to its stored normal sprite when its hover or press state
                // changes.
                dailyTaskTabBgGo.GetComponent<UISprite>().spriteName = "bt_daily_achievement_popup_tab_selected";
                dailyTaskTabBgGo.GetComponent<UIButton>().normalSprite = "bt_daily_achievement_popup_tab_selected";
	            break;

	        case TAB.TAB_ACHIEVEMENT:  // 显示成就
	            achievementGridGo.SetActive(true);
	            achievementTabBgGo.GetComponent<UISprite>().spriteName = "bt_daily_achievement_popup_tab_selected";
	            achievementTabBgGo.GetComponent<UIButton>().normalSprite = "bt_daily_achievement_popup_tab_selected";
	            break;
	    }

        // The scroll-bar reset runs as a coroutine rather than inline, so it happens after this
        // call returns.
        StartCoroutine(ResetScrollBar());
	}

    //复位ScrollBar
    private IEnumerator ResetScrollBar()
    {
        // WaitForSeconds(0) still suspends the coroutine, so the bar values are written on a later
        // frame rather than inside SwitchTab.
        yield return new WaitForSeconds(0);

        dailyTaskScrollBar.barSize = 1f;
        dailyTaskScrollBar.value = 0f;

        achievementScrollBar.barSize = 1f;
        achievementScrollBar.value = 0f;

        // The log is printed only when GameManager.IsDebug is set.
        if (GameManager.IsDebug)
        {
            Debug.Log("滚动条置顶");
        }
    }

    private void SetUnActive()
    {
        // Restores both tabs to the unselected look and hides both grids; SwitchTab relies on this
        // before showing one tab.
        dailyTaskGridGo.SetActive(false);
        dailyTaskTabBgGo.GetComponent<UISprite>().spriteName = "bt_daily_achievement_popup_tab_unselected";
        dailyTaskTabBgGo.GetComponent<UIButton>().normalSprite = "bt_daily_achievement_popup_tab_unselected";

        achievementGridGo.SetActive(false);
        achievementTabBgGo.GetComponent<UISprite>().spriteName = "bt_daily_achievement_popup_tab_unselected";
        achievementTabBgGo.GetComponent<UIButton>().normalSprite = "bt_daily_achievement_popup_tab_unselected";
    }

    /// <summary>
    /// Builds reward text with NGUI color markup around the value; "金币" with value 100 gives
    /// "金币x[ff0000]100[-]". "宠物" and any unknown type return "None", and nRewardID is read only for
    /// "道具".
    /// </summary>
    private string GetRewardName(string strRewardType, int nRewardID, int nRewardValue)
	{
	    string strName = "None";
	    switch (strRewardType)
	    {
	        case "金币":
	            strName = "金币x[ff0000]" + nRewardValue + "[-]";
	            break;
	        case "钻石":
	            strName = "钻石x[ff0000]" + nRewardValue + "[-]";
	            break;
	        case "声望":
	            strName = "声望x[ff0000]" + nRewardValue + "[-]";
	            break;
	        case "道具":
				// The prop ID must exist in ShopPropInfoManager, since its Name is read directly.
				ShopPropInfo infoProp = ShopPropInfoManager.getInstance().GetInfoByID (nRewardID);
				strName = infoProp.Name + "x[ff0000]" + nRewardValue + "[-]";
	            break;
		    case "宠物":
			    break;
            
			//新增元素石包
            case "元素石包":
                strName = "元素石包" + "x[ff0000]" + nRewardValue + "[-]";
                break;
	    }

	    return strName;
	}

    /// <summary>
    /// Maps a reward type to a sprite name: fixed icons for the three currencies, the prop's Name
    /// for "道具", and the type string itself for "元素石包". "宠物" and unknown types give "None".
    /// </summary>
    private string GetRewardResName(string strRewardType, int nRewardID)
    {
        string strName = "None";
        switch (strRewardType)
        {
            case "金币":
                strName = "icon_coin";
                break;
            case "钻石":
                strName = "icon_diamond";
                break;
            case "声望":
                strName = "icon_fame";
                break;
            case "道具":
				ShopPropInfo infoProp = ShopPropInfoManager.getInstance().GetInfoByID (nRewardID);
                strName = infoProp.Name;
                break;
            case "宠物":
                break;

            //新增元素石包
            case "元素石包":
                strName = strRewardType;
                break;
        }

        return strName;
    }

    //更新每日任务容器
	public GameObject UpdateContainer(GameObject containerGo, TaskInfo taskInfo)
	{
		// A row has four states: no record shows "0 / target" with no button; unfinished shows
		// progress; finished and unclaimed shows an enabled button; claimed shows IsGetSprite and
		// a disabled button.
		MyTaskInfo myTaskInfo = MyTaskInfoManager.getInstance().GetInfoByID (taskInfo.TaskID);
		if (myTaskInfo == null)
		{
			// No player record yet counts as zero progress; TargetValue1 10 shows "0 / 10".
			containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
			containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(false);
			containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(true);
			containerGo.transform.FindChild("CountLabel1").GetComponent<UILabel>().text = "0 / " + taskInfo.TargetValue1;
		}
		else if (myTaskInfo.IsGet == false)
		{
			containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
		    if (myTaskInfo.IsFinished == false)
		    {
		        containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(false);
		        containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(true);
			    // Count1 3 against TargetValue1 10 shows "3 / 10".
			    containerGo.transform.FindChild("CountLabel1").GetComponent<UILabel>().text = myTaskInfo.Count1 + " / " + taskInfo.TargetValue1;
		    }
		    else if (myTaskInfo.IsFinished == true)
		    {
		        containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(true);
				// Enabled explicitly because the claimed branch below disables this same button,
				// and the widget may have been left disabled.
				containerGo.transform.FindChild("GetBtSprite").GetComponent<UIButton>().isEnabled = true;
		        containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(false);
		    }
		}
		else if (myTaskInfo.IsGet == true)
		{
			// The button stays visible but disabled, so a claimed row still shows where the button
			// was alongside the claimed mark.
			containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(true);
			containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(true);
			containerGo.transform.FindChild("GetBtSprite").GetComponent<UIButton>().isEnabled = false;
			containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(false);
		}

		// Returns the same object so callers can chain or reassign without changing the reference.
		return containerGo;
	}

	//更新成就容器
	public GameObject UpdateContainer(GameObject containerGo, AchievementInfo achievementInfo)
	{
		// Same four-state logic as the task overload, keyed by TaskID in the player's achievement
		// records.
		MyAchievementInfo myAchievementInfo = MyAchievementInfoManager.getInstance().GetInfoByID (achievementInfo.TaskID);
		if (myAchievementInfo == null)
		{
			containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
			containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(false);
			containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(true);
			containerGo.transform.FindChild("CountLabel1").GetComponent<UILabel>().text = "0 / " + achievementInfo.TargetValue1;
		}
		else if (myAchievementInfo.IsGet == false)
		{
			containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
		    if (myAchievementInfo.IsFinished == false)
		    {
		        containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(false);
		        containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(true);
			    containerGo.transform.FindChild("CountLabel1").GetComponent<UILabel>().text = myAchievementInfo.Count1 + " / " + achievementInfo.TargetValue1;
		    }
		    else if (myAchievementInfo.IsFinished == true)
		    {
		        containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(true);
				containerGo.transform.FindChild("GetBtSprite").GetComponent<UIButton>().isEnabled = true;
		        containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(false);
		    }
		}
		else if (myAchievementInfo.IsGet == true)
		{
			containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(true);
			containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(true);
			containerGo.transform.FindChild("GetBtSprite").GetComponent<UIButton>().isEnabled = false;
			containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(false);
		}

		return containerGo;
	}
}
