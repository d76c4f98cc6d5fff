/*
 * Runs GameInfoManager in process against the AVOSCloud store. NewPlayer constructs the info
 * managers, saves a fresh UserInfo row and loads it into UserInfoManager. Each test then calls the
 * manager inside Engine.RunOnLoop and reads the saved rows back with blocking queries: Rows and
 * Row filter a class by the player's ObjectID, and UserRow fetches the user row itself. The last
 * two tests use only GetInfo and the formatting helpers and create no player. Sharing the
 * InProcess collection keeps these tests from running in parallel with other tests in that
 * collection.
 */
using System;
using System.Collections.Generic;
using AVOSCloud;
using UnityEngine;
using Xunit;

/// <summary>
/// GameInfoManager as the game calls it: progress saved through the cloud, rewards, the login-day
/// count and the label formats.
/// </summary>
[Collection("InProcess")]
public class GameInfoManagerTests
{
    /// <summary>
    /// Game is a singleton, so every test works on the same instance. NewPlayer calls ReleaseMgr on
    /// it before loading a new player.
    /// </summary>
    static GameInfoManager Game { get { return GameInfoManager.getInstance(); } }

    // A player logged in on server 1 with the tables CsvManager loads; cloud continuations run at once.
    internal static UserInfo NewPlayer()
    {
        // Each new instance is discarded at once, so only what its constructor does has any
        // effect.
        new TaskInfoManager();
        new ActivityInfoManager();
        new AchievementInfoManager();
        new ShopPropInfoManager();
        new PetInfoManager();
        new PetConfigManager();
        new RechargeInfoManager();
        // The AVOSCloud GameObject is added only when instance is null, so later tests reuse the
        // first one.
        if (AVOSCloudReq.instance == null) new GameObject("AVOSCloud").AddComponent<AVOSCloudReq>();
        Game.ReleaseMgr();
        AVObject row = new AVObject("UserInfo");
        // A new ID on each call keeps players from different tests apart in the shared store.
        row["ID"] = Guid.NewGuid().ToString("N");
        row["ServerID"] = 1;
        row["GameID"] = 1;
        row["LoginTime"] = row["ExitTime"] = DateTime.Now;
        // Wait blocks until the save completes, so the row is stored before ReadInfoJson loads it
        // and before later queries filter on its ObjectID.
        row.SaveAsync().Wait();
        UserInfoManager.getInstance().ReadInfoJson(row);
        return UserInfoManager.getInstance().GetInfo();
    }

    static AVObject UserRow(UserInfo user)
    {
        // Result blocks on the query task, so the assertions see the stored state.
        return new AVQuery<AVObject>("UserInfo").GetAsync(user.ObjectID).Result;
    }

    static IEnumerable<AVObject> Rows(string className, UserInfo user)
    {
        return new AVQuery<AVObject>(className).WhereEqualTo("UserID", user.ObjectID).FindAsync().Result;
    }

    static AVObject Row(string className, UserInfo user, int id)
    {
        // FirstOrDefaultAsync gives null when the player has no row with that ID.
        return new AVQuery<AVObject>(className).WhereEqualTo("UserID", user.ObjectID).WhereEqualTo("ID", id).FirstOrDefaultAsync().Result;
    }

    [Fact]
    public void ProgressRowsAdvanceToFinishedAndAreSaved()
    {
        UserInfo user = NewPlayer();
        // the first step adds the player's row; the list read back (as on the add's reply) takes the next
        Engine.RunOnLoop(() => { Game.DoTask(95102, false); Game.DoActivityTask(90402, false); });
        Engine.RunOnLoop(() => { AVOSCloudReq.instance.GetTaskInfoList(); AVOSCloudReq.instance.GetActivityInfoList(); });
        Engine.RunOnLoop(() => { Game.DoTask(95102, false); Game.DoActivityTask(90402, false); });
        foreach (AVObject row in new[] { Row("TaskInfo", user, 95102), Row("ActivityInfo", user, 90402) })
        {
            // Two steps bring Count1 to 2, which is enough for both rows to count as finished.
            Assert.Equal(2, row.Get<int>("Count1"));
            Assert.True(row.Get<bool>("IsFinished"));
        }
        // a finished row counts on (the catch tab shows 捉宠礼包's count as the catches made)
        Engine.RunOnLoop(() => Game.DoActivityTask(90402, false));
        Assert.Equal(3, Row("ActivityInfo", user, 90402).Get<int>("Count1"));
        Assert.True(Row("ActivityInfo", user, 90402).Get<bool>("IsFinished"));
        // a missed login day starts the count again
        Engine.RunOnLoop(() => Game.DoTask(95102, true));
        // Passing true restarts the count at 1 rather than 0, so the current login counts as the
        // first day and the row becomes unfinished again.
        Assert.Equal(1, Row("TaskInfo", user, 95102).Get<int>("Count1"));
        Assert.False(Row("TaskInfo", user, 95102).Get<bool>("IsFinished"));

        // achievements: counted steps, and values (hero Lv 25 of 20)
        Engine.RunOnLoop(() => { Game.DoAchievementTask(60201, false); Game.DoAchievementTask2(60001, 25); });
        Assert.Equal(1, Row("AchievementInfo", user, 60201).Get<int>("Count1"));
        // A single value call is enough here, unlike the stepped counts above.
        Assert.True(Row("AchievementInfo", user, 60001).Get<bool>("IsFinished"));
    }

