/*
 * Builds and runs a shop window. InitPropList reads every entry from ShopPropInfoManager and, for
 * each currency whose price is not 9999999999, instantiates a row prefab into that currency's grid
 * and a second copy into the all grid. Init, called from Start, builds the rows first, then wires
 * row clicks to the prop popup and the tab and close buttons, and finally opens a tab chosen from
 * the current scene. ChangeProp hides every grid and shows only the one for the chosen tab.
 * UpdateDiamondPropList relabels existing diamond rows in place once the user's purchase counts
 * move the two tiered props on, and closing destroys the window and clears SceneManager's current
 * UI.
 */
using UnityEngine;

public class ShopPopup : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the last popup to wake and can be reached by other code before
	/// Start has built the rows.
	/// </summary>
	public static ShopPopup instance;

	/// <summary>
	/// Backing field for CurrentTAB; it holds TAB_NULL until the first ChangeProp call.
	/// </summary>
	private TAB currentTAB;

	/// <summary>
	/// Its UIScrollView's vertical scroll bar is reset by ChangeProp on every tab change.
	/// </summary>
	public GameObject scrollViewGo;
	/// <summary>
	/// Only hidden by SetUnActive; InitPropList adds no rows to it and Init wires no row clicks on
	/// it.
	/// </summary>
	public GameObject hotPropGridGo;
	public GameObject allPropGridGo;
	public GameObject coinPropGridGo;
	public GameObject diamondPropGridGo;
	public GameObject famePropGridGo;
	public GameObject cashPropGridGo;
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		// Init reads SceneManager.instance, which must already be assigned when Start runs.
		Init();
	}	
	
	public void Init()
	{
		// Rows must exist before the loop below, which wires click handlers only on the children
		// present at that moment; rows added later get no handler.
		InitPropList();
		
		// The rows open the prop popup; the tab buttons switch the grids.
		foreach(GameObject gridGo in new GameObject[] { allPropGridGo, coinPropGridGo, diamondPropGridGo, famePropGridGo, cashPropGridGo })
		{
			// Walks direct children only, which are the row containers InitPropList parented to
			// each grid.
			for(int i = 0; i < gridGo.transform.childCount; i++)
			{
				UIEventListener.Get(gridGo.transform.GetChild(i).gameObject).onClick = OnPropItemClick;
			}
		}
		// FindChild looks up direct children of this popup by name; a missing button gives null,
		// and .gameObject then throws, stopping the rest of Init.
		UIEventListener.Get(transform.FindChild("HotTabBtSprite").gameObject).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_HOT); };
		UIEventListener.Get(transform.FindChild("AllTabBtSprite").gameObject).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_ALL); };
		UIEventListener.Get(transform.FindChild("CoinTabBtSprite").gameObject).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_COIN); };
		UIEventListener.Get(transform.FindChild("DiamondTabBtSprite").gameObject).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_DIAMOND); };
		UIEventListener.Get(transform.FindChild("FameTabBtSprite").gameObject).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_FAME); };
		UIEventListener.Get(transform.FindChild("CashTabBtSprite").gameObject).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_CASH); };
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
		
		// Picks the starting tab: main and shop open the all grid, arena opens fame and forest
		// opens diamond. Any other scene skips ChangeProp, so no grid is hidden or shown and
		// CurrentTAB stays TAB_NULL.
		switch(SceneManager.instance.CurrentScene)
		{
			case SceneManager.Scene.SCENE_MAIN:
				ChangeProp(TAB.TAB_ALL);
				break;
				
			case SceneManager.Scene.SCENE_ARENA:
				ChangeProp(TAB.TAB_FAME);
				break;
				
			case SceneManager.Scene.SCENE_FOREST:
				ChangeProp(TAB.TAB_DIAMOND);
				break;
				
			case SceneManager.Scene.SCENE_SHOP:
				ChangeProp(TAB.TAB_ALL);
				break;
		}
	}
	
	/// <summary>
	/// Called once from Init; nothing here clears the grids first, so a second call would add a
	/// second set of rows.
	/// </summary>
	public void InitPropList()
	{
		// Count how many entries with each of the two tiered names have been seen so far, giving
		// each one a tier number 0, 1, 2 and so on in catalog order.
		int spiritRadarIndex = 0;
		int adventureCreCount = 0;
		
		for(int i = 0; i < ShopPropInfoManager.getInstance().GetInfoCount(); i++)
		{
			ShopPropInfo info = ShopPropInfoManager.getInstance().GetInfo (i);

			// A price equal to 9999999999 leaves the entry out of that currency. An entry priced
			// in several currencies gets one row per currency in its own grid and one per currency
			// in the all grid.
			if(info.CoinPrice != 9999999999)
			{
				GameObject coinPropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

				// Assigning parent keeps the world transform, so local scale and position are
				// reset afterwards to place the row in the grid's own space.
				coinPropContainer.transform.parent = coinPropGridGo.transform;
				coinPropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				coinPropContainer.transform.localPosition = new Vector3(0,0,0);

				coinPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "金币";
				// IndexLabel keeps the catalog position i and IDLabel the entry's ID, so the row
				// itself carries which ShopPropInfo it shows; the clicked row is what
				// OnPropItemClick hands to PropPopup.
				coinPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
				coinPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
				coinPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				// The sprite is looked up by the prop's name, so the atlas needs a sprite named
				// exactly like the prop.
				coinPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
				coinPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "金币: " + info.CoinPrice.ToString();
				
				// Hands the row to the grid; the all-grid copy below repeats the same steps with
				// the same labels.
				coinPropGridGo.GetComponent<UIGrid>().AddChild(coinPropContainer.transform);

				GameObject allPropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

				allPropContainer.transform.parent = allPropGridGo.transform;
				allPropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				allPropContainer.transform.localPosition = new Vector3(0,0,0);

				allPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "金币";
				allPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
				allPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
				allPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				allPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
				allPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "金币: " + info.CoinPrice.ToString();
				
				allPropGridGo.GetComponent<UIGrid>().AddChild (allPropContainer.transform);
			}

			if(info.DiamondPrice != 9999999999)
			{
				bool isShow = true;
				
				// Entries with this name form tiers: the one whose tier number equals
				// BuyPropCount1 is shown and the rest are hidden. Example: a count of 2 shows only
				// the third such entry; a count of 7 with six such entries shows only the sixth,
				// through the rule below.
				if(info.Name.Equals("精灵雷达"))
				{
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
				
					if(userInfo.BuyPropCount1 != spiritRadarIndex)
					{
						isShow = false;
					}
					
					// Keeps the tier numbered 5 on sale once the count reaches 6 or more; without
					// it a count of 7 would hide every tier.
					if(userInfo.BuyPropCount1 >= 6 && spiritRadarIndex == 5)
					{
						isShow = true;
					}
					
					// Incremented only for entries that reach this branch, those with a diamond
					// price, so tier numbers count diamond-priced entries of this name in catalog
					// order.
					spiritRadarIndex ++;
				}
				else if(info.Name.Equals("冒险证书"))
				{
					// Same tier rule as above, driven by BuyPropCount2 and its own counter.
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
				
					if(userInfo.BuyPropCount2 != adventureCreCount)
					{
						isShow = false;
					}
					
					if(userInfo.BuyPropCount2 >= 6 && adventureCreCount == 5)
					{
						isShow = true;
					}
					
					adventureCreCount ++;
				}
				
				// A hidden tier gets no row in either the diamond grid or the all grid.
				if(isShow)
				{
					GameObject diamondPropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

					diamondPropContainer.transform.parent = diamondPropGridGo.transform;
					diamondPropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					diamondPropContainer.transform.localPosition = new Vector3(0,0,0);

					diamondPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
					diamondPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
					diamondPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
					diamondPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
					diamondPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
					diamondPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "钻石: " + info.DiamondPrice.ToString();
				
					diamondPropGridGo.GetComponent<UIGrid>().AddChild(diamondPropContainer.transform);

					GameObject allPropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

					allPropContainer.transform.parent = allPropGridGo.transform;
					allPropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					allPropContainer.transform.localPosition = new Vector3(0,0,0);

					allPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
					allPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
					allPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
					allPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
					allPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
					allPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "钻石: " + info.DiamondPrice.ToString();
				
					allPropGridGo.GetComponent<UIGrid>().AddChild(allPropContainer.transform);
				}
			}

			// Fame and cash rows follow the coin pattern, with no tier filtering.
			if(info.FamePrice != 9999999999)
			{
				GameObject famePropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

				famePropContainer.transform.parent = famePropGridGo.transform;
				famePropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				famePropContainer.transform.localPosition = new Vector3(0,0,0);

				famePropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "声望";
				famePropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
				famePropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
				famePropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				famePropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
				famePropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "声望: " + info.FamePrice.ToString();
				
				famePropGridGo.GetComponent<UIGrid>().AddChild(famePropContainer.transform);

				GameObject allPropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

				allPropContainer.transform.parent = allPropGridGo.transform;
				allPropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				allPropContainer.transform.localPosition = new Vector3(0,0,0);

				allPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "声望";
				allPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
				allPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
				allPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				allPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
				allPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "声望: " + info.FamePrice.ToString();
				
				allPropGridGo.GetComponent<UIGrid>().AddChild(allPropContainer.transform);
			}

			if(info.CashPrice != 9999999999)
			{
				GameObject cashPropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

				cashPropContainer.transform.parent = cashPropGridGo.transform;
				cashPropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cashPropContainer.transform.localPosition = new Vector3(0,0,0);

				cashPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "现金";
				cashPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
				cashPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
				cashPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				cashPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
				cashPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "现金: " + info.CashPrice.ToString();
				
				cashPropGridGo.GetComponent<UIGrid>().AddChild(cashPropContainer.transform);

				GameObject allPropContainer = Instantiate(Resources.Load("Prefabs/PropItemContainer"), Vector3.zero, Quaternion.identity) as GameObject;

				allPropContainer.transform.parent = allPropGridGo.transform;
				allPropContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				allPropContainer.transform.localPosition = new Vector3(0,0,0);

				allPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "现金";
				allPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
				allPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
				allPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				allPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
				allPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "现金: " + info.CashPrice.ToString();
				
				allPropGridGo.GetComponent<UIGrid>().AddChild(allPropContainer.transform);
			}
		}
	}
	
	/// <summary>
	/// The parameter shares the field's name and shadows it, so the value reaches the field only
	/// through the CurrentTAB setter.
	/// </summary>
	public void ChangeProp(TAB currentTAB)
	{
		// Hides all six grids first, so at most one is visible afterwards.
		SetUnActive();
		
		CurrentTAB = currentTAB;
		
		switch(CurrentTAB)
		{
			// Shows no grid, since every grid was just hidden.
			case TAB.TAB_HOT:
			{
				break;
			}
			
			case TAB.TAB_ALL:
				allPropGridGo.SetActive(true);
				break;
				
			case TAB.TAB_COIN:
				coinPropGridGo.SetActive(true);
				break;
				
			case TAB.TAB_DIAMOND:
				diamondPropGridGo.SetActive(true);
				break;
				
			case TAB.TAB_FAME:
				famePropGridGo.SetActive(true);
				break;
				
			case TAB.TAB_CASH:
				cashPropGridGo.SetActive(true);
				break;
		}
		
		// Resets the vertical scroll bar value to 0 on every tab change, TAB_HOT included.
		scrollViewGo.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
	}
	
	private void OnPropItemClick(GameObject go)
	{
		// Builds the parent path under "UI Root" from this popup's parent name and passes the
		// clicked row, whose labels carry the entry's index, ID and price.
		PropPopup.Popup("UI Root/" + transform.parent.name, go);
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_PROP;
	}
	
	private void OnCloseClick(GameObject go)
	{
		// Destroy takes effect at the end of the frame, so the line after it still runs.
		Destroy(gameObject);
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
	}
	
	/// <summary>
	/// Includes the hot grid, so every switch starts with all grids hidden.
	/// </summary>
	private void SetUnActive()
	{
		hotPropGridGo.SetActive(false);
		allPropGridGo.SetActive(false);
		coinPropGridGo.SetActive(false);
		diamondPropGridGo.SetActive(false);
		famePropGridGo.SetActive(false);
		cashPropGridGo.SetActive(false);
	}
	
	/// <summary>
	/// Recomputes the same tier visibility as InitPropList but never adds or removes rows; it only
	/// relabels rows that exist. Because tiers share one name, the single visible row is
	/// overwritten with the newly visible tier's index, ID and price, so after BuyPropCount1 goes
	/// from 2 to 3 the row built for tier 2 shows tier 3.
	/// </summary>
	public void UpdateDiamondPropList()
	{
		int spiritRadarIndex = 0;
		int adventureCreCount = 0;
		
		for(int i = 0; i < ShopPropInfoManager.getInstance().GetInfoCount(); i++)
		{
			ShopPropInfo info = ShopPropInfoManager.getInstance().GetInfo (i);

			// Uses the same 9999999999 check and catalog order as InitPropList, so tier numbers
			// line up with the rows built there.
			if(info.DiamondPrice != 9999999999)
			{
				bool isShow = true;
				
				if(info.Name.Equals("精灵雷达"))
				{
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
				
					if(userInfo.BuyPropCount1 != spiritRadarIndex)
					{
						isShow = false;
					}
					
					if(userInfo.BuyPropCount1 >= 6 && spiritRadarIndex == 5)
					{
						isShow = true;
					}
					
					spiritRadarIndex ++;
				}
				else if(info.Name.Equals("冒险证书"))
				{
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
				
					if(userInfo.BuyPropCount2 != adventureCreCount)
					{
						isShow = false;
					}
					
					if(userInfo.BuyPropCount2 >= 6 && adventureCreCount == 5)
					{
						isShow = true;
					}
					
					adventureCreCount ++;
				}
				
				if(isShow)
				{
					// Rows are matched by NameLabel text; the first match is rewritten and the
					// search stops. If no row has that name, nothing is added.
					for(int j = 0; j < diamondPropGridGo.transform.childCount; j ++)
					{
						GameObject diamondPropContainer = diamondPropGridGo.transform.GetChild(j).gameObject;
						
						if(diamondPropContainer != null && diamondPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text.Equals(info.Name))
						{
							diamondPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
							diamondPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
							diamondPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
							diamondPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
							diamondPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
							diamondPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "钻石: " + info.DiamondPrice.ToString();
					
							break;
						}
					}
					
					// In the all grid, the first diamond row with this name is rewritten; a row of
					// the same name in another currency is left as it is.
					for(int j = 0; j < allPropGridGo.transform.childCount; j ++)
					{
						GameObject allPropContainer = allPropGridGo.transform.GetChild(j).gameObject;
						
						if(allPropContainer != null && allPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text.Equals(info.Name) && allPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text.Equals("钻石"))
						{
							allPropContainer.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
							allPropContainer.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString ();
							allPropContainer.transform.FindChild("IDLabel").GetComponent<UILabel>().text = info.ID.ToString ();
							allPropContainer.transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
							allPropContainer.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = info.Name;
							allPropContainer.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "钻石: " + info.DiamondPrice.ToString();
					
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plain accessor; ChangeProp writes through it and reads it back for its switch.
	/// </summary>
	public TAB CurrentTAB
	{
		get
		{
			return currentTAB;
		}
		
		set
		{
			currentTAB = value;
		}
	}
	
	/// <summary>
	/// TAB_NULL is the default held before any tab is chosen; each other value selects one of the
	/// six grids in ChangeProp.
	/// </summary>
	public enum TAB
	{
		TAB_NULL = 0,
		TAB_HOT,
		TAB_ALL,
		TAB_COIN,
		TAB_DIAMOND,
		TAB_FAME,
		TAB_CASH,
	};
}
