/*
 * Checks buying in the game's shops by running a veteran in the console player, then reading both
 * the printed screens and the store rows. An in-process test checks the radar price rule against
 * the game's own managers. A shared helper gives each player-run veteran 5000 coins and a chosen
 * power. The first two tests index outputs by command position, after the seven commands that
 * re-enter the game.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Main = "UI Root/MainPanel/";
    const string Shop = Main + "ShopPopupPanel/";
    const string Prop = Main + "PropPopupPanel/";
    const string Food = "UI Root/FoodListPanel/";

    [Fact]
    public void ThePopupShopSpendsTheTotalAddsThePropsAndRefusesTooLittleMoney()
    {
        var run = new PlayerRun();
        List<string> c = Veteran(run, "shopper", 0);
        run.SetUser("Diamond", 5);
        c.AddRange(new[] { "show " + Main + "MainPanel/UIContainer/TopContainer/CoinLabel",
            "tap " + Main + "MainPanel/UIContainer/BottomContainer/Table/ShopBgSprite/ShopSprite",
            "tap " + Shop + "DiamondTabBtSprite", "tap " + Shop + "diamondPropGridGo/PropItemContainer(Clone)", "tap " + Prop + "BuyBtSprite",
            "show UI Root/TipPanel", "tap " + Prop + "CloseBtSprite",
            "tap " + Shop + "CoinTabBtSprite", "tap " + Shop + "coinPropGridGo/PropItemContainer(Clone)", "tap " + Prop + "AddBtSprite",
            "show " + Prop + "allPriceLabel", "tap " + Prop + "BuyBtSprite", "wait 1", "show " + Main });
        var o = run.Run(c.ToArray());
        // Enter gives seven commands, so o[7] is the coin label shown first. The amount is the
        // text inside its first quotes, so the later check measures the spend from the coins on
        // screen.
        int coin = int.Parse(o[7].Split('"')[1]);
        // o[12] is the tip after the diamond buy that 5 diamonds cannot pay; o[17] is the total
        // after one Add tap.
        Assert.Contains("钻石不足", o[12]);
        Assert.Contains("\"2000\"", o[17]);
        // o[20] is the main panel after the coin purchase, with the prop popup gone.
        Assert.DoesNotContain("PropPopupPanel", o[20]);
        JsonNode user = run.Rows("UserInfo")[0];
        // Diamonds stay at 5 because the refused purchase took none.
        Assert.Equal(5, (int)user["Diamond"]);
        Assert.Equal(coin - 2000, (int)user["Coin"]);
        // the tutorial's start gave one
        Assert.Equal(3, (int)run.Rows("PropInfo").First(r => (string)r["Name"] == "精灵球")["Count"]);
    }

    [Fact]
    public void AFoodBoughtIsEatenOnlyUnderItsPowerLimit()
    {
        var run = new PlayerRun();
        List<string> c = Veteran(run, "eater", 20000);
        c.AddRange(new[] { "tap " + Main + "FgPanel2/UIContainer/BattleContainer/FoodSprite", "wait 2",
            "tap " + Food + "gridGo/FoodItemContainer4/FoodSprite", "show " + Food + "Food1PopupPanel", "tap " + Food + "Food1PopupPanel/CloseBtSprite",
            "tap " + Food + "gridGo/FoodItemContainer9/FoodSprite", "tap " + Food + "Food2PopupPanel/BuyBtSprite", "wait 1",
            "show " + Food + "gridGo/FoodItemContainer9", "tap " + Food + "gridGo/FoodItemContainer9/FoodSprite",
            "tap " + Food + "Food1PopupPanel/useButton", "wait 1", "show " + Food });
        var o = run.Run(c.ToArray());
        // 饭团 (limit 18000): no use button at 20000; 野果 (limit 72000) gives 3600
        Assert.Contains("饭团", o[10]);
        Assert.DoesNotContain("useButton", o[10]);
        // Container 9, with none held, is bought through Food2Popup; o[15] then shows one held,
        // and after using it o[19] shows none.
        Assert.Contains("CountLabel \"1\"", o[15]);
        string list = o[19];
        Assert.Contains("CountLabel \"0\"", list.Substring(list.IndexOf("FoodItemContainer9")));
        // Power is the label text before the slash; 20000 plus the fruit's 3600 gives the upper
        // bound 23600.
        int power = int.Parse(list.Split("PowerLabel \"")[1].Split('/')[0]);
        Assert.InRange(power, 23500, 23600);
    }

    [Fact]
    public void TheShopScreensAllListShowsAnItemOnceInEachOfItsCurrencies()
    {
        var run = new PlayerRun();
        List<string> c = new List<string>(run.NewVeteran("lister"));
        c.AddRange(new[] { "tap " + Main + "MainPanel/UIContainer/BottomContainer/Table/ForestBgSprite/ForestSprite", "wait 2",
            "tap UI Root/ForestPanel/MainPanel/UIContainer/ShopBtSprite", "wait 3", "tap UI Root/ShopPanel/allTabBgGo", "show UI Root/ShopPanel/allPropGridGo" });
        var o = run.Run(c.ToArray());
        // 大师球 sells for 50 diamonds or 500 fame
        var entries = o[c.Count - 1].Split("PropItemContainer").Where(e => e.Contains("\"大师球\"")).Select(e => e.Split('"')[1] + " " + e.Split("PriceLabel \"")[1].Split('"')[0]);
        Assert.Equal(new[] { "钻石 50", "声望 500" }, entries);
    }

    // A player past the tutorial with 5000 coins and the power given (0: no idle income).
    static List<string> Veteran(PlayerRun run, string name, int power)
    {
        List<string> c = new List<string>(run.NewVeteran(name));
        run.SetUser("Coin", 5000);
        run.SetUser("Power", power);
        return c;
    }
}

[Collection("InProcess")]
public class ShopPriceTests
{
    [Fact]
    public void EachRadarBoughtRaisesThePriceOfTheNextAndARadarOrCertificateItsMaximum()
    {
        // The returned UserInfo is the object whose fields the purchases below change.
        UserInfo user = GameInfoManagerTests.NewPlayer();
        new GameObject("UI Root").transform.FindChild("TipPanel/TipLabelPivot");
        user.Diamond = 250;
        int monsterMax = user.MonsterMax, searchPointMax = user.SearchPointMax;
        PropPopup popup = new GameObject("PropPopupPanel").AddComponent<PropPopup>();
        popup.Count = 2;
        // With no radar bought yet, two cost 150 together; AllPrice carries that total into
        // BuyProp.
        Assert.Equal(150, popup.UpdatePropPrice("精灵雷达"));
        bool bought = false;
        Engine.RunOnLoop(() => bought = GameInfoManager.getInstance().BuyProp(50602, "精灵雷达", "", 50, 2, "钻石", popup.AllPrice));
        Assert.True(bought);
        Assert.Equal(2, user.BuyPropCount1);
        // Two radars raise both MonsterMax and the bought count by two.
        Assert.Equal(monsterMax + 2, user.MonsterMax);
        Engine.RunOnLoop(() => GameInfoManager.getInstance().BuyProp(50603, "冒险证书", "", 50, 1, "钻石", 50));
        Assert.Equal(searchPointMax + 1, user.SearchPointMax);
        // 250 − 150 for the radars − 50 for the certificate leaves 50.
        Assert.Equal(50, user.Diamond);
        popup.Count = 1;
        // After two radars a single one costs 200, more than the 50 held, so the purchase is
        // refused and neither the count nor the diamonds change.
        Assert.Equal(200, popup.UpdatePropPrice("精灵雷达"));
        Engine.RunOnLoop(() => bought = GameInfoManager.getInstance().BuyProp(50602, "精灵雷达", "", 50, 1, "钻石", popup.AllPrice));
        Assert.False(bought);
        Assert.Equal(2, user.BuyPropCount1);
        Assert.Equal(50, user.Diamond);
    }
}
