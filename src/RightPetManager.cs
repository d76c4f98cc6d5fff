/// <summary>
/// 主界面右侧（怪物）的宠物
/// </summary>
public class RightPetManager : LeftPetManager
{
    /// <summary>
    /// new hides LeftPetManager.getInstance, so this field holds a second, separately created
    /// instance for the right side.
    /// </summary>
    private static RightPetManager instance;

    public static new RightPetManager getInstance()
    {
        if (instance == null)
        {
            instance = new RightPetManager();
        }
        return instance;
    }
}
