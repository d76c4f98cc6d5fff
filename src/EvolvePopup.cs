/*
 * Shows a popup for evolving one of the player's pets to its next stage. Init stores the pet's
 * index and calls UpdatePetInfo, which fills the frame, stars, current and next HP, and the stone
 * and crystal counts. It also records the current and next species numbers in LastNumber and
 * Number. The evolve click checks the stage cap and the materials, spends them, and hands the two
 * numbers and the index to the evolve result popup.
 */
using UnityEngine;

public class EvolvePopup : MonoBehaviour
{
	public static EvolvePopup instance;

	public UISprite faceBgSprite;
	public UISprite faceSprite;
	
	public UILabel currentLevelLabel;
	public UILabel nextLevelLabel;
	public UILabel currentHpPercentLabel;
	public UILabel nextHpPercentLabel;
	
	public UILabel windStoneLabel;
	public UILabel waterStoneLabel;
	public UILabel fireStoneLabel;
	public UILabel soilStoneLabel;
	public UILabel crystalLabel;
	
	public UIButton evolveButton;
	
	public UISprite level1Sprite;
	public UISprite level2Sprite;
	public UISprite level3Sprite;
	
	/// <summary>
	/// Position of the pet in MyPetInfoManager; every lookup here goes through it.
	/// </summary>
	private int nIndex;
	public int Index
	{
		get
		{
			return nIndex;
		}
		set
		{
			nIndex = value;
		}
	}
	
	/// <summary>
	/// The next form's number, set by UpdatePetInfo only when the pet is below its maximum stage.
	/// </summary>
	private int nNumber;
	public int Number
	{
		get
		{
			return nNumber;
		}
		set
		{
			nNumber = value;
		}
	}
	
