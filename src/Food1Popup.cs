/*
 * Shows the popup for eating one owned food item. InitProp reads the shop entry, fills the labels
 * from FoodListScene's power and HP values, and shows the use button only while the player's power
 * is under the food's limit. Using the food or closing the popup hands it back to
 * FoodListScene.CloseFood.
 */
using UnityEngine;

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
		// 引导1003指的就是使用按钮
		guide1003 = useButton.gameObject;
		UIEventListener.Get(useButton.gameObject).onClick = OnUseClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}
	
	/// <summary>
	/// Eats one: power and extra HP rise by the food's values, the player and the food are saved
	/// (the food's reply refreshes the list's counts), and the popup closes.
	/// </summary>
	private void OnUseClick(GameObject go)
	{
		UserInfo info = UserInfoManager.getInstance().GetInfo();
		info.Power += FoodListScene.instance.GetPower(Name);
		info.ExtraHP += FoodListScene.instance.GetHP(Name);
		AVOSCloudReq.instance.UpdateUserInfo(info);
		MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByID(ID);
		// The owned record is found by the shop ID, so the player must hold this prop. The count
		// drops by exactly one per use.
		myPropInfo.Count--;
		AVOSCloudReq.instance.UpdatePropInfo(myPropInfo);
		FoodListScene.instance.CloseFood(gameObject);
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
			titleLabel.text = Name;
			foodSprite.spriteName = Name;
			powerLabel.text = "体力+" + FoodListScene.instance.GetPower(Name).ToString();
			hpLabel.text = "战力+" + FoodListScene.instance.GetHP(Name).ToString();
			
			UserInfo info = UserInfoManager.getInstance().GetInfo();
			if (info != null)
			{
				// The power limit is checked only here, when the popup opens. If there is no user
				// info, the button's visibility is left as it was.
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
