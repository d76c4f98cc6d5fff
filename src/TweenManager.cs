/*
 * Fades UI panels in and out as the game moves between scenes, and watches network reachability to
 * show or hide an offline popup. OnSceneOpen and OnSceneClose map a SceneManager.Scene value to a
 * panel under "UI Root", look it up by path the first time, cache it in a field, and start a
 * coroutine that toggles the panel's active state around a TweenAlpha played forward or in
 * reverse. Init prefetches the panels of the "Login" or "Game" level and hides most of them.
 * InitLoadingScene and ReleaseLoadingScene bracket a loading overlay and swap the UI camera's
 * culling mask. Start schedules PopupOfflinePanel once a second, which tracks the online state in
 * IsOnline and SceneManager's CurrentUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using AVOSCloud;

/// <summary>
/// One component per scene is expected; other scripts reach it through the static instance and ask
/// it to fade panels.
/// </summary>
public class TweenManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so whichever TweenManager wakes last is the one callers reach.
	/// </summary>
	public static TweenManager instance;
	/// <summary>
	/// Found lazily by InitLoadingScene or PopupOfflinePanel, whichever runs first, and then used
	/// as the parent for instantiated overlay panels.
	/// </summary>
	GameObject uiRootGo;
	GameObject mainPanelGo;
	/// <summary>
	/// Each panel field starts null and is filled by GameObject.Find on first use. Find only
	/// returns active objects, so a panel that is already inactive at its first lookup stays null,
	/// and the fade coroutines then skip it.
	/// </summary>
	GameObject battlePanelGo;
	
	GameObject startPanelGo;
	GameObject loginPanelGo;
	GameObject registerPanelGo;
	GameObject serverListPanelGo;
	GameObject serverPanelGo;
	GameObject createRolePanelGo;
	GameObject forgetPasswordPanelGo;
	GameObject findByTelPanelGo;
	GameObject findByEmailPanelGo;
	GameObject roleListPanelGo;
	GameObject heroListPanelGo;
	GameObject petListPanelGo;
	GameObject heroPanelGo;
	GameObject petPanelGo;
	GameObject settingPanelGo;
	GameObject forestPanelGo;
	GameObject shopPanelGo;
	GameObject propPanelGo;
	GameObject vipPanelGo;
	GameObject arenaPanelGo;
	GameObject foodListPanelGo;
	GameObject recruitPanelGo;
	/// <summary>
	/// Read by PopupOfflinePanel to count the children of TipPanel before adding a network tip.
	/// </summary>
	GameObject tipPanelGo;
	
	/// <summary>
	/// Starts false, but Start sets it to true before the first check, so the first poll can only
	/// react to an offline state.
	/// </summary>
	bool bOnline = false;
	public bool IsOnline
	{
		get { return bOnline; }
		set{ bOnline = value; }
	}
	
	
	/// <summary>
	/// Scenes not listed fall to default and nothing happens. For example, SCENE_START activates
	/// StartPanel, waits one second, then plays its fade-in. Every other listed scene uses the
	/// zero-wait overload.
	/// </summary>
	public void OnSceneOpen(SceneManager.Scene currentScene)
	{
		switch(currentScene)
		{
			case SceneManager.Scene.SCENE_START:
				if(startPanelGo == null)
				{
					startPanelGo = GameObject.Find("UI Root/StartPanel");
				}
				// Only the start panel uses the float overload, giving a one-second delay before
				// its fade-in.
				StartCoroutine(OnTweenOpen(startPanelGo, 1,true));
			break;
			case SceneManager.Scene.SCENE_LOGIN:
				if(loginPanelGo == null)
				{
					loginPanelGo = GameObject.Find("UI Root/LoginPanel");
				}
				StartCoroutine(OnTweenOpen(loginPanelGo, true));
			break;
			case SceneManager.Scene.SCENE_SERVERLIST:
				if(serverListPanelGo == null)
				{
					serverListPanelGo = GameObject.Find("UI Root/ServerListPanel");
				}
				StartCoroutine(OnTweenOpen(serverListPanelGo, true));
			break;
			case SceneManager.Scene.SCENE_SERVER:
				if(serverPanelGo == null)
				{
					serverPanelGo = GameObject.Find("UI Root/ServerPanel");
				}
				StartCoroutine(OnTweenOpen(serverPanelGo, true));
			break;
			case SceneManager.Scene.SCENE_CREATEROLE:
				if(createRolePanelGo == null)
				{
					createRolePanelGo = GameObject.Find("UI Root/CreateRolePanel");
				}
				StartCoroutine(OnTweenOpen(createRolePanelGo, true));
			break;
			case SceneManager.Scene.SCENE_MAIN:
				if(mainPanelGo == null)
				{
					mainPanelGo = GameObject.Find("UI Root/MainPanel");
				}
				StartCoroutine(OnTweenOpen(mainPanelGo, true));
				break;
			case SceneManager.Scene.SCENE_BATTLE:
				if(battlePanelGo == null)
				{
					battlePanelGo = GameObject.Find("UI Root/BattlePanel");
				}
				StartCoroutine(OnTweenOpen(battlePanelGo, true));
				break;
			case SceneManager.Scene.SCENE_ROLELIST:
				if(roleListPanelGo == null)
				{
					roleListPanelGo = GameObject.Find("UI Root/RoleListPanel");
				}
				StartCoroutine(OnTweenOpen(roleListPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_HERO:
				if(heroPanelGo == null)
				{
					heroPanelGo = GameObject.Find("UI Root/HeroPanel");
				}
				StartCoroutine(OnTweenOpen(heroPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_PET:
				if(petPanelGo == null)
				{
					petPanelGo = GameObject.Find("UI Root/PetPanel");
				}
				StartCoroutine(OnTweenOpen(petPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_FOREST:
				if(forestPanelGo == null)
				{
					forestPanelGo = GameObject.Find("UI Root/ForestPanel");
				}
				StartCoroutine(OnTweenOpen(forestPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_SHOP:
				if(shopPanelGo == null)
				{
					shopPanelGo = GameObject.Find("UI Root/ShopPanel");
				}
				StartCoroutine(OnTweenOpen(shopPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_VIP:
				if(vipPanelGo == null)
				{
					vipPanelGo = GameObject.Find("UI Root/VIPPanel");
				}
				StartCoroutine(OnTweenOpen(vipPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_ARENA:
				if(arenaPanelGo == null)
				{
					arenaPanelGo = GameObject.Find("UI Root/ArenaPanel");
				}
				StartCoroutine(OnTweenOpen(arenaPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_FOODLIST:
				if(foodListPanelGo == null)
				{
					foodListPanelGo = GameObject.Find("UI Root/FoodListPanel");
				}
				StartCoroutine(OnTweenOpen(foodListPanelGo,true));
				break;
			case SceneManager.Scene.SCENE_RECRUIT:
				if(recruitPanelGo == null)
				{
					recruitPanelGo = GameObject.Find("UI Root/RecruitPanel");
				}
				StartCoroutine(OnTweenOpen(recruitPanelGo,true));
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Mirrors OnSceneOpen in reverse order of effects: the reverse fade starts at once and the
	/// panel is deactivated after the wait. The start panel waits one second; the others wait zero
	/// seconds.
	/// </summary>
	public void OnSceneClose(SceneManager.Scene currentScene)
	{
		switch(currentScene)
		{
			case SceneManager.Scene.SCENE_START:
				if(startPanelGo == null)
				{
					startPanelGo = GameObject.Find("UI Root/StartPanel");
				}
				StartCoroutine(OnTweenClose(startPanelGo, 1,false));
				break;
			case SceneManager.Scene.SCENE_LOGIN:
				if(loginPanelGo == null)
				{
					loginPanelGo = GameObject.Find("UI Root/LoginPanel");
				}
				StartCoroutine(OnTweenClose(loginPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_SERVERLIST:
				if(serverListPanelGo == null)
				{
					serverListPanelGo = GameObject.Find("UI Root/ServerListPanel");
				}
				StartCoroutine(OnTweenClose(serverListPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_SERVER:
				if(serverPanelGo == null)
				{
					serverPanelGo = GameObject.Find("UI Root/ServerPanel");
				}
				StartCoroutine(OnTweenClose(serverPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_CREATEROLE:
				if(createRolePanelGo == null)
				{
					createRolePanelGo = GameObject.Find("UI Root/CreateRolePanel");
				}
				StartCoroutine(OnTweenClose(createRolePanelGo,false));
				break;
			case SceneManager.Scene.SCENE_MAIN:
				if(mainPanelGo == null)
				{
					mainPanelGo = GameObject.Find("UI Root/MainPanel");
				}
				StartCoroutine(OnTweenClose(mainPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_BATTLE:
				if(battlePanelGo == null)
				{
					battlePanelGo = GameObject.Find("UI Root/BattlePanel");
				}
				StartCoroutine(OnTweenClose(battlePanelGo,false));
				break;
			case SceneManager.Scene.SCENE_ROLELIST:
				if(roleListPanelGo == null)
				{
					roleListPanelGo = GameObject.Find("UI Root/RoleListPanel");
				}
				StartCoroutine(OnTweenClose(roleListPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_HERO:
				if(heroPanelGo == null)
				{
					heroPanelGo = GameObject.Find("UI Root/HeroPanel");
				}
				StartCoroutine(OnTweenClose(heroPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_PET:
				if(petPanelGo == null)
				{
					petPanelGo = GameObject.Find("UI Root/PetPanel");
				}
				StartCoroutine(OnTweenClose(petPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_FOREST:
				if(forestPanelGo == null)
				{
					forestPanelGo = GameObject.Find("UI Root/ForestPanel");
				}
				StartCoroutine(OnTweenClose(forestPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_SHOP:
				if(shopPanelGo == null)
				{
					shopPanelGo = GameObject.Find("UI Root/ShopPanel");
				}
				StartCoroutine(OnTweenClose(shopPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_VIP:
				if(vipPanelGo == null)
				{
					vipPanelGo = GameObject.Find("UI Root/VIPPanel");
				}
				StartCoroutine(OnTweenClose(vipPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_ARENA:
				if(arenaPanelGo == null)
				{
					arenaPanelGo = GameObject.Find("UI Root/ArenaPanel");
				}
				StartCoroutine(OnTweenClose(arenaPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_FOODLIST:
				if(foodListPanelGo == null)
				{
					foodListPanelGo = GameObject.Find("UI Root/FoodListPanel");
				}
				StartCoroutine(OnTweenClose(foodListPanelGo,false));
				break;
			case SceneManager.Scene.SCENE_RECRUIT:
				if(recruitPanelGo == null)
				{
					recruitPanelGo = GameObject.Find("UI Root/RecruitPanel");
				}
				StartCoroutine(OnTweenClose(recruitPanelGo,false));
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Setting the singleton in Awake makes it available to other scripts' Start methods, which run
	/// after all Awake calls in the scene.
	/// </summary>
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// The string passed to InvokeRepeating must match the method name exactly. The first call
	/// happens immediately and then repeats every second for as long as this component is enabled.
	/// </summary>
	void Start () {
		IsOnline = true;
		// 每秒检查一次网络
		InvokeRepeating("PopupOfflinePanel", 0, 1);
	}
	
	/// <summary>
	/// Keyed on Application.loadedLevelName, so any level other than "Login" or "Game" is ignored.
	/// It must run while the panels are still active, because Find skips inactive objects. Each
	/// panel it deactivates is cached here so later fades can still reach it. In the "Login" level,
	/// StartPanel and LoginPanel are cached but left visible. Each panel that gets deactivated must
	/// exist, since SetActive is called on the Find result without a null check.
	/// </summary>
	public void Init()
	{
		switch(Application.loadedLevelName)
		{
			case "Login":
				if(startPanelGo == null)
				{
					startPanelGo = GameObject.Find("UI Root/StartPanel");
				}
				
				if(loginPanelGo == null)
				{
					loginPanelGo = GameObject.Find("UI Root/LoginPanel");
				}
				
				if(serverListPanelGo == null)
				{
					serverListPanelGo = GameObject.Find("UI Root/ServerListPanel");
					// Hidden only on first lookup; if the field was already cached, the panel's
					// current state is left untouched.
					serverListPanelGo.SetActive(false);
				}
				
				if(serverPanelGo == null)
				{
					serverPanelGo = GameObject.Find("UI Root/ServerPanel");
					serverPanelGo.SetActive(false);
				}
				
				if(createRolePanelGo == null)
				{
					createRolePanelGo = GameObject.Find("UI Root/CreateRolePanel");
					createRolePanelGo.SetActive(false);
				}
				break;
			case "Game":
				if(mainPanelGo == null)
				{
					mainPanelGo = GameObject.Find("UI Root/MainPanel");
				}
				
				if(battlePanelGo == null)
				{
					battlePanelGo = GameObject.Find("UI Root/BattlePanel");
					battlePanelGo.SetActive(false);
				}
				
				if(roleListPanelGo == null)
				{
					roleListPanelGo = GameObject.Find("UI Root/RoleListPanel");
					roleListPanelGo.SetActive(false);
				}
				
				if(heroPanelGo == null)
				{
					heroPanelGo = GameObject.Find("UI Root/HeroPanel");
					heroPanelGo.SetActive(false);
				}
				
				if(petPanelGo == null)
				{
					petPanelGo = GameObject.Find("UI Root/PetPanel");
					petPanelGo.SetActive(false);
				}
				
				if(forestPanelGo == null)
				{
					forestPanelGo = GameObject.Find("UI Root/ForestPanel");
					forestPanelGo.SetActive(false);
				}
				if(shopPanelGo == null)
				{
					shopPanelGo = GameObject.Find("UI Root/ShopPanel");
					shopPanelGo.SetActive(false);
				}
				
				if(vipPanelGo == null)
				{
					vipPanelGo = GameObject.Find("UI Root/VIPPanel");
					vipPanelGo.SetActive(false);
				}
				
				if(arenaPanelGo == null)
				{
					arenaPanelGo = GameObject.Find("UI Root/ArenaPanel");
					arenaPanelGo.SetActive(false);
				}
				
				if(foodListPanelGo == null)
				{
					foodListPanelGo = GameObject.Find("UI Root/FoodListPanel");
					foodListPanelGo.SetActive(false);
				}
				
				if(recruitPanelGo == null)
				{
					recruitPanelGo = GameObject.Find("UI Root/RecruitPanel");
					recruitPanelGo.SetActive(false);
				}
				
				break;
		}
	}

	void Update () 
    {
	}

	
	//开启动画
	public IEnumerator OnTweenOpen(GameObject panelGo, bool bActive=true)
	{
		// The panel is activated before the tween plays, because a TweenAlpha on an inactive
		// object does not run.
		if(panelGo != null)
		{
			panelGo.SetActive(bActive);
		}
		
		// A zero-second wait still suspends the coroutine until a later frame, so activation takes
		// effect before PlayForward is called.
		yield return new WaitForSeconds(0);
	
		if(panelGo != null)
		{
			panelGo.GetComponent<TweenAlpha>().PlayForward();
		}
	}
	
	//关闭动画
	public IEnumerator OnTweenClose(GameObject panelGo, bool bActive = false)
	{
		// Order is the reverse of opening: the fade-out starts while the panel is still visible,
		// and deactivation comes afterwards. Callers may pass true for bActive to keep the panel
		// active after fading, as PopupOfflinePanel does.
		if(panelGo != null)
		{
			panelGo.GetComponent<TweenAlpha>().PlayReverse();
		}
		
		yield return new WaitForSeconds(0);
		
		if(panelGo != null)
		{
			panelGo.SetActive(bActive);
		}
	}

	//开启动画
	public IEnumerator OnTweenOpen(GameObject panelGo, float fWaitTime, bool bActive = true)
	{
		// Same as the two-argument version, but the delay between activation and fade-in is set by
		// the caller.
		if(panelGo != null)
		{
			panelGo.SetActive(bActive);
		}
		
		yield return new WaitForSeconds(fWaitTime);
	
		if(panelGo != null)
		{
			panelGo.GetComponent<TweenAlpha>().PlayForward();
		}
	}
	
	//关闭动画
	public IEnumerator OnTweenClose(GameObject panelGo, float fWaitTime, bool bActive = false)
	{
		// If fWaitTime is shorter than the tween's duration, the panel is deactivated before the
		// fade finishes.
		if(panelGo != null)
		{
			panelGo.GetComponent<TweenAlpha>().PlayReverse();
		}
		
		yield return new WaitForSeconds(fWaitTime);
		
		if(panelGo != null)
		{
			panelGo.SetActive(bActive);
		}
	}
	
	/// <summary>
	/// The state change happens immediately. The wait only delays when the coroutine completes,
	/// which matters only to a caller that yields on it.
	/// </summary>
	public IEnumerator SetActive(GameObject panelGo, float fWaitTime, bool bActive = true)
	{
		if(panelGo != null)
		{
			panelGo.SetActive(bActive);
		}
		yield return new WaitForSeconds(fWaitTime);
	}
	
	/// <summary>
	/// An existing LoadedPanel is reused; otherwise one is created from the prefab under UI Root.
	/// The culling mask is narrowed in either case, so calling this twice is harmless.
	/// </summary>
	public void InitLoadingScene()
	{
		if(uiRootGo == null)
		{
			uiRootGo = GameObject.Find("UI Root");
		}
		
		// Only the Scene, UI and UI2 layers are drawn while the loading overlay is up, so TK2D and
		// Animation content stays hidden behind it. ReleaseLoadingScene adds those two layers
		// back, so the two masks have to be kept in step.
		SceneManager.instance.CurrentUICamera.camera.cullingMask = (1<<LayerMask.NameToLayer("Scene")) | (1<<LayerMask.NameToLayer("UI")) | (1<<LayerMask.NameToLayer("UI2"));
		GameObject loadedPanelGo = GameObject.Find ("UI Root/LoadedPanel");
		if(loadedPanelGo == null)
		{
			// The "as GameObject" cast yields null if the instantiated object is not a GameObject,
			// and the block below then skips the setup.
			loadedPanelGo = Instantiate(Resources.Load("Prefabs/LoadedPanel"), Vector3.zero, Quaternion.identity) as GameObject;
			if(loadedPanelGo != null)
			{
				loadedPanelGo.name = "LoadedPanel";
				// Setting transform.parent keeps the world transform, so scale and local position
				// are reset afterwards to pin the panel at UI Root's origin at unit scale.
				loadedPanelGo.transform.parent = uiRootGo.transform;
				loadedPanelGo.transform.localScale = new Vector3(1f, 1f, 1f);
				loadedPanelGo.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
		}
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so a Find for LoadedPanel later in the same
	/// frame can still return it.
	/// </summary>
	public void ReleaseLoadingScene()
	{
		
		GameObject loadedPanelGo = GameObject.Find ("UI Root/LoadedPanel");
		if(loadedPanelGo != null)
		{
			Destroy(loadedPanelGo);
		}
		// Each layer adds the bit 1 shifted by its index; a layer at index 5, for instance, adds
		// 32. This mask is the loading mask plus the TK2D and Animation bits.
		SceneManager.instance.CurrentUICamera.camera.cullingMask = (1<<LayerMask.NameToLayer("Scene")) | (1<<LayerMask.NameToLayer("UI")) | (1<<LayerMask.NameToLayer("UI2")) | (1<<LayerMask.NameToLayer("TK2D")) | (1<<LayerMask.NameToLayer("Animation"));
	}
	
	/// <summary>
	/// Runs once a second. It acts only on a change of state, except that the offline branch also
	/// adds a tip on every call while the device stays unreachable.
	/// </summary>
	void PopupOfflinePanel()
	{
		if(uiRootGo == null)
		{
			uiRootGo = GameObject.Find ("UI Root");
		}
		
		if(tipPanelGo == null)
		{
			tipPanelGo = GameObject.Find ("UI Root/TipPanel");
		}
		
		//在线
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{			
			// Coming back online fades the popup out but passes true, so it stays active. Because
			// Find only sees active objects, this lets the next drop find the same popup again.
			if(!IsOnline)
			{
				GameObject offlinePopupPanelGo = GameObject.Find("UI Root/OfflinePopupPanel");
				StartCoroutine(instance.OnTweenClose(offlinePopupPanelGo,0 ,true));
				SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
				
				IsOnline = true;
			}
		}
		//移动网络
		else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			if(!IsOnline)
			{
				GameObject offlinePopupPanelGo = GameObject.Find("UI Root/OfflinePopupPanel");
				StartCoroutine(instance.OnTweenClose(offlinePopupPanelGo,0 ,true));
				SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
				
				IsOnline = true;
			}
		}
		//离线
		else if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			if(IsOnline)
			{
				GameObject offlinePopupPanelGo = GameObject.Find("UI Root/OfflinePopupPanel");
				// The popup is created only when none exists under UI Root, so a second drop does
				// not make a duplicate: the one faded out when the network came back is faded in
				// again. CurrentUI is set to offline even when the prefab fails to load.
				if(offlinePopupPanelGo == null)
				{
					offlinePopupPanelGo = Instantiate(Resources.Load("Prefabs/OfflinePopupPanel"), Vector3.zero, Quaternion.identity) as GameObject;
					if(offlinePopupPanelGo != null)
					{
						offlinePopupPanelGo.name = "OfflinePopupPanel";
						offlinePopupPanelGo.transform.parent = uiRootGo.transform;
						offlinePopupPanelGo.transform.localScale = new Vector3(1f, 1f, 1f);
						offlinePopupPanelGo.transform.localPosition = new Vector3(0f, 0f, 0f);
						
						StartCoroutine(instance.OnTweenOpen(offlinePopupPanelGo ,0 ,true));
						
					}
					
					// Set after the null check on the instantiated object, so the offline UI state
					// holds even if no popup was created.
					SceneManager.instance.CurrentUI = SceneManager.UI.UI_ROOT_TYPE_OFFLINE;
				}
				else
				{
					StartCoroutine(instance.OnTweenOpen(offlinePopupPanelGo ,0 ,true));
					SceneManager.instance.CurrentUI = SceneManager.UI.UI_ROOT_TYPE_OFFLINE;
				}
				
				IsOnline = false;
			}
			
			// tipPanelGo is read without a null check, so TipPanel must exist under UI Root. With
			// zero or one direct children, a tip is added on this tick; at two or more, none is
			// added.
			if(tipPanelGo.transform.childCount < 2)
			{
				TipManager.getInstance().AddTip(Resources.Load ("Prefabs/TipLabel") as GameObject, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), "网络连接失败");
				// CurrentUI is set to offline again here, so the offline state is restored on the
				// next tick even if other code changed it while the device was still unreachable.
				SceneManager.instance.CurrentUI = SceneManager.UI.UI_ROOT_TYPE_OFFLINE;
			}
		}
		
		
		
	}

}
