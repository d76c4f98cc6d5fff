/*
 * Shows the rewards of a won battle and credits them to the player in the same pass. Init first
 * empties every slot through InitReward. It then checks each reward count held by
 * ForestScene.instance in a fixed order. Each positive count writes an icon and "+N" into a slot,
 * sets the name label, and adds the amount to the player's records, pushing changes through
 * AVOSCloudReq. HP, Exp and Diamond all write slot 1, Crystal writes slot 2, and the four stones
 * share slots 3 and 4; the continue button is wired last to BattleScene.instance.OnBackClick.
 */
using UnityEngine; 
using System;

/// <summary>
/// 战斗胜利弹出框1
/// </summary>
public class BattleSuccess1Popup : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the popup that awoke last, so other scripts can call Init on it.
	/// </summary>
	public static BattleSuccess1Popup instance;
	/// <summary>
	/// 奖励道具1图片
	/// </summary>
	public UISprite prop1Sprite;
	/// <summary>
	/// 奖励道具2图片
	/// </summary>
	public UISprite prop2Sprite;
	/// <summary>
	/// 奖励道具3图片
	/// </summary>
	public UISprite prop3Sprite;
	/// <summary>
	/// 奖励道具4图片
	/// </summary>
	public UISprite prop4Sprite;
	/// <summary>
	/// 奖励道具1文字
	/// </summary>
	public UILabel prop1Label;
	/// <summary>
	/// 奖励道具2文字
	/// </summary>
	public UILabel prop2Label;
	/// <summary>
	/// 奖励道具3文字
	/// </summary>
	public UILabel prop3Label;
	/// <summary>
	/// 奖励道具4文字
	/// </summary>
	public UILabel prop4Label;
	/// <summary>
	/// 道具名称文字
	/// </summary>
	public UILabel propNameLabel;
	/// <summary>
	/// 新手引导NGUI
	/// </summary>
	public GameObject guide1038;
	
	void Awake ()
	{
		instance = this;
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init ()
	{
		// Must run before the checks below: stone slots are picked by testing whether a label is
		// still empty, so leftover text from an earlier battle would hide new stones.
		InitReward ();
		
		// HP, Exp and Diamond share slot 1 and the name label, so when more than one is positive
		// the one checked last is what stays shown, although each is still credited.
		if (ForestScene.instance.HP > 0)
		{
			prop1Sprite.spriteName = "icon_hp";
			prop1Label.text = "+" + ForestScene.instance.HP;
			propNameLabel.text = "战力";
			UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
			// With no loaded user info the HP reward is shown but not credited.
			if(userInfo != null)
			{
				userInfo.ExtraHP += ForestScene.instance.HP;
				// Pushes the whole user record after the local change; Diamond below pushes again
				// on its own, so a battle giving both sends two updates.
				AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
			}
		}
		
		if (ForestScene.instance.Exp > 0)
		{
			prop1Sprite.spriteName = "icon_exp";
			prop1Label.text = "+" + ForestScene.instance.Exp;
			propNameLabel.text = "经验值";
			GameInfo gameInfo = GameInfoManager.getInstance().GetInfo();
			// Exp only changes the local GameInfo; no request is sent for it here.
			gameInfo.ExtraExp += ForestScene.instance.Exp;
		}
		
		if (ForestScene.instance.Diamond > 0)
		{
			prop1Sprite.spriteName = "icon_diamond";
			prop1Label.text = "+" + ForestScene.instance.Diamond;
			propNameLabel.text = "钻石";
			UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
			if(userInfo != null)
			{
				userInfo.Diamond += ForestScene.instance.Diamond;
				AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
			}
		}
		
		if (ForestScene.instance.Crystal > 0)
		{
			// The sprite name is the prop's own name, the same string used to look up the player's
			// prop record.
			prop2Sprite.spriteName = "进化水晶";
			prop2Label.text = "+" + ForestScene.instance.Crystal;
			propNameLabel.text = "进化水晶";
			// An existing record gets both Count and AllCount raised by the reward; with no
			// record, a new one is created from the shop entry of the same name, with the reward
			// amount passed in two places.
			MyPropInfo myPropInfo1 = MyPropInfoManager.getInstance().GetInfoByName("进化水晶");
			if (myPropInfo1 != null)
			{
				myPropInfo1.Count += ForestScene.instance.Crystal;
				myPropInfo1.AllCount += ForestScene.instance.Crystal;
				AVOSCloudReq.instance.UpdatePropInfo(myPropInfo1, AVOSCloudReq.SubCmdType.SUB_CMD_NULL);
			}
			else
			{
				ShopPropInfo shopPropInfo1 = ShopPropInfoManager.getInstance().GetInfoByName("进化水晶");
				AVOSCloudReq.instance.AddPropInfo(shopPropInfo1.ID, 1, shopPropInfo1.Name, shopPropInfo1.Intro,
				                            	  shopPropInfo1.Price, ForestScene.instance.Crystal, 0, 0, 0, 0, 0,
				                            	  ForestScene.instance.Crystal);
			}
		}
		
		// Stones take slot 3 if its label is empty, else slot 4 if that is empty; a stone finding
		// both taken is not shown but is still credited below. Example: WindStone 2, FireStone 3,
		// SoilStone 1 gives slot 3 "+2", slot 4 "+3", soil hidden, and the name label left at
		// "火之石".
		if (ForestScene.instance.WindStone > 0)
		{
			if (prop3Label.text.Equals(String.Empty))
			{
				prop3Sprite.spriteName = "风之石";
				prop3Label.text = "+" + ForestScene.instance.WindStone;
				propNameLabel.text = "风之石";
			}
			else
			{
				if (prop4Label.text.Equals(String.Empty))
				{
					prop4Sprite.spriteName = "风之石";
					prop4Label.text = "+" + ForestScene.instance.WindStone;
					propNameLabel.text = "风之石";
				}
			}
			// Crediting happens whether or not a slot was free.
			MyPropInfo myPropInfo1 = MyPropInfoManager.getInstance().GetInfoByName("风之石");
			if (myPropInfo1 != null)
			{
				myPropInfo1.Count += ForestScene.instance.WindStone;
				myPropInfo1.AllCount += ForestScene.instance.WindStone;
				AVOSCloudReq.instance.UpdatePropInfo(myPropInfo1, AVOSCloudReq.SubCmdType.SUB_CMD_NULL);
			}
			else
			{
				ShopPropInfo shopPropInfo1 = ShopPropInfoManager.getInstance().GetInfoByName("风之石");
				AVOSCloudReq.instance.AddPropInfo(shopPropInfo1.ID, 1, shopPropInfo1.Name, shopPropInfo1.Intro,
				                            	  shopPropInfo1.Price, ForestScene.instance.WindStone, 0, 0, 0, 0, 0,
				                            	  ForestScene.instance.WindStone);
			}
		}
		
		// Checked after WindStone, so water falls to slot 4 when wind already holds slot 3.
		if (ForestScene.instance.WaterStone > 0)
		{
			if (prop3Label.text.Equals(String.Empty))
			{
				prop3Sprite.spriteName = "水之石";
				prop3Label.text = "+" + ForestScene.instance.WaterStone;
				propNameLabel.text = "水之石";
			}
			else
			{
				if (prop4Label.text.Equals(String.Empty))
				{
					prop4Sprite.spriteName = "水之石";
					prop4Label.text = "+" + ForestScene.instance.WaterStone;
					propNameLabel.text = "水之石";
				}
			}
			MyPropInfo myPropInfo1 = MyPropInfoManager.getInstance().GetInfoByName("水之石");
			if (myPropInfo1 != null)
			{
				myPropInfo1.Count += ForestScene.instance.WaterStone;
				myPropInfo1.AllCount += ForestScene.instance.WaterStone;
				AVOSCloudReq.instance.UpdatePropInfo(myPropInfo1, AVOSCloudReq.SubCmdType.SUB_CMD_NULL);
			}
			else
			{
				ShopPropInfo shopPropInfo1 = ShopPropInfoManager.getInstance().GetInfoByName("水之石");
				AVOSCloudReq.instance.AddPropInfo(shopPropInfo1.ID, 1, shopPropInfo1.Name, shopPropInfo1.Intro,
				                            	  shopPropInfo1.Price, ForestScene.instance.WaterStone, 0, 0, 0, 0, 0,
				                            	  ForestScene.instance.WaterStone);
			}
		}
		
		if (ForestScene.instance.FireStone > 0)
		{
			if (prop3Label.text.Equals(String.Empty))
			{
				prop3Sprite.spriteName = "火之石";
				prop3Label.text = "+" + ForestScene.instance.FireStone;
				propNameLabel.text = "火之石";
			}
			else
			{
				if (prop4Label.text.Equals(String.Empty))
				{
					prop4Sprite.spriteName = "火之石";
					prop4Label.text = "+" + ForestScene.instance.FireStone;
					propNameLabel.text = "火之石";
				}
			}
			MyPropInfo myPropInfo1 = MyPropInfoManager.getInstance().GetInfoByName("火之石");
			if (myPropInfo1 != null)
			{
				myPropInfo1.Count += ForestScene.instance.FireStone;
				myPropInfo1.AllCount += ForestScene.instance.FireStone;
				AVOSCloudReq.instance.UpdatePropInfo(myPropInfo1, AVOSCloudReq.SubCmdType.SUB_CMD_NULL);
			}
			else
			{
				ShopPropInfo shopPropInfo1 = ShopPropInfoManager.getInstance().GetInfoByName("火之石");
				AVOSCloudReq.instance.AddPropInfo(shopPropInfo1.ID, 1, shopPropInfo1.Name, shopPropInfo1.Intro,
				                            	  shopPropInfo1.Price, ForestScene.instance.FireStone, 0, 0, 0, 0, 0,
				                            	  ForestScene.instance.FireStone);
			}
		}
		
		if (ForestScene.instance.SoilStone > 0)
		{
			if (prop3Label.text.Equals(String.Empty))
			{
				prop3Sprite.spriteName = "土之石";
				prop3Label.text = "+" + ForestScene.instance.SoilStone;
				propNameLabel.text = "土之石";
			}
			else
			{
				if (prop4Label.text.Equals(String.Empty))
				{
					prop4Sprite.spriteName = "土之石";
					prop4Label.text = "+" + ForestScene.instance.SoilStone;
					propNameLabel.text = "土之石";
				}
			}
			MyPropInfo myPropInfo1 = MyPropInfoManager.getInstance().GetInfoByName("土之石");
			if (myPropInfo1 != null)
			{
				myPropInfo1.Count += ForestScene.instance.SoilStone;
				myPropInfo1.AllCount += ForestScene.instance.SoilStone;
				AVOSCloudReq.instance.UpdatePropInfo(myPropInfo1, AVOSCloudReq.SubCmdType.SUB_CMD_NULL);
			}
			else
			{
				ShopPropInfo shopPropInfo1 = ShopPropInfoManager.getInstance().GetInfoByName("土之石");
				AVOSCloudReq.instance.AddPropInfo(shopPropInfo1.ID, 1, shopPropInfo1.Name, shopPropInfo1.Intro,
				                            	  shopPropInfo1.Price, ForestScene.instance.SoilStone, 0, 0, 0, 0, 0,
				                            	  ForestScene.instance.SoilStone);
			}
		}

		// 继续：回到森林
		UIEventListener.Get(guide1038).onClick = BattleScene.instance.OnBackClick;
	}
	
	/// <summary>
	/// Resets all four icons, their counts and the name label to empty strings; Init relies on an
	/// empty label text as the free-slot marker.
	/// </summary>
	private void InitReward()
	{
		prop1Sprite.spriteName = String.Empty;
		prop2Sprite.spriteName = String.Empty;
		prop3Sprite.spriteName = String.Empty;
		prop4Sprite.spriteName = String.Empty;
		prop1Label.text = String.Empty;
		prop2Label.text = String.Empty;
		prop3Label.text = String.Empty;
		prop4Label.text = String.Empty;
		propNameLabel.text = String.Empty;
	}
}
