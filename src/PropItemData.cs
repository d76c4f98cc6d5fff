using UnityEngine;

public class PropItemData : Syvenex_LoopItemData
{
	public int i;
	public string name = "-1";
	public ShopPropInfo shopPropInfo;
	// The currency of this entry in the all list ("金币", "钻石", "声望", "现金").
	public string priceType;
	
	/// <summary>
	/// name mirrors the index as text, so index 5 gives "5".
	/// </summary>
	public PropItemData (int i, ShopPropInfo shopPropInfo)
	{
		name = i.ToString ();
		this.i = i;
		this.shopPropInfo = shopPropInfo;
	}
}
