/*
 * Drives the shop screen. Init looks up the top-bar widgets, wires the back button and six tab
 * buttons, builds six item lists from the shop catalog and hands each to a loop scroll view. It
 * then selects a starting tab and, after one second, releases the loading scene. Each catalog
 * entry is listed once per currency whose price is not 9999999999, both in that currency's tab and
 * in the all tab, and in the hot tab when its ID appears in the server's '|'-separated Intro text.
 * The scroll views call the per-tab item-init methods, which fill each row's labels and sprites
 * and route clicks to the item popup. While the shop is the current scene, Update refreshes the
 * coin, diamond, HP and VIP display every fifth frame, and Release drops those widget references
 * before unloading unused assets.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using AVOSCloud;
using System;

/// <summary>
/// Must sit on the shop panel's root, because Init finds its labels by paths relative to this
/// transform. Every public grid and tab field must be set before Init runs, since Init, ChangeProp
/// and SetUnActive dereference them without checks.
/// </summary>
public class ShopScene : MonoBehaviour
{
	/// <summary>
	/// The tabs of the shop. TAB_NULL is the first member, so it is the default value of currentTAB
	/// until ChangeProp assigns a real tab.
	/// </summary>
	public enum TAB
	{
		TAB_NULL,
		TAB_HOT,
		TAB_ALL,
		TAB_COIN,
		TAB_DIAMOND,
		TAB_FAME,
		TAB_CASH
	}
	
	/// <summary>
	/// Awake sets this to the most recently awakened ShopScene, and other code reaches the shop
	/// through it. Release does not clear it.
	/// </summary>
	public static ShopScene instance;
	
	private TAB currentTAB;
	public TAB CurrentTAB {
		get {
			return currentTAB;
		} set {
			currentTAB = value;
		}
	}
	
	// 金币label
	private UILabel coinLabel;
	// 钻石label
	private UILabel diamondLabel;
	// VIP标
	private UISprite vipSprite;
	// 总血量label
	private UILabel allHPLabel;
	
	// 热销列表
	public GameObject hotPropScrollViewGo;
	// 全部列表
	public GameObject allPropScrollViewGo;
	// 金币列表
	public GameObject coinPropScrollViewGo;
	// 钻石列表
	public GameObject diamondPropScrollViewGo;
	// 声望列表
	public GameObject famePropScrollViewGo;
	// 现金列表
	public GameObject cashPropScrollViewGo;
	
	// 热销装备
	public GameObject hotPropGridGo;
	// 全部装备
	public GameObject allPropGridGo;
	// 金币装备
	public GameObject coinPropGridGo;
	// 钻石装备
	public GameObject diamondPropGridGo;
	// 声望装备
	public GameObject famePropGridGo;
	// 现金装备
	public GameObject cashPropGridGo;
	
	// 热销
	public GameObject hotTabBgGo;
	// 全部
	public GameObject allTabBgGo;
	// 金币
	public GameObject coinTabBgGo;
	// 钻石
	public GameObject diamondTabBgGo;
	// 声望
	public GameObject fameTabBgGo;
	// 现金
	public GameObject cashTabBgGo;
	
	/// <summary>
	/// The back button sprite under the top container. Init finds it by path and binds OnBackClick
	/// to it.
	/// </summary>
	private GameObject guide1076;

	void Awake()
	{
		// This is assigned in Awake, which Unity runs before any Start in the scene, so the
		// reference already exists when other objects' Start methods look for it.
		instance = this;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Time.frameCount % 5 == 0 limits the top-bar refresh to every fifth frame, such as frames
		// 0, 5 and 10. The scene check stops the refresh while another scene is current, even if
		// this object still exists.
		if (Time.frameCount % 5 == 0 && SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_SHOP) {
			UpdateUserInfo();
		}
	}

	/// <summary>
	/// As an iterator method, none of its body runs until the returned enumerator is started, for
	/// example through StartCoroutine. Each FindChild path must exist; a missing one yields null,
	/// and the GetComponent call then throws before any button is wired.
	/// </summary>
	public IEnumerator Init()
	{
		coinLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/CoinLabel").GetComponent<UILabel>();
		diamondLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/DiamondLabel").GetComponent<UILabel>();
		vipSprite = transform.FindChild("MainPanel/UIContainer/TopContainer/VipSprite").GetComponent<UISprite>();
		allHPLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/AllHPLabel").GetComponent<UILabel>();
		
		guide1076 = transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject;
		// Assigning onClick with = replaces any earlier handler, so running Init again does not
		// stack duplicate click handlers on these buttons.
		UIEventListener.Get(guide1076).onClick = OnBackClick;
		// Each tab closure ignores the clicked object and switches to its own fixed tab.
		UIEventListener.Get(hotTabBgGo).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_HOT); };
		UIEventListener.Get(allTabBgGo).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_ALL); };
		UIEventListener.Get(coinTabBgGo).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_COIN); };
		UIEventListener.Get(diamondTabBgGo).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_DIAMOND); };
		UIEventListener.Get(fameTabBgGo).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_FAME); };
		UIEventListener.Get(cashTabBgGo).onClick = delegate(GameObject go) { ChangeProp(TAB.TAB_CASH); };

		// The lists are built before any tab is chosen, so the grid that ChangeProp activates
		// already has its data.
		InitPropList2();
		// Picks a starting tab from the scene now shown: arena opens fame, forest opens diamond,
		// and main and shop open all. Any other scene leaves the tab unchanged.
		switch(SceneManager.instance.CurrentScene) {
			case SceneManager.Scene.SCENE_MAIN: ChangeProp(TAB.TAB_ALL); break;
			case SceneManager.Scene.SCENE_ARENA: ChangeProp(TAB.TAB_FAME); break;
			case SceneManager.Scene.SCENE_FOREST: ChangeProp(TAB.TAB_DIAMOND); break;
			case SceneManager.Scene.SCENE_SHOP: ChangeProp(TAB.TAB_ALL); break;
		}
		// This runs after the first switch, so when the previous scene is one of these four, its
		// tab wins. For example, with current scene shop and last scene arena, the first switch
		// selects all, this one selects fame, and fame is what shows.
		switch(SceneManager.instance.LastScene) {
			case SceneManager.Scene.SCENE_MAIN: ChangeProp(TAB.TAB_ALL); break;
			case SceneManager.Scene.SCENE_ARENA: ChangeProp(TAB.TAB_FAME); break;
			case SceneManager.Scene.SCENE_FOREST: ChangeProp(TAB.TAB_DIAMOND); break;
			case SceneManager.Scene.SCENE_SHOP: ChangeProp(TAB.TAB_ALL); break;
		}

		// Keeps the loading scene up for one fixed second after setup, then asks TweenManager to
		// release it.
		yield return new WaitForSeconds (1f);
		TweenManager.instance.ReleaseLoadingScene();
	}
	
	// Back to the screen the shop was opened from.
	private void OnBackClick(GameObject go)
	{
		SceneManager.instance.ChangeScene(SceneManager.instance.LastScene);
	}

	/// <summary>
	/// Opens the item popup under the "UI Root/ShopPanel" object, passing the clicked row object,
	/// then sets CurrentUI to the shop item type.
	/// </summary>
	private void OnPropItemClick(GameObject go)
	{
		PropPopup.Popup("UI Root/ShopPanel", go);
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_SHOP_TYPE_PROP;
	}
	
	/// <summary>
	/// Nulls the four top-bar references first. UpdateUserInfo checks each one for null, so any
	/// Update that still runs afterwards skips those widgets. UnloadUnusedAssets and GC.Collect
	/// then free whatever is no longer referenced.
	/// </summary>
	public void Release()
	{
		coinLabel = null;
		diamondLabel = null;
		vipSprite = null;
		allHPLabel = null;
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Clears the six UIGrid-based lists. For each grid it removes every child from the UIGrid and
	/// destroys it. The child count is read into i once, before each loop starts.
	/// </summary>
	private void ReleaseProp()
	{
		for (int i = hotPropGridGo.transform.childCount, j = 0; j < i; j++) {
			GameObject itemContainerGo = hotPropGridGo.transform.GetChild(j).gameObject;
			hotPropGridGo.GetComponent<UIGrid>().RemoveChild(itemContainerGo.transform);
			Destroy(itemContainerGo);
		}
		for (int i = allPropGridGo.transform.childCount, j = 0; j < i; j++) {
			GameObject itemContainerGo = allPropGridGo.transform.GetChild(j).gameObject;
			allPropGridGo.GetComponent<UIGrid>().RemoveChild(itemContainerGo.transform);
			Destroy(itemContainerGo);
		}
		for (int i = coinPropGridGo.transform.childCount, j = 0; j < i; j++) {
			GameObject itemContainerGo = coinPropGridGo.transform.GetChild(j).gameObject;
			coinPropGridGo.GetComponent<UIGrid>().RemoveChild(itemContainerGo.transform);
			Destroy(itemContainerGo);
		}
		for (int i = diamondPropGridGo.transform.childCount, j = 0; j < i; j++) {
			GameObject itemContainerGo = diamondPropGridGo.transform.GetChild(j).gameObject;
			diamondPropGridGo.GetComponent<UIGrid>().RemoveChild(itemContainerGo.transform);
			Destroy(itemContainerGo);
		}
		for (int i = famePropGridGo.transform.childCount, j = 0; j < i; j++) {
			GameObject itemContainerGo = famePropGridGo.transform.GetChild(j).gameObject;
			famePropGridGo.GetComponent<UIGrid>().RemoveChild(itemContainerGo.transform);
			Destroy(itemContainerGo);
		}
		for (int i = cashPropGridGo.transform.childCount, j = 0; j < i; j++) {
			GameObject itemContainerGo = cashPropGridGo.transform.GetChild(j).gameObject;
			cashPropGridGo.GetComponent<UIGrid>().RemoveChild(itemContainerGo.transform);
			Destroy(itemContainerGo);
		}
	}

	/// <summary>
	/// Calls Release on the six loop scroll views that InitPropList2 fills, one per tab.
	/// </summary>
	private void ReleaseProp2()
	{
		hotPropGridGo.GetComponent<Syvenex_LoopScrollView>().Release();
		allPropGridGo.GetComponent<Syvenex_LoopScrollView>().Release();
		coinPropGridGo.GetComponent<Syvenex_LoopScrollView>().Release();
		diamondPropGridGo.GetComponent<Syvenex_LoopScrollView>().Release();
		famePropGridGo.GetComponent<Syvenex_LoopScrollView>().Release();
		cashPropGridGo.GetComponent<Syvenex_LoopScrollView>().Release();				
	}

	/// <summary>
	/// Builds all six data lists in a single pass over the catalog. It then hands each list to its
	/// grid's Syvenex_LoopScrollView together with the callback that fills that tab's rows.
	/// </summary>
	public void InitPropList2()
	{
		// Starts empty, so the hot list stays empty when there is no user, when the user's
		// ServerID is 0 or less, or when no server info matches that ID.
		string[] hotIDs = new string[] {};
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if (userInfo != null && userInfo.ServerID > 0) {
			ServerInfo info = ServerInfoManager.getInstance().GetInfoByID(userInfo.ServerID);
			if (info != null) {
				// Intro holds hot item IDs joined by '|'; for example, "3|12" gives {"3", "12"}.
				// Contains later compares these as exact strings against ID.ToString(), so any
				// surrounding space stops a match.
				hotIDs = info.Intro.Split('|');
			}
		}
		
		List<Syvenex_LoopItemData> hotList = new List<Syvenex_LoopItemData>();
		List<Syvenex_LoopItemData> allList = new List<Syvenex_LoopItemData>();
		List<Syvenex_LoopItemData> coinList = new List<Syvenex_LoopItemData>();
		List<Syvenex_LoopItemData> diamondList = new List<Syvenex_LoopItemData>();
		List<Syvenex_LoopItemData> fameList = new List<Syvenex_LoopItemData>();
		List<Syvenex_LoopItemData> cashList = new List<Syvenex_LoopItemData>();

		// Per-name occurrence counters for the two gated items below. They count only catalog
		// entries that have a diamond price.
		int diamondIndex1 = 0;
		int diamondIndex2 = 0;
		// Starts at 1, so catalog entry 0 is never listed. The same index is stored in each
		// PropItemData and shown in the row's IndexLabel.
		for (int index = 1; index < ShopPropInfoManager.getInstance().GetInfoCount(); index++) {
			ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance().GetInfo(index);
			// An item is listed in a currency only when that price differs from 9999999999. The
			// same data object goes into both the currency list and the all list. An item with
			// coin and fame prices therefore gets two all-list entries, which priceType tells
			// apart.
			if (shopPropInfo.CoinPrice != 9999999999) {
				Syvenex_LoopItemData itemData = new PropItemData(index, shopPropInfo) { priceType = "金币" };
				coinList.Add(itemData);
				allList.Add(itemData);
			}
			if (shopPropInfo.DiamondPrice != 9999999999) {
				// b decides whether this diamond entry is listed, and entries with other names are
				// always listed. For the two named items, only the occurrence whose position
				// equals the user's buy count is shown, except that a count of 6 or more shows the
				// occurrence at position 5. For example, BuyPropCount1 = 2 lists only the third
				// 精灵雷达 entry, and BuyPropCount1 = 9 lists only the sixth. With no user, b stays
				// true and every occurrence is listed.
				bool b = true;
				if (shopPropInfo.Name.Equals("精灵雷达")) {
					if (userInfo != null && userInfo.BuyPropCount1 != diamondIndex1) {
						b = false;
					}
					if (userInfo != null && userInfo.BuyPropCount1 >= 6 && diamondIndex1 == 5) {
						b = true;
					}
					// The counter advances whether or not the entry is shown, so positions follow
					// catalog order among diamond-priced entries of that name.
					diamondIndex1++;
				} else if (shopPropInfo.Name.Equals("冒险证书")) {
					if (userInfo != null && userInfo.BuyPropCount2 != diamondIndex2) {
						b = false;
					}
					if (userInfo != null && userInfo.BuyPropCount2 >= 6 && diamondIndex2 == 5) {
						b = true;
					}
					diamondIndex2++;
				}
				if (b) {
					Syvenex_LoopItemData itemData = new PropItemData(index, shopPropInfo) { priceType = "钻石" };
					diamondList.Add(itemData);
					allList.Add(itemData);
				}
			}
			if (shopPropInfo.FamePrice != 9999999999) {
				Syvenex_LoopItemData itemData = new PropItemData(index, shopPropInfo) { priceType = "声望" };
				fameList.Add(itemData);
				allList.Add(itemData);
			}
			if (shopPropInfo.CashPrice != 9999999999) {
				Syvenex_LoopItemData itemData = new PropItemData(index, shopPropInfo) { priceType = "现金" };
				cashList.Add(itemData);
				allList.Add(itemData);
			}
			// Hot entries get no priceType, so the hot callback chooses the currency from the
			// prices themselves.
			if(hotIDs.Contains(shopPropInfo.ID.ToString())) {
				Syvenex_LoopItemData itemData = new PropItemData(index, shopPropInfo);
				hotList.Add(itemData);
			}
		}
		
		// Each Init call pairs a list with the callback for its tab. Each callback reparents rows
		// under its own grid, so a list and its callback must belong to the same tab.
		coinPropGridGo.GetComponent<Syvenex_LoopScrollView>().Init(coinList, OnCoinPropItemInit);
		diamondPropGridGo.GetComponent<Syvenex_LoopScrollView>().Init(diamondList, OnDiamondPropItemInit);
		famePropGridGo.GetComponent<Syvenex_LoopScrollView>().Init(fameList, OnFamePropItemInit);
		cashPropGridGo.GetComponent<Syvenex_LoopScrollView>().Init(cashList, OnCashPropItemInit);
		allPropGridGo.GetComponent<Syvenex_LoopScrollView>().Init(allList, OnAllPropItemInit);
		hotPropGridGo.GetComponent<Syvenex_LoopScrollView>().Init(hotList, OnHotPropItemInit);
	}
	
	/// <summary>
	/// Fills one coin-tab row from its PropItemData. It names the row object, binds its click to
	/// OnPropItemClick, places it under coinPropGridGo and writes the coin price. The data must be
	/// a PropItemData, as every entry built by InitPropList2 is; otherwise the as-cast gives null
	/// and reading shopPropInfo throws.
	/// </summary>
	public void OnCoinPropItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
	{
		PropItemData itemData = data as PropItemData;
		PropItemContainer itemContainer = item.widget.GetComponent<PropItemContainer>();
		GameObject itemContainerGo = itemContainer.gameObject;
		ShopPropInfo shopPropInfo = itemData.shopPropInfo;
		int i = itemData.i;
		
		itemContainerGo.name = "PropItemContainer";
		UIEventListener.Get(itemContainerGo).onClick = OnPropItemClick;
		// Setting the parent keeps the world transform and changes the local one. Scale and
		// position are therefore reset right after, which keeps the row at unit size on the grid's
		// origin.
		itemContainerGo.transform.parent = coinPropGridGo.transform;
		itemContainerGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemContainerGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "金币";
		itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
		itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
		itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
		// The row sprite is looked up by the item's Name, so the sprite set needs an entry spelled
		// exactly like each item name.
		itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
		itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_coin";
		itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CoinPrice;
	}
	
	/// <summary>
	/// Same row setup as the coin callback, but for the diamond grid, with the diamond icon and
	/// DiamondPrice.
	/// </summary>
	public void OnDiamondPropItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
	{
		PropItemData itemData = data as PropItemData;
		PropItemContainer itemContainer = item.widget.GetComponent<PropItemContainer>();
		GameObject itemContainerGo = itemContainer.gameObject;
		ShopPropInfo shopPropInfo = itemData.shopPropInfo;
		int i = itemData.i;
		
		itemContainerGo.name = "PropItemContainer";
		UIEventListener.Get(itemContainerGo).onClick = OnPropItemClick;
		itemContainerGo.transform.parent = diamondPropGridGo.transform;
		itemContainerGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemContainerGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
		itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
		itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
		itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
		itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
		itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_diamond";
		itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.DiamondPrice;
	}
	
	/// <summary>
	/// Same row setup as the coin callback, but for the fame grid, with the fame icon and
	/// FamePrice.
	/// </summary>
	public void OnFamePropItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
	{
		PropItemData itemData = data as PropItemData;
		PropItemContainer itemContainer = item.widget.GetComponent<PropItemContainer>();
		GameObject itemContainerGo = itemContainer.gameObject;
		ShopPropInfo shopPropInfo = itemData.shopPropInfo;
		int i = itemData.i;
		
		itemContainerGo.name = "PropItemContainer";
		UIEventListener.Get(itemContainerGo).onClick = OnPropItemClick;
		itemContainerGo.transform.parent = famePropGridGo.transform;
		itemContainerGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemContainerGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "声望";
		itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
		itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
		itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
		itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
		itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_fame";
		itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.FamePrice;
	}
	
	/// <summary>
	/// Cash rows set TypeSprite to an empty name instead of an icon and append " 元" to the price.
	/// For example, a CashPrice of 6 shows as "6 元".
	/// </summary>
	public void OnCashPropItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
	{
		PropItemData itemData = data as PropItemData;
		PropItemContainer itemContainer = item.widget.GetComponent<PropItemContainer>();
		GameObject itemContainerGo = itemContainer.gameObject;
		ShopPropInfo shopPropInfo = itemData.shopPropInfo;
		int i = itemData.i;
		
		itemContainerGo.name = "PropItemContainer";
		UIEventListener.Get(itemContainerGo).onClick = OnPropItemClick;
		itemContainerGo.transform.parent = cashPropGridGo.transform;
		itemContainerGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemContainerGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "现金";
		itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
		itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
		itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
		itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
		itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "";
		itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CashPrice + " 元";
	}

	/// <summary>
	/// Callback for the all list. Each entry shows the currency it was listed for, so an item with
	/// coin and cash prices shows its coin price on its coin entry and its cash price on the other.
	/// </summary>
	public void OnAllPropItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
	{
		PropItemData itemData = data as PropItemData;
		PropItemContainer itemContainer = item.widget.GetComponent<PropItemContainer>();
		GameObject itemContainerGo = itemContainer.gameObject;
		ShopPropInfo shopPropInfo = itemData.shopPropInfo;
		int i = itemData.i;
		
		itemContainerGo.name = "PropItemContainer";
		UIEventListener.Get(itemContainerGo).onClick = OnPropItemClick;
		itemContainerGo.transform.parent = allPropGridGo.transform;
		itemContainerGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemContainerGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		// InitPropList2 gives every all-list entry exactly one of these four priceType strings, so
		// exactly one of the blocks below fills each row.
		if (itemData.priceType == "金币") {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "金币";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_coin";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CoinPrice;
		}
		if (itemData.priceType == "钻石") {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_diamond";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.DiamondPrice;
		}
		if (itemData.priceType == "声望") {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "声望";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_fame";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.FamePrice;
		}
		if (itemData.priceType == "现金") {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "现金";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CashPrice + " 元";
		}
	}

	/// <summary>
	/// Callback for the hot list. Each check below overwrites every field, so the last currency
	/// that applies wins: cash over fame over diamond over coin.
	/// </summary>
	public void OnHotPropItemInit(Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
	{
		PropItemData itemData = data as PropItemData;
		PropItemContainer itemContainer = item.widget.GetComponent<PropItemContainer>();
		GameObject itemContainerGo = itemContainer.gameObject;
		ShopPropInfo shopPropInfo = itemData.shopPropInfo;
		int i = itemData.i;
		
		itemContainerGo.name = "PropItemContainer";
		UIEventListener.Get(itemContainerGo).onClick = OnPropItemClick;
		itemContainerGo.transform.parent = hotPropGridGo.transform;
		itemContainerGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemContainerGo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		// An item whose four prices all equal 9999999999 matches none of these checks, and its
		// labels stay as the row object already had them.
		if (shopPropInfo.CoinPrice != 9999999999) {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "金币";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_coin";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CoinPrice;
		}
		if (shopPropInfo.DiamondPrice != 9999999999) {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_diamond";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.DiamondPrice;
		}
		if (shopPropInfo.FamePrice != 9999999999) {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "声望";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_fame";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.FamePrice;
		}
		if (shopPropInfo.CashPrice != 9999999999) {
			itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "现金";
			itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
			itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
			itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
			itemContainerGo.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "";
			itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CashPrice + " 元";
		}
	}

	/// <summary>
	/// Builds the UIGrid-based lists eagerly. For each catalog entry from index 1, it instantiates
	/// Prefabs/PropItemContainer3 twice per listed currency, once for the currency tab and once for
	/// the all tab. It fills the same labels as the loop callbacks and adds each object to its
	/// grid. It builds no hot list and binds no click handlers.
	/// </summary>
	public void InitPropList()
	{
		int diamondIndex1 = 0;
		int diamondIndex2 = 0;
		for (int i = 1; i < ShopPropInfoManager.getInstance().GetInfoCount(); i++) {
			ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance().GetInfo(i);
			if (shopPropInfo.CoinPrice != 9999999999) {
				// The prefab is loaded from Resources again for every row this method creates.
				GameObject itemObj = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
				itemObj.name = "PropItemContainer";
				itemObj.transform.parent = coinPropGridGo.transform;
				itemObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				itemObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				itemObj.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "金币";
				itemObj.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
				itemObj.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
				itemObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
				itemObj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
				itemObj.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_coin";
				itemObj.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CoinPrice;
				// AddChild hands the already-parented row to the UIGrid for layout with the other
				// rows.
				coinPropGridGo.GetComponent<UIGrid>().AddChild(itemObj.transform);

				GameObject goAll = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
				goAll.name = "PropItemContainer";
				goAll.transform.parent = allPropGridGo.transform;
				goAll.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				goAll.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				goAll.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "金币";
				goAll.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
				goAll.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
				goAll.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
				goAll.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
				goAll.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_coin";
				goAll.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CoinPrice;
				allPropGridGo.GetComponent<UIGrid>().AddChild(goAll.transform);
			}
			// Same diamond gating as in InitPropList2, except that the user is fetched from
			// UserInfoManager inside each named branch.
			if (shopPropInfo.DiamondPrice != 9999999999) {
				bool b = true;
				if (shopPropInfo.Name.Equals("精灵雷达")) {
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
					if (userInfo.BuyPropCount1 != diamondIndex1) {
						b = false;
					}
					if (userInfo.BuyPropCount1 >= 6 && diamondIndex1 == 5) {
						b = true;
					}
					diamondIndex1++;
				} else if (shopPropInfo.Name.Equals("冒险证书")) {
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
					if (userInfo.BuyPropCount2 != diamondIndex2) {
						b = false;
					}
					if (userInfo.BuyPropCount2 >= 6 && diamondIndex2 == 5) {
						b = true;
					}
					diamondIndex2++;
				}
				if (b) {
					GameObject itemObj = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
					itemObj.name = "PropItemContainer";
					itemObj.transform.parent = diamondPropGridGo.transform;
					itemObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					itemObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					itemObj.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
					itemObj.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
					itemObj.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
					itemObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
					itemObj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
					itemObj.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_diamond";
					itemObj.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.DiamondPrice;
					diamondPropGridGo.GetComponent<UIGrid>().AddChild(itemObj.transform);
					
					GameObject goAll = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
					goAll.name = "PropItemContainer";
					goAll.transform.parent = allPropGridGo.transform;
					goAll.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					goAll.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					goAll.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
					goAll.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
					goAll.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
					goAll.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
					goAll.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
					goAll.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_diamond";
					goAll.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.DiamondPrice;
					allPropGridGo.GetComponent<UIGrid>().AddChild(goAll.transform);
				}
			}
			if (shopPropInfo.FamePrice != 9999999999) {
				GameObject itemObj = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
				itemObj.name = "PropItemContainer";
				itemObj.transform.parent = famePropGridGo.transform;
				itemObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				itemObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				itemObj.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "声望";
				itemObj.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
				itemObj.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
				itemObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
				itemObj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
				itemObj.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_fame";
				itemObj.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.FamePrice;
				famePropGridGo.GetComponent<UIGrid>().AddChild(itemObj.transform);
				
				GameObject goAll = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
				goAll.name = "PropItemContainer";
				goAll.transform.parent = allPropGridGo.transform;
				goAll.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				goAll.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				goAll.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "声望";
				goAll.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
				goAll.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
				goAll.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
				goAll.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
				goAll.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "icon_fame";
				goAll.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.FamePrice;
				allPropGridGo.GetComponent<UIGrid>().AddChild(goAll.transform);
			}
			if (shopPropInfo.CashPrice != 9999999999) {
				GameObject itemObj = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
				itemObj.name = "PropItemContainer";
				itemObj.transform.parent = cashPropGridGo.transform;
				itemObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				itemObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				itemObj.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "现金";
				itemObj.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
				itemObj.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
				itemObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
				itemObj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
				itemObj.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "";
				itemObj.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CashPrice + " 元";
				cashPropGridGo.GetComponent<UIGrid>().AddChild(itemObj.transform);

				GameObject goAll = (GameObject) Instantiate(Resources.Load("Prefabs/PropItemContainer3"), Vector3.zero, Quaternion.identity);
				goAll.name = "PropItemContainer";
				goAll.transform.parent = allPropGridGo.transform;
				goAll.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				goAll.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				goAll.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "现金";
				goAll.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
				goAll.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
				goAll.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
				goAll.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
				goAll.transform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = "";
				goAll.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "" + shopPropInfo.CashPrice + " 元";
				allPropGridGo.GetComponent<UIGrid>().AddChild(goAll.transform);
			}
		}
	}

	/// <summary>
	/// Hides every grid and resets every tab button first, then shows only the chosen tab's grid
	/// and gives its button the selected sprite. Setting normalSprite as well as spriteName keeps
	/// the selected look when the button returns to its normal state. The parameter shares the
	/// field's name, so the assignment goes through the CurrentTAB property to reach the field. A
	/// value outside the six tabs, such as TAB_NULL, leaves every grid hidden and no tab selected.
	/// </summary>
	public void ChangeProp(TAB currentTAB)
	{
		SetUnActive();
		CurrentTAB = currentTAB;
		switch (CurrentTAB) {
		case TAB.TAB_HOT:
			hotPropGridGo.SetActive(true);
			hotTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_selected";
			hotTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_selected";
			break;
		case TAB.TAB_ALL:
			allPropGridGo.SetActive(true);
			allTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_selected";
			allTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_selected";
			break;
		case TAB.TAB_COIN:
			coinPropGridGo.SetActive(true);
			coinTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_selected";
			coinTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_selected";
			break;
		case TAB.TAB_DIAMOND:
			diamondPropGridGo.SetActive(true);
			diamondTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_selected";
			diamondTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_selected";
			break;
		case TAB.TAB_FAME:
			famePropGridGo.SetActive(true);
			fameTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_selected";
			fameTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_selected";
			break;
		case TAB.TAB_CASH:
			cashPropGridGo.SetActive(true);
			cashTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_selected";
			cashTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_selected";
			break;
		}
	}

	/// <summary>
	/// Puts all six grids and tab buttons into the unselected state. ChangeProp calls this first so
	/// that at most one tab ends up selected.
	/// </summary>
	private void SetUnActive()
	{
		hotPropGridGo.SetActive(false);
		hotTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_unselected";
		hotTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_unselected";
		allPropGridGo.SetActive(false);
		allTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_unselected";
		allTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_unselected";
		coinPropGridGo.SetActive(false);
		coinTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_unselected";
		coinTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_unselected";
		diamondPropGridGo.SetActive(false);
		diamondTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_unselected";
		diamondTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_unselected";
		famePropGridGo.SetActive(false);
		fameTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_unselected";
		fameTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_unselected";
		cashPropGridGo.SetActive(false);
		cashTabBgGo.GetComponent<UISprite>().spriteName = "bt_shop_scene_tap_unselected";
		cashTabBgGo.GetComponent<UIButton>().normalSprite = "bt_shop_scene_tap_unselected";
	}
	
	/// <summary>
	/// Re-runs the diamond gating over the catalog, starting at index 0 here rather than 1. For
	/// each entry that passes, it rewrites the first diamond-grid row whose NameLabel matches. It
	/// also rewrites the first all-grid row whose NameLabel matches and whose PriceTypeLabel is 钻石.
	/// Only rows already present under the grids are touched. The price gets a "钻石: " prefix, and
	/// TypeSprite keeps its current sprite. Entries that fail the gating change no row.
	/// </summary>
	public void UpdateDiamondPropList()
	{
		int diamondIndex1 = 0;
		int diamondIndex2 = 0;
		for (int i = 0; i < ShopPropInfoManager.getInstance().GetInfoCount(); i++) {
			ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance().GetInfo(i);
			if (shopPropInfo.DiamondPrice != 9999999999) {
				bool b = true;
				if (shopPropInfo.Name.Equals("精灵雷达")) {
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
					if (userInfo.BuyPropCount1 != diamondIndex1) {
						b = false;
					}
					if (userInfo.BuyPropCount1 >= 6 && diamondIndex1 == 5) {
						b = true;
					}
					diamondIndex1++;
				} else if (shopPropInfo.Name.Equals("冒险证书")) {
					UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
					if (userInfo.BuyPropCount2 != diamondIndex2) {
						b = false;
					}
					if (userInfo.BuyPropCount2 >= 6 && diamondIndex2 == 5) {
						b = true;
					}
					diamondIndex2++;
				}
				if (b) {
					for (int index = 0; index < diamondPropGridGo.transform.childCount; index++) {
						GameObject itemContainerGo = diamondPropGridGo.transform.GetChild(index).gameObject;
						// Rows are found by the text of their name label, and the break stops at
						// the first match, so when several rows share a name only the first one is
						// rewritten.
						if (itemContainerGo != null && itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text.Equals(shopPropInfo.Name)) {
							itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
							itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
							itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
							itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
							itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
							itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "钻石: " + shopPropInfo.DiamondPrice;
							break;
						}
					}
					for (int index = 0; index < allPropGridGo.transform.childCount; index++) {
						GameObject itemContainerGo = allPropGridGo.transform.GetChild(index).gameObject;
						if (itemContainerGo != null && itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text.Equals(shopPropInfo.Name) && itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text.Equals("钻石")) {
							itemContainerGo.transform.FindChild("PriceTypeLabel").GetComponent<UILabel>().text = "钻石";
							itemContainerGo.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = "" + i;
							itemContainerGo.transform.FindChild("IDLabel").GetComponent<UILabel>().text = "" + shopPropInfo.ID;
							itemContainerGo.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "" + shopPropInfo.Name;
							itemContainerGo.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "" + shopPropInfo.Name;
							itemContainerGo.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = "钻石: " + shopPropInfo.DiamondPrice;
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the current user on each call; with no user, nothing changes. The VIP button is
	/// enabled only when VipID is non-zero and VipLeftDay is above 0, so VipID 2 with 0 days left
	/// disables it. Coin, diamond and total HP pass through ChangeNumber before display, and each
	/// widget is skipped once Release has nulled it.
	/// </summary>
	private void UpdateUserInfo()
	{
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if (userInfo != null) {
			if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0) {
				if (vipSprite != null) {
					vipSprite.GetComponent<UIButton>().isEnabled = true;
				}
			} else {
				if (vipSprite != null) {
					vipSprite.GetComponent<UIButton>().isEnabled = false;
				}
			}
			if (coinLabel != null) {
				coinLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Coin);
			}
			if (diamondLabel != null) {
				diamondLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.Diamond);
			}
			if (allHPLabel != null) {
				allHPLabel.text = GameInfoManager.getInstance().ChangeNumber(userInfo.AllHP);
			}
		}
	}
}
