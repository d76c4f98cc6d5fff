/*
 * Exercises the pet roster, the pet panel and the forest's battle count through a veteran player.
 * Each test seeds pet rows with AddPet and material rows with Materials, taps through the roster
 * and its popups, and then checks both the outputs and the stored role and prop rows. OpenRoster
 * is the two-command prefix that opens the roster from the main screen and waits. Role looks a pet
 * up by name and gives null once the pet is freed. Roster, Rows and Pet are path prefixes joined
 * with child names.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

public class PetTests
{
    const string Roster = "UI Root/RoleListPanel/";
    /// <summary>
    /// Rows here is a path prefix, not PlayerRun's Rows method.
    /// </summary>
    const string Rows = Roster + "gridGo/";
    const string Pet = "UI Root/PetPanel/";
    const string Tips = "show UI Root/TipPanel";

    [Fact]
    public void APetGoesToBattleUpToTheMaxAndIsSetFreeForFame()
    {
        var run = new PlayerRun();
        var enter = run.NewVeteran("pam");
        // The arguments are Number, Sort, Level and name, so 水滴龟 sorts second and 炎王鼠 third,
        // behind the starter.
        AddPet(run, 4, 2, 1, "水滴龟");
        AddPet(run, 3, 3, 3, "炎王鼠");
        // A max of 3 lets 水滴龟 join the hero and the starter, giving 3 / 3, and then refuses 炎王鼠.
        run.SetUser("BattleRoleCountMax", 3);
        // The roster lists the pets by Sort: the starter, 水滴龟, 炎王鼠.
        var o = run.Run(Cmds(enter, OpenRoster, "tap " + Rows + "PetItemContainer1/IsBattleBtSprite", "wait 0.5", "show " + Roster + "MainPanel/UIContainer/TopContainer",
            "tap " + Rows + "PetItemContainer2/IsBattleBtSprite", Tips, "tap " + Rows + "PetItemContainer2/DelBtSprite", "show " + Roster + "FreePetPopupPanel",
            "tap " + Roster + "FreePetPopupPanel/ConfirmBtSprite", "wait 0.5", Tips, "show " + Rows));
        Assert.Contains("3 / 3", o[11]);
        Assert.Contains("出战宠物已达上限", o[13]);
        // The free popup's red 5 is the fame offered. Confirming it leaves Fame at 5.
        Assert.Contains("[ff0000]5[-]", o[15]);
        Assert.Contains("放生成功，获得 5 声望", o[18]);
        Assert.DoesNotContain("炎王鼠", o[19]);
        Assert.DoesNotContain("PetItemContainer2", o[19]);
        Assert.Equal(5, (int)run.Rows("UserInfo")[0]["Fame"]);
        Assert.Equal(3, (int)run.Rows("UserInfo")[0]["BattleRoleCount"]);
        Assert.True((bool)Role(run, "水滴龟")["IsBattle"]);
        // Freeing a pet deletes its row, so Role finds nothing.
        Assert.Null(Role(run, "炎王鼠"));
    }

    [Fact]
    public void TwoPetsSwapPlacesAndTheHeroOpensFromTheRoster()
    {
        var run = new PlayerRun();
        var enter = run.NewVeteran("sam");
        AddPet(run, 4, 2, 1, "水滴龟");
        // Tapping ReplaceSprite on two rows swaps them: 水滴龟 goes from Sort 2 to 1, and the starter
        // 火花鼠 goes from 1 to 2.
        var o = run.Run(Cmds(enter, OpenRoster, "tap " + Rows + "PetItemContainer0/ReplaceSprite", "tap " + Rows + "PetItemContainer1/ReplaceSprite", "wait 0.5",
            "show " + Rows + "PetItemContainer0", "tap " + Rows + "HeroItemContainer3/FaceSprite", "wait 1", "show UI Root/HeroPanel/MainPanel/UIContainer/NameLabel",
            "tap UI Root/HeroPanel/MainPanel/UIContainer/TopContainer/BackBtSprite", "wait 2", "tap " + Roster + "MainPanel/UIContainer/TopContainer/BackBtSprite", "wait 2", "show UI Root"));
        Assert.Equal(1, (int)Role(run, "水滴龟")["Sort"]);
        Assert.Equal(2, (int)Role(run, "火花鼠")["Sort"]);
        Assert.Contains("SortLabel \"1\"", o[12]);
        Assert.Contains("NameLabel \"sam\"", o[15]);
        Assert.Contains("RoleListSprite", o[20]);
        // After backing out, the main screen's roster button is shown and the roster panel is
        // gone.
        Assert.DoesNotContain("RoleListPanel", o[20]);
    }

    [Fact]
    public void APetDraggedOntoAnotherRowTakesItsPlaceAndKeepsItOnReopeningAndRestart()
    {
        var run = new PlayerRun();
        var enter = run.NewVeteran("dee");
        AddPet(run, 4, 2, 1, "水滴龟");
        AddPet(run, 3, 3, 1, "炎王鼠");
        // All three pets have Level 1, and Sorts 2 to 4 place them after the starter, which holds
        // 1.
        AddPet(run, 2, 4, 1, "烈焰鼠");
        // The roster: the starter 火花鼠, 水滴龟, 炎王鼠, 烈焰鼠. The first row released on nothing
        // stays; released on the third it goes before 炎王鼠.
        var o = run.Run(Cmds(enter, OpenRoster, "drag " + Rows + "PetItemContainer0", "show " + Rows, "drag " + Rows + "PetItemContainer0 " + Rows + "PetItemContainer2",
            "wait 0.5", "show " + Rows, "tap " + Roster + "MainPanel/UIContainer/TopContainer/BackBtSprite", "wait 2", OpenRoster, "show " + Rows));
        // Collects every SortLabel and NameLabel value in output order. The result opens with the
        // player's name, followed by sort number and name for each row.
        Func<string, string> order = s => string.Join(" ", Regex.Matches(s, "(SortLabel|NameLabel) \"(.*?)\"").Select(m => m.Groups[2].Value));
        Assert.Equal("dee 1 火花鼠 2 水滴龟 3 炎王鼠 4 烈焰鼠", order(o[10]));
        // Dropping row 0 onto row 2 puts 火花鼠 just before 炎王鼠: 水滴龟 moves up to 1, 火花鼠 goes to 2,
        // and the others keep 3 and 4.
        Assert.Equal("dee 1 水滴龟 2 火花鼠 3 炎王鼠 4 烈焰鼠", order(o[13]));
        Assert.Equal(order(o[13]), order(o[18]));
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { "水滴龟", "火花鼠", "炎王鼠", "烈焰鼠" }.Select(n => (int)Role(run, n)["Sort"]));
        // The same order after reopening the roster, after a fresh entry and in the Sort columns
        // shows the drag was saved.
        Assert.Equal(order(o[13]), order(run.Run(Cmds(enter, OpenRoster, "show " + Rows))[^2]));
    }

    [Fact]
    public void TrainingSpendsTheMaterialsAndIsRefusedWithoutThem()
    {
        var run = new PlayerRun();
        var enter = run.NewVeteran("tom");
        // One crystal and one of each stone, together with the 5000 coins, are what the first
        // training spends.
        Materials(run, 1, 1);
        run.SetUser("Coin", 5000);
        string popup = Pet + "TrainPopupPanel/";
        var o = run.Run(Cmds(enter, OpenRoster, "tap " + Rows + "PetItemContainer0/FaceSprite", "wait 1", "tap " + Pet + "MainPanel/UIContainer/InfoContainer/TrainBgSprite/TrainBtSprite",
            "tap " + popup + "trainButton", "wait 0.5", "show " + Pet, Tips, "tap " + popup + "plusButton", "tap " + popup + "trainButton", Tips,
            "tap " + popup + "reduceButton", "tap " + popup + "trainButton", Tips));
        Assert.Contains("windStoneLabel \"0/1\"", o[14]);
        Assert.Contains("successRateLabel \"96%\"", o[14]);
        Assert.Contains("训练成功", o[15]);
        Assert.Contains("钻石不足", o[18]);
        Assert.Contains("材料不足", o[21]);
        // Only the first try trained the starter.
        Assert.Equal(1, (int)Role(run, "火花鼠")["Train"]);
        // Every row from ID 50500 up, which are the five rows Materials wrote, must be at 0.
        Assert.All(run.Rows("PropInfo").Where(p => (int)p["ID"] >= 50500), p => Assert.Equal(0, (int)p["Count"]));
    }

    [Fact]
    public void EvolvingSpendsTheStonesAndALastLevelPetCannotEvolve()
    {
        var run = new PlayerRun();
        var enter = run.NewVeteran("eve");
        AddPet(run, 3, 2, 3, "炎王鼠");
        // Ten crystals and one of each stone cover the starter's evolution. 炎王鼠 at Level 3 is the
        // pet that cannot evolve.
        Materials(run, 10, 1);
        // The roster: the starter 火花鼠 (Number 1) first, 炎王鼠 second.
        var o = run.Run(Cmds(enter, OpenRoster, "tap " + Rows + "PetItemContainer0/FaceSprite", "wait 1", "tap " + Pet + "MainPanel/UIContainer/InfoContainer/EvolveBtSprite",
            "tap " + Pet + "EvolvePopupPanel/evolveButton", "wait 3", "show " + Pet + "PetEvolveResultPopupPanel", "tap " + Pet + "PetEvolveResultPopupPanel/CloseBtSprite",
            "tap " + Pet + "EvolvePopupPanel/CloseBtSprite", "wait 0.5", "show " + Pet + "MainPanel/UIContainer", "tap " + Pet + "MainPanel/UIContainer/TopContainer/BackBtSprite", "wait 2",
            "tap " + Rows + "PetItemContainer1/FaceSprite", "wait 1", "tap " + Pet + "MainPanel/UIContainer/InfoContainer/EvolveBtSprite", "tap " + Pet + "EvolvePopupPanel/evolveButton", Tips));
        Assert.Contains("nameLabel \"烈焰鼠\"", o[14]);
        Assert.Contains("Level2Sprite (icon_star)", o[18]);
        Assert.Contains("已进化到最高阶段", o[25]);
        JsonNode pet = Role(run, "烈焰鼠");
        Assert.Equal(2, (int)pet["Number"]);
        Assert.Equal(2, (int)pet["Level"]);
        Assert.Equal(1, (int)pet["Lv"]);
        // The starter's row is now 烈焰鼠 with Number 1 raised to 2, Level 2 and Lv back at 1. 炎王鼠
        // keeps Number 3.
        Assert.Equal(3, (int)Role(run, "炎王鼠")["Number"]);
        Assert.All(run.Rows("PropInfo").Where(p => (int)p["ID"] >= 50500), p => Assert.Equal(0, (int)p["Count"]));
    }

    [Fact]
    public void TheStoredBattleCountIsTheRostersFromCreationAndAfterAFree()
    {
        var run = new PlayerRun();
        var enter = run.NewVeteran("fay");
        AddPet(run, 4, 2, 1, "水滴龟");
        string forest = "tap UI Root/MainPanel/MainPanel/UIContainer/BottomContainer/Table/ForestBgSprite/ForestSprite";
        string count = "show UI Root/ForestPanel/MainPanel/UIContainer/TopContainer/BattleRoleCountLabel";
        // the hero and the starter are in battle; 水滴龟 goes to battle and is set free
        var o = run.Run(Cmds(enter, forest, "wait 2", count, "tap UI Root/ForestPanel/MainPanel/UIContainer/TopContainer/BackBtSprite", "wait 2", OpenRoster,
            "tap " + Rows + "PetItemContainer1/IsBattleBtSprite", "wait 0.5", "tap " + Rows + "PetItemContainer1/DelBtSprite", "tap " + Roster + "FreePetPopupPanel/ConfirmBtSprite", "wait 1",
            "tap " + Roster + "MainPanel/UIContainer/TopContainer/BackBtSprite", "wait 2", forest, "wait 2", count));
        // Both reads give 2 / 5, the hero and the starter, once before 水滴龟 joins and once after it
        // is freed.
        Assert.Contains("\"2 / 5\"", o[9]);
        Assert.Contains("\"2 / 5\"", o[^2]);
        Assert.Null(Role(run, "水滴龟"));
    }

    [Fact]
    public void AtTheTopTrainingLevelThePopupsTrainButtonIsOff()
    {
        var run = new PlayerRun();
        var enter = run.NewVeteran("top");
        Materials(run, 20, 10);
        // Train 19 is one short of the 20 expected after a single training with fullButton. At 20
        // the popup's train button must be off.
        run.SetRoles("Train", 19);
        run.SetUser("Coin", 20000);
        run.SetUser("Diamond", 1500);
        string popup = Pet + "TrainPopupPanel/";
        var o = run.Run(Cmds(enter, OpenRoster, "tap " + Rows + "PetItemContainer0/FaceSprite", "wait 1", "tap " + Pet + "MainPanel/UIContainer/InfoContainer/TrainBgSprite/TrainBtSprite",
            "tap " + popup + "fullButton", "tap " + popup + "trainButton", "wait 1", "show " + popup + "trainButton"));
        Assert.Equal(20, (int)Role(run, "火花鼠")["Train"]);
        Assert.Contains("trainButton [off]", o[^2]);
    }

    /// <summary>
    /// Taps the roster button in the main screen's bottom bar and waits for the roster to open.
    /// </summary>
    static readonly string[] OpenRoster = { "tap UI Root/MainPanel/MainPanel/UIContainer/BottomContainer/Table/RoleListBgSprite/RoleListSprite", "wait 2" };

    /// <summary>A resting pet row, as AVOSCloudReq.AddRoleInfo writes one.</summary>
    static void AddPet(PlayerRun run, int number, int sort, int level, string name)
    {
        // ClassID 2 marks a pet row. Stats start at 1 or 0 with Gro 5, and IsBattle is false, so a
        // seeded pet starts out resting.
        run.AddRow("RoleInfo", "ClassID", 2, "Number", number, "Sort", sort, "Sex", "男", "Name", name, "Level", level, "Lv", 1, "Exp", 0, "HP", 100,
            "ATC", 1, "DEF", 1, "EVD", 1, "SPE", 1, "Gro", 5, "Train", 0, "SkillID", 1, "IsBattle", false, "SuccessRate", 100);
    }

    /// <summary>进化水晶 and the four stones, as AVOSCloudReq.AddPropInfo writes them.</summary>
    static void Materials(PlayerRun run, int crystals, int stones)
    {
        string[] names = { "进化水晶", "风之石", "水之石", "火之石", "土之石" };
        // IDs run from 50500 to 50504 in the order of names.
        for (int i = 0; i < names.Length; i++)
        {
            // Index 0, the crystal, gets crystals and the four stones get stones. AllCount repeats
            // Count, and every price column is 0.
            int count = i == 0 ? crystals : stones;
            run.AddRow("PropInfo", "ID", 50500 + i, "ClassID", 1, "Name", names[i], "Price", 0, "Count", count, "AllCoinPrice", 0, "AllDiamondPrice", 0,
                "AllFamePrice", 0, "AllCashPrice", 0, "AllPrice", 0, "AllCount", count);
        }
    }

    static JsonNode Role(PlayerRun run, string name)
    {
        // FirstOrDefault gives null for a freed or unknown name, which the free tests assert. If
        // two pets share a name, the first match is returned.
        return run.Rows("RoleInfo").FirstOrDefault(r => (string)r["Name"] == name);
    }
}
