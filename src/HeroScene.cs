/*
 * Shows the player's currency, VIP state and team totals, plus the stats of one hero picked by
 * Index, on the hero screen. Init runs as a coroutine. It looks up every widget under
 * MainPanel/UIContainer, wires the back button, fills the screen once and then has TweenManager
 * release the loading scene. After that, Update refreshes both panels every fifth frame while
 * SceneManager reports the hero scene as current. Release nulls the widget references, and every
 * update step checks each widget for null, so refreshes after Release change nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class HeroScene : MonoBehaviour {
    /// <summary>
    /// Set in Awake so other code can reach the active screen; the last HeroScene to wake replaces
    /// any earlier one.
    /// </summary>
    public static HeroScene instance;

    private int nIndex;
    /// <summary>
    /// Key passed to MyHeroInfoManager.GetInfo to choose the hero shown. Set it before Init so the
    /// first fill uses the right hero; a later change appears only at the next five-frame refresh.
    /// </summary>
    public int Index {
        set {
            nIndex = value;
        }
        get {
            return nIndex;
        }
    }

    private UILabel coinLabel;
    private UILabel diamondLabel;
    private UISprite vipSprite;
    private UISprite heroSprite;
    private UILabel nameLabel;
    private UILabel lvLabel;
    private UILabel sexLabel;
    private UILabel hpLabel;
    private UISlider expSlider;
    private UILabel attackLabel;
    private UILabel defenseLabel;
    private UILabel evadeLabel;
    private UILabel speedLabel;
    private UILabel introLabel;
    private UILabel allHPLabel;
    private UILabel battleRoleCountLabel;
    private UILabel expLabel;

    void Awake() {
        instance = this;
    }

    void Update() {
        // Runs only on frames whose count is a multiple of 5, such as 5, 10 and 15, so the lookups
        // and label writes happen at one fifth of the frame rate.
        if ((Time.frameCount % 5) == 0) {
            if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_HERO) {
                UpdateUserInfo();
                UpdateMyHeroInfo();
            }
        }
    }

    #region Init
    /// <summary>
    /// The paths must match the prefab hierarchy. If a child is missing, FindChild returns null and
    /// the GetComponent call throws, which ends the coroutine before the loading scene is released.
    /// </summary>
    public IEnumerator Init() {
        coinLabel = transform.FindChild("MainPanel/UIContainer/CoinLabel").GetComponent<UILabel>();
        diamondLabel = transform.FindChild("MainPanel/UIContainer/DiamondLabel").GetComponent<UILabel>();
        vipSprite = transform.FindChild("MainPanel/UIContainer/TopContainer/VipSprite").GetComponent<UISprite>();
        heroSprite = transform.FindChild("MainPanel/UIContainer/HeroSprite").GetComponent<UISprite>();
        nameLabel = transform.FindChild("MainPanel/UIContainer/NameLabel").GetComponent<UILabel>();
        lvLabel = transform.FindChild("MainPanel/UIContainer/LvLabel").GetComponent<UILabel>();
        sexLabel = transform.FindChild("MainPanel/UIContainer/SexLabel").GetComponent<UILabel>();
        hpLabel = transform.FindChild("MainPanel/UIContainer/HPLabel").GetComponent<UILabel>();
        expSlider = transform.FindChild("MainPanel/UIContainer/ExpContainer").GetComponent<UISlider>();
        attackLabel = transform.FindChild("MainPanel/UIContainer/AttackLabel").GetComponent<UILabel>();
        defenseLabel = transform.FindChild("MainPanel/UIContainer/DefenseLabel").GetComponent<UILabel>();
        evadeLabel = transform.FindChild("MainPanel/UIContainer/EvadeLabel").GetComponent<UILabel>();
        speedLabel = transform.FindChild("MainPanel/UIContainer/SpeedLabel").GetComponent<UILabel>();
        introLabel = transform.FindChild("MainPanel/UIContainer/IntroLabel").GetComponent<UILabel>();
        allHPLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel>();
        battleRoleCountLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/BattleRoleCountLabel").GetComponent<UILabel>();
        expLabel = transform.FindChild("MainPanel/UIContainer/ExpLabel").GetComponent<UILabel>();
        UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject).onClick = OnBackClick;

        // Fills the screen now instead of waiting up to five frames for Update.
        UpdateUserInfo();
        UpdateMyHeroInfo();

        // A zero-second wait still suspends the coroutine, so the loading scene is released on a
        // later frame, after the filled widgets have been shown.
        yield return new WaitForSeconds(0f);

        TweenManager.instance.ReleaseLoadingScene();
    }

    private void OnBackClick(GameObject go) {
        SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_ROLELIST);
    }

    public void Release() {
        coinLabel = null;
        diamondLabel = null;
        vipSprite = null;
        heroSprite = null;
        nameLabel = null;
        lvLabel = null;
        sexLabel = null;
        hpLabel = null;
        expSlider = null;
        attackLabel = null;
        defenseLabel = null;
        evadeLabel = null;
        speedLabel = null;
        introLabel = null;
        allHPLabel = null;
        battleRoleCountLabel = null;
        expLabel = null;
        GC.Collect();
    }

    private void UpdateUserInfo() {
        UserInfo _userInfo = UserInfoManager.getInstance().GetInfo();
        if (_userInfo != null) {
            // The VIP button is enabled only when VipID is nonzero and days remain; for example,
            // VipID 3 with VipLeftDay 0 disables it.
            if ((_userInfo.VipID != 0) && (_userInfo.VipLeftDay > 0)) {
                if (vipSprite != null) {
                    vipSprite.GetComponent<UIButton>().isEnabled = true;
                }
            }
            else {
                if (vipSprite != null) {
                    vipSprite.GetComponent<UIButton>().isEnabled = false;
                }
            }
            // Coin, diamond and total HP go through ChangeNumber, while the role count is shown
            // raw as current / max, for example 3 / 5.
            if (coinLabel != null) {
                coinLabel.text = GameInfoManager.getInstance().ChangeNumber(_userInfo.Coin);
            }
            if (diamondLabel != null) {
                diamondLabel.text = GameInfoManager.getInstance().ChangeNumber(_userInfo.Diamond);
            }
            if (allHPLabel != null) {
                allHPLabel.text = GameInfoManager.getInstance().ChangeNumber(_userInfo.AllHP);
            }
            if (battleRoleCountLabel != null) {
                battleRoleCountLabel.text = _userInfo.BattleRoleCount + " / " + _userInfo.BattleRoleCountMax;
            }
        }
    }

    private void UpdateMyHeroInfo() {
        // A null result leaves the hero panel unchanged.
        MyHeroInfo _info = MyHeroInfoManager.getInstance().GetInfo(Index);
        if (_info != null) {
            // The experience needed at this level serves as both the slider's denominator and the
            // right half of the exp label.
            double _fExp = ExpInfoManager.getInstance().GetNeedExp(_info.Level, _info.Lv);
            if (nameLabel != null) {
                nameLabel.text = _info.Name;
            }
            if (lvLabel != null) {
                lvLabel.text = "" + _info.Lv;
            }
            if (sexLabel != null) {
                // Only the two listed sex values set the label and portrait; any other value
                // leaves both unchanged.
                if (_info.Sex.Equals("男")) {
                    sexLabel.text = "性别 ♂";
                    if (heroSprite != null) {
                        heroSprite.spriteName = "img_hero_boy_2";
                    }
                }
                if (_info.Sex.Equals("女")) {
                    sexLabel.text = "性别 ♀";
                    if (heroSprite != null) {
                        heroSprite.spriteName = "img_hero_girl_2";
                    }
                }
            }
            if (hpLabel != null) {
                hpLabel.text = "" + Mathf.Round(_info.HP);
            }
            if (expSlider != null) {
                // Below level 100 the slider shows Exp divided by the needed exp, so 250 of 1000
                // gives 0.25; from level 100 up it is held full.
                expSlider.value = (_info.Lv < 100) ? (float)(_info.Exp / _fExp) : 1f;
            }
            if (expLabel != null) {
                // The "0" format rounds to whole numbers, so 250.6 and 1000 show as 251/1000.
                expLabel.text = _info.Exp.ToString("0") + "/" + _fExp.ToString("0");
            }
            if (attackLabel != null) {
                attackLabel.text = _info.Atc.ToString("0");
            }
            if (defenseLabel != null) {
                defenseLabel.text = _info.Def.ToString("0");
            }
            if (evadeLabel != null) {
                evadeLabel.text = _info.Evd.ToString("0");
            }
            if (speedLabel != null) {
                speedLabel.text = _info.Spe.ToString("0");
            }
            if (introLabel != null) {
                // A null intro or a lone dash counts as no intro, and a fixed text chosen by sex
                // is shown instead; for any other sex value the label keeps its old text.
                if ((_info.Intro == null) || (_info.Intro.Equals("-"))) {
                    if (_info.Sex.Equals("男")) {
                        introLabel.text = "小智因为击败了火箭队和取得石英联盟大会的冠军而为众人所知";
                    }
                    if (_info.Sex.Equals("女")) {
                        introLabel.text = "小霞是华蓝道馆的道馆训练家，专长为水系神奇宝贝";
                    }
                }
                else {
                    introLabel.text = _info.Intro;
                }
            }
        }
    }
    #endregion
}
