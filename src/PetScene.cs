/*
 * Runs the pet detail screen for the pet at Index. Init, a coroutine, finds every widget by its
 * child path, fills them once from the user and pet data, wires the train, evolve and back
 * buttons, then releases the loading scene a frame later. While the pet scene is current and no
 * popup is open (CurrentUI is UI_NULL), Update refills everything each frame, so values changed by
 * the train or evolve popups show once they close. Opening either popup sets CurrentUI, which
 * pauses that refresh. Release drops the widget references and frees unused assets.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using LitJson;
using AVOSCloud;

public class PetScene : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other code can reach the live scene.
	/// </summary>
	public static PetScene instance;
	private int nIndex;
	private UILabel coinLabel;
	private UILabel diamondLabel;
	private UISprite vipSprite;
	private UISprite petSprite;
	private UILabel nameLabel;
	private UILabel groLabel;
	private UILabel lvLabel;
	private UILabel hpLabel;
	private UILabel trainLabel;
	private UISlider expSlider;
	private UILabel attackLabel;
	private UILabel defenseLabel;
	private UILabel evadeLabel;
	private UILabel speedLabel;
	private UILabel skillNameLabel;
	private UILabel skillIntroLabel;
	private UILabel introLabel;
	private UIButton trainButton;
	private UIButton evolveButton;
	private UISprite faceBgSprite;
	private UILabel allHPLabel;
	private UILabel battleRoleCountLabel;
	private UISprite expStopTxtSprite;
	private UISprite flashSprite;
	private UILabel expLabel;
	private UISprite level1Sprite;
	private UISprite level2Sprite;
	private UISprite level3Sprite;
	private GameObject guide1042;
	private GameObject guide1056;
	private GameObject guide1066;
	public AudioClip trainSuccessEffect;
	public AudioClip evolveSuccessEffect;
	/// <summary>
	/// Copied from the user's setting on every user refresh; only the train success sound checks
	/// it.
	/// </summary>
	private bool bEffectOpen = false;

// 索引
	public int Index {
		get {
			return nIndex;
		}
		set {
			nIndex = value;
		}
	}

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
	}

	void Update ()
	{
		// Refreshing only with no popup open keeps the screen still while a train or evolve popup
		// is shown.
		if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_PET && SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL) {
			UpdateUserInfo ();
			UpdateMyPetInfo ();
		}
	}

	/// <summary>
	/// Index must already be set, because the first fill reads the pet at Index.
	/// </summary>
	public IEnumerator Init ()
	{
		coinLabel = transform.FindChild ("MainPanel/UIContainer/CoinLabel").GetComponent<UILabel> ();
		diamondLabel = transform.FindChild ("MainPanel/UIContainer/DiamondLabel").GetComponent<UILabel> ();
		vipSprite = transform.FindChild ("MainPanel/UIContainer/TopContainer/VipSprite").GetComponent<UISprite> ();
		petSprite = transform.FindChild ("MainPanel/UIContainer/PetSprite").GetComponent<UISprite> ();
		nameLabel = transform.FindChild ("MainPanel/UIContainer/NameLabel").GetComponent<UILabel> ();
		groLabel = transform.FindChild ("MainPanel/UIContainer/GroLabel").GetComponent<UILabel> ();
		lvLabel = transform.FindChild ("MainPanel/UIContainer/LvLabel").GetComponent<UILabel> ();
		hpLabel = transform.FindChild ("MainPanel/UIContainer/HPLabel").GetComponent<UILabel> ();
		trainLabel = transform.FindChild ("MainPanel/UIContainer/TrainLabel").GetComponent<UILabel> ();
		expSlider = transform.FindChild ("MainPanel/UIContainer/ExpContainer").GetComponent<UISlider> ();
		attackLabel = transform.FindChild ("MainPanel/UIContainer/AttackLabel").GetComponent<UILabel> ();
		defenseLabel = transform.FindChild ("MainPanel/UIContainer/DefenseLabel").GetComponent<UILabel> ();
		evadeLabel = transform.FindChild ("MainPanel/UIContainer/EvadeLabel").GetComponent<UILabel> ();
		speedLabel = transform.FindChild ("MainPanel/UIContainer/SpeedLabel").GetComponent<UILabel> ();
		skillNameLabel = transform.FindChild ("MainPanel/UIContainer/SkillNameLabel").GetComponent<UILabel> ();
		skillIntroLabel = transform.FindChild ("MainPanel/UIContainer/SkillIntroLabel").GetComponent<UILabel> ();
		introLabel = transform.FindChild ("MainPanel/UIContainer/IntroLabel").GetComponent<UILabel> ();
		trainButton = transform.FindChild ("MainPanel/UIContainer/InfoContainer/TrainBgSprite/TrainBtSprite").GetComponent<UIButton> ();
		evolveButton = transform.FindChild ("MainPanel/UIContainer/InfoContainer/EvolveBtSprite").GetComponent<UIButton> ();
		faceBgSprite = transform.FindChild ("MainPanel/UIContainer/FaceBgSprite").GetComponent<UISprite> ();
		allHPLabel = transform.FindChild ("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel> ();
		battleRoleCountLabel = transform.FindChild ("MainPanel/UIContainer/TopContainer/BattleRoleCountLabel").GetComponent<UILabel> ();
		expStopTxtSprite = transform.FindChild ("MainPanel/UIContainer/ExpStopTxtSprite").GetComponent<UISprite> ();
		flashSprite = transform.FindChild ("MainPanel/UIContainer/ExpContainer/FlashSprite").GetComponent<UISprite> ();
		expLabel = transform.FindChild ("MainPanel/UIContainer/ExpLabel").GetComponent<UILabel> ();
		level1Sprite = transform.FindChild ("MainPanel/UIContainer/Level1Sprite").GetComponent<UISprite> ();
		level2Sprite = transform.FindChild ("MainPanel/UIContainer/Level2Sprite").GetComponent<UISprite> ();
		level3Sprite = transform.FindChild ("MainPanel/UIContainer/Level3Sprite").GetComponent<UISprite> ();
		// The widgets are looked up first because both update methods write into them.
		UpdateUserInfo ();
		UpdateMyPetInfo ();
		// guide1042, guide1056 and guide1066 hold the train, back and evolve buttons' objects.
		guide1042 = trainButton.gameObject;
		guide1056 = transform.FindChild ("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject;
		guide1066 = evolveButton.gameObject;
		UIEventListener.Get (guide1042).onClick = OnTrainClick;
		UIEventListener.Get (guide1066).onClick = OnEvolveClick;
		UIEventListener.Get (guide1056).onClick = OnBackClick;
		// The loading scene is released one frame after the screen has been filled.
		yield return new WaitForSeconds (0f);
		TweenManager.instance.ReleaseLoadingScene ();
	}

	void OnTrainClick (GameObject go)
	{
		// The panel is opened, then CurrentUI is set, which stops Update's refresh, and the popup
		// is initialised with this pet's Index.
		GameInfoManager.getInstance ().PopupPanel ("UI Root/PetPanel", "TrainPopupPanel");
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_PET_TYPE_TRAIN;
		TrainPopup.instance.Init (Index);
	}

	void OnEvolveClick (GameObject go)
	{
		GameInfoManager.getInstance ().PopupPanel ("UI Root/PetPanel", "EvolvePopupPanel");
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_PET_TYPE_EVOLVE;
		EvolvePopup.instance.Init (Index);
	}

	void OnBackClick (GameObject go)
	{
		// Leaves for the role list scene; cleanup is done in Release, not here.
		SceneManager.instance.ChangeScene (SceneManager.Scene.SCENE_ROLELIST);
	}

	/// <summary>
	/// Stops any sound and clears all widget references so nothing here keeps the screen's objects
	/// alive, then asks Unity to unload unreferenced assets and runs a garbage collection.
	/// </summary>
	public void Release ()
	{
		if (audio != null) {
			audio.Stop ();
		}
		coinLabel = null;
		diamondLabel = null;
		vipSprite = null;
		petSprite = null;
		nameLabel = null;
		groLabel = null;
		lvLabel = null;
		hpLabel = null;
		trainLabel = null;
		expSlider = null;
		attackLabel = null;
		defenseLabel = null;
		evadeLabel = null;
		speedLabel = null;
		skillNameLabel = null;
		skillIntroLabel = null;
		introLabel = null;
		trainButton = null;
		evolveButton = null;
		faceBgSprite = null;
		allHPLabel = null;
		battleRoleCountLabel = null;
		expStopTxtSprite = null;
		flashSprite = null;
		expLabel = null;
		level1Sprite = null;
		level2Sprite = null;
		level3Sprite = null;
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	void UpdateUserInfo ()
	{
		UserInfo userInfo = UserInfoManager.getInstance ().GetInfo ();
		if (userInfo != null) {
			IsEffectOpen = userInfo.IsEffectOpen;
			// The VIP button is enabled only with a nonzero VipID and at least one day left;
			// otherwise it is disabled.
			if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0) {
				if (vipSprite != null) {
					vipSprite.GetComponent<UIButton> ().isEnabled = true;
				}
			} else if (vipSprite != null) {
				vipSprite.GetComponent<UIButton> ().isEnabled = false;
			}
			if (coinLabel != null) {
				coinLabel.text = GameInfoManager.getInstance ().ChangeNumber (userInfo.Coin);
			}
			if (diamondLabel != null) {
				diamondLabel.text = GameInfoManager.getInstance ().ChangeNumber (userInfo.Diamond);
			}
			if (allHPLabel != null) {
				allHPLabel.text = GameInfoManager.getInstance ().ChangeNumber (userInfo.AllHP);
			}
			if (battleRoleCountLabel != null) {
				// Shows the battle role count over its maximum, e.g. "3 / 5".
				battleRoleCountLabel.text = userInfo.BattleRoleCount + " / " + userInfo.BattleRoleCountMax;
			}
		}
	}

	void UpdateMyPetInfo ()
	{
		MyPetInfo myPetInfo = MyPetInfoManager.getInstance ().GetInfo (Index);
		if (myPetInfo != null) {
			// Combat stats are read from the table for the pet's number, Lv and Gro and written
			// back into the pet on every refresh, so table values replace any stored ones.
			PetInfo petInfo = PetInfoManager.getInstance ().GetInfoByNumberLv (myPetInfo.Number, myPetInfo.Lv, myPetInfo.Gro);
			myPetInfo.HP = petInfo.HP;
			myPetInfo.Atc = petInfo.Atc;
			myPetInfo.Def = petInfo.Def;
			myPetInfo.Evd = petInfo.Evd;
			myPetInfo.Spe = petInfo.Spe;
			// A second lookup by number alone gives the species, the resource name and the intro.
			petInfo = PetInfoManager.getInstance ().GetInfoByNumber (myPetInfo.Number);
			// The species' maximum Level, together with Lv below 100, decides whether the pet can
			// still gain experience.
			int nLevelMax = PetInfoManager.getInstance ().GetLevelMax (petInfo.Species);
			string sResName = petInfo.ResName;
			string strIntro = petInfo.Intro;
			// Experience needed for the next Lv at the current Level and Lv.
			double dExp = ExpInfoManager.getInstance ().GetNeedExp (myPetInfo.Level, myPetInfo.Lv);
			//技能表
			string strSkillName = SkillInfoManager.getInstance ().GetInfoBySkillID (myPetInfo.SkillID).Name;
			string strSkillIntro = SkillInfoManager.getInstance ().GetInfoBySkillID (myPetInfo.SkillID).Intro;
			if (faceBgSprite != null) {
				faceBgSprite.spriteName = GetGroPicName (myPetInfo.Gro);
			}
			if (petSprite != null) {
				// Characters 1 to 3 of the resource name are used as the sprite name.
				petSprite.spriteName = sResName.Substring (1, 3);
			}
			if (nameLabel != null) {
				nameLabel.text = myPetInfo.Name;
			}
			if (groLabel != null) {
				groLabel.text = myPetInfo.Gro.ToString ();
			}
			if (lvLabel != null) {
				lvLabel.text = myPetInfo.Lv.ToString ();
			}
			// Shown HP is base HP plus the training bonus, with ExtraHP as a percentage: HP 1000
			// with ExtraHP 15 gives 1000 + 1000 × 0.15 = 1150, rounded to a whole number before
			// formatting.
			float fHP = 0f;
			fHP += myPetInfo.HP;
			if (myPetInfo.Train > 0) {
				TrainInfo trainInfo = TrainInfoManager.getInstance ().GetInfoByLv (myPetInfo.Train);
				if (trainInfo != null) {
					int nTrainHp = trainInfo.ExtraHP;
					fHP += myPetInfo.HP * (0.01f * nTrainHp);
				}
			}
			if (hpLabel != null) {
				hpLabel.text = GameInfoManager.getInstance ().ChangeNumber (int.Parse (fHP.ToString ("0")));
			}
			if (trainLabel != null) {
				// Training counts up to 20; the button is disabled only when the text reads
				// exactly "20/20".
				trainLabel.text = myPetInfo.Train + "/20";
				if (trainLabel.text.Equals ("20/20")) {
					if (trainButton != null) {
						trainButton.isEnabled = false;
					}
				} else {
					if (trainButton != null) {
						trainButton.isEnabled = true;
					}
				}
			}
			if (expSlider != null) {
				// While the pet can still gain, the slider is Exp over needed experience, e.g. 30
				// of 120 gives 0.25; at the cap it is full.
				expSlider.value = myPetInfo.Level <= nLevelMax && myPetInfo.Lv < 100 ? (float)(myPetInfo.Exp / dExp) : 1f;
			}
			// The experience figure and flash show only for a battle pet that can still gain;
			// every other case shows the stop sprite.
			if (myPetInfo.IsBattle) {
				if (myPetInfo.Level <= nLevelMax && myPetInfo.Lv < 100) {
					expStopTxtSprite.gameObject.SetActive (false);
					flashSprite.gameObject.SetActive (true);
					expLabel.gameObject.SetActive (true);
					expLabel.text = myPetInfo.Exp.ToString ("0") + "/" + dExp.ToString ("0");
				} else {
					expStopTxtSprite.gameObject.SetActive (true);
					flashSprite.gameObject.SetActive (false);
					expLabel.gameObject.SetActive (false);
				}
			} else {
				expStopTxtSprite.gameObject.SetActive (true);
				flashSprite.gameObject.SetActive (false);
				expLabel.gameObject.SetActive (false);
			}
			// One to three filled stars follow Level; any other Level leaves the star sprites as
			// they were.
			if (myPetInfo.Level == 1) {
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star_empty";
				level3Sprite.spriteName = "icon_star_empty";
			} else if (myPetInfo.Level == 2) {
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star";
				level3Sprite.spriteName = "icon_star_empty";
			} else if (myPetInfo.Level == 3) {
				level1Sprite.spriteName = "icon_star";
				level2Sprite.spriteName = "icon_star";
				level3Sprite.spriteName = "icon_star";
			}
			if (attackLabel != null) {
				attackLabel.text = myPetInfo.Atc.ToString ("0");
			}
			if (defenseLabel != null) {
				defenseLabel.text = myPetInfo.Def.ToString ("0");
			}
			if (evadeLabel != null) {
				evadeLabel.text = myPetInfo.Evd.ToString ("0");
			}
			if (speedLabel != null) {
				speedLabel.text = myPetInfo.Spe.ToString ("0");
			}
			if (skillNameLabel != null) {
				skillNameLabel.text = "技能说明-" + strSkillName;
			}
			if (skillIntroLabel != null) {
				skillIntroLabel.text = strSkillIntro;
			}
			if (introLabel != null) {
				introLabel.text = strIntro;
			}
			// The evolve button is re-enabled on every refresh.
			if (evolveButton != null) {
				evolveButton.isEnabled = true;
			}
		}
	}

	public bool IsEffectOpen {
		get {
			return bEffectOpen;
		}
		set {
			bEffectOpen = value;
		}
	}

	//播放训练成功音效
	public void PlayTrainSuccessEffect ()
	{
		// This sound plays only when the user's effect setting is on, whereas the evolve sound
		// below plays regardless.
		if (IsEffectOpen) {
			if (audio != null) {
				audio.Stop ();
				audio.PlayOneShot (trainSuccessEffect);
			}
		}
	}

	//播放进化成功音效
	public void PlayEvolveSuccessEffect ()
	{
		if (audio != null) {
			// The source is stopped before the one-shot is played.
			audio.Stop ();
			audio.PlayOneShot (evolveSuccessEffect);
		}
	}

	/// <summary>
	/// Picks the face background colour by whole-number Gro band: 5 to under 6 white, then green,
	/// blue, purple, and 9 to under 10 orange; e.g. 7.3 gives blue. A Gro outside 5 to 10 returns
	/// an empty name.
	/// </summary>
	string GetGroPicName (float fGro)
	{
		string strSpriteName = string.Empty;
		if (fGro >= 5f && fGro < 6f) {
			strSpriteName = "bg_pet_scene_role_white";
		} else if (fGro >= 6f && fGro < 7f) {
			strSpriteName = "bg_pet_scene_role_green";
		} else if (fGro >= 7f && fGro < 8f) {
			strSpriteName = "bg_pet_scene_role_blue";
		} else if (fGro >= 8f && fGro < 9f) {
			strSpriteName = "bg_pet_scene_role_purple";
		} else if (fGro >= 9f && fGro < 10f) {
			strSpriteName = "bg_pet_scene_role_orange";
		}
		return strSpriteName;
	}

	UIAtlas GetAtlas (string strSpriteName)
	{
		// The sprite name must be numeric; ten names share an atlas, e.g. "25" gives 300 + 24 / 10
		// = 302 and loads "Atlas/PetAtlas302".
		int nSort = 300 + (int.Parse (strSpriteName.ToString ()) - 1) / 10;
		return Resources.Load ("Atlas/PetAtlas" + nSort, typeof(UIAtlas)) as UIAtlas;
	}
}
