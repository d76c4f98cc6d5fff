/*
 * Drives the arena screen. Init looks up the labels and buttons under MainPanel, asks AVOSCloudReq
 * for the top-three list and for the player's neighbouring ranks, and wires the click handlers.
 * While the arena is the current scene, replies reach OnHttpReceive, which fills the top-three
 * grid and the five opponent slots from UserInfoManager's lists and then releases the loading
 * screen. Update copies the player's UserInfo into the labels every frame and mirrors its
 * challenge cooldown. A challenge click sets ChallengeBtDown and requests the opponent's data; the
 * role-list reply then calls Challenge, which enters the battle scene and charges one daily
 * challenge.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using LitJson;

/// <summary>
/// Public Init, Release and Challenge are the entry points; the rest runs from Unity callbacks,
/// AVOSCloudReq events and NGUI click handlers.
/// </summary>
public class ArenaScene : MonoBehaviour {
	/// <summary>
	/// Set in Awake and never cleared in this class, so it refers to the most recently awakened
	/// ArenaScene.
	/// </summary>
	public static ArenaScene instance;
	
	/// <summary>
	/// Parent of the instantiated top-three rows; it must carry a UIGrid, which both
	/// InitTop3UserInfoList and ReleaseTop3List fetch.
	/// </summary>
	public GameObject top3GridGo;		
	/// <summary>
	/// The five opponent slots, assigned in the Inspector. Init dereferences every one of them, so
	/// none may be left empty, and their children (FaceSprite, ChallengeBtSprite and the ID and
	/// text labels) are looked up by name.
	/// </summary>
	public GameObject top5Item1Go;
	public GameObject top5Item2Go;
	public GameObject top5Item3Go;
	public GameObject top5Item4Go;
	public GameObject top5Item5Go;

	/// <summary>
	/// Highlight on the buy-challenge-times button, shown by UpdateMyUserInfo only while a purchase
	/// is still allowed.
	/// </summary>
	private GameObject buyChallengeTimesBtAnimationGo;
	
	/// <summary>
	/// These references stay null until Init finds them and become null again in Release;
	/// UpdateMyUserInfo tests each one before writing because Update runs in both states.
	/// </summary>
	private UILabel coinLabel;
	private UILabel diamondLabel;
	private UISprite vipSprite;
	private UILabel myNameLabel;
	private UILabel myLvLabel;
	private UILabel myRankLabel;
	private UILabel myRankMinLabel;
	private UILabel myFameLabel;
	private UILabel todayChallengeTimesLabel;
	/// <summary>
	/// Found in Start rather than Init and not nulled in Release, so Update keeps writing the
	/// cooldown text to it.
	/// </summary>
	private UILabel challengeLeftTimeLabel;
	private UILabel allHPLabel;
	private UILabel battleRoleCountLabel;
	
	private UISprite myHeroSprite;
	
	private UISprite buyChallengeTimesBtSprite;
	
	/// <summary>
	/// Guide targets: Init fills all of them except guide1049, which is set only when the top-five
	/// reply arrives.
	/// </summary>
	private GameObject guide1046;
	private GameObject guide1047;
	private GameObject guide1048;
	private GameObject guide1049;
	private GameObject guide1050;
	private GameObject guide1077;
	
	private int nChallengeLeftTime = 0;
	/// <summary>
	/// Mirror of UserInfo.ChallengeLeftTime. UpdateMyUserInfo overwrites it every frame in the
	/// arena scene, so a value set from outside lasts only until the next Update there. Any value
	/// above zero makes OnChallengeClick refuse.
	/// </summary>
	public int ChallengeLeftTime {
		get {return nChallengeLeftTime;}
		set {nChallengeLeftTime = value;}
	}

	private bool bChallengeBtDown;
	/// <summary>
	/// Set by OnChallengeClick and cleared at the end of Challenge. It tells OnHttpReceive that a
	/// role-list reply belongs to a challenge and not to a face click, which leaves it false.
	/// </summary>
	public bool ChallengeBtDown {
		get {return bChallengeBtDown;}
		set {bChallengeBtDown = value;}
	}
	
	private int nMyRank; 		//玩家当前排名
	/// <summary>
	/// Copied from UserInfo.Rank in Init; a value of 1 or lower skips the top-five request.
	/// </summary>
	public int MyRank {
		get {return nMyRank;}
		set {nMyRank = value;}
	}
	
	private int nRange; 		//玩家查询范围，如果小于100,默认搜索前五名
	/// <summary>
	/// Set from UserInfoManager.GetN(MyRank) in Init and passed as the second argument of
	/// GetUserInfoList.
	/// </summary>
	public int Range {
		get {return nRange;}
		set {nRange = value;}
	}

	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		// Init reads this field to set guide1047, so it must already be assigned when Init reaches
		// that step.
		challengeLeftTimeLabel = transform.FindChild("MainPanel/UIContainer/ChallengeLeftTimeLabel").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// The header refreshes only while the arena is the current scene; in other scenes the
		// labels keep their last values.
		if(SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_ARENA){
			UpdateMyUserInfo();
		}

		// This runs in any scene once Start has found the label. ParseTime formats the value
		// copied in UpdateMyUserInfo, and nothing in this class counts it down.
		if(challengeLeftTimeLabel != null){
			challengeLeftTimeLabel.text = GameInfoManager.getInstance().ParseTime(ChallengeLeftTime);
		}	
	}

	void OnEnable(){
		// Subscribing on enable and unsubscribing on disable keeps the handler attached only while
		// this object is active.
		AVOSCloudReq.OnHttpEvent += OnHttpReceive;
	}
	
	void OnDisable(){
		AVOSCloudReq.OnHttpEvent -= OnHttpReceive;
	}

	private void OnHttpReceive(AVOSCloudReq.MainCmdType mainCmdType, AVOSCloudReq.SubCmdType subCmdType, string strResult){
		// Shared callback for every AVOSCloudReq reply. Replies that arrive while another scene is
		// current are ignored, including list replies that come in after the player has left the
		// arena.
		if(SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_ARENA){
			switch(mainCmdType){
			case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_USERINFOBYID:
				// The player's own record was refreshed, so the header is rewritten at once
				// instead of on the next Update.
				UpdateMyUserInfo();
				break;
			case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_USERINFOLIST:
				switch(subCmdType){
				case AVOSCloudReq.SubCmdType.SUB_CMD_GET_TOP3USERINFOLIST:
					InitTop3UserInfoList();
					break;
				case AVOSCloudReq.SubCmdType.SUB_CMD_GET_MYTOP5USERINFOLIST:
					InitMyTop5UserInfoList();
					// guide1049 takes the ChallengeBtSprite of the highest-numbered slot still
					// active after layout. With five entries that is top5Item5Go, and with two
					// entries it is top5Item2Go. If no slot is active, guide1049 keeps its
					// previous value.
					if(top5Item5Go != null && top5Item5Go.activeSelf){
						guide1049 = top5Item5Go.transform.FindChild("ChallengeBtSprite").gameObject;
					}else if(top5Item4Go != null && top5Item4Go.activeSelf){
						guide1049 = top5Item4Go.transform.FindChild("ChallengeBtSprite").gameObject;
					}else if(top5Item3Go != null && top5Item3Go.activeSelf){
						guide1049 = top5Item3Go.transform.FindChild("ChallengeBtSprite").gameObject;
					}else if(top5Item2Go != null && top5Item2Go.activeSelf){
						guide1049 = top5Item2Go.transform.FindChild("ChallengeBtSprite").gameObject;
					}else if(top5Item1Go != null && top5Item1Go.activeSelf){
						guide1049 = top5Item1Go.transform.FindChild("ChallengeBtSprite").gameObject;
					}
					break;
				}

				// This sits outside the inner switch, so it runs for every sub-command of the list
				// reply. When no top-five request is sent, Init releases the loading screen
				// itself.
				TweenManager.instance.ReleaseLoadingScene();
				break;
			case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_ENEMYUSERINFO:
	
				// The enemy user reply causes no change on this screen.
				break;
			case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_ENEMYROLEINFOLIST:
				// A face click also requests the role list but leaves ChallengeBtDown false, so
				// only a challenge click leads into Challenge.
				if(ChallengeBtDown){
					Challenge();
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Coroutine that readies the screen; its body runs only when started through StartCoroutine.
	/// Each FindChild path must match the prefab hierarchy. A missing child makes FindChild return
	/// null, and the GetComponent call after it then throws.
	/// </summary>
	public IEnumerator Init(){
		coinLabel = transform.FindChild("MainPanel/UIContainer/CoinLabel").GetComponent<UILabel>();
		diamondLabel = transform.FindChild("MainPanel/UIContainer/DiamondLabel").GetComponent<UILabel>();
		vipSprite = transform.FindChild("MainPanel/UIContainer/TopContainer/VipSprite").GetComponent<UISprite>();
		myNameLabel = transform.FindChild("MainPanel/UIContainer/MyNameLabel").GetComponent<UILabel>();
		myLvLabel = transform.FindChild("MainPanel/UIContainer/MyLvLabel").GetComponent<UILabel>();
		myRankLabel = transform.FindChild("MainPanel/UIContainer/MyRankLabel").GetComponent<UILabel>();
		myRankMinLabel = transform.FindChild("MainPanel/UIContainer/MyRankMinLabel").GetComponent<UILabel>();	
		myFameLabel = transform.FindChild("MainPanel/UIContainer/MyFameLabel").GetComponent<UILabel>();
		todayChallengeTimesLabel = transform.FindChild("MainPanel/UIContainer/TodayChallengeTimesLabel").GetComponent<UILabel>();
		allHPLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel>();
		battleRoleCountLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/BattleRoleCountLabel").GetComponent<UILabel>();
		
		myHeroSprite = transform.FindChild("MainPanel/UIContainer/MyHeroSprite").GetComponent<UISprite>();
		
		buyChallengeTimesBtSprite = transform.FindChild("MainPanel/UIContainer/TodayChallengeTimesBgSprite/TodayChallengeTimesSprite").GetComponent<UISprite>();
		buyChallengeTimesBtAnimationGo = transform.FindChild("MainPanel/UIContainer/TodayChallengeTimesBgSprite/TodayChallengeTimesSprite/TodayChallengeTimesBtAnimation").gameObject;

		// Suspends the coroutine until a later frame before any request is sent.
		yield return new WaitForSeconds(0f);

		// 前三名先请求：GetUserInfoList把(4, 3)当作前三名的请求，只在前三名单还空着时
		AVOSCloudReq.instance.GetUserInfoList(4, 3);
		UserInfoManager.getInstance().InitMyTop5InfoList();
		MyRank = UserInfoManager.getInstance().GetInfo().Rank;
		// Range is computed from the rank just read, so these two assignments must stay in this
		// order.
		Range = UserInfoManager.getInstance().GetN(MyRank);
		// Only a rank above 1 requests neighbours. For rank 1 or lower, no reply will arrive to
		// fill the slots or release the loading screen, so all five slots are hidden and the
		// loading screen is released here.
		if(MyRank > 1){
			AVOSCloudReq.instance.GetUserInfoList(MyRank, Range);
		}else{
			top5Item1Go.SetActive(false);
			top5Item2Go.SetActive(false);
			top5Item3Go.SetActive(false);
			top5Item4Go.SetActive(false);
			top5Item5Go.SetActive(false);

			TweenManager.instance.ReleaseLoadingScene();
		}

		// guide1046 and guide1047 reuse labels that were already found. The remaining targets are
		// looked up here, and three of them also get click handlers.
		guide1046 = todayChallengeTimesLabel.gameObject;
		guide1047 = challengeLeftTimeLabel.gameObject;
		guide1048 = transform.FindChild("MainPanel/UIContainer/RuleBtSprite").gameObject;
		guide1050 = transform.FindChild("MainPanel/UIContainer/ExChangeBtSprite").gameObject;	
		guide1077 = transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject;	

		UIEventListener.Get(guide1048).onClick = OnRuleClick;
		UIEventListener.Get(guide1050).onClick = OnExChangeClick;
		UIEventListener.Get(guide1077).onClick = OnBackClick;
		UIEventListener.Get(buyChallengeTimesBtSprite.gameObject).onClick = OnBuyChallengeTimesClick;
		// Handlers go on all five slots whether active or not, because FindChild also finds
		// inactive children. A slot hidden now can be shown by a later top-five reply without
		// wiring it again.
		GameObject[] top5ItemGos = new GameObject[]{top5Item1Go, top5Item2Go, top5Item3Go, top5Item4Go, top5Item5Go};
		for(int i = 0; i < top5ItemGos.Length; i++){
			// Both handlers receive the clicked child, whose parent is the slot holding the hidden
			// ID labels that GetEnemyInfo reads.
			UIEventListener.Get(top5ItemGos[i].transform.FindChild("ChallengeBtSprite").gameObject).onClick = OnChallengeClick;
			UIEventListener.Get(top5ItemGos[i].transform.FindChild("FaceSprite").gameObject).onClick = OnFaceClick;
		}
	}

	private void OnBackClick(GameObject go){
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_MAIN);
	}

	//兑换：商城的声望页
	private void OnExChangeClick(GameObject go){
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_SHOP);
	}

	private void OnRuleClick(GameObject go){
		GameInfoManager.getInstance().PopupPanel("UI Root/ArenaPanel", "RulePopupPanel");
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_ARENA_TYPE_RULE;
		// The close button is looked up relative to this transform. The handler therefore attaches
		// only if the popup ends up as a direct child named RulePopupPanel.
		UIEventListener.Get(transform.FindChild("RulePopupPanel/CloseBtSprite").gameObject).onClick = OnRuleCloseClick;
	}

	private void OnRuleCloseClick(GameObject go){
		// go is the close button, so its parent is the popup itself. CurrentUI is reset so that no
		// popup is marked as open.
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(go.transform.parent.gameObject);
	}

	//购买挑战次数（按钮只对VIP、每天一次可点）
	private void OnBuyChallengeTimesClick(GameObject go){
		// Opens the purchase popup and marks it as the current UI; nothing is bought in this
		// method.
		GameInfoManager.getInstance().PopupPanel("UI Root/ArenaPanel", "ChallengeTimesPopupPanel");
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_ARENA_TYPE_CHALLENGETIMES;
	}

	//对手头像：他的出战阵容，角色读到后由EnemyBattleRoleTip显示
	private void OnFaceClick(GameObject go){
		// go is the FaceSprite, so its parent is the slot. ChallengeBtDown is left untouched here,
		// so the role-list reply does not start a battle.
		GameInfoManager.getInstance().PopupPanel("UI Root/ArenaPanel", "EnemyBattleRoleTip");
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_ARENA_TYPE_ENEMY_BATTLE_ROLE;
		GetEnemyInfo(go.transform.parent);
	}

	//挑战：次数用完或冷却中不能挑战；对手的角色读到后Challenge()
	private void OnChallengeClick(GameObject go){
		// The daily limit is tested before the cooldown, so a player at the limit gets that tip
		// even while cooling down. For example, 5 of 5 used with 120 left gives the limit tip, 3
		// of 5 with 120 left gives the cooldown tip, and 3 of 5 with 0 left goes ahead.
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if(userInfo.TodayChallengeTimes >= userInfo.ChallengeTimesMax){
			GameInfoManager.getInstance().AddTip("今日挑战次数已用完");
		}else if(ChallengeLeftTime > 0){
			GameInfoManager.getInstance().AddTip("挑战冷却中，请稍后再来");
		}else{
			// Set before the requests go out so that the role-list reply is recognised as part of
			// a challenge.
			ChallengeBtDown = true;
			GetEnemyInfo(go.transform.parent);
		}
	}

	//对手的用户行（战斗要他的名字、战力）先读，再读他的角色；角色行的UserID是用户行的ObjectID。
	//NPC没有行，两个都读不到，Challenge()因对方没有出战宠物而不开战
	private void GetEnemyInfo(Transform itemTrans){
		// Both requests are sent one after the other in the same call. OnHttpReceive acts only on
		// the role-list reply and does nothing for the user-info reply. The two labels were filled
		// from the same list entry by InitMyTop5UserInfoList.
		AVOSCloudReq.instance.GetEnemyUserInfo(itemTrans.FindChild("UserIDLabel").GetComponent<UILabel>().text);
		AVOSCloudReq.instance.GetEnemyRoleInfoList(itemTrans.FindChild("ObjectIDLabel").GetComponent<UILabel>().text);
	}
	
	/// <summary>
	/// Removes the top-three rows, releases both lists, and drops the label references so that
	/// UpdateMyUserInfo's null checks skip them if Update keeps running. challengeLeftTimeLabel and
	/// the guide targets are not cleared.
	/// </summary>
	public void Release(){
		ReleaseTop3List();
		ReleaseMyTop5List();

		coinLabel = null;
		diamondLabel = null;
		vipSprite = null;
		myNameLabel = null;
		myLvLabel = null;
		myRankLabel = null;
		myRankMinLabel = null;
		myFameLabel = null;
		todayChallengeTimesLabel = null;
		allHPLabel = null;
		battleRoleCountLabel = null;
		
		myHeroSprite = null;

		buyChallengeTimesBtSprite = null;
		buyChallengeTimesBtAnimationGo = null;
		
		// Called after the references are dropped, so they no longer hold on to anything during
		// the unload and collection.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Copies the cached UserInfo into the header. A null UserInfo leaves every label and
	/// ChallengeLeftTime unchanged.
	/// </summary>
	private void UpdateMyUserInfo(){
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if(userInfo != null){
			// VIP counts only when VipID is non-zero and days are left. For example, VipID 2 with
			// 0 days left takes the non-VIP branch and disables the buttons.
			if(userInfo.VipID != 0 && userInfo.VipLeftDay > 0){
				if(vipSprite != null){
					vipSprite.GetComponent<UIButton>().isEnabled = true;
				}
				if(buyChallengeTimesBtSprite != null){
					// The buy button and its highlight stay on only while no purchase has been
					// made today: 0 enables them, and 1 or more disables them.
					buyChallengeTimesBtSprite.GetComponent<UIButton>().isEnabled = userInfo.BuyChallengeTimesTimesToday < 1 ? true : false;
				}				
				if(buyChallengeTimesBtAnimationGo != null){
					buyChallengeTimesBtAnimationGo.SetActive(userInfo.BuyChallengeTimesTimesToday < 1 ? true : false);
				}
			}else{
				if(vipSprite != null){
					vipSprite.GetComponent<UIButton>().isEnabled = false;
				}
				if(buyChallengeTimesBtSprite != null){
					buyChallengeTimesBtSprite.GetComponent<UIButton>().isEnabled = false;
				}	
				if(buyChallengeTimesBtAnimationGo != null){
					buyChallengeTimesBtAnimationGo.SetActive(false);
				}
			}
			if(coinLabel != null){
				coinLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Coin);
			}
			if(diamondLabel != null){
				diamondLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Diamond);
			}	
			if(myNameLabel != null){
				myNameLabel.text = userInfo.UserName;
			}
			if(myLvLabel != null){
				// The level comes from hero info index 0, not from UserInfo.
				myLvLabel.text = MyHeroInfoManager.getInstance().GetInfo(0).Lv.ToString();
			}
			if(myRankLabel != null){
				myRankLabel.text = userInfo.Rank.ToString();
			}	
			if(myRankMinLabel != null){
				// A RankMin of 0 falls back to the current rank. For example, Rank 57 with RankMin
				// 0 shows 57, and RankMin 12 shows 12.
				myRankMinLabel.text = userInfo.RankMin == 0 ? userInfo.Rank.ToString() : userInfo.RankMin.ToString();
			}
			if(myFameLabel != null){
				myFameLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Fame);
			}
			if(todayChallengeTimesLabel != null){
				// Shown as used over maximum, such as 3/5; OnChallengeClick compares the same two
				// values.
				todayChallengeTimesLabel.text = userInfo.TodayChallengeTimes + "/" + userInfo.ChallengeTimesMax;
			}
			if(allHPLabel != null){
				allHPLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.AllHP);
			}
			if(battleRoleCountLabel != null){
				battleRoleCountLabel.text = userInfo.BattleRoleCount + " / " + userInfo.BattleRoleCountMax;
			}

			if(myHeroSprite != null){
				// Any Sex value other than exactly "男" selects the girl sprite.
				myHeroSprite.spriteName = userInfo.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
			}

			// Copied last and only when UserInfo exists; Update formats this value and
			// OnChallengeClick tests it.
			ChallengeLeftTime = userInfo.ChallengeLeftTime;
		}
	}

	/// <summary>
	/// Walks the top-three list from its last index down to 0 and adds one prefab row for each
	/// non-null entry. The grid is not cleared first, so each call adds rows to the existing ones
	/// until ReleaseTop3List runs.
	/// </summary>
	private void InitTop3UserInfoList(){
		for(int i = UserInfoManager.getInstance().GetTop3InfoCount() - 1; i >= 0; i--){
			UserInfo userInfo = UserInfoManager.getInstance().GetTop3Info(i);
			if(userInfo != null){
				GameObject temp = Instantiate(Resources.Load("Prefabs/Top3ItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;
				// Assigning parent keeps the world position and scale, so local scale and position
				// are reset for the grid layout.
				temp.transform.parent = top3GridGo.transform;
				temp.transform.localScale = new Vector3(1f, 1f, 1f);
				temp.transform.localPosition = new Vector3(0, 0, 0);
				
				temp.transform.FindChild("NameLabel").GetComponent<UILabel>().text = userInfo.UserName;
				temp.transform.FindChild("RankLabel").GetComponent<UILabel>().text = userInfo.Rank.ToString();
				temp.transform.FindChild("HPLabel").GetComponent<UILabel>().text = userInfo.AllHP.ToString();
				
				top3GridGo.GetComponent<UIGrid>().AddChild(temp.transform);
				// Flags the grid to lay out its children again, now including the new row.
				top3GridGo.GetComponent<UIGrid>().repositionNow = true;
			}
		}
	}

	/// <summary>
	/// AddNpc runs before the counts are read, so its entries are part of the candidates. All five
	/// items are shown again first; a shorter list hides the ones past its count.
	/// </summary>
	private void InitMyTop5UserInfoList(){
		UserInfoManager.getInstance().AddNpc(); //测试
		top5Item1Go.SetActive(true);
		top5Item2Go.SetActive(true);
		top5Item3Go.SetActive(true);
		top5Item4Go.SetActive(true);
		top5Item5Go.SetActive(true);
		
		// rankArr holds the chosen ranks, and 0 marks an empty slot.
		int[] rankArr = new int[5];
		string[] strPetTeam = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};

		// With five or more candidates, five are picked at random; with fewer, all of them are
		// shown in list order.
		if(UserInfoManager.getInstance().GetMyTop5InfoCount() >= 5){
			int nCnt = 0;
			bool bFlag = false;
			// Draws random indexes until five different ranks are stored. Each draw scans rankArr:
			// a match ends the scan as a duplicate, and otherwise the rank goes into the first
			// empty slot. For example, draws of 40, 42, 40, 45, 41, 43 give [40,42,45,41,43]. The
			// loop ends only after five distinct non-zero ranks are drawn, because a rank of 0
			// matches an empty slot and is never stored.
			do{
				// Random.Range with int arguments excludes the upper bound, so every index from 0
				// to count-1 can be drawn.
				int nIndex = Random.Range(0, UserInfoManager.getInstance().GetMyTop5InfoCount());
				int nRank = UserInfoManager.getInstance().GetMyTop5Info(nIndex).Rank;
				
				for(int j = 0; j < rankArr.Length; j++){
					if(rankArr[j] == nRank){
						bFlag = false;
						break;
					}else{
						if(rankArr[j] == 0){
							rankArr[j] = nRank;
							nCnt++;
							if(nCnt >= 5){
								bFlag = true;
							}else{
								bFlag = false;
							}
							break;
						}
					}
				}
			}while(!bFlag);

			// Always true at this point, because the do-while exits only with bFlag set.
			if(bFlag){
				// Slots are filled in reverse draw order: rankArr[4] goes to top5Item1Go and
				// rankArr[0] to top5Item5Go.
				for(int i2 = rankArr.Length - 1; i2 >= 0; i2--){
					UserInfo info = UserInfoManager.getInstance().GetMyTop5InfoByRank(rankArr[i2]);
					// A rank with no entry leaves that slot active with its previous contents.
					if(info != null){
						switch(i2){
						case 4:
							// The face is set on both the sprite and the button's normalSprite so
							// the button shows the same image when its state changes.
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							// GetEnemyInfo later reads UserIDLabel and ObjectIDLabel from this
							// slot.
							top5Item1Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item1Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item1Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item1Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item1Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item1Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item1Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item1Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 3:
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item2Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item2Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item2Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item2Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item2Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item2Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item2Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 2:
							top5Item3Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item3Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item3Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item3Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item3Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item3Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item3Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item3Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item3Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item3Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 1:
							top5Item4Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item4Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item4Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item4Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item4Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item4Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item4Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item4Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item4Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item4Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 0:
							top5Item5Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item5Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item5Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item5Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item5Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item5Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item5Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item5Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item5Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item5Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						}
					}
				}
			}
		}else{	//特殊情况 1-4
			// Ranks are copied in list order and then mapped back, so with n entries, entry i goes
			// to slot n - i. For example, with 3 entries, entry 2 goes to top5Item1Go, entry 1 to
			// top5Item2Go, and entry 0 to top5Item3Go.
			for(int i = 0; i < UserInfoManager.getInstance().GetMyTop5InfoCount(); i++){
				UserInfo info = UserInfoManager.getInstance().GetMyTop5Info(i);
				rankArr[i] = info.Rank;
			}
			
			// With a count of 0, neither loop runs and all five slots stay active as set above.
			for(int i = UserInfoManager.getInstance().GetMyTop5InfoCount() - 1; i >= 0; i--){
				UserInfo info = UserInfoManager.getInstance().GetMyTop5InfoByRank(rankArr[i]);
				if(info != null){
					// The switch is on the entry count, not on i. Each count case hides the slots
					// past that count. The hiding repeats on every pass but only for entries found
					// by rank, so if no entry is found, no slot is hidden.
					switch(UserInfoManager.getInstance().GetMyTop5InfoCount()){
					case 1:
						switch(i){
						case 0:
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item1Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item1Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item1Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item1Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item1Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item1Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item1Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						}
						
						top5Item2Go.SetActive(false);
						top5Item3Go.SetActive(false);
						top5Item4Go.SetActive(false);
						top5Item5Go.SetActive(false);
						break;
					case 2:
						switch(i){		
						case 1:
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item1Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item1Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item1Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item1Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item1Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item1Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item1Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 0:
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item2Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item2Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item2Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item2Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item2Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item2Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item2Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						}
						
						top5Item3Go.SetActive(false);
						top5Item4Go.SetActive(false);
						top5Item5Go.SetActive(false);
						break;
					case 3:
						switch(i){
						case 2:
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item1Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item1Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item1Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item1Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item1Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item1Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item1Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 1:
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item2Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item2Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item2Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item2Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item2Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item2Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item2Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 0:
							top5Item3Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item3Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item3Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item3Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item3Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item3Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item3Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item3Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item3Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item3Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						}
						
						top5Item4Go.SetActive(false);
						top5Item5Go.SetActive(false);
						break;
					case 4:
						switch(i){
						case 3:
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item1Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item1Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item1Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item1Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item1Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item1Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item1Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item1Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 2:
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item2Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item2Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item2Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item2Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item2Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item2Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item2Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item2Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 1:
							top5Item3Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item3Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item3Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item3Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item3Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item3Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item3Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item3Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item3Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item3Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						case 0:
							top5Item4Go.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item4Go.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = info.Sex.Equals("男") ?"img_hero_boy_2" : "img_hero_girl_2";
							top5Item4Go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString();
							top5Item4Go.transform.FindChild("ObjectIDLabel").GetComponent<UILabel>().text = info.ObjectID;
							top5Item4Go.transform.FindChild("UserIDLabel").GetComponent<UILabel>().text = info.UserID;
							top5Item4Go.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.UserName;
							top5Item4Go.transform.FindChild("RankLabel").GetComponent<UILabel>().text = info.Rank.ToString();
							top5Item4Go.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(info.AllHP);
							top5Item4Go.transform.FindChild("SexLabel").GetComponent<UILabel>().text = info.Sex;
							top5Item4Go.transform.FindChild("RemarkLabel").GetComponent<UILabel>().text = info.Remark;
							break;
						}
						
						top5Item5Go.SetActive(false);
						break;
					}
				}
			}
		}
	}

	private void ReleaseTop3List(){
		// Each row is removed from the UIGrid before it is destroyed. The top-three data in
		// UserInfoManager is released afterwards.
		for(int i = 0; i < top3GridGo.transform.childCount; i++){
			GameObject go = top3GridGo.transform.GetChild(i).gameObject;
			top3GridGo.GetComponent<UIGrid>().RemoveChild(go.transform);
			Destroy(go);
		}
		
		UserInfoManager.getInstance().ReleaseTop3InfoList();
	}

	private void ReleaseMyTop5List(){
		// Only the data is released; the five slots are scene objects and keep their last contents
		// until InitMyTop5UserInfoList fills them again.
		UserInfoManager.getInstance().ReleaseMyTop5InfoList();
	}

	/// <summary>
	/// Reached from OnHttpReceive once the opponent's role list arrives after a challenge click. A
	/// battle starts only when EnemyPetInfoManager holds at least one battle entry. Otherwise a tip
	/// is shown and no challenge is charged.
	/// </summary>
	public void Challenge(){
		int nBattleInfoCount = EnemyPetInfoManager.getInstance().GetBattleInfoCount();
		if(nBattleInfoCount > 0){
			// The mode is set through BattleScene.instance before the scene change, so that
			// instance must already exist here.
			BattleScene.instance.CurrentMode = BattleScene.Mode.ARENA;
			SceneManager.instance.ChangeScene (SceneManager.Scene.SCENE_BATTLE, SceneManager.UI.UI_NULL, SceneManager.Status.STATUS_NULL);

			UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
			if(userInfo != null){
				// The daily count is charged locally and then sent with UpdateUserInfo. Reaching
				// the maximum sets the cooldown to 0, since OnChallengeClick then refuses on the
				// count alone; otherwise the cooldown is reset to 300. For example, with a maximum
				// of 5, 3 used becomes 4 with cooldown 300, and 4 used becomes 5 with cooldown 0.
				userInfo.TodayChallengeTimes ++;
				if(userInfo.TodayChallengeTimes >= userInfo.ChallengeTimesMax){
					userInfo.ChallengeLeftTime = 0;
				}else{
					userInfo.ChallengeLeftTime = 300;
				}				
				AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
			}
		}else{
			TipManager.getInstance().AddTip(Resources.Load("Prefabs/TipLabel") as GameObject, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), "对方未设置宠物出战，无法进行攻击");
		}

		// Cleared on both paths so that a later role-list reply, such as one from a face click,
		// cannot start another battle.
		ChallengeBtDown = false;
	}
}
