/*
 * Shows the selected server and mirrors AVOSCloudReq.strResult into a status label every frame. It
 * also flips through the fgGo objects as a frame animation on a fixed-step timer. Init wires the
 * change-server and enter-game buttons, starts the timer, fills the labels, and then releases the
 * loading scene. SetLastServer is called from the server list with a 1-based server ID.
 */
using System;
using System.Collections;
using UnityEngine;

public class ServerScene : MonoBehaviour {
	public static ServerScene instance;

	public UILabel label;

	private UILabel lastServerIDLabel;
	private UILabel lastServerLabel;
	
	public GameObject[] fgGo;

	private int nCurrentServer;

	/// <summary>
	/// fTime is the frame period in seconds, fTimeSpeed scales elapsed time, and fTimer accumulates
	/// it; until InitTimer runs, all three are zero, so every fixed step passes the check.
	/// </summary>
	private float fTime;
	private float fTimeSpeed;
	private float fTimer;
	/// <summary>
	/// UpdateFgAnim shows fgGo[n] for n from 0 to 9, so fgGo needs at least ten entries.
	/// </summary>
	private int n;

    // 当前服务器
    public int CurrentServer {
        get {
            return nCurrentServer;
        }
        set {
            nCurrentServer = value;
        }
    }

	void Awake() {
        instance = this;

		// Found in Awake rather than Init, so SetLastServer can fill them even when it is called
		// before Init.
		lastServerIDLabel = transform.FindChild("MainPanel/UIContainer/LastServerIDLabel").GetComponent<UILabel>();
        lastServerLabel = transform.FindChild("MainPanel/UIContainer/LastServerLabel").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start() {
        // Overwrites whatever label was assigned in the inspector.
        label = transform.FindChild("MainPanel/UIContainer/BgSprite/Label").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update() {
		if (label != null) {
			label.text = AVOSCloudReq.instance.strResult;
		}
	}
	
	void FixedUpdate() {
		// Inside FixedUpdate, Time.deltaTime is the fixed timestep; at Unity's default of 0.02 s,
		// fTimer reaches 0.1 after about five steps.
		fTimer += Time.deltaTime * fTimeSpeed;
		if (fTimer >= fTime) {
			UpdateFgAnim();
			// Reset to zero rather than reduced by fTime, so any overshoot is dropped.
			fTimer = 0.0f;
		}
	}
	
	public IEnumerator Init() {
		UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/ChangeServerBtSprite").gameObject).onClick = OnChangeServerClick;
		UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/EnterGameBtSprite").gameObject).onClick = OnEnterGameClick;
		InitTimer();
		InitLastServer();
		yield return new WaitForSeconds(0.0f);
		// The loading scene is released only after the labels are filled and one yield has passed.
		TweenManager.instance.ReleaseLoadingScene();
	}
	
	public void InitLastServer() {
	    int lastServerID = 1;
        if (AVOSCloud.AVUser.CurrentUser != null) {
            lastServerID = AVOSCloud.AVUser.CurrentUser.Get<int>("LastServerID");
        } else if (AVOSCloudReq.instance.currentUser != null) {
            lastServerID = AVOSCloudReq.instance.currentUser.Get<int>("LastServerID");
        }

		if (lastServerIDLabel != null) {
			lastServerIDLabel.text = lastServerID.ToString();
		}

		ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfo(lastServerID - 1);
		if (serverInfo != null) {
			if (lastServerLabel != null) {
				lastServerLabel.text = serverInfo.Name;
			}
		}
	}
	
	// 设置最新打开的服务器名称
	// nServerID = 服务器ID
	public void SetLastServer(int nServerID) {
		CurrentServer = nServerID;
		
		if (lastServerIDLabel != null) {
			lastServerIDLabel.text = CurrentServer.ToString();
		}

		// The 1-based ID maps to a 0-based index; for example, ID 1 reads entry 0.
		ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfo(nServerID - 1);
		if (serverInfo != null) {
			if (lastServerLabel != null) {
				lastServerLabel.text = serverInfo.Name;
			}
		}
	}
	
	// The list is filled by the server-list reply, which arrives in SCENE_SERVERLIST.
	private void OnChangeServerClick(GameObject go) {
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_SERVERLIST);
		AVOSCloudReq.instance.GetServerInfoList(-1);
	}

	// The role-list reply loads the game, or opens the create-role screen.
	private void OnEnterGameClick(GameObject go) {
		AVOSCloudReq.instance.GetRoleInfoList();
	}

	public void InitTimer() {
		fTime = 0.1f;
		fTimeSpeed = 1.0f;
		fTimer = 0.0f;
	}
	
	void UpdateFgAnim() {
		if (fgGo != null) {
			for (int i = 0; i < fgGo.Length; i++) {
				fgGo[i].SetActive(false);
			}
			fgGo[n].SetActive(true);
			n++;
			if (n >= 10) {
				n = 0;
			}
		}
	}
	
	public void Release() {
		// 解决2dtoolkit丢失material和texture的问题
		Resources.UnloadUnusedAssets();
		// 解决UnityEngine.dll!UnityEngine.WWW:LoadFromCacheOrDownload函数报错的问题
		System.GC.Collect();
	}
}
