/*
 * Reads hero rows for the player. The base class is told these rows are of type RoleInfoType.HERO,
 * and ReadRoleInfo fills in the hero-only fields from each AVObject.
 */
using AVOSCloud;

/// <summary>
/// 玩家的英雄列表
/// </summary>
public class MyHeroInfoManager : RoleInfoManager<MyHeroInfo>
{
    private static MyHeroInfoManager instance;

    public static MyHeroInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new MyHeroInfoManager();
        }
        return instance;
    }

    public MyHeroInfoManager() : base(RoleInfoType.HERO)
    {
    }

    protected override void ReadRoleInfo(MyHeroInfo info, AVObject obj)
    {
        info.Exp = obj.Get<double>("Exp");
        info.Gro = obj.Get<float>("Gro");
        info.Train = obj.Get<int>("Train");
        info.IsBattle = obj.Get<bool>("IsBattle");
        // CreatedAt is nullable, so a row that has no creation time gets the default DateTime.
        info.CreateTime = obj.CreatedAt.GetValueOrDefault();
    }
}
