/*
 * Loads the game's configuration tables by constructing each table manager in a fixed order when
 * Unity wakes this component. Each instance is kept only in a local variable and never used again,
 * so any effect comes from the constructors themselves.
 */
using UnityEngine;
using DG.Tweening;

public class CsvManager : MonoBehaviour {

    private void Awake() {


        // Both branches print the current flag value, and each message is a reminder about how the
        // flag should be set.
        if (GameManager.IsDebug) {
            Debug.Log("GameManager.IsDebug：" + GameManager.IsDebug + "（发布时需要设置 GameManager.IsDebug = False）");
        }
        else {
            Debug.Log("GameManager.IsDebug：" + GameManager.IsDebug + "（测试时可设置 GameManager.IsDebug = True（功能：1.打印信息；2.只需 username 验证即可查询用户账号BUG））");
        }

        // 1、必须放在所有其他Csv管理类的前面
        HeroNameInfoManager heroNameInfoManager = new HeroNameInfoManager();

        // 2、战宠的配置表必须在npc的前面
        PetConfigManager petConfigManager = new PetConfigManager();

        // 3、npc必须在英雄的前面
        PetInfoManager petInfoManager = new PetInfoManager();
        HeroInfoManager heroInfoManager = new HeroInfoManager();

        // 4、技能必须在经验管理类的前面
        SkillInfoManager skillInfoManager = new SkillInfoManager();
        ExpInfoManager expInfoManager = new ExpInfoManager();

        // 5、商城道具管理类 ShopPropInfoManager 必须在其他管理类的后面（地图掉落道具->玩家背包道具）
        ShopPropInfoManager shopPropInfoManager = new ShopPropInfoManager();

        // These managers are built after the shop manager and have no stated ordering needs among
        // themselves.
        MapInfoManager mapInfoManager = new MapInfoManager();
        TrainInfoManager trainInfoManager = new TrainInfoManager();
        BossInfoManager bossInfoManager = new BossInfoManager();
        MonsterInfoManager monsterInfoManager = new MonsterInfoManager();
        ActivityInfoManager activityInfoManager = new ActivityInfoManager();
        RechargeInfoManager rechargeInfoManager = new RechargeInfoManager();
        TaskInfoManager taskInfoManager = new TaskInfoManager();
        AchievementInfoManager achievementInfoManager = new AchievementInfoManager();
        GuideInfoManager guideInfoManager = new GuideInfoManager();
        LvInfoManager lvInfoManager = new LvInfoManager();

        // This runs only after every constructor above has returned without throwing.
        if (GameManager.IsDebug) {
            Debug.Log("Csv Init Finished!");
        }
    }
}
