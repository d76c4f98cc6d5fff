/*
 * Runs the login screen. It shows the request result text and the version, cycles a set of
 * foreground frames, and sends the chosen credentials off through AVOSCloudReq. Init runs as a
 * coroutine: it wires the login button, starts the spawn pool, fills the account list and starts
 * the frame timer. FixedUpdate steps the frame sequence every 0.1 seconds once InitTimer has set a
 * nonzero speed. Login stores the name and password on this component and then makes the version,
 * server-list and user-exists requests in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LoginScene : MonoBehaviour {
    public static LoginScene instance;

    public UILabel channelLabel;
    public UILabel versionlabel;
    public UILabel label;
    public UIPopupList userName;
    public UIInput user = null;
    public UIInput password = null;
    public string UserName;
    public string Password;

    public GameObject[] fgGo;

    /// <summary>
    /// fTime is the interval between frames, fTimeSpeed scales the timer, fTimer accumulates time,
    /// and n is the next frame index. Until InitTimer runs, fTimeSpeed is 0 and the frames never
    /// advance.
    /// </summary>
    private float fTime;
    private float fTimeSpeed;
    private float fTimer;
    private int n;

    void Awake() {
        instance = this;
    }

	// Update is called once per frame
	void Update () {
        // Copies AVOSCloudReq.strResult and the version ID to the labels every frame.
        if (label != null) {
            label.text = AVOSCloudReq.instance.strResult;
        }
        if (versionlabel != null) {
            versionlabel.text = "Ver." + GameInfoManager.getInstance().GetInfo().VersionID;
        }
	}

    void FixedUpdate() {
        // Inside FixedUpdate Time.deltaTime is the fixed step, so fTimer grows by that step times
        // fTimeSpeed, and the reset to zero discards any overshoot past fTime.
        fTimer += Time.deltaTime * fTimeSpeed;
        if (fTimeSpeed > 0 && fTimer >= fTime) {
            UpdateFgAnim();
            fTimer = 0f;
        }
    }

    #region Init Logic
    public IEnumerator Init() {
        UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/LoginBtSprite").gameObject).onClick = OnLoginClick;
        GamePoolManager.instance.InitSpawn();
        InitUserName();
        InitTimer();
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Every listed channel gets the same six entries. CHANNEL_NULL or an unlisted channel keeps
    /// the prefab's items. If no GameManager object exists, nothing changes and no item is
    /// selected.
    /// </summary>
    private void InitUserName() {
        GameObject _go = GameObject.Find("GameManager");
        if (_go != null) {
            GameManager.Channel _channel = _go.GetComponent<GameManager>().channel;
            switch (_channel) {
                case GameManager.Channel.CHANNEL_NULL:
                    break;
                case GameManager.Channel.CHANNEL_UC:
                    userName.items.Clear();
                    userName.items.Add("测试账号");
                    userName.items.Add("U001");
                    userName.items.Add("U002");
                    userName.items.Add("U003");
                    userName.items.Add("U004");
                    userName.items.Add("U005");
                    break;
                case GameManager.Channel.CHANNEL_360:
                    userName.items.Clear();
                    userName.items.Add("测试账号");
                    userName.items.Add("U001");
                    userName.items.Add("U002");
                    userName.items.Add("U003");
                    userName.items.Add("U004");
                    userName.items.Add("U005");
                    break;
                case GameManager.Channel.CHANNEL_MI:
                    userName.items.Clear();
                    userName.items.Add("测试账号");
                    userName.items.Add("U001");
                    userName.items.Add("U002");
                    userName.items.Add("U003");
                    userName.items.Add("U004");
                    userName.items.Add("U005");
                    break;
                case GameManager.Channel.CHANNEL_BAIDU:
                    userName.items.Clear();
                    userName.items.Add("测试账号");
                    userName.items.Add("U001");
                    userName.items.Add("U002");
                    userName.items.Add("U003");
                    userName.items.Add("U004");
                    userName.items.Add("U005");
                    break;
                case GameManager.Channel.CHANNEL_HUAWEI:
                    userName.items.Clear();
                    userName.items.Add("测试账号");
                    userName.items.Add("U001");
                    userName.items.Add("U002");
                    userName.items.Add("U003");
                    userName.items.Add("U004");
                    userName.items.Add("U005");
                    break;
                case GameManager.Channel.CHANNEL_AYOUXI:
                    userName.items.Clear();
                    userName.items.Add("测试账号");
                    userName.items.Add("U001");
                    userName.items.Add("U002");
                    userName.items.Add("U003");
                    userName.items.Add("U004");
                    userName.items.Add("U005");
                    break;
                case GameManager.Channel.CHANNEL_JL:
                    userName.items.Clear();
                    userName.items.Add("测试账号");
                    userName.items.Add("U001");
                    userName.items.Add("U002");
                    userName.items.Add("U003");
                    userName.items.Add("U004");
                    userName.items.Add("U005");
                    break;
                default:
                    break;
            }
            // The first entry becomes the default name that OnLoginClick falls back to.
            userName.value = userName.items[0];
        }
    }

    public void InitTimer() {
        fTime = 0.1f;
        fTimeSpeed = 1f;
        fTimer = 0f;
    }

    /// <summary>
    /// Hides every frame object, shows fgGo[n] and advances n, wrapping from 9 back to 0, so
    /// indices 0 to 9 are cycled whatever fgGo's length.
    /// </summary>
    private void UpdateFgAnim() {
        if (fgGo != null) {
            for (int _nTempIndex = 0; _nTempIndex < fgGo.Length; _nTempIndex++) {
                fgGo[_nTempIndex].SetActive(false);
            }
            fgGo[n].SetActive(true);
            n++;
            if (n >= 10) {
                n = 0;
            }
        }
    }

    public void Release() {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    #endregion

    #region Logic
    // The typed name and password; the test-account list stands in when no name is typed.
    private void OnLoginClick(GameObject go) {
        string strUserName = user.value;
        if (string.IsNullOrEmpty(strUserName)) {
            strUserName = userName.value;
        }
        Login(strUserName, password.value);
    }

    /// <summary>
    /// The version request uses the current channel and the server-list request passes -1. UserName
    /// and Password are stored on this component before the IsExistUser request goes out.
    /// </summary>
    public void Login(string strUserName, string strPassword) {
        AVOSCloudReq.instance.GetVersionInfo(GameInfoManager.getInstance().GetChannel());
        AVOSCloudReq.instance.GetServerInfoList(-1);
        UserName = strUserName;
        Password = strPassword;
        AVOSCloudReq.instance.IsExistUser(UserName);
    }
    #endregion
}
