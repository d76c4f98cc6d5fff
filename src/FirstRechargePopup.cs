/*
 * Shows the first-recharge popup, whose single button depends on the player's FirstRechargeStatus.
 * Init sets the button's label sprite from that status, and the click either goes to recharging or
 * claims the gift. After a claim, the status is saved as 1 and the main scene's first-recharge
 * button is hidden.
 */
using UnityEngine;

public class FirstRechargePopup : MonoBehaviour {

	public static FirstRechargePopup instance;
	
	public GameObject btGo;

	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}

	public void Init()
	{
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if (userInfo != null)
		{
			// -1 shows the recharge label. 0 shows the claim label. 1 shows the claim label but
			// disables the button. Other values leave the prefab's sprite unchanged.
			switch(userInfo.FirstRechargeStatus)
			{
				case -1:
					btGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "txt_firstrecharge_popup_recharge";
					break;
				case 0:
					btGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "txt_firstrecharge_popup_get";
					break;
				case 1:
					btGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "txt_firstrecharge_popup_get";
					btGo.GetComponent<UIButton>().isEnabled = false;
					break;
				default:
					break;
			}
		}

		UIEventListener.Get(btGo).onClick = OnBtClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	//-1：去充值；0：领取首充礼包，状态改为1，主界面不再显示首充按钮
	void OnBtClick(GameObject go)
	{
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		// Statuses other than -1 and 0 do nothing on click.
		switch(userInfo.FirstRechargeStatus)
		{
			case -1:
				Close();
				SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_VIP);
				break;
			case 0:
				userInfo.FirstRechargeStatus = 1;
				// The gift's contents are not in the game's data: a 大师球 x5, 进化水晶 x10 and 50000 coins.
				GameInfoManager.getInstance().GetReward("道具", 50203, 5);
				GameInfoManager.getInstance().GetReward("道具", 50500, 10);
				GameInfoManager.getInstance().GetReward("金币", 0, 50000);
				AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
				// Reaches into the main scene by a fixed child path, so the hierarchy must keep
				// that path.
				MainScene.instance.transform.FindChild("FgPanel2/UIContainer/BattleContainer/FirstRechargeBtSprite").gameObject.SetActive(false);
				Close();
				break;
		}
	}

	void OnCloseClick(GameObject go)
	{
		Close();
	}

	void Close()
	{
		// Starts the close tween, clears the recorded current UI, and destroys the popup in the
		// same call.
		StartCoroutine(TweenManager.instance.OnTweenClose(gameObject, 0f, true));
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(gameObject);
	}
	
	public void Release()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
