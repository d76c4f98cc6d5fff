// The start's level and prefab tables: what the game's scenes and prefabs would hold, as
// "path: Script Script" lines. Only the objects and scripts that act are named; the engine
// stand-in fills the rest blank.
using System.Collections.Generic;

static class Tables
{
    public static readonly Dictionary<string, string[]> Levels = new Dictionary<string, string[]>
    {
        ["Login"] = new[]
        {
            "BaseManager: BaseManager",
            "SceneManager: SceneManager",
            "UI Root/Camera: Camera UICamera",
            "UI Root/StartPanel: StartScene TweenAlpha",
            "UI Root/LoginPanel: LoginScene TweenAlpha",
            "UI Root/ServerListPanel: ServerListScene TweenAlpha",
            "UI Root/ServerPanel: ServerScene TweenAlpha",
            "UI Root/CreateRolePanel: CreateRoleScene TweenAlpha",
            "UI Root/TipPanel/TipLabelPivot:",
        },
        ["Loading"] = new[]
        {
            "LoadingScene: LoadingScene",
        },
        ["Game"] = new[]
        {
            "BaseManager: BaseManager",
            "SceneManager: SceneManager",
            "UI Root/Camera: Camera UICamera",
            "UI Root/MainPanel: MainScene TweenAlpha AudioSource",
            "UI Root/MainPanel/FgPanel2/UIContainer/BattleContainer/CheckInBtSprite: PopupCheckInButton",
            "UI Root/BattlePanel: BattleScene TweenAlpha",
            "UI Root/RoleListPanel: RoleListScene TweenAlpha",
            "UI Root/HeroPanel: HeroScene TweenAlpha",
            "UI Root/PetPanel: PetScene TweenAlpha AudioSource",
            "UI Root/ForestPanel: ForestScene TweenAlpha AudioSource",
            "UI Root/ShopPanel: ShopScene TweenAlpha",
            "UI Root/VIPPanel: VIPScene TweenAlpha",
            "UI Root/ArenaPanel: ArenaScene TweenAlpha",
            "UI Root/FoodListPanel: FoodListScene TweenAlpha",
            "UI Root/RecruitPanel: RecruitScene TweenAlpha",
            "UI Root/RecruitPanel/RecruitPopupPanel: RecruitPopup TweenAlpha",
            "UI Root/RecruitPanel/RecruitRewardPopupPanel: RecruitRewardPopup TweenAlpha",
            "UI Root/TipPanel/TipLabelPivot:",
            "AnimScene: AnimScene",
        },
    };

    public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
    {
        ["Prefabs/GameManager"] = new[] { ": GameManager" },
        ["Prefabs/AVOSCloud"] = new[] { ": AVOSCloudReq AVOSCloudInitializeBehaviour" },
        ["Prefabs/PoolManager"] = new[] { ": GamePoolManager", "Pokemon: SpawnPool" },
        ["Prefabs/CsvManager"] = new[] { ": CsvManager" },
        ["Prefabs/TweenManager"] = new[] { ": TweenManager" },
        ["Prefabs/LoadedPanel"] = new[] { ": LoadedScene" },
        ["Prefabs/GuidePopup"] = new[] { ": GuideScene", "GuideCamera: Camera UICamera" },
        ["Prefabs/FreePetPopupPanel3"] = new[] { ": FreePetPopup TweenAlpha" },
        ["Prefabs/TrainPopupPanel3"] = new[] { ": TrainPopup TweenAlpha" },
        ["Prefabs/EvolvePopupPanel3"] = new[] { ": EvolvePopup TweenAlpha" },
        ["Prefabs/PetEvolveResultPopupPanel3"] = new[] { ": PetEvolveResultPopup TweenAlpha" },
        ["Prefabs/OfflinePopupPanel3"] = new[] { ": OfflinePopup TweenAlpha" },
        ["Prefabs/HiddenMapPopupPanel3"] = new[] { ": HiddenMapPopup TweenAlpha" },
        ["Prefabs/SettingPopupPanel3"] = new[] { ": SettingPopup TweenAlpha" },
        ["Prefabs/CheckInPopupPanel3"] = new[] { ": CheckInPopup TweenAlpha" },
        ["Prefabs/ActivityPopupPanel3"] = new[] { ": ActivityPopup TweenAlpha" },
        ["Prefabs/DailyAchievementPopupPanel3"] = new[] { ": DailyAchievementPopup TweenAlpha" },
        ["Prefabs/EmailNoticePopupPanel3"] = new[] { ": EmailNoticePopup TweenAlpha" },
        ["Prefabs/EmailNoticeDetailsPopupPanel3"] = new[] { ": EmailNoticeDetailsPopup TweenAlpha" },
        ["Prefabs/ReadyBattlePopupPanel3"] = new[] { ": ReadyBattlePopup TweenAlpha" },
        ["Prefabs/BattleSuccess1PopupPanel3"] = new[] { ": BattleSuccess1Popup TweenAlpha" },
        ["Prefabs/BattleSuccess2PopupPanel3"] = new[] { ": BattleSuccess2Popup TweenAlpha" },
        ["Prefabs/BattleSuccess3PopupPanel3"] = new[] { ": BattleSuccess3Popup TweenAlpha" },
        ["Prefabs/CatchSuccessPopupPanel3"] = new[] { ": CatchSuccessPopup TweenAlpha" },
        ["Prefabs/PropPopup2Panel3"] = new[] { ": Prop2Popup TweenAlpha" },
        ["Prefabs/ShopPopupPanel"] = new[] { ": ShopPopup TweenAlpha" },
        ["Prefabs/PropPopupPanel3"] = new[] { ": PropPopup TweenAlpha" },
        ["Prefabs/Food1PopupPanel3"] = new[] { ": Food1Popup TweenAlpha" },
        ["Prefabs/Food2PopupPanel3"] = new[] { ": Food2Popup TweenAlpha" },
        ["Prefabs/VIPPopupPanel3"] = new[] { ": VIPPopup TweenAlpha" },
        ["Prefabs/FirstRechargePopupPanel3"] = new[] { ": FirstRechargePopup TweenAlpha" },
        ["Prefabs/EnemyBattleRoleTip3"] = new[] { ": EnemyBattleRoleTip TweenAlpha" },
        ["Prefabs/ChallengeTimesPopupPanel3"] = new[] { ": ChallengeTimesPopup TweenAlpha" },
    };
}
