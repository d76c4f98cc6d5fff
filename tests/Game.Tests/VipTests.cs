using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using AVOSCloud;
using Xunit;

/// <summary>
/// Recharge, the VIP card and the first-recharge gift, bought through the payment service's
/// stand-in, which answers unpaid in the player as users run it.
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
        var o = Shows(run.Run, run.NewVeteran("vip1"), Recharge, Row2, "show UI Root/TipPanel", VipCard, Buy, "show " + Vip + "VIPPopupPanel",
            "tap " + Vip + "VIPPopupPanel/CloseBtSprite", Back, Gift, Claim, "show " + Vip + "gridGo");
        Assert.Contains("支付未完成", o[0]);
        Assert.Contains("(未购买)", o[1]);
        Assert.Contains("RechargeItemContainer6", o[2]);
        JsonNode u = run.Rows("UserInfo")[0];
        Assert.Equal(0, (int)u["Diamond"]);
        Assert.Equal("0|0|0|0|0|0|0", (string)u["RechargeTimes"]);
        Assert.Equal(-1, (int)u["FirstRechargeStatus"]);
        Assert.Equal(0, (int)u["VipLeftDay"]);
    }

    /// <summary>
    /// Paid purchases: the test itself makes the payment service answer paid and runs the player's
    /// commands in its own process (the run's one game session, so all paid checks are here).
    /// </summary>
    [Collection("InProcess")]
    public class InProcess
    {
        [Fact]
        public void APaidRechargeCreditsTheGiftGrantsOnceAndABoughtVipCardLocksBuying()
        {
            List<string> o;
            UnityEngine.Billing.Paid = true;
            try
            {
                Program.Start();
                // the cloud store is shared by the in-process tests: a name of its own
                o = Shows(Run, PlayerRun.NewPlayer("p" + Guid.NewGuid().ToString("N").Substring(0, 8)),
                    Recharge, Row2, "show " + Vip + "gridGo/RechargeItemContainer2", Row2, Back, Gift, "show " + Main + "FirstRechargePopupPanel",
                    Claim, "show " + Main + "FgPanel2/UIContainer/BattleContainer",
                    Recharge, VipCard, Buy, "show " + Vip + "VIPPopupPanel", VipCard, Buy, Back,
                    "tap " + Main + "MainPanel/UIContainer/TopContainer/VipSprite", "show " + Main + "VIPPopupPanel");
            }
            finally
            {
                UnityEngine.Billing.Paid = false;
            }
            Assert.Contains("赠送30钻", o[0]);
            Assert.Contains("txt_firstrecharge_popup_get", o[1]);
            Assert.DoesNotContain("FirstRechargeBtSprite", o[2]);
            Assert.Contains("no active object", o[3]);
            Assert.Contains("buyBtSprite [off]", o[4]);
            Assert.Contains("(已购买)", o[4]);

            string userId = UserInfoManager.getInstance().GetInfo().ObjectID;
            AVObject u = new AVQuery<AVObject>("UserInfo").GetAsync(userId).Result;
            Assert.Equal(300 + 300 + 300 + 30, u.Get<int>("Diamond"));
            Assert.Equal("0|0|2|0|0|0|0", u.Get<string>("RechargeTimes"));
            Assert.Equal(1, u.Get<int>("FirstRechargeStatus"));
            Assert.Equal(1, u.Get<int>("VipID"));
            Assert.Equal(30, u.Get<int>("VipLeftDay"));
            // the gift's 10 of prop 50500, and one VIP card (the locked button bought no second)
            Dictionary<int, int> props = new Dictionary<int, int>();
            foreach (AVObject p in new AVQuery<AVObject>("PropInfo").WhereEqualTo("UserID", userId).FindAsync().Result) props[p.Get<int>("ID")] = p.Get<int>("Count");
            ShopPropInfoManager shop = ShopPropInfoManager.getInstance();
            Assert.Equal(10, props[50500]);
            Assert.Equal(1, props[shop.GetInfo(shop.GetInfoCount() - 1).ID]);
        }

        /// <summary>Runs the commands in-process, as the player does, and gives what each printed.</summary>
        static List<string> Run(string[] commands)
        {
            List<string> outputs = new List<string>();
            TextWriter console = Console.Out;
            foreach (string line in commands)
            {
                StringWriter w = new StringWriter();
                Console.SetOut(w);
                Program.Run(line);
                Console.SetOut(console);
                outputs.Add(w.ToString());
            }
            return outputs;
        }
    }

    /// <summary>Runs the commands and gives the output of each "show" among them.</summary>
    static List<string> Shows(Func<string[], List<string>> run, string[] first, params string[] rest)
    {
        string[] c = PlayerRun.Cmds(first, rest);
        List<string> o = run(c), shows = new List<string>();
        for (int i = 0; i < c.Length; i++) if (c[i].StartsWith("show")) shows.Add(o[i]);
        return shows;
    }
}
