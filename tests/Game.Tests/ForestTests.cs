/*
 * Takes a veteran player to the forest screen and checks two paths: a search that finds and beats
 * the monster king, and a search refused for lack of points followed by a reset. Veteran writes
 * one user column and returns the shared command prefix. Each test then appends its taps and
 * shows. The assertions read outputs by position, then the UserInfo and PropInfo rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class ForestTests
{
    const string Forest = "UI Root/ForestPanel/";
    /// <summary>
    /// UI nests under Forest. Popups are addressed from Forest, while the screen's own buttons and
    /// labels are addressed from UI.
    /// </summary>
    const string UI = Forest + "MainPanel/UIContainer/";

    [Fact]
    public void AFindIsFoughtAndWonAndItsRewardsLand()
    {
        var run = new PlayerRun();
        // normal-monster level 300 finds the monster king, once: the normal level goes on to 301;
        // a strong team (no level-up to reset its attack) beats it
        List<string> c = Veteran(run, "finder", "SearchBoss1Lv", 300);
        run.SetRoles("ATC", 1000);
        run.SetRoles("Exp", -1000000);
        c.AddRange(new[] { "tap " + UI + "SearchBtSprite", "wait 1", "show " + UI + "SearchResultLabel",
            "tap " + UI + "BattleBtSprite", "wait 1", "show " + Forest + "ReadyBattlePopupPanel/titleLabel",
            "tap " + Forest + "ReadyBattlePopupPanel/guide1037", "wait 3", "show UI Root/BattlePanel",
            "tap UI Root/BattlePanel/BattleSuccess1PopupPanel/guide1038", "wait 2", "show " + UI });
        var o = run.Run(c.ToArray());
        Assert.Contains("发现1级怪物之王", o[11]);
        Assert.Contains("敌方：怪物之王", o[14]);
        Assert.Contains("EnemyNameLabel \"雷光狐\"", o[17]);
        Assert.Contains("prop3Label \"+2\"", o[17]);
        Assert.Contains("SearchPointLabel \"9/10\"", o[20]);
        Assert.Contains("WindStoneLabel \"2\"", o[20]);
        Assert.Contains("普通怪物等级：301", o[20]);
        // A single search costs one point, leaving 9, which matches the 9/10 label shown after the
        // fight.
        Assert.Equal(9, (int)run.Rows("UserInfo")[0]["LeftSearchPoint"]);
        Assert.Equal(2, (int)run.Rows("PropInfo").First(r => (string)r["Name"] == "土之石")["Count"]);
    }

    [Fact]
    public void NoPointsRefuseASearchAndOneResetRefillsThem()
    {
        var run = new PlayerRun();
        // With LeftSearchPoint 0 the first search fails with its tip. After the confirmed reset,
        // the next search leaves 9 of 10.
        List<string> c = Veteran(run, "resetter", "LeftSearchPoint", 0);
        c.AddRange(new[] { "tap " + UI + "SearchBtSprite", "show " + UI + "TipLabelPivot",
            "tap " + UI + "ResetBtSprite", "wait 1", "tap " + Forest + "ResetPopupPanel/ConfirmBtSprite", "wait 1",
            "tap " + UI + "SearchBtSprite", "wait 1", "show " + UI, "tap " + UI + "ResetBtSprite" });
        var o = run.Run(c.ToArray());
        Assert.Contains("探索点不足", o[10]);
        Assert.Contains("SearchPointLabel \"9/10\"", o[17]);
        Assert.Contains("ResetBtSprite [off]", o[17]);
        Assert.Contains("is disabled", o[18]);
        JsonNode user = run.Rows("UserInfo")[0];
        Assert.Equal(1, (int)user["ForestResetTimes"]);
        Assert.Equal(9, (int)user["LeftSearchPoint"]);
    }

    // A player past the tutorial with a column of theirs set, on the forest screen.
    static List<string> Veteran(PlayerRun run, string name, string column, int value)
    {
        // The entry commands are copied into a new list so the caller can append to them.
        List<string> c = new List<string>(run.NewVeteran(name));
        // SetUser runs before Run, so the column is already stored when the player enters.
        run.SetUser(column, value);
        c.AddRange(new[] { "tap UI Root/MainPanel/MainPanel/UIContainer/BottomContainer/Table/ForestBgSprite/ForestSprite", "wait 2" });
        return c;
    }
}
