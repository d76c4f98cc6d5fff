/*
 * Drives a veteran through the main screen's settings popup in the console player, on one store.
 * When a test needs a second run, that run starts fresh, so what it shows proves what the first
 * run saved. The tests check that toggles and a new hero name survive a restart, that an empty
 * rename is refused, and that switching account leads back to registration. They also check that
 * Escape logs out and saves the exit time, and that cutting the network brings up the offline
 * popup.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;
using static PlayerRun;

public class SettingsTests
{
    const string Face = "tap UI Root/MainPanel/MainPanel/UIContainer/TopContainer/FaceSprite";
    const string Popup = "UI Root/MainPanel/SettingPopupPanel/";

    [Fact]
    public void AWarningTheSoundAndTheHerosNameAreKeptAfterARestart()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("erin");
        // The first run changes the settings and quits; the second re-enters with the same
        // commands and only opens the popup to read them back.
        run.Run(Cmds(enter, Face, "tap " + Popup + "isWarnToggle2", "tap " + Popup + "guide1067", "type " + Popup + "nameInput Rex", "tap " + Popup + "RenameBtSprite"));
        var o = run.Run(Cmds(enter, Face, "show " + Popup));
        // Outputs follow the commands one to one, so enter.Length + 1 is the show after the face
        // tap.
        string shown = o[enter.Length + 1];
        Assert.Contains("isWarnToggle1 [tap] on", shown);
        Assert.Contains("isWarnToggle2 [tap] off", shown);
        Assert.Contains("soundIsOpenSprite (txt_setting_popup_sound_open)", shown);
        Assert.Contains("nameInput input=\"Rex\"", shown);
    }

    [Fact]
    public void AnEmptyNameIsRefused()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("fay");
        // A type command with no text leaves the input empty; o[enter.Length + 3] is the TipPanel
        // show that follows the rename tap.
        var o = run.Run(Cmds(enter, Face, "type " + Popup + "nameInput", "tap " + Popup + "RenameBtSprite", "show UI Root/TipPanel"));
        Assert.Contains("请输入角色名称", o[enter.Length + 3]);
        // The store text still carries the old name, so the refused rename wrote nothing.
        Assert.Contains("\"Name\": \"fay\"", File.ReadAllText(run.Store));
    }

    [Fact]
    public void SwitchingAccountGoesBackToTheStartScreenWhereAnotherUserLogsIn()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("gus");
        // NewPlayer's commands are joined into one string, which Cmds splits back into separate
        // commands at each newline.
        var o = run.Run(Cmds(enter, Face, "tap " + Popup + "ChangeAccountBtSprite", "wait 1", "show UI Root", string.Join("\n", PlayerRun.NewPlayer("hal")),
            "show UI Root/MainPanel/MainPanel/UIContainer/TopContainer"));
        Assert.Contains("StartPanel", o[enter.Length + 3]);
        Assert.DoesNotContain("MainPanel", o[enter.Length + 3]);
        // The last show's output sits one before the end, behind the entry for the quit that Run
        // appends.
        Assert.Contains("NameLabel \"hal\"", o[^2]);
    }

    [Fact]
    public void EscapeSavesTheExitTimeLogsOutAndQuits()
    {
        var run = new PlayerRun();
        string[] enter = run.NewVeteran("ivy");
        var o = run.Run(Cmds(enter, "key Escape", "wait 1", "show UI Root"));
        // Had all commands run there would be more outputs; enter.Length + 2 means the show after
        // the wait never ran.
        Assert.Equal(enter.Length + 2, o.Count);
        JsonNode store = JsonNode.Parse(File.ReadAllText(run.Store));
        JsonNode user = store["classes"]["UserInfo"][0];
        Assert.Null(store["currentUser"]);
        // Both times are compared as ISO text, which orders them as dates when they share one
        // format.
        Assert.True(string.CompareOrdinal((string)user["ExitTime"]["iso"], (string)user["LoginTime"]["iso"]) >= 0);
    }

    [Fact]
    public void LosingTheNetworkShowsTheOfflinePopup()
    {
        // Index 1 is the show before the network is cut; 4 and 5 are the shows after net off.
        var o = new PlayerRun().Run("wait 3", "show UI Root/OfflinePopupPanel", "net off", "wait 2", "show UI Root/OfflinePopupPanel", "show UI Root/TipPanel");
        Assert.Contains("no active object", o[1]);
        Assert.StartsWith("OfflinePopupPanel", o[4]);
        Assert.Contains("网络连接失败", o[5]);
    }
}
