using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Recruit (J23): a veteran draws at a machine; the rewards are revealed, then land in the store.
/// </summary>
public class RecruitTests
{
    const string Panel = "UI Root/RecruitPanel";

    [Fact]
    public void ASingleCoinDrawShowsOneRewardAndGrantsItAndTooFewCoinsAreRefused()
    {
        var run = new PlayerRun();
        List<string> c = new List<string>(run.NewVeteran("rita"));
        run.SetUser("Coin", 10000);
        int held = Held(run);
        c.AddRange(Draw(2, 0, 2));
        int shown = c.Count - 1;
        c.AddRange(new[] { "tap " + Panel + "/RecruitRewardPopupPanel/MainPanel/UIContainer/SkipBtSprite", "wait 1" });
        c.AddRange(Draw(2, 0, 0).Skip(2).Take(3));
        c.AddRange(new[] { "show UI Root/TipPanel", "wait 2", "show " + Panel });
        var o = run.Run(c.ToArray());
        string reward = o[shown].Substring(o[shown].IndexOf("RecruitRewardPopupPanel"));
        Assert.Single(Regex.Matches(reward, "RecruitRewardItemContainer"));
        Assert.Contains("scrollViewGo\n      RecruitRewardItemContainer0", reward);
        Assert.Equal(held + (reward.Contains("\"x3\"") ? 3 : 1), Held(run));
        // The second draw is refused: nothing revealed, nothing granted.
        Assert.Contains("金币不足", o[c.Count - 3]);
        Assert.DoesNotContain("RecruitRewardItemContainer", o[c.Count - 1]);
        Assert.True((int)run.Rows("UserInfo")[0]["Coin"] < 10000);
    }

    [Fact]
    public void ATenDrawWithDiamondsGuaranteesAPurplePetAndGrantsAllTen()
    {
        var run = new PlayerRun();
        List<string> c = new List<string>(run.NewVeteran("tina"));
        run.SetUser("Diamond", 2590);
        int held = Held(run), pets = run.Rows("RoleInfo").Count;
        c.AddRange(Draw(0, 1, 5));
        var o = run.Run(c.ToArray());
        string reward = o[c.Count - 1].Substring(o[c.Count - 1].IndexOf("RecruitRewardPopupPanel"));
        Assert.Equal(10, Regex.Matches(reward, "RecruitRewardItemContainer\\d").Count);
        Assert.Contains("gro_purple_mini", reward);
        int drawnPets = Regex.Matches(reward, "PetContainer").Count;
        Assert.Equal(pets + drawnPets, run.Rows("RoleInfo").Count);
        Assert.Contains(run.Rows("RoleInfo"), r => (float)r["Gro"] == 8f);
        // Each prop one row, counted: a prop drawn twice is one row of 2.
        JsonArray props = run.Rows("PropInfo");
        Assert.Equal(props.Count, props.Select(r => (int)r["ID"]).Distinct().Count());
        Assert.Equal(held + 10 + 2 * Regex.Matches(reward, "\"x3\"").Count, Held(run));
        Assert.Equal(0, (int)run.Rows("UserInfo")[0]["Diamond"]);
    }

    // The main screen's recruit button, a machine's card (0 diamond, 2 coin) and its row's buy
    // button (0 one draw, 1 ten); then the screen after the reveal.
    static string[] Draw(int card, int row, int wait)
    {
        return new[] { "tap UI Root/MainPanel/MainPanel/UIContainer/BottomContainer/Table/RecruitBgSprite/RecruitSprite", "wait 1",
            "tap " + Panel + "/gridGo/RecruitItemContainer" + card + "/ItemBgSprite", "wait 1",
            "tap " + Panel + "/RecruitPopupPanel/gridGo/RecruitItem2Container" + row + "/BuyBtSprite", "wait " + wait, "show " + Panel };
    }

    // Roles plus props held.
    static int Held(PlayerRun run)
    {
        return run.Rows("RoleInfo").Count + run.Rows("PropInfo").Sum(r => (int)r["Count"]);
    }
}
