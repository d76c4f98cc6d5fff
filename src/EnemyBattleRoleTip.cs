/*
 * Shows a tip with the enemy's battle hero face and up to ten battle-pet slots in the arena. While
 * it is enabled it listens to the HTTP event of AVOSCloudReq. When the enemy role list arrives in
 * the arena scene, it runs InitHero and then InitPet, which read the enemy info managers. Clicking
 * the tip anywhere closes it.
 */
using UnityEngine;

public class EnemyBattleRoleTip : MonoBehaviour 
{
	static public EnemyBattleRoleTip instance;
	
	void Awake()
	{
		instance = this;
		// The tip's own object is the close button.
		UIEventListener.Get(gameObject).onClick = OnButtonClick;
	}

	public void OnButtonClick(GameObject go)
	{
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(gameObject);
	}
	
	void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
		// calling a disabled or destroyed tip.
		AVOSCloudReq.OnHttpEvent += OnHttpReceive;
	}
	
	void OnDisable()
	{
		AVOSCloudReq.OnHttpEvent -= OnHttpReceive;
	}

	void OnHttpReceive(AVOSCloudReq.MainCmdType mainCmdType, AVOSCloudReq.SubCmdType subCmdType, string strResult)
	{
		// Replies outside the arena scene are ignored, and so is the enemy user info reply.
		if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_ARENA)
		{
			switch(mainCmdType)
			{
				case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_ENEMYUSERINFO:
					break;
				case AVOSCloudReq.MainCmdType.MAIN_CMD_GET_ENEMYROLEINFOLIST:
					Debug.Log("MAIN_CMD_GET_ENEMYROLEINFOLIST");
					InitHero();
					InitPet();
					break;
				default:
					break;
			}
		}
	}

	public void InitHero()
	{
		UserInfo userInfo = EnemyUserInfoManager.getInstance().GetInfo();
		if (userInfo != null)
		{

		}
		
		// The loop runs once, so only the enemy hero at index 0 is looked at. Its face shows only
		// if that hero is in battle.
		int nEnemyHeroInfoCount = 1;
		for (int i = 0; i < nEnemyHeroInfoCount; i++)
		{
			MyHeroInfo heroInfo = EnemyHeroInfoManager.getInstance().GetInfo(i);
			if (heroInfo != null)
			{
				if (heroInfo.IsBattle)
				{
					transform.FindChild("EnemyUserBgSprite/FaceBgSprite/FaceSprite").gameObject.SetActive(true);
					// A Sex of "男" selects the boy face, and any other value selects the girl
					// face.
					transform.FindChild("EnemyUserBgSprite/FaceBgSprite/FaceSprite").GetComponent<UISprite>().spriteName = heroInfo.Sex.Equals("男") ? "img_hero_boy_2" : "img_hero_girl_2";
				}
			}
		}
	}
	
	public void InitPet()
	{
		int nEnemyPetInfoCount = EnemyPetInfoManager.getInstance().GetInfoCount();
		int nBattleEnemyPetInfoCount = EnemyPetInfoManager.getInstance().GetBattleInfoCount();
		
		int nIndex = 0;
		// init
		for (int i = 0; i < 10; i++)
		{
			transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + i).gameObject.SetActive(false);
		}
		
		// Walks all enemy pets but fills slots only for battle pets, in list order, from slot 0
		// up. It stops after the manager's battle count, and needs no more than the ten slots
		// above.
		for (int i = 0; i < nEnemyPetInfoCount; i++)
		{
			if (nIndex >= nBattleEnemyPetInfoCount)
			{
				break;
			}
			
			MyPetInfo myPetInfo = EnemyPetInfoManager.getInstance().GetInfo(i);
			if (myPetInfo != null)
			{
				if (myPetInfo.IsBattle)
				{
					int nPetNumber = myPetInfo.Number;
					
					string strResName = PetInfoManager.getInstance().GetInfoByNumber(nPetNumber).ResName;
					
					transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex).gameObject.SetActive(true);
					transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex).GetComponent<UISprite>().spriteName = GetGroPicName(myPetInfo.Gro);
					// The face sprite name is characters 2 to 4 of the species' resource name, so
					// ResName must have at least four characters.
					transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/FaceSprite").GetComponent<UISprite>().spriteName = strResName.Substring(1, 3);
					
					// Levels 1 to 3 fill that many stars. For any other level the star sprites are
					// left as they were.
					if(myPetInfo.Level == 1)
					{
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
					}
					else if(myPetInfo.Level == 2)
					{
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
					}
					else if(myPetInfo.Level == 3)
					{
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					}
					
					// Slots are shown numbered from 1, so slot index 0 displays "1".
					transform.FindChild("EnemyRoleBgSprite/FaceBgSprite" + nIndex + "/NumberLabel").GetComponent<UILabel>().text = (nIndex + 1).ToString();
					
					nIndex++;
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the frame colour from the growth value in whole-number bands: 7.5 gives blue, 10 or
	/// more gives red, and anything below 5 returns an empty name.
	/// </summary>
	private string GetGroPicName(float fGro)
	{
		string strPicName = string.Empty;
		if (fGro >= 5.0f && fGro < 6.0f)
		{
			strPicName = "bg_arena_scene_role_white";
		}
		else if (fGro >= 6.0f && fGro < 7.0f)
		{
			strPicName = "bg_arena_scene_role_green";
		}
		else if (fGro >= 7.0f && fGro < 8.0f)
		{
			strPicName = "bg_arena_scene_role_blue";
		}
		else if (fGro >= 8.0f && fGro < 9.0f)
		{
			strPicName = "bg_arena_scene_role_purple";
		}
		else if (fGro >= 9.0f && fGro < 10.0f)
		{
			strPicName = "bg_arena_scene_role_orange";
		}
		else if (fGro >= 10.0f)
		{
			strPicName = "bg_arena_scene_role_red";
		}
		
		return strPicName;
	}

	private UIAtlas GetAtlas(string strSpriteName)
	{
		// Picks a pet atlas by tens of the numeric sprite name: "25" gives (25 − 1) / 10 = 2, so
		// "Atlas/PetAtlas302". A non-numeric name makes int.Parse throw.
		return (UIAtlas)Resources.Load("Atlas/PetAtlas" + (300 + (int.Parse(strSpriteName.ToString()) - 1) / 10), typeof(UIAtlas));
	}
}
