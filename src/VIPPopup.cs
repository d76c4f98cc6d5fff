/*
 * Shows the VIP monthly card and sells it. Popup opens the panel and calls InitProp with the shop
 * table's last row priced in cash; InitProp fills the name, icon and price and wires the buttons.
 * OnBuyClick pays, grants VIP and the card as a prop, then refreshes the buttons.
 * UpdateButtonStatus reads the user's remaining VIP days to decide whether buying is still
 * offered.
 */
using UnityEngine;
using telbevio;

public class VIPPopup : MonoBehaviour
{
	public static VIPPopup instance;

	string strPriceType;
	public string PriceType { get { return strPriceType; } set { strPriceType = value; } }

	int nIndex;
	public int Index { get { return nIndex; } set { nIndex = value; } }

	int nID;
	public int ID { get { return nID; } set { nID = value; } }

	string strName;
	public string Name { get { return strName; } set { strName = value; } }

	string strIntro;
	public string Intro { get { return strIntro; } set { strIntro = value; } }

	long lPrice;
	public long Price { get { return lPrice; } set { lPrice = value; } }

	int nCount;
	public int Count { get { return nCount; } set { nCount = value; } }

	long lAllPrice;
	public long AllPrice { get { return lAllPrice; } set { lAllPrice = value; } }

	public UISprite sprite;

	public UILabel priceLabel;
	public UIInput countInput;
	public UISprite plusBtSprite;
	public UISprite reduceBtSprite;
	public UISprite buyBtSprite;
	public UILabel vipLeftDayLabel;

	public GameObject guide1069;
	public GameObject guide1070;

	void Awake()
	{
		instance = this;
	}

	//物品信息要么是所有的，要么是带类型的（金币、钻石、声望、现金）
	public void InitProp(int nIndex, int nID, string strPriceType)
	{
		Index = nIndex;
		ID = nID;
		PriceType = strPriceType;

		ShopPropInfo info = ShopPropInfoManager.getInstance().GetInfo(nIndex);
		if (info != null)
		{
			Name = info.Name;
			sprite.spriteName = Name;
			Intro = info.Intro;

			// For "热卖" and "所有", Price is not set and keeps whatever value it already held.
			switch (strPriceType)
			{
				case ("热卖"):
					break;
				case ("所有"):
					break;
				case ("金币"):
					Price = info.CoinPrice;
					break;
				case ("钻石"):
					Price = info.DiamondPrice;
					break;
				case ("声望"):
					Price = info.FamePrice;
					break;
				case ("现金"):
					Price = info.CashPrice;
					break;
			}

			// Count is fixed at 1 and the count field is disabled, so AllPrice equals Price.
			Count = 1;
			UpdatePropPrice();
			// Runs after UpdatePropPrice, so the price label ends up with the VIP text rather than
			// the bare number.
			UpdateButtonStatus();
			countInput.enabled = false;
		}

		UIEventListener.Get(buyBtSprite.gameObject).onClick = OnBuyClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	//弹出VIP月卡：主界面(UI_MAIN_TYPE_VIP)或充值界面(UI_RECHARGE_TYPE_VIP)
	public static void Popup(string strPanelPath, SceneManager.UI ui)
	{
		GameInfoManager.getInstance().PopupPanel(strPanelPath, "VIPPopupPanel");
		SceneManager.instance.CurrentUI = ui;
		// The VIP card is the shop table's last row, sold for cash.
		int nIndex = ShopPropInfoManager.getInstance().GetInfoCount() - 1;
		// Relies on instance, set in Awake, already pointing at the panel that PopupPanel just
		// showed.
		instance.InitProp(nIndex, ShopPropInfoManager.getInstance().GetInfo(nIndex).ID, "现金");
	}

	//购买：现金支付，付款后成为30天VIP；月卡记入道具，其回复在充值界面关闭本面板
	void OnBuyClick(GameObject go)
	{
		// Nothing changes unless Pay returns true.
		if (AVOSCloudReq.instance.Pay(AllPrice, Name))
		{
			UserInfo uInfo = UserInfoManager.getInstance().GetInfo();
			// The monthly card is the one VIP tier: VIP 1 for 30 days ("30元/30天").
			uInfo.VipID = 1;
			uInfo.VipLeftDay = 30;
			AVOSCloudReq.instance.UpdateUserInfo(uInfo, false);
			GameInfoManager.getInstance().GetReward("道具", ID, Count);
			// With VipLeftDay now 30, this disables buy, plus and minus and marks the card as
			// bought.
			UpdateButtonStatus();
		}
	}

	void OnCloseClick(GameObject go)
	{
		StartCoroutine(TweenManager.instance.OnTweenClose(gameObject, 0f, true));
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(gameObject);
	}

	public void UpdatePropPrice()
	{
		countInput.value = Count.ToString();

		AllPrice = Price * Count;
		priceLabel.text = AllPrice.ToString();
	}

	public void UpdateButtonStatus()
	{
		UserInfo uInfo = UserInfoManager.getInstance().GetInfo();
		if (uInfo != null)
		{
			vipLeftDayLabel.text = "剩余：" + uInfo.VipLeftDay + " 天";
			// Any remaining day blocks a second purchase; at 0 or below only the label changes,
			// and the buttons keep their state.
			if (uInfo.VipLeftDay > 0)
			{
				buyBtSprite.GetComponent<UIButton>().isEnabled = false;
				plusBtSprite.GetComponent<UIButton>().isEnabled = false;
				reduceBtSprite.GetComponent<UIButton>().isEnabled = false;
				priceLabel.text = "[b]¥[/b] 30元/30天(已购买)";
			}
			else if (uInfo.VipLeftDay <= 0)
			{
				priceLabel.text = "[b]¥[/b] 30元/30天(未购买)";
			}
		}

	}
}
