using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Recharge, the VIP card and the first-recharge gift, bought through the payment service's
/// stand-in: unpaid unless the test itself sets its switch on the player.
/// </summary>
public class VipTests
{
    const string Vip = "UI Root/VIPPanel/";
    const string VipTop = Vip + "MainPanel/UIContainer/TopContainer/";
    const string Main = "UI Root/MainPanel/";
    const string Recharge = "tap " + Main + "MainPanel/UIContainer/TopContainer/CoinBgSprite\nwait 2";
    const string Row2 = "tap " + Vip + "gridGo/RechargeItemContainer2\nwait 1";
    const string VipCard = "tap " + VipTop + "VipBtSprite\nwait 1";
    const string Buy = "tap " + Vip + "VIPPopupPanel/buyBtSprite\nwait 1";
    const string Back = "tap " + VipTop + "BackBtSprite\nwait 2";
    const string Gift = "tap " + Main + "FgPanel2/UIContainer/BattleContainer/FirstRechargeBtSprite\nwait 1";
    const string Claim = "tap " + Main + "FirstRechargePopupPanel/btGo\nwait 2";

    [Fact]
    public void UnpaidPurchasesCreditNothingAndTheGiftSendsToRecharge()
    {
        var run = new PlayerRun();
        var o = Shows(run, run.NewVeteran("vip1"), Recharge, Row2, "show UI Root/TipPanel", VipCard, Buy, "show " + Vip + "VIPPopupPanel",
            "tap " + Vip + "VIPPopupPanel/CloseBtSprite", Back, Gift, Claim, "show " + Vip + "gridGo");
        Assert.Contains("支付未完成", o[0]);
        Assert.Contains("(未购买)", o[1]);
        Assert.Contains("RechargeItemContainer6", o[2]);
        JsonNode u = User(run);
        Assert.Equal(0, (int)u["Diamond"]);
        Assert.Equal("0|0|0|0|0|0|0", (string)u["RechargeTimes"]);
        Assert.Equal(-1, (int)u["FirstRechargeStatus"]);
        Assert.Equal(0, (int)u["VipLeftDay"]);
    }

    [Fact]
    public void APaidRechargeCreditsAndUnlocksTheGiftWhichGrantsOnce()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("vip2");
        run.Env["GAME_TESTS_BILLING_PAID"] = "1";
        var o = Shows(run, enter, Recharge, Row2, "show " + Vip + "gridGo/RechargeItemContainer2", Row2, Back, Gift,
            "show " + Main + "FirstRechargePopupPanel", Claim, "show " + Main + "FgPanel2/UIContainer/BattleContainer");
        Assert.Contains("赠送30钻", o[0]);
        Assert.Contains("txt_firstrecharge_popup_get", o[1]);
        Assert.DoesNotContain("FirstRechargeBtSprite", o[2]);
        JsonNode u = User(run);
        Assert.Equal(300 + 300 + 300 + 30, (int)u["Diamond"]);
        Assert.Equal("0|0|2|0|0|0|0", (string)u["RechargeTimes"]);
        Assert.Equal(1, (int)u["FirstRechargeStatus"]);
        Assert.Contains(Store(run)["PropInfo"].AsArray(), p => (int)p["ID"] == 50500 && (int)p["Count"] == 10);
    }

    [Fact]
    public void ABoughtVipCardLocksBuying()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("vip3");
        run.Env["GAME_TESTS_BILLING_PAID"] = "1";
        var o = Shows(run, enter, Recharge, VipCard, Buy, "show " + Vip + "VIPPopupPanel", VipCard, Buy, Back,
            "tap " + Main + "MainPanel/UIContainer/TopContainer/VipSprite", "show " + Main + "VIPPopupPanel");
        Assert.Contains("no active object", o[0]);
        Assert.Contains("buyBtSprite [off]", o[1]);
        Assert.Contains("(已购买)", o[1]);
        Assert.Single(run.Log.Split('\n'), l => l.Contains(".pay("));
        JsonNode u = User(run);
        Assert.Equal(1, (int)u["VipID"]);
        Assert.Equal(30, (int)u["VipLeftDay"]);
    }

    /// <summary>Runs the commands and gives the output of each "show" among them.</summary>
    static List<string> Shows(PlayerRun run, string[] first, params string[] rest)
    {
        List<string> c = new List<string>(first);
        foreach (string r in rest) c.AddRange(r.Split('\n'));
        List<string> o = run.Run(c.ToArray()), shows = new List<string>();
        for (int i = 0; i < c.Count; i++) if (c[i].StartsWith("show")) shows.Add(o[i]);
        return shows;
    }

    static JsonNode Store(PlayerRun run) { return JsonNode.Parse(File.ReadAllText(run.Store))["classes"]; }

    static JsonNode User(PlayerRun run) { return Store(run)["UserInfo"][0]; }
}
