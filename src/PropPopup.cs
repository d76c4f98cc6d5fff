/*
 * Runs the shop purchase popup with a chosen count. Popup opens the panel and calls InitProp with
 * the index, ID and currency parsed from the tapped row's labels; InitProp fills the name, intro
 * and unit price and resets the count to 1. The add and subtract buttons change Count and
 * recompute the total: two props are priced per unit from a rising table offset by the user's
 * earlier purchases, and all others cost price times count. Buying passes every value to
 * GameInfoManager.BuyProp.
 */
using UnityEngine;
using LitJson;

public class PropPopup : MonoBehaviour
{
	public static PropPopup instance;
	private string strPriceType;
	private int nIndex;
	private int nID;
	private string strName;
	private string strIntro;
	private long lPrice;
	private int nCount;
	private long lAllPrice;
	public UISprite sprite;
	public UILabel nameLabel;
	public UILabel introLabel;
	public UILabel priceLabel;
	public UILabel allPriceLabel;
	public UIInput countInput;

	public string PriceType {
		get {
			return strPriceType;
		}
		set {
			strPriceType = value;
		}
	}

	public int Index {
		get {
			return nIndex;
		}
		set {
			nIndex = value;
		}
	}

	public int ID {
		get {
			return nID;
		}
		set {
			nID = value;
		}
	}

	public string Name {
		get {
			return strName;
		}
		set {
			strName = value;
		}
	}

	public string Intro {
		get {
			return strIntro;
		}
		set {
			strIntro = value;
		}
	}

	public long Price {
		get {
			return lPrice;
		}
		set {
			lPrice = value;
		}
	}

	public int Count {
		get {
			return nCount;
		}
		set {
			nCount = value;
		}
	}

	public long AllPrice {
		get {
			return lAllPrice;
		}
		set {
			lAllPrice = value;
		}
	}

