/*
 * Runs the idle-battle main screen. Init is a coroutine run when the scene loads: it finds the
 * NGUI widgets under this object, spawns the pets marked for battle (at most five), builds the map
 * list, reselects the saved map, wires the screen's buttons and may pop up an offline summary.
 * After Init sets the scene status to STATUS_START, Update does three things each frame: it
 * refreshes the top bar, the timers, the power bar and the hidden-map widgets; it scrolls the
 * background; and every two seconds of scaled time it refills a right-hand row of monsters that
 * walk toward the player's pets. Map changes go through SelectMap, which also saves the choice to
 * the server. Popups set SceneManager.CurrentUI, and any UI other than none or a guide pauses
 * Update's main branch. Release undoes Init: it stops tweens and music, destroys the spawned pets
 * and skills, and nulls widget fields so the next Init looks them up again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Reached by other code through the static instance, which Awake assigns, so calls through it work
/// only after this object has woken.
/// </summary>
public class MainScene : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake to the MainScene that woke most recently.
	/// </summary>
	public static MainScene instance;

	private bool bActive;				//当前场景是否激活
	/// <summary>
	/// UpdateBattle2 sets this every frame. It is true while the leftmost right-side monster is at
	/// or past the collision line and false otherwise. It keeps its last value while the right row
	/// is empty.
	/// </summary>
	private bool bCollide;				//宠物是否与BOSS碰撞
	/// <summary>
	/// CreateRightRole replaces this with the clip name of the last monster it made: the three
	/// digits after the leading 1 of 1000 + number.
	/// </summary>
	private StringBuilder strRightAnimName = new StringBuilder();	//右侧宠物的帧动画名字
	/// <summary>
	/// fTime, fTimeSpeed and fTimer form the spawn clock read in Update. InitTimer gives them 2, 1
	/// and 1.5, so the first refill comes 0.5 seconds after Init and then one comes every 2
	/// seconds.
	/// </summary>
	private float fTime;					//界面刷新生成右侧宠物的间隔时间
	/// <summary>
	/// Used in two places. RightPetRun moves each monster this far left in world units, and
	/// UpdateBattle2 puts the collision line at 0.8 minus this, which is 0.03.
	/// </summary>
	private float nPetOffX = 0.77f;		//宠物与当前ＢＯＳＳ的距离固定偏移值
	private float fTimeSpeed;				//时间缩放比例
	private float fTimer;				//每次update的间隔计时器
	/// <summary>
	/// Allocated in Awake. RightPetRun builds a local list of the same name instead, and nothing
	/// else in this class adds to this field.
	/// </summary>
	private List<Vector3> path;			//宠物移动的路径点列表
    /// <summary>
    /// Zero-based map index. userInfo.SelectedMapID holds the same choice plus one, and values
    /// below 1 there are treated as no selection by Init, Update and UpdateMapInfo.
    /// </summary>
    private int nSelectMapIndex = 0;		//当前选择的地图编号
    private int nCurrentLeftRoleIndex = 0;	//当前左侧出战宠物下标
	private int nCurrentRightRoleIndex = 0;	//当前右侧宠物下标
	private bool bFighting = false;		//当前是否正在战斗
	/// <summary>
	/// UpdateUserInfo rebuilds this every frame from the timed reward's type and id. It is used as
	/// both the sprite name and the button's normal sprite.
	/// </summary>
	private StringBuilder strRewardResName;//奖励资源的名称

	/// <summary>
	/// Overwritten every frame from the second field of userInfo.RewardTimer, in seconds.
	/// </summary>
	private int nRewardLeftTime = 0;		//奖励剩余时间（秒）

	/// <summary>
	/// The three containers below are parents of spawned objects, and their child counts drive the
	/// logic. UpdateBattle refills rightRoleGo to five, UpdateBattle2 scans it for the leftmost
	/// monster, and skillGo holds at most the one looping skill sprite.
	/// </summary>
	private GameObject leftRoleGo;			//主角宠物出生的点
	private GameObject rightRoleGo;		//右侧宠物出生的点
	private GameObject skillGo;			//技能容器
	/// <summary>
	/// Init never looks this up, so it must already hold the map grid before Init runs.
	/// InitMapList, SelectMap, the map update methods and the guide1017 lookup all walk its
	/// children.
	/// </summary>
	public GameObject mapGirdGo;		//地图面板

	private UILabel printLabel;			//预留用来输出调试的字符串标题
	private UILabel nameLabel;			//用户名标题
	private UILabel coinLabel;			//金币数量标题
	private UILabel diamondLabel;		//钻石数量标题
	private UILabel levelNameLabel;		//难度名称
	private UISprite perSecondsCoinBgSprite;//每秒金币背景图片
	private UILabel perSecondsCoinLabel;	//每秒金币值
	private UISprite perSecondsExpBgSprite;	//每秒经验背景图片
	private UILabel perSecondsExpLabel;	//每秒经验值
	private UISprite perSecondsRewardBgSprite;//每秒奖励背景图片
	private UILabel perSecondsRewardLabel;//每秒奖励值
	private UISlider monsterTimerSlider;	//宠物挑战剩余时间滑动条
	private UILabel monsterTimerLabel;	//宠物挑战剩余时间标题
	private UISlider bossTimerSlider;		//高手挑战剩余时间滑动条
	private UILabel bossTimerLabel;		//高手挑战剩余时间标题
	private UISlider powerSlider;			//体力滑动条
	private UISlider mapSlider;			//地图滑动条
	private UIScrollView mapScrollView;	//地图滑动窗口

	private UISprite monsterCountBgSprite;//宠物个数背景
	private UILabel monsterCountLabel;	//宠物个数

	private UILabel allHPLabel;			//总战力标题
	private UILabel tipLabel;				//提示标签
	private UILabel immediatRewardLabel;	//即时奖励标题

	/// <summary>
	/// UpdateUserInfo and StopUpdate enable or disable these through their UIButton every frame,
	/// and the hidden-map state shows or hides their objects.
	/// </summary>
	private GameObject monsterBtSprite;	//宠物挑战按钮
	private GameObject bossBtSprite;		//高手挑战按钮
	/// <summary>
	/// Release does not null this, activityBtSprite or redPointSprite, so a later Init reuses the
	/// objects it found the first time instead of looking them up again.
	/// </summary>
	private GameObject firstRechargeBtSprite;//首次充值按钮
	private GameObject activityBtSprite;	//活动按钮
	private GameObject immediatRewardBtSprite;//在线奖励按钮
	private GameObject hiddenMapBtSprite;	//隐藏地图按钮

	/// <summary>
	/// Init activates each animation object when it first finds it. UpdateUserInfo and StopUpdate
	/// then toggle them together with their buttons, and Release deactivates and drops them.
	/// </summary>
	private GameObject coinAnimationGo;	//金币动画
	private GameObject monsterBtAnimationGo;//宠物挑战按钮动画
	private GameObject bossBtAnimationGo;	//高手挑战按钮动画
	private GameObject foodBtSprite;		//食物界面按钮
	private GameObject foodBtAnimationGo;	//食物按钮动画
	private GameObject recruitBtAnimationGo;//招募按钮动画
	private GameObject vipSprite;			//Vip按钮
	private GameObject faceSprite;			//头像
	private GameObject redPointSprite;		//红点提示（消息提示）
	/// <summary>
	/// The scrolling background. Init caches its UITexture in bgTexture and copies its uvRect into
	/// bgRect.
	/// </summary>
	private GameObject bgGo1;				//背景1

	private UITexture bgTexture;			//背景贴图
	/// <summary>
	/// A copy of the texture's uvRect, because Rect is a struct. UpdateBg changes the copy and
	/// writes it back every frame.
	/// </summary>
	private Rect bgRect;					//背景贴图矩形框
	private float fOldBgX;					//背景原始X坐标

	//new guide npc
	private GameObject guide1001;
	/// <summary>
	/// These fields name scene objects by guide step number. Init fills them after the map grid
	/// exists. Several reuse another field's object (guide1020, guide1032 and guide1040 are the
	/// same object as guide1011), and several are also the click targets wired in Init.
	/// </summary>
	private GameObject guide1005;
	private GameObject guide1006;
	private GameObject guide1007;
	private GameObject guide1008;
	private GameObject guide1011;
	private GameObject guide1015;
	private GameObject guide1017;
	private GameObject guide1018;
	private GameObject guide1020;
	private GameObject guide1024;
	private GameObject guide1032;
	private GameObject guide1034;
	private GameObject guide1040;
	private GameObject guide1045;
	private GameObject guide1072;
	private GameObject guide1075;

	public int test = 5;

	//Properties
	public bool IsActive 
	{
		get { return bActive; }
		set { bActive = value; }
	}

	public bool IsCollide 
	{
		get { return bCollide; }
		set { bCollide = value; }
	}

	public int SelectMapIndex 
	{
		get { return nSelectMapIndex; }
		set { nSelectMapIndex = value; }
	}

	public int CurrentLeftRoleIndex 
	{
		get { return nCurrentLeftRoleIndex; }
		set 
		{
			nCurrentLeftRoleIndex = value;
			// Wraps to 0 when set past the last pet. With 3 pets, setting 3 gives 0; with no pets,
			// every non-negative value gives 0. Negative values are kept as set.
			if(nCurrentLeftRoleIndex > LeftPetManager.getInstance().GetPetCount() - 1) 
			{
				nCurrentLeftRoleIndex = 0;
			}
		}
	}

	public int CurrentRightRoleIndex 
	{
		get { return nCurrentRightRoleIndex; }
		set 
		{
			nCurrentRightRoleIndex = value;
			// Same wrap against RightPetManager's count: with 5 monsters, setting 5 gives 0.
			if(nCurrentRightRoleIndex > RightPetManager.getInstance().GetPetCount() - 1) 
			{
				nCurrentRightRoleIndex = 0;
			}
		}
	}

	public bool IsFighting 
	{
		get { return bFighting; }
		set { bFighting = value; }
	}

	public int RewardLeftTime 
	{
		get { return nRewardLeftTime; }
		set { nRewardLeftTime = value; }
	}

	//Unity monobehaviour
	private void Awake() 
	{
		// instance is assigned here rather than in Start, so other scripts can reach this screen
		// as soon as it exists.
		instance = this;
		path = new List<Vector3>();
	}
	
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () 
    {
		// Only the main scene in STATUS_START does work. Init sets that status once the pets, the
		// timer and the map list exist.
		if(SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_MAIN) 
		{
            switch (SceneManager.instance.CurrentStatus) 
			{
                case SceneManager.Status.STATUS_START:
                    // Any open popup other than the guide ones pauses refreshing, scrolling and
                    // spawning, because PopupPanel and the click handlers set CurrentUI to
                    // something else.
                    if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL ||
                        SceneManager.instance.CurrentUI == SceneManager.UI.UI_ROOT_TYPE_GUIDE_READY || SceneManager.instance.CurrentUI == SceneManager.UI.UI_ROOT_TYPE_GUIDE)
                    {
                        UpdateUserInfo();
                        UpdateBg();
                        // UpdateBattle2 runs every frame for the collision check, while the spawn
                        // below is throttled by the timer.
                        UpdateBattle2();

                        // Worked example: with fTime 2 and fTimeSpeed 1 at 60 frames a second,
                        // fTimer crosses 2 after about 120 frames. InitTimer's starting value of
                        // 1.5 makes the first crossing come after only 0.5 seconds.
                        fTimer += Time.deltaTime * fTimeSpeed;
                        if (fTimer >= fTime) {
                            if (UserInfoManager.getInstance().GetInfo().SelectedMapID >= 1 && LeftPetManager.getInstance().GetPetCount() > 0 && IsFighting) {
                                UpdateBattle();
                            }

                            // The timer resets whether or not a spawn happened. With no map
                            // selected, no pets or IsFighting false, the check simply comes round
                            // again every 2 seconds.
                            fTimer = 0f;
                        }
                    }
                    break;
            }
        }
	}

	//Instance methods
	public IEnumerator Init() 
	{
		if(tipLabel == null) 
		{
			tipLabel = transform.FindChild("FgPanel2/UIContainer/BattleContainer/TipLabel").GetComponent<UILabel>();
		}

		if(monsterTimerSlider == null) 
		{
			monsterTimerSlider = transform.FindChild("FgPanel2/UIContainer/BattleContainer/MonsterTimerContainer").GetComponent<UISlider>();
		}

		if(monsterTimerLabel == null) 
		{
			monsterTimerLabel = transform.FindChild("FgPanel2/UIContainer/BattleContainer/MonsterTimerLabel").GetComponent<UILabel>();
		}

		if(bossTimerSlider == null) 
		{
			bossTimerSlider = transform.FindChild("FgPanel2/UIContainer/BattleContainer/BossTimerContainer").GetComponent<UISlider>();
		}

		if(bossTimerLabel == null) 
		{
			bossTimerLabel = transform.FindChild("FgPanel2/UIContainer/BattleContainer/BossTimerLabel").GetComponent<UILabel>();
		}

		if(monsterCountBgSprite == null) 
		{
			monsterCountBgSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/MonsterCountBgSprite").GetComponent<UISprite>();
		}

		if(monsterCountLabel == null) 
		{
			monsterCountLabel = transform.FindChild("FgPanel2/UIContainer/BattleContainer/MonsterCountLabel").GetComponent<UILabel>();
		}

		if(immediatRewardLabel == null) 
		{
			immediatRewardLabel = transform.FindChild("FgPanel2/UIContainer/BattleContainer/ImmediatRewardBtSprite/Label").GetComponent<UILabel>();
		}

		if(monsterBtSprite == null) 
		{
			monsterBtSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/MonsterBtSprite").gameObject;
		}

		if(bossBtSprite == null) 
		{
			bossBtSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/BossBtSprite").gameObject;
		}

		if(firstRechargeBtSprite == null) 
		{
			firstRechargeBtSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/FirstRechargeBtSprite").gameObject;
		}

		if(activityBtSprite == null) 
		{
			activityBtSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/ActivityBtSprite").gameObject;
		}

		if(immediatRewardBtSprite == null) 
		{
			immediatRewardBtSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/ImmediatRewardBtSprite").gameObject;
		}

		if(hiddenMapBtSprite == null) 
		{
			// This is the same object guide1072 finds below by the same path. UpdateUserInfo shows
			// or hides it by hidden-map state.
			hiddenMapBtSprite = transform.FindChild("MainPanel/UIContainer/BattleContainer/HiddenMapBgSprite").gameObject;
		}

		if(monsterBtAnimationGo == null) 
		{
			monsterBtAnimationGo = transform.FindChild("FgPanel2/UIContainer/BattleContainer/MonsterBtSprite/MonsterBtAnimation").gameObject;
            // Activated only when first looked up. After Release hides and nulls it, the next Init
            // finds it again and reactivates it.
            monsterBtAnimationGo.SetActive(true);
		}

		if(bossBtAnimationGo == null) 
		{
			bossBtAnimationGo = transform.FindChild("FgPanel2/UIContainer/BattleContainer/BossBtSprite/BossBtAnimation").gameObject;
            bossBtAnimationGo.SetActive(true);
		}

		if(foodBtSprite == null) 
		{
			foodBtSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/FoodSprite").gameObject;
		}

		if(foodBtAnimationGo == null) 
		{
			foodBtAnimationGo = transform.FindChild("FgPanel2/UIContainer/BattleContainer/FoodSprite/FoodBtAnimation").gameObject;
            foodBtAnimationGo.SetActive(true);
		}

		if(powerSlider == null) 
		{
			powerSlider = transform.FindChild("FgPanel2/UIContainer/BattleContainer/PowerContainer").GetComponent<UISlider>();
		}

		if(nameLabel == null) 
		{
			nameLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/NameLabel").GetComponent<UILabel>();
		}

		if(coinLabel == null) 
		{
			coinLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/CoinLabel").GetComponent<UILabel>();
		}

		if(diamondLabel == null) 
		{
			diamondLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/DiamondLabel").GetComponent<UILabel>();
		}

		if(levelNameLabel == null) 
		{
			levelNameLabel = transform.FindChild("MainPanel/UIContainer/BattleContainer/LevelNameLabel").GetComponent<UILabel>();
		}

		if(perSecondsCoinBgSprite == null) 
		{
			perSecondsCoinBgSprite = transform.FindChild("MainPanel/UIContainer/BattleContainer/PerSecondsCoinBgSprite").GetComponent<UISprite>();
		}

		if(perSecondsCoinLabel == null) 
		{
			perSecondsCoinLabel = transform.FindChild("MainPanel/UIContainer/BattleContainer/PerSecondsCoinLabel").GetComponent<UILabel>();
		}

		if(perSecondsExpBgSprite == null) 
		{
			perSecondsExpBgSprite = transform.FindChild("MainPanel/UIContainer/BattleContainer/PerSecondsExpBgSprite").GetComponent<UISprite>();
		}

		if(perSecondsExpLabel == null) 
		{
			perSecondsExpLabel = transform.FindChild("MainPanel/UIContainer/BattleContainer/PerSecondsExpLabel").GetComponent<UILabel>();
		}

		if(perSecondsRewardBgSprite == null) 
		{
			perSecondsRewardBgSprite = transform.FindChild("MainPanel/UIContainer/BattleContainer/PerSecondsRewardBgSprite").GetComponent<UISprite>();
		}

		if(perSecondsRewardLabel == null) 
		{
			perSecondsRewardLabel = transform.FindChild("MainPanel/UIContainer/BattleContainer/PerSecondsRewardLabel").GetComponent<UILabel>();
		}

		if(mapSlider == null) 
		{
			mapSlider = transform.FindChild("MainPanel/UIContainer/MapContainer/MapSlider").GetComponent<UISlider>();
		}

		if(mapScrollView == null) 
		{
			mapScrollView = transform.FindChild("MainPanel/UIContainer/MapContainer/Scroll View").GetComponent<UIScrollView>();
		}

		if(vipSprite == null) 
		{
			vipSprite = transform.FindChild("MainPanel/UIContainer/TopContainer/VipSprite").gameObject;
		}

		if(faceSprite == null) 
		{
			faceSprite = transform.FindChild("MainPanel/UIContainer/TopContainer/FaceSprite").gameObject;
		}

		if(allHPLabel == null) 
		{
			allHPLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel>();
		}

		if(redPointSprite == null) 
		{
			redPointSprite = transform.FindChild("FgPanel2/UIContainer/BattleContainer/EmailBtSprite/RedPointSprite").gameObject;
		}

		if(bgGo1 == null) 
		{
			bgGo1 = transform.FindChild("MainPanel/UIContainer/BattleContainer/BgTexture1").gameObject;
		}

		if(coinAnimationGo == null) 
		{
			coinAnimationGo = transform.FindChild("MainPanel/UIContainer/TopContainer/CoinLabel/CoinAnimation").gameObject;
            coinAnimationGo.SetActive(true);
		}

		if(recruitBtAnimationGo == null) 
		{
			recruitBtAnimationGo = transform.FindChild("MainPanel/UIContainer/BottomContainer/Table/RecruitBgSprite/RecruitBtAnimation").gameObject;
            recruitBtAnimationGo.SetActive(true);
		}

		if(leftRoleGo == null) 
		{
			leftRoleGo = transform.FindChild("MainPanel/LeftRoleContainer").gameObject;
		}

		if(rightRoleGo == null) 
		{
			rightRoleGo = transform.FindChild("MainPanel/RightRoleContainer").gameObject;
		}

		if(skillGo == null) 
		{
			skillGo = transform.FindChild("MainPanel/SkillContainer").gameObject;
		}

		// uvRect is copied only here, so UpdateBg scrolls on from the texture's offset at this
		// point.
		if(bgGo1 != null) 
		{
			bgTexture = bgGo1.GetComponent<UITexture>();
			if(bgTexture != null) 
			{
				bgRect = bgTexture.uvRect;
			}
		}

		// The widget lookups above finish in the first frame; the pets and the map list come half
		// a second later.
		yield return new WaitForSeconds(0.5f);

		// Order matters here. SelectMap below refuses with a tip when InitRole has spawned no
		// pets, and it marks the grid items that InitMapList creates.
		InitRole();

		InitTimer();
	
		InitMapList();

		// When no user info exists, IsFighting, the map selection, the login tasks and the sound
		// settings are all left as they were.
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if(userInfo != null) 
		{
			IsFighting = true;

			//选中的地图
			if(userInfo.SelectedMapID >= 1) 
			{
				// SelectedMapID is 1-based, so a saved 4 selects index 3. Below 1, the current
				// SelectMapIndex is kept and SelectMap is still called with it. bClick stays
				// false, so the hidden-map state is not cleared.
				SelectMapIndex = userInfo.SelectedMapID - 1;
			}
			SelectMap(SelectMapIndex);

			// SelectMap has just set the normal map background through SetBg, so the hidden map
			// background must come after it to replace it.
			if (userInfo.IsEnterHiddenMap) 
			{
                SetHiddenMapBg(userInfo.HiddenMapType);
            }

			// IsStartUpdateInfo is a once-only flag on the shared game info. The first Init calls
			// StartUpdateInfo, counts the login through DoTask and lets the guide continue; later
			// Inits skip all three.
			if (!GameInfoManager.getInstance().GetInfo().IsStartUpdateInfo) 
			{
				GameInfoManager.getInstance().GetInfo().IsStartUpdateInfo = true;
				AVOSCloudReq.instance.StartUpdateInfo();
				DoTask();
				// 新手引导从这里开始（SceneManager.Update找当前这一步）
				GameInfoManager.getInstance().GetInfo().IsContinueGuide = true;
			}

            //开启音乐
            IsSoundOpen(userInfo.IsSoundOpen);
            // Music follows the saved setting through IsSoundOpen; effects use a static flag on
            // UIPlaySound.
            UIPlaySound.bEffectOpen = userInfo.IsEffectOpen;
        }

		// From here on, Update's main branch can run.
		SceneManager.instance.CurrentStatus = SceneManager.Status.STATUS_START;

		// LoadingScene is told that loading has finished. After a further one-second wait, the
		// task, activity and achievement lists are requested and the loading scene is released.
		LoadingScene.bFinished = true;
		yield return new WaitForSeconds(1f);

		AVOSCloudReq.instance.GetTaskInfoList();
		AVOSCloudReq.instance.GetActivityInfoList();
		AVOSCloudReq.instance.GetAchievementInfoList();

		TweenManager.instance.ReleaseLoadingScene();

		// Called again because SelectMap returns early, before its own UpdateMapSlider call, when
		// it refuses a map.
		UpdateMapSlider();

		//new guide npc
		if(guide1001 == null) 
		{
			// Guide targets are filled after the widget lookups and InitMapList, because several
			// of them alias widgets found above and guide1017 reads the grid.
			guide1001 = foodBtSprite;
		}

		if(guide1005 == null) 
		{
			guide1005 = faceSprite;
		}

		if(guide1006 == null) 
		{
			guide1006 = vipSprite;
		}

		if(guide1007 == null) 
		{
			guide1007 = transform.FindChild("MainPanel/UIContainer/TopContainer/CoinBgSprite").gameObject;
		}

		if(guide1008 == null) 
		{
			guide1008 = monsterBtSprite;
		}

		if(guide1011 == null) 
		{
			guide1011 = transform.FindChild("MainPanel/UIContainer/BottomContainer/Table/RoleListBgSprite/RoleListSprite").gameObject;
		}

		if(guide1015 == null) 
		{
			guide1015 = bossBtSprite;
		}

		if(guide1017 == null) 
		{
			// Guide 1017 points at the map after the selected one (the last map when the last is
			// selected), so it depends on the grid having been filled by InitMapList above.
			guide1017 = mapGirdGo.transform.GetChild(Math.Min(SelectMapIndex + 1, mapGirdGo.transform.childCount - 1)).FindChild("MapSprite").gameObject;
		}

		if(guide1018 == null) 
		{
			guide1018 = monsterBtSprite;
		}

		if(guide1020 == null) 
		{
			guide1020 = guide1011;
		}

		if(guide1024 == null) 
		{
			guide1024 = transform.FindChild("MainPanel/UIContainer/BottomContainer/Table/RecruitBgSprite/RecruitSprite").gameObject;
		}

		if(guide1032 == null) 
		{
			guide1032 = guide1011;
		}

		if(guide1034 == null) 
		{
			guide1034 = transform.FindChild("MainPanel/UIContainer/BottomContainer/Table/ForestBgSprite/ForestSprite").gameObject;
		}

		if(guide1040 == null) 
		{
			guide1040 = guide1011;
		}

		if(guide1045 == null) 
		{
			guide1045 = transform.FindChild("MainPanel/UIContainer/BottomContainer/Table/ArenaBgSprite/ArenaSprite").gameObject;
		}

		if(guide1072 == null) 
		{
			// Same path as hiddenMapBtSprite, so this and the field above refer to one object,
			// which the binding below makes open the hidden map popup.
			guide1072 = transform.FindChild("MainPanel/UIContainer/BattleContainer/HiddenMapBgSprite").gameObject;
		}

		if(guide1075 == null) 
		{
			guide1075 = transform.FindChild("MainPanel/UIContainer/BattleContainer/HiddenMapContainer").gameObject;
		}

		// The buttons that open the other screens.
		UIEventListener.Get(foodBtSprite).onClick = OnFoodClick;
		// These bindings use guide fields, so they must come after those fields are filled above.
		// guide1011, guide1024, guide1034, guide1045, guide1007, guide1072 and guide1006 are guide
		// targets and also the real buttons.
		UIEventListener.Get(guide1011).onClick = OnRoleListClick;
		UIEventListener.Get(guide1024).onClick = OnRecruitClick;
		UIEventListener.Get(guide1034).onClick = OnForestClick;
		UIEventListener.Get(guide1045).onClick = OnArenaClick;
		UIEventListener.Get(guide1007).onClick = OnRechargeClick;
		UIEventListener.Get(immediatRewardBtSprite).onClick = OnImmediatRewardClick;
		UIEventListener.Get(guide1072).onClick = OnHiddenMapClick;
		UIEventListener.Get(faceSprite).onClick = OnSettingClick;
		UIEventListener.Get(activityBtSprite).onClick = OnActivityClick;
		// The task and mail buttons are found only here, so no field refers to them.
		UIEventListener.Get(transform.FindChild("FgPanel2/UIContainer/BattleContainer/TaskBtSprite").gameObject).onClick = OnDailyAchievementClick;
		UIEventListener.Get(transform.FindChild("FgPanel2/UIContainer/BattleContainer/EmailBtSprite").gameObject).onClick = OnEmailClick;
		UIEventListener.Get(monsterBtSprite).onClick = OnMonsterClick;
		UIEventListener.Get(bossBtSprite).onClick = OnBossClick;
		UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/BottomContainer/Table/ShopBgSprite/ShopSprite").gameObject).onClick = OnShopClick;
		UIEventListener.Get(guide1006).onClick = OnVipClick;
		UIEventListener.Get(firstRechargeBtSprite).onClick = OnFirstRechargeClick;

        //显示离线信息
        if (!GameInfoManager.getInstance().GetInfo().IsPopupOfflinePanel) 
		{
            // The flag is set before any check, so the offline summary is built at most once while
            // the shared game info keeps the flag, even when nothing ends up shown.
            GameInfoManager.getInstance().GetInfo().IsPopupOfflinePanel = true;
            if (userInfo != null) 
            {
                // The summary is built only when GuideID or StepID is negative. Otherwise the
                // guide branch below runs instead and no summary is made.
                if (userInfo.GuideID < 0 || userInfo.StepID < 0) 
                {
                    // The text uses NGUI label markup: [b] for bold and [ff0000]...[-] for a red
                    // colour span. When power is 0, the out-of-power note follows the offline
                    // time.
                    string strContent = "你已离线 [b]" + GameInfoManager.getInstance().ParseTime2(GameInfoManager.getInstance().GetInfo().OfflineTime) + "[/b]" + (userInfo.Power == 0 ? "，体力已用完" : string.Empty) + "\n\n";
                    // The idle block appears only when offline coin is positive, and it then lists
                    // both exp and coin. Hidden map rewards get their own block when either exp2
                    // or diamonds is positive.
                    if (GameInfoManager.getInstance().GetInfo().OfflineCoin > 0) 
                    {
                        strContent += "获得挂机奖励：\n";

                        // The "0" format drops decimals, so a fractional value is rounded: 12.6
                        // shows as 13.
                        strContent += "经验[b]x" + GameInfoManager.getInstance().GetInfo().OfflineExp.ToString("0") + "[/b]\n";

                        strContent += "金币[b]x" + GameInfoManager.getInstance().GetInfo().OfflineCoin.ToString("0") + "[/b]\n\n";
                    }
                    if (GameInfoManager.getInstance().GetInfo().OfflineExp2 > 0 || GameInfoManager.getInstance().GetInfo().OfflineDiamond > 0) 
                    {
                        strContent += "获得隐藏地图奖励：\n";

                        if (GameInfoManager.getInstance().GetInfo().OfflineExp2 > 0) 
                        {
                            strContent += "经验[b]x" + GameInfoManager.getInstance().GetInfo().OfflineExp2.ToString("0") + "[/b]\n\n";
                        }

                        if (GameInfoManager.getInstance().GetInfo().OfflineDiamond > 0) 
                        {
                            strContent += "钻石[b][ff0000]x" + GameInfoManager.getInstance().GetInfo().OfflineDiamond.ToString("0") + "[-][/b]\n\n";
                        }
                    }

                    //获得Vip奖励
                    if (userInfo.VipID > 0 && userInfo.VipLeftDay > 0 && userInfo.LoginTimesToday == 1)
                    {
                        // DoTask ran earlier in this same Init and set LoginTimesToday, so the
                        // test above sees the updated count. The reward itself is granted on the
                        // next line, alongside its text.
                        strContent += "获得VIP每日奖励：\n";
                        strContent += "大师球[b]x1[/b]、饭团[b]x1[/b]、野果[b]x1[/b]、进化水晶[b]x1[/b]、金币[b]x2000[/b]、钻石[b][ff0000]x10[-][/b]、指南针[b]x1[/b]\n";
                        GameInfoManager.getInstance().GetFirstLoginReward();
                    }

                    //防止第1次离线弹出
                    if (MyMapInfoManager.getInstance().GetInfoCount() > 0)
                        PopupOfflinePanel(strContent);
                }
                else 
                {                    
                    //引导，检查是否有秘境挑战的机会
                    GameInfoManager.getInstance().GetInfo().IsUpdateHiddenMapLeftTime = true;
                    // Besides flagging the hidden map time for updating, the guide branch grants
                    // three items when the guide is at GuideID 1, step 101001.
                    if (userInfo.GuideID == 1 && userInfo.StepID == 101001) 
                    {
                        if (GameManager.IsDebug) 
                        {
                            Debug.Log("初始值");
                        }
                        GameInfoManager.getInstance().GetReward("道具", 50301, 1);
                        GameInfoManager.getInstance().GetReward("道具", 50201, 1);
                        GameInfoManager.getInstance().GetReward("道具", 50203, 1);
                    }
                }
            }

            //计算离线时间
            if (GameInfoManager.getInstance().GetInfo().IsUpdateChallengeLeftTime
                && GameInfoManager.getInstance().GetInfo().IsUpdateRewardLeftTime
                && GameInfoManager.getInstance().GetInfo().IsUpdateHiddenMapLeftTime
                && GameInfoManager.getInstance().GetInfo().IsUpdatePower
                && GameInfoManager.getInstance().GetInfo().IsUpdateTimer) 
            {
                // OfflineTime is cleared only when all five IsUpdate flags are already true. If
                // any is still false, the value is kept.
                GameInfoManager.getInstance().GetInfo().OfflineTime = 0;
            }
        }

        //处理首次充值奖励是否显示
        int nServerId = UserInfoManager.getInstance().GetInfo().ServerID;
        // Servers are looked up by ServerID minus one. A missing entry leaves the activity button
        // as it is.
        ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfo(nServerId - 1);
        if (serverInfo != null) 
        {
            activityBtSprite.SetActive(serverInfo.IsOpenActivity);
        }

        if (userInfo != null) 
        {
            // FirstRechargeStatus 1 hides the first-recharge button; any other value shows it.
            firstRechargeBtSprite.SetActive(userInfo.FirstRechargeStatus == 1 ? false : true);
        }

        if (GameManager.IsDebug) 
        {
            Debug.Log("MainScene Init");
        }

        yield return null;
    }

	/// <summary>
	/// The screen buttons switch scene through SceneManager. The popup buttons further down instead
	/// open a panel and set CurrentUI.
	/// </summary>
	private void OnFoodClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_FOODLIST);
	}

	private void OnRoleListClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_ROLELIST);
	}

	private void OnRecruitClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_RECRUIT);
	}

	private void OnForestClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_FOREST);
	}

	private void OnArenaClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_ARENA);
	}

	private void OnRechargeClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_VIP);
	}

	//点击地图：编号在地图项的IndexLabel
	private void OnMapClick(GameObject go)
	{
		// IndexLabel holds the zero-based index written by InitMapList or OnMapItemInit (IDLabel
		// holds index + 1). Passing true makes SelectMap also leave the hidden map.
		SelectMap(int.Parse(go.transform.parent.FindChild("IndexLabel").GetComponent<UILabel>().text), true);
	}

	//领取计时礼包，下一次计时由UpdateRewardTimer开始
	private void OnImmediatRewardClick(GameObject go)
	{
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		// RewardTimer has four '|'-separated fields: id, seconds left, a first-time flag and a
		// claimed flag. A claim of id 12 writes "12|0|True|True", because true concatenates as
		// True. bool.Parse in UpdateUserInfo reads that back, so the next frame hides the button.
		int nRewardID = int.Parse(userInfo.RewardTimer.Split('|')[0]);
		ActivityInfo activityInfo = ActivityInfoManager.getInstance().GetInfoByID(nRewardID);
		// Only the activity entry's first reward slot is granted.
		GameInfoManager.getInstance().GetReward(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
		userInfo.RewardTimer = nRewardID + "|0|" + true + "|" + true;
		AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
	}

	//弹出隐藏地图面板
	private void OnHiddenMapClick(GameObject go)
	{
		// Unlike the activity, task and mail buttons, this handler and the settings and
		// first-recharge handlers open their panel without checking that CurrentUI is none.
		PopupPanel("HiddenMapPopupPanel", SceneManager.UI.UI_MAIN_TYPE_HIDDENMAP);
		HiddenMapPopup.instance.Init();
	}

	//弹出设置面板
	private void OnSettingClick(GameObject go)
	{
		PopupPanel("SettingPopupPanel", SceneManager.UI.UI_MAIN_TYPE_SETTING);
		SettingPopup.instance.Init();
	}

	private void OnActivityClick(GameObject go)
	{
		if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL)
		{
			PopupPanel("ActivityPopupPanel", SceneManager.UI.UI_MAIN_TYPE_ACTIVITY);
			ActivityPopup.instance.Init();
		}
	}

	private void OnDailyAchievementClick(GameObject go)
	{
		if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL)
		{
			PopupPanel("DailyAchievementPopupPanel", SceneManager.UI.UI_MAIN_TYPE_DAILY_ACHIEVEMENT);
			DailyAchievementPopup.instance.Init();
		}
	}

	// The mail and notices are read first; the popup opens when they come (PopupEmailNoticePanel).
	private void OnEmailClick(GameObject go)
	{
		if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL)
		{
			// CurrentUI is set before the requests go out, so the guarded buttons and Update's
			// main branch stay blocked while the mail and notices load.
			SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_EMAIL_NOTICE;
			AVOSCloudReq.instance.GetEmailInfoList();
			AVOSCloudReq.instance.GetNoticeInfoList();
		}
	}

	public void PopupEmailNoticePanel()
	{
		PopupPanel("EmailNoticePopupPanel", SceneManager.UI.UI_MAIN_TYPE_EMAIL_NOTICE);
		EmailNoticePopup.instance.Init();
	}

	// A popup made fresh under MainPanel each time it opens; its close button destroys it.
	public void PopupPanel(string strName, SceneManager.UI ui)
	{
		// GameInfoManager creates the panel under UI Root/MainPanel. Recording ui as the current
		// UI pauses Update's main branch until CurrentUI goes back to none or a guide UI.
		GameInfoManager.getInstance().PopupPanel("UI Root/MainPanel", strName);
		SceneManager.instance.CurrentUI = ui;
	}

	// 挑战地图上的怪物和Boss（按钮只在有怪物、Boss计时满时可点）
	private void OnMonsterClick(GameObject go)
	{
		// The mode is set on the battle scene's existing instance before the scene change, so
		// BattleScene.instance must already be set.
		BattleScene.instance.CurrentMode = BattleScene.Mode.MONSTER;
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_BATTLE);
	}

	private void OnBossClick(GameObject go)
	{
		BattleScene.instance.CurrentMode = BattleScene.Mode.BOSS;
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_BATTLE);
	}

	// Opens the shop popup, made by InitShop unless it is still there; its close button destroys it.
	private void OnShopClick(GameObject go)
	{
		GameObject shopPopupPanel = GameObject.Find("UI Root/MainPanel/ShopPopupPanel");
		if(shopPopupPanel == null)
		{
			InitShop();
			shopPopupPanel = GameObject.Find("UI Root/MainPanel/ShopPopupPanel");
		}
		// The panel is tweened open with no delay, and CurrentUI is set so Update's main branch
		// pauses while the shop is open.
		StartCoroutine(TweenManager.instance.OnTweenOpen(shopPopupPanel, 0.0f, true));
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_SHOP;
	}

	private void OnVipClick(GameObject go)
	{
		VIPPopup.Popup("UI Root/MainPanel", SceneManager.UI.UI_MAIN_TYPE_VIP);
	}

	//弹出首充礼包
	private void OnFirstRechargeClick(GameObject go)
	{
		PopupPanel("FirstRechargePopupPanel", SceneManager.UI.UI_MAIN_TYPE_FIRST_RECHARGE);
		FirstRechargePopup.instance.Init();
	}

	//释放资源
	public void Release() 
	{
		// Clear(true) kills all running tweens, including those started by RightPetRun,
		// LeftRoleJump and LeftPetAttack or by any other script, and also resets DOTween's own
		// state.
		DOTween.Clear(true);

		IsSoundOpen(false);

		// Animation objects are hidden before their fields are dropped, so they stay inactive
		// until a later Init finds and reactivates them.
		if (coinAnimationGo != null) 
		{
			coinAnimationGo.SetActive(false);
			coinAnimationGo = null;
		}
		
		if (monsterBtAnimationGo != null) 
		{
			monsterBtAnimationGo.SetActive(false);
			monsterBtAnimationGo = null;
		}
		
		if (bossBtAnimationGo != null) 
		{
			bossBtAnimationGo.SetActive(false);
			bossBtAnimationGo = null;
		}
		
		if (foodBtAnimationGo != null) 
		{
			foodBtAnimationGo.SetActive(false);
			foodBtAnimationGo = null;
		}

		if (recruitBtAnimationGo != null) 
		{
			recruitBtAnimationGo.SetActive(false);
			recruitBtAnimationGo = null;
		}

		// Skills and pets are destroyed while skillGo, leftRoleGo and rightRoleGo still point at
		// their containers, because these calls read those fields.
		ReleaseSkill();
		ReleaseRole();

        // Dropping the widget references makes the null checks in Init look the widgets up again
        // next time.
        nameLabel = null;
        coinLabel = null;
        diamondLabel = null;
        levelNameLabel = null;
        perSecondsCoinBgSprite = null;
        perSecondsCoinLabel = null;
        perSecondsExpBgSprite = null;
        perSecondsExpLabel = null;
        perSecondsRewardBgSprite = null;
        perSecondsRewardLabel = null;
        monsterTimerSlider = null;
        monsterTimerLabel = null;
        bossTimerSlider = null;
        bossTimerLabel = null;
        powerSlider = null;
        mapSlider = null;
        mapScrollView = null;
        monsterCountBgSprite = null;
        monsterCountLabel = null;
        immediatRewardLabel = null;
        monsterBtSprite = null;
        bossBtSprite = null;
        foodBtSprite = null;

        immediatRewardBtSprite = null;
        hiddenMapBtSprite = null;
        vipSprite = null;
        faceSprite = null;
        allHPLabel = null;
        tipLabel = null;

        leftRoleGo = null;
        rightRoleGo = null;
        skillGo = null;
        bgGo1 = null;
        bgTexture = null;

        guide1001 = null;
        guide1005 = null;
        guide1006 = null;
        guide1007 = null;
        guide1008 = null;
        guide1011 = null;
        guide1015 = null;
        guide1017 = null;
        guide1018 = null;
        guide1020 = null;
        guide1024 = null;
        guide1032 = null;
        guide1034 = null;
        guide1040 = null;
        guide1045 = null;
        guide1072 = null;
        guide1075 = null;
        // UnloadUnusedAssets starts unloading assets that nothing refers to any more, and
        // GC.Collect then forces a full managed collection.
        Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	//设置背景图片
	public void SetBg(int nIndex) 
	{
        // Backgrounds cycle through three names by map index: index 4 gives 4 % 3 = 1, the second
        // name, while indices 0, 3 and 6 share the first. The texture is loaded from Resources
        // under MainScene/Bg.
        string[] strName = { "街道", "森林", "山洞" };
        int id = nIndex % 3;
		if(bgGo1 != null) 
		{
			bgGo1.GetComponent<UITexture>().mainTexture = Resources.Load("MainScene/Bg/" + strName[id]) as Texture;
		}
	}

    //设置隐藏地图背景
    public void SetHiddenMapBg(int nHiddenMapType) 
    {
        if (bgGo1 != null) 
        {
            // Only types 1 and 2 have a background; any other value leaves the current texture in
            // place.
            switch (nHiddenMapType) 
            {
                case 1:
                    bgGo1.GetComponent<UITexture>().mainTexture = Resources.Load("MainScene/Bg/试炼洞穴") as Texture;
                    break;
                case 2:
                    bgGo1.GetComponent<UITexture>().mainTexture = Resources.Load("MainScene/Bg/钻石山谷") as Texture;
                    break;
            }
        }
    }

	//初始化出战宠物
	public void InitRole() 
	{
		// Only the player's side is spawned here. The right side is filled over time by
		// UpdateBattle.
		InitLeftRole();
	}

	//释放宠物列表
	public void ReleaseRole() 
	{
		ReleaseLeftRole();
		ReleaseRightRole();
	}

	//释放技能容器
	public void ReleaseSkill() 
	{
		// Destroy takes effect at the end of the frame, so the children stay in place and the
		// count taken before the loop reaches all of them. UseSkill sets the wrap mode back to
		// Loop when it makes the next skill sprite.
		int nCount = skillGo.transform.childCount;
		for(int i = 0; i < nCount; i ++) 
		{
			GameObject go = skillGo.transform.GetChild(i).gameObject;
            go.GetComponent<tk2dSpriteAnimator>().CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
			Destroy(go);
		}
	}

	//初始化计时器
	public void InitTimer() 
	{
        // Called from Init after InitRole. A speed of 1 leaves game time unscaled.
        fTime = 2f;
        fTimeSpeed = 1;
        fTimer = 1.5f;
    }

	//加载出战宠物图像
	private void InitLeftRole() 
	{
		// The hero at MyHeroInfoManager entry 0 decides both the avatar sprite and the button's
		// normal sprite, so the button returns to the same face after a press.
		StringBuilder strAnimName = new StringBuilder();
		if(faceSprite != null) 
		{
			faceSprite.GetComponent<UISprite>().spriteName = MyHeroInfoManager.getInstance().GetInfo(0).Sex.Equals("男") ? "img_hero_boy" : "img_hero_girl";
			faceSprite.GetComponent<UIButton>().normalSprite = MyHeroInfoManager.getInstance().GetInfo(0).Sex.Equals("男") ? "img_hero_boy" : "img_hero_girl";
		}

        // LeftPetManager is reset before pets are added. Pets are taken in MyPetInfoManager order,
        // only those with IsBattle set, and the rest are skipped once five are placed.
        LeftPetManager.getInstance().Init();
        int nCount = MyPetInfoManager.getInstance().GetInfoCount();
		int nTotalCount = 0;
		int pos = 0;
		for(int i = 0; i < nCount; i ++) 
		{
			MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo(i);
			if(myPetInfo != null) 
			{
				if(myPetInfo.IsBattle && nTotalCount < 5) 
				{
					int nNumber = myPetInfo.Number;

					// The clip name is the last three digits of 1000 + number: number 7 gives
					// "1007" and clip "007", and number 42 gives clip "042".
					int nAnimationName = 1000 + nNumber;
					strAnimName = new StringBuilder(nAnimationName.ToString().Substring(1, 3));

                    GameObject roleGo = Instantiate(Resources.Load("Prefabs/Role/Pet/" + GameInfoManager.getInstance().GetNewPetPrefabName(nNumber)), Vector3.zero, Quaternion.identity) as GameObject;
                    tk2dSpriteAnimator roleSpriteAnimator = roleGo.GetComponent<tk2dSpriteAnimator>();
                    roleSpriteAnimator.Play(strAnimName.ToString());

                    // regionH is the height of the current frame's sprite region. Each pet is
                    // placed at local y = 100 + that height.
                    float fHeight = roleSpriteAnimator.Sprite.CurrentSprite.regionH;

                    roleGo.transform.parent = leftRoleGo.transform;
                    roleGo.transform.localScale = new Vector3(25, 25, 25);
                    // Pets line up leftward 50 units apart in local space: pos 0 at x -50 and pos
                    // 4 at x -250.
                    roleGo.transform.localPosition = new Vector3(-50 - 50 * pos, 100 + fHeight, 0);
                    // Both effect children are added to every left pet. UpdateAnimation later
                    // finds them by the names these helpers give them and shows one of the two.
                    AddExpAnimation(roleGo);
                    AddDiamondAnimation(roleGo);
                    AddShade(roleGo);
                    // pos and nTotalCount rise together, so either one counts the pets added so
                    // far.
                    Pet pet = new Pet(roleGo, myPetInfo);
                    LeftPetManager.getInstance().AddPet(pet);
                    pos++;
					nTotalCount ++;
				}
			}
		}
	}

	//加载右侧宠物图像
	private void InitRightRole() 
	{
		StringBuilder strAnimName = new StringBuilder();
		RightPetManager.getInstance().Init();
		// Builds a fixed row from the five numbers in the switch. All of them sit at local x 500
		// with a negative x scale, and unlike CreateRightRole no shadow is added.
		for(int i = 0; i < 5; i ++) 
		{
			int nRealNumber = 0;
			switch(i) 
			{	
				case 0:
					nRealNumber = 42;
					break;
				case 1:
					nRealNumber = 52;
					break;
				case 2:
					nRealNumber = 53;
					break;
				case 3:
					nRealNumber = 55;
					break;
				case 4:
					nRealNumber = 172;
					break;
			}

			int nAnimationName = 1000 + nRealNumber;
			strAnimName = new StringBuilder(nAnimationName.ToString().Substring(1, 3));

            GameObject roleGo = Instantiate(Resources.Load("Prefabs/Role/Pet/" + GameInfoManager.getInstance().GetNewPetPrefabName(nRealNumber)), Vector3.zero, Quaternion.identity) as GameObject;
            tk2dSpriteAnimator roleSpriteAnimator = roleGo.GetComponent<tk2dSpriteAnimator>();
            roleSpriteAnimator.Play(strAnimName.ToString());
            float fHeight = roleSpriteAnimator.Sprite.CurrentSprite.regionH;

            roleGo.transform.parent = rightRoleGo.transform;
            roleGo.transform.localScale = new Vector3(-25, 25, 25);
            roleGo.transform.localPosition = new Vector3(500, 100 + fHeight, 0);
			// Each monster's info is looked up at its number minus one.
			PetInfo petInfo = PetInfoManager.getInstance().GetInfo(nRealNumber - 1);

			Pet pet = new Pet(roleGo, petInfo);
			RightPetManager.getInstance().AddPet(pet);
		}
	}

	//根据地图编号创建右侧ＢＯＳＳ
	private Pet CreateRightRole(int nIndex) 
	{
		// Every call uses the selected map's monster number, so one refill of several monsters
		// spawns the same kind.
		int nRealNumber = 0;
		nRealNumber = MapInfoManager.getInstance().GetMonsterNumber(SelectMapIndex);

		int nAnimationName = 1000 + nRealNumber;
		// Example: monster number 172 gives 1172 and clip "172".
		strRightAnimName = new StringBuilder(nAnimationName.ToString().Substring(1, 3));

        GameObject roleGo = Instantiate(Resources.Load("Prefabs/Role/Pet/" + GameInfoManager.getInstance().GetNewPetPrefabName(nRealNumber)), Vector3.zero, Quaternion.identity) as GameObject;
        tk2dSpriteAnimator roleSpriteAnimator = roleGo.GetComponent<tk2dSpriteAnimator>();
        roleSpriteAnimator.Play(strRightAnimName.ToString());
        float fHeight = roleSpriteAnimator.Sprite.CurrentSprite.regionH;

        // Parenting at once raises rightRoleGo's child count, which UpdateBattle and UpdateBattle2
        // read. The negative x scale mirrors the sprite.
        roleGo.transform.parent = rightRoleGo.transform;
        roleGo.transform.localScale = new Vector3(-25, 25, 25);
        roleGo.transform.localPosition = new Vector3(500, 100 + fHeight, 0);

        //添加阴影
        AddShade(roleGo);
        // The info is looked up at number minus one. The new Pet is returned so that UpdateBattle
        // can start RightPetRun on it.
        PetInfo petInfo = PetInfoManager.getInstance().GetInfo(nRealNumber - 1);
		Pet pet = new Pet(roleGo, petInfo);

		return pet;
	}

	//初始化地图列表
	private void InitMapList() 
	{
		// Items are added only while the grid holds fewer children than there are maps, so a
		// second call on a full grid adds nothing.
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo != null) 
        {
            int count = MapInfoManager.getInstance().GetInfoCount();
            for (int i = 0; i < count; i++) 
            {
                if (mapGirdGo != null && mapGirdGo.transform.childCount < count) 
                {
                    GameObject go = Instantiate(Resources.Load("Prefabs/MapItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
                    // Each item stores its zero-based index in IndexLabel, which OnMapClick reads
                    // back, and the 1-based number in IDLabel for display.
                    go.name = "MapItemContainer" + i;
                    go.transform.parent = mapGirdGo.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString();
                    go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = (i + 1).ToString();
                    UIEventListener.Get(go.transform.FindChild("MapSprite").gameObject).onClick = OnMapClick;

                    MapInfo mapInfo = MapInfoManager.getInstance().GetInfo(i);
                    if (mapInfo != null) 
                    {
                        go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = mapInfo.Name;
                        go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = mapInfo.HP.ToString();
                        // PicName is used for the map sprite, the button's normal sprite and the
                        // mask sprite, so all three show the same picture.
                        go.transform.FindChild("MapSprite").GetComponent<UISprite>().spriteName = mapInfo.PicName;
                        go.transform.FindChild("MapSprite").GetComponent<UIButton>().normalSprite = mapInfo.PicName;
                        go.transform.FindChild("MaskSprite").GetComponent<UISprite>().spriteName = mapInfo.PicName;
                    }

                    // UIGrid.AddChild and repositionNow lay the items out. UpdateMapInfo then
                    // marks items by child order, which matches map index because items are added
                    // in index order.
                    mapGirdGo.GetComponent<UIGrid>().AddChild(go.transform);
                }
            }
            mapGirdGo.GetComponent<UIGrid>().repositionNow = true;
            UpdateMapInfo();
        }
	}

	public void InitMapList2() 
	{
		// Feeds Syvenex_LoopScrollView one MapItemData per map that has info, skipping maps
		// without it. The scroll view calls OnMapItemInit for each item it shows. The level name
		// and per-second texts are set here for the selected map.
		List<Syvenex_LoopItemData> listData = new List<Syvenex_LoopItemData>();
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if(userInfo != null) 
		{
			int count = MapInfoManager.getInstance().GetInfoCount();
			MapInfo mapInfo;
			for(int i = 0; i < count; i ++) 
			{
				mapInfo = MapInfoManager.getInstance().GetInfo(i);
				if(mapInfo != null) 
				{
					Syvenex_LoopItemData itemData = new MapItemData(i, userInfo, mapInfo);
					listData.Add(itemData);
				}
			}
			mapScrollView.GetComponent<Syvenex_LoopScrollView>().Init(listData, OnMapItemInit);

			mapInfo = MapInfoManager.getInstance().GetInfo(SelectMapIndex);
			if(mapInfo != null) 
			{
				if(levelNameLabel != null) 
                {
                    // Needs a non-empty Name: the first character is bold and the rest is
                    // subscript.
                    levelNameLabel.text = "[b]" + mapInfo.Name.Substring(0, 1) + "[/b][sub]" + mapInfo.Name.Substring(1, mapInfo.Name.Length - 1) + "[/sub]";
                }

				if(perSecondsCoinLabel != null) 
				{
					perSecondsCoinLabel.text = "每秒金币：" + mapInfo.Coin;
				}

				if(perSecondsExpLabel != null) 
				{
					perSecondsExpLabel.text = "每秒经验：" + mapInfo.Exp;
				}
			}
		}
	}

	public void OnMapItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data) 
	{
		// Fills a recycled item from its data and reparents it under mapGirdGo. UpdateMapInfo2
		// then redraws the markers over the whole grid, reading each item's IndexLabel rather than
		// relying on child order, so each item shown costs one pass over all grid children.
		MapItemData itemData = data as MapItemData;

		MapItemContainer mapItemContainer = item.widget.GetComponent<MapItemContainer>();
		GameObject go = mapItemContainer.gameObject;
		MapInfo mapInfo = itemData.mapInfo;
		int nIndex = itemData.i;
		go.name = "MapItemContainer" + nIndex;

		go.transform.parent = mapGirdGo.transform;
		go.transform.localScale = new Vector3(1, 1, 1);
		go.transform.localPosition = new Vector3(0, 0, 0);
		go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = nIndex.ToString();
        go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = (nIndex + 1).ToString();

        go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = mapInfo.Name;
        go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = mapInfo.HP.ToString();
        go.transform.FindChild("MapSprite").GetComponent<UISprite>().spriteName = mapInfo.PicName;
        go.transform.FindChild("MapSprite").GetComponent<UIButton>().normalSprite = mapInfo.PicName;
        go.transform.FindChild("MaskSprite").GetComponent<UISprite>().spriteName = mapInfo.PicName;

        UpdateMapInfo2();
	}

	//初始化商店
	public void InitShop() 
	{
		// Named ShopPopupPanel so that OnShopClick can find it by path. It is parented to this
		// object with unit scale and zero local position.
		GameObject shopPopupPanel = Instantiate(Resources.Load("Prefabs/ShopPopupPanel"), Vector3.zero, Quaternion.identity) as GameObject;
		shopPopupPanel.name = "ShopPopupPanel";
		shopPopupPanel.transform.parent = transform;
		shopPopupPanel.transform.localScale = new Vector3(1, 1, 1);
		shopPopupPanel.transform.localPosition = new Vector3(0, 0, 0);
	}

	//释放出战宠物
	private void ReleaseLeftRole() 
	{
		// Destroy is deferred to the end of the frame, so indexing up to the count taken first
		// reaches every child. LeftPetManager is then cleared to match.
		int nCount = leftRoleGo.transform.childCount;
		for(int i = 0; i < nCount; i ++) 
		{
			GameObject go = leftRoleGo.transform.GetChild(i).gameObject;
			Destroy(go);
		}
		LeftPetManager.getInstance().Release();
	}

	//释放右侧宠物
	private void ReleaseRightRole() 
	{
		int nCount = rightRoleGo.transform.childCount;
		for(int i = 0; i < nCount; i ++) 
		{
			GameObject go = rightRoleGo.transform.GetChild(i).gameObject;
			Destroy(go);
		}
		RightPetManager.getInstance().Release();
	}

	//释放地图列表
	private void ReleaseMapList() 
	{
		// Children are removed from the UIGrid as well as destroyed, and the shared MapInfoManager
		// is released too.
		int nCount = mapGirdGo.transform.childCount;
		for(int i = 0; i < nCount; i ++) 
		{
			GameObject go = mapGirdGo.transform.GetChild(i).gameObject;
			mapGirdGo.GetComponent<UIGrid>().RemoveChild(go.transform);
			Destroy(go);
		}
		MapInfoManager.getInstance().Release();
	}

    private IEnumerator LeftRoleJump(Pet pet) 
	{
		// Rises 0.1 world units over 1 second. The return to DefPosition, also 1 second long,
		// starts at the 0.5 second mark while the rise is still running.
		float nOldX = pet.RoleGo.transform.position.x;
		float nOldY = pet.RoleGo.transform.position.y;
		float nOldZ = pet.RoleGo.transform.position.z;

		Vector3 targetPosition = new Vector3(nOldX, nOldY + 0.1f, nOldZ);
		float fMoveTime = 1;
		pet.RoleGo.transform.DOMove(new Vector3(targetPosition.x, targetPosition.y, targetPosition.z), fMoveTime);

		yield return new WaitForSeconds(0.5f);

		pet.RoleGo.transform.DOMove(new Vector3(pet.DefPosition.x, pet.DefPosition.y, pet.DefPosition.z), fMoveTime);
	}

	private IEnumerator LeftPetAttack() 
	{
		int nPetCount = LeftPetManager.getInstance().GetPetCount();
		for(int i = 0; i < nPetCount; i ++) 
		{
			GameObject roleGo = LeftPetManager.getInstance().GetPet(i).RoleGo;
			if(roleGo != null) 
			{
				// Each left pet jolts 0.2 units right and springs back over 0.5 seconds, with 10
				// vibrations and elasticity 1. All pets move at once and the coroutine ends after
				// one frame.
				roleGo.transform.DOPunchPosition(new Vector3(0.2f, 0, 0), 0.5f, 10, 1);
			}
		}
		yield return null;
	}

	private IEnumerator RightPetRun(Pet pet) 
	{
		// Returns at once for a missing pet or object, so UpdateBattle can start it without
		// checking.
		if(pet == null || pet.RoleGo == null)
		{
			yield break;
		}

        //移动到Left的位置
        float nOldX = pet.RoleGo.transform.position.x;
        float nOldY = pet.RoleGo.transform.position.y;
        float nOldZ = pet.RoleGo.transform.position.z;

        // The target is nPetOffX (0.77) left of the spawn point. It is reached at constant speed
        // over a random 2 to 5 seconds, so monsters spawned together spread apart.
        Vector3 targetPosition = new Vector3(nOldX - nPetOffX, nOldY, nOldZ);

        float fMoveTime = UnityEngine.Random.Range(2.0f, 5.0f);     //每个NPC移动的时间不同

        pet.RoleGo.transform.DOMove(new Vector3(targetPosition.x, targetPosition.y, targetPosition.z), fMoveTime).SetEase(Ease.Linear);

        // Each monster's coroutine keeps its own path, so monsters spawned together each hop back
        // along their own points after the wait.
        List<Vector3> path = new List<Vector3>();
        path.Add(new Vector3(targetPosition.x, targetPosition.y, targetPosition.z));
        // The back path hops right from the target. With fOffX 0.6 and fOffY 0.3, the points sit
        // at x +0, +0.6, +1.2, +1.8 and +2.4 from the target, raised by 0.3 at the second and
        // fourth.
        float fOffX = UnityEngine.Random.Range(0.5f, 1.0f);
        float fOffY = UnityEngine.Random.Range(0.1f, 0.5f);
        path.Add(new Vector3(targetPosition.x + fOffX, targetPosition.y + fOffY, targetPosition.z));
        path.Add(new Vector3(targetPosition.x + fOffX * 2, targetPosition.y, targetPosition.z));
        path.Add(new Vector3(targetPosition.x + fOffX * 3, targetPosition.y + fOffY, targetPosition.z));
        path.Add(new Vector3(targetPosition.x + fOffX * 4, targetPosition.y, targetPosition.z));

        // Waiting the same fMoveTime as the walk tween means the back path starts where the walk
        // ended.
        yield return new WaitForSeconds(fMoveTime);

        //跳动回来
        float fBackTime = UnityEngine.Random.Range(2.0f, 3.0f);
        // The 2 to 3 second path is cut short. After 1 second the object is put back at
        // DefPosition and destroyed, which lowers rightRoleGo's count so the next refill replaces
        // it.
        pet.RoleGo.transform.DOPath(path.ToArray(), fBackTime, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.InOutSine);
        yield return new WaitForSeconds(1.0f);

        //还原
        pet.RoleGo.transform.position = pet.DefPosition;

        Destroy(pet.RoleGo);
    }

    //技能容器中循环添加技能
    private IEnumerator UseSkill()
    {
        // Creates one skill sprite in skillGo, playing clip "26" in a loop. UpdateBattle2 starts
        // this only while skillGo is empty and removes the sprite when the leftmost monster is
        // back beyond the collision line.
        GameObject go = Instantiate(Resources.Load("Prefabs/Skill2AnimatedSprite"), Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = skillGo.transform;
        go.transform.localScale = new Vector3(15, 15, 0);
        go.transform.localPosition = new Vector3(20, 50, -1);
        go.GetComponent<tk2dSpriteAnimator>().Play("26");
        go.GetComponent<tk2dSpriteAnimator>().CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;

        yield return null;
    }

	//循环更新战斗动画效果
	private void UpdateBattle() 
	{
        //当右侧窗口单位数量少于5个时添加新单位，构成循环
		int nChildCount = rightRoleGo.transform.childCount;
		// Example: with 2 monsters still on screen, 3 are created and started this tick.
		if(nChildCount < 5) 
        {
			for(int i = 0; i < 5 - nChildCount; i ++) 
			{
				Pet pet = CreateRightRole(i);
				if(pet != null) {
					StartCoroutine(RightPetRun(pet));
				}
			}
		}
	}

    private void UpdateBattle2() 
	{
		// Finds the leftmost world x among the right monsters. fMinX stays 0 when rightRoleGo is
		// empty, or when the leftmost monster sits exactly at 0; the zero test below then skips
		// both branches, leaving bCollide and any skill sprite as they were.
		float fMinX = 0;
		int nChildCount = rightRoleGo.transform.childCount;
		for(int i = 0; i < nChildCount; i ++) 
		{
			GameObject go = rightRoleGo.transform.GetChild(i).gameObject;
			if(i == 0) 
			{
				fMinX = go.transform.position.x;
			}
			else 
			{
				if(go.transform.position.x < fMinX) 
				{
					fMinX = go.transform.position.x;
				}
			}
		}

		if(!fMinX.Equals(0)) 
		{
			// The collision line is 0.8 - 0.77 = 0.03 world units. A monster at x 0.02 starts the
			// skill; one at 0.05 removes it.
			if(fMinX <= 0.8f - nPetOffX) 
			{
				bCollide = true;

				if(skillGo.transform.childCount < 1) 
				{
					StartCoroutine(UseSkill());
				}
			}
			else 
			{
				bCollide = false;

				if(skillGo.transform.childCount > 0) 
				{
					GameObject go = skillGo.transform.GetChild(0).gameObject; 
					if(go != null) 
					{
						// The wrap mode is switched to Once before Destroy, as in ReleaseSkill.
						// Only the first child is removed per frame.
						go.GetComponent<tk2dSpriteAnimator>().CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
						Destroy(go);
					}
				}
			}
		}
	}

	//更新背景动画效果
	private void UpdateBg() 
	{
		// Scrolls 0.002 of the texture width per frame, not scaled by time, so one full loop takes
		// 500 frames, about 8 seconds at 60 fps. x wraps back to 0 when it reaches 1.
		float fMove = 0.002f;
		bgRect.x += fMove;
		if(bgRect.x >= 1f) 
		{
			bgRect.x = 0;
		}
		if(bgTexture != null) 
		{
			bgTexture.uvRect = bgRect;
		}
	}
    
	//更新主窗口用户信息
	public void UpdateUserInfo() 
	{
        // Runs every frame from Update and holds the rules for which buttons, timers and
        // hidden-map widgets show. Nothing here runs when user info is missing.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo != null) 
        {
            //引导前体力限制1万
            if (userInfo.GuideID >= 2 && userInfo.Power <= 0)
            {
                // Example: power -50 becomes 9950 in one frame. This applies only when GuideID is
                // 2 or more; with GuideID below 2, power at or below zero reaches the out-of-power
                // branch below.
                userInfo.Power += 10000;
            }

            //Vip按钮是否可点击
            if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0) 
            {
                if (vipSprite != null) 
                {
                    vipSprite.GetComponent<UIButton>().isEnabled = true;
                }
            }
            else 
            {
                if (vipSprite != null) 
                {
                    vipSprite.GetComponent<UIButton>().isEnabled = false;
                }
            }

            if (nameLabel != null) 
            {
                nameLabel.text = userInfo.UserName;
            }

            if (coinLabel != null) 
            {
                coinLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Coin);
            }

            if (diamondLabel != null) 
            {
                diamondLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Diamond);
            }

            if (allHPLabel != null) 
            {
                allHPLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.AllHP);
            }

            //红点提示
            if (redPointSprite != null) 
            {
                redPointSprite.SetActive(GameInfoManager.getInstance().GetInfo().IsGetNewMsg);
            }

            //宠物挑战计时器
            MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(SelectMapIndex);
            if (myMapInfo != null) 
            {
                int nTime = GameInfoManager.getInstance().GetInfo().MonsterUpdateTime;
                if (userInfo.VipID > 0 && userInfo.VipLeftDay > 0) 
                {
                    // An active VIP uses a fixed limit of 1800 instead of MonsterUpdateTime.
                    nTime = 1800;
                }

                if (monsterTimerSlider != null) 
                {
                    if (myMapInfo.MonsterTimer > nTime) 
                    {
                        // The stored timer is clamped to the limit, so it never shows above full:
                        // 2000 with a limit of 1800 becomes 1800 and the slider reads 1.
                        myMapInfo.MonsterTimer = nTime;
                    }
                    monsterTimerSlider.value = (float)myMapInfo.MonsterTimer / (float)(nTime);
                    if (monsterTimerLabel != null) 
                    {
                        monsterTimerLabel.text = myMapInfo.MonsterTimer + "/" + nTime;
                    }
                }

                //高手挑战计时器
                MapInfo mapInfo = MapInfoManager.getInstance().GetInfo(SelectMapIndex);
                if (mapInfo != null) 
                {
                    int nTime1 = mapInfo.BossTime;	//1小时
                    if (bossTimerSlider != null) 
                    {
                        // The boss timer shows only for maps not yet passed. With MapID 3, indices
                        // 3 and up show the timer, while 0 to 2 show the passed label with the
                        // button off. A MapID below 1 shows the timer on every map.
                        if (userInfo.MapID < 1 || SelectMapIndex > userInfo.MapID - 1)	//当前通关记录地图比所选地图小
                        {
                            if (myMapInfo.BossTimer > nTime1) 
                            {
                                myMapInfo.BossTimer = nTime1;
                            }
                            bossTimerSlider.value = (float)myMapInfo.BossTimer / (float)(nTime1);
                            if (bossTimerLabel != null) 
                            {
                                bossTimerLabel.text = myMapInfo.BossTimer + "/" + nTime1;
                            }

                            if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap) 
                            {
                                if (bossBtSprite != null) 
                                {
                                    bossBtSprite.GetComponent<UIButton>().isEnabled = false;
                                }

                                if (bossBtAnimationGo != null) 
                                {
                                    bossBtAnimationGo.SetActive(false);
                                }
                            }
                            else 
                            {
                                // The boss button is enabled only when the clamped timer fills the
                                // slider exactly to 1, meaning BossTimer has reached BossTime.
                                // Inside a hidden map it stays off whatever the timer says.
                                if (bossTimerSlider.value.Equals(1f)) 
                                {
                                    if (bossBtSprite != null) 
                                    {
                                        bossBtSprite.GetComponent<UIButton>().isEnabled = true;
                                    }

                                    if (bossBtAnimationGo != null) 
                                    {
                                        bossBtAnimationGo.SetActive(true);
                                    }
                                }
                                else 
                                {
                                    if (bossBtSprite != null) 
                                    {
                                        bossBtSprite.GetComponent<UIButton>().isEnabled = false;
                                    }

                                    if (bossBtAnimationGo != null) 
                                    {
                                        bossBtAnimationGo.SetActive(false);
                                    }
                                }
                            }
                        }
                        else 
                        {
                            bossTimerSlider.value = 0;

                            if (bossTimerLabel != null) 
                            {
                                bossTimerLabel.text = "已通关";
                            }
                            if (bossBtSprite != null) 
                            {
                                bossBtSprite.GetComponent<UIButton>().isEnabled = false;
                            }

                            if (bossBtAnimationGo != null) 
                            {
                                bossBtAnimationGo.SetActive(false);
                            }
                        }
                    }
                }

                //地图挑战次数
                if (monsterCountLabel != null) 
                {
                    // Shows the selected map's remaining monster count over the user's MonsterMax.
                    monsterCountLabel.text = myMapInfo.MonsterCount + "/" + userInfo.MonsterMax;
                }

                //处理挑战按钮显示
                if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap) 
                {
                    if (monsterBtSprite != null) 
                    {
                        monsterBtSprite.GetComponent<UIButton>().isEnabled = false;
                    }

                    if (monsterBtAnimationGo != null) 
                    {
                        monsterBtAnimationGo.SetActive(false);
                    }
                }
                else 
                {
                    // Outside a hidden map, the monster button follows MonsterCount: any count
                    // above 0 enables it and 0 disables it.
                    if (myMapInfo.MonsterCount > 0) 
                    {
                        if (monsterBtSprite != null) 
                        {
                            monsterBtSprite.GetComponent<UIButton>().isEnabled = true;
                        }

                        if (monsterBtAnimationGo != null) 
                        {
                            monsterBtAnimationGo.SetActive(true);
                        }
                    }
                    else 
                    {
                        if (monsterBtSprite != null) 
                        {
                            monsterBtSprite.GetComponent<UIButton>().isEnabled = false;
                        }

                        if (monsterBtAnimationGo != null) 
                        {
                            monsterBtAnimationGo.SetActive(false);
                        }
                    }
                }
            }
            else 
            {
                StopUpdate();
            }

            //即时奖励倒计时
            if (immediatRewardLabel != null && userInfo.RewardTimer != null) 
            {
                // Each field is parsed from a fresh Split. Fields 2 and 3 must be text that
                // bool.Parse accepts, such as True or False.
                int nRewardID = int.Parse(userInfo.RewardTimer.Split('|')[0]);								//奖励编号
                RewardLeftTime = int.Parse(userInfo.RewardTimer.Split('|')[1]);								//奖励时间
                bool bGetFirstTime = bool.Parse(userInfo.RewardTimer.Split('|')[2]);						//是否是第1次可领奖
                bool bGetOK = bool.Parse(userInfo.RewardTimer.Split('|')[3]);							//奖励是否已领取

                // A claimed reward hides the button and its countdown until RewardTimer is
                // rewritten with a false claim flag.
                if (bGetOK)
                {
                    immediatRewardBtSprite.SetActive(false);
                    immediatRewardLabel.gameObject.SetActive(false);
                }
                else
                {
                    immediatRewardBtSprite.SetActive(true);
                    immediatRewardLabel.gameObject.SetActive(true);

                    //显示对应图片
                    immediatRewardBtSprite.transform.Find("TaskIDLabel").GetComponent<UILabel>().text = nRewardID.ToString();

                    ActivityInfo activityInfo = ActivityInfoManager.getInstance().GetInfoByID(nRewardID);
                    // The icon comes from the activity's first reward. Pet rewards also switch the
                    // sprite to the pet atlas and are sized 100 wide; other rewards are sized 60
                    // wide.
                    strRewardResName = new StringBuilder(GameInfoManager.getInstance().GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1));
                    if (activityInfo.RewardType1.Equals("宠物")) 
                    {
                        immediatRewardBtSprite.GetComponent<UISprite>().atlas = GameInfoManager.getInstance().GetPetAtlas();
                    }
                    immediatRewardBtSprite.GetComponent<UISprite>().spriteName = strRewardResName.ToString();
                    immediatRewardBtSprite.GetComponent<UIButton>().normalSprite = strRewardResName.ToString();

                    //调整大小
                    if (activityInfo.RewardType1.Equals("宠物"))
                        GameInfoManager.getInstance().SetUiWidgetSize(immediatRewardBtSprite.GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 100);
                    else
                        GameInfoManager.getInstance().SetUiWidgetSize(immediatRewardBtSprite.GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 60);

                    immediatRewardLabel.text = ParseTime(RewardLeftTime);
                    // While seconds remain, the label shows ParseTime of them (125 shows as 02:05)
                    // and the button is off. At 0 the button is enabled and the label is cleared.
                    if (RewardLeftTime > 0)
                    {
                        immediatRewardBtSprite.GetComponent<UIButton>().isEnabled = false;
                    }
                    else
                    {
                        immediatRewardBtSprite.GetComponent<UIButton>().isEnabled = true;
                        immediatRewardLabel.text = string.Empty;
                    }
                }
            }

            //处理每秒获取金币与每秒挑战奖励的显示
            if (userInfo.HiddenMapType == 0)	//没有秘境存在
            {
                // There are three hidden-map states. Type 0 shows the normal map widgets. A
                // positive type not yet entered, with time and timer left, offers the hidden-map
                // button. An entered hidden map swaps the coin and exp texts for the reward text.
                // A positive type matching neither case leaves every widget as an earlier frame
                // set it.
                hiddenMapBtSprite.gameObject.SetActive(false);

                bossTimerSlider.gameObject.SetActive(true);
                bossBtSprite.gameObject.SetActive(true);
                bossTimerLabel.gameObject.SetActive(true);

                monsterTimerSlider.gameObject.SetActive(true);
                monsterBtSprite.gameObject.SetActive(true);
                monsterTimerLabel.gameObject.SetActive(true);

                monsterCountBgSprite.gameObject.SetActive(true);
                monsterCountLabel.gameObject.SetActive(true);

                perSecondsCoinBgSprite.gameObject.SetActive(true);
                perSecondsCoinLabel.gameObject.SetActive(true);
                perSecondsExpBgSprite.gameObject.SetActive(true);
                perSecondsExpLabel.gameObject.SetActive(true);
                perSecondsRewardBgSprite.gameObject.SetActive(false);
                perSecondsRewardLabel.gameObject.SetActive(false);
            }
            else if (userInfo.HiddenMapType > 0)//有秘境
            {
                if (!userInfo.IsEnterHiddenMap && userInfo.HiddenMapLeftTime > 0 && userInfo.HiddenMapTimer > 0)	//秘境被激活
                {
                    hiddenMapBtSprite.gameObject.SetActive(true);
                    hiddenMapBtSprite.GetComponent<UIButton>().isEnabled = true;
                    hiddenMapBtSprite.transform.FindChild("HiddenMapFgSprite").gameObject.SetActive(true);
                    switch (userInfo.HiddenMapType)
                    {
                        case 1:
                            hiddenMapBtSprite.transform.FindChild("HiddenMapSprite").GetComponent<UISprite>().spriteName = "试炼洞穴_隐藏地图";
                            break;
                        case 2:
                            hiddenMapBtSprite.transform.FindChild("HiddenMapSprite").GetComponent<UISprite>().spriteName = "钻石山谷_隐藏地图";
                            break;
                    }
                    // The absolute value is shown, so a negative timer displays as a positive
                    // duration.
                    hiddenMapBtSprite.transform.FindChild("TimerLabel").GetComponent<UILabel>().text = ParseTime(Mathf.Abs(userInfo.HiddenMapTimer));	//秒表，第1次后需要点击进入

                    bossTimerSlider.gameObject.SetActive(true);
                    bossBtSprite.gameObject.SetActive(true);
                    bossTimerLabel.gameObject.SetActive(true);

                    monsterTimerSlider.gameObject.SetActive(true);
                    monsterBtSprite.gameObject.SetActive(true);
                    monsterTimerLabel.gameObject.SetActive(true);

                    monsterCountBgSprite.gameObject.SetActive(true);
                    monsterCountLabel.gameObject.SetActive(true);

                    perSecondsCoinBgSprite.gameObject.SetActive(true);
                    perSecondsCoinLabel.gameObject.SetActive(true);
                    perSecondsExpBgSprite.gameObject.SetActive(true);
                    perSecondsExpLabel.gameObject.SetActive(true);
                    perSecondsRewardBgSprite.gameObject.SetActive(false);
                    perSecondsRewardLabel.gameObject.SetActive(false);
                }
                else if (userInfo.IsEnterHiddenMap) 	//已进入隐藏地图
                {
                    hiddenMapBtSprite.gameObject.SetActive(true);
                    hiddenMapBtSprite.GetComponent<UIButton>().isEnabled = false;
                    hiddenMapBtSprite.transform.FindChild("HiddenMapFgSprite").gameObject.SetActive(false);

                    switch (userInfo.HiddenMapType)
                    {
                        case 1:
                            perSecondsRewardBgSprite.spriteName = "bg_main_scene_orange";
                            hiddenMapBtSprite.transform.FindChild("HiddenMapSprite").GetComponent<UISprite>().spriteName = "试炼洞穴_隐藏地图";
                            levelNameLabel.text = "[b]试[/b][sub]炼洞穴[/sub]";
                            // The trial reward text is five times the Exp of the map whose index
                            // is the last owned map record. With 4 records, map index 3 with Exp
                            // 20 shows 100.
                            MapInfo mapInfo1 = MapInfoManager.getInstance().GetInfo(MyMapInfoManager.getInstance().GetInfoCount() - 1);
                            perSecondsRewardLabel.text = "每秒经验：" + mapInfo1.Exp * 5;
                            break;
                        case 2:
                            perSecondsRewardBgSprite.spriteName = "bg_main_scene_blue";
                            hiddenMapBtSprite.transform.FindChild("HiddenMapSprite").GetComponent<UISprite>().spriteName = "钻石山谷_隐藏地图";
                            levelNameLabel.text = "[b]钻[/b][sub]石山谷[/sub]";
                            perSecondsRewardLabel.text = "每10秒钻石：1";
                            break;
                    }
                    hiddenMapBtSprite.transform.FindChild("TimerLabel").GetComponent<UILabel>().text = ParseTime(Mathf.Abs(userInfo.HiddenMapTimer));	//秒表，第1次后需要点击进入

                    bossTimerSlider.gameObject.SetActive(false);
                    bossBtSprite.gameObject.SetActive(false);
                    bossTimerLabel.gameObject.SetActive(false);

                    monsterTimerSlider.gameObject.SetActive(false);
                    monsterBtSprite.gameObject.SetActive(false);
                    monsterTimerLabel.gameObject.SetActive(false);

                    monsterCountBgSprite.gameObject.SetActive(false);
                    monsterCountLabel.gameObject.SetActive(false);

                    perSecondsCoinBgSprite.gameObject.SetActive(false);
                    perSecondsCoinLabel.gameObject.SetActive(false);
                    perSecondsExpBgSprite.gameObject.SetActive(false);
                    perSecondsExpLabel.gameObject.SetActive(false);
                    perSecondsRewardBgSprite.gameObject.SetActive(true);
                    perSecondsRewardLabel.gameObject.SetActive(true);

                    //秘境不会断在某一点的问题
                    GameObject go1 = mapGirdGo.transform.GetChild(SelectMapIndex).gameObject;
                    // go1 is the grid child at SelectMapIndex, so that index must lie within the
                    // grid. Its flag marker is hidden while inside the hidden map.
                    if (go1 != null)
                    {
                        UISprite sprite = go1.transform.FindChild("RiskSprite").GetComponent<UISprite>();
                        sprite.gameObject.SetActive(false);
                    }
                }
            }

            //体力滑动条
            if (powerSlider != null) 
            {
                // Example: power 5000 with PowerMax 20000 gives 0.25. The thumb's x is clamped to
                // ±150 and its y is set to 5 every frame.
                powerSlider.value = userInfo.Power * 1.0f / GameInfoManager.getInstance().GetInfo().PowerMax;
                powerSlider.thumb.localPosition = new Vector3(Mathf.Clamp(powerSlider.thumb.localPosition.x, -150, 150), 5, 0);
            }

            //体力还能挂1次机弹出提示，并且提示可以改为恢复体力
            if (userInfo.Power <= 0) 
            {
                // At zero power, the warning shows only when IsWarn2 is set and TipManager holds
                // at most 3 tips. Fighting stops, which halts spawning in Update, and the food
                // button animates.
                if (userInfo.IsWarn2)
                {
                    if (TipManager.getInstance().GetTipCount() <= 3 && tipLabel != null) 
                    {
                        tipLabel.text = "体力不足，无法继续挂机战斗了哦";
                        tipLabel.gameObject.SetActive(true);
                    }
                }
                else 
                {
                    if (tipLabel != null) 
                    {
                        tipLabel.gameObject.SetActive(false);
                    }
                }

                StopUpdate();
                IsFighting = false;

                if (coinAnimationGo != null) 
                {
                    coinAnimationGo.SetActive(false);
                }

                if (foodBtAnimationGo != null) 
                {
                    foodBtAnimationGo.SetActive(true);
                }
            }
            else if (userInfo.Power > 0 && userInfo.Power <= 10800) 
            {
                // Low band, power 1 to 10800 inclusive, so 10800 is still low and 10801 is not.
                // The IsWarn1 tip may show, fighting continues and the food button animates.
                if (userInfo.IsWarn1) 
                {
                    if (TipManager.getInstance().GetTipCount() <= 3 && tipLabel != null) 
                    {
                        tipLabel.text = "体力快用完了哦，赶紧补充下吧";
                        tipLabel.gameObject.SetActive(true);
                    }
                }
                else 
                {
                    if (tipLabel != null) 
                    {
                        tipLabel.gameObject.SetActive(false);
                    }
                }
                IsFighting = true;

                if (coinAnimationGo != null) 
                {
                    // Inside a hidden map the coin animation is off whatever the power.
                    if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap) 
                    {
                        coinAnimationGo.SetActive(false);
                    }
                    else 
                    {
                        coinAnimationGo.SetActive(true);
                    }
                }

                if (foodBtAnimationGo != null) 
                {
                    foodBtAnimationGo.SetActive(true);
                }
            }
            else 
            {
                // Above 10800 the tip hides and the food animation stops.
                if (tipLabel != null) 
                {
                    tipLabel.gameObject.SetActive(false);
                }
                IsFighting = true;
                
                if (coinAnimationGo != null) 
                {
                    if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap) 
                    {
                        coinAnimationGo.SetActive(false);
                    }
                    else 
                    {
                        coinAnimationGo.SetActive(true);
                    }
                }

                if (foodBtAnimationGo != null) 
                {
                    foodBtAnimationGo.SetActive(false);
                }
            }
        }
    }

	//解析时间
	public string ParseTime(int nLeftTime) 
	{
		// Example: 3725 gives 5 seconds, leaving 62 minutes, which is 2 minutes and 1 hour, so the
		// result is 01:02:05. 125 gives 02:05 and 45 gives 00:45. Hours of 100 or more print in
		// full: 360000 gives 100:00:00.
		int nHour = 0;
		int nMin = 0;
		int nSec = 0;
		string strHour = string.Empty;
		string strMin = string.Empty;
		string strSec = string.Empty;
		string strResult = string.Empty;

		if(nLeftTime >= 60) 
		{
			nSec = nLeftTime % 60;
			nLeftTime /= 60;
			if(nLeftTime >= 60) 
			{
				nMin = nLeftTime % 60;
				nHour = nLeftTime / 60;
			}
			else 
			{
				nMin = nLeftTime;
			}
		}
		else 
		{
			nSec = nLeftTime;
		}
		
		if(nHour < 10) 
		{
			strHour = "0" + nHour;
		}
		else 
		{
			strHour = nHour.ToString();
		}
		
		if(nMin < 10) 
		{
			strMin = "0" + nMin;
		}
		else 
		{
			strMin = nMin.ToString();
		}
		
		if(nSec < 10) 
		{
			strSec = "0" + nSec;
		}
		else 
		{
			strSec = nSec.ToString();
		}
		
		strResult = strHour + ":" + strMin + ":" + strSec;
		
		// The hour part is dropped only when it is zero, so the result is mm:ss below one hour and
		// hh:mm:ss from one hour up.
		if(strHour == "00") 
		{
			strResult = strMin + ":" + strSec;
		}

		return strResult;
	}

	//停止挑战
	public void StopUpdate() 
	{
		// Turns off both challenge buttons and their animations, but leaves IsFighting and the
		// spawn timer alone. UpdateUserInfo turns them back on in a later frame when its
		// conditions allow.
		if(monsterBtSprite != null) 
		{
			monsterBtSprite.GetComponent<UIButton>().isEnabled = false;
		}

		if(bossBtSprite != null) 
		{
			bossBtSprite.GetComponent<UIButton>().isEnabled = false;
		}

		if(monsterBtAnimationGo != null) 
		{
			monsterBtAnimationGo.SetActive(false);
		}

		if(bossBtAnimationGo != null) 
		{
			bossBtAnimationGo.SetActive(false);
		}
	}

	//更新地图显示
	public void UpdateMapInfo() 
	{
		// Marks each grid child, taking child order as map index. All three markers are hidden
		// first. The frontier map (index == MapID) then gets the new marker unless its record is
		// already opened, maps past MapID are masked and disabled, and the selected map gets the
		// flag, overriding the rest. Example: MapID 2 and SelectedMapID 2 leave child 0 plain,
		// flag child 1, mark child 2 new and mask 3 onward.
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		int nChildCount = mapGirdGo.transform.childCount;
		for(int i = 0; i < nChildCount; i ++) 
		{
			GameObject go = mapGirdGo.transform.GetChild(i).gameObject;
			if(go != null) 
			{
				UISprite riskSprite = go.transform.FindChild("RiskSprite").GetComponent<UISprite>();
				UISprite newSprite = go.transform.FindChild("NewSprite").GetComponent<UISprite>();
				UISprite maskSprite = go.transform.FindChild("MaskSprite").GetComponent<UISprite>();
				newSprite.gameObject.SetActive(false);
				riskSprite.gameObject.SetActive(false);
				maskSprite.gameObject.SetActive(false);

				// A map below MapID gets no marker, and its button keeps whatever enabled state it
				// had.
				if(i == userInfo.MapID) //比前进地图小一个图：显示前进问号，表示当前地图可以挑战
				{
					MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(i);
					if(myMapInfo == null || !myMapInfo.IsNewMapOpen) 
					{
						newSprite.gameObject.SetActive(true);
						riskSprite.gameObject.SetActive(false);
						maskSprite.gameObject.SetActive(false);
						go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = true;
					}
                }
				else if(i > userInfo.MapID) //超过的地图：半透明，不能进
				{
                    newSprite.gameObject.SetActive(false);
					riskSprite.gameObject.SetActive(false);
					maskSprite.gameObject.SetActive(true);
					go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = false;
				}

				if(userInfo.SelectedMapID > 0 && i == userInfo.SelectedMapID - 1) //当前所选：显示选中小旗子
				{
                    newSprite.gameObject.SetActive(false);
					riskSprite.gameObject.SetActive(true);
					maskSprite.gameObject.SetActive(false);
					go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = true;
				}
			}
		}

		MapInfo mapInfo = MapInfoManager.getInstance().GetInfo(SelectMapIndex);
		if(mapInfo != null) 
		{
			if(levelNameLabel != null) 
			{
                // Needs a non-empty Name. A five-character name gives one bold character followed
                // by four in subscript.
                levelNameLabel.text = "[b]" + mapInfo.Name.Substring(0, 1) + "[/b][sub]" + mapInfo.Name.Substring(1, mapInfo.Name.Length - 1) + "[/sub]";
            }

			if(perSecondsCoinLabel != null) 
			{
				perSecondsCoinLabel.text = "每秒金币：" + mapInfo.Coin;
			}
			
			if(perSecondsExpLabel != null) 
			{
				perSecondsExpLabel.text = "每秒经验：" + mapInfo.Exp;
			}
		}

		UpdateMapSlider();
	}

    public void UpdateMapInfo2()
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        int nChildCount = mapGirdGo.transform.childCount;
        int nIndex = 0;
        for (int i = 0; i < nChildCount; i++)
        {
            GameObject go = mapGirdGo.transform.GetChild(i).gameObject;
            if (go != null)
            {
                // Same markers as UpdateMapInfo, but the map index comes from each item's
                // IndexLabel, so the grid's children may sit in any order.
                nIndex = int.Parse(go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text);
                UISprite riskSprite = go.transform.FindChild("RiskSprite").GetComponent<UISprite>();
                UISprite newSprite = go.transform.FindChild("NewSprite").GetComponent<UISprite>();
                UISprite maskSprite = go.transform.FindChild("MaskSprite").GetComponent<UISprite>();
                newSprite.gameObject.SetActive(false);
                riskSprite.gameObject.SetActive(false);
                maskSprite.gameObject.SetActive(false);

                if (nIndex == userInfo.MapID) //比前进地图小一个图：显示前进问号，表示当前地图可以挑战
                {
                    MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(nIndex);
                    if (myMapInfo == null || !myMapInfo.IsNewMapOpen)
                    {
                        newSprite.gameObject.SetActive(true);
                        riskSprite.gameObject.SetActive(false);
                        maskSprite.gameObject.SetActive(false);
                        go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = true;
                    }
                }
                else if (nIndex > userInfo.MapID) //超过的地图：半透明，不能进
                {
                    newSprite.gameObject.SetActive(false);
                    riskSprite.gameObject.SetActive(false);
                    maskSprite.gameObject.SetActive(true);
                    go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = false;
                }

                if (userInfo.SelectedMapID > 0 && nIndex == userInfo.SelectedMapID - 1) //当前所选：显示选中小旗子
                {
                    newSprite.gameObject.SetActive(false);
                    riskSprite.gameObject.SetActive(true);
                    maskSprite.gameObject.SetActive(false);
                    go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = true;
                }
            }	
        }

        MapInfo mapInfo = MapInfoManager.getInstance().GetInfo(SelectMapIndex);
        if (mapInfo != null)
        {
            if (levelNameLabel != null)
            {
                levelNameLabel.text = "[b]" + mapInfo.Name.Substring(0, 1) + "[/b][sub]" + mapInfo.Name.Substring(1, mapInfo.Name.Length - 1) + "[/sub]";
            }

            if (perSecondsCoinLabel != null)
            {
                perSecondsCoinLabel.text = "每秒金币：" + mapInfo.Coin;
            }

            if (perSecondsExpLabel != null)
            {
                perSecondsExpLabel.text = "每秒经验：" + mapInfo.Exp;
            }
        }

        UpdateMapSlider();
    }

	//切换地图
    public void SelectMap(int nIndex, bool bClick = false)
    {
        //加载背景到下一个动画
        GameInfoManager.getInstance().GetInfo().IsEnterMapAgain = true;
        
		// The background changes before the checks below, so a refused selection still switches to
		// that map's background.
		SetBg(nIndex);

		// Refusals show a tip and return without changing the selection, saving or moving the
		// slider: first when no pet is in battle, then when total power is below the map's HP.
		if(LeftPetManager.getInstance().GetPetCount() <= 0) 
		{
			TipManager.getInstance().AddTip(Resources.Load("Prefabs/TipLabel") as GameObject, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), "您未设置宠物出战");
			return;
		}

		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		MapInfo mapInfo = MapInfoManager.getInstance().GetInfo(nIndex);
		if(userInfo != null && mapInfo != null) 
		{
			if(userInfo.AllHP < mapInfo.HP) 
			{
				TipManager.getInstance().AddTip(Resources.Load("Prefabs/TipLabel") as GameObject, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), "您的总战力需要达到" + mapInfo.HP);
				return;
			}
		}

        SelectMapIndex = nIndex;
        // The choice is stored 1-based, so index 0 saves 1.
        userInfo.SelectedMapID = SelectMapIndex + 1;
		if(bClick) //手指点击地图
		{
			// A click always leaves the hidden map. The coin and exp widgets are shown here only
			// when HiddenMapLeftTime is 0; otherwise UpdateUserInfo sets them on the next frame.
			userInfo.IsEnterHiddenMap = false;

			if(!userInfo.IsEnterHiddenMap && userInfo.HiddenMapLeftTime == 0) 
			{
				perSecondsCoinBgSprite.gameObject.SetActive(true);
				perSecondsCoinLabel.gameObject.SetActive(true);
				perSecondsExpBgSprite.gameObject.SetActive(true);
				perSecondsExpLabel.gameObject.SetActive(true);
				perSecondsRewardBgSprite.gameObject.SetActive(false);
				perSecondsRewardLabel.gameObject.SetActive(false);
			}
		}
		// Saved on every accepted selection, clicked or not, so Init's own call also writes the
		// record.
		AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);

		int nChildCount = mapGirdGo.transform.childCount;
		for(int i = 0; i < nChildCount; i ++) 
		{
			GameObject go = mapGirdGo.transform.GetChild(i).gameObject;
			if(go != null) 
			{
				UISprite riskSprite = go.transform.FindChild("RiskSprite").GetComponent<UISprite>();
				UISprite newSprite = go.transform.FindChild("NewSprite").GetComponent<UISprite>();
				UISprite maskSprite = go.transform.FindChild("MaskSprite").GetComponent<UISprite>();
				newSprite.gameObject.SetActive(false);
				riskSprite.gameObject.SetActive(false);
				maskSprite.gameObject.SetActive(false);

				if(i == userInfo.MapID) //比前进地图小一个图：显示前进问号，表示当前地图可以挑战
				{
					MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(i);
					// The frontier map shows the new marker only when it is not the map being
					// selected and is not yet opened. Selecting it, or finding it already opened,
					// sets IsNewMapOpen and saves its record, and that save repeats on every later
					// SelectMap call.
					if(i != nIndex && (myMapInfo == null || !myMapInfo.IsNewMapOpen)) 
                    {
                        newSprite.gameObject.SetActive(true);
                        riskSprite.gameObject.SetActive(false);
                        maskSprite.gameObject.SetActive(false);
                        go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = true;
                    }
                    else	//去掉前进符号
                    {
                        if (myMapInfo != null) 
                        {
                            myMapInfo.IsNewMapOpen = true;
                            AVOSCloudReq.instance.UpdateMapInfo(myMapInfo);
                        }
                    }
				}
				else if(i > userInfo.MapID) //超过的地图：半透明，不能进
				{
                    newSprite.gameObject.SetActive(false);
					riskSprite.gameObject.SetActive(false);
					maskSprite.gameObject.SetActive(true);
					go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = false;
				}

				// The flag here follows nIndex, which now equals SelectedMapID minus one.
				if(i == nIndex) //当前所选：显示选中小旗子
				{
                    newSprite.gameObject.SetActive(false);
					riskSprite.gameObject.SetActive(true);
					maskSprite.gameObject.SetActive(false);
					go.transform.FindChild("MapSprite").GetComponent<UIButton>().isEnabled = true;
				}
			}
		}
        
		if(mapInfo != null) 
		{
			int nMonsterNumber = MapInfoManager.getInstance().GetMonsterNumber(SelectMapIndex);
			// With no map passed (MapID 0), a record for map id 1 is created on the server if it
			// is missing, using the selected map's name and monster number; the other arguments
			// pass as they stand.
			if(userInfo.MapID == 0) //0表示没有通过的地图，插入第1张地图
			{
				MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfoByID(1);
				if(myMapInfo == null) 
				{
					if (GameManager.IsDebug) 
					{
						Debug.Log("开始创建第一张地图");
					}
					AVOSCloudReq.instance.AddMapInfo(1, mapInfo.Name, "无", 0, 0, nMonsterNumber, 1, 3, 0, true);
				}
			}

			if(levelNameLabel != null) 
			{
                levelNameLabel.text = "[b]" + mapInfo.Name.Substring(0, 1) + "[/b][sub]" + mapInfo.Name.Substring(1, mapInfo.Name.Length - 1) + "[/sub]";
            }

			if(perSecondsCoinBgSprite != null) 
			{
				perSecondsCoinBgSprite.gameObject.SetActive(true);
			}

			if(perSecondsCoinLabel != null) 
			{
				perSecondsCoinLabel.gameObject.SetActive(true);
				perSecondsCoinLabel.text = "每秒金币：" + mapInfo.Coin;
			}
			
			if(perSecondsExpLabel != null) 
			{
				perSecondsExpLabel.gameObject.SetActive(true);
				perSecondsExpLabel.text = "每秒经验：" + mapInfo.Exp;
			}
		}

		UpdateMapSlider();
        // UpdateAnimation switches the left pets between the exp and diamond effects to match the
        // hidden-map state this selection leaves.
        UpdateAnimation();
	}

    //开关音乐
    public void IsSoundOpen(bool bOpen)
    {
        // audio is the AudioSource on this GameObject; without one, the call does nothing. Release
        // calls this with false.
        if (audio != null) 
        {
            if (bOpen) 
            {
                audio.Play();
            }
            else 
            {
                audio.Stop();
            }

        }
    }

    //添加阴影
    private void AddShade(GameObject roleGo)
    {
        // Shadow scale follows the sprite's bounds width at 0.008 per unit, so a width of 100
        // gives 0.8. The shadow sits 3.2 units below the pet's pivot in local space.
        float nWidth = roleGo.GetComponent<tk2dSpriteAnimator>().Sprite.CurrentSprite.GetBounds().size.x;
        GameObject go = Instantiate(Resources.Load("Prefabs/Image/ShadeSprite"), Vector3.zero, Quaternion.identity) as GameObject;
        if (go != null) 
        {
            go.name = "ShadeSprite";
            go.transform.parent = roleGo.transform;
            go.transform.localScale = new Vector3(0.008f * nWidth, 0.008f * nWidth, 1);
            go.transform.localPosition = new Vector3(0, -3.2f, 0);
        }
    }

    //加载经验动画
    private void AddExpAnimation(GameObject roleGo)
    {
        float nHeight = roleGo.GetComponent<tk2dSpriteAnimator>().Sprite.CurrentSprite.GetBounds().size.y;
        GameObject go = Instantiate(Resources.Load("Prefabs/Effect/AddExpAnimation"), Vector3.zero, Quaternion.identity) as GameObject;
        if (go != null) 
        {
            // The name must stay AddExpAnimation because UpdateAnimation finds the effect by it.
            // It sits at local y equal to the sprite's bounds height minus 2, so a height of 5
            // gives 3.
            go.name = "AddExpAnimation";
            go.transform.parent = roleGo.transform;
            go.transform.localScale = new Vector3(0.04f, 0.04f, 1);
            go.transform.localPosition = new Vector3(0, -2 + nHeight, 0);
        }
    }

    //加载钻石动画
    private void AddDiamondAnimation(GameObject roleGo) 
    {
        float nHeight = roleGo.GetComponent<tk2dSpriteAnimator>().Sprite.CurrentSprite.GetBounds().size.y;
        GameObject go = Instantiate(Resources.Load("Prefabs/Effect/AddDiamondAnimation"), Vector3.zero, Quaternion.identity) as GameObject;
        if (go != null) 
        {
            // Same placement as the exp effect at half its scale. UpdateAnimation finds it by this
            // name.
            go.name = "AddDiamondAnimation";
            go.transform.parent = roleGo.transform;
            go.transform.localScale = new Vector3(0.02f, 0.02f, 1);
            go.transform.localPosition = new Vector3(0, -2 + nHeight, 0);
        }
    }

    //处理任务
    private void DoTask() 
    {
        // Counts one login toward the login tasks by the value from GetOffDay. For -1 nothing
        // changes. For 0, the tasks run and KeepLoginDays resets to 1 only on the day's first
        // login, and LoginTimesToday then rises by one. For 1, they run, KeepLoginDays grows by
        // one (3 becomes 4) and LoginTimesToday becomes 1. Any other value runs them with true and
        // restarts both counters at 1.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo != null) 
        {
            int nOffDay = GameInfoManager.getInstance().GetOffDay();
            // GetOffDay gives the calendar days since the last login: 0 the same day (a new
            // player's first day), 1 the next day, 2 or more after a missed day, which passes the
            // true flag and restarts the streak; -1 only when the clock went back.
            switch (nOffDay)
            {
                case -1://同一天之内
                    break;
                case 0://昨天登陆
                    if (userInfo.LoginTimesToday == 0)	//当天第一次登陆
                    {
                        GameInfoManager.getInstance().DoTask(95101, false);	//前20次登陆
                        GameInfoManager.getInstance().DoTask(95102, false);	//连续2天登陆
                        GameInfoManager.getInstance().DoTask(95103, false);	//连续3天登陆
                        GameInfoManager.getInstance().DoTask(95104, false);	//连续4天登陆
                        GameInfoManager.getInstance().DoTask(95105, false);	//连续5天登陆
                        GameInfoManager.getInstance().DoTask(95106, false);	//连续6天登陆
                        GameInfoManager.getInstance().DoTask(95107, false);	//连续7天登陆

                        GameInfoManager.getInstance().DoActivityTask(90401, false);	//第1天登录
                        GameInfoManager.getInstance().DoActivityTask(90402, false);	//第2天登录
                        GameInfoManager.getInstance().DoActivityTask(90403, false);	//第3天登录
                        GameInfoManager.getInstance().DoActivityTask(90404, false);	//第4天登录
                        GameInfoManager.getInstance().DoActivityTask(90405, false);	//第5天登录
                        GameInfoManager.getInstance().DoActivityTask(90406, false);	//第6天登录
                        GameInfoManager.getInstance().DoActivityTask(90407, false);	//第7天登录

                        userInfo.KeepLoginDays = 1;
                    }
                    userInfo.LoginTimesToday++;
                    break;
                case 1://隔了1天
                    GameInfoManager.getInstance().DoTask(95101, false);	//前20次登陆
                    GameInfoManager.getInstance().DoTask(95102, false);	//连续2天登陆
                    GameInfoManager.getInstance().DoTask(95103, false);	//连续3天登陆
                    GameInfoManager.getInstance().DoTask(95104, false);	//连续4天登陆
                    GameInfoManager.getInstance().DoTask(95105, false);	//连续5天登陆
                    GameInfoManager.getInstance().DoTask(95106, false);	//连续6天登陆
                    GameInfoManager.getInstance().DoTask(95107, false);	//连续7天登陆

                    GameInfoManager.getInstance().DoActivityTask(90401, false);	//第1天登录
                    GameInfoManager.getInstance().DoActivityTask(90402, false);	//第2天登录
                    GameInfoManager.getInstance().DoActivityTask(90403, false);	//第3天登录
                    GameInfoManager.getInstance().DoActivityTask(90404, false);	//第4天登录
                    GameInfoManager.getInstance().DoActivityTask(90405, false);	//第5天登录
                    GameInfoManager.getInstance().DoActivityTask(90406, false);	//第6天登录
                    GameInfoManager.getInstance().DoActivityTask(90407, false);	//第7天登录

                    userInfo.KeepLoginDays++;
                    userInfo.LoginTimesToday = 1;
                    break;
                default://隔了2天以上
                    //这个只在漏天之后生效，没漏天就还原按天增长登录天数
                    GameInfoManager.getInstance().DoTask(95101, true);	//前20次登陆
                    GameInfoManager.getInstance().DoTask(95102, true);	//连续2天登陆
                    GameInfoManager.getInstance().DoTask(95103, true);	//连续3天登陆
                    GameInfoManager.getInstance().DoTask(95104, true);	//连续4天登陆
                    GameInfoManager.getInstance().DoTask(95105, true);	//连续5天登陆
                    GameInfoManager.getInstance().DoTask(95106, true);	//连续6天登陆
                    GameInfoManager.getInstance().DoTask(95107, true);	//连续7天登陆

                    GameInfoManager.getInstance().DoActivityTask(90401, true);	//第1天登录
                    GameInfoManager.getInstance().DoActivityTask(90402, true);	//第2天登录
                    GameInfoManager.getInstance().DoActivityTask(90403, true);	//第3天登录
                    GameInfoManager.getInstance().DoActivityTask(90404, true);	//第4天登录
                    GameInfoManager.getInstance().DoActivityTask(90405, true);	//第5天登录
                    GameInfoManager.getInstance().DoActivityTask(90406, true);	//第6天登录
                    GameInfoManager.getInstance().DoActivityTask(90407, true);	//第7天登录

                    userInfo.KeepLoginDays = 1;
                    userInfo.LoginTimesToday = 1;
                    break;
            }
        }

        // The record is saved whichever branch ran, including -1, where nothing changed.
        AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
    }

    //弹出离线面板
    private void PopupOfflinePanel(string strContent) 
    {
        // Shown only when no other UI is open. Otherwise the summary is dropped, since Init has
        // already set the once-only flag.
        if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL) 
        {
            GameObject offlinePopupPanel = GameObject.Find("UI Root/MainPanel/OfflinePopupPanel");
            if (offlinePopupPanel == null) 
            {
                offlinePopupPanel = Instantiate(Resources.Load("Prefabs/OfflinePopupPanel3"), Vector3.zero, Quaternion.identity) as GameObject;
                if (offlinePopupPanel != null) 
                {
                    offlinePopupPanel.name = "OfflinePopupPanel";
                    offlinePopupPanel.transform.parent = transform;
                    offlinePopupPanel.transform.localScale = new Vector3(1, 1, 1);
                    offlinePopupPanel.transform.localPosition = new Vector3(0, 0, 0);
                }
            }
            // An existing panel found by path is reused. After the tween starts, CurrentUI is set
            // and the text is passed to OfflinePopup's instance.
            StartCoroutine(TweenManager.instance.OnTweenOpen(offlinePopupPanel, 0.0f, true));
            SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_OFFLINE;
            OfflinePopup.instance.Init(strContent); 
        }
    }

	//更新地图滑动条位置
	public void UpdateMapSlider() 
	{		
		// Moves once per pair of maps: index 7 gives (7 >> 1) × 0.02085 = 0.06255. Indices 0 and 1
		// would give 0 and are set to 0.0015 instead.
		if(mapSlider != null) 
		{
            //按每2个地图更新一次滚动条位置
			mapSlider.value = (SelectMapIndex >> 1) * 0.02085f;
			if(SelectMapIndex < 2) 
			{
				mapSlider.value = 0.0015f;
			}
		}
	}

    //左侧宠物动画
    public void UpdateAnimation() 
    {
        // The mode is the hidden map type only while inside a hidden map, and 0 otherwise. 0 and 1
        // show the exp effect, 2 shows the diamond effect, and any other type changes nothing.
        // Every left pet must carry both named effect children, which InitLeftRole adds.
        int nMapType = 0;
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo != null && userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap) 
        {
            nMapType = userInfo.HiddenMapType;
        }

        int nChildCount = leftRoleGo.transform.childCount;
        switch (nMapType)
        {
            case 0:
                for (int i = 0; i < nChildCount; i++) 
                {
                    GameObject roleGo = leftRoleGo.transform.GetChild(i).gameObject;
                    roleGo.transform.FindChild("AddExpAnimation").gameObject.SetActive(true);
                    roleGo.transform.FindChild("AddDiamondAnimation").gameObject.SetActive(false);
                }
                break;
            case 1:
                for (int i = 0; i < nChildCount; i++) 
                {
                    GameObject roleGo = leftRoleGo.transform.GetChild(i).gameObject;
                    roleGo.transform.FindChild("AddExpAnimation").gameObject.SetActive(true);
                    roleGo.transform.FindChild("AddDiamondAnimation").gameObject.SetActive(false);
                }
                break;
            case 2:
                for (int i = 0; i < nChildCount; i++) 
                {
                    GameObject roleGo = leftRoleGo.transform.GetChild(i).gameObject;
                    roleGo.transform.FindChild("AddExpAnimation").gameObject.SetActive(false);
                    roleGo.transform.FindChild("AddDiamondAnimation").gameObject.SetActive(true);
                }
                break;
        }
    }
}
