/*
 * Shows and runs the training step of one owned pet: it displays the current and next training
 * level, the materials and coins needed against what the player holds, and a success rate that
 * extra diamonds raise. Init stores the pet index, fills the view through UpdatePetInfo and wires
 * the buttons. The plus, minus and full buttons change Diamond and call UpdateSuccessRate, which
 * recomputes AllSuccessRate and the button states. Training spends everything before a random roll
 * against AllSuccessRate, then either sends the raised level to the server or refreshes the view.
 */
using UnityEngine;
using telbevio;

public class TrainPopup : MonoBehaviour
{
	public static TrainPopup instance;

	//左上和右上
	public UISprite faceBgSprite;
	public UISprite faceSprite;

	//左中
	public UILabel currentLvLabel;
	public UILabel nextLvLabel;

	public UILabel currentHpPercentLabel;
	public UILabel nextHpPercentLabel;

	//左下 数量是修改的重点
	public UILabel windStoneLabel;
	public UILabel waterStoneLabel;
	public UILabel fireStoneLabel;
	public UILabel soilStoneLabel;
	public UILabel crystalLabel;
	public UILabel coinLabel;

	public UILabel diamondLabel;

	//右中
	public UILabel successRateLabel;

	//右下按钮
	public UIButton trainButton;
	public UIButton plusButton;
	public UIButton reduceButton;
	public UIButton fullButton;

	//左上
	public UISprite level1Sprite;
	public UISprite level2Sprite;
	public UISprite level3Sprite;

	public GameObject guide1043;
	public GameObject guide1044;

	public GameObject guide1078;
	public GameObject guide1079;

	/// <summary>
	/// Position of the pet in MyPetInfoManager; every lookup here reads the pet again by this index
	/// rather than keeping a copy.
	/// </summary>
	int nIndex;
	public int Index { get { return nIndex; } set { nIndex = value; } }

	int nDiamond;   //钻石个数
	public int Diamond { get { return nDiamond; } set { nDiamond = value; } }

	int nExtraSuccessRate; //额外增加的成功机率
	public int ExtraSuccessRate { get { return nExtraSuccessRate; } set { nExtraSuccessRate = value; } }

	/// <summary>
	/// The next level's table rate plus ExtraSuccessRate, capped at 100; OnTrainClick rolls against
	/// it.
	/// </summary>
	int nAllSuccessRate; //所有成功率
	public int AllSuccessRate { get { return nAllSuccessRate; } set { nAllSuccessRate = value; } }

	void Awake()
	{
		instance = this;
	}

