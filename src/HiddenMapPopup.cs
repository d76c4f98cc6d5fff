/*
 * Runs the popup that offers entry into a timed hidden map whose kind comes from the user's
 * HiddenMapType. Init must run first: it hooks both guide objects to the same enter handler and
 * fills the picture, name, reward and time text for type 1 or 2. Each frame, Update shows the time
 * left from HiddenMapLeftTime, formatted by ParseTime. Once that time is no longer positive,
 * Update closes and destroys the popup panel. Entering sets the hidden-map flags, refreshes
 * MainScene, sends the user info through AVOSCloudReq and closes the panel the same way.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class HiddenMapPopup : MonoBehaviour {
    public static HiddenMapPopup instance;

    public UISprite mapSprite;
    public UISprite mapNameSprite;
    public UILabel rewardLabel;
    public UILabel mapTimeLabel;
    public UILabel tipLabel;
    public GameObject guide1073;
    public GameObject guide1074;

    void Awake() {
        instance = this;
    }
	// Use this for initialization
	void Start () {
        
	}

	// Update is called once per frame
	void Update () {
        UserInfo _userInfo = UserInfoManager.getInstance().GetInfo();
        if (_userInfo != null) {
            // While time remains, the countdown is shown. At zero or below, the panel found by
            // path is tweened closed, CurrentUI is cleared and the panel is destroyed, the same
            // steps OnEnterClick takes.
            if (_userInfo.HiddenMapLeftTime > 0) {
                tipLabel.text = "PS：如果你 [ff0000]" + ParseTime(Mathf.Abs(_userInfo.HiddenMapLeftTime)) + "[-] 内不进入就消失了哦！";
            }
            else {
                GameObject _container = GameObject.Find("UI Root/MainPanel/HiddenMapPopupPanel");
                StartCoroutine(TweenManager.instance.OnTweenClose(_container, 0f, true));
                SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
                Destroy(_container);
            }
        }
	}

    public void Init() {
        UIEventListener.Get(guide1073).onClick = OnEnterClick;
        UIEventListener.Get(guide1074).onClick = OnEnterClick;
        UserInfo _userInfo = UserInfoManager.getInstance().GetInfo();
        if (_userInfo != null) {
            // Any type other than 1 or 2 leaves the prefab's sprites and text as they are.
            switch (_userInfo.HiddenMapType) {
                case 1:
                    // The type 1 reward comes from the map at index MyMapInfoManager count minus
                    // one and is shown as five times its Exp per second; for example, Exp 12 shows
                    // 60.
                    MapInfo _info = MapInfoManager.getInstance().GetInfo(MyMapInfoManager.getInstance().GetInfoCount() - 1);
                    mapSprite.spriteName = "试炼洞穴";
                    mapNameSprite.spriteName = "txt_hiddenmap_popup_sldx";
                    rewardLabel.text = "每秒 [ff0000]" + (_info.Exp * 5) + "[-] 经验";
                    mapTimeLabel.text = "挂机时间 [ff0000]30:00[-]";
                    break;
                case 2:
                    mapSprite.spriteName = "钻石山谷";
                    mapNameSprite.spriteName = "txt_hiddenmap_popup_zssg";
                    rewardLabel.text = "每10秒 [ff0000]1[-] 钻石";
                    mapTimeLabel.text = "挂机时间 [ff0000]30:00[-]";
                    break;
            }
        }
    }

    //进入隐藏地图：计时在AVOSCloudReq.UpdateHiddenMapTimer，时间到自动退出
    private void OnEnterClick(GameObject go) {
        UserInfo _userInfo = UserInfoManager.getInstance().GetInfo();
        // Both flags are set before MainScene redraws, so the background and animation reflect the
        // entered state before the user info is sent.
        _userInfo.IsEnterHiddenMap = true;
        GameInfoManager.getInstance().GetInfo().IsEnterHiddenMapAgain = true;
        MainScene.instance.SetHiddenMapBg(_userInfo.HiddenMapType);
        MainScene.instance.UpdateAnimation();
        AVOSCloudReq.instance.UpdateUserInfo(_userInfo, false);

        GameObject _container = GameObject.Find("UI Root/MainPanel/HiddenMapPopupPanel");
        StartCoroutine(TweenManager.instance.OnTweenClose(_container, 0f, true));
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
        Destroy(_container);
    }

    public void Release() {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds, pads each to two digits, and drops the hour
    /// part when it is zero: 75 gives 01:15 and 3725 gives 01:02:05.
    /// </summary>
    public string ParseTime(int nLeftTime) {
        int _nHour = 0;
        int _nMinute = 0;
        int _nSecond = 0;
        string _strHour = string.Empty;
        string _strMinute = string.Empty;
        string _strSecond = string.Empty;
        string _strTime = string.Empty;
        if (nLeftTime >= 60) {
            _nSecond = nLeftTime % 60;
            nLeftTime /= 60;
            if (nLeftTime >= 60) {
                _nMinute = (nLeftTime % 60);
                _nHour = (nLeftTime / 60);
            }
            else {
                _nMinute = nLeftTime;
            }
        }
        else {
            _nSecond = nLeftTime;
        }
        if (_nHour < 10) {
            _strHour = "0" + _nHour;
        }
        else {
            _strHour = _nHour.ToString();
        }
        if (_nMinute < 10) {
            _strMinute = "0" + _nMinute;
        }
        else {
            _strMinute = _nMinute.ToString();
        }
        if (_nSecond < 10) {
            _strSecond = "0" + _nSecond;
        }
        else {
            _strSecond = _nSecond.ToString();
        }
        _strTime = _strHour + ":" + _strMinute + ":" + _strSecond;
        if (_strHour == "00") {
            _strTime = _strMinute + ":" + _strSecond;
        }
        return _strTime;
    }
}
