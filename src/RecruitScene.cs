/*
 * Runs the recruit scene. Init looks up the top-bar widgets, builds three machine cards under
 * gridGo, binds the cards and the back button, and deactivates both recruit popups. Tapping a card
 * opens RecruitPopup for that machine's index. While the recruit scene is current, Update
 * refreshes coin, diamond, HP, battle-role count and VIP state every fifth frame. Release clears
 * the widget references, destroys the cards and unloads unused assets.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RecruitScene : MonoBehaviour
{
		/// <summary>
		/// Set in Awake so other scripts can reach the scene object.
		/// </summary>
		public static RecruitScene instance;

		public GameObject scrollViewGo;
		public GameObject gridGo;

		/// <summary>
		/// These widget references are cached by Init and nulled by Release; UpdateMyUserInfo
		/// checks each one for null before writing to it.
		/// </summary>
		private UILabel coinLabel;
		private UILabel diamondLabel;
		private UISprite vipSprite;
		private UILabel allHPLabel;
		private UILabel battleRoleCountLabel;

		//新手引导物件
		GameObject guide1059;
		GameObject guide1060;
		GameObject guide1061;
		GameObject guide1025;
		GameObject guide1028;
		GameObject guide1031;

		void Awake()
		{
				instance = this;    
		}

		void Update()
		{
				//每5帧刷新
				if (Time.frameCount % 5 == 0 && SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_RECRUIT)
				{
						// Runs on frames whose number is divisible by 5, such as 100, 105 and 110,
						// and never while another scene is current.
						UpdateMyUserInfo();
				}
		}

		/// <summary>
		/// The card lookups below depend on InitRecruitInfoList having already added the three
		/// cards to gridGo.
		/// </summary>
		public IEnumerator Init()
		{
				//将Ui里用到的对象实例化
				coinLabel = transform.FindChild("MainPanel/UIContainer/CoinLabel").GetComponent<UILabel>();
				diamondLabel = transform.FindChild("MainPanel/UIContainer/DiamondLabel").GetComponent<UILabel>();
				vipSprite = transform.FindChild("MainPanel/UIContainer/TopContainer/VipSprite").GetComponent<UISprite>();
				allHPLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel>();
				battleRoleCountLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/BattleRoleCountLabel").GetComponent<UILabel>();

				InitRecruitInfoList();

				// Child indexes 0, 1 and 2 are taken as the diamond, fame and coin cards, which
				// are built in that order.
				guide1025 = gridGo.transform.GetChild(2).FindChild("ItemBgSprite").gameObject;
				guide1028 = gridGo.transform.GetChild(0).FindChild("ItemBgSprite").gameObject;
				guide1031 = transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject;

				// guide1059 and guide1061 alias the coin and diamond card backgrounds, so two
				// tutorial steps can point at the same card.
				guide1059 = guide1025;
				guide1060 = gridGo.transform.GetChild(1).FindChild("ItemBgSprite").gameObject;
				guide1061 = guide1028;

				//按钮：三张卡片，返回
				UIEventListener.Get(guide1028).onClick = OnItemBgClick;
				UIEventListener.Get(guide1060).onClick = OnItemBgClick;
				UIEventListener.Get(guide1025).onClick = OnItemBgClick;
				UIEventListener.Get(guide1031).onClick = OnBackClick;

				// The recruit and reward popups stay closed until a card is tapped.
				RecruitPopup.instance.gameObject.SetActive(false);
				// Both popups' Awake must have run already, since their static instances are used
				// here.
				RecruitRewardPopup.instance.gameObject.SetActive(false);
		
				yield return new WaitForSeconds(0.0f);
		}

		public void InitRecruitInfoList()
		{
				// Builds exactly three cards, one per machine; index i is written to IndexLabel so
				// that a click can recover it.
				for (int i = 0; i < 3; i++)
				{
						GameObject recruitItemGo = Instantiate(Resources.Load("Prefabs/RecruitItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
						if (recruitItemGo != null)
						{
								recruitItemGo.name = "RecruitItemContainer" + i;
								recruitItemGo.transform.parent = gridGo.transform;
								recruitItemGo.transform.localScale = new Vector3(1f, 1f, 1f);
								recruitItemGo.transform.localPosition = new Vector3(0f, 0f, 0f);

								recruitItemGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i + "";

								switch (i)
								{
								case 0:
										recruitItemGo.transform.FindChild("MoneySprite").GetComponent<UISprite>().spriteName = "icon_diamond";
										recruitItemGo.transform.FindChild("PetTxtSprite").GetComponent<UISprite>().spriteName = "txt_recruit_scene_blue_orange";
										// Prices are fixed display text here and are not read from
										// data.
										recruitItemGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "288 / 2590";
										recruitItemGo.transform.FindChild("PropSprite").GetComponent<UISprite>().spriteName = "大师球";
										recruitItemGo.transform.FindChild("TypeLabel").GetComponent<UILabel>().text = "钻石扭蛋机";
										break;
								case 1:
										recruitItemGo.transform.FindChild("MoneySprite").GetComponent<UISprite>().spriteName = "icon_fame";
										recruitItemGo.transform.FindChild("PetTxtSprite").GetComponent<UISprite>().spriteName = "txt_recruit_scene_white_orange";
										recruitItemGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "10K / 90K";
										recruitItemGo.transform.FindChild("PropSprite").GetComponent<UISprite>().spriteName = "高级球";
										recruitItemGo.transform.FindChild("TypeLabel").GetComponent<UILabel>().text = "声望扭蛋机";
										break;
								case 2:
										recruitItemGo.transform.FindChild("MoneySprite").GetComponent<UISprite>().spriteName = "icon_coin";
										recruitItemGo.transform.FindChild("PetTxtSprite").GetComponent<UISprite>().spriteName = "txt_recruit_scene_white_orange";
										recruitItemGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "10K / 90K";
										recruitItemGo.transform.FindChild("PropSprite").GetComponent<UISprite>().spriteName = "精灵球";
										recruitItemGo.transform.FindChild("TypeLabel").GetComponent<UILabel>().text = "金币扭蛋机";
										break;
								}

								gridGo.GetComponent<UIGrid>().AddChild(recruitItemGo.transform);
								// Asks UIGrid to lay the cards out again after each one is added.
								gridGo.GetComponent<UIGrid>().repositionNow = true;
						}
				}
		}

		/// <summary>
		/// A card opens the recruit popup for its machine (the card's IndexLabel: 0 diamond, 1 fame,
		/// 2 coin).
		/// </summary>
		private void OnItemBgClick(GameObject go)
		{
				// The label sits on the card, which is the clicked sprite's parent; int.Parse
				// throws if its text is not a number.
				int nIndex = int.Parse(go.transform.parent.FindChild("IndexLabel").GetComponent<UILabel>().text);
				StartCoroutine(TweenManager.instance.OnTweenOpen(RecruitPopup.instance.gameObject, 0.0f, true));
				SceneManager.instance.CurrentUI = SceneManager.UI.UI_RECRUIT_TYPE_PROP;
				// CurrentUI is set before the popup's list is filled for the chosen machine.
				RecruitPopup.instance.InitRecruitList(nIndex);
		}

		//返回主界面
		private void OnBackClick(GameObject go)
		{
				SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_MAIN);
		}

		public void Release()
		{
				// Nulling the cached widgets makes UpdateMyUserInfo skip them if Update still
				// fires.
				coinLabel = null;
				diamondLabel = null;
				vipSprite = null;
				allHPLabel = null;
				battleRoleCountLabel = null;

				ReleaseRecruitList();

				// Runs after the cards are handed to Destroy; UnloadUnusedAssets frees assets
				// nothing references any more, and GC.Collect forces a managed collection.
				Resources.UnloadUnusedAssets();
				GC.Collect();
		}

		public void ReleaseRecruitList()
		{
				for (int i = 0; i < gridGo.transform.childCount; i++)
				{
						GameObject recruitItemGo = gridGo.transform.GetChild(i).gameObject;
						gridGo.GetComponent<UIGrid>().RemoveChild(recruitItemGo.transform);
						Destroy(recruitItemGo);
				}
		}

		private void UpdateMyUserInfo()
		{
				UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
				if (userInfo != null)
				{					
						//vip
						if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
						{
								if (vipSprite != null)
								{
										vipSprite.GetComponent<UIButton>().isEnabled = true;
								}
						}
						else
						{
								if (vipSprite != null)
								{
										vipSprite.GetComponent<UIButton>().isEnabled = false;
								}
						}

						if (coinLabel != null)
						{
								coinLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Coin);
						}
			
						if (diamondLabel != null)
						{
								diamondLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Diamond);
						}

						if (allHPLabel != null)
						{
								allHPLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.AllHP);
						}

						if (battleRoleCountLabel != null)
						{
								// Shows, for example, 3 / 5 for three battle roles out of a
								// maximum of five.
								battleRoleCountLabel.text = userInfo.BattleRoleCount + " / " + userInfo.BattleRoleCountMax;
						}
				}	
		}
}
