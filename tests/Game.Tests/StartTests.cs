/*
 * Shows the UI before and after four seconds' wait: the start screen gives way to a login screen
 * with its version and tappable button.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartScreenFadesIntoTheLoginScreen()
    {
        var o = new PlayerRun().Run("show UI Root", "wait 4", "show UI Root");
        Assert.Contains("StartPanel", o[0]);
        Assert.DoesNotContain("StartPanel", o[2]);
        // LoginScene.Init has run: the button is wired.
        Assert.Contains("versionlabel \"Ver.2016051802\"", o[2]);
        Assert.Contains("LoginBtSprite [tap]", o[2]);
    }
}
