/*
 * Builds a scrolling grid of food items from the shop entries whose IDs fall in a fixed range,
 * showing each item's owned count and power value. Init is a coroutine: it caches UI references,
 * fills the grid, wires the back button, and after one second resets the scroll bar and releases
 * the loading scene. Release drops the cached references and destroys the grid items. While the
 * food-list scene is current, Update refreshes the owned counts and the power bar every frame.
 * Each item keeps its shop index and ID as label text, which the click and refresh code parse
 * back.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 食材列表场景类.
/// </summary>
public class FoodListScene : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other code reaches the most recently awakened scene through it.
	/// </summary>
	public static FoodListScene instance;
	public GameObject scrollViewGo;
	public GameObject gridGo;
	private UISlider powerSlider;
	private UILabel powerLabel;
	private UserInfo userInfo;
	private GameObject guide1002;
	private GameObject guide1004;

	#region 监听函数
	private void Awake(){
		instance = this;
	}

	// Update is called once per frame
	void Update () {
		// All refresh work is skipped unless the scene manager reports the food list as the
		// current scene.
		if (SceneManager.instance.CurrentScene == SceneManager.Scene.SCENE_FOODLIST) {
			UpdateFoodList();
			userInfo = UserInfoManager.getInstance().GetInfo();
			if(userInfo != null){
				if(powerLabel != null){
					// For example, a Power of 36000 shows "36000/72000" and sets the slider to
					// 0.5.
					powerLabel.text = userInfo.Power+"/"+72000;
				}
				if(powerSlider != null){
					powerSlider.value = userInfo.Power/72000f;
					// Keeps the thumb's x within -150 to 150 and pins its y at 5.
					powerSlider.thumb.localPosition = new Vector3(Mathf.Clamp(powerSlider.thumb.localPosition.x, -150, 150),5,0);
				}
			}
		}
	}
	#endregion

	#region 公共方法
	/// <summary>
	/// 初始化场景内容.
	/// </summary>
	public IEnumerator Init(){
		if(powerSlider == null){
			// The lookups are cached, and Release nulls them so the next Init looks them up again.
			powerSlider = transform.FindChild("MainPanel/UIContainer/TopContainer/PowerContainer").GetComponent<UISlider>();
		}
		if(powerLabel == null){
			powerLabel = transform.FindChild("MainPanel/UIContainer/TopContainer/PowerLabel").GetComponent<UILabel>();
		}
		InitFoodList();
		if(guide1002 == null){
			// Reads the first grid child, so it depends on InitFoodList having filled the grid
			// just before.
			guide1002 = gridGo.transform.GetChild(0).FindChild("FoodSprite").gameObject;
		}
		if(guide1004 == null){
			guide1004 = transform.FindChild("MainPanel/UIContainer/TopContainer/BackBtSprite").gameObject;
		}
		UIEventListener.Get(guide1004).onClick = OnBackClick;
		// The scroll bar reset and the loading scene release wait one second after the grid is
		// built.
		yield return new WaitForSeconds(1f);
		scrollViewGo.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
		TweenManager.instance.ReleaseLoadingScene();
	}

	/// <summary>
	/// 释放场景内容.
	/// </summary>
	public void Release(){
		powerSlider = null;
		powerLabel = null;
		guide1002 = null;
		guide1004 = null;
		ReleaseFoodList();
	}

	#endregion

	#region 私有方法

	private void InitFoodList(){
		int iCount = ShopPropInfoManager.getInstance().GetInfoCount();
		for(int i=0;i<iCount;i++){
			ShopPropInfo shopPropInfo = ShopPropInfoManager.getInstance().GetInfo(i);
			// Both bounds are exclusive, so ID 50300 is left out and 50301 is kept.
			if(shopPropInfo != null && shopPropInfo.ID > 50300 && shopPropInfo.ID < 50500){
				GameObject go = Instantiate(Resources.Load("Prefabs/FoodItemContainer3"),
					Vector3.zero,
					Quaternion.identity) as GameObject;
				// The name uses the shop index i, so names can skip numbers where entries were
				// filtered out.
				go.name = "FoodItemContainer"+i;
				go.transform.parent = gridGo.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localPosition = new Vector3(0f, 0f, 0f);

				// OnFoodClick parses this index and UpdateFoodList parses the ID below.
				go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text = i.ToString();
				go.transform.FindChild("IDLabel").GetComponent<UILabel>().text = shopPropInfo.ID.ToString();
				go.transform.FindChild("FoodSprite").GetComponent<UISprite>().spriteName = shopPropInfo.Name;
				go.transform.FindChild("FoodSprite").GetComponent<UIButton>().normalSprite = shopPropInfo.Name;
				UIEventListener.Get(go.transform.FindChild("FoodSprite").gameObject).onClick = OnFoodClick;
				// A name GetPower does not list shows "+0".
				go.transform.FindChild("ValueLabel").GetComponent<UILabel>().text = "+"+GetPower(shopPropInfo.Name);
				
				MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByID(shopPropInfo.ID);
				// If the player holds none of the item, CountLabel keeps the prefab's text.
				if(myPropInfo != null){
					go.transform.FindChild("CountLabel").GetComponent<UILabel>().text = myPropInfo.Count.ToString();
				}
				
				gridGo.GetComponent<UIGrid>().AddChild(go.transform);
			}
		}
		gridGo.GetComponent<UIGrid>().repositionNow = true;
	}

	public void UpdateFoodList(){
		int childCount = gridGo.transform.childCount;
		for(int i=0;i<childCount;i++){
			Transform trans = gridGo.transform.GetChild(i);
			if(transform != null){
				// The ID text was written from an integer in InitFoodList, so it parses back.
				int foodId = int.Parse(trans.FindChild("IDLabel").GetComponent<UILabel>().text);
				MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByID(foodId);
				if(myPropInfo != null){
					trans.FindChild("CountLabel").GetComponent<UILabel>().text = myPropInfo.Count.ToString();
				}
			}
		}
		// Asks the grid to lay its children out again after the counts change.
		gridGo.GetComponent<UIGrid>().repositionNow = true;
	}
	
	private void OnBackClick(GameObject go){
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_MAIN);
	}

	/// <summary>
	/// A food the player holds opens the use popup, any other the buy popup.
	/// </summary>
	private void OnFoodClick(GameObject go){
		// The clicked sprite's parent is the item container, whose IndexLabel holds the shop
		// index.
		int nIndex = int.Parse(go.transform.parent.FindChild("IndexLabel").GetComponent<UILabel>().text);
		MyPropInfo myPropInfo = MyPropInfoManager.getInstance().GetInfoByID(ShopPropInfoManager.getInstance().GetInfo(nIndex).ID);
		// A held entry with a count of 0 opens the buy popup, as if the player held none.
		if(myPropInfo != null && myPropInfo.Count > 0){
			GameInfoManager.getInstance().PopupPanel("UI Root/FoodListPanel", "Food1PopupPanel");
			SceneManager.instance.CurrentUI = SceneManager.UI.UI_FOODLIST_TYPE_FOOD_1;
			Food1Popup.instance.InitProp(nIndex);
		}else{
			GameInfoManager.getInstance().PopupPanel("UI Root/FoodListPanel", "Food2PopupPanel");
			SceneManager.instance.CurrentUI = SceneManager.UI.UI_FOODLIST_TYPE_FOOD_2;
			Food2Popup.instance.InitProp(nIndex);
		}
	}


	/// <summary>
	/// Closes a food popup once it is done (the close button, a use or a buy).
	/// </summary>
	public void CloseFood(GameObject popupGo){
		Destroy(popupGo);
		// Resetting CurrentUI to UI_NULL marks that no food popup is open anymore.
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
	}
	
	public void ReleaseFoodList(){
		for(int i=0;i<gridGo.transform.childCount;i++){
			GameObject dObj = gridGo.transform.GetChild(i).gameObject;
			gridGo.GetComponent<UIGrid>().RemoveChild(dObj.transform);
			Destroy(dObj);
		}
	}
	#endregion

	#region 辅助函数
	/// <summary>
	/// Matches the exact name string, so any name not listed returns 0.
	/// </summary>
	public int GetPower(string strPropName){
		int iPower = 0;
		switch(strPropName){
		case "饭团":
			iPower = 18000;
			break;
		case "爱心便当":
			iPower = 36000;
			break;
		case "烤肉":
			iPower = 54000;
			break;
		case "海陆大餐":
			iPower = 72000;
			break;
		case "超级汉堡":
			iPower = 72000;
			break;
		case "野果":
			iPower = 3600;
			break;
		case "棒棒糖":
			iPower = 7200;
			break;
		case "果汁软糖":
			iPower = 10800;
			break;
		case "小蛋糕":
			iPower = 18000;
			break;
		case "能量巧克力":
			iPower = 18000;
			break;
		}
		return iPower;
	}
	
	/// <summary>
	/// Only two names give nonzero HP: 150 and 50. Every other name, listed or not, gives 0.
	/// </summary>
	public int GetHP(string strPropName){
		int iHP = 0;
		switch(strPropName){
		case "饭团":
			iHP = 0;
			break;
		case "爱心便当":
			iHP = 0;
			break;
		case "烤肉":
			iHP = 0;
			break;
		case "海陆大餐":
			iHP = 0;
			break;
		case "超级汉堡":
			iHP = 150;
			break;
		case "野果":
			iHP = 0;
			break;
		case "棒棒糖":
			iHP = 0;
			break;
		case "果汁软糖":
			iHP = 0;
			break;
		case "小蛋糕":
			iHP = 0;
			break;
		case "能量巧克力":
			iHP = 50;
			break;
		}
		return iHP;
	}

	/// <summary>
	/// The first five names share one limit, the next five share another, and any other name gives
	/// 0.
	/// </summary>
	public int GetLimitPower(string strPropName){
		int iLimitPower = 0;
		switch(strPropName){
		case "饭团":
			iLimitPower = 18000;
			break;
		case "爱心便当":
			iLimitPower = 18000;
			break;
		case "烤肉":
			iLimitPower = 18000;
			break;
		case "海陆大餐":
			iLimitPower = 18000;
			break;
		case "超级汉堡":
			iLimitPower = 18000;
			break;
		case "野果":
			iLimitPower = 72000;
			break;
		case "棒棒糖":
			iLimitPower = 72000;
			break;
		case "果汁软糖":
			iLimitPower = 72000;
			break;
		case "小蛋糕":
			iLimitPower = 72000;
			break;
		case "能量巧克力":
			iLimitPower = 72000;
			break;
		}
		return iLimitPower;
	}
	#endregion
}
