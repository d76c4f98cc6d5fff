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
			// Status -1 shows the recharge label, 0 shows the claim label, and 1 shows the claim
			// label with the button disabled; other values change nothing.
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
	}
	
	public void Release()
	{
		// Unused assets are unloaded first so the garbage collection that follows can also reclaim
		// what they released.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
