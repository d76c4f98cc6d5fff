/*
 * Shows and records a successful catch. Init rolls a grade from the ball used through GetPetGro.
 * It shows the pet's icon, name and skill, and the grade as a tenth (67 shows 6.7) in the tier
 * colour from GetGroColor, which also swaps the foreground texture to match. It then adds the pet
 * to the player's roles through AVOSCloudReq and advances catch tasks, activities and
 * achievements. CatchPet adds a pet with a given grade without touching the UI or any task.
 */
using UnityEngine; 
using System;

/// <summary>
/// 捕捉成功弹出框
/// </summary>
public class CatchSuccessPopup : MonoBehaviour
{
	public static CatchSuccessPopup instance;
	/// <summary>
	/// 前景纹理
	/// </summary>
	public GameObject fgTexture;
	/// <summary>
	/// 宠物精灵
	/// </summary>
	public UISprite petSprite;
	/// <summary>
	/// 宠物名字
	/// </summary>
	public UILabel petNameLabel;
	/// <summary>
	/// 宠物资质
	/// </summary>
	public UILabel groLabel;
	/// <summary>
	/// 宠物技能
	/// </summary>
	public UILabel skillIntroLabel;
	/// <summary>
	/// 新手引导后1010
	/// </summary>
	public GameObject guide1010;
	/// <summary>
	/// 新手引导后1051
	/// </summary>
	public GameObject guide1051;
	/// <summary>
	/// 新手引导后1071
	/// </summary>
	public GameObject guide1071;
	
	private int nNumber;
	
	/// <summary>
	/// 获得编号
	/// </summary>
	/// <value>
	/// The number.
	/// </value>
	public int Number
	{
		get { return nNumber; }
		set { nNumber = value; }
	}
	
