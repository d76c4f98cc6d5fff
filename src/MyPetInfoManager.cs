/*
 * Holds the player's pets as role rows of type RoleInfoType.PET. It reads their pet-specific
 * fields and finds the highest Sort value. ResetInfoList replaces the whole list in a new order.
 */
using System.Collections.Generic;
using AVOSCloud;

/// <summary>
/// 玩家的宠物列表
/// </summary>
public class MyPetInfoManager : RoleInfoManager<MyPetInfo>
{
    private static MyPetInfoManager instance;

    public static MyPetInfoManager getInstance()
    {
        if (instance == null)
        {
            instance = new MyPetInfoManager();
        }
        return instance;
    }

    public MyPetInfoManager() : base(RoleInfoType.PET)
    {
    }

    protected override void ReadRoleInfo(MyPetInfo info, AVObject obj)
    {
        info.Exp = obj.Get<double>("Exp");
        info.Gro = obj.Get<float>("Gro");
        info.Train = obj.Get<int>("Train");
        info.IsBattle = obj.Get<bool>("IsBattle");
    }

    // 最大的排序号，新宠物排在它后面
    public int GetSortMax()
    {
        // Starts at 0, so an empty list, or one with only zero or negative Sort values, returns 0.
        // For sorts 2, 5, 3 the result is 5.
        int nSortMax = 0;
        foreach (MyPetInfo info in infoList)
        {
            if (info.Sort > nSortMax)
            {
                nSortMax = info.Sort;
            }
        }
        return nSortMax;
    }

    // 按新的顺序替换列表
    public void ResetInfoList(MyPetInfo[] infos)
    {
        // The array's items are copied into a new list. A null array makes the List constructor
        // throw.
        infoList = new List<MyPetInfo>(infos);
    }
}
