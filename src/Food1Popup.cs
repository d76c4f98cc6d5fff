using UnityEngine;

/// <summary>
/// Popup for using a food item from the shop list.
/// </summary>
public class Food1Popup : MonoBehaviour {

	public static Food1Popup instance;
	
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
	
	public UIButton useButton;
	
	public UILabel titleLabel;
	public UISprite foodSprite;
	public UILabel powerLabel;
	public UILabel hpLabel;
	
	public GameObject guide1003;

	void Awake()
	{
		instance = this;
	}
	
	public void InitProp(int nIndex)
	{
		ShopPropInfo propInfo = ShopPropInfoManager.getInstance().GetInfo (nIndex);
		if (propInfo != null)
		{
			ID = propInfo.ID;
			Name = propInfo.Name;
			titleLabel.text = Name;
			foodSprite.spriteName = Name;
			powerLabel.text = "体力+" + FoodListScene.instance.GetPower(Name).ToString();
			hpLabel.text = "战力+" + FoodListScene.instance.GetHP(Name).ToString();
			
			UserInfo info = UserInfoManager.getInstance().GetInfo();
			if (info != null)
			{
				// Use is offered only while power is below the food's limit, for example power 90
				// against a limit of 100; with no user info the button keeps its last state.
				if (info.Power < FoodListScene.instance.GetLimitPower(Name))
				{
					useButton.gameObject.SetActive(true);
				}
				else
				{
					useButton.gameObject.SetActive(false);
				}
			}
		}
	}
}