    [Fact]
    public void EachRewardLandsWhereItBelongs()
    {
        UserInfo user = NewPlayer();
        // Starting values are read from the loaded UserInfo, so the assertions below check deltas
        // rather than absolute amounts.
        int coin = user.Coin, diamond = user.Diamond, fame = user.Fame, searchPoint = user.LeftSearchPoint, monsterMax = user.MonsterMax;
        Engine.RunOnLoop(() =>
        {
            Game.GetReward("金币", 0, 100);
            Game.GetReward("钻石", 0, 10);
            Game.GetReward("声望", 0, 5);
            Game.GetReward("探索点", 0, 2);
            Game.GetReward("标记上限", 0, 1);
            // 空 with a count of 0 must leave every total alone. The exact dictionary below would
            // fail on any stray prop row it produced.
            Game.GetReward("空", 0, 0);
            Game.GetReward("道具", 50201, 3);
            // 元素石包 with count 2 adds 2 each of props 50501 to 50504, as the expected dictionary
            // shows.
            Game.GetReward("元素石包", 0, 2);
            // two pets of one recruit: Number 4 growth 7.0, Number 5 growth 8.0
            Game.GetReward("宠物", 100470, 1, 0);
            // The two pets are expected with Sort 1 and Sort 2, in call order.
            Game.GetReward("宠物", 100580, 1, 1);
        });
        AVObject userRow = UserRow(user);
        Assert.Equal(coin + 100, userRow.Get<int>("Coin"));
        Assert.Equal(diamond + 10, userRow.Get<int>("Diamond"));
        Assert.Equal(fame + 5, userRow.Get<int>("Fame"));
        Assert.Equal(searchPoint + 2, userRow.Get<int>("LeftSearchPoint"));
        Assert.Equal(monsterMax + 1, userRow.Get<int>("MonsterMax"));

        Dictionary<int, int> props = new Dictionary<int, int>();
        foreach (AVObject row in Rows("PropInfo", user)) props[row.Get<int>("ID")] = row.Get<int>("Count");
        // The dictionaries are compared by content, so any prop beyond these five fails the
        // assertion.
        Assert.Equal(new Dictionary<int, int> { [50201] = 3, [50501] = 2, [50502] = 2, [50503] = 2, [50504] = 2 }, props);
        // a prop the player has grows
        Engine.RunOnLoop(() => AVOSCloudReq.instance.GetPropInfoList());
        Engine.RunOnLoop(() => Game.GetReward("道具", 50201, 2));
        Assert.Equal(5, Row("PropInfo", user, 50201).Get<int>("Count"));

        List<string> pets = new List<string>();
        foreach (AVObject row in Rows("RoleInfo", user))
            pets.Add(row.Get<int>("ClassID") + "/" + row.Get<int>("Number") + "/" + row.Get<float>("Gro") + "/" + row.Get<int>("Sort"));
        // Sorting makes the check independent of the order FindAsync returns. A float Gro of 7
        // prints as "7", giving for example PET/4/7/1.
        pets.Sort();
        Assert.Equal(new[] { RoleInfoType.PET + "/4/7/1", RoleInfoType.PET + "/5/8/2" }, pets);
    }

    [Fact]
    public void OffDayCountsCalendarDaysSinceTheLastLogin()
    {
        GameInfo info = Game.GetInfo();
        info.LastLoginTime = DateTime.Now;
        Assert.Equal(0, Game.GetOffDay());
        info.LastLoginTime = DateTime.Today.AddMinutes(-1);
        // Counting is by calendar day: one minute before midnight today already counts as 1, even
        // if only a minute has passed.
        Assert.Equal(1, Game.GetOffDay());
        info.LastLoginTime = DateTime.Today.AddDays(-2).AddHours(23);
        // 23:00 two days back counts as 2, although between 25 and 49 hours have passed.
        Assert.Equal(2, Game.GetOffDay());
    }

    [Fact]
    public void LabelsShowNumbersAndTimes()
    {
        Assert.Equal("99999", Game.ChangeNumber(99999));
        // From six digits up, the number is shortened: 123456 is 12.3456 in units of 万 and shows
        // as 12万, with the remainder dropped. 300000000 is 3亿.
        Assert.Equal("12万", Game.ChangeNumber(123456));
        Assert.Equal("3亿", Game.ChangeNumber(300000000));
        Assert.Equal("02:05", Game.ParseTime(125));
        // ParseTime gives mm:ss under an hour and hh:mm:ss from an hour up. For example, 3725 s is
        // 1 h, 2 min and 5 s.
        Assert.Equal("01:02:05", Game.ParseTime(3725));
        // ParseTime2 spells out its units: 90061 is 86400 + 3600 + 60 + 1. With 59 s only the
        // seconds appear.
        Assert.Equal("1天1小时1分1秒", Game.ParseTime2(90061));
        Assert.Equal("59秒", Game.ParseTime2(59));
    }
}
