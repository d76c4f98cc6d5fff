/*
 * Drives a player through the main screen's check-in, activity, task and mail buttons, then checks
 * both the printed UI output and the rows left in the store. Each test makes a fresh PlayerRun and
 * a veteran player, seeds rows or user columns before calling Run, and passes one command list
 * built with Cmds. Assertions pick outputs by their position in that list. Row joins the shared
 * Progress pairs to each row's own pairs, and Value reads a number column back from the store
 * after the run.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Xunit;
using static PlayerRun;

/// <summary>
/// The daily check-in, the activity gifts, the daily tasks and achievements, and mail, through the
/// main screen's buttons.
/// </summary>
public class DailyTests
{
    /// <summary>
    /// Bt already carries the "tap " verb and ends in a slash, so only a button name is appended to
    /// it. CheckIn, Task and Mail are bare paths that get "tap " or "show " put in front. Gift is
    /// prefixed with a verb and may have "/GetBtSprite" appended. Offline is a complete command.
    /// </summary>
    const string Bt = "tap UI Root/MainPanel/FgPanel2/UIContainer/BattleContainer/";
    const string CheckIn = "UI Root/MainPanel/CheckInPopupPanel/";
    const string Gift = "UI Root/MainPanel/ActivityPopupPanel/catchPetGiftGridGo/CatchPetGiftItemContainer";
    const string Task = "UI Root/MainPanel/DailyAchievementPopupPanel/";
    const string Offline = "tap UI Root/MainPanel/OfflinePopupPanel/CloseBtSprite";
    const string Mail = "UI Root/MainPanel/EmailNoticePopupPanel/";
    static object[] Row(object[] first, params object[] rest)
    {
        // Builds a new array of first followed by rest. For example, Row(Progress, "ID", 90201,
        // "Name", "捉宠礼包", "Count1", 1) yields the eight Progress items and then six more, fourteen
        // name/value items in all. Progress itself is left unchanged.
        object[] row = new object[first.Length + rest.Length];
        first.CopyTo(row, 0);
        rest.CopyTo(row, first.Length);
        return row;
    }

    /// <summary>
    /// These name/value pairs describe a row that is finished but not yet claimed, with ClassID 0
    /// and Count2 0. Each test adds its own ID, Name and Count1 after them.
    /// </summary>
    static readonly object[] Progress = { "ClassID", 0, "Count2", 0, "IsFinished", true, "IsGet", false };

    [Fact]
    public void TheCheckInGivesDayOneAndDayTwoOnTheSecondDay()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("days");
        // LoginTime is written as a Date-typed value one day back so that entering counts as the
        // second day and rewardGo2 can pay out. The next test leaves this column alone and expects
        // day two to stay unclaimed.
        run.SetUser("LoginTime", new Dictionary<string, string> { ["__type"] = "Date", ["iso"] = DateTime.UtcNow.AddDays(-1).ToString("o") });
        var o = run.Run(Cmds(enter, Offline, Bt + "CheckInBtSprite", "tap " + CheckIn + "rewardGo1", "tap " + CheckIn + "rewardGo2", "wait 1", "show " + CheckIn + "rewardGo2"));
        Assert.Contains("IsGetSprite", o[^2]);
        Assert.InRange(Value(run, "UserInfo", "Coin"), 5000, 5999);
        // Prop 50201 ending at 6 here, against 1 in the next test, is what shows that the second
        // day paid out. The coin range is the same in both tests.
        Assert.Equal(6, Value(run, "PropInfo", "Count", 50201));
    }

    [Fact]
    public void AClaimedOrUnreachedDayGivesNothing()
    {
        var run = new PlayerRun();
        // The first day is tapped twice and the unreached second day once. Neither the repeat tap
        // nor rewardGo2 may pay, so day two's sprite must stay unset.
        var o = run.Run(Cmds(run.NewVeteran("twice"), Offline, Bt + "CheckInBtSprite", "tap " + CheckIn + "rewardGo1", "tap " + CheckIn + "rewardGo1",
            "tap " + CheckIn + "rewardGo2", "wait 1", "show " + CheckIn + "rewardGo2"));
        Assert.DoesNotContain("IsGetSprite", o[^2]);
        Assert.InRange(Value(run, "UserInfo", "Coin"), 5000, 5999);
        Assert.Equal(1, Value(run, "PropInfo", "Count", 50201));
    }

    [Fact]
    public void AFinishedCatchGiftIsClaimedOnce()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("gift");
        // The seeded gift row is finished and unclaimed. The wait lets the first claim land, so
        // the second tap on GetBtSprite must report the button as disabled. The final show then
        // finds the button off.
        run.AddRow("ActivityInfo", Row(Progress, "ID", 90201, "Name", "捉宠礼包", "Count1", 1));
        var o = run.Run(Cmds(enter, Offline, Bt + "ActivityBtSprite", "tap UI Root/MainPanel/ActivityPopupPanel/tabBgGo2", "tap " + Gift + "/GetBtSprite",
            "wait 1", "tap " + Gift + "/GetBtSprite", "show " + Gift));
        Assert.Contains("disabled", o[^3]);
        Assert.Contains("GetBtSprite [off]", o[^2]);
        Assert.Equal(6, Value(run, "PropInfo", "Count", 50201));
    }

    [Fact]
    public void AFinishedDailyTaskAndAchievementAreClaimed()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("task");
        run.AddRow("TaskInfo", Row(Progress, "ID", 90103, "Name", "每日任务", "Count1", 3));
        // Both rows reuse Progress. The daily task is claimed from DailyTaskItemContainer0 on the
        // default tab, and achievement 60201 is claimed only after switching to the achievement
        // tab.
        run.AddRow("AchievementInfo", Row(Progress, "ID", 60201, "Name", "成就", "Count1", 1));
        var o = run.Run(Cmds(enter, Offline, Bt + "TaskBtSprite", "tap " + Task + "dailyTaskGridGo/DailyTaskItemContainer0/GetBtSprite", "tap " + Task + "achievementTabBgGo",
            "tap " + Task + "achievementGridGo/AchievementItemContainer38/GetBtSprite", "wait 1", "show " + Task + "achievementGridGo/AchievementItemContainer38"));
        Assert.Contains("GetBtSprite [off]", o[^2]);
        Assert.InRange(Value(run, "UserInfo", "Coin"), 2000, 2999);
        Assert.Equal(6, Value(run, "PropInfo", "Count", 50201));
    }

    [Fact]
    public void ARewardMailGivesItsRewardOnce()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("mail");
        // The mail content has the same shape as GetReward's first three arguments (kind, id,
        // count), and opening the mail is expected to pay 100 diamonds.
        run.AddRow("EmailInfo", "ID", 1, "ClassID", 0, "Title", "补偿", "Content", "钻石,0,100", "IsRead", false);
        // This local Row shadows the static Row method within this test. Close shuts the details
        // popup so that the same mail can be opened a second time.
        const string Row = "tap " + Mail + "emailGridGo/EmailItemContainer0", Close = "tap UI Root/MainPanel/EmailNoticeDetailsPopupPanel/CloseBtSprite";
        // The mail is opened twice. Diamond ending at exactly 100 after both opens is what shows
        // that the reward is paid only on the first open.
        var o = run.Run(Cmds(enter, Offline, "show UI Root/MainPanel/FgPanel2/UIContainer/BattleContainer/EmailBtSprite", Bt + "EmailBtSprite", "wait 1", Row, "wait 1",
            "show UI Root/MainPanel/EmailNoticeDetailsPopupPanel", Close, "wait 1", Row, "wait 1", Close, "show " + Mail + "emailGridGo"));
        // This output comes from the show of EmailBtSprite, taken before any mail is opened, so
        // the red point is checked while the mail is still unread.
        Assert.Contains("RedPointSprite", o[8]);
        Assert.Contains("获得奖励：钻石x100", o[13]);
        Assert.Contains("补偿（已读）", o[^2]);
        Assert.Equal(100, Value(run, "UserInfo", "Diamond"));
    }

    [Fact]
    public void TheRedDotGoesOffOnceEveryMailIsRead()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("dot");
        // Both mails are unread pushes that carry no reward. Both rows are opened and closed
        // before the list itself is closed, because the dot should go only once every mail is
        // read.
        run.AddRow("EmailInfo", "ID", 1, "ClassID", 0, "Title", "一", "Content", "推送,0,一", "IsRead", false);
        run.AddRow("EmailInfo", "ID", 2, "ClassID", 0, "Title", "二", "Content", "推送,0,二", "IsRead", false);
        const string Close = "tap UI Root/MainPanel/EmailNoticeDetailsPopupPanel/CloseBtSprite";
        var o = run.Run(Cmds(enter, Offline, Bt + "EmailBtSprite", "wait 1", "tap " + Mail + "emailGridGo/EmailItemContainer0", "wait 1", Close,
            "tap " + Mail + "emailGridGo/EmailItemContainer1", "wait 1", Close, "tap " + Mail + "CloseBtSprite", "wait 1",
            "show UI Root/MainPanel/FgPanel2/UIContainer/BattleContainer/EmailBtSprite"));
        // The button must still be present while its red point is gone. Checking both tells an
        // absent dot apart from an absent button.
        Assert.Contains("EmailBtSprite", o[^2]);
        Assert.DoesNotContain("RedPointSprite", o[^2]);
    }

    // A column of the store's first row in cls (with that ID when one is given).
    static int Value(PlayerRun run, string cls, string column, int id = 0)
    {
        foreach (JsonNode row in run.Rows(cls))
        {
            // An id of 0 means "take the first row", so a row whose ID really is 0 cannot be asked
            // for. Otherwise rows are skipped until the ID matches; for example, Value(run,
            // "PropInfo", "Count", 50201) passes over every other prop row.
            if (id == 0 || (int)row["ID"] == id) return (int)row[column];
        }
        // Returns -1 when no row matches, so an Equal on an absent row fails on its value instead
        // of throwing.
        return -1;
    }
}
