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
        ["Prefabs/VIPPopupPanel3"] = new[] { ": VIPPopup TweenAlpha" },
        ["Prefabs/FirstRechargePopupPanel3"] = new[] { ": FirstRechargePopup TweenAlpha" },
    };
}
