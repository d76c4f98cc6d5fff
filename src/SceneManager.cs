/*
 * Drives the game's scene and popup state from one MonoBehaviour that other classes reach through
 * a static instance. ChangeScene records the previous scene and stores the new scene, UI and
 * status. It then runs a coroutine that shows a loading screen for some scenes, releases the
 * previous scene's controller and starts the new controller's Init coroutine. Setting CurrentUI
 * rewrites the main UI camera's input and culling layer masks, so only the active layer takes
 * clicks. Each frame, while two game-info flags allow it, UpdateGuide matches the player's
 * tutorial step to the current scene and popup, finds the highlighted object through reflection
 * and opens the guide panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AVOSCloud;

/// <summary>
/// 场景管理类
/// </summary>
public class SceneManager : MonoBehaviour
{
    #region 成员字段
    /// <summary>
    /// Assigned in Awake, so it is null until this component has woken; other classes should reach
    /// the manager only after that.
    /// </summary>
    public static SceneManager instance;
    #endregion

    /// <summary>
    /// Scene identifiers. InitScene and ReleaseScene map them to scene controllers, and UpdateGuide
    /// compares CurrentScene against a guide step's Scene.
    /// </summary>
    public enum Scene
    {
        SCENE_NULL = 0,
        SCENE_START = 1,
        SCENE_LOGIN = 2,
        SCENE_REGISTER = 3,
        SCENE_SERVERLIST = 4,
        SCENE_SERVER = 5,
        SCENE_CREATEROLE = 6,
        SCENE_FORGETPASSWORD = 7,
        SCENE_FINDBYTEL = 8,
        SCENE_FINDBYEMAIL = 9,
        SCENE_MAIN = 10,
        SCENE_BATTLE = 11,
        SCENE_ROLELIST = 12,
        SCENE_HEROLIST = 13,
        SCENE_PETLIST = 14,
        SCENE_HERO = 15,
        SCENE_PET = 16,
        SCENE_SETTING = 17,
        SCENE_FOREST = 18,
        SCENE_SHOP = 19,
        SCENE_PROP = 20,
        SCENE_VIP = 21,
        SCENE_ARENA = 22,
        SCENE_FOODLIST = 23,
        SCENE_RECRUIT = 24
    }

    /// <summary>
    /// Scene status. This class only stores it, and ChangeScene stores STATUS_NULL when no status
    /// is passed.
    /// </summary>
    public enum Status
    {
        STATUS_NULL = 0,
        STATUS_LOADING = 1,
        STATUS_LOADED = 2,
        STATUS_START = 3,
        STATUS_STOP = 4,
        STATUS_CONTINUE = 5,
        STATUS_EXIT = 6
    }

    /// <summary>
    /// Popup identifiers, grouped by the screen they belong to. The CurrentUI setter picks camera
    /// layer masks from them, and GetTypeName maps some of them to popup controllers.
    /// </summary>
    public enum UI
    {
        UI_NULL = 0,
        UI_ROOT_TYPE_GUIDE_READY = 1,
        UI_ROOT_TYPE_GUIDE = 2,
        UI_ROOT_TYPE_OFFLINE = 3,

        UI_MAIN_TYPE_SHOP = 4,
        UI_MAIN_TYPE_PROP = 5,
        UI_MAIN_TYPE_VIP = 6,
        UI_MAIN_TYPE_OFFLINE = 7,
        UI_MAIN_TYPE_SETTING = 8,
        UI_MAIN_TYPE_ACTIVITY = 9,
        UI_MAIN_TYPE_EMAIL_NOTICE = 10,
        UI_MAIN_TYPE_EMAIL_NOTICE_DETAILS = 11,
        UI_MAIN_TYPE_DAILY_ACHIEVEMENT = 12,
        UI_MAIN_TYPE_FIRST_RECHARGE = 13,
        UI_MAIN_TYPE_CHECKIN = 14,
        UI_MAIN_TYPE_HIDDENMAP = 15,

        UI_ARENA_TYPE_SHOP = 16,
        UI_ARENA_TYPE_RULE = 17,
        UI_ARENA_TYPE_CHALLENGETIMES = 18,
        UI_ARENA_TYPE_ENEMY_BATTLE_ROLE = 19,

        UI_FOREST_TYPE_READY_BATTLE = 20,
        UI_FOREST_TYPE_RESET = 21,

        UI_BATTLE_TYPE_BATTLE_SUCCESS = 22,
        UI_BATTLE_TYPE_BATTLE_SUCCESS_1 = 23,
        UI_BATTLE_TYPE_BATTLE_SUCCESS_2 = 24,
        UI_BATTLE_TYPE_BATTLE_SUCCESS_3 = 25,
        UI_BATTLE_TYPE_BATTLE_FAIL = 26,
        UI_BATTLE_TYPE_CATCH_SUCCESS = 27,
        UI_BATTLE_TYPE_PROP = 28,

        UI_PET_TYPE_TRAIN = 29,
        UI_PET_TYPE_EVOLVE = 30,
        UI_PET_TYPE_EVOLVE_RESULT = 31,

        UI_FOODLIST_TYPE_FOOD_1 = 32,
        UI_FOODLIST_TYPE_FOOD_2 = 33,

        UI_ROLELIST_TYPE_FREE_PET = 34,

        UI_SHOP_TYPE_PROP = 35,

        UI_RECHARGE_TYPE_VIP = 36,
        UI_RECRUIT_TYPE_PROP = 37,
        UI_RECRUIT_TYPE_REWARD = 38
    }

    /// <summary>
    /// Scene being left. ReleaseScene uses it to choose which controller to release.
    /// </summary>
    private Scene lastScene;
    public Scene LastScene
    { get { return lastScene; } set { lastScene = value; } }

    private Scene currentScene;
    /// <summary>
    /// Setting this alone changes nothing on screen; ChangeScene and Init follow it with InitScene.
    /// </summary>
    public Scene CurrentScene
    { get { return currentScene; } set { currentScene = value; } }

    private UI currentUI;
    public UI CurrentUI
    { 
        get { return currentUI; }
        // The setter has side effects. After storing the value, it rewrites the main UI camera's
        // eventReceiverMask (which layers get input) and, in most cases, its cullingMask (which
        // layers are drawn).
        set 
        {
            currentUI = value;

            switch (currentUI)
            {
                case UI.UI_ROOT_TYPE_OFFLINE:
                case UI.UI_MAIN_TYPE_SHOP:
                case UI.UI_MAIN_TYPE_VIP:
                case UI.UI_MAIN_TYPE_OFFLINE:
                case UI.UI_MAIN_TYPE_SETTING:
                case UI.UI_MAIN_TYPE_ACTIVITY:
                case UI.UI_MAIN_TYPE_EMAIL_NOTICE:
                case UI.UI_MAIN_TYPE_DAILY_ACHIEVEMENT:
                case UI.UI_MAIN_TYPE_FIRST_RECHARGE:
                case UI.UI_MAIN_TYPE_CHECKIN:
                case UI.UI_MAIN_TYPE_HIDDENMAP:
                case UI.UI_ARENA_TYPE_SHOP:
                case UI.UI_ARENA_TYPE_RULE:
                case UI.UI_ARENA_TYPE_CHALLENGETIMES:
                case UI.UI_ARENA_TYPE_ENEMY_BATTLE_ROLE:
                case UI.UI_FOREST_TYPE_READY_BATTLE:
                case UI.UI_FOREST_TYPE_RESET:
                case UI.UI_BATTLE_TYPE_BATTLE_SUCCESS:
                case UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_1:
                case UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_3:
                case UI.UI_BATTLE_TYPE_BATTLE_FAIL:
                case UI.UI_PET_TYPE_TRAIN:
                case UI.UI_PET_TYPE_EVOLVE:
                case UI.UI_FOODLIST_TYPE_FOOD_1:
                case UI.UI_FOODLIST_TYPE_FOOD_2:
                case UI.UI_ROLELIST_TYPE_FREE_PET:
                case UI.UI_RECHARGE_TYPE_VIP:
                case UI.UI_RECRUIT_TYPE_PROP:
                    // Popups on the UI layer. Only UI-layer objects receive input while the Scene,
                    // UI and UI2 layers stay visible, so the scene underneath shows but can't be
                    // clicked. Each mask has one bit per layer index: a layer at index 8 gives 1
                    // << 8 = 256, and ORing combines layers.
                    CurrentUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("UI");
                    CurrentUICamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Scene") | 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("UI2");
                    break;

                // Same input rule as the group above, with the Animation layer also drawn.
                case UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_2:
                    CurrentUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("UI");
                    CurrentUICamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Scene") | 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("UI2") | 1 << LayerMask.NameToLayer("Animation");
                    break;

                // Second-level popups. Input goes only to UI2, so a popup on the UI layer beneath
                // stays visible but inert.
                case UI.UI_MAIN_TYPE_PROP:
                case UI.UI_MAIN_TYPE_EMAIL_NOTICE_DETAILS:
                case UI.UI_BATTLE_TYPE_CATCH_SUCCESS:
                case UI.UI_BATTLE_TYPE_PROP:
                case UI.UI_SHOP_TYPE_PROP:
                case UI.UI_RECRUIT_TYPE_REWARD:
                    CurrentUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("UI2");
                    CurrentUICamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Scene") | 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("UI2");
                    break;

                // Input goes to UI2 as above, but the TK2D and Animation layers are drawn as well.
                case UI.UI_PET_TYPE_EVOLVE_RESULT:
                    CurrentUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("UI2");
                    CurrentUICamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Scene") | 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("UI2") | 1 << LayerMask.NameToLayer("TK2D") | 1 << LayerMask.NameToLayer("Animation");
                    break;
                // A mask of 0 blocks input on every layer. The culling mask is left as it was, so
                // the view doesn't change while the guide gets ready.
                case UI.UI_ROOT_TYPE_GUIDE_READY:
                    CurrentUICamera.eventReceiverMask = 0;
                    break;
                // The guide popup has its own camera, which draws and receives only the Guide
                // layer. The main camera also takes input only from Guide, so only the guide's
                // objects react. The main camera's culling mask is untouched.
                case UI.UI_ROOT_TYPE_GUIDE:
                    GuideUICamera = GameObject.Find("UI Root/GuidePopup/GuideCamera").GetComponent<UICamera>();
                    GuideUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Guide");
                    GuideUICamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Guide");
                    CurrentUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Guide");
                    break;

                // UI_NULL and any value not listed fall here: the scene itself takes input and
                // every named layer is drawn. ChangeScene passes UI_NULL by default, so a scene
                // change returns to this state unless a popup is given.
                default:
                    CurrentUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Scene");
                    CurrentUICamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Scene") | 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("UI2") | 1 << LayerMask.NameToLayer("TK2D") | 1 << LayerMask.NameToLayer("Animation");
                    break;
            }
        }
    }

    private UI lastUI;
    public UI LastUI
    { get { return lastUI; } set { lastUI = value; } }

    private Status currentStatus;
    public Status CurrentStatus
    { get { return currentStatus; } set { currentStatus = value; } }

    private UICamera currentUICamera;
    /// <summary>
    /// The getter looks the camera up by path on every read and caches it in the field, so a value
    /// given to the setter is replaced at the next read. GameObject.Find returns null when the path
    /// is absent, which makes the GetComponent call throw.
    /// </summary>
    public UICamera CurrentUICamera
    { 
        get
        {
            currentUICamera = GameObject.Find("UI Root/Camera").GetComponent<UICamera>();
            return currentUICamera;
        }
        set { currentUICamera = value; } 
    }

    private UICamera guideUICamera;
    /// <summary>
    /// Uses the same lookup-on-read pattern for the guide popup's camera.
    /// </summary>
    public UICamera GuideUICamera
    {
        get
        {
            guideUICamera = GameObject.Find("UI Root/GuidePopup/GuideCamera").GetComponent<UICamera>();
            return guideUICamera;
        }
        set { guideUICamera = value; }
    }

    /// <summary>
    /// Registers the static instance before any Start runs, since Unity calls Awake on scene
    /// objects before their Start.
    /// </summary>
    void Awake() 
    {
        instance = this;    
    }

    void OnEnable() 
    {

    }
    
    /// <summary>
    /// Init relies on TweenManager.instance and the scene controllers' instances, which must
    /// already be set when Start runs.
    /// </summary>
    void Start() 
    {
        Init();
    }
    
    void Update() 
    {
        // Polls the tutorial every frame while both flags are true. UpdateGuide clears
        // IsContinueGuide when it opens a guide panel, which stops the polling until the flag is
        // set true again.
        if(GameInfoManager.getInstance().GetInfo().IsStartUpdateInfo && GameInfoManager.getInstance().GetInfo().IsContinueGuide)
        {
            UpdateGuide();
        }
    }
    
    /// <summary>
    /// 场景初始化
    /// </summary>
    public void Init()
    {
        // TweenManager is initialised first because InitScene calls its OnSceneOpen.
        TweenManager.instance.Init();

        // Picks the entry scene from the Unity level name; any level other than Login or Game
        // leaves the state untouched.
        switch (Application.loadedLevelName)
        {
            case "Login":
                // With no AVOSCloud user, or no user on AVOSCloudReq, the state is set directly
                // and InitScene runs without ChangeScene. No loading screen is shown and nothing
                // is released. Assigning CurrentUI here applies the default camera masks.
                if (AVUser.CurrentUser == null)
                {
                    LastScene = Scene.SCENE_NULL;
                    CurrentScene = Scene.SCENE_START;
                    CurrentUI = UI.UI_NULL;
                    CurrentStatus = Status.STATUS_START;
                    InitScene();
                }
                else
                {
                    if (AVOSCloudReq.instance.currentUser == null)
                    {
                        LastScene = Scene.SCENE_NULL;
                        CurrentScene = Scene.SCENE_START;
                        CurrentUI = UI.UI_NULL;
                        CurrentStatus = Status.STATUS_START;
                        InitScene();
                    }
                    else
                    {
                        // Both users are present, so the login scene is entered through the full
                        // change sequence.
                        ChangeScene(Scene.SCENE_LOGIN);
                    }
                }
                break;
            case "Game":
                // In a fresh component both scene fields start at SCENE_NULL. ChangeScene
                // therefore leaves LastScene at SCENE_NULL, ReleaseScene releases nothing, and
                // SCENE_NULL is what gets passed to OnSceneClose.
                ChangeScene(Scene.SCENE_MAIN);
                break;
        }
    }
    
    /// <summary>
    /// 释放场景
    /// </summary>
    public void release()
    {
        // Public alias that releases whatever scene LastScene names.
        ReleaseScene();
    }
    
    /// <summary>
    /// 初始化加载页面
    /// </summary>
    public void InitLoadingScene()
    {
        // Only these seven scenes get a loading screen; other scenes switch without one.
        switch (CurrentScene) 
        {
            case Scene.SCENE_SHOP:
            case Scene.SCENE_ARENA:
            case Scene.SCENE_FOODLIST:
            case Scene.SCENE_MAIN:
            case Scene.SCENE_BATTLE:
            case Scene.SCENE_ROLELIST:
            case Scene.SCENE_SERVERLIST:
                TweenManager.instance.InitLoadingScene();
                break;
        }
    }
    
    /// <summary>
    /// 场景初始化
    /// </summary>
    public void InitScene()
    {
        // Notifies TweenManager, resets input to the Scene layer (overriding whatever the
        // CurrentUI setter chose), then starts the controller's Init coroutine. Scenes with empty
        // cases, SCENE_START among them, get only the TweenManager notification. Each controller's
        // static instance must exist in the loaded level when its case runs.
        TweenManager.instance.OnSceneOpen(CurrentScene);
        CurrentUICamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Scene");
        switch (CurrentScene) 
        {
            case Scene.SCENE_START:
                break;
            case Scene.SCENE_LOGIN:
                StartCoroutine(LoginScene.instance.Init());
                break;
            case Scene.SCENE_REGISTER:
                break;
            case Scene.SCENE_SERVERLIST:
                StartCoroutine(ServerListScene.instance.Init());
                break;
            case Scene.SCENE_SERVER:
                StartCoroutine(ServerScene.instance.Init());
                break;
            case Scene.SCENE_CREATEROLE:
                break;
            case Scene.SCENE_FORGETPASSWORD:
                break;
            case Scene.SCENE_FINDBYTEL:
                break;
            case Scene.SCENE_FINDBYEMAIL:
                break;
            case Scene.SCENE_MAIN:
                StartCoroutine(MainScene.instance.Init());
                break;
            case Scene.SCENE_BATTLE:
                StartCoroutine(BattleScene.instance.Init());
                break;
            case Scene.SCENE_ROLELIST:
                StartCoroutine(RoleListScene.instance.Init());
                break;
            case Scene.SCENE_HEROLIST:
                break;
            case Scene.SCENE_PETLIST:
                break;
            case Scene.SCENE_HERO:
                StartCoroutine(HeroScene.instance.Init());
                break;
            case Scene.SCENE_PET:
                StartCoroutine(PetScene.instance.Init());
                break;
            case Scene.SCENE_SETTING:
                break;
            case Scene.SCENE_FOREST:
                StartCoroutine(ForestScene.instance.Init());
                break;
            case Scene.SCENE_SHOP:
                StartCoroutine(ShopScene.instance.Init());
                break;
            case Scene.SCENE_PROP:
                break;
            case Scene.SCENE_VIP:
                StartCoroutine(VIPScene.instance.Init());
                break;
            case Scene.SCENE_ARENA:
                StartCoroutine(ArenaScene.instance.Init());
                break;
            case Scene.SCENE_FOODLIST:
                StartCoroutine(FoodListScene.instance.Init());
                break;
            case Scene.SCENE_RECRUIT:
                StartCoroutine(RecruitScene.instance.Init());
                break;
        }
    }
    
    /// <summary>
    /// 释放场景
    /// </summary>
    public void ReleaseScene()
    {
        // Releases the controller of the scene being left. SCENE_NULL and scenes with empty cases
        // release nothing. SCENE_START has a release here even though InitScene starts nothing for
        // it.
        switch (LastScene)
        {
            case Scene.SCENE_START:
                StartScene.instance.Release();
                break;
            case Scene.SCENE_LOGIN:
                LoginScene.instance.Release();
                break;
            case Scene.SCENE_REGISTER:
                break;
            case Scene.SCENE_SERVERLIST:
                ServerListScene.instance.Release();
                break;
            case Scene.SCENE_SERVER:
                ServerScene.instance.Release();
                break;
            case Scene.SCENE_CREATEROLE:
                break;
            case Scene.SCENE_FORGETPASSWORD:
                break;
            case Scene.SCENE_FINDBYTEL:
                break;
            case Scene.SCENE_FINDBYEMAIL:
                break;
            case Scene.SCENE_MAIN:
                MainScene.instance.Release();
                break;
            case Scene.SCENE_BATTLE:
                BattleScene.instance.Release();
                break;
            case Scene.SCENE_ROLELIST:
                RoleListScene.instance.Release();
                break;
            case Scene.SCENE_HEROLIST:
                break;
            case Scene.SCENE_PETLIST:
                break;
            case Scene.SCENE_HERO:
                HeroScene.instance.Release();
                break;
            case Scene.SCENE_PET:
                PetScene.instance.Release();
                break;
            case Scene.SCENE_SETTING:
                break;
            case Scene.SCENE_FOREST:
                ForestScene.instance.Release();
                break;
            case Scene.SCENE_SHOP:
                ShopScene.instance.Release();
                break;
            case Scene.SCENE_PROP:
                break;
            case Scene.SCENE_VIP:
                VIPScene.instance.Release();
                break;
            case Scene.SCENE_ARENA:
                ArenaScene.instance.Release();
                break;
            case Scene.SCENE_FOODLIST:
                FoodListScene.instance.Release();
                break;
            case Scene.SCENE_RECRUIT:
                RecruitScene.instance.Release();
                break;
        }
        
        // When a scene is re-entered, so that LastScene equals CurrentScene, its controller is
        // still released and re-initialised, but TweenManager isn't told that it closed.
        if(LastScene != CurrentScene)
        {
            TweenManager.instance.OnSceneClose(LastScene);
        }
    }
    
    /// <summary>
    /// Stores the requested state and runs the change coroutine. Example: with LastScene=START and
    /// CurrentScene=LOGIN, ChangeScene(MAIN) gives LastScene=LOGIN and CurrentScene=MAIN. When the
    /// two already match, skipping the copy changes nothing, because LastScene already holds
    /// CurrentScene.
    /// </summary>
    public void ChangeScene(Scene currentScene, UI currentUI = UI.UI_NULL, Status currentStatus = Status.STATUS_NULL)
    {
        if(LastScene != CurrentScene)
        {
            LastScene = CurrentScene;
        }
        
        // The parameters share names with the backing fields and shadow them, so these lines copy
        // the arguments through the properties. Assigning CurrentUI runs its setter, so the camera
        // masks change before the coroutine starts.
        CurrentScene = currentScene;
        CurrentUI = currentUI;
        CurrentStatus = currentStatus;

        StartCoroutine(ChangeScene());
    }
    
    /// <summary>
    /// 更换场景
    /// </summary>
    public IEnumerator ChangeScene()
    {
        // Order matters: the new scene's loading screen appears first, then the old scene is
        // released, then the new one starts. All three steps run in the same frame, and the
        // coroutine yields once at the end.
        InitLoadingScene();
        ReleaseScene();
        InitScene();
        yield return null;
    }
    
    /// <summary>
    /// 接受消息
    /// </summary>
    private void ReceiveMessage(string str)
    {
        // Only logs the incoming string with a prefix.
        Debug.Log("接受消息: " + str);
    }
    
    public void UpdateGuide()
    {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo != null)
        {
            bool flag = false;
            int index = -1;
            GuideInfo guideInfo = null;
            // GuideID and StepID both 0 means no guide has started, so entry 0 is taken and its
            // IDs are written into userInfo. When both are positive, the step is looked up by ID.
            // Any other pair, such as GuideID 3 with StepID 0, leaves guideInfo null and nothing
            // happens.
            if(userInfo.GuideID == 0 && userInfo.StepID == 0)
            {
                index = 0;
                guideInfo = GuideInfoManager.getInstance().GetInfo(index);
                userInfo.GuideID = guideInfo.GuideID;
                userInfo.StepID = guideInfo.StepID;
            }
            else if(userInfo.GuideID > 0 && userInfo.StepID > 0)
            {
                guideInfo = GuideInfoManager.getInstance().GetInfoByStepID(userInfo.GuideID, userInfo.StepID, out index);
            }
            
            // The step fires only when the player is on the step's scene and popup and no
            // LoadedScene instance exists; otherwise Update simply tries again next frame.
            if(guideInfo != null && CurrentScene == guideInfo.Scene && CurrentUI == guideInfo.Popup && LoadedScene.instance == null)
            {
                string typeName = string.Empty;
                // Gets the controller object for that scene or popup, along with its class name
                // for reflection.
                object obj = GetTypeName(guideInfo.Scene, guideInfo.Popup,out typeName);

                // Type.GetType with a bare class name searches the currently executing assembly
                // and mscorlib. An unknown name yields null, and the step is skipped for this
                // frame.
                Type type = Type.GetType(typeName);
                
                // Including NonPublic lets reflection find private guide references on the
                // controllers.
                var flags = System.Reflection.BindingFlags.Instance
                    | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Public;
                
                System.Reflection.FieldInfo finf;
                GameObject go = null;
                
                if(type != null)
                {
                    // Button holds the literal text "null" when the step has no target; the panel
                    // then opens with go left null.
                    if(!guideInfo.Button.Equals("null"))
                    {
                        // The target is read from a field named "guide" plus Button, so Button
                        // "Start" reads the field guideStart. The step keeps waiting while that
                        // field is missing, isn't a GameObject, is null or is inactive.
                        finf = type.GetField("guide" + guideInfo.Button, flags);
                        if (finf != null)
                        {
                            go = finf.GetValue(obj) as GameObject;
                            if(go != null && go.activeSelf)
                            {
                                flag = true;
                            }
                        }
                    }
                    else
                    {
                        flag = true;
                    }
                    
                    if(flag)
                    {
                        // Opens the guide panel as a coroutine, passing the step's scene, type,
                        // delay, target, content and content Y offset. It then clears
                        // IsContinueGuide so that Update stops polling.
                        StartCoroutine(GameInfoManager.getInstance().PopupGuidePanel(guideInfo.Scene, guideInfo.Type, guideInfo.Delay, go, guideInfo.Content, guideInfo.ContentY, 20));
                        GameInfoManager.getInstance().GetInfo().IsContinueGuide = false;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Maps a scene or popup to its controller instance and class name. With UI_NULL it switches on
    /// CurrentScene rather than the scene argument; UpdateGuide only calls it when the two are
    /// equal. Unlisted cases return null, with the name left at "MainScene".
    /// </summary>
    public object GetTypeName(Scene scene, UI ui, out string strTypeName)
    {
        object obj = null;
        strTypeName = "MainScene";
        
        if(ui == UI.UI_NULL)
        {
            switch(CurrentScene)
            {
                case Scene.SCENE_MAIN:
                    obj = MainScene.instance;
                    strTypeName = "MainScene";
                    break;
                case Scene.SCENE_BATTLE:
                    obj = BattleScene.instance;
                    strTypeName = "BattleScene";
                    break;
                case Scene.SCENE_ROLELIST:
                    obj = RoleListScene.instance;
                    strTypeName = "RoleListScene";
                    break;
                case Scene.SCENE_PET:
                    obj = PetScene.instance;
                    strTypeName = "PetScene";
                    break;
                case Scene.SCENE_FOREST:
                    obj = ForestScene.instance;
                    strTypeName = "ForestScene";
                    break;
                case Scene.SCENE_ARENA:
                    obj = ArenaScene.instance;
                    strTypeName = "ArenaScene";
                    break;
                case Scene.SCENE_FOODLIST:
                    obj = FoodListScene.instance;
                    strTypeName = "FoodListScene";
                    break;
                case Scene.SCENE_RECRUIT:
                    obj = RecruitScene.instance;
                    strTypeName = "RecruitScene";
                    break;
                case Scene.SCENE_SHOP:
                    obj = ShopScene.instance;
                    strTypeName = "ShopScene";
                    break;
            }
        }
        else
        {
            // Any popup value other than UI_NULL selects by popup alone, whatever the scene is.
            switch(ui)
            {
                case UI.UI_FOODLIST_TYPE_FOOD_1:
                    obj = Food1Popup.instance;
                    strTypeName = "Food1Popup";
                    break;
                case UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_1:
                    obj = BattleSuccess1Popup.instance;
                    strTypeName = "BattleSuccess1Popup";
                    break;
                case UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_2:
                    obj = BattleSuccess2Popup.instance;
                    strTypeName = "BattleSuccess2Popup";
                    break;
                case UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_3:
                    obj = BattleSuccess3Popup.instance;
                    strTypeName = "BattleSuccess3Popup";
                    break;
                case UI.UI_BATTLE_TYPE_CATCH_SUCCESS:
                    obj = CatchSuccessPopup.instance;
                    strTypeName = "CatchSuccessPopup";
                    break;
                case UI.UI_FOREST_TYPE_READY_BATTLE:
                    obj = ReadyBattlePopup.instance;
                    strTypeName = "ReadyBattlePopup";
                    break;
                case UI.UI_PET_TYPE_TRAIN:
                    obj = TrainPopup.instance;
                    strTypeName = "TrainPopup";
                    break;
                case UI.UI_RECRUIT_TYPE_PROP:
                    obj = RecruitPopup.instance;
                    strTypeName = "RecruitPopup";
                    break;
                case UI.UI_RECRUIT_TYPE_REWARD:
                    obj = RecruitRewardPopup.instance;
                    strTypeName = "RecruitRewardPopup";
                    break;        
                case UI.UI_MAIN_TYPE_SETTING:
                    obj = SettingPopup.instance;
                    strTypeName = "SettingPopup";
                    break;
                case UI.UI_MAIN_TYPE_VIP:
                    obj = VIPPopup.instance;
                    strTypeName = "VIPPopup";
                    break;
                case UI.UI_MAIN_TYPE_HIDDENMAP:
                    obj = HiddenMapPopup.instance;
                    strTypeName = "HiddenMapPopup";
                    break;
            }
        }
        
        return obj;
    }
}
