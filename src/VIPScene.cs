/*
 * Builds the recharge screen. Init wires the back and VIP buttons, creates one list item per
 * recharge row and releases the loading scene. Each item shows the diamonds bought, a bonus that
 * depends on whether that row was ever bought, and its price. Clicking an item pays, adds the
 * diamonds, counts the purchase in the user's RechargeTimes and rewrites the labels in place
 * through ResetRechargeInfoList. Release destroys the items and frees unused assets.
 */
using UnityEngine;
using System.Collections;

public class VIPScene : MonoBehaviour
{
	public static VIPScene instance;

	public GameObject scrollViewGo;
	public GameObject gridGo;

	public int SelectIndex;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public IEnumerator Init()
	{
		// WaitForSeconds(0) still defers the rest of Init to a later frame.
		yield return new WaitForSeconds(0f);
		UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject).onClick = OnBackClick;
		UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/TopContainer/VipBtSprite").gameObject).onClick = OnVipClick;
		InitRechargeInfoList();
		TweenManager.instance.ReleaseLoadingScene();
	}

	public void InitRechargeInfoList()
	{
		UserInfo uInfo = UserInfoManager.getInstance().GetInfo();
		if (uInfo != null)
		{
			scrollViewGo.GetComponent<UIScrollView>().verticalScrollBar.value = 0;

			// Row 0 is skipped. Row i uses entry i of RechargeTimes, a '|' separated list of
			// purchase counts, so that list needs more entries than the highest row index.
			for (int i = 1; i < RechargeInfoManager.getInstance().GetInfoCount(); i++)
			{
				RechargeInfo info = RechargeInfoManager.getInstance().GetInfo(i);
				if (info != null)
				{
					GameObject goItem = Instantiate(Resources.Load("Prefabs/RechargeItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
					goItem.name = "RechargeItemContainer" + i;
					goItem.transform.parent = gridGo.transform;
					goItem.transform.localScale = new Vector3(1, 1, 1);
					goItem.transform.localPosition = new Vector3(0, 0, 0);

					int nPurTimes = int.Parse(uInfo.RechargeTimes.Split('|')[i]);
					// A row never bought, other than row 1, gets the first-purchase offer: the
					// bonus shown equals Param1, so the amount doubles, and RecomSprite or
					// OnceSprite marks it. Example: RechargeTimes "0|3|0" gives row 2 the
					// first-purchase text and row 1 the normal one.
					if (nPurTimes == 0 && i > 1)
					{
						goItem.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = "[EBE2DC]首次购买" + info.Param1 + "钻[-]" + (info.Param1 != 0 ? ("\n[E6CED2]赠送" + info.Param1 + "钻[-]") : string.Empty);
						goItem.transform.FindChild("RecomSprite").gameObject.SetActive(info.IsRecom);
						goItem.transform.FindChild("OnceSprite").gameObject.SetActive(!info.IsRecom);
					}
					else
					{
						goItem.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = "[EBE2DC]购买" + info.Param1 + "钻[-]" + (info.Param2 != 0 ? ("\n[E6CED2]赠送" + info.Param2 + "钻[-]") : string.Empty);
						// Only row 1 can show the recommended mark in this branch.
						goItem.transform.FindChild("RecomSprite").gameObject.SetActive(i <= 1 && info.IsRecom);
						goItem.transform.FindChild("OnceSprite").gameObject.SetActive(false);
					}
					goItem.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "￥" + info.Price;
					// The index label is how OnRechargeItemClick finds the row again.
					goItem.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString();
					UIEventListener.Get(goItem).onClick = OnRechargeItemClick;

					gridGo.GetComponent<UIGrid>().AddChild(goItem.transform);
					gridGo.GetComponent<UIGrid>().repositionNow = true;
				}
			}

			StartCoroutine(ResetScrollBar());
		}
	}

	public void ResetRechargeInfoList()
	{
		UserInfo uInfo = UserInfoManager.getInstance().GetInfo();
		if (uInfo != null)
		{
			scrollViewGo.GetComponent<UIScrollView>().verticalScrollBar.value = 0;

			for (int i = 1; i < RechargeInfoManager.getInstance().GetInfoCount(); i++)
			{
				RechargeInfo info = RechargeInfoManager.getInstance().GetInfo(i);
				if (info != null)
				{
					// Assumes grid child i - 1 is row i, which holds when InitRechargeInfoList
					// created an item for every row from 1 up, in order.
					GameObject goItem = gridGo.transform.GetChild(i - 1).gameObject;
					int nPurTimes = int.Parse(uInfo.RechargeTimes.Split('|')[i]);
					if (nPurTimes == 0 && i > 1)
					{
						goItem.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = "[EBE2DC]首次购买" + info.Param1 + "钻[-]" + (info.Param1 != 0 ? ("\n[E6CED2]赠送" + info.Param1 + "钻[-]") : string.Empty);
						goItem.transform.FindChild("RecomSprite").gameObject.SetActive(info.IsRecom);
						goItem.transform.FindChild("OnceSprite").gameObject.SetActive(!info.IsRecom);
					}
					else
					{
						goItem.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = "[EBE2DC]购买" + info.Param1 + "钻[-]" + (info.Param2 != 0 ? ("\n[E6CED2]赠送" + info.Param2 + "钻[-]") : string.Empty);
						goItem.transform.FindChild("RecomSprite").gameObject.SetActive(i <= 1 && info.IsRecom);
						goItem.transform.FindChild("OnceSprite").gameObject.SetActive(false);
					}
				}
			}

			StartCoroutine(ResetScrollBar());
		}
	}

	//充值：现金支付，付款后加钻石（首次购买的赠送按档位显示的算）
	void OnRechargeItemClick(GameObject go)
	{
		int i = int.Parse(go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text);
		RechargeInfo info = RechargeInfoManager.getInstance().GetInfo(i);
		if (AVOSCloudReq.instance.Pay(info.Price, info.Param1 + "钻"))
		{
			UserInfo uInfo = UserInfoManager.getInstance().GetInfo();
			string[] arrTimes = uInfo.RechargeTimes.Split('|');
			int nPurTimes = int.Parse(arrTimes[i]);
			// Matches the text shown: with Param1 60 and Param2 6, a first purchase of row 2 adds
			// 120 diamonds and later ones add 66.
			uInfo.Diamond += info.Param1 + (nPurTimes == 0 && i > 1 ? info.Param1 : info.Param2);
			arrTimes[i] = (nPurTimes + 1).ToString();
			// The raised count is joined back with '|', so the next click and the relabel both see
			// it.
			uInfo.RechargeTimes = string.Join("|", arrTimes);
			uInfo.Cash += info.Price;
			// The first recharge makes the first-recharge gift claimable.
			if (uInfo.FirstRechargeStatus == -1)
			{
				uInfo.FirstRechargeStatus = 0;
			}
			AVOSCloudReq.instance.UpdateUserInfo(uInfo, false);
			// Relabels the existing items instead of rebuilding them, so a row that offered the
			// first purchase switches to the normal text.
			ResetRechargeInfoList();
		}
	}

	void OnVipClick(GameObject go)
	{
		VIPPopup.Popup("UI Root/VIPPanel", SceneManager.UI.UI_RECHARGE_TYPE_VIP);
	}

	void OnBackClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_MAIN);
	}

	public void Release()
	{
		ReleaseRechargeList();

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}


	public void ReleaseRechargeList()
	{
		// Removes each item from the grid before destroying it.
		for (int i = 0; i < gridGo.transform.childCount; i++)
		{
			GameObject go = gridGo.transform.GetChild(i).gameObject;
			gridGo.GetComponent<UIGrid>().RemoveChild(go.transform);
			Destroy(go);
		}
	}

	//重置ScrollView
	IEnumerator ResetScrollBar()
	{
		// Sets the scroll bar to 0 again after a second, once the grid has had time to reposition.
		yield return new WaitForSeconds(1.0f);
		scrollViewGo.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
	}
}