	/// <summary>
	/// The pet's current species number, set by UpdatePetInfo.
	/// </summary>
	private int nLastNumber;
	public int LastNumber
	{
		get
		{
			return nLastNumber;
		}
		set
		{
			nLastNumber = value;
		}
	}
	
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// UpdatePetInfo must run before the evolve click can be handled, since that click reads Number
	/// and LastNumber.
	/// </summary>
	public void Init(int nIndex)
	{
		Index = nIndex;
		UpdatePetInfo(Index);

		UIEventListener.Get(evolveButton.gameObject).onClick = OnEvolveClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	// 进化：花费石头和进化水晶，结果框保存进化后的宠物；最高阶段不能进化
	private void OnEvolveClick(GameObject go)
	{
		MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo(Index);
		// The stage cap comes from the species of the pet's current number.
		int nLevelMax = PetInfoManager.getInstance().GetLevelMax(PetInfoManager.getInstance().GetInfoByNumber(myPetInfo.Number).Species);
		GameInfoManager gameInfoManager = GameInfoManager.getInstance();

		if (myPetInfo.Level >= nLevelMax)
		{
			GameInfoManager.getInstance().AddTip("已进化到最高阶段");
			return;
		}

		// The costs UpdatePetInfo shows: stage 1 needs 1 of each stone and 10 crystals, stage 2
		// needs 10 and 100.
		int nStone = (myPetInfo.Level == 1) ? 1 : 10;
		int nCrystal = (myPetInfo.Level == 1) ? 10 : 100;
		// All five materials are checked before any is spent, so a failed check leaves the
		// inventory unchanged.
		if (gameInfoManager.GetPropCount("进化水晶") < nCrystal || gameInfoManager.GetPropCount("风之石") < nStone || gameInfoManager.GetPropCount("水之石") < nStone
			|| gameInfoManager.GetPropCount("火之石") < nStone || gameInfoManager.GetPropCount("土之石") < nStone)
		{
			GameInfoManager.getInstance().AddTip("材料不足");
			return;
		}

		gameInfoManager.SpendProp("进化水晶", nCrystal);
		gameInfoManager.SpendProp("风之石", nStone);
		gameInfoManager.SpendProp("水之石", nStone);
		gameInfoManager.SpendProp("火之石", nStone);
		gameInfoManager.SpendProp("土之石", nStone);

		// The pet is not changed here. The result popup's coroutine receives the old number, the
		// new number and the pet's index.
		gameInfoManager.PopupPanel("UI Root/PetPanel", "PetEvolveResultPopupPanel");
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_PET_TYPE_EVOLVE_RESULT;
		StartCoroutine(PetEvolveResultPopup.instance.Init(LastNumber, Number, Index));
	}

	private void OnCloseClick(GameObject go)
	{
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// With a null record nothing is updated, and the evolve button keeps its previous state.
	/// </summary>
	public void UpdatePetInfo(int nIndex)
	{
		MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo (nIndex);
		if(myPetInfo != null)
		{
            int nLevel = myPetInfo.Level;
            int nLv = myPetInfo.Lv;
			int nNumber = myPetInfo.Number;
			LastNumber = nNumber;
			int nSpecies = PetInfoManager.getInstance().GetInfoByNumber(nNumber).Species;
			int nLevelMax = PetInfoManager.getInstance().GetLevelMax(nSpecies);
			int nNextNumber = 0;
			int nNextLevel = 0;
            int nNextLv = 0;
			
            string strResName = PetInfoManager.getInstance().GetInfoByNumber(myPetInfo.Number).ResName;

			if(faceBgSprite != null)
			{
				faceBgSprite.spriteName = GetGroPicName(myPetInfo.Gro);
			}
			if(faceSprite != null)
			{
				faceSprite.spriteName = strResName.Substring(1, 3);
			}
			
			// Levels 1 to 3 fill that many stars, and other levels leave the star sprites
			// unchanged.
			if(myPetInfo.Level == 1)
			{
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star_empty";
				level3Sprite.spriteName = "icon_star_empty";
			}
			else if(myPetInfo.Level == 2)
			{
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star";
				level3Sprite.spriteName = "icon_star_empty";
			}
			else if(myPetInfo.Level == 3)
			{
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star";
				level3Sprite.spriteName = "icon_star";
			}
			
			if(nLevel < nLevelMax)
			{
				// The next form is normally the following number. The one exception is coded just
				// below.
				nNextNumber = nNumber + 1;
                if (nNextNumber == 173)
                {
                    nNextNumber = 25;
                }
				Number = nNextNumber;
				nNextLevel = nLevel + 1;
				nNextLv = 1;
				
				MyPropInfo crystalInfo = MyPropInfoManager.getInstance().GetInfoByName("进化水晶");
				MyPropInfo windStoneInfo = MyPropInfoManager.getInstance().GetInfoByName("风之石");
				MyPropInfo waterStoneInfo = MyPropInfoManager.getInstance().GetInfoByName("水之石");
				MyPropInfo fireStoneInfo = MyPropInfoManager.getInstance().GetInfoByName("火之石");
				MyPropInfo soilStoneInfo = MyPropInfoManager.getInstance().GetInfoByName("土之石");
				// Only stages 1 and 2 fill the labels. The required counts after the slash match
				// the costs OnEvolveClick charges, and a missing prop counts as 0.
				switch(nLevel)
				{
					case 1:
						currentLevelLabel.text = "1";
						nextLevelLabel.text = "2";
						// HP is rounded to a whole number with the "0" format, so 123.6 becomes
						// "124", then parsed back to an int for ChangeNumber. The rounded value
						// must fit in an int.
						currentHpPercentLabel.text = GameInfoManager.getInstance().ChangeNumber(int.Parse(PetInfoManager.getInstance().GetInfoByNumberLv(nNumber, nLv, myPetInfo.Gro).HP.ToString("0")));
						nextHpPercentLabel.text = GameInfoManager.getInstance().ChangeNumber(int.Parse(PetInfoManager.getInstance().GetInfoByNumberLv(nNextNumber, nNextLv, myPetInfo.Gro).HP.ToString("0")));
						windStoneLabel.text = (windStoneInfo != null ? windStoneInfo.Count : 0) + "/1";
						waterStoneLabel.text = (waterStoneInfo != null ? waterStoneInfo.Count : 0)  + "/1";
						fireStoneLabel.text = (fireStoneInfo != null ? fireStoneInfo.Count : 0)  + "/1";
						soilStoneLabel.text = (soilStoneInfo != null ? soilStoneInfo.Count : 0)  + "/1";
						crystalLabel.text = (crystalInfo != null ? crystalInfo.Count : 0) + "/10";
						break;
					case 2:
						currentLevelLabel.text = "2";
						nextLevelLabel.text = "3";
						currentHpPercentLabel.text = GameInfoManager.getInstance().ChangeNumber(int.Parse(PetInfoManager.getInstance().GetInfoByNumberLv(nNumber, nLv, myPetInfo.Gro).HP.ToString("0")));
						nextHpPercentLabel.text = GameInfoManager.getInstance().ChangeNumber(int.Parse(PetInfoManager.getInstance().GetInfoByNumberLv(nNextNumber, nNextLv, myPetInfo.Gro).HP.ToString("0")));
						windStoneLabel.text = (windStoneInfo != null ? windStoneInfo.Count : 0) + "/10";
						waterStoneLabel.text = (waterStoneInfo != null ? waterStoneInfo.Count : 0)  + "/10";
						fireStoneLabel.text = (fireStoneInfo != null ? fireStoneInfo.Count : 0)  + "/10";
						soilStoneLabel.text = (soilStoneInfo != null ? soilStoneInfo.Count : 0)  + "/10";
						crystalLabel.text = (crystalInfo != null ? crystalInfo.Count : 0) + "/100";
						break;
					default:
						break;
				}
			}
			else
			{
				// At the maximum stage there is no next form, so the next-stage labels show "-"
				// and the costs show "0/0".
				currentLevelLabel.text = nLevel.ToString();
				nextLevelLabel.text = "-";
				currentHpPercentLabel.text = GameInfoManager.getInstance().ChangeNumber(int.Parse(PetInfoManager.getInstance().GetInfoByNumberLv(nNumber, nLv, myPetInfo.Gro).HP.ToString("0")));
				nextHpPercentLabel.text = "-";
				windStoneLabel.text = "0/0";
				waterStoneLabel.text = "0/0";
				fireStoneLabel.text = "0/0";
				soilStoneLabel.text = "0/0";
				crystalLabel.text = "0/0";
			}
			
			// The button stays enabled at the maximum stage; OnEvolveClick refuses that case with
			// a tip instead.
			evolveButton.isEnabled = true;
		}
	}
	
	/// <summary>
	/// Uses the same whole-number bands as the arena version but has no red band, so a growth of 10
	/// or more returns an empty name.
	/// </summary>
	private string GetGroPicName(float fGro)
	{
		string strPicName = string.Empty;
		if (fGro >= 5.0f && fGro < 6.0f)
		{
			strPicName = "bg_pet_scene_role_white";
		}
		else if (fGro >= 6.0f && fGro < 7.0f)
		{
			strPicName = "bg_pet_scene_role_green";
		}
		else if (fGro >= 7.0f && fGro < 8.0f)
		{
			strPicName = "bg_pet_scene_role_blue";
		}
		else if (fGro >= 8.0f && fGro < 9.0f)
		{
			strPicName = "bg_pet_scene_role_purple";
		}
		else if (fGro >= 9.0f && fGro < 10.0f)
		{
			strPicName = "bg_pet_scene_role_orange";
		}
		
		return strPicName;
	}

	private UIAtlas GetAtlas(string strSpriteName)
	{
		// Same atlas choice as elsewhere: "25" maps to "Atlas/PetAtlas302".
		return (UIAtlas)Resources.Load("Atlas/PetAtlas" + (300 + (int.Parse(strSpriteName.ToString()) - 1) / 10), typeof(UIAtlas));
	}
}
