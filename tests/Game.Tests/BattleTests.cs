/*
 * Plays single-player battles from a fresh PlayerRun. A player is created with NewPlayer, may have
 * stored fields changed with SetUser or SetRoles, and is entered again with Enter. Each script is
 * built with Cmds from those entry commands plus tap, wait and show steps. The outputs are read at
 * fixed indices that also count the setup commands, so each asserted index falls on a show
 * command. The tests check the win, fail and catch popups, the battle container's labels and the
 * RoleInfo rows.
 */
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

public class BattleTests
{
    const string Bt = "UI Root/MainPanel/FgPanel2/UIContainer/BattleContainer/";
    const string Win = "UI Root/BattlePanel/BattleSuccess2PopupPanel/";
    const string Buy = "UI Root/BattlePanel/PropPopup2Panel/";
    const string Catch = "UI Root/BattlePanel/CatchSuccessPopupPanel";

    [Fact]
    public void AMonsterWinLetsThePlayerBuyABallAndCatchTheMonster()
    {
        var run = new PlayerRun();
        run.Run(PlayerRun.NewPlayer("ann"));
        run.SetUser("Diamond", 10);
        // In order, o[9], o[13], o[16], o[19] and o[22] land on the five show commands: the win
        // popup before and after the purchase, the catch popup, the monster count and the role
        // list.
        var o = run.Run(Cmds(PlayerRun.Enter("ann"), "tap " + Bt + "MonsterBtSprite", "wait 2", "show " + Win,
            "tap " + Win + "Prop5BtSprite", "tap " + Buy + "BuyBtSprite", "wait 1", "show " + Win,
            "tap " + Win + "Prop5BtSprite", "wait 2", "show " + Catch, "tap " + Catch + "/guide1010", "wait 2", "show " + Bt + "MonsterCountLabel",
            "tap UI Root/MainPanel/MainPanel/UIContainer/BottomContainer/Table/RoleListBgSprite/RoleListSprite", "wait 3", "show UI Root/RoleListPanel"));
        Assert.Contains("prop5Label \"0/1\"", o[9]);
        Assert.Contains("bt5Label \"购买\"", o[9]);
        Assert.Contains("bt5Label \"使用\"", o[13]);
        Assert.Contains("petNameLabel \"火花鼠\"", o[16]);
        // The growth printed on the catch popup must start with a digit from 5 to 9, for example
        // 7.25. It is then looked for unchanged as GroLabel in the role list.
        string gro = Regex.Match(o[16], "groLabel \"([5-9][.0-9]*)\"").Groups[1].Value;
        Assert.NotEqual("", gro);
        Assert.Contains("MonsterCountLabel \"0/3\"", o[19]);
        Assert.Contains("GroLabel \"" + gro, o[22]);
        // Diamond was set to 10, and buying the ball took it to 0.
        Assert.Contains("DiamondLabel \"0\"", o[22]);
    }

    [Fact]
    public void ABallIsRefusedWithoutTheMoneyForItOrOnceItIsSpent()
    {
        var run = new PlayerRun();
        // Here o[14] and o[18] are the two TipPanel shows, and o[20] is the catch popup.
        var o = run.Run(Cmds(PlayerRun.NewPlayer("bea"), "tap " + Bt + "MonsterBtSprite", "wait 2",
            "tap " + Win + "Prop5BtSprite", "tap " + Buy + "BuyBtSprite", "show UI Root/TipPanel", "tap " + Buy + "CloseBtSprite",
            "tap " + Win + "guide1009", "tap " + Win + "guide1009", "show UI Root/TipPanel", "wait 2", "show " + Catch));
        // With no diamonds the purchase is refused. The second tap on guide1009 is refused for
        // want of a ball, while the first tap leads to the catch popup.
        Assert.Contains("钻石不足", o[14]);
        Assert.Contains("精灵球不足", o[18]);
        Assert.Contains("petNameLabel", o[20]);
        Assert.Equal(3, run.Rows("RoleInfo").Count);
    }

    [Fact]
    public void ABossWinClearsTheMapAndOpensTheNext()
    {
        var run = new PlayerRun();
        // Here o[13] is the battle panel, o[16] is the boss timer label and o[17] is the first map
        // item after the win.
        var o = run.Run(Cmds(PlayerRun.NewPlayer("cat"), "wait 66", "tap " + Bt + "BossBtSprite", "wait 3", "show UI Root/BattlePanel",
            "tap UI Root/BattlePanel/BattleSuccess3PopupPanel/guide1016", "wait 3", "show " + Bt + "BossTimerLabel", "show UI Root/MainPanel/mapGirdGo/MapItemContainer1"));
        Assert.Contains("EnemyNameLabel \"烈焰鼠\"", o[13]);
        Assert.Contains("BattleSuccess3PopupPanel", o[13]);
        Assert.Contains("已通关", o[16]);
        // The next map now shows NewSprite and no MaskSprite.
        Assert.Contains("NewSprite", o[17]);
        Assert.DoesNotContain("MaskSprite", o[17]);
    }

    [Fact]
    public void ATeamWithNobodyInBattleLosesToTheBoss()
    {
        var run = new PlayerRun();
        run.Run(PlayerRun.NewPlayer("dan"));
        // IsBattle is cleared in the role rows, so no pet of dan's team enters the boss fight.
        run.SetRoles("IsBattle", false);
        var o = run.Run(Cmds(PlayerRun.Enter("dan"), "wait 66", "tap " + Bt + "BossBtSprite", "wait 3", "show UI Root/BattlePanel",
            "tap UI Root/BattlePanel/BattleFailPopupPanel/CloseBtSprite", "wait 3", "show " + Bt));
        Assert.Contains("MyHPLabel \"0\"", o[10]);
        Assert.Contains("BattleFailPopupPanel", o[10]);
        // After the loss the boss timer reads 60/60 again and the boss button can be tapped.
        Assert.Contains("BossTimerLabel \"60/60\"", o[13]);
        Assert.Contains("BossBtSprite [tap]", o[13]);
    }
}
