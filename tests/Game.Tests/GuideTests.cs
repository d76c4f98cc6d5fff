using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static PlayerRun;

/// <summary>
/// The tutorial: a new player taps the highlighted copies, each forwards the tap to the real button
/// and saves the next step; a restart resumes at the saved step; the last step ends the guide.
/// </summary>
public class GuideTests
{
    const string Copy = "tap UI Root/GuidePopup/MaskParentObj/";
    const string Hint = "show UI Root/GuidePopup/ContentLabel";

    [Fact]
    public void TheFirstStepsRunTheRealButtonsAreSavedAndResumeAfterARestart()
    {
        var run = new PlayerRun();
        // food list, the 饭团 given at the start, back; the monster fight (its waiting step goes on
        // when the fight ends), the catch with the ball given at the start, back to the main screen
        var o = run.Run(Cmds(PlayerRun.NewPlayer("guided"), "show UI Root/GuidePopup", Copy + "FoodSprite", "wait 3", Copy + "FoodSprite", "wait 1",
            Copy + "useButton", "wait 1", Copy + "BackBtSprite", "wait 3", Copy + "MonsterBtSprite", "wait 2", Hint, Copy + "guide1009", "wait 3",
            Copy + "guide1010", "wait 3", Hint));
        Assert.Contains("FoodSprite [tap]", o[10]);
        Assert.Contains("体力用完", o[10]);
        Assert.Contains("用精灵球捕捉它", o[21]);
        Assert.Contains("点这里查看你的宠物", o[26]);
        JsonNode user = run.Rows("UserInfo")[0];
        Assert.Equal(3, (int)user["GuideID"]);
        Assert.Equal(301011, (int)user["StepID"]);
        Assert.Equal(0, (int)run.Rows("PropInfo").First(p => (int)p["ID"] == 50301)["Count"]);
        Assert.True((int)user["Power"] > 20000);
        Assert.Equal(3, run.Rows("RoleInfo").Count);

        o = run.Run(Cmds(PlayerRun.Enter("guided"), "show UI Root/GuidePopup"));
        Assert.Contains("RoleListSprite [tap]", o[7]);
        Assert.Contains("点这里查看你的宠物", o[7]);
    }

    [Fact]
    public void TheLastStepEndsTheGuideAndTheOfflinePopupFollows()
    {
        var run = new PlayerRun();
        run.Run(PlayerRun.NewPlayer("ender"));
        run.SetUser("GuideID", 9);
        run.SetUser("StepID", 903068);
        var o = run.Run(Cmds(PlayerRun.Enter("ender"), "tap UI Root/MainPanel/MainPanel/UIContainer/TopContainer/FaceSprite", "wait 1", Hint,
            "tap UI Root/GuidePopup/MaskParentObj", "wait 1", "show UI Root"));
        Assert.Contains("新手引导结束了", o[9]);
        Assert.DoesNotContain("GuidePopup", o[12]);
        JsonNode user = run.Rows("UserInfo")[0];
        Assert.Equal(-1, (int)user["GuideID"]);
        Assert.Equal(-1, (int)user["StepID"]);

        o = run.Run(Cmds(PlayerRun.Enter("ender"), "show UI Root/MainPanel/OfflinePopupPanel"));
        Assert.DoesNotContain("no active object", o[7]);
    }
}
