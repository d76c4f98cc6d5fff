/*
 * Lets the player reset today's challenge count: buying sets TodayChallengeTimes to 0, counts the
 * purchase in BuyChallengeTimesTimesToday, pushes the user record, then closes. Closing clears
 * CurrentUI and destroys the popup.
 */
using UnityEngine;

/// <summary>
/// 购买挑战次数（VIP每天一次）
/// </summary>
public class ChallengeTimesPopup : MonoBehaviour
{	
	void Awake ()
	{
		UIEventListener.Get(transform.FindChild("BuyBtSprite").gameObject).onClick = OnBuyClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	//今天的挑战次数重新开始
	void OnBuyClick (GameObject go)
	{
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		userInfo.TodayChallengeTimes = 0;
		userInfo.BuyChallengeTimesTimesToday++;
		AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
		OnCloseClick(go);
	}

	void OnCloseClick (GameObject go)
	{
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(gameObject);
	}
}
