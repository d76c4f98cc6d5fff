/*
 * Drives the arena screen for two players, ann and bob, through command scripts. Each test copies
 * the shared TwoPlayers fixture with Copy, may change stored user fields with SetUser, runs a list
 * of tap, wait and show commands, and then checks the printed UI tree and the UserInfo rows.
 * InArena builds every script the same way, so each output is read by the index of the command
 * that printed it. The list shown on entry is o[two.Enter.Length + 2], and later shows are counted
 * back from c.Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ArenaTests : IClassFixture<TwoPlayers>
{
    const string Arena = "UI Root/ArenaPanel/";
    const string UI = Arena + "MainPanel/UIContainer/";
    readonly TwoPlayers two;

    public ArenaTests(TwoPlayers two) { this.two = two; }

    // bob enters the arena, then does the commands given for each of the five opponents (i: 1-5)
    List<string> InArena(Func<int, string[]> each)
    {
        // The entry commands are copied into a new list, so AddRange never changes two.Enter,
        // which every test shares.
        List<string> c = new List<string>(two.Enter);
        // The show is the third added command, after the arena tap and the two-second wait, which
        // is why the tests read the arena list at two.Enter.Length + 2.
        c.AddRange(new[] { "tap UI Root/MainPanel/MainPanel/UIContainer/BottomContainer/Table/ArenaBgSprite/ArenaSprite", "wait 2", "show " + Arena });
        for (int i = 1; i <= 5; i++) c.AddRange(each(i));
        return c;
    }

    [Fact]
    public void TheArenaShowsThePlayerAboveAmongNpcsAndHisTeam()
    {
        var run = two.Copy(TimeSpan.Zero);
        // For each opponent the face is tapped, the role tip is shown, and a tap on the tip closes
        // it; the final show added below checks that it closed.
        List<string> c = InArena(i => new[] { "tap " + Arena + "top5Item" + i + "Go/FaceSprite", "wait 0.5", "show " + Arena + "EnemyBattleRoleTip", "tap " + Arena + "EnemyBattleRoleTip" });
        c.Add("show " + Arena + "EnemyBattleRoleTip");
        var o = run.Run(c.ToArray());
        // bob is stored at rank 10001, so the list holds ann at 10000 above him and NPC9999 down
        // to NPC9996.
        string list = o[two.Enter.Length + 2];
        Assert.Contains("MyRankLabel \"10001\"", list);
        Assert.Contains("NameLabel \"ann\"\n    RankLabel \"10000\"", list);
        foreach (int rank in new[] { 9999, 9998, 9997, 9996 }) Assert.Contains("NameLabel \"NPC" + rank + "\"", list);
        // only ann has a team: her pet 火花鼠 (face 001) in the first slot
        Assert.Single(o, s => s.Contains("FaceBgSprite0"));
        Assert.Contains(o, s => s.Contains("FaceSprite (001)"));
        // a tap on the tip closed it
        Assert.Contains("no active object", o[c.Count - 1]);
    }

    [Fact]
    public void AWinOverThePlayerAboveSwapsTheirRanks()
    {
        var run = two.Copy(TimeSpan.Zero);
        // ann has 1 HP (bob's grows with his team): bob strikes first and wins
        run.SetUser("AllHP", 1);
        List<string> c = InArena(i => new[] { "tap " + Arena + "top5Item" + i + "Go/ChallengeBtSprite", "wait 0.5" });
        // Counting back from the end, c.Count - 4 is the battle panel show and c.Count - 1 is the
        // show of the UI container after the popup closes.
        c.AddRange(new[] { "wait 3", "show UI Root/BattlePanel", "tap UI Root/BattlePanel/BattleSuccessPopupPanel/CloseBtSprite", "wait 2", "show " + UI });
        var o = run.Run(c.ToArray());
        Assert.Contains("EnemyNameLabel \"ann\"", o[c.Count - 4]);
        Assert.Contains("MyRankLabel \"10000\"", o[c.Count - 1]);
        // After one challenge the label reads 1/5: one used out of five.
        Assert.Contains("TodayChallengeTimesLabel \"1/5\"", o[c.Count - 1]);
        // The ranks are swapped in storage: ann 10000 becomes 10001 and bob 10001 becomes 10000.
        // Sorting the strings makes the check independent of row order.
        Assert.Equal(new[] { "ann 10001", "bob 10000" }, run.Rows("UserInfo").Select(u => u["UserName"] + " " + u["Rank"]).OrderBy(s => s));
    }

    [Fact]
    public void TheTopThreeShowAndARankFourPlayerSeesTheRankThreeAbove()
    {
        var run = two.Copy(TimeSpan.Zero);
        run.SetUser("Rank", 3, "ann");
        run.SetUser("Rank", 4, "bob");
        var o = run.Run(InArena(i => new string[0]).ToArray());
        string list = o[two.Enter.Length + 2];
        // The HP is read from ann's row, so the expected HPLabel matches whatever AllHP the data
        // holds.
        string hp = run.Rows("UserInfo").First(u => (string)u["UserName"] == "ann")["AllHP"].ToString();
        // The tree indents two spaces per depth. ann's item sits directly under top3GridGo and
        // right before top5Item1Go, so she is the only top-three entry.
        Assert.Contains("top3GridGo\n    Top3ItemContainer(Clone)\n      NameLabel \"ann\"\n      RankLabel \"3\"\n      HPLabel \"" + hp + "\"\n  top5Item1Go", list);
        // among the opponents (not only in the top three)
        Assert.Contains("NameLabel \"ann\"\n    RankLabel \"3\"", list);
    }

    [Fact]
    public void TheBestRankIsKeptAfterTheRankIsLostAgain()
    {
        var run = two.Copy(TimeSpan.Zero);
        run.SetUser("AllHP", 1);
        List<string> c = InArena(i => new[] { "tap " + Arena + "top5Item" + i + "Go/ChallengeBtSprite", "wait 0.5" });
        c.AddRange(new[] { "wait 3", "tap UI Root/BattlePanel/BattleSuccessPopupPanel/CloseBtSprite", "wait 2" });
        run.Run(c.ToArray());
        // ann wins her rank back
        run.SetUser("Rank", 10000, "ann");
        run.SetUser("Rank", 10001, "bob");
        var o = run.Run(InArena(i => new string[0]).ToArray());
        // The current rank is back at 10001, but MyRankMinLabel still holds the best rank of 10000
        // reached in the first run.
        Assert.Contains("MyRankLabel \"10001\"\n      MyRankMinLabel \"10000\"", o[two.Enter.Length + 2]);
    }

    [Fact]
    public void AChallengeIsRefusedWhenUsedUpOrCoolingDownAndAVipBuysMoreOnce()
    {
        var run = two.Copy(TimeSpan.Zero);
        run.SetUser("TodayChallengeTimes", 5);
        run.SetUser("ChallengeLeftTime", 300);
        run.SetUser("VipID", 1);
        run.SetUser("VipLeftDay", 30);
        List<string> c = InArena(i => new string[0]);
        // Counting back from the end, c.Count - 7 is the first TipPanel show, c.Count - 3 is the
        // UI show after the purchase, and c.Count - 1 is the last TipPanel show.
        c.AddRange(new[] { "tap " + Arena + "top5Item1Go/ChallengeBtSprite", "show UI Root/TipPanel",
            "tap " + UI + "TodayChallengeTimesBgSprite/TodayChallengeTimesSprite", "tap " + Arena + "ChallengeTimesPopupPanel/BuyBtSprite", "wait 1", "show " + UI,
            "tap " + Arena + "top5Item1Go/ChallengeBtSprite", "show UI Root/TipPanel" });
        var o = run.Run(c.ToArray());
        Assert.Contains("今日挑战次数已用完", o[c.Count - 7]);
        // Buying more challenges took the count from 5/5 used to 0/5, and the buy sprite is now
        // off.
        Assert.Contains("TodayChallengeTimesLabel \"0/5\"", o[c.Count - 3]);
        Assert.Contains("TodayChallengeTimesSprite [off]", o[c.Count - 3]);
        // With ChallengeLeftTime at 300, the next challenge is refused with the cooling-down tip.
        Assert.Contains("挑战冷却中", o[c.Count - 1]);
    }
}
