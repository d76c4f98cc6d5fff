/*
 * Checks the idle main screen: coin and exp per second, pet level-ups, map choice, the timed gift,
 * the offline popup, hidden maps and the monster counter. Each test starts from a Copy of the
 * shared Veteran fixture, made with a chosen time away. Play prepends the fixture's entry commands
 * and the offline popup's close, then drops those outputs so that o[0] belongs to the first
 * command the test gives. Coins, Role and Map read labels, role rows and map paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class MainScreenTests : IClassFixture<Veteran>
{
    const string Main = "UI Root/MainPanel/";
    const string Battle = Main + "MainPanel/UIContainer/BattleContainer";
    const string Coin = Main + "MainPanel/UIContainer/TopContainer/CoinLabel";
    const string Gift = Main + "FgPanel2/UIContainer/BattleContainer/ImmediatRewardBtSprite";
    const string Offline = Main + "OfflinePopupPanel";
    /// <summary>
    /// xUnit builds this fixture once for the class. Every test works on a Copy of it.
    /// </summary>
    readonly Veteran vet;

    public MainScreenTests(Veteran vet) { this.vet = vet; }

    [Fact]
    public void OnMap1TheTeamEarnsTenCoinsASecondAndExp()
    {
        PlayerRun r = vet.Copy(TimeSpan.Zero);
        var o = Play(r, "show " + Coin, "wait 60", "show " + Coin);
        // Sixty seconds at 10 coins a second makes 600. The upper bound allows up to 10 more.
        Assert.InRange(Coins(o[0], o[2]), 600, 610);
        Assert.True(Role(r, 1)["Lv"].GetValue<int>() >= 3);
    }

    [Fact]
    public void APetLevelsUpOnceWithItsExpReducedAsTheHeroDoes()
    {
        // 20 s away on map 1: 21 exp to each of the two roles on the first tick, 10 needed at Lv 1.
        PlayerRun r = vet.Copy(TimeSpan.FromSeconds(20));
        Play(r, "wait 1");
        JsonNode hero = Role(r, 1), pet = Role(r, 2);
        Assert.Equal(2, pet["Lv"].GetValue<int>());
        // Both roles gain the same exp and are reduced the same way on levelling, so their Exp
        // values match. 21 minus the 10 needed at Lv 1 leaves 11, which is under 20.
        Assert.Equal(hero["Exp"].GetValue<double>(), pet["Exp"].GetValue<double>());
        Assert.True(pet["Exp"].GetValue<double>() < 20);
        Assert.Equal(5.0, pet["ATC"].GetValue<double>());
    }

    [Fact]
    public void AMapAboveTheTeamsPowerIsRefusedWithItsTipAndAnotherIsChosen()
    {
        PlayerRun r = vet.Copy(TimeSpan.Zero);
        r.SetUser("MapID", 2);
        // With MapID 2 and AllHP 600, map 3 is beyond the team's power, and its tip asks for 1500.
        r.SetUser("AllHP", 600);
        var o = Play(r, "tap " + Map(3), "show UI Root/TipPanel", "show " + Battle, "tap " + Map(2), "show " + Battle);
        Assert.Contains("您的总战力需要达到1500", o[1]);
        // Map names are split by markup after their first character, so the assertions match the
        // marked-up text.
        Assert.Contains("新[/b][sub]手街道", o[2]);
        Assert.Contains("幽[/b][sub]静森林", o[4]);
        Assert.Contains("每秒金币：20", o[4]);
        // The refused map 3 is not stored; choosing map 2 stores SelectedMapID 2.
        Assert.Equal(2, r.Rows("UserInfo")[0]["SelectedMapID"].GetValue<int>());
        Assert.Equal(1, r.Rows("MapInfo")[0]["ID"].GetValue<int>());
    }

    [Fact]
    public void TheTimedGiftIsClaimedWhenReadyAndTheNextOneCountsDown()
    {
        PlayerRun r = vet.Copy(TimeSpan.Zero);
        var o = Play(r, "show " + Gift, "wait 60", "show " + Gift, "show " + Coin, "tap " + Gift, "show " + Coin, "wait 2", "show " + Gift);
        Assert.Contains("ImmediatRewardBtSprite [off]", o[0]);
        Assert.Contains("ImmediatRewardBtSprite [tap]", o[2]);
        // The claim is measured between the shows taken just before and just after the tap. The
        // 10-coin slack covers idle income in between.
        Assert.InRange(Coins(o[3], o[5]), 1000, 1010);
        Assert.Contains("ImmediatRewardBtSprite [off] (icon_diamond)", o[7]);
        // Once claimed, the next gift is off, carries the diamond icon and shows task 90502.
        Assert.Contains("TaskIDLabel \"90502\"", o[7]);
    }

    [Fact]
    public void AfterAnHourAwayTheOfflinePopupShowsTheRewardAndCloses()
    {
        PlayerRun r = vet.Copy(TimeSpan.FromHours(1));
        // The popup must be seen, so Run is called directly rather than through Play, which would
        // close it. Only the entry outputs are skipped.
        var o = r.Run(vet.Enter.Concat(new[] { "show " + Offline, "tap " + Offline + "/CloseBtSprite", "show " + Main }).ToArray()).Skip(vet.Enter.Length).ToList();
        Assert.Contains("你已离线 [b]1小时0分", o[0]);
        Assert.Matches(@"经验\[b\]x72\d\d\[/b\]", o[0]);
        // 3600 s at 10 coins a second is 36000, so the coin line starts with 360. Exp is checked
        // to its leading digits in the same way.
        Assert.Matches(@"金币\[b\]x360\d\d\[/b\]", o[0]);
        Assert.DoesNotContain("OfflinePopupPanel", o[2]);
        Assert.Contains("BattleContainer", o[2]);
    }

    [Fact]
    public void AHiddenMapIsEnteredAndEndsByItself()
    {
        PlayerRun r = vet.Copy(TimeSpan.Zero);
        // After the 6 s wait the hidden map must have ended: its button is gone and the battle
        // shows 新手街道 again.
        r.SetUser("HiddenMapType", 1);
        r.SetUser("HiddenMapLeftTime", 600);
        r.SetUser("HiddenMapTimer", 5);
        var o = Play(r, "tap " + Battle + "/HiddenMapBgSprite", "show " + Main + "HiddenMapPopupPanel",
            "tap " + Main + "HiddenMapPopupPanel/guide1073", "show " + Battle, "wait 6", "show " + Battle);
        Assert.Contains("rewardLabel \"每秒 [ff0000]10[-] 经验\"", o[1]);
        Assert.Contains("试[/b][sub]炼洞穴", o[3]);
        Assert.Contains("PerSecondsRewardLabel \"每秒经验：10\"", o[3]);
        Assert.DoesNotContain("HiddenMapBgSprite", o[5]);
        Assert.Contains("新[/b][sub]手街道", o[5]);
    }

    [Fact]
    public void AWinOnAFullMonsterCounterLowersItAndStartsTheTimer()
    {
        // two hours away fill the counter (1 + 2 of 3) and pin its timer
        PlayerRun r = vet.Copy(TimeSpan.FromHours(2));
        string bt = Main + "FgPanel2/UIContainer/BattleContainer/";
        var o = Play(r, "show " + bt + "MonsterCountLabel", "tap " + bt + "MonsterBtSprite", "wait 3",
            "tap UI Root/BattlePanel/BattleSuccess2PopupPanel/CloseBtSprite", "wait 3", "show " + bt);
        Assert.Contains("MonsterCountLabel \"3/3\"", o[0]);
        Assert.Contains("MonsterCountLabel \"2/3\"", o[5]);
        // A single digit over 3600 means the timer started during the few seconds of the fight and
        // the wait.
        Assert.Matches("MonsterTimerLabel \"\\d/3600\"", o[5]);
    }

    /// <summary>Enters the game, closes the offline popup, runs the commands and gives their outputs.</summary>
    List<string> Play(PlayerRun r, params string[] commands)
    {
        string[] all = vet.Enter.Concat(new[] { "tap " + Offline + "/CloseBtSprite" }).Concat(commands).ToArray();
        // Outputs come one per command, so skipping the entry outputs and the close's output lines
        // positions in the result up with the commands passed in.
        return r.Run(all).Skip(vet.Enter.Length + 1).ToList();
    }

    /// <summary>
    /// Map ids count from 1 while the containers count from 0, so Map(3) is MapItemContainer2.
    /// </summary>
    static string Map(int id) { return Main + "mapGirdGo/MapItemContainer" + (id - 1) + "/MapSprite"; }

    static int Coins(string before, string after)
    {
        // Parses the first quoted number after CoinLabel. int.Parse throws if a show has no such
        // label.
        Func<string, int> coin = s => int.Parse(Regex.Match(s, "CoinLabel \"(\\d+)\"").Groups[1].Value);
        return coin(after) - coin(before);
    }

    static JsonNode Role(PlayerRun r, int classId)
    {
        // First throws when no role has the class ID. These tests pass 1 for the hero and 2 for
        // the pet.
        return r.Rows("RoleInfo").First(x => x["ClassID"].GetValue<int>() == classId);
    }
}
