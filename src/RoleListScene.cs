/*
 * Drives the role-list screen, which shows the player's hero and one row per owned pet inside a
 * scrolling UI grid. Child 0 of the grid is the hero row, and each pet at manager index i sits in
 * child i + 1. Init is run as a coroutine: it caches the top-bar widgets, builds the pet rows, and
 * then releases the loading screen. After that, Update periodically rewrites the rows and the top
 * bar from the hero, pet and user managers. Click handlers change scenes, toggle battle status,
 * open the free-pet popup, or pick two pets whose Sort values are swapped. UpdateSortList applies
 * a drag reorder and rebuilds the rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class RoleListScene : MonoBehaviour
{
	/// <summary>
	/// Holds one entry of the reorder list built in UpdateSortList. Index is a pet's position in
	/// MyPetInfoManager before the move. IsNew marks the copy that was inserted at the drop
	/// position.
	/// </summary>
	public class Info
	{
		private int nIndex;
		private bool bNew;

		public Info(int nIndex, bool bNew)
		{
			this.Index = nIndex;
			this.IsNew = bNew;
		}

		public int Index
		{
			get
			{
				return this.nIndex;
			}
			set
			{
				this.nIndex = value;
			}
		}

		public bool IsNew
		{
			get
			{
				return this.bNew;
			}
			set
			{
				this.bNew = value;
			}
		}
	}

	/// <summary>
	/// Set in Awake so that other code can reach the live screen. A later Awake on another instance
	/// overwrites it.
	/// </summary>
	public static RoleListScene instance = null;

	public GameObject scrollViewGo = null;
	/// <summary>
	/// Expected to already hold the hero row as child 0, because Init looks up HeroItemContainer3
	/// here. Every pet row after it is addressed as child index + 1 throughout this class.
	/// </summary>
	public GameObject gridGo = null;

	/// <summary>
	/// Found by name under gridGo in Init. While it is null, the hero refresh methods write
	/// nothing.
	/// </summary>
	private GameObject myHeroGo = null;
	private UILabel coinLabel;
	private UILabel diamondLabel;
	private UISprite vipSprite;
	private UILabel allHPLabel;
	private UILabel battleRoleCountLabel;
	private UISlider slider;

	/// <summary>
	/// These hold row and top-bar objects that InitMyPetInfoList picks out. Several of them point
	/// at the same object as guide1013 or guide1014, and the row-based ones stay unset when the
	/// grid has no pet row.
	/// </summary>
	private GameObject guide1012;
	private GameObject guide1013;
	private GameObject guide1014;
	private GameObject guide1021;
	private GameObject guide1022;
	private GameObject guide1023;
	private GameObject guide1052;
	private GameObject guide1033;
	private GameObject guide1055;
	private GameObject guide1041;
	private GameObject guide1057;
	private GameObject guide1063;

	private int nAllHP = 0;
	private int nBattleRoleCount = 0;
	private int nBattleRoleCountMax = 0;
	private int nFame = 0;

	/// <summary>
	/// Set from outside. While it is true, Update skips its periodic refresh, so row contents are
	/// not rewritten in the middle of a drag.
	/// </summary>
	public bool IsDragging = false;

	/// <summary>
	/// Rebuilt on every UpdateSortList call: it is cleared if it exists, and created on first use.
	/// </summary>
	public List<Info> list = null;

	/// <summary>
	/// Manager indices of the first and second pet picked for a swap. The value -1 means that no
	/// pet is picked, as set by ResetReplaceStatus.
	/// </summary>
	private int nPetIndex1;
	private int nPetIndex2;

	/// <summary>
	/// True after the first swap pick, so the next replace click is treated as the second pick.
	/// </summary>
	private bool bReplace = false;

	public int AllHP
	{
		get
		{
			return this.nAllHP;
		}
		set
		{
			this.nAllHP = value;
		}
	}

	public int BattleRoleCount
	{
		get
		{
			return this.nBattleRoleCount;
		}
		set
		{
			this.nBattleRoleCount = value;
		}
	}

	public int BattleRoleCountMax
	{
		get
		{
			return this.nBattleRoleCountMax;
		}
		set
		{
			this.nBattleRoleCountMax = value;
		}
	}

	public int Fame
	{
		get
		{
			return this.nFame;
		}
		set
		{
			this.nFame = value;
		}
	}

	public int PetIndex1
	{
		get
		{
			return this.nPetIndex1;
		}
		set
		{
			this.nPetIndex1 = value;
		}
	}

	public int PetIndex2
	{
		get
		{
			return this.nPetIndex2;
		}
		set
		{
			this.nPetIndex2 = value;
		}
	}

	public bool Replace
	{
		get
		{
			return this.bReplace;
		}
		set
		{
			this.bReplace = value;
		}
	}

	void Awake()
	{
		// Registers the singleton before anything else runs, so callers can find the screen as
		// early as possible.
		RoleListScene.instance = this;

		this.InitMyHeroInfo();

		if (this.slider == null)
		{
			// The slider is found by path only once. It is reset to 0 at the end of
			// InitMyPetInfoList.
			this.slider = this.transform.FindChild("MainPanel/UIContainer/RoleListContainer/RoleListSlider").GetComponent<UISlider>();
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// The refresh runs only while this screen is current and its status is loaded or null, so
		// it stops during scene changes.
		if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_ROLELIST)
		{
			switch (SceneManager.instance.CurrentStatus)
			{
				case SceneManager.Status.STATUS_LOADED:
				case SceneManager.Status.STATUS_NULL:
					// Throttled to every fifth frame because each refresh walks every row and
					// makes many FindChild calls. For example, it runs on frames 5, 10 and 15.
					if (!this.IsDragging && Time.frameCount % 5 == 0)
					{
						this.UpdateMyHeroInfo();
						this.UpdateMyPetInfoList();
						this.UpdateMyInfo();
					}
					break;
			}
		}
	}

	public IEnumerator Init()
	{
		// Each lookup runs only while its field is null. After Release has cleared the fields, a
		// later Init finds them again.
		if (this.myHeroGo == null)
		{
			this.myHeroGo = this.gridGo.transform.FindChild("HeroItemContainer3").gameObject;
		}

		if (this.coinLabel == null)
		{
			this.coinLabel = this.transform.FindChild("MainPanel/UIContainer/TopContainer/CoinLabel").GetComponent<UILabel>();
		}

		if (this.diamondLabel == null)
		{
			this.diamondLabel = this.transform.FindChild("MainPanel/UIContainer/TopContainer/DiamondLabel").GetComponent<UILabel>();
		}

		if (this.vipSprite == null)
		{
			this.vipSprite = this.transform.FindChild("MainPanel/UIContainer/TopContainer/VipSprite").GetComponent<UISprite>();
		}

		if (this.allHPLabel == null)
		{
			this.allHPLabel = this.transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel>();
		}

		if (this.battleRoleCountLabel == null)
		{
			this.battleRoleCountLabel = this.transform.FindChild("MainPanel/UIContainer/TopContainer/BattleRoleCountLabel").GetComponent<UILabel>();
		}

		UIEventListener.Get(this.transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject).onClick = this.OnBackClick;
		// Both listeners are assigned rather than added, so running Init again replaces them and
		// does not stack them.
		UIEventListener.Get(this.myHeroGo.transform.FindChild("FaceSprite").gameObject).onClick = this.OnHeroFaceClick;

		// Waiting zero seconds still yields at least one frame before the rows are built.
		yield return new WaitForSeconds(0);

		this.InitMyPetInfoList();
		// Clears any swap state left over, so the first replace click on the new list starts a
		// fresh pick.
		this.ResetReplaceStatus();

		yield return new WaitForSeconds(1.0f);

		// The one-second wait before this call keeps the loading screen up while the new rows
		// settle in the grid.
		TweenManager.instance.ReleaseLoadingScene();
	}

	/// <summary>
	/// Fills the single hero row from MyHeroInfoManager. It needs myHeroGo to be set; if myHeroGo
	/// is null, nothing is written.
	/// </summary>
	public void InitMyHeroInfo()
	{
		int nHeroCount = MyHeroInfoManager.getInstance().GetInfoCount();

		// Every hero writes to the same row, so when there is more than one, the values of the
		// last non-null hero remain.
		for (int i = 0; i < nHeroCount; i++)
		{
			MyHeroInfo myHero = MyHeroInfoManager.getInstance().GetInfo(i);

			if (myHero != null && this.myHeroGo != null)
			{
				// The experience needed for the current level comes from the hero's Level and Lv
				// together.
				double dNeedExp = ExpInfoManager.getInstance().GetNeedExp(myHero.Level, myHero.Lv);

				this.myHeroGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = myHero.Name;
				// The boy face is chosen only when Sex equals "男". Any other value gets the girl
				// face. Both the sprite and the button's normal sprite are set, so the face stays
				// the same when the button goes back to its normal state.
				this.myHeroGo.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = myHero.Sex.Equals("男") ? "img_hero_boy_2" : "img_hero_girl_2";
				this.myHeroGo.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = myHero.Sex.Equals("男") ? "img_hero_boy_2" : "img_hero_girl_2";
				this.myHeroGo.transform.FindChild("LvLabel").GetComponent<UILabel>().text = myHero.Lv.ToString();

				float fHP = 0;
				fHP += myHero.HP;
				// The HP is formatted to a whole-number string and parsed back before ChangeNumber
				// formats it. For example, 1234.6 becomes "1235" and then 1235.
				this.myHeroGo.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(int.Parse(fHP.ToString("0")));

				// The bar shows progress in the current level, and is full from Lv 100 upward. For
				// example, Exp 150 with 300 needed gives 0.5.
				this.myHeroGo.transform.FindChild("ExpContainer").GetComponent<UISlider>().value = (myHero.Lv < 100) ? (float)(myHero.Exp / dNeedExp) : 1;

				// A hero in battle gets the "_false" text sprite, and a resting hero gets the
				// "_true" text sprite.
				if (myHero.IsBattle)
				{
					this.myHeroGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_false";

					// Only a battling hero below Lv 100 shows the flashing bar and the "exp/need"
					// label. All other cases show the stopped marker instead.
					if (myHero.Lv < 100)
					{
						this.myHeroGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(false);
						this.myHeroGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(true);
						this.myHeroGo.transform.FindChild("ExpLabel").gameObject.SetActive(true);
						this.myHeroGo.transform.FindChild("ExpLabel").GetComponent<UILabel>().text = myHero.Exp.ToString("0") + "/" + dNeedExp.ToString("0");
					}
					else
					{
						this.myHeroGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
						this.myHeroGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
						this.myHeroGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
					}
				}
				else
				{
					this.myHeroGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_true";
					this.myHeroGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
					this.myHeroGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
					this.myHeroGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Creates one PetItemContainer3 row per owned pet and appends it to the grid, then picks out
	/// the guide objects. It expects the grid to hold only the hero row at the start.
	/// </summary>
	public void InitMyPetInfoList()
	{
		if (GameManager.IsDebug)
		{
			Debug.Log("InitMyPetInfoList");
		}

		int nHeroCount = MyHeroInfoManager.getInstance().GetInfoCount();
		int nPetCount = MyPetInfoManager.getInstance().GetInfoCount();

		for (int i = 0; i < nPetCount; i++)
		{
			MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(i);

			// A row is created only while the grid has fewer children than heroes plus pets. This
			// stops a second call from adding duplicate rows.
			if (myPet != null && this.gridGo.transform.childCount < (nHeroCount + nPetCount))
			{
				PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(myPet.Number);
				// nLevelMax is the highest Level for this pet's species. It limits when the
				// experience bar counts as still filling.
				int nLevelMax = PetInfoManager.getInstance().GetLevelMax(petInfo.Species);
				string szResName = petInfo.ResName;
				double dNeedExp = ExpInfoManager.getInstance().GetNeedExp(myPet.Level, myPet.Lv);

				GameObject petItemGo = Object.Instantiate(Resources.Load("Prefabs/PetItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
				// The name carries the index at creation time. After a reorder, the row's
				// IndexLabel, not its name, gives the pet's index.
				petItemGo.name = "PetItemContainer" + i;
				petItemGo.transform.parent = this.gridGo.transform;
				petItemGo.transform.localScale = new Vector3(1, 1, 1);
				petItemGo.transform.localPosition = new Vector3(0, 0, 0);

				UIEventListener.Get(petItemGo.transform.FindChild("IsBattleBtSprite").gameObject).onClick = this.OnIsBattleClick;
				UIEventListener.Get(petItemGo.transform.FindChild("DelBtSprite").gameObject).onClick = this.OnDelClick;
				UIEventListener.Get(petItemGo.transform.FindChild("ReplaceSprite").gameObject).onClick = this.OnReplaceClick;
				UIEventListener.Get(petItemGo.transform.FindChild("FaceSprite").gameObject).onClick = this.OnPetFaceClick;
				// Each row gets its own drag-and-drop component, which works together with
				// IsDragging and UpdateSortList.
				petItemGo.AddComponent<PetDragDropItem>();

				// GetPetIndex reads this label back to map a clicked button to its pet. The label
				// therefore has to hold the manager index.
				petItemGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString();
				petItemGo.transform.FindChild("SortLabel").GetComponent<UILabel>().text = myPet.Sort.ToString();
				// The shown number is one more than the grid position. For example, the pet at
				// index 0 shows 2.
				petItemGo.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = (i + 2).ToString();
				petItemGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = myPet.Name;
				// The face sprite name is the three characters of ResName that start at position
				// 1. ResName must therefore be at least four characters long.
				petItemGo.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = szResName.Substring(1, 3);
				petItemGo.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = szResName.Substring(1, 3);
				petItemGo.transform.FindChild("LvLabel").GetComponent<UILabel>().text = myPet.Lv.ToString();

				float fHP = 0;

				// The stored HP is replaced with the table value for this pet's Number, Lv and Gro
				// before it is shown.
				myPet.HP = PetInfoManager.getInstance().GetInfoByNumberLv(myPet.Number, myPet.Lv, myPet.Gro).HP;
				fHP += myPet.HP;

				//增加从训练加点
				if (myPet.Train > 0)
				{
					TrainInfo trainInfo = TrainInfoManager.getInstance().GetInfoByLv(myPet.Train);

					if (trainInfo != null)
					{
						// ExtraHP is a percentage of base HP. For example, base 1000 with ExtraHP
						// 20 shows 1000 + 1000 × 0.2 = 1200. The bonus is only displayed; myPet.HP
						// keeps the base value.
						fHP += myPet.HP * (0.01f * trainInfo.ExtraHP);
					}
				}

				petItemGo.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(int.Parse(fHP.ToString("0")));
				petItemGo.transform.FindChild("GroLabel").GetComponent<UILabel>().text = myPet.Gro.ToString("0.0");

				// The bar is full once the pet is past its species' Level cap or has reached Lv
				// 100. Otherwise it shows Exp divided by the needed experience.
				petItemGo.transform.FindChild("ExpContainer").GetComponent<UISlider>().value = (myPet.Level <= nLevelMax && myPet.Lv < 100) ? (float)(myPet.Exp / dNeedExp) : 1;

				if (myPet.IsBattle)
				{
					petItemGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_false";

					if (myPet.Level <= nLevelMax && myPet.Lv < 100)
					{
						petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(false);
						petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(true);
						petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(true);
						petItemGo.transform.FindChild("ExpLabel").GetComponent<UILabel>().text = myPet.Exp.ToString("0") + "/" + dNeedExp.ToString("0");
					}
					else
					{
						petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
						petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
						petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
					}
				}
				else
				{
					petItemGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_true";
					petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
					petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
					petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
				}

				// With only one pet, the delete button is hidden, so the last pet cannot be freed
				// from this row.
				if (nPetCount == 1)
				{
					petItemGo.transform.FindChild("DelBtSprite").gameObject.SetActive(false);
				}

				// The background colour follows the growth band set by GetGroPicName.
				petItemGo.transform.FindChild("FaceGroBgSprite").GetComponent<UISprite>().spriteName = this.GetGroPicName(myPet.Gro);

				// Levels 1 to 3 fill that many stars. Any other Level leaves the star sprites as
				// the prefab set them.
				if (myPet.Level == 1)
				{
					petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
					petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
				}
				else if (myPet.Level == 2)
				{
					petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
				}
				else if (myPet.Level == 3)
				{
					petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star";
				}

				// Adding the row to UIGrid and flagging a reposition makes the grid lay the new
				// row out on its next update.
				this.gridGo.GetComponent<UIGrid>().AddChild(petItemGo.transform);
				this.gridGo.GetComponent<UIGrid>().repositionNow = true;
			}
		} // End of for

		if (this.gridGo.transform.childCount > 1)
		{
			// Child 1 is the first pet row. The same button is stored for guide1012, guide1021 and
			// guide1033.
			this.guide1012 = this.gridGo.transform.GetChild(1).FindChild("IsBattleBtSprite").gameObject;
		}

		this.guide1013 = this.transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").gameObject;
		this.guide1014 = this.transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject;

		if (this.gridGo.transform.childCount > 1)
		{
			this.guide1021 = this.gridGo.transform.GetChild(1).FindChild("IsBattleBtSprite").gameObject;
		}

		if (this.gridGo.transform.childCount > 1)
		{
			this.guide1022 = this.gridGo.transform.GetChild(1).FindChild("ReplaceSprite").gameObject;
		}

		this.guide1023 = this.transform.FindChild("MainPanel/UIContainer/BottomContainer/Container").gameObject;

		if (this.gridGo.transform.childCount > 1)
		{
			this.guide1033 = this.gridGo.transform.GetChild(1).FindChild("IsBattleBtSprite").gameObject;
		}

		// This uses the fourth child, which is the third pet, when there is one, and the first pet
		// row otherwise.
		this.guide1041 = (this.gridGo.transform.childCount > 3) ? this.gridGo.transform.GetChild(3).FindChild("FaceSprite").gameObject : this.gridGo.transform.GetChild(1).FindChild("FaceSprite").gameObject;

		// These guide fields reuse the back button and the total-HP label rather than holding
		// objects of their own.
		this.guide1052 = this.guide1014;
		this.guide1055 = this.guide1014;
		this.guide1057 = this.guide1014;
		this.guide1063 = this.guide1013;

		if (this.slider != null)
		{
			// Starts the list scrolled to the top.
			this.slider.value = 0;
		}
	}

	/// <summary>
	/// Rewrites the existing pet rows in place from the manager's current order, then destroys rows
	/// left over when there are now fewer pets. It is used after a reorder, and it ends any pending
	/// swap.
	/// </summary>
	public void ResetMyPetInfoList()
	{
		if (GameManager.IsDebug)
		{
			Debug.Log("ResetMyPetInfoList");
		}

		int nPetCount = MyPetInfoManager.getInstance().GetInfoCount();

		for (int i = 0; i < nPetCount; i++)
		{
			MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(i);

			// Rows are only reused here, never created. If there are more pets than rows,
			// GetChild(i + 1) has nothing to return for the extra pets.
			if (myPet != null && this.gridGo.transform.childCount > 1)
			{
				Transform t = this.gridGo.transform.GetChild(i + 1);

				if (t != null)
				{
					GameObject petItemGo = t.gameObject;

					PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(myPet.Number);
					int nLevelMax = PetInfoManager.getInstance().GetLevelMax(petInfo.Species);
					string szResName = petInfo.ResName;
					double dNeedExp = ExpInfoManager.getInstance().GetNeedExp(myPet.Level, myPet.Lv);

					// Restores full scale and opacity, in case a drag or a tween left the row
					// shrunk or faded.
					petItemGo.transform.localScale = new Vector3(1, 1, 1);
					petItemGo.transform.GetComponent<UIWidget>().alpha = 1;
					petItemGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString();
					petItemGo.transform.FindChild("SortLabel").GetComponent<UILabel>().text = myPet.Sort.ToString();
					petItemGo.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = (i + 2).ToString();
					petItemGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = myPet.Name;
					petItemGo.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = szResName.Substring(1, 3);
					petItemGo.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = szResName.Substring(1, 3);
					petItemGo.transform.FindChild("LvLabel").GetComponent<UILabel>().text = myPet.Lv.ToString();

					float fHP = 0;

					// As in InitMyPetInfoList, the stored HP is reset to the table value. The
					// training bonus is added only for display.
					myPet.HP = PetInfoManager.getInstance().GetInfoByNumberLv(myPet.Number, myPet.Lv, myPet.Gro).HP;
					fHP += myPet.HP;

					//增加从训练加点
					if (myPet.Train > 0)
					{
						TrainInfo trainInfo = TrainInfoManager.getInstance().GetInfoByLv(myPet.Train);

						if (trainInfo != null)
						{
							fHP += myPet.HP * (0.01f * trainInfo.ExtraHP);
						}
					}

					petItemGo.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(int.Parse(fHP.ToString("0")));
					petItemGo.transform.FindChild("GroLabel").GetComponent<UILabel>().text = myPet.Gro.ToString("0.0");

					petItemGo.transform.FindChild("ExpContainer").GetComponent<UISlider>().value = (myPet.Level <= nLevelMax && myPet.Lv < 100) ? (float)(myPet.Exp / dNeedExp) : 1;

					if (myPet.IsBattle)
					{
						petItemGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_false";

						if (myPet.Level <= nLevelMax && myPet.Lv < 100)
						{
							petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(false);
							petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(true);
							petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(true);
							petItemGo.transform.FindChild("ExpLabel").GetComponent<UILabel>().text = myPet.Exp.ToString("0") + "/" + dNeedExp.ToString("0");
						}
						else
						{
							petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
							petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
							petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
						}
					}
					else
					{
						petItemGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_true";
						petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
						petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
						petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
					}

					if (nPetCount == 1)
					{
						petItemGo.transform.FindChild("DelBtSprite").gameObject.SetActive(false);
					}

					petItemGo.transform.FindChild("FaceGroBgSprite").GetComponent<UISprite>().spriteName = this.GetGroPicName(myPet.Gro);

					if (myPet.Level == 1)
					{
						petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
						petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
					}
					else if (myPet.Level == 2)
					{
						petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
					}
					else if (myPet.Level == 3)
					{
						petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					}
				}
			}
		} // End of for

		// Rows beyond 1 + nPetCount no longer have a pet. For example, with 3 pets and 6 children,
		// children 4 and 5 are removed.
		if (1 + nPetCount < this.gridGo.transform.childCount)
		{
			for (int i = 1 + nPetCount; i < this.gridGo.transform.childCount; i++)
			{
				GameObject destroyObj = this.gridGo.transform.GetChild(i).gameObject;
				this.gridGo.GetComponent<UIGrid>().RemoveChild(destroyObj.transform);
				// Object.Destroy takes effect at the end of the frame, so childCount stays the
				// same during this loop and the indices do not shift.
				Object.Destroy(destroyObj);
			}
		}

		// A swap that has both picks set is finished here: both replace buttons are scaled back
		// and the state is cleared.
		if (this.PetIndex1 > -1 && this.PetIndex2 > -1)
		{
			this.ResetReplaceButton();
		}
	}

	/// <summary>
	/// Takes the pet's row out of the grid layout and lets the grid re-lay the other rows. The row
	/// object is not destroyed here, and the manager's list is not changed.
	/// </summary>
	public void DelMyPetInfo(int nIndex)
	{
		MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(nIndex);

		if (myPet != null && this.gridGo.transform.childCount > 1)
		{
			Transform t = this.gridGo.transform.GetChild(nIndex + 1);

			if (t != null)
			{
				this.gridGo.GetComponent<UIGrid>().RemoveChild(t);
				this.gridGo.GetComponent<UIGrid>().repositionNow = true;
			}
		}
	}

	/// <summary>
	/// Scales the replace buttons of both picked pets back to normal, then clears the swap state.
	/// Both PetIndex values must be valid pet indices.
	/// </summary>
	public void ResetReplaceButton()
	{
		GameObject petItemGo0 = this.gridGo.transform.GetChild(this.PetIndex1 + 1).gameObject;

		if (petItemGo0 != null)
		{
			petItemGo0.transform.FindChild("ReplaceSprite").localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		GameObject petItemGo1 = this.gridGo.transform.GetChild(this.PetIndex2 + 1).gameObject;

		if (petItemGo1 != null)
		{
			petItemGo1.transform.FindChild("ReplaceSprite").localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		this.ResetReplaceStatus();
	}

	public void ResetReplaceStatus()
	{
		this.Replace = false;
		this.PetIndex1 = -1;
		this.PetIndex2 = -1;
	}

	/// <summary>
	/// Swaps the Sort values of the two picked pets and uploads both. The rows and the swap state
	/// are not changed here; ResetMyPetInfoList clears the state once both indices are set.
	/// </summary>
	public void ReplacePet()
	{
		MyPetInfo myPet1 = MyPetInfoManager.getInstance().GetInfo(this.PetIndex1);
		MyPetInfo myPet2 = MyPetInfoManager.getInstance().GetInfo(this.PetIndex2);

		if (myPet1 != null && myPet2 != null)
		{
			int nSort = myPet1.Sort;
			myPet1.Sort = myPet2.Sort;
			myPet2.Sort = nSort;

			// The two uploads differ only in their second argument: the first sends -1 and the
			// second sends 5.
			AVOSCloudReq.instance.UpdateMyPetInfo(myPet1, -1);
			AVOSCloudReq.instance.UpdateMyPetInfo(myPet2, 5);
		}
	}

	/// <summary>
	/// Destroys the pet rows and forgets the cached widgets, then unloads unused assets and forces
	/// a garbage collection. Because Init looks the widgets up again when they are null, it can
	/// rebuild the screen afterwards.
	/// </summary>
	public void Release()
	{
		this.ReleaseRoleList();

		this.myHeroGo = null;
		this.coinLabel = null;
		this.diamondLabel = null;
		this.vipSprite = null;
		this.allHPLabel = null;
		this.battleRoleCountLabel = null;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Destroys every pet row and keeps child 0, the hero row. Because Destroy is deferred,
	/// childCount does not shrink while the loop runs.
	/// </summary>
	public void ReleaseRoleList()
	{
		for (int i = 1; i < this.gridGo.transform.childCount; i++)
		{
			GameObject destroyObj = this.gridGo.transform.GetChild(i).gameObject;
			this.gridGo.GetComponent<UIGrid>().RemoveChild(destroyObj.transform);
			Object.Destroy(destroyObj);
		}
	}

	/// <summary>
	/// Destroys the row of each pet whose TID matches. Row i is paired with manager index i - 1, so
	/// this relies on the rows still being in manager order.
	/// </summary>
	public void ReleaseRole(int nTID)
	{
		for (int i = 1; i < this.gridGo.transform.childCount; i++)
		{
			MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(i - 1);

			if (myPet != null && myPet.TID == nTID)
			{
				GameObject destroyObj = this.gridGo.transform.GetChild(i).gameObject;
				this.gridGo.GetComponent<UIGrid>().RemoveChild(destroyObj.transform);
				Object.Destroy(destroyObj);
			}
		}
	}

	/// <summary>
	/// Refreshes the hero row in the same way as InitMyHeroInfo. Update calls it on each throttled
	/// tick.
	/// </summary>
	private void UpdateMyHeroInfo()
	{
		int nHeroCount = MyHeroInfoManager.getInstance().GetInfoCount();

		for (int i = 0; i < nHeroCount; i++)
		{
			MyHeroInfo myHero = MyHeroInfoManager.getInstance().GetInfo(i);

			if (myHero != null && this.myHeroGo != null)
			{
				double dNeedExp = ExpInfoManager.getInstance().GetNeedExp(myHero.Level, myHero.Lv);

				this.myHeroGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = myHero.Name;
				this.myHeroGo.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = myHero.Sex.Equals("男") ? "img_hero_boy_2" : "img_hero_girl_2";
				this.myHeroGo.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = myHero.Sex.Equals("男") ? "img_hero_boy_2" : "img_hero_girl_2";
				this.myHeroGo.transform.FindChild("LvLabel").GetComponent<UILabel>().text = myHero.Lv.ToString();

				float fHP = 0;
				fHP += myHero.HP;
				this.myHeroGo.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(int.Parse(fHP.ToString("0")));

				this.myHeroGo.transform.FindChild("ExpContainer").GetComponent<UISlider>().value = (myHero.Lv < 100) ? (float)(myHero.Exp / dNeedExp) : 1;

				if (myHero.IsBattle)
				{
					this.myHeroGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_false";

					if (myHero.Lv < 100)
					{
						this.myHeroGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(false);
						this.myHeroGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(true);
						this.myHeroGo.transform.FindChild("ExpLabel").gameObject.SetActive(true);
						this.myHeroGo.transform.FindChild("ExpLabel").GetComponent<UILabel>().text = myHero.Exp.ToString("0") + "/" + dNeedExp.ToString("0");
					}
					else
					{
						this.myHeroGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
						this.myHeroGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
						this.myHeroGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
					}
				}
				else
				{
					this.myHeroGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_true";
					this.myHeroGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
					this.myHeroGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
					this.myHeroGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// The periodic counterpart of ResetMyPetInfoList. It rewrites each existing row but leaves
	/// GroLabel, scale and alpha alone, and it never adds or removes rows.
	/// </summary>
	private void UpdateMyPetInfoList()
	{
		int nPetCount = MyPetInfoManager.getInstance().GetInfoCount();

		for (int i = 0; i < nPetCount; i++)
		{
			MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(i);

			if (myPet != null && this.gridGo.transform.childCount > 1)
			{
				Transform t = this.gridGo.transform.GetChild(i + 1);

				if (t != null)
				{
					GameObject petItemGo = t.gameObject;

					PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(myPet.Number);
					int nLevelMax = PetInfoManager.getInstance().GetLevelMax(petInfo.Species);
					string szResName = petInfo.ResName;
					double dNeedExp = ExpInfoManager.getInstance().GetNeedExp(myPet.Level, myPet.Lv);

					petItemGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString();
					petItemGo.transform.FindChild("SortLabel").GetComponent<UILabel>().text = myPet.Sort.ToString();
					petItemGo.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = (i + 2).ToString();
					petItemGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = myPet.Name;
					petItemGo.transform.FindChild("FaceSprite").GetComponent<UISprite>().spriteName = szResName.Substring(1, 3);
					petItemGo.transform.FindChild("FaceSprite").GetComponent<UIButton>().normalSprite = szResName.Substring(1, 3);
					petItemGo.transform.FindChild("LvLabel").GetComponent<UILabel>().text = myPet.Lv.ToString();

					float fHP = 0;

					// Unlike the init and reset paths, this only raises HP to the table value and
					// never lowers it. A stored HP above the table value is kept.
					if (myPet.HP < PetInfoManager.getInstance().GetInfoByNumberLv(myPet.Number, myPet.Lv, myPet.Gro).HP)
					{
						myPet.HP = PetInfoManager.getInstance().GetInfoByNumberLv(myPet.Number, myPet.Lv, myPet.Gro).HP;
					}

					fHP += myPet.HP;

					//增加从训练加点
					if (myPet.Train > 0)
					{
						TrainInfo trainInfo = TrainInfoManager.getInstance().GetInfoByLv(myPet.Train);

						if (trainInfo != null)
						{
							fHP += myPet.HP * (0.01f * trainInfo.ExtraHP);
						}
					}

					petItemGo.transform.FindChild("HPLabel").GetComponent<UILabel>().text = GameInfoManager.getInstance().ChangeNumber(int.Parse(fHP.ToString("0")));

					// Uses the same rule for a full bar as InitMyPetInfoList: past the species'
					// Level cap, or at Lv 100 or higher.
					petItemGo.transform.FindChild("ExpContainer").GetComponent<UISlider>().value = (myPet.Level <= nLevelMax && myPet.Lv < 100) ? (float)(myPet.Exp / dNeedExp) : 1;

					if (myPet.IsBattle)
					{
						petItemGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_false";

						if (myPet.Level <= nLevelMax && myPet.Lv < 100)
						{
							petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(false);
							petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(true);
							petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(true);
							petItemGo.transform.FindChild("ExpLabel").GetComponent<UILabel>().text = myPet.Exp.ToString("0") + "/" + dNeedExp.ToString("0");
						}
						else
						{
							petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
							petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
							petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
						}
					}
					else
					{
						petItemGo.transform.FindChild("IsBattleBtSprite/IsBattleTxtSprite").GetComponent<UISprite>().spriteName = "txt_rolelist_scene_isbattle_true";
						petItemGo.transform.FindChild("ExpStopTxtSprite").gameObject.SetActive(true);
						petItemGo.transform.FindChild("ExpContainer/FlashSprite").gameObject.SetActive(false);
						petItemGo.transform.FindChild("ExpLabel").gameObject.SetActive(false);
					}

					if (nPetCount == 1)
					{
						petItemGo.transform.FindChild("DelBtSprite").gameObject.SetActive(false);
					}

					petItemGo.transform.FindChild("FaceGroBgSprite").GetComponent<UISprite>().spriteName = this.GetGroPicName(myPet.Gro);

					if (myPet.Level == 1)
					{
						petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
						petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
					}
					else if (myPet.Level == 2)
					{
						petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star_empty";
					}
					else if (myPet.Level == 3)
					{
						petItemGo.transform.FindChild("Level1Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level2Sprite").GetComponent<UISprite>().spriteName = "icon_star";
						petItemGo.transform.FindChild("Level3Sprite").GetComponent<UISprite>().spriteName = "icon_star";
					}
				}
			}
		} // End of for
	}

	/// <summary>
	/// Counts the roles that are in battle and pushes coin, diamond, total HP, VIP state and the
	/// "count / max" text to the top bar. OnIsBattleClick relies on it to keep BattleRoleCount up
	/// to date.
	/// </summary>
	public void UpdateMyInfo()
	{
		int nBattleRoleCount = 0;

		int nHeroCount = MyHeroInfoManager.getInstance().GetInfoCount();

		for (int i = 0; i < nHeroCount; i++)
		{
			MyHeroInfo myHero = MyHeroInfoManager.getInstance().GetInfo(i);

			if (myHero != null && myHero.IsBattle)
			{
				// Heroes add at most one to the count, however many are in battle. Each battling
				// pet then adds one, so one battling hero and two battling pets give 3.
				if (nBattleRoleCount == 0)
				{
					nBattleRoleCount += 1;
				}
			}
		}

		int nPetCount = MyPetInfoManager.getInstance().GetInfoCount();

		for (int i = 0; i < nPetCount; i++)
		{
			MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(i);

			if (myPet != null && myPet.IsBattle)
			{
				nBattleRoleCount += 1;
			}
		}

		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();

		if (userInfo != null)
		{
			// The VIP button is enabled only with a nonzero VipID and at least one day left.
			if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
			{
				if (this.vipSprite != null)
				{
					this.vipSprite.GetComponent<UIButton>().isEnabled = true;
				}
			}
			else
			{
				if (this.vipSprite != null)
				{
					this.vipSprite.GetComponent<UIButton>().isEnabled = false;
				}
			}

			if (this.coinLabel != null)
			{
				this.coinLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Coin);
			}

			if (this.diamondLabel != null)
			{
				this.diamondLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Diamond);
			}

			if (this.allHPLabel != null)
			{
				// The total HP shown comes from userInfo.AllHP. The AllHP property of this class
				// is not used here.
				this.allHPLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.AllHP);
			}

			// The cap is updated only when user info exists. Otherwise the last known cap stays in
			// place.
			this.BattleRoleCountMax = userInfo.BattleRoleCountMax;
		}

		this.BattleRoleCount = nBattleRoleCount;

		if (this.battleRoleCountLabel != null)
		{
			// For example, 3 battling roles with a cap of 5 shows "3 / 5".
			this.battleRoleCountLabel.text = this.BattleRoleCount + " / " + this.BattleRoleCountMax;
		}
	}

	/// <summary>
	/// Applies a drag that moves the pet at nStartIndex to nEndIndex. It rewrites every pet's Sort,
	/// reorders the manager's list to match, uploads each pet and rewrites the rows. nStartIndex
	/// must be a valid index, and nEndIndex may be anything from 0 to the pet count.
	/// </summary>
	public void UpdateSortList(int nStartIndex, int nEndIndex)
	{
		if (this.list == null)
		{
			this.list = new List<Info>();
		}
		else
		{
			// The list is cleared rather than replaced, so the same instance is kept across calls.
			this.list.RemoveRange(0, this.list.Count);
		}

		int nCount = MyPetInfoManager.getInstance().GetInfoCount();

		for (int i = 0; i < nCount; i++)
		{
			list.Add(new Info(i, false));
		}

		Info start = list[nStartIndex];
		Info end = new Info(start.Index, true);
		// The copy is inserted before the original is removed, so a move to a later slot lands one
		// place earlier. For example, with [0,1,2,3], start 0 and end 2: the insert gives
		// [0,1,0*,2,3] and the removal gives [1,0*,2,3].
		list.Insert(nEndIndex, end);
		// Remove matches by reference, because Info does not override Equals. Only the original
		// entry goes, even though the copy has the same Index.
		list.Remove(start);

		MyPetInfo[] myPetInfoList = new MyPetInfo[nCount];
		MyPetInfo myPet = null;

		for (int i = 0; i < nCount; i++)
		{
			myPet = MyPetInfoManager.getInstance().GetInfo(i);

			if (myPet != null)
			{
				for (int j = 0; j < list.Count; j++)
				{
					if (i == list[j].Index)
					{
						// Sort is the pet's one-based position in the new order. For example, in
						// [1,0*,2,3] pet 0 gets Sort 2 and lands in slot 1 of the array.
						myPet.Sort = j + 1;
						myPetInfoList[myPet.Sort - 1] = myPet;
						break;
					}
				}
			}

			// The upload runs even when myPet is null. The rows are refreshed below, so the reply
			// need not reload the list.
			AVOSCloudReq.instance.UpdateMyPetInfo(myPet, -1);
		}

		// The manager's list is replaced with the array in the new order, so index i now means the
		// pet with Sort i + 1.
		MyPetInfoManager.getInstance().ResetInfoList(myPetInfoList);

		// The rows must be rewritten after ResetInfoList, because each row's IndexLabel has to
		// match the new manager indices.
		this.ResetMyPetInfoList();
	}

	private void OnBackClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_MAIN);
	}

	private void OnHeroFaceClick(GameObject go)
	{
		// Index 0 selects the first hero on the hero screen.
		HeroScene.instance.Index = 0;
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_HERO);
	}

	private void OnPetFaceClick(GameObject go)
	{
		// The pet screen opens on the pet whose row was clicked, as given by its IndexLabel.
		PetScene.instance.Index = this.GetPetIndex(go);
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_PET);
	}

	// 出战或休息；出战数已满时不能再出战
	private void OnIsBattleClick(GameObject go)
	{
		MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(this.GetPetIndex(go));

		this.UpdateMyInfo();

		// The cap only blocks sending a resting pet into battle. A battling pet can always be set
		// to rest.
		if (!myPet.IsBattle && this.BattleRoleCount >= this.BattleRoleCountMax)
		{
			GameInfoManager.getInstance().AddTip("出战宠物已达上限");
			return;
		}

		myPet.IsBattle = !myPet.IsBattle;
		// The reply saves BattleRoleCount, so it is counted again first.
		this.UpdateMyInfo();
		AVOSCloudReq.instance.UpdateMyPetInfo(myPet, -1);
	}

	private void OnDelClick(GameObject go)
	{
		// The free-pet popup opens with the clicked pet's index, and CurrentUI is switched so the
		// scene knows that the popup is active.
		GameInfoManager.getInstance().PopupPanel("UI Root/RoleListPanel", "FreePetPopupPanel");
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_ROLELIST_TYPE_FREE_PET;
		FreePetPopup.instance.Init(this.GetPetIndex(go));
	}

	// The first pet chosen is marked by its enlarged button; the second swaps them.
	private void OnReplaceClick(GameObject go)
	{
		if (!this.Replace)
		{
			this.Replace = true;
			this.PetIndex1 = this.GetPetIndex(go);
			// The first pick's button is enlarged to 1.2 on X and Y. ResetReplaceButton scales it
			// back to 1 later.
			go.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
		}
		else
		{
			// If the same pet is picked twice, both indices are equal and the swap leaves its Sort
			// unchanged, though it is still uploaded.
			this.PetIndex2 = this.GetPetIndex(go);
			this.ReplacePet();
		}
	}

	// A row's IndexLabel holds its pet's index in MyPetInfoManager.
	private int GetPetIndex(GameObject go)
	{
		return int.Parse(go.transform.parent.FindChild("IndexLabel").GetComponent<UILabel>().text);
	}

	/// <summary>
	/// Maps growth to a background sprite in whole-number bands from 5 up to, but not including,
	/// 10. For example, 7.3 gives blue. Growth outside 5 to 10 returns an empty string.
	/// </summary>
	private string GetGroPicName(float fGro)
	{
		string szPicName = string.Empty;

		if (fGro >= 5.0f && fGro < 6.0f)
		{
			szPicName = "bg_rolelist_scene_role_white";
		}
		else if (fGro >= 6.0f && fGro < 7.0f)
		{
			szPicName = "bg_rolelist_scene_role_green";
		}
		else if (fGro >= 7.0f && fGro < 8.0f)
		{
			szPicName = "bg_rolelist_scene_role_blue";
		}
		else if (fGro >= 8.0f && fGro < 9.0f)
		{
			szPicName = "bg_rolelist_scene_role_purple";
		}
		else if (fGro >= 9.0f && fGro < 10.0f)
		{
			szPicName = "bg_rolelist_scene_role_orange";
		}

		return szPicName;
	}
}
