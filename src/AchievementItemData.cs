/// <summary>
/// Row data for one achievement: the table index i, the user and the achievement to render.
/// </summary>
public class AchievementItemData : Syvenex_LoopItemData
{
    public int i;
    public UserInfo userInfo;
    public AchievementInfo achievementInfo;

    public AchievementItemData(int i, UserInfo userInfo, AchievementInfo achievementInfo)
    {
        this.i = i;
        this.userInfo = userInfo;
        this.achievementInfo = achievementInfo;
    }
}
