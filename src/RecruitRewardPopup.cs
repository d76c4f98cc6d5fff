/*
 * Shows the rewards of a recruit draw and then grants them. Init wires the skip button and starts
 * the InitRecruitRewardList coroutine. That coroutine reads the pending rewards from
 * MyRecruitRewardInfoManager. It builds one large card under scrollViewGo when there is exactly
 * one reward, or a grid of small cards under gridGo otherwise, and fades them in. Only after that
 * does it show the skip button and pass each reward to GameInfoManager.GetReward. Skipping runs
 * Release, which destroys the cards, and then closes this popup and RecruitPopup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RecruitRewardPopup : MonoBehaviour
{
		/// <summary>
		/// Set in Awake; other scripts reach the popup through it, so this object must have woken
		/// before RecruitScene.Init deactivates it.
		/// </summary>
		public static RecruitRewardPopup instance;
		public GameObject skipBtGo;

		/// <summary>
		/// Parent of the lone large card when exactly one reward is shown; ReleaseRecruitRewardList
		/// finds that card here by its name.
		/// </summary>
		public GameObject scrollViewGo;
		/// <summary>
		/// UIGrid holder for the small cards when there are zero or several rewards; the fade-in
		/// loop treats child i as the cell for reward i.
		/// </summary>
		public GameObject gridGo;

		//新手引导物件  
		GameObject guide1027;
		GameObject guide1030;

		void Awake()
		{
				instance = this;    
		}
		
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
				
		}

		/// <summary>
		/// The popup's GameObject must be active when this runs, because Unity does not start a
		/// coroutine on an inactive object. Calling it again builds another set of cards unless
		/// Release ran in between.
		/// </summary>
		public void Init()
		{
				// skipBtGo is the skip button the tutorial points at: hidden until the rewards are granted.
				skipBtGo = transform.FindChild("MainPanel/UIContainer/SkipBtSprite").gameObject;
				// Assigning onClick replaces any earlier handler, so repeated Init calls do not
				// stack skip handlers.
				UIEventListener.Get(skipBtGo).onClick = OnSkipClick;

				// Runs over several frames and grants the rewards only at its end.
				StartCoroutine(InitRecruitRewardList());

				// Both tutorial handles refer to the same skip button object as skipBtGo.
				guide1027 = transform.FindChild("MainPanel/UIContainer/SkipBtSprite").gameObject;
				guide1030 = transform.FindChild("MainPanel/UIContainer/SkipBtSprite").gameObject;
		}

		public void Release()
		{
				ReleaseRecruitRewardList();
		}

		/// <summary>
		/// Skip closes this popup and the recruit popup under it, back to the machines.
		/// </summary>
		private void OnSkipClick(GameObject go)
		{
				// Release is called first, handing the reward cards to Destroy before the close
				// tween starts on this object.
				Release();
				StartCoroutine(TweenManager.instance.OnTweenClose(gameObject, 0.0f, false));
				RecruitPopup.instance.OnCloseClick(go);
		}
		
		/// <summary>
		/// Rewards are read by index from 0 to GetCount()-1 three times: to build, to fade and to
		/// grant. The manager's list must therefore stay the same while the coroutine runs. With
		/// zero rewards the multi-reward branch builds nothing, and after the 0.5 s wait the skip
		/// button appears with nothing granted.
		/// </summary>
		public IEnumerator InitRecruitRewardList()
		{
				Assets.Script.Model.MyRecruitRewardInfo myRewardInfo = null;

				if (skipBtGo != null)
				{
						skipBtGo.SetActive(false);
				}

				int nCount = Assets.Script.Logic.MyRecruitRewardInfoManager.GetInstance().GetCount();

				//只有一个物件（现在扭蛋只会有一个）
				if (nCount == 1)
				{
						// The single-reward path waits before building its card; the multi-reward
						// path builds all cells at once and waits between fades instead.
						yield return new WaitForSeconds(0.5f);
						myRewardInfo = Assets.Script.Logic.MyRecruitRewardInfoManager.GetInstance().GetInfo(0);
						if (myRewardInfo != null)
						{
								if (myRewardInfo.Type.Equals("道具"))
								{
										GameObject recruitRewardGo = Instantiate(Resources.Load("Prefabs/RecruitRewardItem3Container3"), Vector3.zero, Quaternion.identity) as GameObject;
										if (recruitRewardGo != null)
										{
												// The prop's Name is used both as the sprite name
												// and as the display name, so the atlas must hold a
												// sprite with that exact name.
												ShopPropInfo propInfo = ShopPropInfoManager.getInstance().GetInfoByID(myRewardInfo.Id);

												recruitRewardGo.name = "RecruitRewardItemContainer" + 0;
												recruitRewardGo.transform.parent = scrollViewGo.transform;
												recruitRewardGo.transform.localScale = new Vector3(1f, 1f, 1f);
												// Parented to scrollViewGo at its origin rather than
												// added to the grid, so no UIGrid lays it out.
												recruitRewardGo.transform.localPosition = new Vector3(0f, 0f, 0f);
												
												recruitRewardGo.transform.FindChild("RewardSprite").GetComponent<UISprite>().spriteName = propInfo.Name;
												recruitRewardGo.transform.FindChild("CountLabel").GetComponent<UILabel>().color = Color.white;
												// A Count of 1 leaves the label empty; a Count of 3
												// shows x3.
												recruitRewardGo.transform.FindChild("CountLabel").GetComponent<UILabel>().text = myRewardInfo.Count > 1 ? "x" + myRewardInfo.Count : string.Empty;
												recruitRewardGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = propInfo.Name;
												recruitRewardGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = "[b]" + propInfo.Intro + "[/b]";
												
												recruitRewardGo.GetComponent<TweenAlpha>().PlayForward();

												GameInfoManager.getInstance().SetUiWidgetSize(recruitRewardGo.transform.FindChild("RewardSprite").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 100, 0);
										}
								}
								else if (myRewardInfo.Type.Equals("宠物"))
								{
										GameObject recruitRewardGo = Instantiate(Resources.Load("Prefabs/RecruitRewardItem4Container3"), Vector3.zero, Quaternion.identity) as GameObject;
										if (recruitRewardGo != null)
										{
												// The pet Id packs a pet number and a growth value:
												// Id 100375 minus 100000 gives 375, so nNumber is 3
												// and nGro is 75.
												int nNumber = (myRewardInfo.Id - 100000) / 100;
												int nGro = (myRewardInfo.Id - 100000) % 100;

												PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(nNumber);
												string strResName = petInfo.ResName;

												// Dividing by 10.0f keeps the decimal: nGro 75
												// becomes fGro 7.5 for the growth label.
												float fGro = (nGro) / (10.0f);
															
												// PetConfig is looked up by both number and growth,
												// so the skill shown depends on the growth value as
												// well as the pet.
												PetConfig petConfig = PetConfigManager.getInstance().GetInfoByID(nNumber, nGro);
												string strSkillIntro = SkillInfoManager.getInstance().GetInfoBySkillID(petConfig.SkillID).Intro;	

												recruitRewardGo.name = "RecruitRewardItemContainer" + 0;
												recruitRewardGo.transform.parent = scrollViewGo.transform;
												recruitRewardGo.transform.localScale = new Vector3(1f, 1f, 1f);
												recruitRewardGo.transform.localPosition = new Vector3(0f, 0f, 0f);

												// Substring(1, 3) takes the characters at indexes 1
												// to 3 of ResName, so ResName must be at least four
												// characters long or this throws
												// ArgumentOutOfRangeException.
												recruitRewardGo.transform.FindChild("RewardSprite").GetComponent<UISprite>().spriteName = strResName.Substring(1, 3);
												// The count is wrapped in the growth colour tag and
												// closed with [-], NGUI's tag that restores the
												// previous colour.
												recruitRewardGo.transform.FindChild("CountLabel").GetComponent<UILabel>().text = myRewardInfo.Count > 1 ? GetGroColor2(nGro) + "x" + myRewardInfo.Count + "[-]" : string.Empty;
												recruitRewardGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = petInfo.Name;
												// For nGro 75 this renders growth 7.5 inside the
												// 70-79 colour tag, then the skill intro on the next
												// line, all bold.
												recruitRewardGo.transform.FindChild("IntroLabel").GetComponent<UILabel>().text = "[b]成长：" + GetGroColor2(nGro) + fGro + "[-]\n技能：" + strSkillIntro + "[/b]";
												
												// Growth bands of ten choose the frame sprite;
												// values below 50 keep whatever sprite the prefab
												// already has.
												if (nGro >= 50 && nGro <= 59)
												{
														recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_white_mini";
												}
												else if (nGro >= 60 && nGro <= 69)
												{
														recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_green_mini";
												}
												else if (nGro >= 70 && nGro <= 79)
												{
														recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_blue_mini";
												}
						 								else if (nGro >= 80 && nGro <= 89)
												{
														recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_purple_mini";
												}
										     else if (nGro >= 90 && nGro <= 99)
												{
														recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_orange_mini";
												}

												recruitRewardGo.GetComponent<TweenAlpha>().PlayForward();
										}
								}
						}
				}
				//多个物件
				else
				{
						// Every cell is built and added to the grid in this loop, and the next
						// loop fades them in one by one.
						for (int i = 0; i < nCount; i++)
						{
								myRewardInfo = Assets.Script.Logic.MyRecruitRewardInfoManager.GetInstance().GetInfo(i);
								if (myRewardInfo != null)
								{
										if (myRewardInfo.Type.Equals("道具"))
										{
												GameObject recruitRewardGo = Instantiate(Resources.Load("Prefabs/RecruitRewardItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
												if (recruitRewardGo != null)
												{
														ShopPropInfo propInfo = ShopPropInfoManager.getInstance().GetInfoByID(myRewardInfo.Id);
						
														recruitRewardGo.name = "RecruitRewardItemContainer" + i;
														recruitRewardGo.transform.parent = gridGo.transform;
														recruitRewardGo.transform.localScale = new Vector3(1f, 1f, 1f);
														recruitRewardGo.transform.localPosition = new Vector3(0f, 0f, 0f);
						
														recruitRewardGo.transform.FindChild("RewardSprite").GetComponent<UISprite>().spriteName = propInfo.Name;
														recruitRewardGo.transform.FindChild("CountLabel").GetComponent<UILabel>().color = Color.white;
														recruitRewardGo.transform.FindChild("CountLabel").GetComponent<UILabel>().text = myRewardInfo.Count > 1 ? "x" + myRewardInfo.Count : string.Empty;
														recruitRewardGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = propInfo.Name;

														GameInfoManager.getInstance().SetUiWidgetSize(recruitRewardGo.transform.FindChild("RewardSprite").GetComponent<UISprite>(), UIWidget.AspectRatioSource.BasedOnWidth, 100, 0);
														gridGo.GetComponent<UIGrid>().AddChild(recruitRewardGo.transform);
												}
										}
										else if (myRewardInfo.Type.Equals("宠物"))
										{
												// Uses the same Id decoding as the single-reward
												// path, but the small pet cell shows no growth or
												// skill text, only the growth-band frame.
												GameObject recruitRewardGo = Instantiate(Resources.Load("Prefabs/RecruitRewardItem2Container3"), Vector3.zero, Quaternion.identity) as GameObject;
												if (recruitRewardGo != null)
												{
														int nNumber = (myRewardInfo.Id - 100000) / 100;
														int nGro = (myRewardInfo.Id - 100000) % 100;
					
														PetInfo petInfo = PetInfoManager.getInstance().GetInfoByNumber(nNumber);
														string strResName = petInfo.ResName;
					
														recruitRewardGo.name = "RecruitRewardItemContainer" + i;
														recruitRewardGo.transform.parent = gridGo.transform;
														recruitRewardGo.transform.localScale = new Vector3(1f, 1f, 1f);
														recruitRewardGo.transform.localPosition = new Vector3(0f, 0f, 0f);
					
														recruitRewardGo.transform.FindChild("RewardSprite").GetComponent<UISprite>().spriteName = strResName.Substring(1, 3);
														recruitRewardGo.transform.FindChild("CountLabel").GetComponent<UILabel>().text = myRewardInfo.Count > 1 ? GetGroColor2(nGro) + "x" + myRewardInfo.Count + "[-]" : string.Empty;
														recruitRewardGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = petInfo.Name;

														if (nGro >= 50 && nGro <= 59)
														{
																recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_white_mini";
														}
														else if (nGro >= 60 && nGro <= 69)
														{
																recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_green_mini";
														}
														else if (nGro >= 70 && nGro <= 79)
														{
																recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_blue_mini";
														}
						 								else if (nGro >= 80 && nGro <= 89)
														{
																recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_purple_mini";
														}
										     			else if (nGro >= 90 && nGro <= 99)
														{
																recruitRewardGo.transform.FindChild("PetContainer/FgSprite2").GetComponent<UISprite>().spriteName = "fg_catch_success_popup_gro_orange_mini";
														}

														gridGo.GetComponent<UIGrid>().AddChild(recruitRewardGo.transform);
												}
										}
								}
						}

						//播放人的动画
						for (int i = 0; i < nCount; i++)
						{
								// Cells fade in one after another, 0.3 s apart; with three rewards
								// the last fade starts 0.9 s into this loop.
								yield return new WaitForSeconds(0.3f);
			
								myRewardInfo = Assets.Script.Logic.MyRecruitRewardInfoManager.GetInstance().GetInfo(i);
								if (myRewardInfo != null)
								{
										// Child i is taken as reward i's cell, which matches only
										// while every reward produced a cell in order.
										GameObject recruitRewardGo = gridGo.transform.GetChild(i).gameObject;
										if (recruitRewardGo != null)
										{
												recruitRewardGo.GetComponent<TweenAlpha>().PlayForward();
										}
								}
						}
				}
				
				// Gives the last fade time to play before the skip button comes back.
				yield return new WaitForSeconds (0.5f);

				if (skipBtGo != null)
				{
						skipBtGo.SetActive(true);
				}

				// nPetIndex counts the pets granted so far and is passed with every reward: for
				// pet, prop, pet the calls receive 0, 1, 1.
				int nPetIndex = 0;
				for (int i = 0; i < Assets.Script.Logic.MyRecruitRewardInfoManager.GetInstance().GetCount(); i++)
				{
						myRewardInfo = Assets.Script.Logic.MyRecruitRewardInfoManager.GetInstance().GetInfo(i);
						if (myRewardInfo != null)
						{
								GameInfoManager.getInstance().GetReward(myRewardInfo.Type, myRewardInfo.Id, myRewardInfo.Count, nPetIndex);
								if (myRewardInfo.Type.Equals("宠物"))
								{
										nPetIndex++;
								}
						}
				}
		}

		/// <summary>
		/// This loop removes children while walking forward by index, so the child that slides into
		/// slot i is skipped. The single reward's cell sits under scrollViewGo.
		/// </summary>
		public void ReleaseRecruitRewardList()
		{
				for (int i = 0; i < gridGo.transform.childCount; i++)
				{
						GameObject recruitRewardGo = gridGo.transform.GetChild(i).gameObject;
						gridGo.GetComponent<UIGrid>().RemoveChild(recruitRewardGo.transform);
						Destroy(recruitRewardGo);
				}

				// The single card is found by the name InitRecruitRewardList gave it; any other
				// children of scrollViewGo are left alone.
				for (int i = 0; i < scrollViewGo.transform.childCount; i++)
				{
						if (scrollViewGo.transform.GetChild(i).name == "RecruitRewardItemContainer0")
						{
								Destroy(scrollViewGo.transform.GetChild(i).gameObject);
						}
				}
		}

		private Color GetGroColor(int nGro)
		{
				Color color = Color.white;

				if (nGro >= 50 && nGro <= 59)
				{
						color = Color.white;	
				}
				else if (nGro >= 60 && nGro <= 69)
				{
						color = Color.green;
				}
				else if (nGro >= 70 && nGro <= 79)
				{
						color = Color.cyan;
				}
				else if (nGro >= 80 && nGro <= 89)
				{
						color = new Color(101 / 255f, 7 / 255f, 241 / 255f);
				}
				else if (nGro >= 90 && nGro <= 99)
				{
						color = new Color(233 / 255f, 150 / 255f, 122 / 255f);
				}

				return color;
		}

		/// <summary>
		/// Returns the NGUI colour tag for a growth value, in bands of ten from 50 to 99. Any value
		/// outside those bands, such as 42 or 100, falls back to the white tag. For nGro 85 it
		/// returns [6507f1].
		/// </summary>
		private string GetGroColor2(int nGro)
		{
				string strColor = "[ffffff]";
				
				if (nGro >= 50 && nGro <= 59)
				{
						strColor = "[ffffff]";	
				}
				else if (nGro >= 60 && nGro <= 69)
				{
						strColor = "[00ff00]";;
				}
				else if (nGro >= 70 && nGro <= 79)
				{
						strColor = "[0262b9]";;
				}
				else if (nGro >= 80 && nGro <= 89)
				{
						strColor = "[6507f1]";
				}
				else if (nGro >= 90 && nGro <= 99)
				{
						strColor = "[f39e00]";;
				}
				
				return strColor;
		}
}
