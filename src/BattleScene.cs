/*
 * Runs one automatic battle. The caller sets CurrentMode first, and MainScene's SelectMapIndex or
 * ForestScene's SearchBossNumber where the mode needs them. Init caches the labels, InitRole loads
 * each side's HP, attack and defence, and the Fight coroutine trades blows until one side's HP
 * reaches 0. Win then applies that mode's result, saves it through AVOSCloudReq and opens the
 * matching popup; the fail and arena popups' close button returns to LastScene. Release destroys
 * the popup and frees unused assets.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Battle screen: a fight against the map's monster or boss, an arena opponent or what the forest
/// found, chosen by CurrentMode before the scene opens.
/// </summary>
public class BattleScene : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened battle scene.
    /// </summary>
    public static BattleScene instance;

    public enum Mode {
        MONSTER,
        BOSS,
        ARENA,
        FOREST
    }

    /// <summary>
    /// Nothing in this class resets the mode, so every entry into battle must set it again.
    /// </summary>
    private Mode currentMode;
    public Mode CurrentMode {
        get { return currentMode; }
        set { currentMode = value; }
    }

    private UILabel myHPLabel;          //我方战力
    private UILabel enemyNameLabel;     //敌方名字
    private UILabel enemyHPLabel;       //敌方战力
    /// <summary>
    /// The player's HP starts as the team's total AllHP, and attack and defence are sums over the
    /// battling roles.
    /// </summary>
    private float fMyHP, fMyAtc, fMyDef;
    private float fEnemyHP, fEnemyAtc, fEnemyDef;
    /// <summary>
    /// Only monster, boss and forest fights set this; an arena fight leaves the value from an
    /// earlier battle.
    /// </summary>
    private int nNumber;                //敌方宠物编号，打赢怪物后捕捉它
    private GameObject popupGo;         //结果弹出框

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// The labels are looked up once and reused each time the scene opens again.
    /// </summary>
    public IEnumerator Init() {
        if (myHPLabel == null) {
            myHPLabel = transform.FindChild("MainPanel/UIContainer/MyHPLabel").GetComponent<UILabel>();
        }

        if (enemyNameLabel == null) {
            enemyNameLabel = transform.FindChild("MainPanel/UIContainer/EnemyNameLabel").GetComponent<UILabel>();
        }

        if (enemyHPLabel == null) {
            enemyHPLabel = transform.FindChild("MainPanel/UIContainer/EnemyHPLabel").GetComponent<UILabel>();
        }

        InitRole();
        UpdateHP();

        // A zero-second wait still yields, so the loading screen is released and the fight starts
        // on a later frame.
        yield return new WaitForSeconds(0f);
        TweenManager.instance.ReleaseLoadingScene();

        StartCoroutine(Fight());
    }

    // 双方的战力(HP)和出战角色的攻防
    private void InitRole() {
        fMyHP = UserInfoManager.getInstance().GetInfo().AllHP;
        GetBattleRoleInfo(MyHeroInfoManager.getInstance(), MyPetInfoManager.getInstance(), out fMyAtc, out fMyDef);

        // Monster, boss and forest fights fill monsterInfo and share the copy below; the arena
        // case fills the enemy fields itself and leaves it null.
        MonsterInfo monsterInfo = null;
        switch (CurrentMode) {
            case Mode.MONSTER:
                // The current monster's Number is kept on the player's map row, while the boss ID
                // comes from the static map table.
                monsterInfo = MonsterInfoManager.getInstance().GetInfoByNumber(MyMapInfoManager.getInstance().GetInfo(MainScene.instance.SelectMapIndex).MonsterID);
                break;
            case Mode.BOSS:
                monsterInfo = BossInfoManager.getInstance().GetInfoByID(MapInfoManager.getInstance().GetInfo(MainScene.instance.SelectMapIndex).BossID);
                break;
            case Mode.FOREST:
                // 探索到的怪物1-4是Boss表的1-4行
                monsterInfo = BossInfoManager.getInstance().GetInfoByID(ForestScene.instance.SearchBossNumber);
                break;
            case Mode.ARENA:
                // This needs the opponent's row already loaded into EnemyUserInfoManager.
                UserInfo enemyUserInfo = EnemyUserInfoManager.getInstance().GetInfo();
                enemyNameLabel.text = enemyUserInfo.UserName;
                fEnemyHP = enemyUserInfo.AllHP;
                GetBattleRoleInfo(EnemyHeroInfoManager.getInstance(), EnemyPetInfoManager.getInstance(), out fEnemyAtc, out fEnemyDef);
                break;
        }

        if (monsterInfo != null) {
            nNumber = monsterInfo.Number;
            enemyNameLabel.text = monsterInfo.Name;
            fEnemyHP = monsterInfo.HP;
            fEnemyAtc = monsterInfo.Atc;
            fEnemyDef = monsterInfo.Def;
        }
    }

    // 出战的英雄和宠物的攻击、防御之和
    private void GetBattleRoleInfo(MyHeroInfoManager heroInfoManager, MyPetInfoManager petInfoManager, out float fAtc, out float fDef) {
        fAtc = 0;
        fDef = 0;
        // Example: a battling hero with Atc 50 and Def 20 plus a battling pet with Atc 30 and Def
        // 10 give Atc 80 and Def 30. Roles that are not battling add nothing.
        for (int i = 0; i < heroInfoManager.GetInfoCount(); i++) {
            MyHeroInfo heroInfo = heroInfoManager.GetInfo(i);
            if (heroInfo.IsBattle) {
                fAtc += heroInfo.Atc;
                fDef += heroInfo.Def;
            }
        }
        for (int i = 0; i < petInfoManager.GetInfoCount(); i++) {
            MyPetInfo petInfo = petInfoManager.GetInfo(i);
            if (petInfo.IsBattle) {
                fAtc += petInfo.Atc;
                fDef += petInfo.Def;
            }
        }
    }

    private void UpdateHP() {
        // The value is clamped at 0 because the last hit usually overshoots, and the "0" format
        // rounds it to a whole number.
        myHPLabel.text = Mathf.Max(0f, fMyHP).ToString("0");
        enemyHPLabel.text = Mathf.Max(0f, fEnemyHP).ToString("0");
    }

    // 每0.05秒一回合，我方先攻；伤害是攻击减对方防御，至少1点；先把对方战力打完的一方胜
    private IEnumerator Fight() {
        while (fMyHP > 0 && fEnemyHP > 0) {
            yield return new WaitForSeconds(0.05f);
            // The damage is at least 1. For example, Atc 80 against Def 100 deals 1 per round, and
            // Atc 150 against Def 100 deals 50.
            fEnemyHP -= Mathf.Max(1f, fMyAtc - fEnemyDef);
            // The enemy strikes back only while its HP is still above 0, so a round in which both
            // sides would fall counts as the player's win.
            if (fEnemyHP > 0) {
                fMyHP -= Mathf.Max(1f, fEnemyAtc - fMyDef);
            }
            UpdateHP();
        }

        // 新手引导里战斗时的那一步（全屏等待）到战斗结束才继续，在结果框打开之前
        if (GuideScene.Instance != null) {
            GuideScene.Instance.UpdateGuide();
        }

        // If the player's HP starts at 0 or below, the loop never runs and the fight is lost at
        // once.
        if (fEnemyHP <= 0) {
            Win();
        } else {
            popupGo = GameInfoManager.getInstance().PopupPanel("UI Root/BattlePanel", "BattleFailPopupPanel");
            UIEventListener.Get(popupGo.transform.FindChild("CloseBtSprite").gameObject).onClick = OnBackClick;
            SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_BATTLE_FAIL;
        }
    }

    private void Win() {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        int nMapIndex = MainScene.instance.SelectMapIndex;
        switch (CurrentMode) {
            case Mode.MONSTER:
                {
                    // 少一只怪物，下一只从地图的怪物里抽；满时停着的计时器重新开始
                    MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(nMapIndex);
                    // Example: with MonsterMax 3 and MonsterCount 3, the timer goes back to 0 and
                    // the count drops to 2.
                    if (myMapInfo.MonsterCount >= userInfo.MonsterMax) {
                        myMapInfo.MonsterTimer = 0;
                    }
                    myMapInfo.MonsterCount--;
                    myMapInfo.MonsterID = MapInfoManager.getInstance().GetMonsterNumber(nMapIndex);
                    AVOSCloudReq.instance.UpdateMapInfo(myMapInfo);

                    popupGo = GameInfoManager.getInstance().PopupPanel("UI Root/BattlePanel", "BattleSuccess2PopupPanel");
                    SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_2;
                    // The popup gets the defeated monster's Number, which was saved before the map
                    // row moved on to its next monster.
                    BattleSuccess2Popup.instance.Init(nNumber);
                }
                break;
            case Mode.BOSS:
                {
                    MyMapInfo myMapInfo = MyMapInfoManager.getInstance().GetInfo(nMapIndex);
                    myMapInfo.BossTimer = 0;
                    AVOSCloudReq.instance.UpdateMapInfo(myMapInfo);

                    // 通关本图，开启下一张地图
                    userInfo.MapID++;
                    AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
                    MapInfo mapInfo = MapInfoManager.getInstance().GetInfo(userInfo.MapID);
                    // A null map row, where the table has no entry for the new MapID, skips adding
                    // a map for the player.
                    if (mapInfo != null) {
                        AVOSCloudReq.instance.AddMapInfo(mapInfo.ID, mapInfo.Name, "无", 0, 0, MapInfoManager.getInstance().GetMonsterNumber(userInfo.MapID), 1, 3, 0, false);
                    }

                    popupGo = GameInfoManager.getInstance().PopupPanel("UI Root/BattlePanel", "BattleSuccess3PopupPanel");
                    SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_3;
                }
                break;
            case Mode.ARENA:
                AVOSCloudReq.instance.ReplaceUserRank(userInfo, EnemyUserInfoManager.getInstance().GetInfo());
                // 本地的名次也换过来（UpdateUserInfo整行写回名次，竞技场按它取对手）
                int nRank = userInfo.Rank;
                userInfo.Rank = EnemyUserInfoManager.getInstance().GetInfo().Rank;
                EnemyUserInfoManager.getInstance().GetInfo().Rank = nRank;
                // 到过的最好名次（0是还没记过），同Boss通关一样马上存
                userInfo.RankMin = userInfo.RankMin == 0 ? userInfo.Rank : Math.Min(userInfo.RankMin, userInfo.Rank);
                AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
                popupGo = GameInfoManager.getInstance().PopupPanel("UI Root/BattlePanel", "BattleSuccessPopupPanel");
                UIEventListener.Get(popupGo.transform.FindChild("CloseBtSprite").gameObject).onClick = OnBackClick;
                SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_BATTLE_SUCCESS;
                break;
            case Mode.FOREST:
                popupGo = GameInfoManager.getInstance().PopupPanel("UI Root/BattlePanel", "BattleSuccess1PopupPanel");
                SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_1;
                BattleSuccess1Popup.instance.Init();
                break;
        }
    }

    // 结果弹出框的关闭/继续：回到进入战斗前的界面
    public void OnBackClick(GameObject go) {
        SceneManager.instance.ChangeScene(SceneManager.instance.LastScene);
    }

    public void Release() {
        Destroy(popupGo);
        // The catch popup is found by its path because this class keeps no reference to it.
        Destroy(GameObject.Find("UI Root/BattlePanel/CatchSuccessPopupPanel"));
        // Unused assets are unloaded before the collection, so the memory they held can be
        // reclaimed in the same pass.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
