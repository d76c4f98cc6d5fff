/*
 * Builds a popup that lists activity reward rows under four tabs and lets the player claim
 * finished ones. Init calls InitGift2, which creates diamond rows directly in their grid. The
 * catch-pet, evolve and login entries are wrapped as GiftItemData and handed to a
 * Syvenex_LoopScrollView per tab. That scroll view's callbacks fill each row from its
 * ActivityInfo, the user's VIP state and the player's MyActivityInfo record. UpdateContainer turns
 * that record into the row's count, button and claimed mark, and OnGetClick grants a reward, flags
 * the record, sends it through AVOSCloudReq and redraws the row. SwitchTab hides everything
 * through SetUnActive, reveals one grid, title and notice, then resets all four scroll bars after
 * a frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// MonoBehaviour on the popup root. It expects a direct child named CloseBtSprite plus the grids,
/// scroll bars, tab backgrounds, title object and notice label set on the fields below. Start and
/// Update are empty, so no rows exist until a caller runs Init.
/// </summary>
public class ActivityPopup : MonoBehaviour
{
    // 单例
    public static ActivityPopup instance;

    /// <summary>
    /// Backing field for CurrentTAB. It holds TAB_NULL (0) until the first SwitchTab call writes it
    /// through the property.
    /// </summary>
    private TAB currentTAB;

    // 活动ScrollView对象
    public GameObject diamondGiftScrollViewGo;
    /// <summary>
    /// Pools for the three tabs fed through Syvenex_LoopScrollView in InitGift2. The diamond tab
    /// has no pool and keeps its rows in its grid.
    /// </summary>
    public GameObject catchPetGiftScrollViewGo;
    /// <summary>
    /// Scroll view root for the evolve tab. InitGift2 passes its Syvenex_LoopScrollView the evolve
    /// entries, with OnEvolveGiftItemInit as the row callback.
    /// </summary>
    public GameObject evolveGiftScrollViewGo;
    /// <summary>
    /// Scroll view root for the login tab, paired in InitGift2 with OnLoginGiftItemInit.
    /// </summary>
    public GameObject loginGiftScrollViewGo;

    // ScrollBar对象
    public UIScrollBar diamondGiftScrollBar;
    /// <summary>
    /// ResetScrollBar resets all four bars to full size and start position after every tab switch,
    /// whichever tab is shown.
    /// </summary>
    public UIScrollBar catchPetGiftScrollBar;
    public UIScrollBar evolveGiftScrollBar;
    public UIScrollBar loginGiftScrollBar;

    // 活动Grid对象
    public GameObject diamondGiftGridGo;
    /// <summary>
    /// Row parents. SetUnActive deactivates all four and SwitchTab reactivates exactly one. The
    /// item callbacks reparent each filled row under the matching grid.
    /// </summary>
    public GameObject catchPetGiftGridGo;
    public GameObject evolveGiftGridGo;
    public GameObject loginGiftGridGo;

    // tab栏背景对象
    public GameObject tabBgGo1;
    /// <summary>
    /// tabBgGo1 to tabBgGo4 map in order to the diamond, catch-pet, evolve and login tabs in
    /// OnTabClick. SwitchTab and SetUnActive swap each one's UISprite and UIButton normal sprite
    /// between the selected and unselected names.
    /// </summary>
    public GameObject tabBgGo2;
    public GameObject tabBgGo3;
    public GameObject tabBgGo4;

    // Title背景对象
    public GameObject titleBgGo;

    // 备注对象
    public UILabel contentLabel;

    // TAB
    public TAB CurrentTAB
    {
        get
        {
            return currentTAB;
        }

        // Setting CurrentTAB has no side effects; only SwitchTab changes the visible grid, title
        // and tab sprites.
        set
        {
            currentTAB = value;
        }
    }

    void Awake ()
	{
        // Awake runs when the component is created, before Start, so the static field points at
        // the newest popup from its first frame on.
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

    // 初始化
    public void Init()
    {
        // Rows and title labels are built before SwitchTab runs, because SwitchTab only toggles
        // grids and titles that already exist.
        InitGift2();
        // Init opens the popup on the diamond tab, which also schedules the first scroll bar
        // reset.
        SwitchTab(TAB.TAB_DIAMOND_GIFT);

        // Plain assignment to onClick replaces any handler already on these objects, so running
        // Init again does not stack click handlers on the tabs.
        UIEventListener.Get(tabBgGo1).onClick = OnTabClick;
        UIEventListener.Get(tabBgGo2).onClick = OnTabClick;
        UIEventListener.Get(tabBgGo3).onClick = OnTabClick;
        UIEventListener.Get(tabBgGo4).onClick = OnTabClick;
        // FindChild with a bare name looks only at direct children of the popup root, so the close
        // button must be named CloseBtSprite and sit right under it.
        UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
    }

    // 切换TAB按钮
    void OnTabClick(GameObject go)
    {
        // Tabs are matched by GameObject reference, not by name. Any sender other than the first
        // three tab objects, tabBgGo4 included, falls through to the login tab.
        if (go == tabBgGo1)
        {
            SwitchTab(TAB.TAB_DIAMOND_GIFT);
        }
        else if (go == tabBgGo2)
        {
            SwitchTab(TAB.TAB_CATCHPET_GIFT);
        }
        else if (go == tabBgGo3)
        {
            SwitchTab(TAB.TAB_EVOLVE_GIFT);
        }
        else
        {
            SwitchTab(TAB.TAB_LOGIN_GIFT);
        }
    }

    // 领取礼包：按钮只在完成且未领取时可按
    void OnGetClick(GameObject go)
    {
        // The button's parent is taken as the row root, so GetBtSprite must stay a direct child of
        // the row prefab for the lookups below to work.
        GameObject containerGo = go.transform.parent.gameObject;
        // The task ID is read back from the TaskIDLabel text that the item callbacks wrote.
        // int.Parse throws a FormatException if that text is not a plain integer.
        ActivityInfo activityInfo = ActivityInfoManager.getInstance().GetInfoByID(int.Parse(containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text));
        // This is the player's progress record for the same task. UpdateContainer only shows an
        // enabled claim button when this record exists, is finished and is not yet claimed.
        MyActivityInfo myActivityInfo = MyActivityInfoManager.getInstance().GetInfoByID(activityInfo.TaskID);
        // The reward is granted from the static ActivityInfo entry first, and only then is the
        // record marked as claimed.
        GameInfoManager.getInstance().GetTaskReward(activityInfo);
        // IsGet must be set before UpdateContainer runs. With the order reversed, the redraw would
        // still find the record unclaimed and leave the claim button enabled.
        myActivityInfo.IsGet = true;
        // The changed record is sent to AVOSCloudReq right after the local flag changes. This
        // method reads no result from that call and carries on at once.
        AVOSCloudReq.instance.UpdateActivityInfo(myActivityInfo);
        // Redraws only this row in place. The updated record turns it into the claimed state: the
        // button is visible but disabled, the count is hidden and IsGetSprite is shown.
        UpdateContainer(containerGo, activityInfo);
    }

    // 关闭
    void OnCloseClick(GameObject go)
    {
        // Marks in SceneManager that no UI is open, then frees unused assets and destroys the
        // popup GameObject together with all of its children.
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
        Release();
        Destroy(gameObject);
    }

    // 释放指令
    public void Release()
    {
        // Unity unloads assets that are no longer referenced, then GC.Collect forces a managed
        // collection. Both steps run on every close through OnCloseClick.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // 初始化活动
    public void InitGift()
    {
        // Read once for the whole pass. A null user is tolerated: the titles show 0 and the reward
        // slots keep whatever the prefab holds.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        // Walks every ActivityInfo in manager order. The TaskType string picks the tab, and any
        // type not named in a case is skipped.
        for(int i = 0; i < ActivityInfoManager.getInstance().GetInfoCount(); i++)
        {
            ActivityInfo activityInfo = ActivityInfoManager.getInstance().GetInfo(i);

            switch (activityInfo.TaskType)
            {
                case "钻石礼包":
                {
                    // Every diamond entry writes the same text, so the last write stands. It shows
                    // the user's AllHP, or 0 when there is no user info.
                    titleBgGo.transform.FindChild("Title1Label").GetComponent<UILabel>().text = "当前战力：" + (userInfo != null ? userInfo.AllHP.ToString() : "0");

                    // Each entry gets a fresh instance, parented under the diamond grid with unit
                    // scale and zero local position so that the grid decides its layout.
                    GameObject containerGo = Instantiate(Resources.Load("Prefabs/DiamondGiftItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
                    containerGo.name = "DiamondGiftItemContainer";
                    containerGo.transform.parent = diamondGiftGridGo.transform;
                    containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
                    containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

                    // 内容
                    containerGo.transform.FindChild("Label").GetComponent<UILabel>().text = activityInfo.TaskIntro + "：[fef42e][b]" + activityInfo.RewardValue1 + "[/b][-] 钻";

                    // AddChild registers the row with the UIGrid for positioning. Diamond rows
                    // have no task ID label or claim button, so UpdateContainer is not called for
                    // them.
                    diamondGiftGridGo.GetComponent<UIGrid>().AddChild(containerGo.transform);
                    
                    break;
                }
                case "捉宠礼包":
                {
                    // The title count comes from the fixed record 90201, not from the current
                    // entry's TaskID, so every catch-pet entry writes the same title text.
                    MyActivityInfo myActivityInfo = MyActivityInfoManager.getInstance().GetInfoByID(90201);

                    // Null-safe: without that record the title reads 0.
                    titleBgGo.transform.FindChild("Title2Label").GetComponent<UILabel>().text = "当前捉宠 " + (myActivityInfo != null ? myActivityInfo.Count1.ToString() : "0") + " 次";

                    GameObject containerGo = Instantiate(Resources.Load("Prefabs/CatchPetGiftItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
                    containerGo.name = "CatchPetGiftItemContainer";
                    containerGo.transform.parent = catchPetGiftGridGo.transform;
                    containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
                    containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

                    // 任务ID
                    containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = activityInfo.TaskID.ToString();
                    // 内容
                    containerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = activityInfo.TaskIntro;
                    
                    // 奖励
                    if (userInfo != null)
                    {
                        // rewardIndex ends as the last slot filled: 2 if slot 2 got a reward, else
                        // 1 if slot 1 did, else 0. Example: RewardType1 '金币', RewardType2 '空' and
                        // VIPRewardType2 '钻石' gives 2 for a VIP user and 1 for anyone else.
                        int rewardIndex = 0;
                        // A user counts as VIP only with a non-zero VipID and more than zero days
                        // left. With VipLeftDay at 0 the VIP reward columns are ignored even when
                        // VipID is set.
                        if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
                        {
                            // '空' marks an empty reward column. For a VIP user each slot prefers
                            // the normal reward and falls back to the VIP reward only when the
                            // normal one is '空', so a slot never shows both.
                            if (!activityInfo.RewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                                rewardIndex = 1;
                            }
                            else if (!activityInfo.VIPRewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1, activityInfo.VIPRewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1);
                                rewardIndex = 1;
                            }

                            // Slot 2 is decided independently of slot 1, so one row can pair a
                            // normal reward in one slot with a VIP reward in the other.
                            if (!activityInfo.RewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                                rewardIndex = 2;
                            }
                            else if (!activityInfo.VIPRewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2, activityInfo.VIPRewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2);
                                rewardIndex = 2;
                            }
                        }
                        else
                        {
                            // Users without active VIP only ever see the normal reward columns.
                            if (!activityInfo.RewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                                rewardIndex = 1;
                            }
                            // Not chained with else: both slots are checked, and whichever is
                            // checked last and filled sets rewardIndex.
                            if (!activityInfo.RewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                                rewardIndex = 2;
                            }
                        }

                        // With rewardIndex 0 neither case runs, and the slots keep the prefab's
                        // active state. With 2, both slots are shown even if slot 1 was '空', and
                        // slot 1 then keeps the prefab's own text and sprite.
                        switch (rewardIndex)
                        {
                            // Only slot 1 is visible. The background, label and sprite of slot 2
                            // are hidden together so no empty frame remains.
                            case 1:
                            {
                                containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(false);
                                containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(false);
                                containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(false);
                                break;    
                            }
                            case 2:
                            {
                                containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(true);
                                containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(true);
                                break;
                            }
                        }

                        // 等比缩减
                        GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
                        // Both sprites go through SetUiWidgetSize with width-based aspect and the
                        // value 50, whatever rewardIndex was, including a sprite that was just
                        // hidden.
                        GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
                    }


                    // UpdateContainer returns the object it was given. It sets the count text, the
                    // claim button and the claimed mark from the player's record for this TaskID.
                    containerGo = UpdateContainer(containerGo, activityInfo);

                    // The row is handed to the grid only after its content and state are set.
                    catchPetGiftGridGo.GetComponent<UIGrid>().AddChild(containerGo.transform);

                    break;
                }
                case "进化礼包":
                {
                    // Evolve rows follow the catch-pet steps, except that no title label is
                    // written for this tab.
                    GameObject containerGo = Instantiate(Resources.Load("Prefabs/EvolveGiftItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
                    containerGo.name = "EvolveGiftItemContainer";
                    containerGo.transform.parent = evolveGiftGridGo.transform;
                    containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
                    containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

                    // 任务ID
                    containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = activityInfo.TaskID.ToString();
                    // 内容
                    containerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = activityInfo.TaskIntro;

                    // 奖励
                    if (userInfo != null)
                    {
                        // The same reward-slot rules as in the catch-pet case above: VIP users
                        // fall back per slot to VIP rewards, and everyone else sees only the
                        // normal columns.
                        int rewardIndex = 0;
                        if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
                        {
                            if (!activityInfo.RewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                                rewardIndex = 1;
                            }
                            else if (!activityInfo.VIPRewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1, activityInfo.VIPRewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1);
                                rewardIndex = 1;
                            }

                            if (!activityInfo.RewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                                rewardIndex = 2;
                            }
                            else if (!activityInfo.VIPRewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2, activityInfo.VIPRewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2);
                                rewardIndex = 2;
                            }
                        }
                        else
                        {
                            if (!activityInfo.RewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                                rewardIndex = 1;
                            }
                            if (!activityInfo.RewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                                rewardIndex = 2;
                            }
                        }

                        switch (rewardIndex)
                        {
                            case 1:
                                {
                                    containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(false);
                                    containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(false);
                                    containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(false);
                                    break;
                                }
                            case 2:
                                {
                                    containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(true);
                                    break;
                                }
                        }

                        // 等比缩减
                        GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
                        GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
                    }


                    // Sets the evolve row's count, button and claimed mark from the player's
                    // record for its TaskID before it joins the grid.
                    containerGo = UpdateContainer(containerGo, activityInfo);

                    evolveGiftGridGo.GetComponent<UIGrid>().AddChild(containerGo.transform);

                    break;
                }
                case "登录礼包":
                {
                    MyActivityInfo myActivityInfo = MyActivityInfoManager.getInstance().GetInfoByID(90401);

                    // The login title shows the user's KeepLoginDays, or 0 when there is no user
                    // info.
                    titleBgGo.transform.FindChild("Title4Label").GetComponent<UILabel>().text = "连续登录 " + (userInfo != null ? userInfo.KeepLoginDays.ToString() : "0") + " 天";

                    GameObject containerGo = Instantiate(Resources.Load("Prefabs/LoginGiftItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
                    containerGo.name = "LoginGiftItemContainer";
                    containerGo.transform.parent = loginGiftGridGo.transform;
                    containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
                    containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

                    // 任务ID
                    containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = activityInfo.TaskID.ToString();
                    // 内容
                    containerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = activityInfo.TaskIntro;

                    // 奖励
                    if (userInfo != null)
                    {
                        // The same slot selection and visibility rules as in the catch-pet case.
                        int rewardIndex = 0;
                        if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
                        {
                            if (!activityInfo.RewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                                rewardIndex = 1;
                            }
                            else if (!activityInfo.VIPRewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1, activityInfo.VIPRewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1);
                                rewardIndex = 1;
                            }

                            if (!activityInfo.RewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                                rewardIndex = 2;
                            }
                            else if (!activityInfo.VIPRewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2, activityInfo.VIPRewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2);
                                rewardIndex = 2;
                            }
                        }
                        else
                        {
                            if (!activityInfo.RewardType1.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                                containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                                rewardIndex = 1;
                            }
                            if (!activityInfo.RewardType2.Equals("空"))
                            {
                                containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                                containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                                rewardIndex = 2;
                            }
                        }

                        switch (rewardIndex)
                        {
                            case 1:
                                {
                                    containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(false);
                                    containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(false);
                                    containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(false);
                                    break;
                                }
                            case 2:
                                {
                                    containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(true);
                                    containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(true);
                                    break;
                                }
                        }

                        // 等比缩减
                        GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
                        GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
                    }


                    // The login row's state comes from the player's record for this entry's
                    // TaskID.
                    containerGo = UpdateContainer(containerGo, activityInfo);

                    loginGiftGridGo.GetComponent<UIGrid>().AddChild(containerGo.transform);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Builds the rows that Init shows. One pass over ActivityInfoManager sorts entries by
    /// TaskType. Diamond rows are instantiated at once, while the other three types collect
    /// GiftItemData in separate lists that go to their scroll views after the loop.
    /// </summary>
    public void InitGift2()
    {
        // Each list keeps manager order for its own type. The index stored in GiftItemData is the
        // position in the full manager list, not in this list. Example: entries typed diamond,
        // catch-pet, catch-pet produce catch-pet data with i = 1 and i = 2.
        List<Syvenex_LoopItemData> activityCatchPetDatas = new List<Syvenex_LoopItemData>();
        List<Syvenex_LoopItemData> activityEvolveDatas = new List<Syvenex_LoopItemData>();
        List<Syvenex_LoopItemData> activityLoginDatas = new List<Syvenex_LoopItemData>();

        // This one UserInfo reference is stored in every GiftItemData, so the item callbacks read
        // VIP state and login days from this object rather than looking the user up again.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        for (int i = 0; i < ActivityInfoManager.getInstance().GetInfoCount(); i++)
        {
            ActivityInfo activityInfo = ActivityInfoManager.getInstance().GetInfo(i);

            switch (activityInfo.TaskType)
            {
                case "钻石礼包":
                    {
                        // This writes the same title text as in InitGift, once per diamond entry.
                        titleBgGo.transform.FindChild("Title1Label").GetComponent<UILabel>().text = "当前战力：" + (userInfo != null ? userInfo.AllHP.ToString() : "0");

                        GameObject containerGo = Instantiate(Resources.Load("Prefabs/DiamondGiftItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
                        containerGo.name = "DiamondGiftItemContainer";
                        // Diamond rows here are only parented under the grid. Unlike in InitGift,
                        // no UIGrid.AddChild call is made for them.
                        containerGo.transform.parent = diamondGiftGridGo.transform;
                        containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
                        containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

                        // 内容
                        containerGo.transform.FindChild("Label").GetComponent<UILabel>().text = activityInfo.TaskIntro + "：[fef42e][b]" + activityInfo.RewardValue1 + "[/b][-] 钻";

                        break;
                    }
                case "捉宠礼包":
                    {
                        // GiftItemData carries the manager index, the user and the entry through
                        // to OnCatchPetGiftItemInit.
                        activityCatchPetDatas.Add(new GiftItemData(i, userInfo, activityInfo));

                        break;
                    }
                case "进化礼包":
                    {
                        // Evolve entries go to their own list, read later by OnEvolveGiftItemInit.
                        activityEvolveDatas.Add(new GiftItemData(i, userInfo, activityInfo));

                        break;
                    }
                case "登录礼包":
                    {
                        // Login entries go to their own list, read later by OnLoginGiftItemInit.
                        activityLoginDatas.Add(new GiftItemData(i, userInfo, activityInfo));

                        break;
                    }
            }
        }

        // 捉宠礼包初始化操作
        catchPetGiftScrollViewGo.GetComponent<Syvenex_LoopScrollView>().Init(activityCatchPetDatas, OnCatchPetGiftItemInit);
        // 进化礼包初始化操作
        evolveGiftScrollViewGo.GetComponent<Syvenex_LoopScrollView>().Init(activityEvolveDatas, OnEvolveGiftItemInit);
        // 登录礼包初始化操作
        loginGiftScrollViewGo.GetComponent<Syvenex_LoopScrollView>().Init(activityLoginDatas, OnLoginGiftItemInit);
    }

    // 捉宠礼包操作
    public void OnCatchPetGiftItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
    {
        // The data is the GiftItemData that InitGift2 built for this row.
        GiftItemData giftData = data as GiftItemData;
        // The row object comes from item.widget and must carry a GiftItemContainer component. That
        // component's GameObject is the row being filled.
        GiftItemContainer giftContainer = item.widget.GetComponent<GiftItemContainer>();

        GameObject containerGo = giftContainer.gameObject;
        UserInfo userInfo = giftData.userInfo;
        ActivityInfo activityInfo = giftData.activityInfo;
        // i is the entry's index in ActivityInfoManager. It only feeds the button depths below.
        int i = giftData.i;

        // As in InitGift, the catch-pet title reads the fixed record 90201, so every row callback
        // rewrites the same title.
        MyActivityInfo myActivityInfo = MyActivityInfoManager.getInstance().GetInfoByID(90201);

        // Without the record the title shows 0.
        titleBgGo.transform.FindChild("Title2Label").GetComponent<UILabel>().text = "当前捉宠 " + (myActivityInfo != null ? myActivityInfo.Count1.ToString() : "0") + " 次";

        // 名字修改
        containerGo.name = "CatchPetGiftItemContainer";
        // 父类节点设置
        containerGo.transform.parent = catchPetGiftGridGo.transform;
        // Scale and position are reset on every callback, after the row is placed under the
        // catch-pet grid.
        containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
        containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

        // 任务ID
        containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = activityInfo.TaskID.ToString();
        // 内容
        containerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = activityInfo.TaskIntro;

        // 设置按钮层级
        containerGo.transform.FindChild("GetBtSprite").GetComponent<UISprite>().depth = 12631 + i;
        // The text sprite sits one depth above its button so it draws on top. Example: i = 4 gives
        // the button 12635 and its text 12636.
        containerGo.transform.FindChild("GetBtSprite/GetTxtSprite").GetComponent<UISprite>().depth = 12632 + i;

        // 奖励
        if (userInfo != null)
        {
            // Reward slots are chosen exactly as in InitGift's catch-pet case. Per slot, a VIP
            // user gets the normal reward or, when that is '空', the VIP one.
            int rewardIndex = 0;
            if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
            {
                if (!activityInfo.RewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                    rewardIndex = 1;
                }
                else if (!activityInfo.VIPRewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1, activityInfo.VIPRewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1);
                    rewardIndex = 1;
                }

                if (!activityInfo.RewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                    rewardIndex = 2;
                }
                else if (!activityInfo.VIPRewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2, activityInfo.VIPRewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2);
                    rewardIndex = 2;
                }
            }
            else
            {
                if (!activityInfo.RewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                    rewardIndex = 1;
                }
                if (!activityInfo.RewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                    rewardIndex = 2;
                }
            }

            // With rewardIndex 0 slot visibility is not touched. If this row object was filled
            // before, it keeps whatever that earlier fill set.
            switch (rewardIndex)
            {
                case 1:
                    {
                        containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(false);
                        containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(false);
                        containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(false);
                        break;
                    }
                case 2:
                    {
                        containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(true);
                        break;
                    }
            }

            // 等比缩减
            GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
            // Both reward sprites are sized whatever rewardIndex is.
            GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
        }


        // State is refreshed after the reward slots, so the button, count and claimed mark match
        // the player's current record for this TaskID.
        containerGo = UpdateContainer(containerGo, activityInfo);
        // Assigning onClick replaces any earlier handler on a refilled row, so one click calls
        // OnGetClick once rather than once per fill.
        UIEventListener.Get(containerGo.transform.FindChild("GetBtSprite").gameObject).onClick = OnGetClick;
    }

    // 进化礼包操作
    public void OnEvolveGiftItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
    {
        // This callback follows the same flow as OnCatchPetGiftItemInit, but it writes no title
        // label.
        GiftItemData giftData = data as GiftItemData;
        GiftItemContainer giftContainer = item.widget.GetComponent<GiftItemContainer>();

        GameObject containerGo = giftContainer.gameObject;
        UserInfo userInfo = giftData.userInfo;
        ActivityInfo activityInfo = giftData.activityInfo;
        // The manager index is used only for the button depths.
        int i = giftData.i;

        // 名字修改
        containerGo.name = "EvolveGiftItemContainer";
        // 父类节点设置
        containerGo.transform.parent = evolveGiftGridGo.transform;
        // Scale and position are reset on every fill, after the row is placed under the evolve
        // grid.
        containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
        containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

        // 任务ID
        containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = activityInfo.TaskID.ToString();
        // 内容
        containerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = activityInfo.TaskIntro;

        // 设置按钮层级
        containerGo.transform.FindChild("GetBtSprite").GetComponent<UISprite>().depth = 12631 + i;
        // The same depth scheme applies: the text at 12632 + i sits over the button at 12631 + i.
        containerGo.transform.FindChild("GetBtSprite/GetTxtSprite").GetComponent<UISprite>().depth = 12632 + i;

        // 奖励
        if (userInfo != null)
        {
            // The reward slots follow the same VIP fallback and rewardIndex rules as the catch-pet
            // callback.
            int rewardIndex = 0;
            if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
            {
                if (!activityInfo.RewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                    rewardIndex = 1;
                }
                else if (!activityInfo.VIPRewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1, activityInfo.VIPRewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1);
                    rewardIndex = 1;
                }

                if (!activityInfo.RewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                    rewardIndex = 2;
                }
                else if (!activityInfo.VIPRewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2, activityInfo.VIPRewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2);
                    rewardIndex = 2;
                }
            }
            else
            {
                if (!activityInfo.RewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                    rewardIndex = 1;
                }
                if (!activityInfo.RewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                    rewardIndex = 2;
                }
            }

            // Slot visibility follows rewardIndex. A value of 0 leaves the row as it was.
            switch (rewardIndex)
            {
                case 1:
                    {
                        containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(false);
                        containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(false);
                        containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(false);
                        break;
                    }
                case 2:
                    {
                        containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(true);
                        break;
                    }
            }

            // 等比缩减
            GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
            GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
        }

        // Sets the count, button and claimed mark from the player's record for this entry.
        containerGo = UpdateContainer(containerGo, activityInfo);
        // Replacing rather than adding the handler keeps one OnGetClick per click on a refilled
        // row.
        UIEventListener.Get(containerGo.transform.FindChild("GetBtSprite").gameObject).onClick = OnGetClick;
    }

    // 登录礼包操作
    public void OnLoginGiftItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
    {
        // This is the login version of the catch-pet callback. Its title is built from the stored
        // user's KeepLoginDays.
        GiftItemData giftData = data as GiftItemData;
        GiftItemContainer giftContainer = item.widget.GetComponent<GiftItemContainer>();

        GameObject containerGo = giftContainer.gameObject;
        UserInfo userInfo = giftData.userInfo;
        ActivityInfo activityInfo = giftData.activityInfo;
        int i = giftData.i;

        MyActivityInfo myActivityInfo = MyActivityInfoManager.getInstance().GetInfoByID(90401);

        // This uses the UserInfo captured in InitGift2, so the day count is the one read when the
        // rows were built.
        titleBgGo.transform.FindChild("Title4Label").GetComponent<UILabel>().text = "连续登录 " + (userInfo != null ? userInfo.KeepLoginDays.ToString() : "0") + " 天";

        // 名字修改
        containerGo.name = "LoginGiftItemContainer";
        // 父类节点设置
        containerGo.transform.parent = loginGiftGridGo.transform;
        // Scale and position are reset each time, after the row is placed under the login grid.
        containerGo.transform.localScale = new Vector3(1f, 1f, 1f);
        containerGo.transform.localPosition = new Vector3(0f, 0f, 0f);

        // 任务ID
        containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = activityInfo.TaskID.ToString();
        // 内容
        containerGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = activityInfo.TaskIntro;

        // 设置按钮层级
        containerGo.transform.FindChild("GetBtSprite").GetComponent<UISprite>().depth = 12631 + i;
        // The button text is drawn one depth above the button, offset by the manager index i.
        containerGo.transform.FindChild("GetBtSprite/GetTxtSprite").GetComponent<UISprite>().depth = 12632 + i;

        // 奖励
        if (userInfo != null)
        {
            // The same reward-slot selection as in the other two callbacks.
            int rewardIndex = 0;
            if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
            {
                if (!activityInfo.RewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                    rewardIndex = 1;
                }
                else if (!activityInfo.VIPRewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1, activityInfo.VIPRewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType1, activityInfo.VIPRewardID1);
                    rewardIndex = 1;
                }

                if (!activityInfo.RewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                    rewardIndex = 2;
                }
                else if (!activityInfo.VIPRewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2, activityInfo.VIPRewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.VIPRewardType2, activityInfo.VIPRewardID2);
                    rewardIndex = 2;
                }
            }
            else
            {
                if (!activityInfo.RewardType1.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel1").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType1, activityInfo.RewardID1, activityInfo.RewardValue1);
                    containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType1, activityInfo.RewardID1);
                    rewardIndex = 1;
                }
                if (!activityInfo.RewardType2.Equals("空"))
                {
                    containerGo.transform.FindChild("RewardLabel2").GetComponent<UILabel>().text = GetRewardName(activityInfo.RewardType2, activityInfo.RewardID2, activityInfo.RewardValue2);
                    containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>().spriteName = GetRewardResName(activityInfo.RewardType2, activityInfo.RewardID2);
                    rewardIndex = 2;
                }
            }

            // rewardIndex 1 hides slot 2, 2 shows both slots, and 0 changes nothing.
            switch (rewardIndex)
            {
                case 1:
                    {
                        containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(false);
                        containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(false);
                        containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(false);
                        break;
                    }
                case 2:
                    {
                        containerGo.transform.FindChild("RewardBgSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite1").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardBgSprite2").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardLabel2").gameObject.SetActive(true);
                        containerGo.transform.FindChild("RewardSprite2").gameObject.SetActive(true);
                        break;
                    }
            }

            // 等比缩减
            GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite1").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
            // Both reward sprites are sized whether or not they are shown.
            GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite2").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 50);
        }


        // The row state follows the player's record for this TaskID.
        containerGo = UpdateContainer(containerGo, activityInfo);
        // Assignment keeps a single claim handler on the button.
        UIEventListener.Get(containerGo.transform.FindChild("GetBtSprite").gameObject).onClick = OnGetClick;
    }

    // 释放礼包
    private void ReleaseGift()
    {
        // Removes and destroys every row in the four grids. The child count is read into i once,
        // and Unity defers Destroy to the end of the frame, so the loop indexes children by
        // position up to that starting count.
        for (int i = diamondGiftGridGo.transform.childCount, j = 0; j < i; j++)
        {
            GameObject childGo = diamondGiftGridGo.transform.GetChild(j).gameObject;
            diamondGiftGridGo.GetComponent<UIGrid>().RemoveChild(childGo.transform);
            Destroy(childGo);
        }

        // The same removal for the catch-pet grid.
        for (int i = catchPetGiftGridGo.transform.childCount, j = 0; j < i; j++)
        {
            GameObject childGo = catchPetGiftGridGo.transform.GetChild(j).gameObject;
            catchPetGiftGridGo.GetComponent<UIGrid>().RemoveChild(childGo.transform);
            Destroy(childGo);
        }

        // The same removal for the evolve grid.
        for (int i = evolveGiftGridGo.transform.childCount, j = 0; j < i; j++)
        {
            GameObject childGo = evolveGiftGridGo.transform.GetChild(j).gameObject;
            evolveGiftGridGo.GetComponent<UIGrid>().RemoveChild(childGo.transform);
            Destroy(childGo);
        }

        // The same removal for the login grid.
        for (int i = loginGiftGridGo.transform.childCount, j = 0; j < i; j++)
        {
            GameObject childGo = loginGiftGridGo.transform.GetChild(j).gameObject;
            loginGiftGridGo.GetComponent<UIGrid>().RemoveChild(childGo.transform);
            Destroy(childGo);
        }
    }

    // 切换TAB
    public void SwitchTab(TAB currentTAB)
    {
        // The server entry is read at ServerID - 1, so server ID 1 reads entry 0.
        int serverID = UserInfoManager.getInstance().GetInfo().ServerID;
        ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfo(serverID - 1);

        // 所有取消
        SetUnActive();

        // The tab is stored through the property, and the switch below reads it back.
        CurrentTAB = currentTAB;

        // Each case shows one grid, marks its tab as selected, reveals the title children whose
        // names contain that tab's TitleN, and sets the notice text.
        switch (CurrentTAB)
        {
            case TAB.TAB_DIAMOND_GIFT:
                {
                    diamondGiftGridGo.SetActive(true);
                    // Both the sprite and the UIButton normal sprite change. Setting only
                    // spriteName would be undone when the button returns to its normal state after
                    // hover or press.
                    tabBgGo1.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_selected";
                    tabBgGo1.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_selected";

                    // Names are matched with Contains, so every child with Title1 anywhere in its
                    // name is shown, including the Title1Label that InitGift2 fills.
                    for (int i = 0; i < titleBgGo.transform.childCount; i++)
                    {
                        GameObject childGo = titleBgGo.transform.GetChild(i).gameObject;
                        if (childGo.name.Contains("Title1"))
                        {
                            childGo.SetActive(true);
                        }
                    }

                    // Without a server entry the notice label keeps the text it already had.
                    if (serverInfo != null)
                    {
                        // ActivityTime goes on the first line and the tab-specific notice on the
                        // second.
                        contentLabel.text = "活动时间：" + serverInfo.ActivityTime + "\n" + "活动时间内所有玩家达到对应战力，公测免费返还钻石！";
                    }

                    break;
                }
            case TAB.TAB_CATCHPET_GIFT:
                {
                    // Catch-pet tab: its grid, tab sprite, Title2 children and notice.
                    catchPetGiftGridGo.SetActive(true);
                    tabBgGo2.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_selected";
                    tabBgGo2.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_selected";

                    for (int i = 0; i < titleBgGo.transform.childCount; i++)
                    {
                        GameObject childGo = titleBgGo.transform.GetChild(i).gameObject;
                        if (childGo.name.Contains("Title2"))
                        {
                            childGo.SetActive(true);
                        }
                    }

                    if (serverInfo != null)
                    {
                        contentLabel.text = "活动时间：" + serverInfo.ActivityTime + "\n" + "活动时间内所有玩家累计抓宠次数达到指定要求，即可领取对应抓宠礼包！";
                    }

                    break;
                }
            case TAB.TAB_EVOLVE_GIFT:
                {
                    // Evolve tab: its grid, tab sprite, Title3 children and notice.
                    evolveGiftGridGo.SetActive(true);
                    tabBgGo3.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_selected";
                    tabBgGo3.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_selected";

                    for (int i = 0; i < titleBgGo.transform.childCount; i++)
                    {
                        GameObject childGo = titleBgGo.transform.GetChild(i).gameObject;
                        if (childGo.name.Contains("Title3"))
                        {
                            childGo.SetActive(true);
                        }
                    }

                    if (serverInfo != null)
                    {
                        contentLabel.text = "活动时间：" + serverInfo.ActivityTime + "\n" + "活动时间内所有玩家宠物达到指定要求，即可领取对应进化礼包！";
                    }

                    break;
                }
            case TAB.TAB_LOGIN_GIFT:
                {
                    // Login tab: its grid, tab sprite, Title4 children and notice.
                    loginGiftGridGo.SetActive(true);
                    tabBgGo4.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_selected";
                    tabBgGo4.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_selected";

                    for (int i = 0; i < titleBgGo.transform.childCount; i++)
                    {
                        GameObject childGo = titleBgGo.transform.GetChild(i).gameObject;
                        if (childGo.name.Contains("Title4"))
                        {
                            childGo.SetActive(true);
                        }
                    }

                    if (serverInfo != null)
                    {
                        contentLabel.text = "活动时间：" + serverInfo.ActivityTime + "\n" + "活动时间内连续登录奖励，若其中某一天未领取奖励则次日将从第一日算起！";
                    }
                    
                    break;
                }
        }

        // The bars are reset in a coroutine instead of inline, so the reset lands after this
        // frame's grid activation. No case runs for TAB_NULL, but the reset still starts.
        StartCoroutine(ResetScrollBar());
    }

    // 重设ScrollBar
    IEnumerator ResetScrollBar()
    {
        // WaitForSeconds(0) still suspends the coroutine until a later frame, which lets the grids
        // that SwitchTab just activated update before the bars are touched.
        yield return new WaitForSeconds(0f);

        // barSize 1 and value 0 put each bar at full size and at its start. All four bars are
        // reset, whether or not their tab is shown.
        diamondGiftScrollBar.barSize = 1;
        diamondGiftScrollBar.value = 0;

        catchPetGiftScrollBar.barSize = 1;
        catchPetGiftScrollBar.value = 0;

        evolveGiftScrollBar.barSize = 1;
        evolveGiftScrollBar.value = 0;

        loginGiftScrollBar.barSize = 1;
        loginGiftScrollBar.value = 0;

        // The message is logged only when GameManager.IsDebug is set.
        if (GameManager.IsDebug)
        {
            Debug.Log("滚动条置顶");
        }
    }

    // 重设
    void SetUnActive()
    {
        // Every title child is hidden first, so SwitchTab can then reveal just the set for one
        // tab.
        for (int i = 0; i < titleBgGo.transform.childCount; i++)
        {
            GameObject childGo = titleBgGo.transform.GetChild(i).gameObject;
            childGo.SetActive(false);
        }

        // Each grid is deactivated and its tab set to the unselected name on both UISprite and
        // UIButton. This mirrors what SwitchTab sets for the chosen tab.
        diamondGiftGridGo.SetActive(false);
        tabBgGo1.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_unselected";
        tabBgGo1.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_unselected";

        catchPetGiftGridGo.SetActive(false);
        tabBgGo2.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_unselected";
        tabBgGo2.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_unselected";

        evolveGiftGridGo.SetActive(false);
        tabBgGo3.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_unselected";
        tabBgGo3.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_unselected";

        loginGiftGridGo.SetActive(false);
        tabBgGo4.GetComponent<UISprite>().spriteName = "bt_activity_popup_tab_unselected";
        tabBgGo4.GetComponent<UIButton>().normalSprite = "bt_activity_popup_tab_unselected";
    }

    // 获取奖品名字
    string GetRewardName(string strRewardType, int nRewardID, int nRewardValue)
    {
        // 'None' is returned for '宠物' and for any type not listed. Example: type '金币' with value
        // 500 gives '金币x500'. nRewardID is read only for '道具'.
        string rewardName = "None";

        switch (strRewardType)
        {
            case "金币":
                {
                    rewardName = "金币x" + nRewardValue;
                    break;
                }
            case "钻石":
                {
                    rewardName = "钻石x" + nRewardValue;
                    break;
                }
            case "道具":
                {
                    // Prop rewards look up the ShopPropInfo by reward ID and put its Name before
                    // the count, for example Name plus 'x2'.
                    ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance().GetInfoByID(nRewardID);
                    rewardName = shopPropInfo.Name + "x" + nRewardValue;
                    break;
                }
            case "宠物":
                {

                    // '宠物' sets nothing and leaves 'None'.
                    break;
                }
            case "元素石包":
                {
                    // The fixed pack label is followed by the count.
                    rewardName = "元素石包x" + nRewardValue;
                    break;
                }
        }

        return rewardName;
    }

    // 获取奖励资源名字
    string GetRewardResName(string strRewardType, int nRewardID)
    {
        // Returns the sprite name for a reward's icon, with the same 'None' default for '宠物' and
        // for unlisted types.
        string rewardName = "None";

        switch (strRewardType)
        {
            case "金币":
                {
                    rewardName = "icon_coin";
                    break;
                }
            case "钻石":
                {
                    rewardName = "icon_diamond";
                    break;
                }
            case "道具":
                {
                    // Prop icons use the prop's Name as the sprite name, so the sprite's atlas
                    // needs an entry under exactly that name.
                    ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance().GetInfoByID(nRewardID);
                    rewardName = shopPropInfo.Name;
                    break;
                }
            case "宠物":
                {

                    break;
                }
            case "元素石包":
                {
                    // The type string itself serves as the sprite name for this type.
                    rewardName = strRewardType;
                    break;
                }
        }

        return rewardName;
    }

    /// <summary>
    /// 更新容器
    /// </summary>
    /// <param name="containerGo"></param>
    /// <param name="activityInfo"></param>
    public GameObject UpdateContainer(GameObject containerGo, ActivityInfo activityInfo)
    {
        // The row's state comes from the player's record for this TaskID. A missing record is
        // shown as no progress.
        MyActivityInfo myActivityInfo = MyActivityInfoManager.getInstance().GetInfoByID(activityInfo.TaskID);
        
        // No record: the count shows 0 against the target, and neither a button nor a claimed mark
        // is shown. Example: TargetValue1 10 shows '0 / 10'.
        if (myActivityInfo == null)
        {
            containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(false);
            containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(true);
            containerGo.transform.FindChild("CountLabel1").GetComponent<UILabel>().text = "0" + " / " + activityInfo.TargetValue1;
            containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
        }
        else
        {
            // Unclaimed record: the progress text shows while the task is unfinished; otherwise an
            // enabled claim button replaces the count.
            if (!myActivityInfo.IsGet)
            {
                if (!myActivityInfo.IsFinished)
                {
                    containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(false);
                    containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(true);
                    // Example: Count1 3 and TargetValue1 10 give '3 / 10'.
                    containerGo.transform.FindChild("CountLabel1").GetComponent<UILabel>().text = myActivityInfo.Count1 + " / " + activityInfo.TargetValue1;
                    containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
                }
                else if (myActivityInfo.IsFinished)
                {
                    // Only this branch leaves the button both visible and enabled, which is the
                    // one state in which OnGetClick can fire for this row.
                    containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(true);
                    containerGo.transform.FindChild("GetBtSprite").GetComponent<UIButton>().isEnabled = true;
                    containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(false);
                    containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
                }
            }
            else if (myActivityInfo.IsGet)
            {
                // Claimed: the button stays visible but disabled, beside IsGetSprite. IsFinished
                // is not checked once IsGet is set.
                containerGo.transform.FindChild("GetBtSprite").gameObject.SetActive(true);
                containerGo.transform.FindChild("GetBtSprite").GetComponent<UIButton>().isEnabled = false;
                containerGo.transform.FindChild("CountLabel1").gameObject.SetActive(false);
                containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(true);
            }
        }

        // The argument is returned so callers can assign it back.
        return containerGo;
    }

    // 活动tab类型
    public enum TAB
    {
        /// <summary>
        /// TAB_NULL is the value of an unset field. SwitchTab has no case for it, so passing it
        /// leaves every grid hidden after SetUnActive.
        /// </summary>
        TAB_NULL = 0,
        /// <summary>
        /// Values 1 to 4 follow tabBgGo1 to tabBgGo4 and the Title1 to Title4 children.
        /// </summary>
        TAB_DIAMOND_GIFT = 1,
        TAB_CATCHPET_GIFT = 2,
        TAB_EVOLVE_GIFT = 3,
        TAB_LOGIN_GIFT = 4,
    }
}
