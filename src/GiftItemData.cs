using UnityEngine;

/// <summary>
/// 礼包数据
/// </summary>
public class GiftItemData : Syvenex_LoopItemData
{
    /// <summary>
    /// 序号
    /// </summary>
    public int i;

    /// <summary>
    /// 数据：用户
    /// </summary>
    public UserInfo userInfo;

    /// <summary>
    /// 数据：活动
    /// </summary>
    public ActivityInfo activityInfo;

    /// <summary>
    /// 名称
    /// </summary>
    public string name = "-1";

    /// <summary>
    /// name is the index as text, replacing the "-1" default, so items can be found by name.
    /// </summary>
    public GiftItemData(int i, UserInfo userInfo, ActivityInfo activityInfo)
    {
        this.name = i + "";
        this.i = i;
        this.userInfo = userInfo;
        this.activityInfo = activityInfo;
    }
}
