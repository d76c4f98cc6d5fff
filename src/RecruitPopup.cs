/*
 * Runs the recruit popup for one of three currencies. InitRecruitList builds two rows, a single
 * draw and a ten-draw, and writes the row index and price into labels that OnBuyClick later reads
 * back. OnBuyClick charges the player, sends the user info, rolls each draw through
 * GetRecruitReward (which uses GetPetId and GetPetNumber for pet results) and hands the batch to
 * the reward popup. nRecruitTypeIndex is the shared state, and InitRecruitList must set it before
 * any buy click. OnCloseClick destroys the rows through ReleaseRecruitList, so the next
 * InitRecruitList starts from an empty grid.
 */
using UnityEngine;
using Assets.Script.Serialize;
using Assets.Script.Model;
using AVOSCloud;

/// <summary>
/// 招募界面
/// </summary>
public class RecruitPopup : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so the popup that awoke last is the one that other code reaches.
    /// </summary>
    public static RecruitPopup instance;
    /// <summary>
    /// Its vertical scroll bar is reset to 0 by InitRecruitList after the list is filled.
    /// </summary>
    public GameObject scrollViewGo;
    /// <summary>
    /// Holds the recruit rows and must carry a UIGrid. Child 0 must be the single-draw row, because
    /// the guide buttons are taken from GetChild(0).
    /// </summary>
    public GameObject gridGo;
    public UISprite titleSprite;

    /// <summary>
    /// Buy button of the first grid row, looked up at the end of InitRecruitList; guide1029 is set
    /// to the same object.
    /// </summary>
    private GameObject guide1026;
    private GameObject guide1029;
    public GameObject guide1053;
    public GameObject guide1054;

    //当前扭蛋机：0 钻石，1 声望，2 金币
    private int nRecruitTypeIndex;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    
    //初始化
    public void Init()
    {
    
    }

    //释放
    public void Release()
    {
        // Only tears down the rows. The close tween and the UI state are handled by OnCloseClick,
        // which calls this first.
        ReleaseRecruitList();
    }

    //初始化招募界面
    public void InitRecruitList(int nIndex)
    {
        //物品价格
        int itemPrice = 0;

        // Stored for OnBuyClick, which uses it to pick the currency to check and charge. A value
        // outside 0 to 2 leaves the title unchanged and gives the rows no type text and a price of
        // 0.
        nRecruitTypeIndex = nIndex;
        // UIEventListener.onClick is a delegate field, so assigning with = replaces any handler
        // from an earlier open instead of stacking a second one.
        UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/CloseBtSprite").gameObject).onClick = OnCloseClick;

        switch(nIndex)
        {
            case 0:
                titleSprite.spriteName = "txt_recruit_scene_title_diamond";
            break;
            case 1:
                titleSprite.spriteName = "txt_recruit_scene_title_fame";
            break;
            case 2:
                titleSprite.spriteName = "txt_recruit_scene_title_coin";
            break;
        }

        // Row 0 is the single draw and row 1 the ten-draw. OnBuyClick tells them apart only by the
        // IndexLabel text written below.
        for(int i = 0; i < 2; i++)
        {
            // The as-cast yields null when the clone is not a GameObject, and the null check then
            // skips that row.
            GameObject go = Instantiate(Resources.Load("Prefabs/RecruitItem2Container3"), Vector3.zero, Quaternion.identity) as GameObject;
            if(go != null)
            {
                // Appending the loop index gives each row a distinct name: RecruitItem2Container0
                // and RecruitItem2Container1.
                go.name = "RecruitItem2Container" + i;
                go.transform.parent = gridGo.transform;
                go.transform.localScale = new Vector3(1f,1f,1f);
                go.transform.localPosition = new Vector3(0f, 0f, 0f);
            
                //名字下标
                go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString();

                // The currency sets only the type text, the money icon and the prop sprite here;
                // the price and the tip come from the row switch below.
                switch(nIndex)
                {
                    case 0:
                        go.transform.FindChild("TypeLabel").GetComponent<UILabel>().text = "钻石招募";
                        go.transform.FindChild("MoneySprite").GetComponent<UISprite>().spriteName = "icon_diamond";
                        go.transform.FindChild("PropSprite").GetComponent<UISprite>().spriteName = "大师球";
                        break;
                    case 1:
                        go.transform.FindChild("TypeLabel").GetComponent<UILabel>().text = "声望招募";
                        go.transform.FindChild("MoneySprite").GetComponent<UISprite>().spriteName = "icon_fame";
                        go.transform.FindChild("PropSprite").GetComponent<UISprite>().spriteName = "高级球";
                        break;
                    case 2:
                        go.transform.FindChild("TypeLabel").GetComponent<UILabel>().text = "金币招募";
                        go.transform.FindChild("MoneySprite").GetComponent<UISprite>().spriteName = "icon_coin";
                        go.transform.FindChild("PropSprite").GetComponent<UISprite>().spriteName = "精灵球";
                    break;
                }

                //初始化信息对象表现
                switch(i)
                {
                    // Single-draw row: the info background and the pet text sprite are hidden,
                    // because only the ten-draw row fills in a tip.
                    case 0:
                        go.transform.FindChild("TimesLabel").GetComponent<UILabel>().text = "单次";
                        go.transform.FindChild("InfoBgSprite").gameObject.SetActive(false);
                        go.transform.FindChild("PetTxtSprite").gameObject.SetActive(false);

                        switch(nIndex)
                        {
                            case 0:
                                go.transform.FindChild("PropNameLabel").GetComponent<UILabel>().text = "能量巧克力";
                                // Single-draw prices are 288 for diamond and 10000 for fame or
                                // coin. itemPrice is shared by both rows, but each row assigns it
                                // for currencies 0 to 2 before it is written to PriceLabel.
                                itemPrice = 288;
                                break;
                            case 1:
                                go.transform.FindChild("PropNameLabel").GetComponent<UILabel>().text = "果汁软糖";
                                itemPrice = 10000;
                            break;
                            case 2:
                                go.transform.FindChild("PropNameLabel").GetComponent<UILabel>().text = "野果";
                                itemPrice = 10000;
                            break;
                        }
                    break;
                    // Ten-draw row: shows the guaranteed-pet tip, and for fame and coin also
                    // recolours the tip label white.
                    case 1:
                        go.transform.FindChild("TimesLabel").GetComponent<UILabel>().text = "十次";
                        switch(nIndex)
                        {
                            case 0:
                                go.transform.FindChild("PetTxtSprite").GetComponent<UISprite>().spriteName = "txt_recruit_scene_blue_orange";
                                go.transform.FindChild("InfoBgSprite/TipLabel").GetComponent<UILabel>().text = "必定出现1只紫色宠物";
                                go.transform.FindChild("PropNameLabel").GetComponent<UILabel>().text = "能量巧克力";
                                // The diamond ten-draw costs 2590, a little under ten single draws
                                // at 288 (2880).
                                itemPrice = 2590;
                            break;
                            case 1:
                                go.transform.FindChild("PetTxtSprite").GetComponent<UISprite>().spriteName = "txt_recruit_scene_white_orange";
                                go.transform.FindChild("InfoBgSprite/TipLabel").GetComponent<UILabel>().color = Color.white;
                                go.transform.FindChild("InfoBgSprite/TipLabel").GetComponent<UILabel>().text = "必定出现1只白色宠物";
                                go.transform.FindChild("PropNameLabel").GetComponent<UILabel>().text = "果汁软糖";
                                // Fame and coin ten-draws cost 10000 * 9 = 90000, the price of
                                // nine single draws for ten results.
                                itemPrice = 10000 * 9;
                            break;
                            case 2:
                                go.transform.FindChild("PetTxtSprite").GetComponent<UISprite>().spriteName = "txt_recruit_scene_white_orange";
                                go.transform.FindChild("InfoBgSprite/TipLabel").GetComponent<UILabel>().color = Color.white;
                                go.transform.FindChild("InfoBgSprite/TipLabel").GetComponent<UILabel>().text = "必定出现1只白色宠物";
                                go.transform.FindChild("PropNameLabel").GetComponent<UILabel>().text = "野果";
                                itemPrice = 10000 * 9;
                            break;
                        }
                        break;
                }

                // This label is the only place the price is kept. OnBuyClick parses the text back
                // with int.Parse, so it must stay a plain integer string.
                go.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = itemPrice.ToString();
                // Every row's buy button goes to the same handler, which finds its row through the
                // button's parent.
                UIEventListener.Get(go.transform.FindChild("BuyBtSprite").gameObject).onClick = OnBuyClick;

                gridGo.GetComponent<UIGrid>().AddChild(go.transform);
                // repositionNow asks the UIGrid to lay out its children again on its next update
                // rather than at once.
                gridGo.GetComponent<UIGrid>().repositionNow = true;
            }
        }

        // Puts the scroll bar back at its zero end each time the list is rebuilt.
        scrollViewGo.GetComponent<UIScrollView>().verticalScrollBar.value = 0;

        //新手引导初始化
        guide1026 = gridGo.transform.GetChild(0).FindChild("BuyBtSprite").gameObject;
        // Both guide steps target the buy button of the single-draw row.
        guide1029 = guide1026;
    }

    /// <summary>
    /// A row's buy button: row 0 draws once, row 1 ten times, at the price the row shows, paid in
    /// the machine's currency. Then the reward popup reveals and grants the draws.
    /// </summary>
    private void OnBuyClick(GameObject go)
    {
        // Reads the draw count back from the row: IndexLabel "0" means one draw, and any other
        // text means ten.
        int nTimes = go.transform.parent.FindChild("IndexLabel").GetComponent<UILabel>().text == "0" ? 1 : 10;
        // Example: on the diamond ten-draw row PriceLabel reads "2590", so nPrice is 2590.
        int nPrice = int.Parse(go.transform.parent.FindChild("PriceLabel").GetComponent<UILabel>().text);

        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        // 新手引导的金币、钻石单抽（奖励由引导定好，见GetRecruitReward）不花钱
        if(nTimes == 1 && userInfo.GuideID == 5 && (userInfo.StepID == 503039 || userInfo.StepID == 505043))
        {
            // The price is set to 0 before the balance check, so at these guide steps even a
            // player with no currency passes it.
            nPrice = 0;
        }
        // The balance is chosen by the stored index: 0 is diamond, 1 is fame, and any other value
        // is coin.
        int nMoney = nRecruitTypeIndex == 0 ? userInfo.Diamond : (nRecruitTypeIndex == 1 ? userInfo.Fame : userInfo.Coin);
        // Not enough currency: a tip naming the currency is shown, and the method returns before
        // anything is charged or drawn.
        if(nMoney < nPrice)
        {
            // The names follow the index order, so arrMoneyName[nRecruitTypeIndex] names the same
            // currency as nMoney.
            string[] arrMoneyName = { "钻石", "声望", "金币" };
            GameInfoManager.getInstance().AddTip(arrMoneyName[nRecruitTypeIndex] + "不足");
            return;
        }
        // Deducts from the same currency that the balance check used.
        switch(nRecruitTypeIndex)
        {
            case 0:
                userInfo.Diamond -= nPrice;
                break;
            case 1:
                userInfo.Fame -= nPrice;
                break;
            case 2:
                userInfo.Coin -= nPrice;
                break;
        }
        // The reduced balance is passed to UpdateUserInfo before any reward is rolled.
        AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);

        // getPets[k] counts the pets of growth 50+10k drawn so far; the tenth draw's guarantee
        // reads it.
        bool bGotPet = false;
        // The five slots correspond to the pet id endings 50, 60, 70, 80 and 90 that GetPetId
        // produces.
        int[] getPets = new int[5];
        MyRecruitRewardInfo[] arrRewardInfo = new MyRecruitRewardInfo[nTimes];
        // Draws run in order from 0 to nTimes - 1. The draw with index 9, the tenth of a ten-draw,
        // therefore sees the counts from the nine draws before it.
        for(int t = 0; t < nTimes; t++)
        {
            arrRewardInfo[t] = GetRecruitReward(nRecruitTypeIndex, t, bGotPet, getPets);
            if(arrRewardInfo[t].Type == "宠物")
            {
                bGotPet = true;
                // Example: pet id 101270 gives 1270 % 100 = 70, then (70 - 50) / 10 = 2, so
                // getPets[2] is incremented. petNumber * 100 never changes the last two digits.
                getPets[((arrRewardInfo[t].Id - 100000) % 100 - 50) / 10]++;
            }
        }
        // The whole batch is handed to the manager before the reward popup is opened and
        // initialised.
        Assets.Script.Logic.MyRecruitRewardInfoManager.GetInstance().ResetInfoList(arrRewardInfo);

        //奖励界面
        StartCoroutine(TweenManager.instance.OnTweenOpen(RecruitRewardPopup.instance.gameObject, 0.0f, true));
        // The open tween is started first; then CurrentUI is set and the reward popup is
        // initialised in the same call.
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_RECRUIT_TYPE_REWARD;
        RecruitRewardPopup.instance.Init();
    }

    //关闭（关闭按钮，或奖励界面跳过）
    public void OnCloseClick(GameObject go)
    {
        // Release runs first, so the rows are gone before the close tween starts. The go argument
        // is not read, so callers outside the close button may pass any object.
        Release();
        StartCoroutine(TweenManager.instance.OnTweenClose(gameObject, 0.0f, false));
        // Marks no UI as current once the close has started.
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
    }

    //释放招募列表
    public void ReleaseRecruitList()
    {
        for(int i = 0; i < gridGo.transform.childCount; i++)
        {
            GameObject go = gridGo.transform.GetChild(i).gameObject;
            gridGo.GetComponent<UIGrid>().RemoveChild(go.transform);
            Destroy(go);
        }
    }

    //获取招募界面奖励
    public MyRecruitRewardInfo GetRecruitReward(int nRecruitTypeIndex, int nRecruitTimes, bool bGetPet, int[] getPets)
    {
        //获取随机数
        int randomNumber = Random.Range(1, 1001);

        //招募奖励对象
        MyRecruitRewardInfo myRecruitRewardInfo = new MyRecruitRewardInfo();

        // The user info is used only for the guide-step checks. nRecruitTypeIndex here is the
        // parameter, which hides the field of the same name.
        UserInfo userInfoTemp = UserInfoManager.getInstance().GetInfo();

        // randomNumber runs from 1 to 1000 because Random.Range's int upper bound is exclusive.
        // Each currency has its own table of inclusive ranges that together cover 1 to 1000, and 1
        // to 500 is always a pet. Number records which table row was hit, with 0 kept for the
        // forced pet.
        switch(nRecruitTypeIndex)
        {
            //钻石招募
            case 0:
                {
                    // The diamond table, including its forced pet, runs only when user info
                    // exists; otherwise the reward keeps its default values.
                    if(userInfoTemp != null)
                    {
                        // Guide 5 step 505043 replaces the roll with a normal pet draw (Number 1),
                        // so GetPetId still chooses its ending at random.
                        if(userInfoTemp.GuideID == 5 && userInfoTemp.StepID == 505043)
                        {
                            myRecruitRewardInfo.Number = 1;
                            myRecruitRewardInfo.Type = "宠物";
                            myRecruitRewardInfo.Id = GetPetId(nRecruitTypeIndex, myRecruitRewardInfo.Number);
                            myRecruitRewardInfo.Count = 1;

                            if(GameManager.IsDebug)
                            {
                                Debug.Log("新手引导特殊处理：" + userInfoTemp.GuideID + "-" + userInfoTemp.StepID);
                            }
                        }
                        else
                        {
                            // Diamond odds per 1000: pet 500; one 50500 200; three 50500 50; 50305
                            // 60; 50405 70; three 50501 30; and 30 each for 50502, 50503 and
                            // 50504.
                            if(randomNumber >= 1 && randomNumber <= 500)
                            {
                                //宠物
                                myRecruitRewardInfo.Number = 1;
                                myRecruitRewardInfo.Type = "宠物";
                                myRecruitRewardInfo.Id = GetPetId(nRecruitTypeIndex, myRecruitRewardInfo.Number);
                                myRecruitRewardInfo.Count = 1;
                            }
                            else if(randomNumber >= 501 && randomNumber <= 700)
                            {
                                //大师球
                                myRecruitRewardInfo.Number = 2;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50500;
                                myRecruitRewardInfo.Count = 1;
                            }
                            else if(randomNumber >= 701 && randomNumber <= 750)
                            {
                                //大师球
                                myRecruitRewardInfo.Number = 3;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50500;
                                myRecruitRewardInfo.Count = 3;
                            }
                            else if(randomNumber >= 751 && randomNumber <= 810)
                            {
                                //进化宝石
                                myRecruitRewardInfo.Number = 4;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50305;
                                myRecruitRewardInfo.Count = 1;
                            }
                            else if(randomNumber >= 811 && randomNumber <= 880)
                            {
                                //橙色总汇钥匙
                                myRecruitRewardInfo.Number = 5;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50405;
                                myRecruitRewardInfo.Count = 1;
                            }
                            else if(randomNumber >= 881 && randomNumber <= 910)
                            {
                                //强力增幅球
                                myRecruitRewardInfo.Number = 6;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50501;
                                myRecruitRewardInfo.Count = 3;
                            }
                            else if(randomNumber >= 911 && randomNumber <= 940)
                            {
                                //全能增幅球
                                myRecruitRewardInfo.Number = 7;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50502;
                                myRecruitRewardInfo.Count = 1;
                            }
                            else if(randomNumber >= 941 && randomNumber <= 970)
                            {
                                //技能增幅球
                                myRecruitRewardInfo.Number = 8;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50503;
                                myRecruitRewardInfo.Count = 1;
                            }
                            else if(randomNumber >= 971 && randomNumber <= 1000)
                            {
                                //升级模块
                                myRecruitRewardInfo.Number = 9;
                                myRecruitRewardInfo.Type = "道具";
                                myRecruitRewardInfo.Id = 50504;
                                myRecruitRewardInfo.Count = 1;
                            }
                        }

                        // Tenth-draw guarantee: if the nine earlier draws gave no pet, or no pet
                        // ending in 80, this result is replaced by a forced pet, which GetPetId
                        // gives the ending 80. A single draw has nRecruitTimes 0, so the guarantee
                        // never applies to it.
                        if(nRecruitTimes == 9)
                        {
                            if(!bGetPet || getPets[3] == 0)
                            {
                                //强制送一个宠物
                                myRecruitRewardInfo.Number = 0;
                                myRecruitRewardInfo.Type = "宠物";
                                myRecruitRewardInfo.Id = GetPetId(nRecruitTypeIndex, myRecruitRewardInfo.Number);
                                myRecruitRewardInfo.Count = 1;
                            }
                        }
                    }
                }
            break;
            //声望招募
            case 1:
            {
                // Fame has no null check and no guide override. Odds per 1000: pet 500; one 50500
                // 100; three 50500 20; 50403 180; 50302 180; and 5 each for 50501 to 50504.
                if(randomNumber >= 1 && randomNumber <= 500)
                {
                    //宠物
                    myRecruitRewardInfo.Number = 1;
                    myRecruitRewardInfo.Type = "宠物";
                    myRecruitRewardInfo.Id = GetPetId(nRecruitTypeIndex, myRecruitRewardInfo.Number);
                    myRecruitRewardInfo.Count = 1;
                }
                else if(randomNumber >= 501 && randomNumber <= 600)
                {
                    //大师球
                    myRecruitRewardInfo.Number = 2;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50500;
                    myRecruitRewardInfo.Count = 1;
                }
                else if(randomNumber >= 601 && randomNumber <= 620)
                {
                    //大师球
                    myRecruitRewardInfo.Number = 3;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50500;
                    myRecruitRewardInfo.Count = 3;
                }
                else if(randomNumber >= 621 && randomNumber <= 800)
                {
                    //强化石
                    myRecruitRewardInfo.Number = 4;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50403;
                    myRecruitRewardInfo.Count = 1;
                }
                else if(randomNumber >= 801 && randomNumber <= 980)
                {
                    //加速药剂
                    myRecruitRewardInfo.Number = 5;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50302;
                    myRecruitRewardInfo.Count = 1;
                }
                else if(randomNumber >= 981 && randomNumber <= 985)
                {
                    //强力增幅球
                    myRecruitRewardInfo.Number = 6;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50501;
                    myRecruitRewardInfo.Count = 1;
                }
                else if(randomNumber >= 986 && randomNumber <= 990)
                {
                    //全能增幅球
                    myRecruitRewardInfo.Number = 7;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50502;
                    myRecruitRewardInfo.Count = 1;
                }
                else if(randomNumber >= 991 && randomNumber <= 995)
                {
                    //技能增幅球
                    myRecruitRewardInfo.Number = 8;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50503;
                    myRecruitRewardInfo.Count = 1;
                }
                else if(randomNumber >= 996 && randomNumber <= 1000)
                {
                    //升级模块
                    myRecruitRewardInfo.Number = 9;
                    myRecruitRewardInfo.Type = "道具";
                    myRecruitRewardInfo.Id = 50504;
                    myRecruitRewardInfo.Count = 1;
                }

                if(nRecruitTimes == 9)
                {
                    // Fame and coin guarantee a pet ending in 50. The forced pet replaces the
                    // tenth result unless such a pet was already drawn.
                    if(!bGetPet || getPets[0] == 0)
                    {
                        //强制送一个宠物
                        myRecruitRewardInfo.Number = 0;
                        myRecruitRewardInfo.Type = "宠物";
                        myRecruitRewardInfo.Id = GetPetId(nRecruitTypeIndex, myRecruitRewardInfo.Number);
                        myRecruitRewardInfo.Count = 1;
                    }
                }
            }
            break;
            //金币招募
            case 2:
            {
                if(userInfoTemp != null)
                {
                    // Guide 5 step 503039 always yields one 50401, the same item as table row 4.
                    if(userInfoTemp.GuideID == 5 && userInfoTemp.StepID == 503039)
                    {
                        //进化石
                        myRecruitRewardInfo.Number = 4;
                        myRecruitRewardInfo.Type = "道具";
                        myRecruitRewardInfo.Id = 50401;
                        myRecruitRewardInfo.Count = 1;

                        if(GameManager.IsDebug)
                        {
                            Debug.Log("新手引导特殊处理：" + userInfoTemp.GuideID + "-" + userInfoTemp.StepID);
                        }
                    }
                    else
                    {
                        // Coin odds per 1000: pet 500; one 50500 50; three 50500 10; 50401 230;
                        // 50601 10; 50301 200.
                        if(randomNumber >= 1 && randomNumber <= 500)
                        {
                            //宠物
                            myRecruitRewardInfo.Number = 1;
                            myRecruitRewardInfo.Type = "宠物";
                            myRecruitRewardInfo.Id = GetPetId(nRecruitTypeIndex, myRecruitRewardInfo.Number);
                            myRecruitRewardInfo.Count = 1;
                        }
                        else if(randomNumber >= 501 && randomNumber <= 550)
                        {
                            //大师球
                            myRecruitRewardInfo.Number = 2;
                            myRecruitRewardInfo.Type = "道具";
                            myRecruitRewardInfo.Id = 50500;
                            myRecruitRewardInfo.Count = 1;
                        }
                        else if(randomNumber >= 551 && randomNumber <= 560)
                        {
                            //大师球
                            myRecruitRewardInfo.Number = 3;
                            myRecruitRewardInfo.Type = "道具";
                            myRecruitRewardInfo.Id = 50500;
                            myRecruitRewardInfo.Count = 3;
                        }
                        else if(randomNumber >= 561 && randomNumber <= 790)
                        {
                            //进化石
                            myRecruitRewardInfo.Number = 4;
                            myRecruitRewardInfo.Type = "道具";
                            myRecruitRewardInfo.Id = 50401;
                            myRecruitRewardInfo.Count = 1;
                        }
                        else if(randomNumber >= 791 && randomNumber <= 800)
                        {
                            //超级天平
                            myRecruitRewardInfo.Number = 5;
                            myRecruitRewardInfo.Type = "道具";
                            myRecruitRewardInfo.Id = 50601;
                            myRecruitRewardInfo.Count = 1;
                        }
                        else if(randomNumber >= 801 && randomNumber <= 1000)
                        {
                            //经验药剂
                            myRecruitRewardInfo.Number = 6;
                            myRecruitRewardInfo.Type = "道具";
                            myRecruitRewardInfo.Id = 50301;
                            myRecruitRewardInfo.Count = 1;
                        }
                    }

                    if(nRecruitTimes == 9)
                    {
                        if(!bGetPet || getPets[0] == 0)
                        {
                            //强制送一个宠物
                            myRecruitRewardInfo.Number = 0;
                            myRecruitRewardInfo.Type = "宠物";
                            myRecruitRewardInfo.Id = GetPetId(nRecruitTypeIndex, myRecruitRewardInfo.Number);
                            myRecruitRewardInfo.Count = 1;
                        }
                    }
                }
            }
            break;
        }

        // If no case matched, the fields keep their defaults.
        return myRecruitRewardInfo;
    }

    //获取宠物编号
    public int GetPetNumber()
    {
        // These defaults are returned when there is no hero info at index 0, or when the hero
        // level is below 1.
        int number = 1;
        int level = 1;

        //英雄信息
        MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(0);
        if(myHeroInfo != null)
        {
            //随机生成宠物等级
            int randomPetLevel = Random.Range(1, 101);

            //获取编号集合
            int[] arrNumber = GameInfoManager.getInstance().GetNumber();
            
            // Hero level 1 to 100: a roll of 1 to 100 asks for pet level 1 on 1 to 97, level 2 on
            // 98 to 99, and level 3 on 100.
            if(myHeroInfo.Lv >= 1 && myHeroInfo.Lv <= 100)
            {
                if(randomPetLevel >= 1 && randomPetLevel <= 97)
                {
                    // Draws random entries of arrNumber until PetInfoManager reports the wanted
                    // level. The result is therefore uniform among the numbers of that level.
                    do
                    {
                        number = arrNumber[Random.Range(0, arrNumber.Length)];
                        level = PetInfoManager.getInstance().GetInfoByNumber(number).Level;
                    }while(level != 1);
                }
                else if(randomPetLevel >= 98 && randomPetLevel <= 99)
                {
                    do
                    {
                        number = arrNumber[Random.Range(0, arrNumber.Length)];
                        level = PetInfoManager.getInstance().GetInfoByNumber(number).Level;
                    }while(level != 2);
                }
                else if(randomPetLevel == 100)
                {
                    do
                    {
                        number = arrNumber[Random.Range(0, arrNumber.Length)];
                        level = PetInfoManager.getInstance().GetInfoByNumber(number).Level;
                    }while(level != 3);
                }
            }
            else if(myHeroInfo.Lv >= 101 && myHeroInfo.Lv <= 200)
            {
                // Hero level 101 to 200 shifts the odds: level 1 on 1 to 60, level 2 on 61 to 97,
                // and level 3 on 98 to 100.
                if(randomPetLevel >= 1 && randomPetLevel <= 60)
                {
                    do
                    {
                        number = arrNumber[Random.Range(0, arrNumber.Length)];
                        level = PetInfoManager.getInstance().GetInfoByNumber(number).Level;
                    }while(level != 1);
                }
                else if(randomPetLevel >= 61 && randomPetLevel <= 97)
                {
                    do
                    {
                        number = arrNumber[Random.Range(0, arrNumber.Length)];
                        level = PetInfoManager.getInstance().GetInfoByNumber(number).Level;
                    }while(level != 2);
                }
                else if(randomPetLevel >= 98 && randomPetLevel <= 100)
                {
                    do
                    {
                        number = arrNumber[Random.Range(0, arrNumber.Length)];
                        level = PetInfoManager.getInstance().GetInfoByNumber(number).Level;
                    }while(level != 3);
                }
            }
            else if(myHeroInfo.Lv >= 201)
            {
                // From hero level 201 on, any number is taken without checking its level.
                number = arrNumber[Random.Range(0, arrNumber.Length)];
            }
        }

        return number;
    }

    //获取宠物ID
    public int GetPetId(int nRecruitTypeIndex, int nNumber)
    {
        //ID
        int id = 0;

        //宠物编号
        int petNumber = GetPetNumber();

        //宠物进化品质
        int petEvoQuality = Random.Range(1, 10001);

        //如果是保底送宠
        if(nNumber == 0)
        {
            // A forced pet has Number 0 and a fixed ending: 80 for diamond, 50 for fame and coin.
            // Example: petNumber 12 with diamond gives 100080 + 1200 = 101280.
            switch(nRecruitTypeIndex)
            {
                case 0:
                {
                    //太阳金
                    id = 100080 + petNumber * 100;
                }
                break;

                case 1:
                {
                    //白1
                    id = 100050 + petNumber * 100;
                }
                break;

                case 2:
                {
                    //白1
                    id = 100050 + petNumber * 100;
                }
                break;
            }
        }
        else
        {
            //-----------------------钻石招募----------------------
            if(nRecruitTypeIndex == 0)
            {
                // Diamond endings on a roll of 1 to 10000: 70 on 1 to 9500, 80 on 9501 to 9900,
                // and 90 on 9901 to 10000. A normal diamond pet therefore never ends in 50 or 60.
                if(petEvoQuality >= 1 && petEvoQuality <= 9500)
                {
                    //紫
                    id = 100070 + petNumber * 100;
                }
                else if(petEvoQuality >= 9501 && petEvoQuality <= 9900)
                {
                    //太阳金
                    id = 100080 + petNumber * 100;
                }
                else if(petEvoQuality >= 9901 && petEvoQuality <= 10000)
                {
                    //月光金
                    id = 100090 + petNumber * 100;
                }
            }
            //-----------------------------------------------------

            //-----------------------声望招募----------------------
            else if(nRecruitTypeIndex == 1)
            {
                // Fame endings: 50 on 1 to 2000, 60 on 2001 to 9000, 70 on 9001 to 9965, 80 on
                // 9966 to 9995, and 90 on 9996 to 10000.
                if(petEvoQuality >= 1 && petEvoQuality <= 2000)
                {
                    //白1
                    id = 100050 + petNumber * 100;
                }
                else if(petEvoQuality >= 2001 && petEvoQuality <= 9000)
                {
                    //白2
                    id = 100060 + petNumber * 100;
                }
                else if(petEvoQuality >= 9001 && petEvoQuality <= 9965)
                {
                    //紫3
                    id = 100070 + petNumber * 100;
                }
                else if(petEvoQuality >= 9966 && petEvoQuality <= 9995)
                {
                    //太阳金
                    id = 100080 + petNumber * 100;
                }
                else if(petEvoQuality >= 9996 && petEvoQuality <= 10000)
                {
                    //月光金
                    id = 100090 + petNumber * 100;
                }
            }
            //-----------------------------------------------------

            //-----------------------金币招募----------------------
            else if(nRecruitTypeIndex == 2)
            {
                // Coin endings: 50 on 1 to 8500, 60 on 8501 to 9900, 70 on 9901 to 9989, 80 on
                // 9990 to 9999, and 90 only on 10000.
                if(petEvoQuality >= 1 && petEvoQuality <= 8500)
                {
                    //白1
                    id = 100050 + petNumber * 100;
                }
                else if(petEvoQuality >= 8501 && petEvoQuality <= 9900)
                {
                    //白2
                    id = 100060 + petNumber * 100;
                }
                else if(petEvoQuality >= 9901 && petEvoQuality <= 9989)
                {
                    //紫3
                    id = 100070 + petNumber * 100;
                }
                else if(petEvoQuality >= 9990 && petEvoQuality <= 9999)
                {
                    //太阳金
                    id = 100080 + petNumber * 100;
                }
                else if(petEvoQuality == 10000)
                {
                    //月光金
                    id = 100090 + petNumber * 100;
                }
            }
            //-----------------------------------------------------
        }

        // An index outside 0 to 2 matches no branch and returns 0.
        return id;
    }
}
