using UnityEngine;

/// <summary>
/// 地图表 (Csv/MapInfo): the maps in order (row = SelectedMapID-1). Map 0 needs no HP, since a new
/// player's AllHP is 0. Monster1-5 are the pet Numbers met on the map, BossID its row in BossInfo.
/// </summary>
public class MapInfoManager : CsvInfoManager<MapInfoManager, MapInfo>
{
    public MapInfoManager() : base("MapInfo")
    {
    }

    /// <summary>
    /// One of the map's five monster slots, drawn at random.
    /// </summary>
    public int GetMonsterNumber(int mapIndex)
    {
        MapInfo info = GetInfo(mapIndex);
        switch (Random.Range(0, 5))
        {
            case 0:
                return info.Monster1;
            case 1:
                return info.Monster2;
            case 2:
                return info.Monster3;
            case 3:
                return info.Monster4;
            default:
                return info.Monster5;
        }
    }

    /// <summary>
    /// Empties the table; nothing loads it again. Its one caller, MainScene.ReleaseMapList, is
    /// never called.
    /// </summary>
    public void Release()
    {
        listInfo.Clear();
    }
}