	void Awake ()
	{
		instance = this;
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name='nNumber'>
	/// N number.
	/// </param>
	public void Init (int nNumber, string strPropName)
	{
		Number = nNumber;
		// The grade is an integer from 50 to 99; configs are looked up by pet number and this
		// grade, and the shown and stored value is grade / 10.
		int nGro = GetPetGro(strPropName);
		float fGro = nGro / 10.0f;
		PetConfig petConfig = PetConfigManager.getInstance().GetInfoByID(nNumber, nGro);
		PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(nNumber);
		string strResName = PetInfoManager.getInstance().GetInfoByNumber(nNumber).ResName;
		string strIntro = SkillInfoManager.getInstance().GetInfoBySkillID(petConfig.SkillID).Intro;
		
		// Takes characters 1 to 3 of the resource name, dropping its first character.
		petSprite.spriteName = strResName.Substring(1, 3);
		petNameLabel.text = petInfo.Name;
		groLabel.color = GetGroColor(nGro);
		groLabel.text = fGro.ToString();
		skillIntroLabel.text = "技能：" + strIntro;
		// 确定：回到进入战斗前的界面
		UIEventListener.Get(guide1010).onClick = BattleScene.instance.OnBackClick;

		// A sort index one past the current maximum places the new pet after the player's existing
		// pets.
		AVOSCloudReq.instance.AddRoleInfo(RoleInfoType.PET, nNumber, MyPetInfoManager.getInstance().GetSortMax() + 1, "男", petInfo.Name, petInfo.Intro,
		                            	  petInfo.Level, 1, 0, petInfo.HP,
		                            	  petInfo.AttackGro, petInfo.DefenseGro, petInfo.EvadeGro, petInfo.SpeedGro,
		                            	  fGro, petInfo.Train, petConfig.SkillID, false, 100);
		
		// Counted for every catch; 90104 and 90105 below count only for those two balls.
		GameInfoManager.getInstance().DoTask(90103, false);
		
		//捕捉宠物90104：使用高级球捕捉到的宠物
		//捕捉宠物90105：使用大师球捕捉到的宠物
		switch (strPropName)
		{
		case "高级球":
			GameInfoManager.getInstance().DoTask(90104, false);
			break;
		case "大师球":
			GameInfoManager.getInstance().DoTask(90105, false);
			break;
		}
		
		//======成就和挑战
		GameInfoManager.getInstance().DoActivityTask(90201, false);
		GameInfoManager.getInstance().DoActivityTask(90202, false);
		GameInfoManager.getInstance().DoActivityTask(90203, false);
		GameInfoManager.getInstance().DoActivityTask(90204, false);
		GameInfoManager.getInstance().DoActivityTask(90205, false);
		GameInfoManager.getInstance().DoActivityTask(90206, false);
		GameInfoManager.getInstance().DoAchievementTask(60201, false);
		GameInfoManager.getInstance().DoAchievementTask(60202, false);
		GameInfoManager.getInstance().DoAchievementTask(60203, false);
		GameInfoManager.getInstance().DoAchievementTask(60204, false);
		GameInfoManager.getInstance().DoAchievementTask(60205, false);
		GameInfoManager.getInstance().DoAchievementTask(60206, false);
		GameInfoManager.getInstance().DoAchievementTask(60207, false);
		GameInfoManager.getInstance().DoAchievementTask(60208, false);
		GameInfoManager.getInstance().DoAchievementTask(60209, false);
		GameInfoManager.getInstance().DoAchievementTask(60210, false);
		GameInfoManager.getInstance().DoAchievementTask(60211, false);
		GameInfoManager.getInstance().DoAchievementTask(60212, false);
		GameInfoManager.getInstance().DoAchievementTask(60213, false);
		// A grade of 80 or more (purple tier and up) also counts toward achievement 60301.
		if (nGro >= 80)
		{
			GameInfoManager.getInstance().DoAchievementTask(60301, false);
		}
	}
	
	/// <summary>
	/// 获得资质
	/// </summary>
	/// <returns>
	/// The gro.
	/// </returns>
	private int GetPetGro(string strPropName)
	{
		// Kept when user info is missing or the ball name matches none of the cases.
		int nGro = 50;
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if(userInfo != null)
		{
			// At this tutorial step the grade is fixed at 60 instead of rolled.
			if (userInfo.GuideID == 4 && userInfo.StepID == 404026)
			{
				nGro = 60;
				if (GameManager.IsDebug)
				{
					Debug.Log("新手引导特殊处理：" + userInfo.GuideID + "-" + userInfo.StepID);
				}
			}
			else
			{
				// nRand1 is 0 to 9 (the integer Range excludes its max) and picks the digit within
				// a tier; fRand2, from the float Range that includes both ends, picks the tier.
				int nRand1 = UnityEngine.Random.Range(0, 10);
				float fRand2 = UnityEngine.Random.Range(0.01f,100f);
		
				switch (strPropName)
				{
				// 精灵球: 50s up to 85, 60s up to 99, 70s up to 99.89, 80s up to 99.99, 90s above
				// that.
				case "精灵球":
					if (fRand2 >= 0 && fRand2 <= 85)
					{
						nGro = 50 + nRand1;
					}
					else if (fRand2 > 85 && fRand2 <= 99)
					{
						nGro = 60 + nRand1;
					}
					else if (fRand2 > 99 && fRand2 <= 99.89)
					{
						nGro = 70 + nRand1;
					}
					else if (fRand2 > 99.89 && fRand2 <= 99.99)
					{
						nGro = 80 + nRand1;
					}
					else if (fRand2 > 99.99 && fRand2 <= 100)
					{
						nGro = 90 + nRand1;
					}
					break;
				// 高级球: 50s up to 20, 60s up to 90, 70s up to 99.65, 80s up to 99.95, 90s above.
				// Example: fRand2 95.2 with nRand1 3 gives 73.
				case "高级球":
					if (fRand2 > 0 && fRand2 <= 20)
					{
						nGro = 50 + nRand1;
					}
					else if (fRand2 > 20 && fRand2 <= 90)
					{
						nGro = 60 + nRand1;
					}
					else if (fRand2 > 90 && fRand2 <= 99.65)
					{
						nGro = 70 + nRand1;
					}
					else if (fRand2 > 99.65 && fRand2 <= 99.95)
					{
						nGro = 80 + nRand1;
					}
					else if (fRand2 > 99.95 && fRand2 <= 100)
					{
						nGro = 90 + nRand1;
					}
					break;
				// 大师球 never rolls below 70: 70s up to 85, 80s up to 99, 90s above.
				case "大师球":
					if (fRand2 > 0 && fRand2 <= 85)
					{
						nGro = 70 + nRand1;
					}
					else if (fRand2 > 85 && fRand2 <= 99)
					{
						nGro = 80 + nRand1;
					}
					else if (fRand2 > 99 && fRand2 <= 100)
					{
						nGro = 90 + nRand1;
					}
					break;
				}
			}
		}

		return nGro;
	}
	
	/// <summary>
	/// 获得资质颜色
	/// </summary>
	/// <returns>
	/// The gro color.
	/// </returns>
	/// <param name='nGro'>
	/// N gro.
	/// </param>
	private Color GetGroColor(int nGro)
	{
		// A grade outside 50 to 99 returns white and leaves the foreground texture unchanged.
		Color color = Color.white;
		
		if (nGro >= 50 && nGro <= 59)
		{
			color = Color.white;
			fgTexture.GetComponent<UITexture>().mainTexture = Resources.Load("BattleScene/CatchSuccessPopup/fg_catch_success_popup_gro_white") as Texture;
		}
		else if (nGro >= 60 && nGro <= 69)
		{
			color = Color.green;
			fgTexture.GetComponent<UITexture>().mainTexture = Resources.Load("BattleScene/CatchSuccessPopup/fg_catch_success_popup_gro_green") as Texture;
		}
		else if (nGro >= 70 && nGro <= 79)
		{
			color = Color.blue;
			fgTexture.GetComponent<UITexture>().mainTexture = Resources.Load("BattleScene/CatchSuccessPopup/fg_catch_success_popup_gro_blue") as Texture;
		}
		else if (nGro >= 80 && nGro <= 89)
		{
			// Purple and orange use custom colours given as 0 to 255 channel values divided by
			// 255.
			color = new Color(167f / 255f, 87f / 255f, 168f / 255f);
			fgTexture.GetComponent<UITexture>().mainTexture = Resources.Load("BattleScene/CatchSuccessPopup/fg_catch_success_popup_gro_purple") as Texture;
		}
		else if (nGro >= 90 && nGro <= 99)
		{
			color = new Color(233f / 255f, 150f / 255f, 122f / 255f);
			fgTexture.GetComponent<UITexture>().mainTexture = Resources.Load("BattleScene/CatchSuccessPopup/fg_catch_success_popup_gro_orange") as Texture;
		}
		return color;
	}
	
	/// <summary>
	/// 捕捉宠物
	/// </summary>
	public void CatchPet(int nNumber, int nGro)
	{
		// Same grade conversion and role request as Init, but with the grade supplied by the
		// caller.
		float fGro = nGro / 10.0f;
		PetConfig petConfig = PetConfigManager.getInstance().GetInfoByID(nNumber, nGro);
		PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(nNumber);
		AVOSCloudReq.instance.AddRoleInfo(RoleInfoType.PET, nNumber, MyPetInfoManager.getInstance().GetSortMax() + 1, "男", petInfo.Name, petInfo.Intro,
		                            	  petInfo.Level, 1, 0, petInfo.HP,
		                            	  petInfo.AttackGro, petInfo.DefenseGro, petInfo.EvadeGro, petInfo.SpeedGro,
		                            	  fGro, petInfo.Train, petConfig.SkillID, false, 100);
	}
}
