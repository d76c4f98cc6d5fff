/*
 * Holds an index with its user and map info as one Syvenex_LoopItemData entry, named by that
 * index.
 */
using UnityEngine;

public class MapItemData : Syvenex_LoopItemData
{
	public int i;
	public string name = "-1";
	public UserInfo userInfo;
	public MapInfo mapInfo;
	
	public MapItemData (int i, UserInfo userInfo, MapInfo mapInfo)
	{
		name = i.ToString ();
		this.i = i;
		this.userInfo = userInfo;
		this.mapInfo = mapInfo;
	}
}
