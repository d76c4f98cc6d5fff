/*
 * Holds the arena opponent's user row. UserInfoManager.ReadInfo parses it from a cloud object, or
 * from old HTTP JSON through JsonRow, and GetInfo returns it. The result is null until a row has
 * been read.
 */
using AVOSCloud;
using LitJson;

/// <summary>
/// 竞技场对手的用户信息
/// </summary>
public class EnemyUserInfoManager
{
    private static EnemyUserInfoManager instance;
    private UserInfo userInfo;

    public static EnemyUserInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new EnemyUserInfoManager();
        }
        return instance;
    }

    public UserInfo GetInfo()
    {
        return userInfo;
    }

    // 对手（NPC）没有行时为空
    public void ReadInfoJson(AVObject obj)
    {
        userInfo = obj == null ? null : UserInfoManager.ReadInfo(obj);
    }

    public void ReadInfoJson(JsonData data)
    {
        ReadInfoJson(JsonRow.ToAVObject(data));
    }
}
