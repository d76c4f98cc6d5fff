using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using AVOSCloud;
using Xunit;

/// <summary>
/// The player-data managers read the cloud rows as AVOSCloudReq queries them.
/// </summary>
[Collection("InProcess")]
public class PlayerDataTests
{
    // The cloud stand-in loads its store once per process: give this run a file of its own.
    [ModuleInitializer]
    internal static void UseTempStore()
    {
        Environment.SetEnvironmentVariable("AVOSCLOUD_STORE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json"));
    }

    static AVObject Save(string className, string userId, Dictionary<string, object> columns)
    {
        AVObject obj = new AVObject(className);
        obj["UserID"] = userId;
        foreach (KeyValuePair<string, object> column in columns) obj[column.Key] = column.Value;
        obj.SaveAsync().Wait();
        return obj;
    }

    static IEnumerable<AVObject> Rows(string className, string userId, string orderByDescending)
    {
        AVQuery<AVObject> query = new AVQuery<AVObject>(className).WhereEqualTo("UserID", userId);
        if (orderByDescending != null) query = query.OrderByDescending(orderByDescending);
        return query.FindAsync().Result;
    }

    static AVObject SaveRole(string userId, int classId, int sort, bool isBattle)
    {
        // the columns AddRoleInfo writes
        Dictionary<string, object> columns = new Dictionary<string, object> {
            ["ClassID"] = classId, ["Number"] = 1, ["Sort"] = sort, ["Sex"] = "男", ["Name"] = "n", ["Level"] = 1, ["Lv"] = 1,
            ["Exp"] = 0f, ["HP"] = 10f, ["ATC"] = 1f, ["DEF"] = 1f, ["EVD"] = 1f, ["SPE"] = 1f, ["Gro"] = 5.5f,
            ["Train"] = 0, ["SkillID"] = 1, ["IsBattle"] = isBattle, ["SuccessRate"] = 100 };
        return Save("RoleInfo", userId, columns);
    }

    [Fact]
    public void HeroesAndPetsSplitOneRoleInfoListByClassID()
    {
        string userId = Guid.NewGuid().ToString("N");
        AVObject hero = SaveRole(userId, RoleInfoType.HERO, 0, true);
        AVObject pet1 = SaveRole(userId, RoleInfoType.PET, 1, true);
        AVObject pet2 = SaveRole(userId, RoleInfoType.PET, 2, false);

        IEnumerable<AVObject> objs = Rows("RoleInfo", userId, "Sort");
        MyHeroInfoManager.getInstance().ReadInfoJson(objs);
        MyPetInfoManager.getInstance().ReadInfoJson(objs);

        Assert.Equal(1, MyHeroInfoManager.getInstance().GetInfoCount());
        MyHeroInfo myHero = MyHeroInfoManager.getInstance().GetInfo(0);
        Assert.Equal(hero.ObjectId, myHero.ObjectID);
        Assert.Equal(hero.CreatedAt.Value, myHero.CreateTime);
        Assert.Equal(2, MyPetInfoManager.getInstance().GetInfoCount());
        Assert.Equal(pet2.ObjectId, MyPetInfoManager.getInstance().GetInfo(0).ObjectID);
        Assert.Equal(pet1.ObjectId, MyPetInfoManager.getInstance().GetInfo(1).ObjectID);
        Assert.True(MyPetInfoManager.getInstance().GetInfo(1).IsBattle);
        Assert.Equal(5.5f, MyPetInfoManager.getInstance().GetInfo(1).Gro);
        Assert.Equal(2, MyPetInfoManager.getInstance().GetSortMax());
    }

    [Fact]
    public void MyMapInfoIsOrderedByMapID()
    {
        string userId = Guid.NewGuid().ToString("N");
        foreach (int id in new[] { 3, 1, 2 })
        {
            // the columns AddMapInfo writes
            Save("MapInfo", userId, new Dictionary<string, object> {
                ["ID"] = id, ["Name"] = "m" + id, ["BossTimer"] = 0, ["MonsterTimer"] = 0, ["MonsterID"] = 1, ["MonsterCount"] = 1,
                ["MonsterMax"] = 3, ["FightWithMonsterTimes"] = 0, ["IsNewMapOpen"] = true });
        }

        MyMapInfoManager.getInstance().ReadInfoJson(Rows("MapInfo", userId, null));

        Assert.Equal(3, MyMapInfoManager.getInstance().GetInfoCount());
        for (int i = 0; i < 3; i++) Assert.Equal(i + 1, MyMapInfoManager.getInstance().GetInfo(i).ID);
        Assert.Null(MyMapInfoManager.getInstance().GetInfo(3));
        Assert.Equal("m2", MyMapInfoManager.getInstance().GetInfoByID(2).Name);
    }
}
