/// <summary>
/// 竞技场对手的英雄列表
/// </summary>
public class EnemyHeroInfoManager : MyHeroInfoManager
{
    private static EnemyHeroInfoManager instance;

    /// <summary>
    /// The new modifier hides the base getInstance, so a call through a MyHeroInfoManager reference
    /// still returns the player's own singleton.
    /// </summary>
    public static new EnemyHeroInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new EnemyHeroInfoManager();
        }
        return instance;
    }
}
