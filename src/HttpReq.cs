using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// MonoBehaviour whose IEnumerator methods have to be run as coroutines, for example through
/// StartCoroutine on instance. Calling one directly only creates the iterator and sends no request.
/// </summary>
public class HttpReq : MonoBehaviour
{
    /// <summary>
    /// Signature for OnHttpEvent listeners. The command pair says which request finished and
    /// whether it succeeded. strResult is the reply text as the raising coroutine left it: list
    /// coroutines strip every "0#" on success, while add, delete and update coroutines pass the
    /// text on exactly as received.
    /// </summary>
    public delegate void HttpHandler(MainCmdType mainCmdType, SubCmdType subCmdType, string strResult);

    /// <summary>
    /// Names the request behind an OnHttpEvent. Values are implicit and count up from 0 in
    /// declaration order, so inserting a member renumbers every member after it.
    /// </summary>
    public enum MainCmdType : int
    {
        /// <summary>
        /// Reported by the list and time coroutines when the reply lacked the "0#" marker, so
        /// listeners can tell a reply that was not handled from one that was.
        /// </summary>
        MAIN_CMD_NULL = 0,

        MAIN_CMD_GET_SERVERSYSTEMTIME,		// -获取服务器系统时间
        MAIN_CMD_GET_SERVERINFOLIST,		// 获取服务器列表信息

        MAIN_CMD_UPDATE_USERINFO,			// 更新用户信息
        MAIN_CMD_GET_USERINFO,				// 获取用户信息
        MAIN_CMD_GET_ENEMYUSERINFO,			// 获取敌方用户信息
        MAIN_CMD_GET_USERINFOBYID,			// 获取用户信息
        MAIN_CMD_GET_USERINFOLIST,			// 获取用户信息列表

        MAIN_CMD_ADD_ROLEINFO,				// 添加角色信息
        MAIN_CMD_DEL_ROLEINFO,				// 删除角色信息
        MAIN_CMD_UPDATE_ROLEINFO,			// 更新角色信息
        MAIN_CMD_GET_ROLEINFOLIST,			// 获取角色信息列表
        MAIN_CMD_GET_ENEMYROLEINFOLIST,		// 获取敌方角色信息列表

        MAIN_CMD_ADD_PROPINFO,				// 添加道具信息
        MAIN_CMD_UPDATE_PROPINFO,			// 更新道具信息
        MAIN_CMD_GET_PROPINFOLIST,			// 获取道具信息列表

        MAIN_CMD_GET_SHOPPROPINFOLIST,		// 获取商城道具信息列表

        MAIN_CMD_ADD_MAPINFO,				// 添加地图信息	
        MAIN_CMD_GET_MAPINFOLIST,			// 获取地图信息列表
    }

    /// <summary>
    /// Refines a MainCmdType. The server-time request uses it to say which timestamp was wanted,
    /// and the user-list request uses it to tell the top-3 board from the personal top-5 list.
    /// Values count up from 0, as in MainCmdType.
    /// </summary>
    public enum SubCmdType : int
    {
        SUB_CMD_NULL = 0,

        SUB_CMD_GET_TOP3USERINFOLIST,		// 获取前3名用户信息列表

        SUB_CMD_GET_MYTOP5USERINFOLIST,     // 获取前5名排行用户信息列表

        SUB_CMD_GET_LOGINTIME,              // 获取登录时间

        SUB_CMD_GET_EXITTIME,               // 获取退出时间

        SUB_CMD_GET_OFFLINETIME,            // 获取离线时间

        SUB_CMD_CATCH_PET,                  // 捕捉精灵
    }

    /// <summary>
    /// Static handle assigned in Awake. If several HttpReq components exist, the one that woke last
    /// is the one stored here.
    /// </summary>
    public static HttpReq instance;

    /// <summary>
    /// Command pair shared by every coroutine on this component, and each dispatching coroutine
    /// writes it just before raising OnHttpEvent. The add, delete and update coroutines set only
    /// mainCmdType, so listeners receive whatever subCmdType the previous coroutine left behind.
    /// </summary>
    private MainCmdType mainCmdType;
    private SubCmdType subCmdType;

    /// <summary>
    /// The event is static, so it lives apart from any one component, and OnEnable/OnDisable add
    /// and remove this component's handler. Every raiser checks for null first, because the event
    /// has no subscribers until some component is enabled.
    /// </summary>
    public static event HttpHandler OnHttpEvent;

    /// <summary>
    /// Base address for every request. Page names such as "UserInfo.aspx" are appended straight
    /// after it, so this value keeps its trailing slash.
    /// </summary>
    private const string URL = @"http://203.0.113.10/api/"; 

    /// <summary>
    /// Slow timer. Each frame fTimer grows by deltaTime × fTimeSpeed, and it fires on reaching
    /// fTime. InitTimer sets fTime to 60, so at speed 1 it fires once a minute.
    /// </summary>
    private float fTime;
    private float fTimeSpeed;
    private float fTimer;

    /// <summary>
    /// Fast timer that drives the game tick in Update. InitTimer sets fTime2 to 1, so the tick
    /// fires about once per second of scaled game time.
    /// </summary>
    private float fTime2;
    private float fTimeSpeed2;
    private float fTimer2;
    /// <summary>
    /// Last JSON document parsed by any coroutine. Each successful parse overwrites it, and a
    /// failed request leaves the earlier value in place.
    /// </summary>
    private JsonData data;
    public JsonData Data
    {
        get { return this.data; }
        set { this.data = value; }
    }

