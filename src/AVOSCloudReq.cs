/*
 * Connects the game to an AVOSCloud backend. Public request methods run queries, saves, deletes
 * and one cloud function for users, roles, props, maps, tasks, mail and notices. Their
 * continuations fill the local managers and queue a MessageInfo holding a MainCmdType and
 * SubCmdType. Update takes one queued message per frame and raises the static OnHttpEvent. Its
 * OnHttpReceive handler chooses the next request or UI step from the current scene, so login,
 * sign-up and server choice run as chains of messages. StartUpdateInfo adds timed jobs for offline
 * rewards, per-second progress and a minute-by-minute upload, all sharing GameInfo and UserInfo
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AVOSCloud;
using DG.Tweening;
using LitJson;
using UnityEngine;

/// <summary>
/// One component holds both the cloud request methods and the local progress tick. Awake publishes
/// it through the static instance field, so scene scripts call it as AVOSCloudReq.instance rather
/// than through their own references.
/// </summary>
public class AVOSCloudReq : MonoBehaviour
{
    /// <summary>
    /// Signature of every message handler. Update always passes string.Empty as the third argument,
    /// so handlers read results from the managers the continuations filled, not from this
    /// parameter.
    /// </summary>
    public delegate void HttpHandler(MainCmdType mainCmdType, SubCmdType subCmdType, string strResult);
    /// <summary>
    /// Static, so the subscription list outlives any single component. Update only drains the
    /// message queue while at least one handler is attached; with none, queued messages wait until
    /// a handler subscribes.
    /// </summary>
    public static event HttpHandler OnHttpEvent;

    /// <summary>
    /// Assigned in Awake to the component whose Awake ran last. Other scripts reach the request and
    /// payment methods through it.
    /// </summary>
    public static AVOSCloudReq instance = null;

    /// <summary>
    /// Filled only by the username-only branch of Login. UpdateUser, AddUserInfo and
    /// GetUserInfo(string) fall back to it whenever AVUser.CurrentUser is null, so in that mode it
    /// acts as the account object.
    /// </summary>
    public AVUser currentUser;

    /// <summary>
    /// Continuations write these two fields just before building a MessageInfo from them. They are
    /// shared by all requests, so a message carries whatever subCmdType was stored last.
    /// GetServerSystemTime, GetUserInfoList and UpdatePropInfo change it, and later messages
    /// inherit that value until it is changed again.
    /// </summary>
    public MainCmdType mainCmdType = MainCmdType.MAIN_CMD_NULL;
    public SubCmdType subCmdType = SubCmdType.SUB_CMD_NULL;

    private float fTime, fTimeSpeed, fTimer;
    private float fTime2, fTimeSpeed2, fTimer2;

    /// <summary>
    /// Status text for the login flow. It is set to a progress line before login or a server
    /// switch, to a generic error when a request fails, to a success line after UpdateUser saves,
    /// and to empty on logout.
    /// </summary>
    public string strResult;

    private int nCmdIndex = 0;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // Exit happens in two phases. ExitGame's server-time request ends in OnHttpReceive setting
        // IsExit. Here the session is logged out and IsQuit set, so the check just below calls
        // Application.Quit in this same frame.
        if (GameInfoManager.getInstance().GetInfo().IsExit)
        {
            LogOut();

            GameInfoManager.getInstance().GetInfo().IsQuit = true;
        }

        // 退出游戏（注销之后）
        if (GameInfoManager.getInstance().GetInfo().IsQuit)
        {
            Application.Quit();
        }

        // At most one message is handled per frame, always the entry at index 0, so a burst of
        // finished requests is spread over several frames. DelInfo runs only after the handlers
        // return, so an exception in a handler leaves the message at the front for the next frame.
        if (OnHttpEvent != null && MessageManager.getInstance().GetCount() > 0)
        {
            MessageInfo msgInfo = MessageManager.getInstance().GetInfo(0);
            if (msgInfo != null)
            {
                if (GameManager.IsDebug)
                {
                    Debug.Log("消息：" + msgInfo.MainCmdType + "|" + msgInfo.SubCmdType);
                }
                OnHttpEvent(msgInfo.MainCmdType, msgInfo.SubCmdType, string.Empty);
                MessageManager.getInstance().DelInfo();
            }
        }

        // In Unity the Escape key is also the Android back button. It calls exitGame on the
        // current Android activity with the confirmation prompt; what happens after the prompt is
        // up to that Java method.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("exitGame", "您确定退出游戏吗？");
        }
    }

    /// <summary>
    /// With no network it logs out and quits immediately, uploading nothing. Otherwise it asks for
    /// the server time tagged SUB_CMD_GET_EXITTIME. OnHttpReceive then stores the exit time,
    /// uploads the profile with times and sets IsExit, which Update turns into LogOut and
    /// Application.Quit.
    /// </summary>
    public void ExitGame()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AVUser.LogOut();
            Application.Quit();
        }
        else
        {
            GetServerSystemTime(SubCmdType.SUB_CMD_GET_EXITTIME);
        }
    }

    /// <summary>
    /// Pairing += in OnEnable with -= in OnDisable keeps the static event from calling a handler on
    /// a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
        OnHttpEvent += OnHttpReceive;
    }

    void OnDisable()
    {
        OnHttpEvent -= OnHttpReceive;
    }

    public void Init()
    {

    }

    /// <summary>
    /// Resets the two countdown triples: a 60-unit period and a 1-unit period, each with a speed of
    /// 1 and an elapsed timer of 0.
    /// </summary>
    public void InitTimer()
    {
        this.fTime = 60.0f;
        this.fTimeSpeed = 1.0f;
        this.fTimer = 0;

        this.fTime2 = 1.0f;
        this.fTimeSpeed2 = 1.0f;
        this.fTimer2 = 0;
    }

    /// <summary>
    /// Returns a task that completes roughly after duration. A one-shot System.Threading.Timer
    /// fires on a thread-pool thread and sets the result; the period of -1 disables repeating.
    /// TotalMilliseconds is truncated by the long cast, so 1.9 ms becomes 1 ms.
    /// </summary>
    public Task SleepAsync(TimeSpan duration)
    {
        var tcs = new TaskCompletionSource<int>();
        var timer = new System.Threading.Timer(_ =>
        {
            tcs.SetResult(0);
        });
        timer.Change((long)duration.TotalMilliseconds, -1);
        return tcs.Task;
    }

    /// <summary>
    /// 获取版本信息
    /// </summary>
    public void GetVersionInfo(string strChannel)
    {
        // Picks this game's newest VersionInfo row for the given channel. Descending order on ID
        // plus FirstOrDefault returns the row with the highest ID. When no row matches, nothing is
        // read and no message is queued.
        AVQuery<AVObject> innerQuery =
            new AVQuery<AVObject>("VersionInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("Channel", strChannel)
            .OrderByDescending("ID");

        innerQuery.FirstOrDefaultAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                AVObject obj = t.Result;
                if (obj != null)
                {
                    // Only a found row is read into VersionInfoManager. The
                    // MAIN_CMD_GET_VERSIONINFO message then carries the shared subCmdType as it
                    // stands at that moment.
                    VersionInfoManager.getInstance().ReadInfoJson(obj);
                    mainCmdType = MainCmdType.MAIN_CMD_GET_VERSIONINFO;
                    MessageInfo info = new MessageInfo();
                    info.MainCmdType = mainCmdType;
                    info.SubCmdType = subCmdType;
                    MessageManager.getInstance().AddInfo(info);
                }
            }
        });
    }

    /// <summary>
    /// 是否已存在用户
    /// </summary>
    public void IsExistUser(string UserName)
    {
        // First step of login or sign-up. The username lookup becomes MAIN_CMD_ISEXIST_USER_TRUE
        // or _FALSE, and OnHttpReceive then calls Login or Register with the credentials held by
        // LoginScene. If the query fails or is canceled, only strResult receives the exception
        // text and the chain stops without a message.
        AVUser.Query.WhereEqualTo("username", UserName).FindAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                strResult = t.Exception.Message;
                return;
            }
            IEnumerable<AVUser> users = t.Result;
            // Count() enumerates the result. Any match gives TRUE and none gives FALSE; the two
            // branches cover every count, so one of them is always chosen before the message is
            // built.
            if (users.Count() > 0)
            {
                mainCmdType = MainCmdType.MAIN_CMD_ISEXIST_USER_TRUE;
            }
            else if (users.Count() == 0)
            {
                mainCmdType = MainCmdType.MAIN_CMD_ISEXIST_USER_FALSE;
            }
            MessageInfo info = new MessageInfo();
            info.MainCmdType = mainCmdType;
            info.SubCmdType = subCmdType;
            MessageManager.getInstance().AddInfo(info);
        });
    }

    /// <summary>
    /// 注册
    /// </summary>
    public void Register(string UserName, string Password)
    {
        // Creates the account from the name and password. On success the player is placed on
        // server 1 and a UserInfo row for server 1 is created. Its MAIN_CMD_ADD_USERINFO message
        // leads OnHttpReceive to UpdateUser, which saves Channel and LastServerID on the new
        // account.
        var user = new AVUser()
        {
            Username = UserName,
            Password = Password
        };

        user.SignUpAsync().ContinueWith(t =>
        {
            // A refused sign-up (an empty or taken name, an empty password) creates no profile.
            if (t.IsFaulted || t.IsCanceled)
            {
                strResult = "您输入的用户名或密码有误";
            }
            else
            {
                // Must be set before AddUserInfo. When the ADD_USERINFO message arrives,
                // OnHttpReceive passes CurrentServer to UpdateUser, which writes it as
                // LastServerID.
                ServerScene.instance.CurrentServer = 1;
                AddUserInfo(1, user.ObjectId);
            }
        });
    }

    /// <summary>
    /// 登录
    /// </summary>
    public void Login(string UserName, string Password)
    {
        // ReleaseMgr empties the managers before the request, and InitMgr refills them only on
        // success, so a failed login leaves them released. Normal builds check name and password
        // with LogInAsync. With GameManager.IsDebug the account is found by username alone and the
        // password is not checked.
        strResult = "正在登录服务器";

        GameInfoManager.getInstance().ReleaseMgr();

        if (!GameManager.IsDebug)
        {
            Debug.Log("需要 username + password 验证");
            AVUser.LogInAsync(UserName, Password).ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    // The detailed "name|error" text is logged only in debug builds. It is then
                    // replaced by the generic message shown to the player, so the screen never
                    // shows the server's error text.
                    string err_code = t.Exception.Message;
                    strResult = UserName + "|" + err_code;
                    if (GameManager.IsDebug)
                    {
                        Debug.Log(strResult);
                    }

                    strResult = "您输入的用户名或密码有误";
                }
                else
                {
                    GameInfoManager.getInstance().InitMgr();

                    // The server opened is the account's stored LastServerID. GetUserInfo then
                    // either loads that server's profile and queues NOT_NULL, or creates a profile
                    // for it and queues NULL.
                    int nServerID = AVUser.CurrentUser.Get<int>("LastServerID");
                    ServerScene.instance.CurrentServer = nServerID;
                    GetUserInfo(AVUser.CurrentUser.ObjectId, nServerID);
                }
            });
        }
        else
        {
            Debug.Log("只需 username 验证");
            // Debug-only path: the account is found by a plain user query, so no login session is
            // started and the account is kept in currentUser instead.
            AVUser.Query.WhereEqualTo("username", UserName).FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    string err_code = t.Exception.Message;
                    strResult = UserName + "|" + err_code;
                    if (GameManager.IsDebug)
                    {
                        Debug.Log(strResult);
                    }

                    strResult = "您输入的用户名或密码有误";
                }
                else
                {
                    IEnumerable<AVUser> users = t.Result;

                    // When this is reached from MAIN_CMD_ISEXIST_USER_TRUE, the name was just
                    // found, so the query has a match. The first match is stored in currentUser,
                    // which later methods use whenever AVUser.CurrentUser is null.
                    currentUser = users.FirstOrDefault();

                    GameInfoManager.getInstance().InitMgr();

                    int nServerID = currentUser.Get<int>("LastServerID");
                    ServerScene.instance.CurrentServer = nServerID;
                    GetUserInfo(currentUser.ObjectId, nServerID);
                }
            });
        }
    }

    /// <summary>
    /// 注销
    /// </summary>
    public void LogOut()
    {
        // Uploads run first, while the session and managers still hold data: profile, roles and
        // selected map, then the channel report. Only afterwards are the account logged out, the
        // repeating jobs stopped, game info reset, pooled objects released and the status text
        // cleared.
        UpdateNetworkInfo();

        UpdateUserInfoToChannel();

        AVUser.LogOut();

        CancelUpdateInfo();

        GameInfoManager.getInstance().Reset();

        GamePoolManager.instance.ReleaseSpawn();

        strResult = string.Empty;

        if (GameManager.IsDebug)
        {
            Debug.Log("注销成功");
        }
    }

    /// <summary>
    /// Saves Channel and LastServerID on whichever account object exists: AVUser.CurrentUser first,
    /// otherwise currentUser; if both are null, nothing happens. After the save it refills the
    /// managers and reloads the profile through GetUserInfo(string). That overload reads
    /// LastServerID back from the account to choose the server row.
    /// </summary>
    public void UpdateUser(int LastServerID)
    {
        strResult = "正在登录服务器";

        GameInfoManager.getInstance().ReleaseMgr();

        if (AVUser.CurrentUser != null)
        {
            AVUser.CurrentUser["Channel"] = GameInfoManager.getInstance().GetChannel();
            AVUser.CurrentUser["LastServerID"] = LastServerID;
            AVUser.CurrentUser.SaveAsync().ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    GameInfoManager.getInstance().InitMgr();

                    // The one-argument overload queues MAIN_CMD_GET_USERINFOBYID when the row
                    // exists. That message is the last step of login and moves the login scene on
                    // to the server scene.
                    GetUserInfo(AVUser.CurrentUser.ObjectId);

                    UserInfoManager.getInstance().GetInfo().ServerID = LastServerID;

                    // With LastServerID 3 the status reads 登录服务器 【3区】 成功, and debug builds log it
                    // with 重新 in front.
                    strResult = "登录服务器 【" + LastServerID + "区】 成功";
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("重新" + strResult);
                    }
                }
            }
            );
        }
        else if (currentUser != null)
        {
            // Same steps as the branch above, for the account found by the username-only login.
            // The two branches differ only in which account object they write and read.
            if (GameManager.IsDebug)
            {
                Debug.Log("currentUser != null");
            }

            currentUser["Channel"] = GameInfoManager.getInstance().GetChannel();
            currentUser["LastServerID"] = LastServerID;
            currentUser.SaveAsync().ContinueWith(t =>
            {
                if (t.IsCompleted)
                {
                    GameInfoManager.getInstance().InitMgr();

                    GetUserInfo(currentUser.ObjectId);

                    UserInfoManager.getInstance().GetInfo().ServerID = LastServerID;

                    strResult = "登录服务器 【" + LastServerID + "区】 成功";
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("重新" + strResult);
                    }
                }
            }
            );
        }
    }

    /// <summary>
    /// 添加用户信息
    /// </summary>
    public void AddUserInfo(int ServerID, string ID)
    {
        // Server IDs of 0 or below are rejected: no row is created and no message is queued.
        if (ServerID <= 0)
        {
            return;
        }

        int nCount = 0;
        var query =
            new AVQuery<AVObject>("UserInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", ServerID);

        // Counts the rows already on this game and server to derive the new rank. For example, 37
        // existing rows give Rank 10000 + 37 = 10037.
        query.CountAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                nCount = t.Result;

                // ID holds the account's object ID and links this per-server profile to the login
                // account. GetUserInfo later finds the profile by GameID, ServerID and this ID.
                AVObject newObj = new AVObject("UserInfo");
                newObj["ID"] = ID;
                newObj["ServerID"] = ServerID;
                newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
                newObj["VersionID"] = GameInfoManager.getInstance().GetInfo().VersionID;
                if (AVUser.CurrentUser != null)
                {
                    newObj["UserName"] = AVUser.CurrentUser.Username;
                }
                else if (currentUser != null)
                {
                    newObj["UserName"] = currentUser.Username;
                }
                // 新玩家排在本服已有玩家之后
                newObj["Rank"] = 10000 + nCount;

                // Blocks this continuation's thread until the server clock arrives, then stores it
                // in UTC as both LoginTime and ExitTime. A new profile therefore starts with no
                // time between login and exit.
                DateTime dateTimeServer = AVCloud.GetServerDateTime().Result;
                DateTime dateTimeChina = dateTimeServer.ToUniversalTime();
                newObj["LoginTime"] = dateTimeChina;
                newObj["ExitTime"] = dateTimeChina;

                newObj.SaveAsync().ContinueWith(tt =>
                {
                    if (tt.IsCompleted)
                    {
                        // MAIN_CMD_ADD_USERINFO makes OnHttpReceive call UpdateUser when the login
                        // or server scene is showing. That finishes sign-up or first entry to a
                        // server.
                        mainCmdType = MainCmdType.MAIN_CMD_ADD_USERINFO;
                        MessageInfo msgInfo = new MessageInfo();
                        msgInfo.MainCmdType = mainCmdType;
                        msgInfo.SubCmdType = subCmdType;
                        MessageManager.getInstance().AddInfo(msgInfo);
                    }
                }
                );
            }
        });
    }

    /// <summary>
    /// 更新用户信息
    /// </summary>
    public void UpdateUserInfo(UserInfo info, bool bUpdateTime = false)
    {
        // Fetches the profile by its object ID, overwrites it with every field of the local
        // UserInfo, and saves it. Because the lambda returns SaveAsync, ContinueWith yields a
        // Task<Task>; Unwrap flattens it so the last continuation waits for the save. No message
        // is queued.
        var query = new AVQuery<AVObject>("UserInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["VersionID"] = GameInfoManager.getInstance().GetInfo().VersionID;
            obj["VipID"] = info.VipID;
            obj["VipLeftDay"] = info.VipLeftDay;
            obj["UserName"] = info.UserName;
            obj["Coin"] = info.Coin;
            obj["Diamond"] = info.Diamond;
            obj["Fame"] = info.Fame;
            obj["Rank"] = info.Rank;
            obj["RankMin"] = info.RankMin;
            obj["TodayChallengeTimes"] = info.TodayChallengeTimes;
            obj["ChallengeTimesMax"] = info.ChallengeTimesMax;
            obj["ChallengeLeftTime"] = info.ChallengeLeftTime;
            obj["AllHP"] = info.AllHP;
            obj["ExtraHP"] = info.ExtraHP;
            obj["BattleRoleCount"] = info.BattleRoleCount;
            obj["BattleRoleCountMax"] = info.BattleRoleCountMax;
            obj["MapID"] = info.MapID;
            obj["SelectedMapID"] = info.SelectedMapID;
            obj["Power"] = info.Power;
            obj["MonsterMax"] = info.MonsterMax;
            obj["LeftSearchPoint"] = info.LeftSearchPoint;
            obj["SearchPointMax"] = info.SearchPointMax;
            obj["SearchBoss1Lv"] = info.SearchBoss1Lv;
            obj["SearchBoss2Lv"] = info.SearchBoss2Lv;
            obj["SearchBoss3Lv"] = info.SearchBoss3Lv;
            obj["SearchBoss4Lv"] = info.SearchBoss4Lv;
            obj["ForestResetTimes"] = info.ForestResetTimes;
            obj["IsSoundOpen"] = info.IsSoundOpen;
            obj["IsEffectOpen"] = info.IsEffectOpen;
            obj["IsWarn1"] = info.IsWarn1;
            obj["IsWarn2"] = info.IsWarn2;
            obj["IsWarn3"] = info.IsWarn3;
            obj["IsWarn4"] = info.IsWarn4;
            obj["IsWarn5"] = info.IsWarn5;
            obj["FirstRechargeStatus"] = info.FirstRechargeStatus;
            obj["RechargeTimes"] = info.RechargeTimes;
            obj["CatchNeedProp1Count"] = info.CatchNeedProp1Count;
            obj["CatchNeedProp2Count"] = info.CatchNeedProp2Count;
            obj["CatchNeedProp3Count"] = info.CatchNeedProp3Count;
            obj["CatchNeedProp3CountIndex"] = info.CatchNeedProp3CountIndex;
            obj["BuyPropCount1"] = info.BuyPropCount1;
            obj["BuyPropCount2"] = info.BuyPropCount2;
            obj["BuyTimesToday"] = info.BuyTimesToday;
            obj["BuyChallengeTimesTimesToday"] = info.BuyChallengeTimesTimesToday;
            obj["LoginTimesToday"] = info.LoginTimesToday;
            obj["KeepLoginDays"] = info.KeepLoginDays;
            obj["RewardTimer"] = info.RewardTimer;
            obj["HiddenMapType"] = info.HiddenMapType;
            obj["HiddenMapLeftTime"] = info.HiddenMapLeftTime;
            obj["HiddenMapTimer"] = info.HiddenMapTimer;
            obj["IsEnterHiddenMap"] = info.IsEnterHiddenMap;
            obj["GuideID"] = info.GuideID;
            obj["StepID"] = info.StepID;
            obj["Sex"] = info.Sex;
            if (bUpdateTime)
            {
                // Times are written only when bUpdateTime is true. The strings were produced by
                // DateTime.ToString in GetServerSystemTime and are read back with DateTime.Parse,
                // both using the current culture.
                obj["LoginTime"] = DateTime.Parse(info.LoginTime);
                obj["ExitTime"] = DateTime.Parse(info.ExitTime);
            }
            return obj.SaveAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
            }
        }
        );
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public void GetUserInfo(string ID, int ServerID)
    {
        // Login's lookup of the player's profile on a given server. A found row is read into
        // UserInfoManager and queues NOT_NULL, after which OnHttpReceive calls UpdateUser. A
        // missing row starts AddUserInfo for that server and queues NULL; ADD_USERINFO follows
        // once the new row is saved.
        var query =
            new AVQuery<AVObject>("UserInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", ServerID)
            .WhereEqualTo("ID", ID);

        query.FirstOrDefaultAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                AVObject obj = t.Result;
                if (obj != null)
                {
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("用户已存在");
                    }
                    UserInfoManager.getInstance().ReadInfoJson(obj);
                    mainCmdType = MainCmdType.MAIN_CMD_GET_USERINFO_NOT_NULL;
                }
                else
                {
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("用户不存在");
                    }
                    // AddUserInfo runs asynchronously, so the NULL message queued just below
                    // reaches the queue before AddUserInfo's own ADD_USERINFO message.
                    AddUserInfo(ServerID, ID);
                    mainCmdType = MainCmdType.MAIN_CMD_GET_USERINFO_NULL;
                }
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public void GetUserInfo(string ID)
    {
        // The server comes from the account's LastServerID: AVUser.CurrentUser first, then
        // currentUser, and 1 when neither exists. Unlike the two-argument overload, a missing row
        // creates nothing and queues no message.
        int nServerID = 1;
        if (AVUser.CurrentUser != null)
        {
            nServerID = AVUser.CurrentUser.Get<int>("LastServerID");
        }
        else if (currentUser != null)
        {
            nServerID = currentUser.Get<int>("LastServerID");
        }

        var query =
            new AVQuery<AVObject>("UserInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", nServerID)
            .WhereEqualTo("ID", ID);

        query.FirstOrDefaultAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                AVObject obj = t.Result;
                if (obj != null)
                {
                    UserInfoManager.getInstance().ReadInfoJson(obj);
                    // MAIN_CMD_GET_USERINFOBYID moves the login scene on to the server scene, or
                    // refreshes the last-server display when the server list is showing.
                    mainCmdType = MainCmdType.MAIN_CMD_GET_USERINFOBYID;
                    MessageInfo msgInfo = new MessageInfo();
                    msgInfo.MainCmdType = mainCmdType;
                    msgInfo.SubCmdType = subCmdType;
                    MessageManager.getInstance().AddInfo(msgInfo);
                }
            }
        });
    }

    /// <summary>
    /// 获取对手用户信息
    /// </summary>
    public void GetEnemyUserInfo(string ID)
    {
        // Looks up another player's profile on the current player's server. The result is handed
        // to EnemyUserInfoManager as returned, even when no row matched and it is null.
        var query =
            new AVQuery<AVObject>("UserInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("ID", ID);

        query.FirstOrDefaultAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                AVObject obj = t.Result;
                EnemyUserInfoManager.getInstance().ReadInfoJson(obj);
                mainCmdType = MainCmdType.MAIN_CMD_GET_ENEMYUSERINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 获取用户信息列表
    /// </summary>
    public void GetUserInfoList(int Rank, int N)
    {
        // Selects ranks in the half-open range [Rank − N, Rank), highest first, at most 200 rows.
        // Rank 4 with N 3 gives ranks 1 to 3; Rank 10037 with N 5 gives ranks 10032 to 10036.
        var query =
            new AVQuery<AVObject>("UserInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereGreaterThanOrEqualTo("Rank", Rank - N)
            .WhereLessThan("Rank", Rank)
            .OrderByDescending("Rank")
            .Limit(200);

        query.FindAsync().ContinueWith(t =>
        {
            // A failed query only stores and logs the error text; no message is queued and neither
            // list changes.
            if (t.IsFaulted || t.IsCanceled)
            {
                string err_code = t.Exception.Message;
                strResult = err_code;
                if (GameManager.IsDebug)
                {
                    Debug.Log(strResult);
                }
            }
            else if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_GET_USERINFOLIST;

                IEnumerable<AVObject> objs = t.Result;

                if (GameManager.IsDebug)
                {
                    Debug.Log("成功获取第" + Rank + "名前" + N + "位用户信息列表：" + objs);
                }

                // The top-three list is filled only by the exact call (4, 3), and only while that
                // list is still empty. Every other call, including a repeated (4, 3), fills the
                // "my top five" list with N.
                if (Rank == 4 && N == 3 && UserInfoManager.getInstance().GetTop3InfoCount() == 0)
                {
                    UserInfoManager.getInstance().ReadTop3InfoJson(objs);
                    // This writes the shared field, so later messages from other requests also
                    // carry this SubCmdType until something changes it.
                    subCmdType = SubCmdType.SUB_CMD_GET_TOP3USERINFOLIST;
                }
                else
                {
                    UserInfoManager.getInstance().ReadMyTop5InfoJson(objs, N);
                    subCmdType = SubCmdType.SUB_CMD_GET_MYTOP5USERINFOLIST;
                }

                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// The swap of two profiles' ranks is done by the cloud function ReplaceUserRank. It receives
    /// the game, the current server and both profiles' object IDs. Its result is only logged in
    /// debug builds, and no message is queued either way.
    /// </summary>
    public void ReplaceUserRank(UserInfo userInfo1, UserInfo userInfo2)
    {
        var dict = new Dictionary<string, object>();
        dict.Add("GameID", GameInfoManager.getInstance().GetInfo().ID);
        dict.Add("ServerID", UserInfoManager.getInstance().GetInfo().ServerID);
        dict.Add("UserID1", userInfo1.ObjectID);
        dict.Add("UserID2", userInfo2.ObjectID);
        AVCloud.CallFunctionAsync<string>("ReplaceUserRank", dict).ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                string err_code = t.Exception.Message;
                if (GameManager.IsDebug)
                {
                    Debug.Log(err_code);
                }
            }
            else if (t.IsCompleted)
            {
                if (GameManager.IsDebug)
                {
                    Debug.Log("成功替换用户排名");
                }
            }
        });
    }

    /// <summary>
    /// 获取区服信息列表
    /// </summary>
    public void GetServerInfoList(int IsRecom)
    {
        // Lists this game's servers ordered by ID. IsRecom −1 turns the IsRecom filter off; any
        // other value must match exactly. The message makes OnHttpReceive fill the server list
        // scene and remove its loading screen.
        var query =
            new AVQuery<AVObject>("ServerInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID);

        query = query.OrderBy("ID");

        if (IsRecom != -1)
        {
            query = query.WhereEqualTo("IsRecom", IsRecom);
        }

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                ServerInfoManager.getInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_SERVERINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 添加我的道具信息
    /// </summary>
    public void AddPropInfo(int PropID, int ClassID, string Name, string Intro, long Price, int Count,
    long AllCoinPrice, long AllDiamondPrice, long AllFamePrice, long AllCashPrice, long AllPrice, int AllCount)
    {
        // Creates a prop row for the current player unless one with this PropID already exists, so
        // repeating a call adds nothing. Server IDs of 0 or below stop the call before any query
        // runs.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        var query =
            new AVQuery<AVObject>("PropInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID)
            .WhereEqualTo("ID", PropID);

        query.FindAsync().ContinueWith(t =>
        {
            // The row is written only when the lookup finished with no match. The game, server and
            // user values are read again here, so they come from UserInfoManager's state when the
            // lookup returns, not from the call.
            if (t.IsCompleted && t.Result.Count() == 0)
            {
                AVObject newObj = new AVObject("PropInfo");
                newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
                newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
                newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

                newObj["ID"] = PropID;
                newObj["ClassID"] = ClassID;
                newObj["Name"] = Name;
                newObj["Price"] = Price;
                newObj["Count"] = Count;

                newObj["AllCoinPrice"] = AllCoinPrice;
                newObj["AllDiamondPrice"] = AllDiamondPrice;
                newObj["AllFamePrice"] = AllFamePrice;
                newObj["AllCashPrice"] = AllCashPrice;
                newObj["AllPrice"] = AllPrice;
                newObj["AllCount"] = AllCount;

                newObj.SaveAsync().ContinueWith(tt =>
                {
                    if (tt.IsCompleted)
                    {
                        // ADD_PROPINFO makes OnHttpReceive reload the prop list, whose own message
                        // then updates the scene.
                        mainCmdType = MainCmdType.MAIN_CMD_ADD_PROPINFO;
                        MessageInfo msgInfo = new MessageInfo();
                        msgInfo.MainCmdType = mainCmdType;
                        msgInfo.SubCmdType = subCmdType;
                        MessageManager.getInstance().AddInfo(msgInfo);
                    }
                }
                );
            }
        });
    }

    /// <summary>
    /// 更新我的道具信息
    /// </summary>
    public void UpdatePropInfo(MyPropInfo info, SubCmdType subCmdType = SubCmdType.SUB_CMD_NULL)
    {
        // The subCmdType parameter hides the field, so the continuation stores it explicitly in
        // this.subCmdType. The value travels with MAIN_CMD_UPDATE_PROPINFO and, through the field,
        // into the prop list reload that follows. There, SUB_CMD_CATCH_PET opens the battle
        // catch-success popup.
        var query = new AVQuery<AVObject>("PropInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["ClassID"] = info.ClassID;
            obj["Name"] = info.Name;
            obj["Price"] = info.Price;
            obj["Count"] = info.Count;

            obj["AllCoinPrice"] = info.AllCoinPrice;
            obj["AllDiamondPrice"] = info.AllDiamondPrice;
            obj["AllFamePrice"] = info.AllFamePrice;
            obj["AllCashPrice"] = info.AllCashPrice;
            obj["AllPrice"] = info.AllPrice;
            obj["AllCount"] = info.AllCount;
            return obj.SaveAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_UPDATE_PROPINFO;
                this.subCmdType = subCmdType;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = MainCmdType.MAIN_CMD_UPDATE_PROPINFO;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 获取我的道具信息列表
    /// </summary>
    public void GetPropInfoList()
    {
        // Filter shared by the list readers below: this game, the player's current server, and the
        // player's profile object ID as UserID.
        var query =
            new AVQuery<AVObject>("PropInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                MyPropInfoManager.getInstance().ReadInfoJson(objs);
                // OnHttpReceive reacts by closing the prop popup of whichever scene is showing and
                // refreshing that scene's lists.
                mainCmdType = MainCmdType.MAIN_CMD_GET_PROPINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 添加我的地图信息
    /// </summary>
    public void AddMapInfo(int MapID, string Name, string Intro, int BossTimer, int MonsterTimer,
    int MonsterID, int MonsterCount, int MonsterMax, int FightWithMonsterTimes, bool IsNewMapOpen)
    {
        // Same create-if-absent flow as AddPropInfo, keyed by MapID. Its message makes
        // OnHttpReceive reload the map list, and that message refreshes MainScene when the main
        // scene is showing.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        var query =
            new AVQuery<AVObject>("MapInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID)
            .WhereEqualTo("ID", MapID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted && t.Result.Count() == 0)
            {
                AVObject newObj = new AVObject("MapInfo");
                newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
                newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
                newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

                newObj["ID"] = MapID;
                newObj["Name"] = Name;
                newObj["BossTimer"] = BossTimer;
                newObj["MonsterTimer"] = MonsterTimer;
                newObj["MonsterID"] = MonsterID;
                newObj["MonsterCount"] = MonsterCount;
                newObj["MonsterMax"] = MonsterMax;
                newObj["FightWithMonsterTimes"] = FightWithMonsterTimes;
                newObj["IsNewMapOpen"] = IsNewMapOpen;

                newObj.SaveAsync().ContinueWith(tt =>
                {
                    if (tt.IsCompleted)
                    {
                        mainCmdType = MainCmdType.MAIN_CMD_ADD_MAPINFO;
                        MessageInfo msgInfo = new MessageInfo();
                        msgInfo.MainCmdType = mainCmdType;
                        msgInfo.SubCmdType = subCmdType;
                        MessageManager.getInstance().AddInfo(msgInfo);
                    }
                }
                );
            }
        });
    }

    /// <summary>
    /// 更新我的地图信息
    /// </summary>
    public void UpdateMapInfo(MyMapInfo info)
    {
        // Fetches and saves without queueing a message, so callers cannot tell when the save has
        // finished. UpdateNetworkInfo calls it every minute for the selected map.
        var query = new AVQuery<AVObject>("MapInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["Name"] = info.Name;
            obj["BossTimer"] = info.BossTimer;
            obj["MonsterTimer"] = info.MonsterTimer;
            obj["MonsterID"] = info.MonsterID;
            obj["MonsterCount"] = info.MonsterCount;
            obj["MonsterMax"] = info.MonsterMax;
            obj["FightWithMonsterTimes"] = info.FightWithMonsterTimes;
            obj["IsNewMapOpen"] = info.IsNewMapOpen;
            obj.SaveAsync();
        }
        );
    }

    /// <summary>
    /// 获取我的地图信息列表
    /// </summary>
    public void GetMapInfoList()
    {
        var query =
            new AVQuery<AVObject>("MapInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                // On the main scene, the resulting message makes OnHttpReceive call
                // MainScene.UpdateMapInfo.
                MyMapInfoManager.getInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_MAPINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 添加我的活动信息
    /// </summary>
    public void AddActivityInfo(int ClassID, int TaskID, string Name, string Intro, int Count1, int Count2, bool IsFinished, bool IsGet)
    {
        // Create-if-absent keyed by TaskID, like AddPropInfo. The final continuation splits
        // success and failure: success queues ADD_ACTIVITYINFO, failure is only logged in debug
        // builds.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        var query =
            new AVQuery<AVObject>("ActivityInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID)
            .WhereEqualTo("ID", TaskID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted && t.Result.Count() == 0)
            {
                AVObject newObj = new AVObject("ActivityInfo");

                newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
                newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
                newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

                newObj["ClassID"] = ClassID;
                newObj["ID"] = TaskID;
                newObj["Name"] = Name;
                newObj["Count1"] = Count1;
                newObj["Count2"] = Count2;
                newObj["IsFinished"] = IsFinished;
                newObj["IsGet"] = IsGet;

                newObj.SaveAsync().ContinueWith(tt =>
                {
                    if (!tt.IsFaulted && !tt.IsCanceled)
                    {
                        mainCmdType = MainCmdType.MAIN_CMD_ADD_ACTIVITYINFO;
                        MessageInfo msgInfo = new MessageInfo();
                        msgInfo.MainCmdType = mainCmdType;
                        msgInfo.SubCmdType = subCmdType;
                        MessageManager.getInstance().AddInfo(msgInfo);
                    }
                    else if (tt.IsFaulted || tt.IsCanceled)
                    {
                        string err_code = tt.Exception.Message;
                        if (GameManager.IsDebug)
                        {
                            Debug.Log(err_code);
                        }
                    }
                }
                );
            }
        });
    }

    /// <summary>
    /// 更新我的活动信息
    /// </summary>
    public void UpdateActivityInfo(MyActivityInfo info)
    {
        // Fetches the activity row and saves its counters and flags without queueing a message.
        // The row's Name column receives the info's TaskType.
        var query = new AVQuery<AVObject>("ActivityInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["Name"] = info.TaskType;
            obj["IsFinished"] = info.IsFinished;
            obj["IsGet"] = info.IsGet;

            obj["Count1"] = info.Count1;
            obj["Count2"] = info.Count2;

            obj.SaveAsync();
        }
        );
    }

    /// <summary>
    /// 获取我的活动信息列表
    /// </summary>
    public void GetActivityInfoList()
    {
        var query =
            new AVQuery<AVObject>("ActivityInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                // OnHttpReceive has no case for MAIN_CMD_GET_ACTIVITYINFOLIST, so this component
                // does nothing further after the manager is filled.
                MyActivityInfoManager.getInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_ACTIVITYINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 添加我的日常信息
    /// </summary>
    public void AddTaskInfo(int ClassID, int TaskID, string Name, string Intro, int Count1, int Count2, bool IsFinished, bool IsGet)
    {
        // Same create-if-absent flow as AddActivityInfo, for the TaskInfo class and keyed by
        // TaskID. A failed save is only logged.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        var query =
            new AVQuery<AVObject>("TaskInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID)
            .WhereEqualTo("ID", TaskID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted && t.Result.Count() == 0)
            {
                AVObject newObj = new AVObject("TaskInfo");

                newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
                newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
                newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

                newObj["ClassID"] = ClassID;
                newObj["ID"] = TaskID;
                newObj["Name"] = Name;
                newObj["Count1"] = Count1;
                newObj["Count2"] = Count2;
                newObj["IsFinished"] = IsFinished;
                newObj["IsGet"] = IsGet;

                newObj.SaveAsync().ContinueWith(tt =>
                {
                    if (!tt.IsFaulted && !tt.IsCanceled)
                    {
                        mainCmdType = MainCmdType.MAIN_CMD_ADD_TASKINFO;
                        MessageInfo msgInfo = new MessageInfo();
                        msgInfo.MainCmdType = mainCmdType;
                        msgInfo.SubCmdType = subCmdType;
                        MessageManager.getInstance().AddInfo(msgInfo);
                    }
                    else if (tt.IsFaulted || tt.IsCanceled)
                    {
                        string err_code = tt.Exception.Message;
                        if (GameManager.IsDebug)
                        {
                            Debug.Log(err_code);
                        }
                    }
                }
                );
            }
        });
    }

    /// <summary>
    /// 更新我的日常信息
    /// </summary>
    public void UpdateTaskInfo(MyTaskInfo info)
    {
        // Same save-only update as UpdateActivityInfo, for the TaskInfo class. Nothing is queued
        // when it finishes.
        var query = new AVQuery<AVObject>("TaskInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["Name"] = info.TaskType;
            obj["IsFinished"] = info.IsFinished;
            obj["IsGet"] = info.IsGet;

            obj["Count1"] = info.Count1;
            obj["Count2"] = info.Count2;

            obj.SaveAsync();
        }
        );
    }

    /// <summary>
    /// 获取我的日常信息列表
    /// </summary>
    public void GetTaskInfoList()
    {
        var query =
            new AVQuery<AVObject>("TaskInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                // As with activities, OnHttpReceive has no case for this list's message; only the
                // manager is updated.
                MyTaskInfoManager.getInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_TASKINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 添加我的成就信息
    /// </summary>
    public void AddAchievementInfo(int ClassID, int TaskID, string Name, string Intro, int Count1, int Count2, bool IsFinished, bool IsGet)
    {
        // Same create-if-absent flow for the AchievementInfo class. Success queues
        // ADD_ACHIEVEMENTINFO and a failure is only logged.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        var query =
            new AVQuery<AVObject>("AchievementInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID)
            .WhereEqualTo("ID", TaskID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted && t.Result.Count() == 0)
            {
                AVObject newObj = new AVObject("AchievementInfo");

                newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
                newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
                newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

                newObj["ClassID"] = ClassID;
                newObj["ID"] = TaskID;
                newObj["Name"] = Name;
                newObj["Count1"] = Count1;
                newObj["Count2"] = Count2;
                newObj["IsFinished"] = IsFinished;
                newObj["IsGet"] = IsGet;

                newObj.SaveAsync().ContinueWith(tt =>
                {
                    if (!tt.IsFaulted && !tt.IsCanceled)
                    {
                        mainCmdType = MainCmdType.MAIN_CMD_ADD_ACHIEVEMENTINFO;
                        MessageInfo msgInfo = new MessageInfo();
                        msgInfo.MainCmdType = mainCmdType;
                        msgInfo.SubCmdType = subCmdType;
                        MessageManager.getInstance().AddInfo(msgInfo);
                    }
                    else if (tt.IsFaulted || tt.IsCanceled)
                    {
                        string err_code = tt.Exception.Message;
                        if (GameManager.IsDebug)
                        {
                            Debug.Log(err_code);
                        }
                    }
                }
                );
            }
        });
    }

    /// <summary>
    /// 更新我的成就信息
    /// </summary>
    public void UpdateAchievementInfo(MyAchievementInfo info)
    {
        // Save-only update for the AchievementInfo class, again without a message.
        var query = new AVQuery<AVObject>("AchievementInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["Name"] = info.TaskType;
            obj["IsFinished"] = info.IsFinished;
            obj["IsGet"] = info.IsGet;

            obj["Count1"] = info.Count1;
            obj["Count2"] = info.Count2;

            obj.SaveAsync();
        }
        );
    }

    /// <summary>
    /// 获取我的成就信息列表
    /// </summary>
    public void GetAchievementInfoList()
    {
        var query =
            new AVQuery<AVObject>("AchievementInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                // No case in OnHttpReceive handles MAIN_CMD_GET_ACHIEVEMENTINFOLIST; the manager
                // holds the result.
                MyAchievementInfoManager.getInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_ACHIEVEMENTINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 添加我的角色信息
    /// </summary>
    public void AddRoleInfo(int ClassID, int Number, int Sort, string Sex, string Name, string Intro, int Level,
    int Lv, float Exp, float HP, float ATC, float DEF, float EVD, float SPE, float Gro, int Train, int SkillID, bool IsBattle, int SuccessRate)
    {
        // Unlike the other Add methods there is no existence check: every call saves a new
        // RoleInfo row, so two calls create two roles. The ADD_ROLEINFO message makes
        // OnHttpReceive reload the role list.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        var newObj = new AVObject("RoleInfo");

        newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
        newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
        newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

        newObj["ClassID"] = ClassID;
        newObj["Number"] = Number;
        newObj["Sort"] = Sort;
        newObj["Sex"] = Sex;
        newObj["Name"] = Name;
        newObj["Level"] = Level;
        newObj["Lv"] = Lv;
        newObj["Exp"] = Exp;
        newObj["HP"] = HP;
        newObj["ATC"] = ATC;
        newObj["DEF"] = DEF;
        newObj["EVD"] = EVD;
        newObj["SPE"] = SPE;
        newObj["Gro"] = Gro;
        newObj["Train"] = Train;
        newObj["SkillID"] = SkillID;
        newObj["IsBattle"] = IsBattle;
        newObj["SuccessRate"] = SuccessRate;
        newObj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_ADD_ROLEINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 删除我的角色信息
    /// </summary>
    public void DelRoleInfo(string ObjectID)
    {
        // Fetches the role, then deletes it; Unwrap makes the final continuation wait for the
        // delete. On the role-list scene the message credits RoleListScene's Fame to the profile,
        // uploads it, shows a tip and reloads the roles.
        var query = new AVQuery<AVObject>("RoleInfo");
        query.GetAsync(ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            return obj.DeleteAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_DEL_ROLEINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 更新我的角色信息
    /// </summary>
    public void UpdateMyHeroInfo(MyHeroInfo info)
    {
        // Heroes and pets share the RoleInfo class. This writes every role stat from the local
        // hero and queues MAIN_CMD_UPDATE_ROLEINFO. On the role-list scene that message copies
        // BattleRoleCount into the profile and uploads it.
        var query = new AVQuery<AVObject>("RoleInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["ClassID"] = info.ClassID;
            obj["Number"] = info.Number;
            obj["Sort"] = info.Sort;
            obj["Name"] = info.Name;
            obj["Sex"] = info.Sex;
            obj["Level"] = info.Level;
            obj["Lv"] = info.Lv;
            obj["Exp"] = info.Exp;
            obj["HP"] = info.HP;
            obj["ATC"] = info.Atc;
            obj["DEF"] = info.Def;
            obj["EVD"] = info.Evd;
            obj["SPE"] = info.Spe;
            obj["Gro"] = info.Gro;
            obj["Train"] = info.Train;
            obj["SkillID"] = info.SkillID;
            obj["IsBattle"] = info.IsBattle;
            return obj.SaveAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 更新我的宠物信息
    /// </summary>
    public void UpdateMyPetInfo(MyPetInfo info, int nUpdateType = -1)
    {
        // nUpdateType picks the message after the save. −1, the default used by UpdateNetworkInfo,
        // gives UPDATE_ROLEINFO; 10000 gives _TRAIN, 20000 gives _EVOLVE and 5 gives _REPLACE. Any
        // other value saves without queueing a message.
        var query = new AVQuery<AVObject>("RoleInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["ClassID"] = info.ClassID;
            obj["Number"] = info.Number;
            obj["Sort"] = info.Sort;
            obj["Name"] = info.Name;
            obj["Sex"] = info.Sex;
            obj["Level"] = info.Level;
            obj["Lv"] = info.Lv;
            obj["Exp"] = info.Exp;
            obj["HP"] = info.HP;
            obj["ATC"] = info.Atc;
            obj["DEF"] = info.Def;
            obj["EVD"] = info.Evd;
            obj["SPE"] = info.Spe;
            obj["Gro"] = info.Gro;
            obj["Train"] = info.Train;
            obj["SkillID"] = info.SkillID;
            obj["IsBattle"] = info.IsBattle;
            return obj.SaveAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                if (nUpdateType == -1)
                {
                    mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO;
                    MessageInfo msgInfo = new MessageInfo();
                    msgInfo.MainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO;
                    msgInfo.SubCmdType = subCmdType;
                    MessageManager.getInstance().AddInfo(msgInfo);
                }
                else if (nUpdateType == 10000)
                {
                    mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO_TRAIN;
                    MessageInfo msgInfo = new MessageInfo();
                    msgInfo.MainCmdType = mainCmdType;
                    msgInfo.SubCmdType = subCmdType;
                    MessageManager.getInstance().AddInfo(msgInfo);
                }
                else if (nUpdateType == 20000)
                {
                    mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO_EVOLVE;
                    MessageInfo msgInfo = new MessageInfo();
                    msgInfo.MainCmdType = mainCmdType;
                    msgInfo.SubCmdType = subCmdType;
                    MessageManager.getInstance().AddInfo(msgInfo);
                }
                else if (nUpdateType == 5)
                {
                    mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ROLEINFO_REPLACE;
                    MessageInfo msgInfo = new MessageInfo();
                    msgInfo.MainCmdType = mainCmdType;
                    msgInfo.SubCmdType = subCmdType;
                    MessageManager.getInstance().AddInfo(msgInfo);
                }
            }
        }
        );
    }

    /// <summary>
    /// 获取角色信息列表
    /// </summary>
    public void GetRoleInfoList(int RankType = 0, int IsBattle = -1)
    {
        // Loads every role of the current player. RankType chooses the order. IsBattle −1 means no
        // filter; any other value must equal the stored IsBattle.
        if (GameManager.IsDebug)
        {
            Debug.Log("GameID:" + GameInfoManager.getInstance().GetInfo().ID + "|ServerID:" + UserInfoManager.getInstance().GetInfo().ServerID + "|UserID:" + UserInfoManager.getInstance().GetInfo().ObjectID);
        }

        var query =
            new AVQuery<AVObject>("RoleInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        // Order by RankType: 0 is Sort ascending, 1 is HP, 2 is Level then Lv, 3 is Gro and 4 is
        // IsBattle, all descending. Any other RankType adds no ordering.
        switch (RankType)
        {
            case 0:
                query = query.OrderBy("Sort");
                break;
            case 1:
                query = query.OrderByDescending("HP");
                break;
            case 2:
                query = query.OrderByDescending("Level");
                query = query.ThenByDescending("Lv");
                break;
            case 3:
                query = query.OrderByDescending("Gro");
                break;
            case 4:
                query = query.OrderByDescending("IsBattle");
                break;
        }

        if (IsBattle != -1)
        {
            query = query.WhereEqualTo("IsBattle", IsBattle);
        }

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                // The same result is passed to both the hero manager and the pet manager.
                MyHeroInfoManager.getInstance().ReadInfoJson(objs);
                MyPetInfoManager.getInstance().ReadInfoJson(objs);

                // Outside the server scene the role sort is refreshed as soon as the lists are
                // loaded.
                if (SceneManager.instance.CurrentScene != SceneManager.Scene.SCENE_SERVER)
                {
                    GameInfoManager.getInstance().UpdateRoleSort();
                }

                // On the server scene, this message decides whether the player enters the game or
                // goes to role creation.
                mainCmdType = MainCmdType.MAIN_CMD_GET_ROLEINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 获取对手角色信息列表
    /// </summary>
    public void GetEnemyRoleInfoList(string UserID, int RankType = 0, int IsBattle = -1)
    {
        // Same query for another player's roles on the current player's server. Here RankType 0
        // orders Sort descending, the opposite of GetRoleInfoList.
        var query =
            new AVQuery<AVObject>("RoleInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserID);

        switch (RankType)
        {
            case 0:
                query = query.OrderByDescending("Sort");
                break;
            case 1:
                query = query.OrderByDescending("HP");
                break;
            case 2:
                query = query.OrderByDescending("Level");
                query = query.ThenByDescending("Lv");
                break;
            case 3:
                query = query.OrderByDescending("Gro");
                break;
            case 4:
                query = query.OrderByDescending("IsBattle");
                break;
        }

        if (IsBattle != -1)
        {
            query = query.WhereEqualTo("IsBattle", IsBattle);
        }

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                EnemyHeroInfoManager.getInstance().ReadInfoJson(objs);
                EnemyPetInfoManager.getInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_ENEMYROLEINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        });
    }

    /// <summary>
    /// 添加行为日志信息
    /// </summary>
    public void AddLogInfo(int ClassID, string Name, string Intro, int Count)
    {
        // Appends a log row for the current player. The save is started but not awaited, and no
        // message is queued.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        AVObject newObj = new AVObject("LogInfo");
        newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
        newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
        newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

        newObj["ClassID"] = ClassID;
        newObj["Name"] = Name;
        newObj["Intro"] = Intro;
        newObj["Count"] = Count;

        newObj.SaveAsync();
    }

    /// <summary>
    /// 添加我的邮件信息
    /// </summary>
    public void AddEmailInfo(long EmailID, int ClassID, string Title, string Content, bool IsRead)
    {
        // No duplicate check: every call saves a new row, even when EmailID is already in use.
        // Adding, deleting and updating mail each queue a message that makes OnHttpReceive reload
        // the mail list.
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        AVObject newObj = new AVObject("EmailInfo");

        newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
        newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
        newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

        newObj["ID"] = EmailID;
        newObj["ClassID"] = ClassID;
        newObj["Title"] = Title;
        newObj["Content"] = Content;
        newObj["IsRead"] = IsRead;

        newObj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_ADD_EMAILINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 删除我的邮件信息
    /// </summary>
    public void DelEmailInfo(string ObjectID)
    {
        // Fetches the mail row by object ID and deletes it; Unwrap makes the message wait for the
        // delete.
        var query = new AVQuery<AVObject>("EmailInfo");
        query.GetAsync(ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            return obj.DeleteAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_DEL_EMAILINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 更新我的邮件信息
    /// </summary>
    public void UpdateEmailInfo(MyEmailInfo info)
    {
        // Rewrites ID, title, content and read flag, then queues UPDATE_EMAILINFO so the list is
        // reloaded.
        var query = new AVQuery<AVObject>("EmailInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["ID"] = info.ID;
            obj["Title"] = info.Title;
            obj["Content"] = info.Content;
            obj["IsRead"] = info.IsRead;
            return obj.SaveAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_UPDATE_EMAILINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 获取我的邮件信息列表
    /// </summary>
    public void GetEmailInfoList()
    {
        var query =
            new AVQuery<AVObject>("EmailInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        // Newest mail first, by descending ID.
        query = query.OrderByDescending("ID");

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                MyEmailInfoManager.GetInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_EMAILINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 添加我的公告信息
    /// </summary>
    public void AddNoticeInfo(long NoticeID, int ClassID, string Title, string Content, bool IsRead)
    {
        if (UserInfoManager.getInstance().GetInfo().ServerID <= 0)
        {
            return;
        }

        // Notices are stored in the AdInfo class. Every notice query, delete and update below uses
        // that same class name.
        AVObject newObj = new AVObject("AdInfo");

        newObj["GameID"] = GameInfoManager.getInstance().GetInfo().ID;
        newObj["ServerID"] = UserInfoManager.getInstance().GetInfo().ServerID;
        newObj["UserID"] = UserInfoManager.getInstance().GetInfo().ObjectID;

        newObj["ID"] = NoticeID;
        newObj["ClassID"] = ClassID;
        newObj["Title"] = Title;
        newObj["Content"] = Content;
        newObj["IsRead"] = IsRead;

        newObj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_ADD_ADINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 删除我的公告信息
    /// </summary>
    public void DelNoticeInfo(string ObjectID)
    {
        // Fetch then delete, as in DelEmailInfo, for the notice class.
        var query = new AVQuery<AVObject>("AdInfo");
        query.GetAsync(ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            return obj.DeleteAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_DEL_ADINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 更新我的公告信息
    /// </summary>
    public void UpdateNoticeInfo(MyNoticeInfo info)
    {
        // Rewrites the notice's ID, title, content and read flag, then queues UPDATE_ADINFO so the
        // notice list reloads.
        var query = new AVQuery<AVObject>("AdInfo");
        query.GetAsync(info.ObjectID).ContinueWith(t =>
        {
            AVObject obj = t.Result;
            obj["ID"] = info.ID;
            obj["Title"] = info.Title;
            obj["Content"] = info.Content;
            obj["IsRead"] = info.IsRead;
            return obj.SaveAsync();
        }
        ).Unwrap().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                mainCmdType = MainCmdType.MAIN_CMD_UPDATE_ADINFO;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 获取我的公告信息列表
    /// </summary>
    public void GetNoticeInfoList()
    {
        var query =
            new AVQuery<AVObject>("AdInfo")
            .WhereEqualTo("GameID", GameInfoManager.getInstance().GetInfo().ID)
            .WhereEqualTo("ServerID", UserInfoManager.getInstance().GetInfo().ServerID)
            .WhereEqualTo("UserID", UserInfoManager.getInstance().GetInfo().ObjectID);

        // Newest notice first, by descending ID.
        query = query.OrderByDescending("ID");

        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCompleted)
            {
                IEnumerable<AVObject> objs = t.Result;
                MyNoticeInfoManager.GetInstance().ReadInfoJson(objs);
                mainCmdType = MainCmdType.MAIN_CMD_GET_ADINFOLIST;
                MessageInfo msgInfo = new MessageInfo();
                msgInfo.MainCmdType = mainCmdType;
                msgInfo.SubCmdType = subCmdType;
                MessageManager.getInstance().AddInfo(msgInfo);
            }
        }
        );
    }

    /// <summary>
    /// 获取服务器系统时间
    /// </summary>
    public void GetServerSystemTime(SubCmdType subCmdType = SubCmdType.SUB_CMD_NULL)
    {
        // The field is set now and again in the continuation, and the message carries the
        // parameter itself. The tag therefore reaches OnHttpReceive even if another request
        // changed the field in between.
        this.subCmdType = subCmdType;

        var query = new AVQuery<AVObject>("UserInfo");
        // The count from this query is not used. Its continuation waits synchronously for
        // GetServerDateTime and converts the result to UTC.
        query.CountAsync().ContinueWith(t =>
        {
            DateTime dateTimeServer = AVCloud.GetServerDateTime().Result;
            DateTime dateTimeChina = dateTimeServer.ToUniversalTime();
            switch (subCmdType)
            {
                // LOGINTIME and EXITTIME only store the time string in GameInfo. OnHttpReceive
                // later copies it into the profile and uploads it with times.
                case SubCmdType.SUB_CMD_GET_LOGINTIME:
                    GameInfoManager.getInstance().GetInfo().LoginTime = dateTimeChina.ToString();
                    break;
                case SubCmdType.SUB_CMD_GET_EXITTIME:
                    GameInfoManager.getInstance().GetInfo().ExitTime = dateTimeChina.ToString();
                    break;
                case SubCmdType.SUB_CMD_GET_OFFLINETIME:
                    UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
                    if (userInfo != null)
                    {
                        // Offline seconds are counted from the later of the last login and the
                        // last exit until now. For example, 10:00:00 to 10:05:30 is 3,300,000,000
                        // ticks, divided by 10,000,000 ticks per second to give 330. The later
                        // time is also stored back as LastExitTime.
                        DateTime time1 = GameInfoManager.getInstance().GetInfo().LastLoginTime;//最近登录时间
                        DateTime time2 = GameInfoManager.getInstance().GetInfo().LastExitTime;//最近退出时间
                        DateTime now = dateTimeChina.ToLocalTime();//当前时间
                        GameInfoManager.getInstance().GetInfo().LastExitTime = time1 > time2 ? time1 : time2;
                        TimeSpan ts = now - GameInfoManager.getInstance().GetInfo().LastExitTime;
                        GameInfoManager.getInstance().GetInfo().OfflineTime = int.Parse((ts.Ticks / 10000000).ToString());
                    }
                    break;
            }

            mainCmdType = MainCmdType.MAIN_CMD_GET_SERVERSYSTEMTIME;
            this.subCmdType = subCmdType;
            MessageInfo msgInfo = new MessageInfo();
            msgInfo.MainCmdType = mainCmdType;
            msgInfo.SubCmdType = subCmdType;
            MessageManager.getInstance().AddInfo(msgInfo);
        }
        );
    }

    /// <summary>
    /// 消息回调处理
    /// </summary>
    private void OnHttpReceive(MainCmdType mainCmdType, SubCmdType subCmdType, string strResult)
    {
        // Runs on Unity's main thread from Update, one message per frame, and turns each finished
        // request into the next request or a UI change. A command with no case here is ignored by
        // this handler.
        nCmdIndex++;

        switch (mainCmdType)
        {
            case MainCmdType.MAIN_CMD_GET_SERVERSYSTEMTIME:
                {
                    UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
                    switch (subCmdType)
                    {
                        // LOGINTIME sets both login and exit time to the server time and uploads
                        // with times. EXITTIME stores the exit time, uploads, and sets IsExit for
                        // Update to act on. With no profile loaded, neither case does anything.
                        case SubCmdType.SUB_CMD_GET_LOGINTIME:
                            if (userInfo != null)
                            {
                                userInfo.LoginTime = GameInfoManager.getInstance().GetInfo().LoginTime;
                                userInfo.ExitTime = userInfo.LoginTime;
                                UpdateUserInfo(userInfo, true);
                            }
                            break;
                        case SubCmdType.SUB_CMD_GET_EXITTIME:
                            if (userInfo != null)
                            {
                                userInfo.ExitTime = GameInfoManager.getInstance().GetInfo().ExitTime;
                                GameInfoManager.getInstance().GetInfo().IsExit = true;
                                UpdateUserInfo(userInfo, true);
                            }
                            break;
                    }
                }
                break;
            case MainCmdType.MAIN_CMD_GET_SERVERINFOLIST:
                // Only the server-list scene reacts: it fills in the last and all servers, then
                // removes the loading screen.
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_SERVERLIST)
                {
                    ServerListScene.instance.InitLastServer();
                    ServerListScene.instance.InitAllServerListSv1();
                    TweenManager.instance.ReleaseLoadingScene();
                }
                break;
            // Arrives after Register or after GetUserInfo found no row. On the login or server
            // scene it saves the chosen server on the account, which ends in GET_USERINFOBYID.
            case MainCmdType.MAIN_CMD_ADD_USERINFO:
                switch (SceneManager.instance.CurrentScene)
                {
                    case SceneManager.Scene.SCENE_LOGIN:
                    case SceneManager.Scene.SCENE_SERVER:
                        if (GameManager.IsDebug)
                        {
                            Debug.Log("创建新服用户");
                        }
                        UpdateUser(ServerScene.instance.CurrentServer);
                        break;
                }
                break;
            case MainCmdType.MAIN_CMD_UPDATE_USERINFO:
                // Refreshes the settings popup only when the main scene shows the settings UI.
                // UpdateUserInfo itself queues no message.
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_MAIN)
                {
                    if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_MAIN_TYPE_SETTING)
                    {
                        SettingPopup.instance.UpdateUserInfo();
                        if (GameManager.IsDebug)
                        {
                            Debug.Log("更新用户信息");
                        }
                    }
                }
                break;
            // Last step of login. On the login scene it moves to the server scene; on the server
            // list it refreshes the last-server display; on the server scene it only logs.
            case MainCmdType.MAIN_CMD_GET_USERINFOBYID:
                switch (SceneManager.instance.CurrentScene)
                {
                    case SceneManager.Scene.SCENE_LOGIN:
                        if (AVUser.CurrentUser != null)
                        {
                            strResult = "成功获取用户信息：" + AVUser.CurrentUser.ObjectId;
                        }
                        else if (currentUser != null)
                        {
                            strResult = "成功获取用户信息：" + currentUser.ObjectId;
                        }
                        SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_SERVER, SceneManager.UI.UI_NULL, SceneManager.Status.STATUS_NULL);
                        break;
                    case SceneManager.Scene.SCENE_SERVER:
                        if (GameManager.IsDebug)
                        {
                            Debug.Log("已创建用户");
                        }
                        break;
                    case SceneManager.Scene.SCENE_SERVERLIST:
                        ServerScene.instance.InitLastServer();
                        break;
                }
                break;
            case MainCmdType.MAIN_CMD_GET_USERINFO_NULL:
                if (GameManager.IsDebug)
                {
                    Debug.Log("MAIN_CMD_GET_USERINFO_NULL");
                }
                break;
            // A profile already existed on LastServerID, so only the account's channel and
            // LastServerID are saved again. That save reloads the profile and queues
            // GET_USERINFOBYID.
            case MainCmdType.MAIN_CMD_GET_USERINFO_NOT_NULL:
                if (GameManager.IsDebug)
                {
                    Debug.Log("MAIN_CMD_GET_USERINFO_NOT_NULL");
                }
                UpdateUser(ServerScene.instance.CurrentServer);
                break;
            // Creating a map or a role is followed by a reload of its list, and the reload's own
            // message updates the scene.
            case MainCmdType.MAIN_CMD_ADD_MAPINFO:
                GetMapInfoList();
                break;
            case MainCmdType.MAIN_CMD_GET_MAPINFOLIST:
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_MAIN)
                {
                    MainScene.instance.UpdateMapInfo();
                }
                break;
            case MainCmdType.MAIN_CMD_ADD_ROLEINFO:
                GetRoleInfoList();
                break;
            case MainCmdType.MAIN_CMD_DEL_ROLEINFO:
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_ROLELIST)
                {
                    // Release flow: the scene is marked LOADING, the profile gains RoleListScene's
                    // Fame and takes its BattleRoleCount, and it is uploaded without times. The
                    // role list reloads, and that reload's GET_ROLEINFOLIST sets the status back
                    // to LOADED.
                    SceneManager.instance.CurrentStatus = SceneManager.Status.STATUS_LOADING;
                    UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
                    if (userInfo != null)
                    {
                        userInfo.Fame += RoleListScene.instance.Fame;
                        userInfo.BattleRoleCount = RoleListScene.instance.BattleRoleCount;
                        UpdateUserInfo(userInfo, false);
                        TipManager.getInstance().AddTip(Resources.Load("Prefabs/TipLabel") as GameObject, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), "放生成功，获得 " + RoleListScene.instance.Fame + " 声望");
                        GetRoleInfoList();
                    }
                }
                break;
            case MainCmdType.MAIN_CMD_UPDATE_ROLEINFO_REPLACE:
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_ROLELIST)
                {
                    GetRoleInfoList();
                }
                break;
            case MainCmdType.MAIN_CMD_UPDATE_ROLEINFO:
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_ROLELIST)
                {
                    UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
                    if (userInfo != null)
                    {
                        userInfo.BattleRoleCount = RoleListScene.instance.BattleRoleCount;
                        UpdateUserInfo(userInfo, false);
                    }
                }
                break;
            case MainCmdType.MAIN_CMD_UPDATE_ROLEINFO_TRAIN:
                // Only when the training popup is the current UI: refresh it, check the training
                // achievements, show a tip and play the effect. In any other UI the save has still
                // happened, but nothing is shown.
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_PET)
                {
                    if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_PET_TYPE_TRAIN)
                    {
                        TrainPopup.instance.UpdatePetInfo(TrainPopup.instance.Index);
                        GameInfoManager.getInstance().DoAchievementTask(60401, false);
                        GameInfoManager.getInstance().DoAchievementTask(60402, false);
                        GameInfoManager.getInstance().DoAchievementTask(60403, false);
                        GameInfoManager.getInstance().DoAchievementTask(60404, false);
                        GameInfoManager.getInstance().DoAchievementTask(60405, false);
                        GameInfoManager.getInstance().DoAchievementTask(60406, false);
                        GameInfoManager.getInstance().DoAchievementTask(60407, false);
                        TipManager.getInstance().AddTip(Resources.Load("Prefabs/TipLabel") as GameObject, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), "训练成功");
                        PetScene.instance.PlayTrainSuccessEffect();
                    }
                }
                break;
            case MainCmdType.MAIN_CMD_UPDATE_ROLEINFO_EVOLVE:
                // Both the evolve UI and its result UI trigger the same steps. The result popup
                // plays the next-level pet, the evolve popup refreshes, activity and achievement
                // checks run, and a tip and effect are shown.
                if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_PET)
                {
                    switch (SceneManager.instance.CurrentUI)
                    {
                        case SceneManager.UI.UI_PET_TYPE_EVOLVE:
                        case SceneManager.UI.UI_PET_TYPE_EVOLVE_RESULT:
                            PetEvolveResultPopup.instance.IsEvolveSuccess = true;
                            StartCoroutine(PetEvolveResultPopup.instance.PlayNextLevelPet());
                            EvolvePopup.instance.UpdatePetInfo(EvolvePopup.instance.Index);
                            GameInfoManager.getInstance().DoActivityTask(90301, false);
                            GameInfoManager.getInstance().DoActivityTask(90302, false);
                            GameInfoManager.getInstance().DoActivityTask(90303, false);
                            GameInfoManager.getInstance().DoActivityTask(90304, false);
                            GameInfoManager.getInstance().DoActivityTask(90305, false);
                            GameInfoManager.getInstance().DoActivityTask(90306, false);
                            GameInfoManager.getInstance().DoAchievementTask(60501, false);
                            GameInfoManager.getInstance().DoAchievementTask(60502, false);
                            GameInfoManager.getInstance().DoAchievementTask(60503, false);
                            GameInfoManager.getInstance().DoAchievementTask(60504, false);
                            TipManager.getInstance().AddTip(Resources.Load("Prefabs/TipLabel") as GameObject, new Vector3(0f, 100f, 0f), "进化成功");
                            PetScene.instance.PlayEvolveSuccessEffect();
                            break;
                    }
                }
                break;
            case MainCmdType.MAIN_CMD_GET_ROLEINFOLIST:
                switch (SceneManager.instance.CurrentScene)
                {
                    case SceneManager.Scene.SCENE_SERVER:
                        {
                            // Entering the game needs a loaded profile plus at least one hero and
                            // one pet; otherwise the player goes to role creation. Setting
                            // SceneValue to 0 and raising the channel flag makes the
                            // UpdateUserInfoToChannel call after this switch report the entry.
                            UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
                            int nHeroCount = MyHeroInfoManager.getInstance().GetInfoCount();
                            int nPetCount = MyPetInfoManager.getInstance().GetInfoCount();
                            if (GameManager.IsDebug)
                            {
                                Debug.Log(userInfo + "|" + nHeroCount + "|" + nPetCount);
                            }
                            if (userInfo != null && nHeroCount > 0 && nPetCount > 0)
                            {
                                if (GameInfoManager.getInstance().GetInfo().SceneValue != 0)
                                {
                                    GameInfoManager.getInstance().GetInfo().SceneValue = 0;
                                    GameInfoManager.getInstance().GetInfo().IsUpdateUserInfoToChannel = true;
                                }
                                LoadingScene.LoadNewScene("Game");
                            }
                            else
                            {
                                SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_CREATEROLE, SceneManager.UI.UI_NULL, SceneManager.Status.STATUS_NULL);
                                CreateRoleScene.instance.Init();
                            }
                        }
                        break;
                    case SceneManager.Scene.SCENE_ROLELIST:
                        // More than one child in the grid means the list was built before, so it
                        // is reset instead of being built again.
                        if (RoleListScene.instance.gridGo.transform.childCount > 1)
                        {
                            if (GameManager.IsDebug)
                            {
                                Debug.Log("重置我的宠物信息列表");
                            }
                            RoleListScene.instance.ResetMyPetInfoList();
                        }
                        else
                        {
                            if (GameManager.IsDebug)
                            {
                                Debug.Log("初始化我的宠物信息列表");
                            }
                            RoleListScene.instance.InitMyPetInfoList();
                        }
                        SceneManager.instance.CurrentStatus = SceneManager.Status.STATUS_LOADED;
                        break;
                }
                // Runs for every scene, but it only sends something when IsUpdateUserInfoToChannel
                // is set.
                UpdateUserInfoToChannel();
                break;
            case MainCmdType.MAIN_CMD_ADD_PROPINFO:
            case MainCmdType.MAIN_CMD_UPDATE_PROPINFO:
                GetPropInfoList();
                break;
            case MainCmdType.MAIN_CMD_GET_PROPINFOLIST:
                // Closes the current scene's prop popup and returns to that scene's base UI. In
                // the main scene, a visible shop panel (alpha not 0) becomes current again and its
                // diamond prop list is refreshed.
                switch (SceneManager.instance.CurrentScene)
                {
                    case SceneManager.Scene.SCENE_MAIN:
                        if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_MAIN_TYPE_PROP)
                        {
                            GameObject goPopup = GameObject.Find("UI Root/MainPanel/PropPopupPanel");
                            Destroy(goPopup);
                            goPopup = GameObject.Find("UI Root/MainPanel/ShopPopupPanel");
                            if (goPopup != null && goPopup.GetComponent<UIPanel>().alpha != 0)
                            {
                                SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_SHOP;
                                ShopPopup.instance.UpdateDiamondPropList();
                            }
                            else
                            {
                                SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
                            }
                        }
                        break;
                    case SceneManager.Scene.SCENE_ARENA:
                        Destroy(GameObject.Find("UI Root/ArenaPanel/PropPopupPanel"));
                        SceneManager.instance.CurrentUI = SceneManager.UI.UI_ARENA_TYPE_SHOP;
                        break;
                    case SceneManager.Scene.SCENE_FOREST:
                        Destroy(GameObject.Find("UI Root/ForestPanel/PropPopupPanel"));
                        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
                        break;
                    case SceneManager.Scene.SCENE_SHOP:
                        Destroy(GameObject.Find("UI Root/ShopPanel/PropPopupPanel"));
                        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
                        ShopScene.instance.UpdateDiamondPropList();
                        break;
                    case SceneManager.Scene.SCENE_VIP:
                        if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_RECHARGE_TYPE_VIP)
                        {
                            Destroy(GameObject.Find("UI Root/VIPPanel/VIPPopupPanel"));
                            SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
                        }
                        break;
                    case SceneManager.Scene.SCENE_BATTLE:
                        switch (SceneManager.instance.CurrentUI)
                        {
                            case SceneManager.UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_2:
                                // SUB_CMD_CATCH_PET arrives here through UpdatePropInfo and the
                                // prop list reload, and opens the catch-success popup. After the
                                // in-battle prop popup, control returns to the battle success
                                // screen.
                                if (subCmdType == SubCmdType.SUB_CMD_CATCH_PET)
                                {
                                    StartCoroutine(BattleSuccess2Popup.instance.PopupCatchSuccess());
                                }
                                break;
                            case SceneManager.UI.UI_BATTLE_TYPE_PROP:
                                Destroy(GameObject.Find("UI Root/BattlePanel/PropPopup2Panel"));
                                SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_2;
                                BattleSuccess2Popup.instance.UpdatePropInfo();
                                break;
                        }
                        break;
                    case SceneManager.Scene.SCENE_FOODLIST:
                        if (GameManager.IsDebug)
                        {
                            Debug.Log("更新食物列表");
                        }
                        // In the food list scene a prop change refreshes the food list directly.
                        FoodListScene.instance.UpdateFoodList();
                        break;
                }
                break;
            case MainCmdType.MAIN_CMD_ADD_EMAILINFO:
            case MainCmdType.MAIN_CMD_DEL_EMAILINFO:
            case MainCmdType.MAIN_CMD_UPDATE_EMAILINFO:
                // Every change to mail reloads the whole mail list, and every change to notices
                // reloads the notice list.
                GetEmailInfoList();
                break;
            case MainCmdType.MAIN_CMD_ADD_ADINFO:
            case MainCmdType.MAIN_CMD_DEL_ADINFO:
            case MainCmdType.MAIN_CMD_UPDATE_ADINFO:
                GetNoticeInfoList();
                break;
            // The mail button read the mail, then the notices: its popup opens now.
            case MainCmdType.MAIN_CMD_GET_ADINFOLIST:
                // Opens the combined mail-and-notice panel only if that UI is current and the
                // panel is not already in the scene, so repeated list reloads do not open it
                // twice.
                if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_MAIN_TYPE_EMAIL_NOTICE && GameObject.Find("UI Root/MainPanel/EmailNoticePopupPanel") == null)
                {
                    MainScene.instance.PopupEmailNoticePanel();
                }
                break;
            case MainCmdType.MAIN_CMD_ISEXIST_USER_TRUE:
                if (GameManager.IsDebug)
                {
                    Debug.Log("MAIN_CMD_ISEXIST_USER_TRUE");
                }
                // Second step of IsExistUser: an existing name logs in and an unknown name
                // registers, both using the credentials LoginScene currently holds.
                Login(LoginScene.instance.UserName, LoginScene.instance.Password);
                break;
            case MainCmdType.MAIN_CMD_ISEXIST_USER_FALSE:
                if (GameManager.IsDebug)
                {
                    Debug.Log("MAIN_CMD_ISEXIST_USER_FALSE");
                }
                Register(LoginScene.instance.UserName, LoginScene.instance.Password);
                break;
        }
    }

    /// <summary>
    /// Members take consecutive values from 0 in declaration order, so inserting a member shifts
    /// the number of every member after it.
    /// </summary>
    public enum MainCmdType
    {
        MAIN_CMD_NULL = 0,
        MAIN_CMD_GET_SERVERSYSTEMTIME,
        MAIN_CMD_GET_SERVERINFOLIST,
        MAIN_CMD_ADD_USERINFO,
        MAIN_CMD_UPDATE_USERINFO,
        MAIN_CMD_GET_USERINFO,
        MAIN_CMD_GET_ENEMYUSERINFO,
        MAIN_CMD_GET_USERINFOBYID,
        MAIN_CMD_GET_USERINFO_NOT_NULL,
        MAIN_CMD_GET_USERINFO_NULL,
        MAIN_CMD_GET_USERINFOLIST,
        MAIN_CMD_ADD_ROLEINFO,
        MAIN_CMD_DEL_ROLEINFO,
        MAIN_CMD_UPDATE_ROLEINFO,
        MAIN_CMD_UPDATE_ROLEINFO_TRAIN,
        MAIN_CMD_UPDATE_ROLEINFO_EVOLVE,
        MAIN_CMD_UPDATE_ROLEINFO_REPLACE,
        MAIN_CMD_UPDATE_LASTROLEINFO,
        MAIN_CMD_GET_ROLEINFOLIST,
        MAIN_CMD_GET_ENEMYROLEINFOLIST,
        MAIN_CMD_ADD_PROPINFO,
        MAIN_CMD_UPDATE_PROPINFO,
        MAIN_CMD_GET_PROPINFOLIST,
        MAIN_CMD_GET_SHOPPROPINFOLIST,
        MAIN_CMD_ADD_MAPINFO,
        MAIN_CMD_GET_MAPINFOLIST,
        MAIN_CMD_ADD_ACTIVITYINFO,
        MAIN_CMD_GET_ACTIVITYINFOLIST,
        MAIN_CMD_ADD_TASKINFO,
        MAIN_CMD_GET_TASKINFOLIST,
        MAIN_CMD_ADD_ACHIEVEMENTINFO,
        MAIN_CMD_GET_ACHIEVEMENTINFOLIST,
        MAIN_CMD_GET_VERSIONINFO,
        MAIN_CMD_ADD_ADINFO,
        MAIN_CMD_DEL_ADINFO,
        MAIN_CMD_UPDATE_ADINFO,
        MAIN_CMD_GET_ADINFOLIST,
        MAIN_CMD_ADD_EMAILINFO,
        MAIN_CMD_DEL_EMAILINFO,
        MAIN_CMD_UPDATE_EMAILINFO,
        MAIN_CMD_GET_EMAILINFOLIST,
        MAIN_CMD_ISEXIST_USER_TRUE,
        MAIN_CMD_ISEXIST_USER_FALSE,

        MAIN_CMD_UPDATE_USERINFO_TO_CHANNEL,
    }

    /// <summary>
    /// 二级标题栏枚举
    /// </summary>
    public enum SubCmdType
    {
        /// <summary>
        /// Also numbered from 0. SUB_CMD_NULL is the default for requests that carry no tag.
        /// </summary>
        SUB_CMD_NULL = 0,                   //NULL
        SUB_CMD_GET_TOP3USERINFOLIST,       //获取前3名用户信息列表
        SUB_CMD_GET_MYTOP5USERINFOLIST,              //获取我的前5名用户信息列表
        SUB_CMD_GET_LOGINTIME,              //获取最近登录时间
        SUB_CMD_GET_EXITTIME,               //获取最近退出时间
        SUB_CMD_GET_OFFLINETIME,            //获取离线时间
        SUB_CMD_CATCH_PET,                  //捕获宠物
    }

    /// <summary>
    /// Per-second experience tick for every battle role, called by UpdateLocalInfo with dExp
    /// already holding any offline share. It adds the map share, moves each role up at most one
    /// step, recomputes total HP, and drives the level-up and HP animations and achievement checks.
    /// </summary>
    private void UpdateRoleList(UserInfo userInfo, int nOfflineTime, double dMapExp, double dMaxMapExp, int nHeroCount, int nPetCount, int nRoleCount, double dExp)
    {
        float fAllHP = 0;
        bool bIsLevelUp = false;

        /*系统赠送的经验*/
        double dExtraExp = GameInfoManager.getInstance().GetInfo().ExtraExp;
        if (dExtraExp > 0)
        {
            // Extra experience is split evenly and the pool is emptied in one tick. For example,
            // 500 extra across 4 roles adds Math.Round(125) = 125 to each role's gain, and
            // ExtraExp drops by 500 to 0.
            dExp += System.Math.Round(dExtraExp / nRoleCount);
            GameInfoManager.getInstance().GetInfo().ExtraExp -= dExtraExp;
        }

        if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap)
        {
            if (userInfo.HiddenMapType == 1)
            {
                // The per-role share is recomputed only when the role count changed or re-entry is
                // flagged; otherwise the cached value in GameInfo is reused. For example, a high
                // rate of 300 over 4 roles gives 75 per tick.
                if (GameInfoManager.getInstance().GetInfo().RoleCount != nRoleCount)
                {
                    GameInfoManager.getInstance().GetInfo().RoleCount = nRoleCount;
                    GameInfoManager.getInstance().GetInfo().MaxMapExpAvg = System.Math.Round(dMaxMapExp / nRoleCount);
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("21.隐藏地图平均经验值:" + GameInfoManager.getInstance().GetInfo().MaxMapExpAvg);
                    }
                }
                else if (GameInfoManager.getInstance().GetInfo().IsEnterHiddenMapAgain)
                {
                    GameInfoManager.getInstance().GetInfo().IsEnterHiddenMapAgain = false;
                    GameInfoManager.getInstance().GetInfo().MaxMapExpAvg = System.Math.Round(dMaxMapExp / nRoleCount);
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("22.隐藏地图平均经验值:" + GameInfoManager.getInstance().GetInfo().MaxMapExpAvg);
                    }
                }
                // Hidden map type 1 adds the cached high share. An entered hidden map of any other
                // type adds no map experience here.
                dExp += GameInfoManager.getInstance().GetInfo().MaxMapExpAvg;
            }
        }
        else
        {
            // Outside hidden maps the selected map's share applies. For example, map Exp 10 raised
            // by VIP to 12 over 3 roles gives 4.
            if (GameInfoManager.getInstance().GetInfo().RoleCount != nRoleCount)
            {
                GameInfoManager.getInstance().GetInfo().RoleCount = nRoleCount;
                GameInfoManager.getInstance().GetInfo().MapExpAvg = System.Math.Round(dMapExp / nRoleCount);
                if (GameManager.IsDebug)
                {
                    Debug.Log("31.挂机地图平均经验值:" + GameInfoManager.getInstance().GetInfo().MapExpAvg);
                }
            }
            else if (GameInfoManager.getInstance().GetInfo().IsEnterMapAgain)
            {
                GameInfoManager.getInstance().GetInfo().IsEnterMapAgain = false;
                GameInfoManager.getInstance().GetInfo().MapExpAvg = System.Math.Round(dMapExp / nRoleCount);
                if (GameManager.IsDebug)
                {
                    Debug.Log("32.挂机地图平均经验值:" + GameInfoManager.getInstance().GetInfo().MapExpAvg);
                }
            }
            dExp += GameInfoManager.getInstance().GetInfo().MapExpAvg;
        }

        // A tick never grants less than 1. A total of 0, as in an entered type-2 hidden map with
        // no extra or offline experience, becomes 1.
        if (dExp <= 0)
        {
            dExp = 1;
        }

        for (int i = 0; i < nHeroCount; i++)
        {
            MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(i);
            if (myHeroInfo != null)
            {
                if (myHeroInfo.IsBattle)
                {
                    int nLevel = myHeroInfo.Level;
                    int nLv = myHeroInfo.Lv;
                    // The needed experience comes from the current Level and Lv and is read before
                    // the gain is added.
                    double dNeedExp = ExpInfoManager.getInstance().GetNeedExp(nLevel, nLv);

                    myHeroInfo.Exp += dExp;
                    // At most one step per tick, with the surplus kept in Exp. For example, Level
                    // 1 Lv 100 with Exp 950 plus 60 reaches a need of 1000; Lv 101 passes 100, so
                    // the hero becomes Level 2 Lv 1 with Exp 10.
                    if (myHeroInfo.Exp >= dNeedExp)
                    {
                        int nNewLevel = 0, nNewLv = 0;

                        nLv++;
                        if (nLv > 100)
                        {
                            if (nLevel < 3)
                            {
                                bIsLevelUp = true;
                                nNewLevel = nLevel + 1;
                                nNewLv = 1;
                            }
                            else
                            {
                                // At Level 3 Lv 100 the hero is capped. Stats are re-read for
                                // 3/100 and the need is still subtracted, but bIsLevelUp stays
                                // false, so no level-up animation plays.
                                nNewLevel = 3;
                                nNewLv = 100;
                            }
                        }
                        else
                        {
                            bIsLevelUp = true;
                            nNewLevel = nLevel;
                            nNewLv = nLv;
                        }

                        // New stats are copied from the HeroInfo table entry for the new Level and
                        // Lv; Gro, Sort and the other fields keep their values.
                        HeroInfo heroInfo = HeroInfoManager.getInstance().GetInfo(nNewLevel, nNewLv);

                        myHeroInfo.Level = heroInfo.Level;
                        myHeroInfo.Lv = heroInfo.Lv;
                        myHeroInfo.HP = heroInfo.HP;
                        myHeroInfo.Atc = heroInfo.Atc;
                        myHeroInfo.Def = heroInfo.Def;
                        myHeroInfo.Evd = heroInfo.Evd;
                        myHeroInfo.Spe = heroInfo.Spe;
                        myHeroInfo.Train = heroInfo.Train;
                        myHeroInfo.Exp -= dNeedExp;  /*升到下一个级需要的经验剩余*/

                        UpdateAchievementOfMyHero(myHeroInfo);

                        // The first level-up after another SceneValue switches it to 2 and sends a
                        // channel report. Further level-ups while it is 2 send nothing.
                        if (GameInfoManager.getInstance().GetInfo().SceneValue != 2)
                        {
                            GameInfoManager.getInstance().GetInfo().SceneValue = 2;
                            GameInfoManager.getInstance().GetInfo().IsUpdateUserInfoToChannel = true;
                            UpdateUserInfoToChannel();
                        }
                    }
                    fAllHP += myHeroInfo.HP;
                }
            }
        }

        for (int i = 0; i < nPetCount; i++)
        {
            MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo(i);
            if (myPetInfo != null)
            {
                if (myPetInfo.IsBattle)
                {
                    int nLevel = myPetInfo.Level;
                    int nLv = myPetInfo.Lv;
                    int nNumber = myPetInfo.Number;
                    // A pet's level ceiling comes from its species, which is found through its
                    // Number.
                    int nSpecies = PetInfoManager.getInstance().GetInfoByNumber(nNumber).Species;
                    int nLevelMax = PetInfoManager.getInstance().GetLevelMax(nSpecies);
                    double dNeedExp = ExpInfoManager.getInstance().GetNeedExp(nLevel, nLv);

                    myPetInfo.Exp += dExp;
                    if (myPetInfo.Exp >= dNeedExp)
                    {
                        int nNewLevel = 0, nNewLv = 0;
                        int nNumberValue = 0;

                        nLv++;
                        if (nLv > 100)
                        {
                            // Crossing Lv 100 below the ceiling moves the pet to Number + 1 at Lv
                            // 1. At the ceiling it stays at Lv 100 with the same Number and is not
                            // counted as a level-up.
                            if (nLevel < nLevelMax)
                            {
                                bIsLevelUp = true;
                                nNewLevel = nLevel + 1;
                                nNewLv = 1;
                                nNumberValue = nNumber + 1;
                            }
                            else
                            {
                                nNewLevel = nLevelMax;
                                nNewLv = 100;
                                nNumberValue = nNumber;
                            }
                        }
                        else
                        {
                            bIsLevelUp = true;
                            nNewLevel = nLevel;
                            nNewLv = nLv;
                            nNumberValue = nNumber;
                        }

                        if (nNumberValue == 173)
                        {
                            nNumberValue = 25;
                        }
                        PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(nNumberValue);

                        // Name, intro and Level follow the PetInfo of the resulting Number. Combat
                        // stats come from a second lookup by that Number, the new Lv and the pet's
                        // Gro.
                        myPetInfo.Number = petInfo.Number;
                        myPetInfo.Name = petInfo.Name;
                        myPetInfo.Intro = petInfo.Intro;
                        myPetInfo.Level = petInfo.Level;
                        myPetInfo.Lv = nNewLv;

                        PetInfo petLvInfo = PetInfoManager.getInstance().GetInfoByNumberLv(myPetInfo.Number, nNewLv, myPetInfo.Gro);
                        myPetInfo.HP = petLvInfo.HP;
                        myPetInfo.Atc = petLvInfo.Atc;
                        myPetInfo.Def = petLvInfo.Def;
                        myPetInfo.Evd = petLvInfo.Evd;
                        myPetInfo.Spe = petLvInfo.Spe;

                        myPetInfo.Exp -= dNeedExp;  /*升到下一个级需要的经验剩余*/
                    }
                    fAllHP += myPetInfo.HP;

                    // Training adds a percentage of the pet's HP to the total. For example, HP 500
                    // with a train level whose ExtraHP is 20 adds 500 × 0.2 = 100.
                    if (myPetInfo.Train > 0)
                    {
                        TrainInfo trainInfo = TrainInfoManager.getInstance().GetInfoByLv(myPetInfo.Train);
                        if (trainInfo != null)
                        {
                            fAllHP += myPetInfo.HP * (0.01f * trainInfo.ExtraHP);
                        }
                    }
                }
            }
        }

        // The profile's ExtraHP is added once, then the total is rounded. ToString("0") and
        // int.Parse turn the rounded float into an int.
        fAllHP += userInfo.ExtraHP;

        fAllHP = Mathf.Round(fAllHP);

        int allHP = int.Parse(fAllHP.ToString("0"));
        // On the role-list scene the new total replaces the stored one, so it can drop after roles
        // are released. In every other scene it is only raised.
        switch (SceneManager.instance.CurrentScene)
        {
            case SceneManager.Scene.SCENE_ROLELIST:
                userInfo.AllHP = allHP;
                break;
            default:
                if (allHP > userInfo.AllHP)
                {
                    userInfo.AllHP = allHP;
                }
                break;
        }

        // Animations play only while no UI is open. Animation 1 plays for a level-up or for a
        // total higher than the last recorded one, 2 for a lower total. A zero on either side
        // plays nothing.
        if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL)
        {
            if (bIsLevelUp)
            {
                AnimScene.instance.PlayAnimation(1);
            }
            else
            {
                int allHPOld = GameInfoManager.getInstance().GetInfo().AllHP;
                if (userInfo.AllHP > 0 && allHPOld > 0)
                {
                    if (userInfo.AllHP > allHPOld)
                    {
                        AnimScene.instance.PlayAnimation(1);
                    }
                    else if (userInfo.AllHP < allHPOld)
                    {
                        AnimScene.instance.PlayAnimation(2);
                    }
                }
            }
        }

        // Achievement checks run only when AllHP or Fame differs from the value last recorded in
        // GameInfo. The record is then updated, so the next tick skips them.
        if (userInfo.AllHP > 0)
        {
            if (GameInfoManager.getInstance().GetInfo().AllHP != userInfo.AllHP)
            {
                UpdateAchievementOfAllHp(userInfo.AllHP);
                GameInfoManager.getInstance().GetInfo().AllHP = userInfo.AllHP;
            }
        }

        if (userInfo.Fame > 0)
        {
            if (GameInfoManager.getInstance().GetInfo().Fame != userInfo.Fame)
            {
                UpdateAchievementOfFame(userInfo.Fame);
                GameInfoManager.getInstance().GetInfo().Fame = userInfo.Fame;
            }
        }
    }

    /// <summary>
    /// Refills monsters and advances the boss timer of the player's map at nIndex, once per tick.
    /// </summary>
    void UpdateMap(UserInfo userInfo, MapInfo mapInfo, int nIndex)
    {
        MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(nIndex);
        if (myMapInfo != null)
        {
            // Seconds per new monster. An active VIP (VipID and VipLeftDay both above 0) uses 1800
            // instead of the GameInfo value.
            int nMonsterUpdateTime = GameInfoManager.getInstance().GetInfo().MonsterUpdateTime;
            if (userInfo.VipID > 0 && userInfo.VipLeftDay > 0)
            {
                nMonsterUpdateTime = 1800;
            }
            int nBossTime = mapInfo.BossTime;
            if (myMapInfo.MonsterCount < userInfo.MonsterMax)
            {
                /*离线时间*/
                int nOfflineTime = GameInfoManager.getInstance().GetInfo().OfflineTime;
                // Offline seconds are added to the monster timer once per session, guarded by
                // IsUpdateTimer. That flag is also set when the map is already full, so offline
                // time is not added after the map fills.
                if (nOfflineTime > 0 && !GameInfoManager.getInstance().GetInfo().IsUpdateTimer)
                {
                    GameInfoManager.getInstance().GetInfo().IsUpdateTimer = true;
                    myMapInfo.MonsterTimer += nOfflineTime;
                }

                if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap)
                {

                }
                else
                {
                    // Whole periods become monsters and the remainder is kept. For example, timer
                    // 100 plus 1300 offline seconds plus an update value of 1 gives 1401; with a
                    // 600-second period that adds 2 monsters and leaves 201.
                    myMapInfo.MonsterTimer += GameInfoManager.getInstance().GetInfo().MonsterUpdateValue;
                    myMapInfo.MonsterCount += myMapInfo.MonsterTimer / nMonsterUpdateTime;
                    myMapInfo.MonsterTimer = myMapInfo.MonsterTimer % nMonsterUpdateTime;
                    // At the cap the count is held at MonsterMax and the timer at one full period.
                    if (myMapInfo.MonsterCount >= userInfo.MonsterMax)
                    {
                        myMapInfo.MonsterCount = userInfo.MonsterMax;
                        myMapInfo.MonsterTimer = nMonsterUpdateTime;
                    }
                }
            }
            else
            {
                GameInfoManager.getInstance().GetInfo().IsUpdateTimer = true;
            }

            if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap)
            {

            }
            else
            {
                // A BossTimer of 999999999 is left unchanged. Any other value grows by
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

    /// <summary>
    /// 开始更新角色信息
    /// </summary>
    public void StartUpdateInfo()
    {
        // Starts three repeating jobs with no initial delay: local progress every second,
        // hidden-map diamonds every 10 seconds, and the cloud upload every 60. InvokeRepeating
        // finds them by name, so renaming a method without updating its string stops that job, and
        // calling this twice schedules each job twice.
        InvokeRepeating("UpdateLocalInfo", 0, 1);
        InvokeRepeating("UpdateLocalInfo2", 0, 10);
        InvokeRepeating("UpdateNetworkInfo", 0, 60);
    }

    /// <summary>
    /// 取消更新角色信息
    /// </summary>
    public void CancelUpdateInfo()
    {
        // Uses the same names as StartUpdateInfo. LogOut calls this after its final upload.
        CancelInvoke("UpdateLocalInfo");
        CancelInvoke("UpdateLocalInfo2");
        CancelInvoke("UpdateNetworkInfo");
    }

    private void UpdateLocalInfo2()
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();

        if (userInfo != null)
        {
            // One diamond per 10-second call while inside a type-2 hidden map. UpdateLocalInfo
            // grants offline time at the same rate, offline seconds × 1 / 10.
            if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap)
            {
                switch (userInfo.HiddenMapType)
                {
                    case 2:
                        userInfo.Diamond += 1;
                        break;
                }
            }
        }
    }

    private void UpdateLocalInfo()
    {
        // One-second tick. GetServerSystemTime sets OfflineTime once, and each use below has its
        // own GameInfo flag, so each offline grant or deduction is applied once per session.
        int nOfflineTime = GameInfoManager.getInstance().GetInfo().OfflineTime;

        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();

        // Rates come from the selected map. The high rate comes from the MapInfo at index (number
        // of the player's maps − 1), the last map the player has.
        MapInfo mapInfo =
            MapInfoManager.getInstance().GetInfo(MainScene.instance.SelectMapIndex);
        MapInfo maxMapInfo =
            MapInfoManager.getInstance().GetInfo(MyMapInfoManager.getInstance().GetInfoCount() - 1);

        int nHeroCount = MyHeroInfoManager.getInstance().GetInfoCount();
        int nPetCount = MyPetInfoManager.getInstance().GetInfoCount();
        int nRoleCount = nHeroCount + nPetCount;

        if (mapInfo != null)
        {
            int nCoin = mapInfo.Coin;
            int nDiamond = 1;
            double dExp = mapInfo.Exp;
            // The hidden type-1 rate is five times the high map's experience. For example, Exp 60
            // gives 300 per second, or 360 with VIP.
            double dMaxExp = maxMapInfo != null ? maxMapInfo.Exp * 5 : 0;
            double dExp2 = 0;

            if (userInfo != null)
            {
                if (userInfo.VipID > 0 && userInfo.VipLeftDay > 0)
                {
                    // VIP multiplies both experience rates by 1.2; coin is not multiplied.
                    dExp *= 1.2f;
                    dMaxExp *= 1.2f;
                }

                UpdateRewardTimer(userInfo, nOfflineTime);

                /*隐藏地图状态更新*/
                if (userInfo.HiddenMapType > 0)
                {
                    // UpdateHiddenMapTimer runs before the offline grants below. It may set their
                    // guard flags and end the hidden map, and it returns the experience it granted
                    // for offline time.
                    dExp2 = UpdateHiddenMapTimer(userInfo, nOfflineTime, nCoin, nDiamond, dExp, dMaxExp, nRoleCount, dExp2);
                }

                /*用户竞技次数恢复倒计时*/
                if (ArenaScene.instance.ChallengeLeftTime > 0)
                {
                    // The arena cooldown counts down on ArenaScene's copy, which is mirrored into
                    // the profile.
                    ArenaScene.instance.ChallengeLeftTime--;
                    userInfo.ChallengeLeftTime = ArenaScene.instance.ChallengeLeftTime;
                }
                // Offline time is taken off the arena cooldown once per session, stopping at 0.
                if (!GameInfoManager.getInstance().GetInfo().IsUpdateChallengeLeftTime)
                {
                    GameInfoManager.getInstance().GetInfo().IsUpdateChallengeLeftTime = true;
                    userInfo.ChallengeLeftTime -= nOfflineTime;
                    if (userInfo.ChallengeLeftTime <= 0)
                    {
                        userInfo.ChallengeLeftTime = 0;
                    }
                }

                // Everything below runs only when a map has been selected (SelectedMapID above 0).
                if (userInfo.SelectedMapID > 0)
                {
                    if (nOfflineTime > 0 && !GameInfoManager.getInstance().GetInfo().IsUpdatePower)
                    {
                        GameInfoManager.getInstance().GetInfo().IsUpdatePower = true;
                        // Power drops by one per offline second, once per session, stopping at 0.
                        userInfo.Power -= nOfflineTime;
                        if (userInfo.Power <= 0)
                        {
                            userInfo.Power = 0;
                        }
                    }

                    /*【离线奖励发放】- 根据金币/钻石/经验结算*/
                    if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap)
                    {
                        switch (userInfo.HiddenMapType)
                        {
                            case 1:
                                if (nRoleCount > 0 && !GameInfoManager.getInstance().GetInfo().IsGetOfflineExp2)
                                {
                                    GameInfoManager.getInstance().GetInfo().IsGetOfflineExp2 = true;
                                    // Offline hidden type-1 experience: for example, a rate of 300
                                    // for 600 seconds is 180000, which gives 45000 to each of 4
                                    // roles through this tick's gain.
                                    double dOfflineExp2 = dMaxExp * nOfflineTime;
                                    dExp2 += System.Math.Round(dOfflineExp2 / nRoleCount);
                                    GameInfoManager.getInstance().GetInfo().OfflineExp2 = dOfflineExp2;
                                }
                                break;
                            case 2:
                                if (!GameInfoManager.getInstance().GetInfo().IsGetOfflineDiamond)
                                {
                                    GameInfoManager.getInstance().GetInfo().IsGetOfflineDiamond = true;
                                    // Integer division: 3600 offline seconds give 360 diamonds,
                                    // and 9 seconds give 0.
                                    int nOfflineDiamond = nOfflineTime * nDiamond / 10;
                                    userInfo.Diamond += nOfflineDiamond;
                                    GameInfoManager.getInstance().GetInfo().OfflineDiamond = nOfflineDiamond;
                                }
                                break;
                        }
                    }
                    else
                    {
                        if (!GameInfoManager.getInstance().GetInfo().IsGetOfflineCoin)
                        {
                            GameInfoManager.getInstance().GetInfo().IsGetOfflineCoin = true;
                            // Offline coin is the map's coin rate times offline seconds, for
                            // example 5 × 600 = 3000, added once.
                            int nOfflineCoin = nCoin * nOfflineTime;
                            userInfo.Coin += nOfflineCoin;
                            GameInfoManager.getInstance().GetInfo().OfflineCoin = nOfflineCoin;
                        }
                        if (nRoleCount > 0 && !GameInfoManager.getInstance().GetInfo().IsGetOfflineExp)
                        {
                            GameInfoManager.getInstance().GetInfo().IsGetOfflineExp = true;
                            // Offline map experience: for example, 10 × 600 = 6000 over 4 roles is
                            // 1500 per role, added to this tick's gain.
                            double dOfflineExp = dExp * nOfflineTime;
                            dExp2 += System.Math.Round(dOfflineExp / nRoleCount);
                            GameInfoManager.getInstance().GetInfo().OfflineExp = dOfflineExp;
                        }
                    }

                    if (nRoleCount > 0)
                    {
                        // With no roles UpdateRoleList is skipped, which also keeps its divisions
                        // by nRoleCount from running with zero.
                        UpdateRoleList(userInfo, nOfflineTime, dExp, dMaxExp, nHeroCount, nPetCount, nRoleCount, dExp2);
                    }
                    UpdateMap(userInfo, mapInfo, MainScene.instance.SelectMapIndex);

                    /*【刷新体力/铜钱/经验】*/
                    userInfo.Power -= GameInfoManager.getInstance().GetInfo().PowerValue;
                    if (userInfo.Power >= GameInfoManager.getInstance().GetInfo().PowerMax)
                    {
                        userInfo.Power = GameInfoManager.getInstance().GetInfo().PowerMax;
                    }
                    else if (userInfo.Power <= 0)
                    {
                        userInfo.Power = 0;
                        return;
                    }

                    if (userInfo.HiddenMapType > 0 && userInfo.IsEnterHiddenMap)
                    {

                    }
                    else
                    {
                        // Outside hidden maps, coin grows by the map rate each tick and is kept
                        // within [0, 1000000000].
                        userInfo.Coin += nCoin;
                        if (userInfo.Coin >= 1000000000)
                        {
                            userInfo.Coin = 1000000000;
                        }
                        else if (userInfo.Coin <= 0)
                        {
                            userInfo.Coin = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新角色信息（网络端）
    /// </summary>
    private void UpdateNetworkInfo()
    {
        // Runs every 60 seconds and once from LogOut. It uploads the profile, each hero, each pet
        // and the selected map. Every hero and pet save queues its own UPDATE_ROLEINFO message, so
        // one upload produces one message per role.
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo != null)
        {
            UpdateUserInfo(userInfo, false);

            for (int i = 0; i < MyHeroInfoManager.getInstance().GetInfoCount(); i++)
            {
                MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(i);
                if (myHeroInfo != null)
                {
                    UpdateMyHeroInfo(myHeroInfo);
                }
            }
            for (int i = 0; i < MyPetInfoManager.getInstance().GetInfoCount(); i++)
            {
                MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo(i);
                if (myPetInfo != null)
                {
                    UpdateMyPetInfo(myPetInfo);
                }
            }

            if (MyMapInfoManager.getInstance().GetInfoCount() > 0)
            {
                // Uses MainScene's SelectMapIndex as the index into the player's maps. With no
                // maps, no map is uploaded.
                UpdateMapInfo(MyMapInfoManager.getInstance().GetInfo(MainScene.instance.SelectMapIndex));
            }
        }
    }

    private void UpdateRewardTimer(UserInfo userInfo, int nOfflineTime)
    {
        bool bIsAddTask = false;
        // RewardTimer holds "taskID|secondsLeft|finished|got", for example 90502|300|False|False.
        // C# writes booleans as True and False, and bool.Parse reads them back.
        int nTaskID = int.Parse(userInfo.RewardTimer.Split('|')[0]);
        int nTimer = int.Parse(userInfo.RewardTimer.Split('|')[1]);
        bool bIsFinished = bool.Parse(userInfo.RewardTimer.Split('|')[2]);
        bool bIsGet = bool.Parse(userInfo.RewardTimer.Split('|')[3]);
        // Task 0 starts the chain at 90501. A timer that has run out and is both finished and
        // collected moves on to the next task ID. Both cases mark the offline deduction as done,
        // so a newly armed timer is not shortened by offline time.
        if (nTaskID == 0)
        {
            GameInfoManager.getInstance().GetInfo().IsUpdateRewardLeftTime = true;
            nTaskID = 90501;
            bIsAddTask = true;
        }
        else if (nTimer == 0 && bIsFinished && bIsGet)
        {
            GameInfoManager.getInstance().GetInfo().IsUpdateRewardLeftTime = true;
            nTaskID++;
            bIsAddTask = true;
        }
        if (bIsAddTask)
        {
            // The next task is armed only when it exists and its TaskType is the timed-gift type
            // 计时礼包. Its TargetValue1 then becomes the countdown, and the profile is uploaded. If
            // no such task exists, the countdown keeps its parsed value.
            ActivityInfo activityInfo = ActivityInfoManager.getInstance().GetInfoByID(nTaskID);
            if (activityInfo != null)
            {
                if (activityInfo.TaskType.Equals("计时礼包"))
                {
                    nTimer = activityInfo.TargetValue1;
                    bIsFinished = false;
                    bIsGet = false;

                    userInfo.RewardTimer = nTaskID + "|" + nTimer + "|" + false + "|" + false;
                    UpdateUserInfo(userInfo, false);
                }
            }
        }
        // One second per tick; reaching 0 marks the reward finished. For example, 300 becomes 299,
        // and the string is rewritten as 90502|299|False|False.
        if (nTimer > 0)
        {
            nTimer--;
            if (nTimer <= 0)
            {
                nTimer = 0;
                bIsFinished = true;
            }
            MainScene.instance.RewardLeftTime = nTimer;
            userInfo.RewardTimer = nTaskID + "|" + nTimer + "|" + bIsFinished + "|" + bIsGet;
        }

        // Offline time then comes off once per session. For example, 299 with 120 offline seconds
        // leaves 179, and 299 with 400 leaves 0 and finished.
        if (nOfflineTime > 0 && !GameInfoManager.getInstance().GetInfo().IsUpdateRewardLeftTime)
        {
            GameInfoManager.getInstance().GetInfo().IsUpdateRewardLeftTime = true;

            if (nTimer > 0)
            {
                nTimer -= nOfflineTime;
                if (nTimer <= 0)
                {
                    nTimer = 0;
                    bIsFinished = true;
                }
                MainScene.instance.RewardLeftTime = nTimer;
                userInfo.RewardTimer = nTaskID + "|" + nTimer + "|" + bIsFinished + "|" + bIsGet;
            }
        }
    }

    /// <summary>
    /// Two counters run here. HiddenMapLeftTime counts down whenever it is positive and ends the
    /// hidden map if it reaches 0 before the player enters. HiddenMapTimer counts down only while
    /// the player is inside and ends the hidden map at 0. Returns dExp plus any offline experience
    /// granted.
    /// </summary>
    private double UpdateHiddenMapTimer(UserInfo userInfo, int nOfflineTime, int nCoin, int nDiamond, double dMapExp, double dMaxMapExp, int nRoleCount, double dExp)
    {
        bool bIsExit = false;
        // Once per session, offline seconds are taken from both counters before the per-second
        // countdown below.
        if (nOfflineTime > 0 && !GameInfoManager.getInstance().GetInfo().IsUpdateHiddenMapLeftTime)
        {
            GameInfoManager.getInstance().GetInfo().IsUpdateHiddenMapLeftTime = true;

            if (userInfo.HiddenMapLeftTime > 0)
            {
                userInfo.HiddenMapLeftTime -= nOfflineTime;
                if (userInfo.HiddenMapLeftTime <= 0 && !userInfo.IsEnterHiddenMap)
                {
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("0:ExitHiddenMap");
                    }
                    bIsExit = true;
                }
            }

            if (userInfo.IsEnterHiddenMap && userInfo.HiddenMapTimer > 0)
            {
                // If offline time outlasted the entered hidden map, rewards are split: the first
                // hiddenMapTimer seconds pay at hidden-map rates and the remaining nTimer seconds
                // at normal map rates. For example, 1000 offline seconds with 400 left pay 400
                // seconds of hidden rewards and 600 seconds of coin and map experience.
                int hiddenMapTimer = userInfo.HiddenMapTimer;
                int nTimer = nOfflineTime - hiddenMapTimer;
                userInfo.HiddenMapTimer -= nOfflineTime;
                if (userInfo.HiddenMapTimer <= 0)
                {
                    if (GameManager.IsDebug)
                    {
                        Debug.Log("离线时间：" + nOfflineTime + "|隐藏地图剩余时间：" + hiddenMapTimer + "|剩余离线时间：" + nTimer);
                    }
                    bIsExit = true;

                    // The IsGetOffline flags set here stop UpdateLocalInfo's offline block from
                    // paying the same reward type again this session.
                    switch (userInfo.HiddenMapType)
                    {
                        case 1:
                            if (nRoleCount > 0 && !GameInfoManager.getInstance().GetInfo().IsGetOfflineExp2)
                            {
                                GameInfoManager.getInstance().GetInfo().IsGetOfflineExp2 = true;
                                double dOfflineExp2 = dMaxMapExp * hiddenMapTimer;
                                dExp += System.Math.Round(dOfflineExp2 / nRoleCount);
                                GameInfoManager.getInstance().GetInfo().OfflineExp2 = dOfflineExp2;
                            }
                            break;
                        case 2:
                            if (!GameInfoManager.getInstance().GetInfo().IsGetOfflineDiamond)
                            {
                                GameInfoManager.getInstance().GetInfo().IsGetOfflineDiamond = true;
                                // For example, 400 seconds give 40 diamonds.
                                int nOfflineDiamond = hiddenMapTimer * nDiamond / 10;
                                userInfo.Diamond += nOfflineDiamond;
                                GameInfoManager.getInstance().GetInfo().OfflineDiamond = nOfflineDiamond;
                            }
                            break;
                    }
                    if (nTimer > 0)
                    {
                        if (!GameInfoManager.getInstance().GetInfo().IsGetOfflineCoin)
                        {
                            GameInfoManager.getInstance().GetInfo().IsGetOfflineCoin = true;
                            int nOfflineCoin = nCoin * nTimer;
                            userInfo.Coin += nOfflineCoin;
                            GameInfoManager.getInstance().GetInfo().OfflineCoin = nOfflineCoin;
                        }
                        if (nRoleCount > 0 && !GameInfoManager.getInstance().GetInfo().IsGetOfflineExp)
                        {
                            GameInfoManager.getInstance().GetInfo().IsGetOfflineExp = true;
                            double dOfflineExp = dMapExp * nTimer;
                            dExp += System.Math.Round(dOfflineExp / nRoleCount);
                            GameInfoManager.getInstance().GetInfo().OfflineExp = dOfflineExp;
                        }
                    }
                }
            }
        }

        // Per-second countdowns after the offline step. Either counter reaching 0 under its
        // condition flags an exit.
        if (userInfo.HiddenMapLeftTime > 0)
        {
            userInfo.HiddenMapLeftTime--;
            if (userInfo.HiddenMapLeftTime <= 0 && !userInfo.IsEnterHiddenMap)
            {
                if (GameManager.IsDebug)
                {
                    Debug.Log("1:ExitHiddenMap");
                }
                bIsExit = true;
            }
        }
        if (userInfo.IsEnterHiddenMap && userInfo.HiddenMapTimer > 0)
        {
            userInfo.HiddenMapTimer--;
            if (userInfo.HiddenMapTimer <= 0)
            {
                if (GameManager.IsDebug)
                {
                    Debug.Log("2:ExitHiddenMap");
                }
                bIsExit = true;
            }
        }

        // A hidden map that was never entered and has no time left is ended, even if neither
        // counter moved this tick.
        if (!userInfo.IsEnterHiddenMap && userInfo.HiddenMapLeftTime == 0)
        {
            if (GameManager.IsDebug)
            {
                Debug.Log("3:ExitHiddenMap");
            }
            bIsExit = true;
        }

        // Exit clears all four hidden-map fields, uploads the profile and selects the player's
        // last map, so later ticks pay normal map rewards.
        if (bIsExit)
        {
            userInfo.HiddenMapType = 0;
            userInfo.HiddenMapLeftTime = 0;
            userInfo.HiddenMapTimer = 0;
            userInfo.IsEnterHiddenMap = false;
            UpdateUserInfo(userInfo, false);

            MainScene.instance.SelectMap(MyMapInfoManager.getInstance().GetInfoCount() - 1, false);
        }

        return dExp;
    }

    public void CheckAVOSCloudSetting()
    {
        // Checks that the AVOSCloud initializer's application ID and key are the pair listed for
        // the build's channel. On a match the login screen's channel label shows that channel's
        // display name. On a mismatch the label is left as it was, and without either scene object
        // it is cleared.
        bool bIsSuccess = false;
        GameObject goGameManager = GameObject.Find("GameManager");
        GameObject goAVOSCloud = GameObject.Find("AVOSCloud");
        if (goGameManager != null && goAVOSCloud != null)
        {
            if (GameManager.IsDebug)
            {
                Debug.Log("验证服务器端配置信息");
            }

            GameManager.Channel channel = goGameManager.GetComponent<GameManager>().channel;
            AVOSCloud.AVOSCloudInitializeBehaviour avosCloudInitializeBehaviour =
                goAVOSCloud.GetComponent<AVOSCloud.AVOSCloudInitializeBehaviour>();

            // Each case compares both values with string.Equals, an ordinal, case-sensitive
            // comparison, and both must match.
            switch (channel)
            {
                case GameManager.Channel.CHANNEL_NULL:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_TEST_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_TEST_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "测试";
                    }
                    break;
                case GameManager.Channel.CHANNEL_UC:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_UC_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_UC_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "UC";
                    }
                    break;
                case GameManager.Channel.CHANNEL_360:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_360_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_360_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "360";
                    }
                    break;
                case GameManager.Channel.CHANNEL_MI:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_MI_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_MI_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "小米";
                    }
                    break;
                case GameManager.Channel.CHANNEL_BAIDU:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_BAIDU_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_BAIDU_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "百度";
                    }
                    break;
                case GameManager.Channel.CHANNEL_HUAWEI:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_HUAWEI_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_HUAWEI_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "华为";
                    }
                    break;
                case GameManager.Channel.CHANNEL_AYOUXI:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_AYOUXI_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_AYOUXI_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "阿游戏";
                    }
                    break;
                case GameManager.Channel.CHANNEL_JL:
                    if (avosCloudInitializeBehaviour.applicationID.Equals("YOUR_JL_APP_ID") && avosCloudInitializeBehaviour.appkey.Equals("YOUR_JL_APP_KEY"))
                    {
                        bIsSuccess = true;
                        LoginScene.instance.channelLabel.text = "JL";
                    }
                    break;
            }
        }
        else
        {
            LoginScene.instance.channelLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// 更新等级相关成就
    /// </summary>
    private void UpdateAchievementOfMyHero(MyHeroInfo myHeroInfo)
    {
        // Passes the new Lv to the achievements of the hero's Level: five IDs for Level 1, five
        // for Level 2 and ten for Level 3. Other Level values check nothing.
        switch (myHeroInfo.Level)
        {
            case 1:
                GameInfoManager.getInstance().DoAchievementTask2(60001, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60002, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60003, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60004, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60005, myHeroInfo.Lv);
                break;
            case 2:
                GameInfoManager.getInstance().DoAchievementTask2(60006, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60007, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60008, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60009, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60010, myHeroInfo.Lv);
                break;
            case 3:
                GameInfoManager.getInstance().DoAchievementTask2(60011, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60012, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60013, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60014, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60015, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60016, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60017, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60018, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60019, myHeroInfo.Lv);
                GameInfoManager.getInstance().DoAchievementTask2(60020, myHeroInfo.Lv);
                break;
        }
    }

    private void UpdateAchievementOfAllHp(int nAllHp)
    {
        // Offers the new total HP to achievement IDs 60101 through 60118 in order.
        GameInfoManager.getInstance().DoAchievementTask2(60101, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60102, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60103, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60104, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60105, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60106, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60107, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60108, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60109, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60110, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60111, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60112, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60113, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60114, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60115, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60116, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60117, nAllHp);
        GameInfoManager.getInstance().DoAchievementTask2(60118, nAllHp);
    }

    private void UpdateAchievementOfFame(int nFame)
    {
        // Offers the new fame to achievement IDs 61401 through 61408 in order.
        GameInfoManager.getInstance().DoAchievementTask2(61401, nFame);
        GameInfoManager.getInstance().DoAchievementTask2(61402, nFame);
        GameInfoManager.getInstance().DoAchievementTask2(61403, nFame);
        GameInfoManager.getInstance().DoAchievementTask2(61404, nFame);
        GameInfoManager.getInstance().DoAchievementTask2(61405, nFame);
        GameInfoManager.getInstance().DoAchievementTask2(61406, nFame);
        GameInfoManager.getInstance().DoAchievementTask2(61407, nFame);
        GameInfoManager.getInstance().DoAchievementTask2(61408, nFame);
    }

    /// <summary>
    /// 把用户信息更新到渠道
    /// </summary>
    private void UpdateUserInfoToChannel()
    {
        // Android only. The flag is cleared before anything else, so each raising of
        // IsUpdateUserInfoToChannel gives at most one report, even when GameManager is missing or
        // the channel sends nothing. The two channels listed first send nothing; the other six
        // report the current SceneValue.
        if (GameManager.IsAndroid)
        {
            if (GameInfoManager.getInstance().GetInfo().IsUpdateUserInfoToChannel)
            {
                GameInfoManager.getInstance().GetInfo().IsUpdateUserInfoToChannel = false;

                GameObject goGameManager = GameObject.Find("GameManager");
                if (goGameManager != null)
                {
                    GameManager.Channel channel = goGameManager.GetComponent<GameManager>().channel;
                    switch (channel)
                    {
                        case GameManager.Channel.CHANNEL_NULL:
                        case GameManager.Channel.CHANNEL_JL:
                            break;
                        case GameManager.Channel.CHANNEL_UC:
                        case GameManager.Channel.CHANNEL_360:
                        case GameManager.Channel.CHANNEL_MI:
                        case GameManager.Channel.CHANNEL_BAIDU:
                        case GameManager.Channel.CHANNEL_HUAWEI:
                        case GameManager.Channel.CHANNEL_AYOUXI:
                            UpdateUserInfo(GameInfoManager.getInstance().GetInfo().SceneValue);
                            break;
                    }
                }
            }
        }
    }

    private void UpdateUserInfo(int sceneValue)
    {
        UserInfo info = UserInfoManager.getInstance().GetInfo();
        // The first hero is reported as the player's character. With no profile or no hero,
        // nothing is sent.
        MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(0);

        if (info != null && myHeroInfo != null)
        {
            ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfoByID(info.ServerID);
            // roleCTime is Unix seconds: the creation ticks minus 621355968000000000 (the ticks at
            // 1970-01-01), divided by 10,000,000. playerLevel is (Level − 1) × 100 + Lv, so Level
            // 2 Lv 35 gives 135. roleSex is 0 for the male string and 1 otherwise. Only playerName
            // goes through LitJson, which adds its quotes and escapes; the other values sit
            // between literal quotes.
            string data = "{\"sceneValue\":\"" + sceneValue + "\",\"roleCTime\":\"" + (myHeroInfo.CreateTime.Ticks - 621355968000000000) / 10000000 + "\",\"ingot\":\"" + info.Coin + "\",\"playerId\":\"" + myHeroInfo.ObjectID + "\",\"factionName\":\"无\",\"vipLevel\":\"" + info.VipID + "\",\"serverName\":\"" + (serverInfo != null ? serverInfo.Name : string.Empty) + "\",\"playerLevel\":\"" + ((myHeroInfo.Level - 1) * 100 + myHeroInfo.Lv) + "\",\"serverId\":\"" + info.ServerID + "\",\"playerName\":" + new JsonData(myHeroInfo.Name).ToJson() + ",\"campId\":\"\",\"roleSex\":\"" + (myHeroInfo.Sex.Equals("男") ? 0 : 1) + "\",\"careerId\":\"" + 0 + "\",\"experience\":\"" + myHeroInfo.Exp + "\",\"coin\":\"" + info.Diamond + "\",\"payment\":\"" + info.Cash + "\"}";

            // Passes the JSON to the current Android activity's updateUserInfo method, reached
            // through the UnityPlayer class.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("updateUserInfo", data);
        }
    }

    /// <summary>
    /// 现金支付：由设备的支付服务付款，返回是否已付；未付时提示
    /// </summary>
    public bool Pay(long lPrice, string strName)
    {
        // The price and item name go unchanged to the activity's pay method, and its boolean
        // result is the only payment signal returned to the caller.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        bool bPaid = jo.Call<bool>("pay", lPrice, strName);
        if (!bPaid)
        {
            GameInfoManager.getInstance().AddTip("支付未完成");
        }
        return bPaid;
    }
}
