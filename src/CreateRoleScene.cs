using UnityEngine; 
using System;
using System.Collections;

/// <summary>
/// 人物创建场景
/// </summary>
public class CreateRoleScene : MonoBehaviour
{
	public static CreateRoleScene instance;
	
	private int nSex;
	private GameObject leftRoleGo;
	private GameObject rightRoleGo;
	private UIInput nameInput;
	
	/// <summary>
	/// 获得性别
	/// </summary>
	/// <value>
	/// The sex.
	/// </value>
	public int Sex
	{
		get { return nSex; }
		set { nSex = value; }
	}
	
	void Awake ()
	{
		instance = this;
		
		// The child paths are fixed; renaming these objects in the prefab makes Awake throw.
		leftRoleGo = transform.FindChild("MainPanel/UIContainer/LeftRoleBgSprite").gameObject;
		rightRoleGo = transform.FindChild("MainPanel/UIContainer/RightRoleBgSprite").gameObject;
		nameInput = transform.FindChild("MainPanel/UIContainer/NameInput").GetComponent<UIInput>();
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init ()
	{
		// Resets the sex choice and both portrait scales, since a selected portrait may have been
		// scaled up.
		Sex = 0;
		leftRoleGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		rightRoleGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		nameInput.value = String.Empty;

		UIEventListener.Get(leftRoleGo).onClick = OnLeftRoleClick;
		UIEventListener.Get(rightRoleGo).onClick = OnRightRoleClick;
		UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/RandomNameBtSprite").gameObject).onClick = OnRandomNameClick;
		UIEventListener.Get(transform.FindChild("MainPanel/UIContainer/ConfirmBtSprite").gameObject).onClick = OnConfirmClick;
	}

	// 0 is the boy on the left, 1 the girl on the right; the chosen one is shown larger.
	private void OnLeftRoleClick(GameObject go)
	{
		Sex = 0;
		leftRoleGo.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
		rightRoleGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	private void OnRightRoleClick(GameObject go)
	{
		Sex = 1;
		leftRoleGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		rightRoleGo.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
	}

	private void OnRandomNameClick(GameObject go)
	{
		HeroNameInfo heroNameInfo = HeroNameInfoManager.getInstance().GetInfo(UnityEngine.Random.Range(0, HeroNameInfoManager.getInstance().GetInfoCount()));
		nameInput.value = Sex == 0 ? heroNameInfo.BoyName : heroNameInfo.GirlName;
	}

	/// <summary>
	/// Adds the hero and a first pet set to battle; the role list is read again only once both
	/// rows are back, so the server screen's reply loads the game.
	/// </summary>
	private void OnConfirmClick(GameObject go)
	{
		if (string.IsNullOrEmpty(nameInput.value))
		{
			GameInfoManager.getInstance().AddTip("请输入角色名称");
			return;
		}

		// The player's profile carries the hero's sex too (the arena shows it), and the two roles in battle.
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		userInfo.Sex = Sex == 0 ? "男" : "女";
		userInfo.BattleRoleCount = 2;
		AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);

		HeroInfo heroInfo = HeroInfoManager.getInstance().GetInfo(1, 1);
		AVOSCloudReq.instance.AddRoleInfo(RoleInfoType.HERO, 0, 0, userInfo.Sex, nameInput.value, "", 1, 1, 0, heroInfo.HP,
		                                  heroInfo.Atc, heroInfo.Def, heroInfo.Evd, heroInfo.Spe, 0, 0, 0, true, 100);

		int nNumber = 1;
		int nGro = 50;
		PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumberLv(nNumber, 1, nGro / 10.0f);
		PetConfig petConfig = PetConfigManager.getInstance().GetInfoByID(nNumber, nGro);
		AVOSCloudReq.instance.AddRoleInfo(RoleInfoType.PET, nNumber, 1, "男", petInfo.Name, petInfo.Intro, petInfo.Level, 1, 0, petInfo.HP,
		                                  petInfo.Atc, petInfo.Def, petInfo.Evd, petInfo.Spe, nGro / 10.0f, 0, petConfig.SkillID, true, 100);

		StartCoroutine(EnterGame());
	}

	private IEnumerator EnterGame()
	{
		while (MyHeroInfoManager.getInstance().GetInfoCount() == 0 || MyPetInfoManager.getInstance().GetInfoCount() == 0
		       || MessageManager.getInstance().GetCount() > 0)
		{
			yield return null;
		}
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_SERVER);
		AVOSCloudReq.instance.GetRoleInfoList();
	}
	
	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		nameInput.value = String.Empty;
	}
	
	private void UpdateRoleInfoList ()
	{
	}
}
