/*
 * Shows the popup for buying food from the shop. InitProp chooses coin or diamond pricing and
 * starts the count at 1. The add and subtract buttons change the count, and UpdatePropPrice
 * recomputes the total. The buy click passes everything to GameInfoManager.BuyProp and closes the
 * popup only when it returns true.
 */
using UnityEngine;

public class Food2Popup : MonoBehaviour {

	public static Food2Popup instance;
	
	private string strPriceType;
	public string PriceType
	{
		get
		{
			return strPriceType;
		}
		set
		{
			strPriceType = value;
		}
	}
	
	private int nID;
	public int ID
	{
		get
		{
			return nID;
		}
		set
		{
			nID = value;
		}
	}
	
	private string strName;
	public string Name
	{
		get
		{
			return strName;
		}
		set
		{
			strName = value;
		}
	}
	
	private string strIntro;
	public string Intro
	{
		get
		{
			return strIntro;
		}
		set
		{
			strIntro = value;
		}
	}
	
	private long lPrice;
	public long Price
	{
		get
		{
			return lPrice;
		}
		set
		{
			lPrice = value;
		}
	}
	
	private int nCount;
	public int Count
	{
		get
		{
			return nCount;
		}
		set
		{
			nCount = value;
		}
	}
	
	private long lAllPrice;
	public long AllPrice
	{
		get
		{
			return lAllPrice;
		}
		set
		{
			lAllPrice = value;
		}
	}
	
	public UILabel titleLabel;
	public UISprite foodSprite;
	public UILabel powerLabel;
	public UILabel hpLabel;
	public UISprite priceTypeSprite;
	public UILabel priceLabel;
	public UIInput countInput;

	void Awake()
	{
		instance = this;
		UIEventListener.Get(transform.FindChild("AddBtSprite").gameObject).onClick = OnAddClick;
		UIEventListener.Get(transform.FindChild("SubBtSprite").gameObject).onClick = OnSubClick;
		UIEventListener.Get(transform.FindChild("BuyBtSprite").gameObject).onClick = OnBuyClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}
	
	private void OnAddClick(GameObject go)
	{
		Count++;
		// The count has no upper bound.
		UpdatePropPrice();
	}
	
	private void OnSubClick(GameObject go)
	{
		// The count never goes below 1, so a purchase is always for at least one item.
		if(Count > 1)
		{
			Count--;
			UpdatePropPrice();
		}
	}
	
	/// <summary>
	/// The popup closes once bought; the food's reply refreshes the list's counts.
	/// </summary>
	private void OnBuyClick(GameObject go)
	{
		// If BuyProp returns false the popup stays open, so the player can change the count or
		// close it.
		if(GameInfoManager.getInstance().BuyProp(ID, Name, Intro, Price, Count, PriceType, AllPrice))
		{
			FoodListScene.instance.CloseFood(gameObject);
		}
	}
	
	private void OnCloseClick(GameObject go)
	{
		FoodListScene.instance.CloseFood(gameObject);
	}
	
	public void InitProp(int nIndex)
	{
		ShopPropInfo propInfo = ShopPropInfoManager.getInstance().GetInfo (nIndex);
		if (propInfo != null)
		{
			ID = propInfo.ID;
			Name = propInfo.Name;
			Intro = propInfo.Intro;
			titleLabel.text = Name;
			foodSprite.spriteName = Name;
			powerLabel.text = "体力+" + FoodListScene.instance.GetPower(Name).ToString();
			hpLabel.text = "战力+" + FoodListScene.instance.GetHP(Name).ToString();
			
			// A coin price equal to 9999999999 makes the code skip to diamonds. If both prices
			// hold that value, PriceType and Price keep their earlier values.
			if(propInfo.CoinPrice != 9999999999)
			{
				PriceType = "金币";
				priceTypeSprite.spriteName = "icon_coin";
				Price = propInfo.CoinPrice;
				priceLabel.text = Price.ToString();
			}
			else if(propInfo.DiamondPrice != 9999999999)
			{
				PriceType = "钻石";
				priceTypeSprite.spriteName = "icon_diamond";
				Price = propInfo.DiamondPrice;
				priceLabel.text = Price.ToString();
			}
			
			Count = 1;
			UpdatePropPrice();
		}
	}
	
	public void UpdatePropPrice()
	{
		countInput.value = Count.ToString();
		// The total is the unit price times the count: 50 at a count of 3 gives 150. The count
		// field is rewritten from Count each time, so typed input is replaced here.
		AllPrice = Price * Count;
		priceLabel.text = AllPrice.ToString();
	}
}