	public void Init(int nIndex)
	{
		//更新宠物信息
		Index = nIndex;
		UpdatePetInfo(Index);

		UIEventListener.Get(trainButton.gameObject).onClick = OnTrainClick;
		UIEventListener.Get(plusButton.gameObject).onClick = OnPlusClick;
		UIEventListener.Get(reduceButton.gameObject).onClick = OnReduceClick;
		UIEventListener.Get(fullButton.gameObject).onClick = OnFullClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	//训练：花费金币、钻石和材料，按成功率训练；失败也花费
	private void OnTrainClick(GameObject go)
	{
		MyPetInfo info = MyPetInfoManager.getInstance().GetInfo(Index);
		TrainInfo trainInfoNext = TrainInfoManager.getInstance().GetInfoByLv(info.Train + 1);
		UserInfo uInfo = UserInfoManager.getInstance().GetInfo();
		GameInfoManager gameInfoManager = GameInfoManager.getInstance();

		// The diamonds chosen for the rate are checked first, then coins and each material against
		// the next level's row; either shortfall shows a tip and spends nothing.
		if (uInfo.Diamond < Diamond)
		{
			GameInfoManager.getInstance().AddTip("钻石不足");
			return;
		}

		if (uInfo.Coin < trainInfoNext.Coin || gameInfoManager.GetPropCount("进化水晶") < trainInfoNext.Crystal
			|| gameInfoManager.GetPropCount("风之石") < trainInfoNext.WindStone || gameInfoManager.GetPropCount("水之石") < trainInfoNext.WaterStone
			|| gameInfoManager.GetPropCount("火之石") < trainInfoNext.FireStone || gameInfoManager.GetPropCount("土之石") < trainInfoNext.SoilStone)
		{
			GameInfoManager.getInstance().AddTip("材料不足");
			return;
		}

		// Coins and diamonds go to the server in one user update before the five materials are
		// spent one by one.
		uInfo.Coin -= trainInfoNext.Coin;
		uInfo.Diamond -= Diamond;
		AVOSCloudReq.instance.UpdateUserInfo(uInfo, false);
		gameInfoManager.SpendProp("进化水晶", trainInfoNext.Crystal);
		gameInfoManager.SpendProp("风之石", trainInfoNext.WindStone);
		gameInfoManager.SpendProp("水之石", trainInfoNext.WaterStone);
		gameInfoManager.SpendProp("火之石", trainInfoNext.FireStone);
		gameInfoManager.SpendProp("土之石", trainInfoNext.SoilStone);

		// Random.Range with int bounds yields 0 to 99, so a rate of 30 succeeds on 30 of the 100
		// values and a rate of 100 always succeeds.
		if (Random.Range(0, 100) < AllSuccessRate)
		{
			// The reply refreshes this popup.
			info.Train += 1;
			AVOSCloudReq.instance.UpdateMyPetInfo(info, 10000);
		}
		else
		{
			GameInfoManager.getInstance().AddTip("训练失败");
			// Re-reading the pet resets Diamond to 0 and the rate to the table value, so the next
			// try starts from a fresh choice.
			UpdatePetInfo(Index);
		}
	}

	private void OnPlusClick(GameObject go)
	{
		Diamond += 1;
		UpdateSuccessRate();
	}

	private void OnReduceClick(GameObject go)
	{
		// ChangeReduceButtonStatus disables the minus button at 0, which keeps Diamond from going
		// below 0 through the UI.
		Diamond -= 1;
		UpdateSuccessRate();
	}

	// Adds diamonds until the rate is full; the diamond tiers end at 1500.
	private void OnFullClick(GameObject go)
	{
		// Each step runs the full tier calculation; with a table rate of 40 the loop stops at 150
		// diamonds, where the extra reaches 60.
		while (AllSuccessRate < 100 && Diamond < 1500)
		{
			Diamond += 1;
			UpdateSuccessRate();
		}
	}

	private void OnCloseClick(GameObject go)
	{
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(gameObject);
	}

	public void UpdatePetInfo(int nIndex)
	{
		//更新宠物信息
		MyPetInfo info = MyPetInfoManager.getInstance().GetInfo(nIndex);
		if (info != null)
		{
			string strResName = PetInfoManager.getInstance().GetInfoByNumber(info.Number).ResName;
			if (faceBgSprite != null)
			{
				faceBgSprite.spriteName = GetGroPicName(info.Gro);
			}
			if (faceSprite != null)
			{
				// The face sprite name is the three characters starting at index 1 of the pet's
				// resource name.
				faceSprite.spriteName = strResName.Substring(1, 3);
			}

			//修改成阶段
			if (info.Level == 1)
			{
				// Levels 1 to 3 fill that many stars; any other level leaves the stars as they
				// were.
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star_empty";
				level3Sprite.spriteName = "icon_star_empty";
			}
			else if (info.Level == 2)
			{
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star";
				level3Sprite.spriteName = "icon_star_empty";
			}
			else if (info.Level == 3)
			{
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star";
				level3Sprite.spriteName = "icon_star";
			}


			if (info != null)
			{
				// The next level is Train + 1; without a table row for it (the top level), costs and
				// rate are left as they were and the train button is off.
				int nTrain = info.Train + 1;

				TrainInfo trainInfoCurrent = TrainInfoManager.getInstance().GetInfoByLv(info.Train);
				if (trainInfoCurrent != null)
				{
					currentLvLabel.text = trainInfoCurrent.Lv.ToString();
					currentHpPercentLabel.text = trainInfoCurrent.ExtraHP + "%";
				}


				TrainInfo trainInfoNext = TrainInfoManager.getInstance().GetInfoByLv(nTrain);
				if (trainInfoNext != null)
				{
					nextLvLabel.text = trainInfoNext.Lv.ToString();
					nextHpPercentLabel.text = trainInfoNext.ExtraHP + "%";

					UserInfo uInfo = UserInfoManager.getInstance().GetInfo();
					MyPropInfo myPropInfo_Crystal = MyPropInfoManager.getInstance().GetInfoByName("进化水晶");
					MyPropInfo myPropInfo_WindStone = MyPropInfoManager.getInstance().GetInfoByName("风之石");
					MyPropInfo myPropInfo_WaterStone = MyPropInfoManager.getInstance().GetInfoByName("水之石");
					MyPropInfo myPropInfo_FireStone = MyPropInfoManager.getInstance().GetInfoByName("火之石");
					MyPropInfo myPropInfo_SoilStone = MyPropInfoManager.getInstance().GetInfoByName("土之石");

					// Each label shows the held count over the required count; a material the
					// player has none of shows 0.
					windStoneLabel.text = (myPropInfo_WindStone != null ? myPropInfo_WindStone.Count : 0) + "/" + trainInfoNext.WindStone;
					waterStoneLabel.text = (myPropInfo_WaterStone != null ? myPropInfo_WaterStone.Count : 0) + "/" + trainInfoNext.WaterStone;
					fireStoneLabel.text = (myPropInfo_FireStone != null ? myPropInfo_FireStone.Count : 0) + "/" + trainInfoNext.FireStone;
					soilStoneLabel.text = (myPropInfo_SoilStone != null ? myPropInfo_SoilStone.Count : 0) + "/" + trainInfoNext.SoilStone;
					crystalLabel.text = (myPropInfo_Crystal != null ? myPropInfo_Crystal.Count : 0) + "/" + trainInfoNext.Crystal;
					coinLabel.text = (uInfo != null ? GameInfoManager.getInstance().ChangeNumber(uInfo.Coin) : "0") + "/" + trainInfoNext.Coin;

					successRateLabel.text = trainInfoNext.SuccessRate + "%";
					// Refreshing the view drops any diamonds chosen before and shows the bare
					// table rate.
					AllSuccessRate = trainInfoNext.SuccessRate;
					Diamond = 0;
					diamondLabel.text = (Diamond).ToString();

					//按钮可用
					trainButton.isEnabled = true;

					ChangePlusButtonStatus();
					ChangeReduceButtonStatus();
					ChangeFullButtonStatus();
				}
				else
				{
					trainButton.isEnabled = false;
				}
			}
		}
	}

	//增加成功率
	public void UpdateSuccessRate()
	{
		MyPetInfo info = MyPetInfoManager.getInstance().GetInfo(Index);
		if (info != null)
		{
			int nTrain = info.Train + 1;

			TrainInfo trainInfoNext = TrainInfoManager.getInstance().GetInfoByLv(nTrain);
			if (trainInfoNext != null)
			{
				//钻石个数
				diamondLabel.text = (Diamond).ToString();

				// Diamonds buy extra rate in tiers with integer division, and each tier continues
				// where the last one ended: 10 diamonds give 20, 30 give 40, 60 give 50, 150 give
				// 60, 300 give 70, 550 give 80, 1000 give 90 and 1500 give 95. Example: 45
				// diamonds fall in the 31 to 60 tier, nDiff is 15, and 15 / 3 adds 5 to 40, giving
				// 45.
				int nDiff = 0;
				//额外增加的成功率
				if (Diamond < 1)
				{
					ExtraSuccessRate = 0;
				}
				else if (Diamond >= 1 && Diamond <= 10)
				{
					nDiff = Diamond;
					ExtraSuccessRate = 0 + ((nDiff) * 2) / 1; //2%
				}
				else if (Diamond >= 11 && Diamond <= 30)
				{
					nDiff = Diamond - 10;
					ExtraSuccessRate = 20 + (nDiff * 1) / 1; //1% 最高20%
				}
				else if (Diamond >= 31 && Diamond <= 60)
				{
					nDiff = Diamond - 30;
					ExtraSuccessRate = 40 + (nDiff) / 3; //1% 最高10%
				}
				else if (Diamond >= 61 && Diamond <= 150)
				{
					nDiff = Diamond - 60;
					ExtraSuccessRate = 50 + (nDiff) / 9; //1% 最高10%
				}
				else if (Diamond >= 151 && Diamond <= 300)
				{
					nDiff = Diamond - 150;
					ExtraSuccessRate = 60 + (nDiff) / 15; //1%  150/15=10% 最高10%
				}
				else if (Diamond >= 301 && Diamond <= 550)
				{
					nDiff = Diamond - 300;
					ExtraSuccessRate = 70 + (nDiff) / 25; //1% 最高10%
				}
				else if (Diamond >= 551 && Diamond <= 1000)
				{
					nDiff = Diamond - 550;
					ExtraSuccessRate = 80 + (nDiff) / 45; //1% 最高10%
				}
				else if (Diamond >= 1001 && Diamond <= 1500)
				{
					nDiff = Diamond - 1000;
					ExtraSuccessRate = 90 + (nDiff) / 100; //1% 最高5%
				}

				//所有成功率
				AllSuccessRate = trainInfoNext.SuccessRate + ExtraSuccessRate;
				if (AllSuccessRate >= 100)
				{
					AllSuccessRate = 100;
				}
				successRateLabel.text = AllSuccessRate + "%";

				// The three status methods set the buttons from AllSuccessRate and Diamond; their
				// return values are not used here.
				instance.ChangePlusButtonStatus();
				instance.ChangeReduceButtonStatus();
				instance.ChangeFullButtonStatus();
			}
		}
	}

	/// <summary>
	/// Plus and full stay enabled until the rate reaches 100; plus has no diamond limit of its own.
	/// </summary>
	public bool ChangePlusButtonStatus()
	{
		//修改钻石按钮状态(分档次)
		if (AllSuccessRate >= 100)
		{
			plusButton.isEnabled = false;
			return false;
		}
		else
		{
			plusButton.isEnabled = true;
			return true;
		}
	}
	public bool ChangeReduceButtonStatus()
	{
		//钻石不足
		if (Diamond <= 0)
		{
			reduceButton.isEnabled = false;
			return false;
		}
		else
		{
			reduceButton.isEnabled = true;
			return true;
		}
	}
	public bool ChangeFullButtonStatus()
	{
		//修改钻石按钮状态
		if (AllSuccessRate >= 100)
		{
			fullButton.isEnabled = false;
			return false;
		}
		else
		{
			fullButton.isEnabled = true;
			return true;
		}
	}

	/// <summary>
	/// Maps Gro to a colour background in whole-number bands from 5 up to 10; any other value
	/// returns an empty name.
	/// </summary>
	private string GetGroPicName(float fGro)
	{
		string strSpriteName = string.Empty;
		if (fGro >= 5f && fGro < 6f)
		{
			strSpriteName = "bg_pet_scene_role_white";
		}
		else if (fGro >= 6f && fGro < 7f)
		{
			strSpriteName = "bg_pet_scene_role_green";
		}
		else if (fGro >= 7f && fGro < 8f)
		{
			strSpriteName = "bg_pet_scene_role_blue";
		}
		else if (fGro >= 8f && fGro < 9f)
		{
			strSpriteName = "bg_pet_scene_role_purple";
		}
		else if (fGro >= 9f && fGro < 10f)
		{
			strSpriteName = "bg_pet_scene_role_orange";
		}
		return strSpriteName;
	}

	/// <summary>
	/// Picks one atlas per block of ten numbers: "1" to "10" give PetAtlas300 and "11" gives
	/// PetAtlas301. int.Parse throws if the name is not an integer.
	/// </summary>
	private UIAtlas GetAtlas(string strSpriteName)
	{
		return Resources.Load("Atlas/PetAtlas" + (300 + (int.Parse(strSpriteName.ToString()) - 1) / 10), typeof(UIAtlas)) as UIAtlas;
	}
}