	void Awake ()
	{
		instance = this;
		// The buttons are wired once, in Awake, so InitProp can be called again without adding
		// handlers.
		UIEventListener.Get (transform.FindChild ("AddBtSprite").gameObject).onClick = OnAddClick;
		UIEventListener.Get (transform.FindChild ("SubBtSprite").gameObject).onClick = OnSubClick;
		UIEventListener.Get (transform.FindChild ("BuyBtSprite").gameObject).onClick = OnBuyClick;
		UIEventListener.Get (transform.FindChild ("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	/// <summary>
	/// Opens the popup under a shop's panel for the shop row tapped (its IndexLabel, IDLabel and
	/// PriceTypeLabel).
	/// </summary>
	public static void Popup (string strPanelPath, GameObject itemGo)
	{
		// instance is read after the panel opens, so it refers to whichever PropPopup last ran
		// Awake.
		GameInfoManager.getInstance ().PopupPanel (strPanelPath, "PropPopupPanel");
		// The index and ID labels must hold integers; int.Parse throws FormatException otherwise.
		instance.InitProp (int.Parse (itemGo.transform.FindChild ("IndexLabel").GetComponent<UILabel> ().text),
			int.Parse (itemGo.transform.FindChild ("IDLabel").GetComponent<UILabel> ().text),
			itemGo.transform.FindChild ("PriceTypeLabel").GetComponent<UILabel> ().text);
	}

	private void OnAddClick (GameObject go)
	{
		// There is no upper limit on the count.
		Count++;
		UpdatePropPrice ();
	}

	private void OnSubClick (GameObject go)
	{
		// The count never goes below 1.
		if (Count > 1) {
			Count--;
			UpdatePropPrice ();
		}
	}

	/// <summary>
	/// The reply to the prop's save closes the popup (AVOSCloudReq, MAIN_CMD_GET_PROPINFOLIST).
	/// </summary>
	private void OnBuyClick (GameObject go)
	{
		GameInfoManager.getInstance ().BuyProp (ID, Name, Intro, Price, Count, PriceType, AllPrice);
	}

	/// <summary>
	/// Back to the shop it was opened from: the main screen's shop popup, or the shop screen.
	/// </summary>
	private void OnCloseClick (GameObject go)
	{
		// Destroy is deferred to the end of the frame; the scene decides whether closing returns
		// to the main screen's shop popup or to no popup.
		Destroy (gameObject);
		if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_MAIN) {
			SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_SHOP;
		} else {
			SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		}
	}
	
	public void InitProp (int nIndex, int nID, string strPriceType)
	{
		Index = nIndex;
		ID = nID;
		PriceType = strPriceType;
		ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance ().GetInfo (nIndex);
		if (shopPropInfo != null) {
			Name = shopPropInfo.Name;
			sprite.spriteName = Name;
			nameLabel.text = Name;
			// One chained assignment stores the intro and shows it.
			introLabel.text = Intro = shopPropInfo.Intro;
			// 判断价格类型
			switch (strPriceType) {
			// The two list types set no price, so Price keeps its earlier value.
			case "热卖":
				break;
			case "所有":
				break;
			case "金币":
				Price = shopPropInfo.CoinPrice;
				break;
			case "钻石":
				Price = shopPropInfo.DiamondPrice;
				break;
			case "声望":
				Price = shopPropInfo.FamePrice;
				break;
			case "现金":
				Price = shopPropInfo.CashPrice;
				break;
			}
			// These two props are shown as a range up to 500 because their unit cost climbs to
			// 500, e.g. Price 50 shows "50 ~ 500".
			if (Name.Equals ("精灵雷达") || Name.Equals ("冒险证书")) {
				if (Price < 500) {
					priceLabel.text = Price + " ~ 500";
				} else {
					priceLabel.text = Price.ToString ();
				}
			} else {
				priceLabel.text = Price.ToString ();
			}
			// Each InitProp restarts at a count of 1.
			Count = 1;
			UpdatePropPrice ();
		}
	}
	
	public void UpdatePropPrice ()
	{
		// The input mirrors Count; the total comes from the name-based calculation below.
		countInput.value = Count.ToString ();
		AllPrice = UpdatePropPrice (Name);
		allPriceLabel.text = AllPrice.ToString ();
	}
	
	public long UpdatePropPrice (string strPropName)
	{
		// AllPrice is reset before summing and is both set and returned.
		AllPrice = 0;
		if (strPropName.Equals ("精灵雷达")) {
			int[] priceArray = new int[]{ 50, 100, 200, 300, 400, 500 };
			UserInfo userInfo = UserInfoManager.getInstance ().GetInfo ();
			for (int i = 0; i < Count; i++) {
				// Unit i costs the table step at i plus the user's earlier purchases, capped at
				// 500: with BuyPropCount1 = 2 and Count 3 the total is 200 + 300 + 400 = 900; with
				// 4 it is 400 + 500 + 500 = 1400. Six or more earlier purchases price every unit
				// at 500.
				if (i + userInfo.BuyPropCount1 < priceArray.Length && userInfo.BuyPropCount1 < priceArray.Length) {
					AllPrice += priceArray [i + userInfo.BuyPropCount1];
				} else {
					AllPrice += priceArray [priceArray.Length - 1];
				}
			}
		} else if (strPropName.Equals ("冒险证书")) {
			int[] priceArray = new int[]{ 50, 100, 200, 300, 400, 500 };
			UserInfo userInfo = UserInfoManager.getInstance ().GetInfo ();
			// Same tiering as above, offset by BuyPropCount2 instead.
			for (int i = 0; i < Count; i++) {
				if (i + userInfo.BuyPropCount2 < priceArray.Length && userInfo.BuyPropCount2 < priceArray.Length) {
					AllPrice += priceArray [i + userInfo.BuyPropCount2];
				} else {
					AllPrice += priceArray [priceArray.Length - 1];
				}
			}
		} else {
			// Every other prop costs the same per unit, so the total is Price × Count.
			AllPrice = Price * Count;
		}
		return AllPrice; 
	}
}
