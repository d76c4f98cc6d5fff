/*
 * Checks login and registration through PlayerRun.LogIn. An unknown name registers, a known name
 * needs its password, and empty input registers nothing. The server pick and a created hero both
 * carry into a later Run on the same PlayerRun. Every Run starts again from the login commands
 * while the store is kept, which is how the second-run checks see earlier results.
 */
using Xunit;
using static PlayerRun;

public class LoginTests
{
    [Fact]
    public void ANewNameRegistersAndAKnownOneLogsInWithItsPassword()
    {
        var run = new PlayerRun();
        var o = run.Run(Cmds(PlayerRun.LogIn("alice", "pw1"), "show " + PlayerRun.ServerUI));
        Assert.Contains("LastServerIDLabel \"1\"", o[5]);
        Assert.Contains("成功", o[5]);
        // The wrong password is typed first. For the retry, LoginBt's tap is rewritten so that pw1
        // is typed into the password field on its own line and then the button is tapped.
        o = run.Run(Cmds(PlayerRun.LogIn("alice", "wrong"), "show UI Root/LoginPanel", "wait 1", Show, PlayerRun.LoginBt.Replace("tap ", "type UI Root/LoginPanel/password pw1\ntap "), "wait 1", Show));
        Assert.Contains("label \"您输入的用户名或密码有误\"", o[5]);
        // The ServerPanel must be absent after the refusal and present only after the retry.
        Assert.DoesNotContain("ServerPanel", o[7]);
        Assert.Contains("ServerPanel", o[11]);
    }

    [Fact]
    public void AnEmptyNameOrPasswordRegistersNothing()
    {
        var run = new PlayerRun();
        var o = run.Run(Cmds(PlayerRun.LogIn("bob", ""), Show));
        Assert.Contains("LoginPanel", o[5]);
        Assert.Contains("您输入的用户名或密码有误", o[5]);
        // The quoted class name must not appear anywhere in the raw store file, so no UserInfo row
        // can have been written.
        Assert.DoesNotContain("\"UserInfo\"", System.IO.File.ReadAllText(run.Store));
    }

    [Fact]
    public void APickedServerBecomesTheLastServer()
    {
        var run = new PlayerRun();
        var o = run.Run(Cmds(PlayerRun.LogIn("carol", "pw"), "tap " + PlayerRun.ServerUI + "ChangeServerBtSprite", "wait 1", "show UI Root/ServerListPanel/gridGo",
            "tap UI Root/ServerListPanel/gridGo/ServerItemContainer1", "wait 1", "show " + PlayerRun.ServerUI));
        Assert.Contains("ServerLabel \"3区 山洞\"", o[7]);
        // ServerItemContainer1 is the second list entry, and picking it sets the last server to 2.
        Assert.Contains("LastServerIDLabel \"2\"", o[10]);
        o = run.Run(Cmds(PlayerRun.LogIn("carol", "pw"), "show " + PlayerRun.ServerUI));
        // A fresh login shows server 2 by name, so the pick was stored.
        Assert.Contains("LastServerLabel \"2区 森林\"", o[5]);
    }

    [Fact]
    public void ANewHeroEntersTheGameAndComesBackAfterARestart()
    {
        var run = new PlayerRun();
        var o = run.Run(Cmds(PlayerRun.LogIn("dave", "pw"), "tap " + PlayerRun.ServerUI + "EnterGameBtSprite", "wait 1",
            "tap " + PlayerRun.CreateUI + "ConfirmBtSprite", "show UI Root/TipPanel", "type " + PlayerRun.CreateUI + "NameInput Dave",
            "tap " + PlayerRun.CreateUI + "ConfirmBtSprite", "wait 8", "show " + TopBar));
        // Confirming with an empty name is refused with this tip. The name typed afterwards, Dave,
        // comes back as "dave".
        Assert.Contains("请输入角色名称", o[8]);
        Assert.Contains("NameLabel \"dave\"", o[12]);
        Assert.Contains("CoinLabel", o[12]);
        o = run.Run(Cmds(PlayerRun.LogIn("dave", "pw"), "tap " + PlayerRun.ServerUI + "EnterGameBtSprite", "wait 8", "show " + TopBar));
        // After the restart, entering the game goes straight to the main screen with the same
        // hero.
        Assert.Contains("NameLabel \"dave\"", o[7]);
    }

    const string Show = "show UI Root";
    const string TopBar = "UI Root/MainPanel/MainPanel/UIContainer/TopContainer";
}