    void Awake()
    {
        // Awake runs before any Start in the loaded scene, so other scripts can already read
        // instance in their own Start.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Arms both timers. Start runs before the first Update, so the first game tick comes about
        // one second after the component starts.
        this.Init();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("HttpReq Update()");

        // Worked example: with deltaTime 0.4 and speed 1, fTimer2 goes 0.4, 0.8, 1.2. The third
        // frame fires the tick and resets the timer to 0, dropping the 0.2 surplus, so at most one
        // tick runs per frame.
        this.fTimer2 += Time.deltaTime * this.fTimeSpeed2;
        if (this.fTimer2 >= this.fTime2)
        {
            // The tick needs three things: a current user, a map at MainScene's selected index,
            // and a nonzero SelectedMapID. If any is missing, the tick only resets the timer.
            UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
            MapInfo mapInfo = MapInfoManager.getInstance().GetInfo(MainScene.instance.SelectMapIndex);
            if (mapInfo != null && userInfo != null && userInfo.SelectedMapID > 0)
            {
                // PowerValue is subtracted every tick and the result is clamped to [0, PowerMax].
                // For example, Power 1 with PowerValue 2 gives -1, which is clamped to 0. A
                // negative PowerValue instead raises Power, up to PowerMax.
                int nPowerValue = GameInfoManager.getInstance().GetInfo().PowerValue;
                userInfo.Power -= nPowerValue;
                if (userInfo.Power >= GameInfoManager.getInstance().GetInfo().PowerMax)
                {
                    userInfo.Power = GameInfoManager.getInstance().GetInfo().PowerMax;
                }
                else if (userInfo.Power <= 0)
                {
                    userInfo.Power = 0;
                }

                int nOfflineTime = GameInfoManager.getInstance().GetInfo().OfflineTime;
                // Offline coins are paid once. The flag is set before the coins are added, and
                // later ticks skip this block for as long as IsGetOfflineCoin stays true.
                if (nOfflineTime > 0 && GameInfoManager.getInstance().GetInfo().IsGetOfflineCoin == false)
                {
                    GameInfoManager.getInstance().GetInfo().IsGetOfflineCoin = true;

                    // OfflineTime is in seconds, as computed in GetServerSystemTime. With map Coin
                    // 5 and 330 s offline, this adds 1650 coins once, on top of the usual 5 coins
                    // for this tick.
                    int tempCoin = mapInfo.Coin * nOfflineTime;
                    userInfo.Coin += tempCoin;
                }

                userInfo.Coin += mapInfo.Coin;
                // Coin is capped at 1,000,000,000 and floored at 0, and the clamp is applied after
                // both additions.
                if (userInfo.Coin >= 1000000000)
                {
                    userInfo.Coin = 1000000000;
                }
                else if (userInfo.Coin <= 0)
                {
                    userInfo.Coin = 0;
                }

                // Experience is shared out before the map timers advance, and both steps use the
                // same selected map entry.
                this.UpdateRoleList(mapInfo);
                this.UpdateMap(userInfo, mapInfo, MainScene.instance.SelectMapIndex);
            }

            // The timer resets whether or not the tick did any work.
            this.fTimer2 = 0;
        }

        this.fTimer += Time.deltaTime * this.fTimeSpeed;
        if (this.fTimer >= this.fTime)
        {
            Debug.Log("1分钟过去啦！");

            for (int i = 0; i < MyHeroInfoManager.getInstance().GetInfoCount(); i++)
            {
                MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(i);
                if (myHeroInfo != null)
                {
                }
            }
            for (int i = 0; i < MyPetInfoManager.getInstance().GetInfoCount(); i++)
            {
                MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo(i);
                if (myPetInfo != null)
                {
                }
            }
            if (MyMapInfoManager.getInstance().GetInfoCount() > 0)
            {

            }

            this.fTimer = 0;
        }

        // Pressing Escape quits and logs the user out at once, but only when the device reports no
        // network. With a connection, this branch does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Application.Quit();

                AVOSCloud.AVUser.LogOut();
            }
        }
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed component
        // off the static event, which would otherwise keep holding a reference to it.
        OnHttpEvent += OnHttpReceive;
    }

    void OnDisable()
    {
        OnHttpEvent -= OnHttpReceive;
    }

    public void Init()
    {
        this.InitTimer();
    }

    /// <summary>
    /// Sets both timers back to zero with periods of 60 (minute timer) and 1 (game tick), both at
    /// speed 1. Calling this mid-game restarts both countdowns.
    /// </summary>
    public void InitTimer()
    {
        this.fTime = 60;
        this.fTimeSpeed = 1f;
        this.fTimer = 0;

        this.fTime2 = 1f;
        this.fTimeSpeed2 = 1f;
        this.fTimer2 = 0;
    }

    /// <summary>
    /// Generic GET helper that requests strUrl + strUri + strParameters, so strParameters must
    /// carry its own leading "?". Unlike the list coroutines, it parses the reply whether or not
    /// the marker was present. It raises no event, so callers read Data once the coroutine has
    /// finished.
    /// </summary>
    public IEnumerator IGetData(string strUrl, string strUri, string strParameters)
    {
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        // On a transport error the coroutine ends, and Data still holds whatever the last
        // successful parse put there.
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        // Replace removes every "0#" in the text, not only a leading one, before the text is
        // parsed.
        if (strResult != null && strResult.Contains("0#"))
        {
            strResult = strResult.Replace("0#", string.Empty);
        }

        Data = JsonMapper.ToObject(strResult);
    }

    /// <summary>
    /// POST version of IGetData. strParameters is sent UTF-8 encoded as a form body to strUrl +
    /// strUri, written without a leading "?" (for example "a=1&amp;b=2"). Reply handling is the
    /// same as in IGetData.
    /// </summary>
    public IEnumerator IPostData(string strUrl, string strUri, string strParameters)
    {
        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        byte[] postData = Encoding.UTF8.GetBytes(strParameters);

        WWW www = new WWW(strUrl + strUri, postData, headers);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;
        if (strResult != null && strResult.Contains("0#"))
        {
            strResult = strResult.Replace("0#", string.Empty);
        }

        Data = JsonMapper.ToObject(strResult);
    }

    /// <summary>
    /// Synchronous POST through HttpWebRequest. It blocks the calling thread until the response is
    /// read, then returns the body text, or an empty string if any step throws. The request body
    /// uses dataEncode, but the response is decoded with Encoding.Default.
    /// </summary>
    private string PostWebRequest(string postUrl, string paramData, Encoding dataEncode)
    {
        string ret = string.Empty;
        try
        {
            byte[] byteArray = dataEncode.GetBytes(paramData); //转化
            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            webReq.Method = "POST";
            webReq.ContentType = "application/x-www-form-urlencoded";

            // ContentLength is set before GetRequestStream so that the declared size matches the
            // bytes written next.
            webReq.ContentLength = byteArray.Length;
            Stream newStream = webReq.GetRequestStream();
            newStream.Write(byteArray, 0, byteArray.Length);//写入参数
            newStream.Close();
            HttpWebResponse response = (HttpWebResponse)webReq.GetResponse();
            StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.Default);
            ret = sr.ReadToEnd();
            sr.Close();
            response.Close();
            newStream.Close();
        }
        catch (Exception)
        {
        }
        return ret;
    }

    /// <summary>
    /// Reports a server's user count to ServerInfo.aspx. Only a reply carrying the "0#" marker is
    /// parsed, and ServerInfoManager then reads it. No event is raised.
    /// </summary>
    public IEnumerator UpdateServerInfo(string ServerID, string UserCount)
    {
        string strUrl = URL;
        string strUri = "ServerInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mid=" + ServerID + "&UserCount=" + UserCount;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;
        Debug.Log(strResult);

        // Unlike the list requests, a reply without the marker here is neither parsed nor
        // reported.
        if (strResult != null && strResult.Contains("0#"))
        {
            strResult = strResult.Replace("0#", string.Empty);
            Data = JsonMapper.ToObject(strResult);
            ServerInfoManager.getInstance().ReadInfoJson(Data);
        }
    }

    /// <summary>
    /// Fetches the server list, passing IsRecom through as the recom filter. On success,
    /// ServerInfoManager reads the list and listeners get MAIN_CMD_GET_SERVERINFOLIST. A reply
    /// without "0#" is reported as MAIN_CMD_NULL with the raw text, and a transport error raises
    /// nothing.
    /// </summary>
    public IEnumerator GetServerInfoList(string IsRecom)
    {
        string strUrl = URL;
        string strUri = "ServerInfo.aspx";
        string strParameters = "?act=list&gameid=" + GameInfoManager.getInstance().GetInfo().ID + "&recom=" + IsRecom;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            // The pair is reset first so that a reply without the marker is reported as NULL, not
            // with the previous request's commands.
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_SERVERINFOLIST;

                ServerInfoManager.getInstance().ReadInfoJson(Data);
            }

            // Listeners run synchronously inside this coroutine, including this component's own
            // OnHttpReceive.
            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Requests the VIP list for one server; the reply is only logged.
    /// </summary>
    public IEnumerator GetVipInfoList(string ServerID)
    {
        string strUrl = URL;
        string strUri = "VipInfo.aspx";
        string strParameters = "?act=list&gameid=" + GameInfoManager.getInstance().GetInfo().ID + "&serverid=" + ServerID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Registers a user. Only UserName and Password are URL-escaped, so the other values have to be
    /// URL-safe already. The reply is only logged.
    /// </summary>
    public IEnumerator AddUserInfo(string ServerID, string UserID, string UserName, string Password)
    {
        string strUrl = URL;
        string strUri = "UserInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID +
                               "&ID=" + UserID + "&UserName=" + Uri.EscapeDataString(UserName) + "&Password=" + Uri.EscapeDataString(Password);
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Writes a full user record from caller-supplied strings, each sent exactly as given. Edit
    /// requests name the row being changed with m-prefixed keys (mgameid, mserverid, mid), while
    /// add requests use plain names. The reply is only logged.
    /// </summary>
    public IEnumerator UpdateUserInfo(string ServerID, string UserID, string VersionID, string VipID, string VipLeftDay, string UserName,
                                        string Password, string Tel, string Email, string Coin, string Diamond, string Fame, string Rank,
                                        string TodayChallengeTimes, string ChallengeTimesMax, string ChallengeLeftTime, string AllHP, string ExtraHP,
                                        string BattleRoleCount, string BattleRoleCountMax, string MapID, string SelectedMapID, string IsNewMapOpen,
                                        string Power, string BossTimer, string MonsterTimer, string MonsterID, string MonsterCount, string MonsterMax,
                                        string FightWithMonsterTimes, string BossLeftTime, string BossID, string LeftSearchPoint, string SearchPointMax,
                                        string SearchBoss1Lv, string SearchBoss2Lv, string SearchBoss3Lv, string SearchBoss4Lv, string ForestResetTimes,
                                        string IsSoundOpen, string IsEffectOpen, string IsWarn1, string IsWarn2, string IsWarn3, string IsWarn4, string IsWarn5, 
                                        string LastServerID, string GuideID, string StepID, 
                                        string CatchNeedProp1Count, string CatchNeedProp2Count, string CatchNeedProp3Count, string CatchNeedProp3CountIndex, 
                                        string BuyPropCount1, string BuyPropCount2,
                                        string LoginTime, string ExitTime)
    {
        string strUrl = URL;
        string strUri = "UserInfo.aspx";
        // Only UserName and Password are escaped. In LoginTime and ExitTime, spaces are turned
        // into %20, for example between the date and the time. A null or empty time is appended as
        // an empty value.
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + ServerID + "&mid=" + UserID +
                               "&VersionID=" + VersionID + "&VipID=" + VipID + "&VipLeftDay=" + VipLeftDay + "&UserName=" + Uri.EscapeDataString(UserName) +
                               "&Password=" + Uri.EscapeDataString(Password) + "&Tel=" + Tel + "&Email=" + Email + "&Coin=" + Coin + "&Diamond=" + Diamond + "&Fame=" + Fame +
                               "&Rank=" + Rank + "&TodayChallengeTimes=" + TodayChallengeTimes + "&ChallengeTimesMax=" + ChallengeTimesMax + "&ChallengeLeftTime=" + ChallengeLeftTime +
                               "&AllHP=" + AllHP + "&ExtraHP=" + ExtraHP + "&BattleRoleCount=" + BattleRoleCount + "&BattleRoleCountMax=" + BattleRoleCountMax + "&MapID=" + MapID +
                               "&SelectedMapID=" + SelectedMapID + "&IsNewMapOpen=" + IsNewMapOpen + "&Power=" + Power + "&BossTimer=" + BossTimer +
                               "&MonsterTimer=" + MonsterTimer + "&MonsterID=" + MonsterID + "&MonsterCount=" + MonsterCount + "&MonsterMax=" + MonsterMax +
                               "&FightWithMonsterTimes=" + FightWithMonsterTimes +
                               "&BossLeftTime=" + BossLeftTime + "&BossID=" + BossID +
                               "&LeftSearchPoint=" + LeftSearchPoint + "&SearchPointMax=" + SearchPointMax +
                               "&SearchBoss1Lv=" + SearchBoss1Lv + "&SearchBoss2Lv=" + SearchBoss2Lv + "&SearchBoss3Lv=" + SearchBoss3Lv + "&SearchBoss4Lv=" + SearchBoss4Lv + 
                               "&ForestResetTimes=" + ForestResetTimes +
                               "&IsSoundOpen=" + IsSoundOpen + "&IsEffectOpen=" + IsEffectOpen + 
                               "&IsWarn1=" + IsWarn1 + "&IsWarn2=" + IsWarn2 + "&IsWarn3=" + IsWarn3 + "&IsWarn4=" + IsWarn4 + "&IsWarn5=" + IsWarn5 + 
                               "&LastServerID=" + LastServerID +
                               "&CatchNeedProp1Count=" + CatchNeedProp1Count + "&CatchNeedProp2Count=" + CatchNeedProp2Count + "&CatchNeedProp3Count=" + CatchNeedProp3Count + "&CatchNeedProp3CountIndex=" + CatchNeedProp3CountIndex +
                               "&BuyPropCount1=" + BuyPropCount1 + "&BuyPropCount2=" + BuyPropCount2 +
                               "&GuideID=" + GuideID + "&StepID=" + StepID +
                               "&LoginTime=" + (!string.IsNullOrEmpty(LoginTime) ? LoginTime.Replace(" ","%20") : LoginTime) + "&ExitTime=" + (!string.IsNullOrEmpty(ExitTime) ? ExitTime.Replace(" ", "%20") : ExitTime);

        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Sends the same edit request, built from a UserInfo object. Booleans become 1 or 0 and
    /// Password is sent empty. It also sends IsFirstRecharge, RechargeTimes and Sex, which the
    /// string overload leaves out. The reply is read but neither logged nor reported.
    /// </summary>
    public IEnumerator UpdateUserInfo(UserInfo info)
    {
        string strUrl = URL;
        string strUri = "UserInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + info.ServerID + "&mid=" + info.ID +
                               "&VersionID=" + info.VersionID + "&VipID=" + info.VipID + "&VipLeftDay=" + info.VipLeftDay + "&UserName=" + Uri.EscapeDataString(info.UserName) +
                               "&Password=" + "" + "&Tel=" + info.Tel + "&Email=" + info.Email + "&Coin=" + info.Coin + "&Diamond=" + info.Diamond + "&Fame=" + info.Fame +
                               "&Rank=" + info.Rank + "&TodayChallengeTimes=" + info.TodayChallengeTimes + "&ChallengeTimesMax=" + info.ChallengeTimesMax + "&ChallengeLeftTime=" + info.ChallengeLeftTime +
                               "&AllHP=" + info.AllHP + "&ExtraHP=" + info.ExtraHP + "&BattleRoleCount=" + info.BattleRoleCount + "&BattleRoleCountMax=" + info.BattleRoleCountMax + "&MapID=" + info.MapID +
                               "&SelectedMapID=" + info.SelectedMapID + "&IsNewMapOpen=" + (info.IsNewMapOpen == true ? 1 : 0) + "&Power=" + info.Power + "&BossTimer=" + info.BossTimer +
                               "&MonsterTimer=" + info.MonsterTimer + "&MonsterID=" + info.MonsterID + "&MonsterCount=" + info.MonsterCount + "&MonsterMax=" + info.MonsterMax +
                               "&FightWithMonsterTimes=" + info.FightWithMonsterTimes +
                               "&BossLeftTime=" + info.BossLeftTime + "&BossID=" + info.BossID +
                               "&LeftSearchPoint=" + info.LeftSearchPoint + "&SearchPointMax=" + info.SearchPointMax +
                               "&SearchBoss1Lv=" + info.SearchBoss1Lv + "&SearchBoss2Lv=" + info.SearchBoss2Lv + "&SearchBoss3Lv=" + info.SearchBoss3Lv + "&SearchBoss4Lv=" + info.SearchBoss4Lv + 
                               "&ForestResetTimes=" + info.ForestResetTimes +
                               "&IsSoundOpen=" + (info.IsSoundOpen == true ? 1 : 0) + "&IsEffectOpen=" + (info.IsEffectOpen == true ? 1 : 0) + 
                               "&IsWarn1=" + (info.IsWarn1 == true ? 1 : 0) + "&IsWarn2=" + (info.IsWarn2 == true ? 1 : 0) + 
                               "&IsWarn3=" + (info.IsWarn3 == true ? 1 : 0) + "&IsWarn4=" + (info.IsWarn4 == true ? 1 : 0) + "&IsWarn5=" + (info.IsWarn5 == true ? 1 : 0) +
                               "&IsFirstRecharge=" + info.FirstRechargeStatus + "&RechargeTimes=" + info.RechargeTimes +
                               "&LastServerID=" + info.LastServerID +
                               "&CatchNeedProp1Count=" + info.CatchNeedProp1Count +
                               "&CatchNeedProp2Count=" + info.CatchNeedProp2Count + "&CatchNeedProp3Count=" + info.CatchNeedProp3Count + "&CatchNeedProp3CountIndex=" + info.CatchNeedProp3CountIndex + 
                               "&BuyPropCount1=" + info.BuyPropCount1 + "&BuyPropCount2=" + info.BuyPropCount2 + 
                               "&GuideID=" + info.GuideID + "&StepID=" + info.StepID +
                               "&Sex=" + info.Sex + "&LoginTime=" + (!string.IsNullOrEmpty(info.LoginTime) ? info.LoginTime.Replace(" ", "%20") : info.LoginTime) +
                               "&ExitTime=" + (!string.IsNullOrEmpty(info.ExitTime) ? info.ExitTime.Replace(" ", "%20") : info.ExitTime);

        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;
    }

    /// <summary>
    /// Looks a user up by name and password on a server. On success, UserInfoManager reads the
    /// record and listeners get MAIN_CMD_GET_USERINFO. Otherwise they get MAIN_CMD_NULL with the
    /// raw text.
    /// </summary>
    public IEnumerator GetUserInfo(string ServerID, string UserName, string Password)
    {
        string strUrl = URL;
        string strUri = "UserInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID +
                               "&UserName=" + Uri.EscapeDataString(UserName) + "&Password=" + Uri.EscapeDataString(Password);
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_USERINFO;

                UserInfoManager.getInstance().ReadInfoJson(Data);
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Looks a user up by ID on the current user's server, so UserInfoManager must already hold a
    /// user. The record goes into UserInfoManager and is reported as MAIN_CMD_GET_USERINFOBYID.
    /// </summary>
    public IEnumerator GetUserInfo(string UserID)
    {
        string strUrl = URL;
        string strUri = "UserInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                               "&ID=" + UserID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_USERINFOBYID;

                UserInfoManager.getInstance().ReadInfoJson(Data);
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Sends the same query as GetUserInfo(string), but the record goes to EnemyUserInfoManager, so
    /// the current user's data stays as it was.
    /// </summary>
    public IEnumerator GetEnemyUserInfo(string EnemyUserID)
    {
        string strUrl = URL;
        string strUri = "UserInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&ID=" + EnemyUserID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_ENEMYUSERINFO;

                EnemyUserInfoManager.getInstance().ReadInfoJson(Data);
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Fetches a ranked user list, passing Rank and N through as ranktop and N. The arguments also
    /// decide which cached list receives the result.
    /// </summary>
    public IEnumerator GetUserInfoList(string Rank, string N)
    {
        string strUrl = URL;
        string strUri = "UserInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID +
                               "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID + "&ranktop=" + Rank + "&N=" + N;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_USERINFOLIST;

                // The top-3 board is loaded only for Rank "4", N "3" and an empty top-3 cache. Any
                // other call fills the personal top-5 list and is reported as
                // SUB_CMD_GET_MYTOP5USERINFOLIST. That includes repeating ("4","3") once the cache
                // has entries.
                if (Rank.Equals("4") && N.Equals("3") && UserInfoManager.getInstance().GetTop3InfoCount() <= 0)
                {
                    this.subCmdType = SubCmdType.SUB_CMD_GET_TOP3USERINFOLIST;

                    UserInfoManager.getInstance().ReadTop3InfoJson(Data);
                }
                else 
                {
                    this.subCmdType = SubCmdType.SUB_CMD_GET_MYTOP5USERINFOLIST;

                    UserInfoManager.getInstance().ReadMyTop5InfoJson(Data);
                }
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    public IEnumerator UserLogin(string ServerID, string UserID)
    {
        yield return null;
    }

    public IEnumerator UserExit(string ServerID, string UserID)
    {
        yield return null;
    }

    /// <summary>
    /// Requests the ad list for a server; the reply is only logged.
    /// </summary>
    public IEnumerator GetAdInfoList(string ServerID)
    {
        string strUrl = URL;
        string strUri = "AdInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Adds a role for the current user with the given stats; Name and Intro are sent unescaped.
    /// Any reply that is not a transport error is reported as MAIN_CMD_ADD_ROLEINFO with the raw
    /// text, marker included, so listeners must check the text themselves.
    /// </summary>
    public IEnumerator AddRoleInfo(string RoleID, string ClassID, string Number, string Sex, string Name, string Intro,
                                    string Level, string Lv, string Exp, string HP, string ATC, string DEF, string EVD, string SPE, string Gro, string Train,
                                    string SkillID, string IsBattle, string SuccessRate)
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserInfoManager.getInstance().GetInfo().ID + "&ID=" + RoleID + "&ClassID=" + ClassID + "&Number=" + Number +
                                "&Sex=" + Sex + "&Name=" + Name + "&Intro=" + Intro +
                                "&Level=" + Level + "&Lv=" + Lv + "&Exp=" + Exp + "&HP=" + HP + "&ATC=" + ATC + "&DEF=" + DEF +
                                "&EVD=" + EVD + "&SPE=" + SPE + "&Gro=" + Gro + "&Train=" + Train + "&SkillID=" + SkillID + 
                                "&IsBattle=" + IsBattle + "&SuccessRate=" + SuccessRate;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        this.mainCmdType = MainCmdType.MAIN_CMD_ADD_ROLEINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Deletes a role by game, server, user and role IDs. The reply is only logged and no event is
    /// raised.
    /// </summary>
    public IEnumerator DelRoleInfo(string ServerID, string UserID, string RoleID)
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=del&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + ServerID +
                               "&muserid=" + UserID + "&mid=" + RoleID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Deletes a role by its row ID (tid) alone and reports MAIN_CMD_DEL_ROLEINFO with the raw
    /// reply.
    /// </summary>
    public IEnumerator DelRoleInfo(string RoleTID)
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=del&tid=" + RoleTID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        this.mainCmdType = MainCmdType.MAIN_CMD_DEL_ROLEINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Edits a role of the current user, addressed by mgameid, mserverid, muserid and mid. It logs
    /// the reply and reports MAIN_CMD_UPDATE_ROLEINFO.
    /// </summary>
    public IEnumerator UpdateRoleInfo(string RoleID, string ClassID, string Number, string Sex, string Name, string Intro,
                                        string Level, string Lv, string Exp, string HP, string ATC, string DEF, string EVD, string SPE, string Gro, string Train, 
                                        string SkillID, string IsBattle, string SuccessRate)
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + UserInfoManager.getInstance().GetInfo().ServerID +
                               "&muserid=" + UserInfoManager.getInstance().GetInfo().ID + "&mid=" + RoleID + "&ClassID=" + ClassID + "&Number=" + Number +
                               "&Sex=" + Sex + "&Name=" + Name + "&Intro=" + Intro +
                               "&Level=" + Level + "&Lv=" + Lv + "&Exp=" + Exp + "&HP=" + HP + "&ATC=" + ATC + "&DEF=" + DEF +
                               "&EVD=" + EVD + "&SPE=" + SPE + "&Gro=" + Gro + "&Train=" + Train + "&SkillID=" + SkillID + 
                               "&IsBattle=" + IsBattle + "&SuccessRate=" + SuccessRate;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);

        this.mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Saves a hero by its row ID (tid), sending IsBattle as 1 or 0. It also sends Sort, which the
    /// string overloads do not send. The result is reported as MAIN_CMD_UPDATE_ROLEINFO.
    /// </summary>
    public IEnumerator UpdateMyHeroInfo(MyHeroInfo info)
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=edit&tid=" + info.TID + "&ClassID=" + info.ClassID + "&Number=" + info.Number + "&Sort=" + info.Sort + "&Name=" + info.Name +
                               "&Intro=" + info.Intro + "&Sex=" + info.Sex +
                               "&Level=" + info.Level + "&Lv=" + info.Lv + "&Exp=" + info.Exp + "&HP=" + info.HP + "&ATC=" + info.Atc + "&DEF=" + info.Def +
                               "&EVD=" + info.Evd + "&SPE=" + info.Spe + "&Gro=" + info.Gro + "&Train=" + info.Train + "&SkillID=" + info.SkillID + 
                               "&IsBattle=" + (info.IsBattle == true ? 1 : 0);
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        this.mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Pet version of UpdateMyHeroInfo, with the same query keys and the same event. A listener
    /// therefore cannot tell a hero save from a pet save by the command pair.
    /// </summary>
    public IEnumerator UpdateMyPetInfo(MyPetInfo info)
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=edit&tid=" + info.TID + "&ClassID=" + info.ClassID + "&Number=" + info.Number + "&Sort=" + info.Sort + "&Name=" + info.Name +
                               "&Intro=" + info.Intro + "&Sex=" + info.Sex +
                               "&Level=" + info.Level + "&Lv=" + info.Lv + "&Exp=" + info.Exp + "&HP=" + info.HP + "&ATC=" + info.Atc + "&DEF=" + info.Def +
                               "&EVD=" + info.Evd + "&SPE=" + info.Spe + "&Gro=" + info.Gro + "&Train=" + info.Train + "&SkillID=" + info.SkillID +
                               "&IsBattle=" + (info.IsBattle == true ? 1 : 0);
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        this.mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Lists the current user's roles. The empty default values for IsBattle and RankType are still
    /// sent, as empty keys.
    /// </summary>
    public IEnumerator GetRoleInfoList(string RankType = "", string IsBattle = "")
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserInfoManager.getInstance().GetInfo().ID + "&IsBattle=" + IsBattle + "&RankType=" + RankType;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_ROLEINFOLIST;

                // The same parsed document goes to both the hero manager and the pet manager.
                MyHeroInfoManager.getInstance().ReadInfoJson(Data);
                MyPetInfoManager.getInstance().ReadInfoJson(Data);
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Enemy version of GetRoleInfoList. UserID chooses whose roles to load, and they go into the
    /// enemy hero and pet managers.
    /// </summary>
    public IEnumerator GetEnemyRoleInfoList(string UserID, string RankType = "", string IsBattle = "")
    {
        string strUrl = URL;
        string strUri = "RoleInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserID + "&IsBattle=" + IsBattle + "&RankType=" + RankType;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_ENEMYROLEINFOLIST;

                EnemyHeroInfoManager.getInstance().ReadInfoJson(Data);
                EnemyPetInfoManager.getInstance().ReadInfoJson(Data);
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Adds a prop for the current user with the values sent unescaped, and reports the raw reply
    /// as MAIN_CMD_ADD_PROPINFO.
    /// </summary>
    public IEnumerator AddPropInfo(string PropID, string ClassID, string Name, string Intro, string Price, string Count, 
                                    string AllCoinPrice, string AllDiamondPrice, string AllFamePrice, string AllCashPrice, string AllPrice, string AllCount)
    {
        string strUrl = URL;
        string strUri = "PropInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserInfoManager.getInstance().GetInfo().ID + "&ID=" + PropID + "&ClassID=" + ClassID +
                                "&Name=" + Name + "&Intro=" + Intro + "&Price=" + Price + "&Count=" + Count +
                                "&AllCoinPrice=" + AllCoinPrice + "&AllDiamondPrice=" + AllDiamondPrice + "&AllFamePrice=" + AllFamePrice +
                                "&AllCashPrice=" + AllCashPrice + "&AllPrice=" + AllPrice + "&AllCount=" + AllCount;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        this.mainCmdType = MainCmdType.MAIN_CMD_ADD_PROPINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Deletes a prop by game, server, user and prop IDs; the reply is only logged.
    /// </summary>
    public IEnumerator DelPropInfo(string ServerID, string UserID, string PropID)
    {
        string strUrl = URL;
        string strUri = "PropInfo.aspx";
        string strParameters = "?act=del&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + ServerID +
                                "&muserid=" + UserID + "&mid=" + PropID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Edits a prop addressed by PropID together with the current user's server and user IDs from
    /// UserInfoManager. It logs the reply and reports MAIN_CMD_UPDATE_PROPINFO.
    /// </summary>
    public IEnumerator UpdatePropInfo(string ServerID, string UserID, string PropID, string ClassID, string Name, string Intro, string Price, string Count, 
                                        string AllCoinPrice, string AllDiamondPrice, string AllFamePrice, string AllCashPrice, string AllPrice, string AllCount)
    {
        string strUrl = URL;
        string strUri = "PropInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + UserInfoManager.getInstance().GetInfo().ServerID + 
                                "&muserid=" + UserInfoManager.getInstance().GetInfo().ID + "&mid=" + PropID + "&ClassID=" + ClassID + 
                                "&Name=" + Name + "&Intro=" + Intro + "&Price=" + Price + "&Count=" + Count + 
                                "&AllCoinPrice=" + AllCoinPrice + "&AllDiamondPrice=" + AllDiamondPrice + "&AllFamePrice=" + AllFamePrice + 
                                "&AllCashPrice=" + AllCashPrice + "&AllPrice=" + AllPrice + "&AllCount=" + AllCount;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log ("更新道具信息：" + strResult);

        this.mainCmdType = MainCmdType.MAIN_CMD_UPDATE_PROPINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Sends the same prop edit, built from a MyPropInfo, and reports MAIN_CMD_UPDATE_PROPINFO
    /// without logging.
    /// </summary>
    public IEnumerator UpdatePropInfo(MyPropInfo myPropInfo)
    {
        string strUrl = URL;
        string strUri = "PropInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&muserid=" + UserInfoManager.getInstance().GetInfo().ID + "&mid=" + myPropInfo.ID + "&ClassID=" + myPropInfo.ClassID +
                                "&Name=" + myPropInfo.Name + "&Intro=" + myPropInfo.Intro + "&Price=" + myPropInfo.Price + "&Count=" + myPropInfo.Count +
                                "&AllCoinPrice=" + myPropInfo.AllCoinPrice + "&AllDiamondPrice=" + myPropInfo.AllDiamondPrice + "&AllFamePrice=" + myPropInfo.AllFamePrice +
                                "&AllCashPrice=" + myPropInfo.AllCashPrice + "&AllPrice=" + myPropInfo.AllPrice + "&AllCount=" + myPropInfo.AllCount;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        this.mainCmdType = MainCmdType.MAIN_CMD_UPDATE_PROPINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Lists the current user's props into MyPropInfoManager and reports MAIN_CMD_GET_PROPINFOLIST,
    /// or MAIN_CMD_NULL if the reply lacks the marker.
    /// </summary>
    public IEnumerator GetPropInfoList()
    {
        string strUrl = URL;
        string strUri = "PropInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserInfoManager.getInstance().GetInfo().ID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);
                this.mainCmdType = MainCmdType.MAIN_CMD_GET_PROPINFOLIST;

                MyPropInfoManager.getInstance().ReadInfoJson(Data);
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Edits a shop item on the given server; the reply is only logged.
    /// </summary>
    public IEnumerator UpdateShopPropInfo(string ServerID, string PropID, string ClassID , string Name, string Intro, string Price, string LeftCount,
                                    string AllCoinPrice, string AllDiamondPrice, string AllFamePrice, string AllCashPrice, string AllPrice, string AllCount, string IsHot)
    {
        string strUrl = URL;
        string strUri = "ShopInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + ServerID +
                                "&mid=" + PropID + "&ClassID=" + ClassID + "&Name=" + Name + "&Intro=" + Intro + "&Price=" + Price + "&LeftCount=" + LeftCount +
                                "&AllCoinPrice=" + AllCoinPrice + "&AllDiamondPrice=" + AllDiamondPrice + "&AllFamePrice=" + AllFamePrice +
                                "&AllCashPrice=" + AllCashPrice + "&AllPrice=" + AllPrice + "&AllCount=" + AllCount + "&IsHot=" + IsHot;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Lists shop items filtered by IsHot. No manager reads the parsed result here; it stays in
    /// Data, so listeners handling MAIN_CMD_GET_SHOPPROPINFOLIST read it from there.
    /// </summary>
    public IEnumerator GetShopPropInfoList(string IsHot)
    {
        string strUrl = URL;
        string strUri = "ShopInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + 
                                "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&IsHot=" + IsHot;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log ("获取商城道具信息列表：" + strResult);

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);
                this.mainCmdType = MainCmdType.MAIN_CMD_GET_SHOPPROPINFOLIST;
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// The activity, task, version and GM requests from here on follow one pattern: build the
    /// query, send it, log the reply. None of them raises an event.
    /// </summary>
    public IEnumerator AddActivityInfo(string ServerID, string UserID, string ActivityID, string ClassID, string Name)
    {
        string strUrl = URL;
        string strUri = "ActivityInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID +
                               "&UserID=" + UserID + "&ID=" + ActivityID + "&ClassID=" + ClassID + "&Name=" + Name;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Edits one activity of the given user, with Name and Intro sent unescaped.
    /// </summary>
    public IEnumerator UpdateActivityInfo(string ServerID, string UserID, string ActivityID, string Name, string Intro, string Timer, string Count,
                                            string IsFinished, string IsGet)
    {
        string strUrl = URL;
        string strUri = "ActivityInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + ServerID +
                               "&muserid=" + UserID + "&mid=" + ActivityID + "&Name=" + Name + "&Intro=" + Intro +
                               "&Timer=" + Timer + "&Count=" + Count + "&IsFinished=" + IsFinished + "&IsGet=" + IsGet;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Lists the given user's activities; the reply is only logged.
    /// </summary>
    public IEnumerator GetActivityInfoList(string ServerID, string UserID)
    {
        string strUrl = URL;
        string strUri = "ActivityInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID +
                                "&UserID=" + UserID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Adds a task for the given user; the reply is only logged.
    /// </summary>
    public IEnumerator AddTaskInfo(string ServerID, string UserID, string TaskID, string ClassID, string Name)
    {
        string strUrl = URL;
        string strUri = "TaskInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID + "&UserID=" + UserID +
                                "&ID=" + TaskID + "&ClassID=" + ClassID + "&Name=" + Name;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Edits a task's progress counters and its finished and collected flags, each sent as given.
    /// </summary>
    public IEnumerator UpdateTaskInfo(string ServerID, string UserID, string TaskID, string Name, string Intro, string HPCount, 
                                        string CatchPetCount, string AdvancePetCount, string IsFinished, string IsGet)
    {
        string strUrl = URL;
        string strUri = "TaskInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + ServerID + "&muserid=" + UserID + 
                               "&mid=" + TaskID + "&Name=" + Name + "&Intro=" + Intro + "&HPCount=" + HPCount + "&CatchPetCount=" + CatchPetCount + 
                               "&AdvancePetCount=" + AdvancePetCount + "&IsFinished=" + IsFinished + "&IsGet=" + IsGet;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Lists the given user's tasks; the reply is only logged.
    /// </summary>
    public IEnumerator GetTaskInfoList(string ServerID, string UserID)
    {
        string strUrl = URL;
        string strUri = "TaskInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID +
                                "&UserID=" + UserID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Asks for the game's version record; the reply is only logged.
    /// </summary>
    public IEnumerator GetVersionInfo()
    {
        string strUrl = URL;
        string strUri = "VersionInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Adds a GM record with five free-form parameters, all sent unescaped.
    /// </summary>
    public IEnumerator AddGmInfo(string ServerID, string UserID, string GmID, string Name, string Intro,
                                    string Param1, string Param2, string Param3, string Param4, string Param5)
    {
        string strUrl = URL;
        string strUri = "GmInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + ServerID + "&UserID=" + UserID +
                                "&ID=" + GmID + "&Name=" + Name + "&Intro=" + Intro + "&Param1=" + Param1 + "&Param2=" + Param2 + "&Param3=" + Param3 +
                                "&Param4=" + Param4 + "&Param5=" + Param5;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Edits a GM record addressed by the m-prefixed keys.
    /// </summary>
    public IEnumerator UpdateGmInfo(string ServerID, string UserID, string GmID, string Name, string Intro,
                                        string Param1, string Param2, string Param3, string Param4, string Param5)
    {
        string strUrl = URL;
        string strUri = "GmInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + ServerID + "&muserid=" + UserID +
                                "&mid=" + GmID + "&Name=" + Name + "&Intro=" + Intro + "&Param1=" + Param1 + "&Param2=" + Param2 + "&Param3=" + Param3 +
                                "&Param4=" + Param4 + "&Param5=" + Param5;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Logs an event for the current user. The reply is read but neither logged nor reported.
    /// </summary>
    public IEnumerator AddLogInfo(string LogID, string ClassID, string Name, string Intro, string Count)
    {
        string strUrl = URL;
        string strUri = "LogInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserInfoManager.getInstance().GetInfo().ID + "&ID=" + LogID + "&ClassID=" + ClassID + "&Name=" + Name +
                                "&Intro=" + Intro + "&Count=" + Count;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;
    }

    /// <summary>
    /// Asks the server for its current time and uses subCmdType to decide what to do with the
    /// "Time" value. The requested subcommand is echoed to listeners only on success; a reply
    /// without the marker is reported as NULL/NULL.
    /// </summary>
    public IEnumerator GetServerSystemTime(SubCmdType subCmdType = SubCmdType.SUB_CMD_NULL)
    {
        string strUrl = URL;
        string strUri = "GetServerTime.aspx";
        string strParameters = string.Empty;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                this.mainCmdType = MainCmdType.MAIN_CMD_GET_SERVERSYSTEMTIME;
                this.subCmdType = subCmdType;

                Data = JsonMapper.ToObject(strResult);

                // Login and exit times are stored on GameInfo before the event is raised, so
                // OnHttpReceive can then copy them onto the user.
                switch (subCmdType) 
                {
                    case SubCmdType.SUB_CMD_GET_LOGINTIME:
                        GameInfoManager.getInstance().GetInfo().LoginTime = Data["Time"].ToString();

                        break;
                    case SubCmdType.SUB_CMD_GET_EXITTIME:
                        GameInfoManager.getInstance().GetInfo().ExitTime = Data["Time"].ToString();

                        break;
                    // Offline time is measured from the later of the last login and the stored
                    // exit time. Example: last login 09:00:00, exit 10:00:00 and server time
                    // 10:05:30 give 330. If no exit time is stored, the login time is used.
                    case SubCmdType.SUB_CMD_GET_OFFLINETIME:
                        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
                        if (userInfo != null)
                        {
                            DateTime loginTime = GameInfoManager.getInstance().GetInfo().LastLoginTime;

                            // DateTime.Parse follows the current culture, so ExitTime and the
                            // server's Time have to be in a format that culture accepts.
                            DateTime exitTime = string.IsNullOrEmpty(userInfo.ExitTime) ? loginTime : DateTime.Parse(userInfo.ExitTime);
                            DateTime currentTime = DateTime.Parse(Data["Time"].ToString());

                            exitTime = loginTime > exitTime ? loginTime : exitTime;

                            TimeSpan ts = currentTime - exitTime;
                            // Ticks are 100 ns each, so dividing by 10,000,000 gives whole
                            // seconds, truncated toward zero. A server time earlier than the start
                            // point gives a negative value, which Update ignores because it pays
                            // only when OfflineTime > 0.
                            GameInfoManager.getInstance().GetInfo().OfflineTime = int.Parse((ts.Ticks / 10000000).ToString());
                        }

                        break;
                }
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Asks the server for a new ID. The reply is only logged, so the caller gets nothing back from
    /// this coroutine.
    /// </summary>
    public IEnumerator GetServerGUID()
    {
        string strUrl = URL;
        string strUri = "NewID.aspx";
        string strParameters = string.Empty;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }
                          
    /// <summary>
    /// Makes a random GUID locally, in the default 36-character hyphenated form; each call returns
    /// a new value and no request is sent.
    /// </summary>
    public string GetClientGUID()
    {
        return Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Adds a map record for the current user and reports MAIN_CMD_ADD_MAPINFO with the raw reply.
    /// </summary>
    public IEnumerator AddMapInfo(string MapID, string Name, string Intro, string BossTimer, string MonsterTimer, string MonsterID,
                                    string MonsterCount, string MonsterMax, string FightWithMonsterTimes, string IsNewMapOpen)
    {
        string strUrl = URL;
        string strUri = "MapInfo.aspx";
        string strParameters = "?act=new&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserInfoManager.getInstance().GetInfo().ID + "&ID=" + MapID +
                                "&Name=" + Name + "&Intro=" + Intro + "&BossTimer=" + BossTimer + "&MonsterTimer=" + MonsterTimer + "&MonsterID=" + MonsterID +
                                "&MonsterCount=" + MonsterCount + "&MonsterMax=" + MonsterMax + "&FightWithMonsterTimes=" + FightWithMonsterTimes +
                                "&IsNewMapOpen=" + IsNewMapOpen;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        this.mainCmdType = MainCmdType.MAIN_CMD_ADD_MAPINFO;

        if (OnHttpEvent != null)
        {
            OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
        }
    }

    /// <summary>
    /// Edits a map from string values; the reply is only logged.
    /// </summary>
    public IEnumerator UpdateMapInfo(string MapID, string Name, string Intro, string BossTimer, string MonsterTimer, string MonsterID,
                                        string MonsterCount, string MonsterMax, string FightWithMonsterTimes, string IsNewMapOpen)
    {
        string strUrl = URL;
        string strUri = "MapInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&muserid=" + UserInfoManager.getInstance().GetInfo().ID + "&mid=" + MapID +
                               "&Name=" + Name + "&Intro=" + Intro + "&BossTimer=" + BossTimer + "&MonsterTimer=" + MonsterTimer + "&MonsterID=" + MonsterID +
                               "&MonsterCount=" + MonsterCount + "&MonsterMax=" + MonsterMax + "&FightWithMonsterTimes=" + FightWithMonsterTimes +
                               "&IsNewMapOpen=" + IsNewMapOpen;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        Debug.Log(strResult);
    }

    /// <summary>
    /// Edits a map from a MyMapInfo, sending IsNewMapOpen as 1 or 0. The reply is neither logged
    /// nor reported.
    /// </summary>
    public IEnumerator UpdateMapInfo(MyMapInfo myMapInfo)
    {
        string strUrl = URL;
        string strUri = "MapInfo.aspx";
        string strParameters = "?act=edit&mgameid=" + GameInfoManager.getInstance().GetInfo().ID + "&mserverid=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&muserid=" + UserInfoManager.getInstance().GetInfo().ID + "&mid=" + myMapInfo.ID +
                                "&Name=" + myMapInfo.Name + "&Intro=" + myMapInfo.Intro + "&BossTimer=" + myMapInfo.BossTimer + "&MonsterTimer=" + myMapInfo.MonsterTimer +
                                "&MonsterID=" + myMapInfo.MonsterID +
                                "&MonsterCount=" + myMapInfo.MonsterCount + "&MonsterMax=" + myMapInfo.MonsterMax + "&FightWithMonsterTimes=" +
                                myMapInfo.FightWithMonsterTimes + "&IsNewMapOpen=" + (myMapInfo.IsNewMapOpen == true ? 1 : 0);
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;
    }

    /// <summary>
    /// Lists the current user's maps into MyMapInfoManager and reports MAIN_CMD_GET_MAPINFOLIST, or
    /// NULL if the reply lacks the marker.
    /// </summary>
    public IEnumerator GetMapInfoList()
    {
        string strUrl = URL;
        string strUri = "MapInfo.aspx";
        string strParameters = "?act=list&GameID=" + GameInfoManager.getInstance().GetInfo().ID + "&ServerID=" + UserInfoManager.getInstance().GetInfo().ServerID +
                                "&UserID=" + UserInfoManager.getInstance().GetInfo().ID;
        WWW www = new WWW(strUrl + strUri + strParameters);
        yield return www;

        string strResult;
        if (www.error != null)
        {
            strResult = www.error;
            yield break;
        }
        strResult = www.text;

        if (strResult != null)
        {
            this.mainCmdType = MainCmdType.MAIN_CMD_NULL;
            this.subCmdType = SubCmdType.SUB_CMD_NULL;

            if (strResult.Contains("0#"))
            {
                strResult = strResult.Replace("0#", string.Empty);

                Data = JsonMapper.ToObject(strResult);
                this.mainCmdType = MainCmdType.MAIN_CMD_GET_MAPINFOLIST;

                MyMapInfoManager.getInstance().ReadInfoJson(Data);
            }

            if (OnHttpEvent != null)
            {
                OnHttpEvent(this.mainCmdType, this.subCmdType, strResult);
            }
        }
    }

    /// <summary>
    /// Returns the MD5 of the string's UTF-8 bytes as lowercase hex.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(strToEncrypt);

        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] hashBytes = md5.ComputeHash(bytes);
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Convert.ToString(b, 16) drops leading zeros, so each byte is padded to two digits.
            // For example, 0x0A gives "a", which is padded to "0a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        // Sixteen bytes at two digits each already make 32 characters, so this pad leaves the
        // string unchanged.
        return hashString.PadLeft(32, '0');
    }

    /// <summary>
    /// Subscribed handler that acts only on server-time results. For a login time it copies the
    /// value from GameInfo onto UserInfo. For an exit time it copies the value, then quits the
    /// application and logs the user out. Every other command passes through untouched.
    /// </summary>
    private void OnHttpReceive(MainCmdType mainCmdType, SubCmdType subCmdType, string strResult)
    {
        UserInfo userInfo;
        switch (mainCmdType) 
        {
            case MainCmdType.MAIN_CMD_GET_SERVERSYSTEMTIME:
                userInfo = UserInfoManager.getInstance().GetInfo();

                switch (subCmdType) 
                {
                    case SubCmdType.SUB_CMD_GET_LOGINTIME:

                        if (userInfo != null)
                        {
                            userInfo.LoginTime = GameInfoManager.getInstance().GetInfo().LoginTime;
                        }

                        break;
                    case SubCmdType.SUB_CMD_GET_EXITTIME:

                        if (userInfo != null)
                        {
                            userInfo.ExitTime = GameInfoManager.getInstance().GetInfo().ExitTime;

                            Application.Quit();

                            AVOSCloud.AVUser.LogOut();
                        }

                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Shares one tick's experience equally among all heroes and pets, then applies at most one Lv
    /// step per role.
    /// </summary>
    private void UpdateRoleList(MapInfo mapInfo)
    {
        int nHeroNumber = MyHeroInfoManager.getInstance().GetInfoCount();
        int nPetNumber = MyPetInfoManager.getInstance().GetInfoCount();
        // Each share is divided by the combined hero and pet count. For example, map Exp 30 with 2
        // heroes and 1 pet gives each role 10 per tick.
        int nRoleNumber = nHeroNumber + nPetNumber;
        double tempExp = 0f;

        int nOfflineTime = GameInfoManager.getInstance().GetInfo().OfflineTime;
        // The offline bonus is granted once per flag. With map Exp 30, 330 s offline and 3 roles,
        // each role gets 30 × 330 / 3 = 3300 extra.
        if (nOfflineTime > 0 && GameInfoManager.getInstance().GetInfo().IsGetOfflineExp == false)
        {
            GameInfoManager.getInstance().GetInfo().IsGetOfflineExp = true;

            tempExp += mapInfo.Exp * nOfflineTime / nRoleNumber;
        }

        // Any pending ExtraExp is drained to zero in a single tick and split the same way.
        double dExtraExp = GameInfoManager.getInstance().GetInfo().ExtraExp;
        if (dExtraExp > 0)
        {
            GameInfoManager.getInstance().GetInfo().ExtraExp -= dExtraExp;

            tempExp += dExtraExp / nRoleNumber;
        }
        tempExp += (float)mapInfo.Exp / (float)nRoleNumber;
        for (int i = 0; i < nHeroNumber; i++)
        {
            MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(i);
            if (myHeroInfo != null)
            {
                int nLevel = myHeroInfo.Level;
                int nLv = myHeroInfo.Lv;
                // The threshold comes from the Level/Lv held before any change in this tick.
                double needExp = ExpInfoManager.getInstance().GetNeedExp(nLevel, nLv);

                myHeroInfo.Exp += tempExp;
                // Only one step is taken, even if Exp covers several thresholds; the surplus stays
                // in Exp and is checked again next tick. Example: with needExp 100, Exp 250 gives
                // one step and leaves Exp at 150.
                if (myHeroInfo.Exp >= needExp)
                {
                    int Level = 0;
                    int Lv = 0;
                    // Lv runs from 1 to 100 inside each Level. Going past 100 moves the hero to
                    // the next Level at Lv 1, and heroes stop at Level 3, Lv 100.
                    nLv += 1;
                    if (nLv > 100)
                    {
                        if (nLevel < 3)
                        {
                            Level = nLevel + 1;
                            Lv = 1;
                        }
                        else
                        {
                            Level = 3;
                            Lv = 100;
                        }

                    }
                    else
                    {
                        Level = nLevel;
                        Lv = nLv;
                    }

                    // Stats are replaced by the HeroInfo row for the new Level and Lv. The table
                    // therefore needs a row for every pair a hero can reach, including the capped
                    // 3/100.
                    HeroInfo heroInfo = HeroInfoManager.getInstance().GetInfo(Level, Lv);
                    myHeroInfo.Level = heroInfo.Level;
                    myHeroInfo.Lv = heroInfo.Lv;
                    myHeroInfo.HP = heroInfo.HP;
                    myHeroInfo.Atc = heroInfo.Atc;
                    myHeroInfo.Def = heroInfo.Def;
                    myHeroInfo.Evd = heroInfo.Evd;
                    myHeroInfo.Spe = heroInfo.Spe;
                    myHeroInfo.Train = heroInfo.Train;

                    // At the cap the hero stays at 3/100 but still spends needExp each time it
                    // reaches the threshold.
                    myHeroInfo.Exp -= needExp;
                }
            }
        }
        for (int i = 0; i < nPetNumber; i++)
        {
            MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo(i);
            if (myPetInfo != null)
            {
                int nLevel = myPetInfo.Level;
                int nLv = myPetInfo.Lv;
                // The pet's Number picks its species, and the species sets the top Level, which
                // limits how far the pet can evolve.
                int nNumber = myPetInfo.Number;
                int nSpecies = PetInfoManager.getInstance().GetInfoByNumber(nNumber).Species;
                int nLevelMax = PetInfoManager.getInstance().GetLevelMax(nSpecies);
                double needExp = ExpInfoManager.getInstance().GetNeedExp(nLevel, nLv);

                myPetInfo.Exp += tempExp;
                if (myPetInfo.Exp >= needExp)
                {
                    int Number = 0;
                    int Level = 0;
                    int Lv = 0;
                    nLv += 1;
                    if (nLv > 100)
                    {
                        if (nLevel < nLevelMax)
                        {
                            // Crossing Lv 100 below the top Level evolves the pet to Number + 1,
                            // so each species' forms must be listed under consecutive Numbers.
                            Number = nNumber + 1;
                            Level = nLevel + 1;
                            Lv = 1;
                        }
                        else
                        {
                            Number = nNumber;
                            Level = nLevelMax;
                            Lv = 100;
                        }

                    }
                    else
                    {
                        Number = nNumber;
                        Level = nLevel;
                        Lv = nLv;
                    }

                    // Number, Name, Intro and Level come from the new form's row, while Lv comes
                    // from the local value just worked out.
                    PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(Number);
                    myPetInfo.Number = petInfo.Number;
                    myPetInfo.Name = petInfo.Name;
                    myPetInfo.Intro = petInfo.Intro;
                    myPetInfo.Level = petInfo.Level;
                    myPetInfo.Lv = Lv;
                    // Stats are recomputed from Lv, the pet's own Gro and the form's growth
                    // values. If Level is outside 1–3, the old stats are kept.
                    switch (Level)
                    {
                        case 1:
                            // Level 1 uses HP = Lv × Gro^1.2 + base HP. For example, Lv 10 and Gro
                            // 2 give 10 × 2^1.2 ≈ 23.0, plus the base.
                            myPetInfo.HP = Lv * Mathf.Pow(myPetInfo.Gro, (float)1.2) + petInfo.HP;
                            myPetInfo.Atc = Lv * petInfo.AttackGro;
                            myPetInfo.Def = Lv * petInfo.DefenseGro;
                            myPetInfo.Evd = Lv * petInfo.EvadeGro;
                            myPetInfo.Spe = Lv * petInfo.SpeedGro;
                            break;
                        case 2:
                            // Levels 2 and 3 add in the 100 levels of the earlier form. The parent
                            // form is looked up at Number − 1 and adds 100 × its growth to each
                            // combat stat.
                            PetInfo petParentInfo = PetInfoManager.getInstance().GetInfoByNumber(myPetInfo.Number - 1);

                            // Level 2 uses HP = 4·Lv·Gro^1.6 + 100·Gro^1.2 + base. For example,
                            // Gro 1 and Lv 10 give 40 + 100 + base.
                            myPetInfo.HP = 4 * Lv * Mathf.Pow(myPetInfo.Gro, (float)1.6) + (100 * Mathf.Pow(myPetInfo.Gro, (float)1.2) + petInfo.HP);
                            myPetInfo.Atc = Lv * petInfo.AttackGro + 100 * petParentInfo.AttackGro;
                            myPetInfo.Def = Lv * petInfo.DefenseGro + 100 * petParentInfo.DefenseGro;
                            myPetInfo.Evd = Lv * petInfo.EvadeGro + 100 * petParentInfo.EvadeGro;
                            myPetInfo.Spe = Lv * petInfo.SpeedGro + 100 * petParentInfo.SpeedGro;
                            break;
                        case 3:
                            PetInfo petParentInfo2 = PetInfoManager.getInstance().GetInfoByNumber(myPetInfo.Number - 1);

                            // Level 3 uses HP = 9·Lv·Gro^1.9 + 400·Gro^1.6 + base. With Gro 1 and
                            // Lv 10 that is 90 + 400 + base.
                            myPetInfo.HP = 9 * Lv * Mathf.Pow(myPetInfo.Gro, (float)1.9) + (400 * Mathf.Pow(myPetInfo.Gro, (float)1.6) + petInfo.HP);
                            myPetInfo.Atc = Lv * petInfo.AttackGro + 100 * petParentInfo2.AttackGro;
                            myPetInfo.Def = Lv * petInfo.DefenseGro + 100 * petParentInfo2.DefenseGro;
                            myPetInfo.Evd = Lv * petInfo.EvadeGro + 100 * petParentInfo2.EvadeGro;
                            myPetInfo.Spe = Lv * petInfo.SpeedGro + 100 * petParentInfo2.SpeedGro;
                            break;
                    }
                    // As with heroes, the surplus experience carries over to the next tick.
                    myPetInfo.Exp -= needExp;
                }
            }
        }
    }

    /// <summary>
    /// Advances the selected map's monster refill timer and boss timer by one tick; nIndex is
    /// MainScene's selected map index.
    /// </summary>
    private void UpdateMap(UserInfo userInfo, MapInfo mapInfo, int nIndex)
    {
        MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(nIndex);
        if (myMapInfo != null)
        {
            int nMonsterTime = GameInfoManager.getInstance().GetInfo().MonsterUpdateTime;
            // VIP users with days left get half the refill period, shifted right by one: 60
            // becomes 30, and 61 also becomes 30.
            if (userInfo.VipID > 0 && userInfo.VipLeftDay > 0)
            {
                nMonsterTime >>= 1;
            }

            int nBossTime = mapInfo.BossTime;

            // Monsters refill only while the count is below the user's MonsterMax.
            if (myMapInfo.MonsterCount < userInfo.MonsterMax)
            {
                myMapInfo.MonsterTimer += GameInfoManager.getInstance().GetInfo().MonsterUpdateValue;

                // A monster is added only when the timer lands exactly on the period; the next
                // tick passes it and restarts the timer at MonsterUpdateValue. With value 1 and
                // period 30, the timer climbs 1…30 and adds a monster, then 31 resets it to 1, so
                // one monster appears every 30 ticks. A step that jumps over the period, such as 7
                // against 30 (28 → 35), resets the timer without adding one.
                if (myMapInfo.MonsterTimer == nMonsterTime)
                {
                    myMapInfo.MonsterCount += 1;
                }
                else if (myMapInfo.MonsterTimer > nMonsterTime)
                {
                    myMapInfo.MonsterTimer = GameInfoManager.getInstance().GetInfo().MonsterUpdateValue;

                    if (myMapInfo.MonsterCount >= userInfo.MonsterMax)
                    {
                        myMapInfo.MonsterCount = userInfo.MonsterMax;

                        myMapInfo.MonsterTimer = nMonsterTime;
                    }
                }
            }

            // A BossTimer equal to 999999999 is left as it is. Otherwise it grows by
            // BossUpdateValue each tick and stops at the map's BossTime.
            if (myMapInfo.BossTimer != 999999999)
            {
                myMapInfo.BossTimer += GameInfoManager.getInstance().GetInfo().BossUpdateValue;

                if (myMapInfo.BossTimer >= nBossTime)
                {
                    myMapInfo.BossTimer = nBossTime;
                }
            }
        }
    }
}
