using UnityEngine; 

/// <summary>
/// 战斗胜利弹出框3
/// </summary>
public class BattleSuccess3Popup : MonoBehaviour
{
	public static BattleSuccess3Popup instance;
	/// <summary>
	/// 新手引导1016
	/// </summary>
	public GameObject guide1016;
	/// <summary>
	/// 新手引导1058
	/// </summary>
	public GameObject guide1058;
	
	void Awake ()
	{
		instance = this;
		// 继续：回到进入战斗前的界面
		UIEventListener.Get(guide1016).onClick = BattleScene.instance.OnBackClick;
	}
}
