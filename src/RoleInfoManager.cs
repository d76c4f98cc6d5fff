/*
 * Turns the cloud RoleInfo rows into role objects of one ClassID. Each subclass passes its class
 * ID to the constructor. ReadInfo returns null for a row of any other class. For a matching row it
 * copies the columns every role shares, then hands the row to ReadRoleInfo for the subclass's own
 * fields.
 */
using AVOSCloud;

/// <summary>
/// 云端RoleInfo表的一类角色：英雄和宠物收到同一份行，各自只留ClassID相同的行
/// </summary>
public abstract class RoleInfoManager<T> : CloudInfoManager<T> where T : RoleInfo, new()
{
    private int nClassID;

    protected RoleInfoManager(int classID)
    {
        nClassID = classID;
    }

    protected override T ReadInfo(AVObject obj)
    {
        if (obj.Get<int>("ClassID") != nClassID)
        {
            return null;
        }

        T info = new T();
        info.ObjectID = obj.ObjectId;
        // Taken from the field rather than the row; the check above makes them equal.
        info.ClassID = nClassID;
        info.Number = obj.Get<int>("Number");
        info.Sort = obj.Get<int>("Sort");
        info.Sex = obj.Get<string>("Sex");
        info.Name = obj.Get<string>("Name");
        info.Level = obj.Get<int>("Level");
        info.Lv = obj.Get<int>("Lv");
        info.HP = obj.Get<float>("HP");
        info.Atc = obj.Get<float>("ATC");
        info.Def = obj.Get<float>("DEF");
        info.Evd = obj.Get<float>("EVD");
        info.Spe = obj.Get<float>("SPE");
        info.SkillID = obj.Get<int>("SkillID");
        // Runs last, so the subclass sees every shared field already filled in.
        ReadRoleInfo(info, obj);
        return info;
    }

    // 英雄和宠物各有自己的Exp、Gro、Train、IsBattle
    protected abstract void ReadRoleInfo(T info, AVObject obj);
}
