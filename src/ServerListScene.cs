/*
 * Drives the server-picking screen. Init caches the last-server widgets, and InitLastServer fills
 * them from the user's stored LastServerID. The servers held by ServerInfoManager are shown in one
 * of two ways: InitAllServerList builds one prefab row per entry under the grid, and
 * InitAllServerListSv1 hands the loop scroll view a data list and fills each row in the
 * OnItemInit1 callback. Stored server IDs are treated as 1-based, while ServerInfoManager indices
 * are 0-based. A row click reads the ID back from its label, switches to the server scene and
 * hands the ID on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerListScene : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other scenes reach.
	/// </summary>
	public static ServerListScene instance;

	public GameObject gridGo;

	private UILabel lastServerIDLabel;
    private UILabel lastServerLabel;
    private UISprite lastServerStatusSprite;

    /// <summary>
    /// Release calls loopSV1.Release unconditionally, so this must be assigned before the screen is
    /// released.
    /// </summary>
    public Syvenex_LoopScrollView loopSV1; // 滑动通用类-一行,多添加

    void Awake() {
        instance = this;
	}

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
		
	}
	
	/// <summary>
	/// Until this runs, the three cached fields stay null, and InitLastServer's null checks then
	/// skip all of them.
	/// </summary>
	public IEnumerator Init() {
		lastServerIDLabel = transform.FindChild("MainPanel/UIContainer/LastServerIDLabel").GetComponent<UILabel>();
		lastServerLabel = transform.FindChild("MainPanel/UIContainer/LastServerLabel").GetComponent<UILabel>();
        lastServerStatusSprite = transform.FindChild("MainPanel/UIContainer/LastServerStatusSprite").GetComponent<UISprite>();
		yield return new WaitForSeconds(0.0f);
    }

    // 初始化最新开启的服务器
    public void InitLastServer() {
        // The default of 1 is kept when neither the library's current user nor AVOSCloudReq's
        // cached user is set, and it maps to index 0 below.
        int lastServerID = 1;
        if (AVOSCloud.AVUser.CurrentUser != null) {
            lastServerID = AVOSCloud.AVUser.CurrentUser.Get<int>("LastServerID");
        } else if (AVOSCloudReq.instance.currentUser != null) {
            lastServerID = AVOSCloudReq.instance.currentUser.Get<int>("LastServerID");
        }

		if (lastServerIDLabel != null) {
			lastServerIDLabel.text = lastServerID.ToString();
		}

		// For example, LastServerID 3 reads entry 2; if GetInfo returns null, the name and status
		// keep their previous contents.
		ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfo(lastServerID - 1);
		if (serverInfo != null) {
			if (lastServerLabel != null) {
				lastServerLabel.text = serverInfo.Name;
			}

            if (lastServerStatusSprite != null) {
                // ClassID 1 and 2 both map to the "new" sprite and 3 to "full"; any other value
                // leaves the sprite as it was.
                switch (serverInfo.ClassID) {
                    case 1:
                    lastServerStatusSprite.spriteName = "txt_serverlist_scene_new";
                    break;
                    case 2:
                    lastServerStatusSprite.spriteName = "txt_serverlist_scene_new";
                    break;
                    case 3:
                    lastServerStatusSprite.spriteName = "txt_serverlist_scene_full";
                    break;
                }
            }
        }
	}

	// 初始化服务器列表
	public void InitAllServerList() {
		int count = ServerInfoManager.getInstance().GetInfoCount();
		for (int i = 0; i < count; i++) {
			ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfo(i);
			if (serverInfo != null) {
				// Rows built here get no click listener; only OnItemInit1 attaches
				// OnServerItemClick.
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/ServerItemContainer2"), Vector3.zero, Quaternion.identity);
				// The name suffix is the 0-based list index, not the server ID.
				go.name = "ServerItemContainer" + i;
				// Scale and position are reset after parenting, so they end up as identity values
				// relative to the grid.
				go.transform.parent = gridGo.transform;
				go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				go.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

				go.transform.FindChild("ServerIDLabel").GetComponent<UILabel>().text = serverInfo.ID.ToString();
				go.transform.FindChild("ServerLabel").GetComponent<UILabel>().text = serverInfo.Name;

				switch (serverInfo.ClassID) {
					case 1:
					go.transform.FindChild("ServerStatusSprite").GetComponent<UISprite>().spriteName = "txt_serverlist_scene_new";
					break;
					case 2:
					go.transform.FindChild("ServerStatusSprite").GetComponent<UISprite>().spriteName = "txt_serverlist_scene_new";
					break;
					case 3:
					go.transform.FindChild("ServerStatusSprite").GetComponent<UISprite>().spriteName = "txt_serverlist_scene_full";
					break;
				}
				
				gridGo.GetComponent<UIGrid>().AddChild(go.transform);
			}
		}
		// The grid lays out all added rows in one pass on its next update rather than once per
		// row.
		gridGo.GetComponent<UIGrid>().repositionNow = true;
	}

	// Back on the server screen, the picked server is shown and the user's row on it is fetched
	// or created, which saves it as the last server.
	private void OnServerItemClick(GameObject go) {
		// The label text is serverInfo.ID as written by OnItemInit1; int.Parse throws if the text
		// is not a number.
		int nServerID = int.Parse(go.transform.FindChild("ServerIDLabel").GetComponent<UILabel>().text);
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_SERVER);
		ServerScene.instance.SetLastServer(nServerID);
		// Unlike InitLastServer, this uses AVUser.CurrentUser directly with no fallback to
		// AVOSCloudReq's cached user.
		AVOSCloudReq.instance.GetUserInfo(AVOSCloud.AVUser.CurrentUser.ObjectId, nServerID);
	}

	public void Release() {
		lastServerIDLabel = null;
		lastServerLabel = null;
		// Rows are destroyed before the scroll view; the server list stays loaded, since later
		// screens read it.
		ReleaseAllServerList();
		// 滑动控件释放
		loopSV1.Release();

		// 解决2dtoolkit丢失material和texture的问题
		Resources.UnloadUnusedAssets();
		// 解决UnityEngine.dll!UnityEngine.WWW:LoadFromCacheOrDownload函数报错的问题
		System.GC.Collect();
	}

	public void ReleaseAllServerList() {
		// Destroy is deferred to the end of the frame, so GetChild(i) still sees every original
		// child while the loop runs.
		int count = gridGo.transform.childCount;
		for (int i = 0; i < count; i++) {
			GameObject go = gridGo.transform.GetChild(i).gameObject;
			gridGo.GetComponent<UIGrid>().RemoveChild(go.transform);
			Destroy(go);
		}
	}

	// 初始化服务器列表-Sv1
	public void InitAllServerListSv1() {
		// 总选项数
		int count = ServerInfoManager.getInstance().GetInfoCount();

		// Each entry carries only its index as a string; OnItemInit1 looks up the real content by
		// item.dataIndex.
		List<Syvenex_LoopItemData> dataList = new List<Syvenex_LoopItemData>();
        for (int i = 0; i < count; i++) {
            Syvenex_LoopItemData data = new Syvenex_LoopItemData1(i.ToString());
            dataList.Add(data);
        }

        loopSV1.Init(dataList, OnItemInit1);
	}
    
    /// <summary>
    /// Runs once for each row the scroll view sets up. It parents the widget under the grid, fills
    /// it from the server at item.dataIndex and wires the click. The grid is flagged for
    /// repositioning even when no server exists at that index.
    /// </summary>
    void OnItemInit1(Syvenex_LoopItemObject item, Syvenex_LoopItemData data) {
		ServerInfo serverInfo = ServerInfoManager.getInstance().GetInfo(item.dataIndex);
		if (serverInfo != null) {
			item.widget.name = "ServerItemContainer" + item.dataIndex;
			item.widget.transform.parent = gridGo.transform;
			item.widget.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			item.widget.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

			item.widget.transform.FindChild("ServerIDLabel").GetComponent<UILabel>().text = serverInfo.ID.ToString();
			item.widget.transform.FindChild("ServerLabel").GetComponent<UILabel>().text = serverInfo.Name;

			switch (serverInfo.ClassID) {
				case 1:
				item.widget.transform.FindChild("ServerStatusSprite").GetComponent<UISprite>().spriteName = "txt_serverlist_scene_new";
				break;
				case 2:
				item.widget.transform.FindChild("ServerStatusSprite").GetComponent<UISprite>().spriteName = "txt_serverlist_scene_new";
				break;
				case 3:
				item.widget.transform.FindChild("ServerStatusSprite").GetComponent<UISprite>().spriteName = "txt_serverlist_scene_full";
				break;
			}
			
			gridGo.GetComponent<UIGrid>().AddChild(item.widget.transform);
			// Plain assignment replaces any earlier handler, so a reused row never calls
			// OnServerItemClick twice.
			UIEventListener.Get(item.widget.gameObject).onClick = OnServerItemClick;
		}

		gridGo.GetComponent<UIGrid>().repositionNow = true;
    }
}
