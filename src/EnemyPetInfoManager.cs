/// <summary>
/// 竞技场对手的宠物列表
/// </summary>
public class EnemyPetInfoManager : MyPetInfoManager
{
    private static EnemyPetInfoManager instance;

    /// <summary>
    /// Like the hero manager, this hides the base getInstance, which stays the player's own list.
    /// </summary>
    public static new EnemyPetInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new EnemyPetInfoManager();
        }
        return instance;
    }

    // 出战的宠物个数
    public int GetBattleInfoCount()
    {
        int nCount = 0;
        // Only pets flagged IsBattle are counted; an empty or released list gives 0.
        foreach (MyPetInfo info in infoList)
        {
            if (info.IsBattle)
            {
                nCount++;
            }
        }
        return nCount;
    }
}
