/*
 * Buys one unit of a shop prop from a popup. InitProp looks the prop up by shop index, shows its
 * name and sprite, picks the price for the given currency string and sets the total to price times
 * count. Buying hands every stored value to GameInfoManager.BuyProp; closing destroys the popup
 * and sets CurrentUI to UI_BATTLE_TYPE_BATTLE_SUCCESS_2.
 */
using UnityEngine;
using LitJson;

public class Prop2Popup : MonoBehaviour
{
	public static Prop2Popup instance;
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
	public UILabel priceLabel;
	public UISprite iconSprite;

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
			nameLabel.text =Name;
			Intro = shopPropInfo.Intro;
			// 判断价格类型
			switch (strPriceType) {
			// The two list types set no price, so Price keeps its earlier value, zero on a new
			// popup.
			case "热卖":
				break;
			case "所有":
				break;
			case "金币":
				// Only coin and diamond prices change the currency icon; fame and cash leave it as
				// it was.
				iconSprite.spriteName = "icon_coin";
				Price = shopPropInfo.CoinPrice;
				break;
			case "钻石":
				iconSprite.spriteName = "icon_diamond";
				Price = shopPropInfo.DiamondPrice;
				break;
			case "声望":
				Price = shopPropInfo.FamePrice;
				break;
			case "现金":
				Price = shopPropInfo.CashPrice;
				break;
			}
			priceLabel.text = Price.ToString ();
			// Count is always 1 here, so AllPrice equals Price.
			Count = 1;
			UpdatePropPrice ();
		}

		// The buttons are wired even when the shop index finds no prop.
		UIEventListener.Get (transform.FindChild ("BuyBtSprite").gameObject).onClick = OnBuyClick;
		UIEventListener.Get (transform.FindChild ("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	/// <summary>
	/// Spends the price and adds the balls; the GET_PROPINFOLIST reply closes this popup and
	/// refreshes the catch popup's slots. Too little money is refused with a tip.
	/// </summary>
	private void OnBuyClick (GameObject go)
	{
		GameInfoManager.getInstance ().BuyProp (ID, Name, Intro, Price, Count, PriceType, AllPrice);
	}

	private void OnCloseClick (GameObject go)
	{
		// Destroy takes effect at the end of the frame, so the line after it still runs.
		Destroy (gameObject);
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_BATTLE_SUCCESS_2;
	}
	
	public void UpdatePropPrice ()
	{
		// Price and Count are both read at call time; e.g. price 300 at count 1 gives 300.
		AllPrice = Price * Count;
	}
}
