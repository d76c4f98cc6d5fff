/*
 * Offers the chance to catch the pet just beaten and runs the catch. Init shows that pet's skill
 * and an animated copy of its prefab. UpdatePropInfo then compares how many of three ball props
 * the player owns with the counts the user record demands, labelling each button "购买" or "使用". A
 * click goes to CatchPet, which either opens the buy popup or spends the balls and keeps the
 * ball's name in PropName. PopupCatchSuccess later opens the success popup with Number and that
 * PropName, so a use must set PropName before it runs.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 战斗胜利弹出框2
/// </summary>
public class BattleSuccess2Popup : MonoBehaviour
{
	public static BattleSuccess2Popup instance;
	/// <summary>
	/// 宠物精灵
	/// </summary>
	public UISprite petSprite;
	/// <summary>
	/// 宠物介绍
	/// </summary>
	public UILabel petIntroLabel;
	/// <summary>
	/// 道具3文字
	/// </summary>
	public UILabel prop3Label;
	/// <summary>
	/// 道具4文字
	/// </summary>
	public UILabel prop4Label;
	/// <summary>
	/// 道具5文字
	/// </summary>
	public UILabel prop5Label;
	/// <summary>
	/// 按钮3文字
	/// </summary>
	public UILabel bt3Label;
	/// <summary>
	/// 按钮4文字
	/// </summary>
	public UILabel bt4Label;
	/// <summary>
	/// 按钮5文字
	/// </summary>
	public UILabel bt5Label;
	/// <summary>
	/// Ball counts needed per catch, copied from the user record by UpdatePropInfo; they stay 0
	/// until that finds user info.
	/// </summary>
	private int nProp3Need, nProp4Need, nProp5Need;
	/// <summary>
	/// 新手引导1009
	/// </summary>
	public GameObject guide1009;
	/// <summary>
	/// 新手引导1019
	/// </summary>
	public GameObject guide1019;
	
	private int nNumber;
	private string strPropName;
	private GameObject panelGo;	

	public bool IsInit;
	
	public int Number
	{
		get { return nNumber; }
		set { nNumber = value; }
	}
	
	public string PropName
	{
		get { return strPropName; }
		set { strPropName = value; }
	}
	
	void Awake ()
	{
		// Cached here because PopupCatchSuccess parents a newly created success popup under this
		// panel.
		panelGo = GameObject.Find("UI Root/BattlePanel");
		instance = this;
	}
	
	public void Init (int nNumber)
	{
		IsInit = true;
		Number = nNumber;
		// Yields a zero-padded clip name: Number 7 gives 1007, and Substring(1, 3) of "1007" is
		// "007".
		int nAnimationName = 1000 + Number;
		// The config at grade 50 is used only to show the pet's skill figures here; the real grade
		// is rolled by CatchSuccessPopup when the catch succeeds.
		PetConfig petConfig = PetConfigManager.getInstance().GetInfoByID(Number, 50);
		SkillInfo skillInfo = SkillInfoManager.getInstance().GetInfoBySkillID(petConfig.SkillID);
		string strResName = PetInfoManager.getInstance().GetInfoByNumber(nNumber).ResName;
		petSprite.atlas = null;
		
		petIntroLabel.text = "宠物技能：" + skillInfo.Name + "\n" + "触发概率：" + skillInfo.P + "% 以上" + "\n" + "造成伤害：" + skillInfo.Num + "% 以上";
		
		GameObject petGo = Instantiate(Resources.Load("Prefabs/Role/Pet/" + GameInfoManager.getInstance().GetNewPetPrefabName(nNumber)),
		                               Vector3.zero, Quaternion.identity) as GameObject;
		if (petGo != null)
		{
			petGo.GetComponent<tk2dSpriteAnimator>().Play(nAnimationName.ToString().Substring(1, 3));
			petGo.transform.parent = petSprite.transform;
			// Scaled up by 50 and raised 100 units inside the pet sprite, then put on the "UI"
			// layer alongside the popup's widgets.
			petGo.transform.localScale = new Vector3(50, 50, 1);
			petGo.transform.localPosition = new Vector3(0, 100, 0);
			petGo.layer = LayerMask.NameToLayer("UI");
		}

		UpdatePropInfo();

		// 三种球的购买/使用按钮（第3、4格是引导两次捕捉的按钮）和关闭按钮
		UIEventListener.Get(guide1009).onClick = OnProp3Click;
		UIEventListener.Get(guide1019).onClick = OnProp4Click;
		UIEventListener.Get(transform.FindChild("Prop5BtSprite").gameObject).onClick = OnProp5Click;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = BattleScene.instance.OnBackClick;
	}

	private void OnProp3Click(GameObject go)
	{
		// Slot 3 uses prop 50201 priced in coins; slots 4 and 5 use 50203 and 50202, both priced
		// in diamonds.
		CatchPet(bt3Label, 50201, nProp3Need, "金币");
	}

	private void OnProp4Click(GameObject go)
	{
		CatchPet(bt4Label, 50203, nProp4Need, "钻石");
	}

	private void OnProp5Click(GameObject go)
	{
		CatchPet(bt5Label, 50202, nProp5Need, "钻石");
	}

	/// <summary>
	/// "购买" opens the buy popup for the ball; "使用" spends the needed balls on the catch, whose
	/// reply (GET_PROPINFOLIST with SUB_CMD_CATCH_PET) opens the catch-success popup. The labels
	/// are not refreshed after a use, so a ball already spent is refused with a tip.
	/// </summary>
	private void CatchPet(UILabel btLabel, int nID, int nNeed, string strPriceType)
	{
		if (btLabel.text.Equals("购买"))
		{
			GameInfoManager.getInstance().PopupPanel("UI Root/BattlePanel", "PropPopup2Panel");
			SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_PROP;
			Prop2Popup.instance.InitProp(ShopPropInfoManager.getInstance().GetIndexByID(nID), nID, strPriceType);
		}
		else
		{
			MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByID(nID);
			if (myPropInfo.Count < nNeed)
			{
				GameInfoManager.getInstance().AddTip(myPropInfo.Name + "不足");
				return;
			}
			// Saved before the request so the success popup can choose its grade roll by ball
			// name.
			PropName = myPropInfo.Name;
			myPropInfo.Count -= nNeed;
			AVOSCloudReq.instance.UpdatePropInfo(myPropInfo, AVOSCloudReq.SubCmdType.SUB_CMD_CATCH_PET);
		}
	}
	
	/// <summary>
	/// Public so it can be called again to refresh the labels; with no user info nothing changes.
	/// Example: owning 2 of prop 50201 with a need of 3 shows "2/3" and "购买"; a missing prop record
	/// counts as 0.
	/// </summary>
	public void UpdatePropInfo()
	{
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if (userInfo != null)
		{
			nProp3Need = userInfo.CatchNeedProp1Count;
			nProp4Need = userInfo.CatchNeedProp2Count;
			nProp5Need = userInfo.CatchNeedProp3Count;
			
			MyPropInfo myPropInfo3 = MyPropInfoManager.getInstance().GetInfoByID(50201);
			MyPropInfo myPropInfo4 = MyPropInfoManager.getInstance().GetInfoByID(50203);
			MyPropInfo myPropInfo5 = MyPropInfoManager.getInstance().GetInfoByID(50202);
			
			int nProp3Count = 0;
			if (myPropInfo3 != null)
				nProp3Count = myPropInfo3.Count;
			else
				nProp3Count = 0;
			
			prop3Label.text = nProp3Count + "/" + nProp3Need;
			if (nProp3Count < nProp3Need)
				bt3Label.text = "购买";
			else
				bt3Label.text = "使用";
			
			int nProp4Count = 0;
			if (myPropInfo4 != null)
				nProp4Count = myPropInfo4.Count;
			else
				nProp4Count = 0;
			
			prop4Label.text = nProp4Count + "/" + nProp4Need;
			if (nProp4Count < nProp4Need)
				bt4Label.text = "购买";
			else
				bt4Label.text = "使用";
			
			int nProp5Count = 0;
			if (myPropInfo5 != null)
				nProp5Count = myPropInfo5.Count;
			else
				nProp5Count = 0;
			
			prop5Label.text = nProp5Count + "/" + nProp5Need;
			if (nProp5Count < nProp5Need)
				bt5Label.text = "购买";
			else
				bt5Label.text = "使用";
		}
	}
	
	private UIAtlas GetAtlas(string strSpriteName)
	{
		// Maps a numeric name to one atlas per ten numbers: "15" gives (15 - 1) / 10 = 1 and loads
		// "Atlas/PetAtlas301", while "1" to "10" load PetAtlas300. int.Parse throws on a
		// non-numeric name.
		return Resources.Load("Atlas/PetAtlas" + (300 + ((int.Parse(strSpriteName.ToString()) - 1) / 10)), typeof(UIAtlas)) as UIAtlas;
	}
	
	public IEnumerator PopupCatchSuccess()
	{
		yield return new WaitForSeconds(1.0f);
		GameObject popupGo = GameObject.Find("UI Root/BattlePanel/CatchSuccessPopupPanel");
		// Reuses a success popup already under the battle panel; otherwise creates one, renames it
		// so this lookup finds it next time, and places it at the panel's origin at unit scale.
		if (popupGo == null)
		{
			popupGo = Instantiate(Resources.Load("Prefabs/CatchSuccessPopupPanel3"), Vector3.zero, Quaternion.identity) as GameObject;
			popupGo.name = "CatchSuccessPopupPanel";
			popupGo.transform.parent = panelGo.transform;
			popupGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);	
			popupGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}
		StartCoroutine(TweenManager.instance.OnTweenOpen(popupGo, 0.0f, true));
		CatchSuccessPopup.instance.Init(Number, PropName);
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_BATTLE_TYPE_CATCH_SUCCESS;
	}
}
