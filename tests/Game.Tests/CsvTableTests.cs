/*
 * Checks the CSV data tables that CsvManager loads. The constructor adds a CsvManager component to
 * a new GameObject, and each test then reads the tables through the managers' getInstance
 * accessors. The tests pin down the joins and ranges the game code relies on: guide steps by ID,
 * the pet level-up formula, hero and exp rows for every level, shop rows by ID and name, PetConfig
 * and skill rows for every pet the maps or the recruit pool hand out, and rewards of tasks,
 * activities and achievements that resolve. The InProcess collection keeps these tests from
 * running in parallel with other tests in that collection.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The data tables as CsvManager.Awake constructs them, and the rows and lookups the jobs rest on.
/// </summary>
[Collection("InProcess")]
public class CsvTableTests
{
    public CsvTableTests()
    {
        // xUnit builds a new test class instance for each test, so this runs before every test.
        new UnityEngine.GameObject("CsvManager").AddComponent<CsvManager>();
    }

    [Fact]
    public void GuideStepsAreFoundByTheirIDs()
    {
        int index;
        // A hit gives the row and its position, here 0. A miss gives null and sets index to -1.
        Assert.Equal(101001, GuideInfoManager.getInstance().GetInfoByStepID(1, 101001, out index).StepID);
        Assert.Equal(0, index);
        Assert.Null(GuideInfoManager.getInstance().GetInfoByStepID(1, 999999, out index));
        Assert.Equal(-1, index);
    }

    [Fact]
    public void PetStatsFollowTheLevelUpFormula()
    {
        PetInfoManager pets = PetInfoManager.getInstance();
        // Numbers run 1, 2, 3, … with no gap, so GetInfo(i) and GetInfoByNumber(i + 1) give the
        // same row.
        for (int i = 0; i < pets.GetInfoCount(); i++) Assert.Equal(i + 1, pets.GetInfo(i).Number);
        Assert.Equal(3, pets.GetLevelMax(pets.GetInfoByNumber(1).Species));
        // Numbers 1, 2, 3 are one species' stages 1-3: Level 2 and 3 add 100 levels of Number-1's growth.
        PetInfo p1 = pets.GetInfoByNumber(1), p2 = pets.GetInfoByNumber(2), p3 = pets.GetInfoByNumber(3);
        PetInfo lv10 = pets.GetInfoByNumberLv(1, 10, 6f);
        // The third argument is a precision in decimal places. At Lv 10 and Gro 6, HP = 10·6^1.2 +
        // base, roughly 85.9 + p1.HP.
        Assert.Equal(10 * Math.Pow(6, 1.2) + p1.HP, lv10.HP, 2);
        Assert.Equal(10 * p1.AttackGro, lv10.Atc, 3);
        PetInfo stage2 = pets.GetInfoByNumberLv(2, 1, 5f);
        // Stage 2 at Lv 1 and Gro 5 gives 4·5^1.6 + 100·5^1.2 + p2.HP, roughly 52.5 + 690 + p2.HP.
        // Speed adds 100 levels of p1's SpeedGro to one level of p2's.
        Assert.Equal(4 * Math.Pow(5, 1.6) + 100 * Math.Pow(5, 1.2) + p2.HP, stage2.HP, 1);
        Assert.Equal(p2.SpeedGro + 100 * p1.SpeedGro, stage2.Spe, 3);
        PetInfo stage3 = pets.GetInfoByNumberLv(3, 2, 5f);
        Assert.Equal(18 * Math.Pow(5, 1.9) + 400 * Math.Pow(5, 1.6) + p3.HP, stage3.HP, 1);
        Assert.Equal(2 * p3.DefenseGro + 100 * p2.DefenseGro, stage3.Def, 3);
        // The requested Gro is passed through unchanged.
        Assert.Equal(5f, stage3.Gro);
    }

    [Fact]
    public void EveryLevelAndLvHasHeroStatsAndANeedOfExp()
    {
        // This covers 3 × 100 = 300 pairs of Level and Lv.
        for (int level = 1; level <= 3; level++)
        {
            for (int lv = 1; lv <= 100; lv++)
            {
                Assert.True(ExpInfoManager.getInstance().GetNeedExp(level, lv) > 0);
                Assert.Equal(lv, HeroInfoManager.getInstance().GetInfo(level, lv).Lv);
            }
        }
    }

    [Fact]
    public void ShopRowsTheScreensNameAreThere()
    {
        ShopPropInfoManager shop = ShopPropInfoManager.getInstance();
        ShopPropInfo row0 = shop.GetInfo(0);
        // Row 0 holds 9999999999 in all four price columns.
        Assert.Equal(new long[] { 9999999999, 9999999999, 9999999999, 9999999999 },
            new long[] { row0.CoinPrice, row0.DiamondPrice, row0.FamePrice, row0.CashPrice });
        foreach (string tiered in new[] { "精灵雷达", "冒险证书" })
        {
            string prices = "";
            for (int i = 0; i < shop.GetInfoCount(); i++)
                if (shop.GetInfo(i).Name == tiered) prices += shop.GetInfo(i).DiamondPrice + " ";
            // Each of these items appears six times, in table order, at diamond prices from 50 up
            // to 500.
            Assert.Equal("50 100 200 300 400 500 ", prices);
        }
        Assert.Equal("精灵球 高级球 大师球", shop.GetInfoByID(50201).Name + " " + shop.GetInfoByID(50202).Name + " " + shop.GetInfoByID(50203).Name);
        foreach (string name in new[] { "进化水晶", "风之石", "水之石", "火之石", "土之石" }) Assert.NotNull(shop.GetInfoByName(name));
        foreach (string food in new[] { "饭团", "爱心便当", "烤肉", "海陆大餐", "超级汉堡", "野果", "棒棒糖", "果汁软糖", "小蛋糕", "能量巧克力" })
            Assert.InRange(shop.GetInfoByName(food).ID, 50301, 50499);
        foreach (int id in new[] { 50301, 50302, 50305, 50401, 50403, 50405, 50500, 50501, 50502, 50503, 50504, 50601 })
            Assert.NotNull(shop.GetInfoByID(id));
    }

    [Fact]
    public void EveryPetTheMapsAndRecruitGiveHasItsRows()
    {
        MapInfoManager maps = MapInfoManager.getInstance();
        // Both an index below 0 and the index equal to the count give null.
        Assert.Null(maps.GetInfo(-1));
        Assert.Null(maps.GetInfo(maps.GetInfoCount()));
        Assert.Equal(0, maps.GetInfo(0).HP);
        // Each pet number and the growth step it is given at: a caught monster (Level 1) and what it
        // evolves into, at every Gro the catch or an evolution gives.
        Dictionary<int, int> step = new Dictionary<int, int>();
        for (int m = 0; m < maps.GetInfoCount(); m++)
        {
            MapInfo map = maps.GetInfo(m);
            foreach (int monster in new[] { map.Monster1, map.Monster2, map.Monster3, map.Monster4, map.Monster5 })
            {
                PetInfo pet = PetInfoManager.getInstance().GetInfoByNumber(monster);
                Assert.Equal(1, pet.Level);
                // For example, a monster numbered 1 with a LevelMax of 3 marks Numbers 1, 2 and 3
                // with step 1, so each is checked at every Gro from 50 to 99.
                for (int number = monster; number < monster + PetInfoManager.getInstance().GetLevelMax(pet.Species); number++) step[number] = 1;
            }
        }
        // GetPetNumber redraws until the pool gives the rolled Level 1-3; the reveal and GetReward read
        // PetConfig at the growths recruiting gives (50, 60, ... 90), and its skill.
        int[] pool = GameInfoManager.getInstance().GetNumber();
        for (int level = 1; level <= 3; level++)
            Assert.Contains(pool, n => PetInfoManager.getInstance().GetInfoByNumber(n).Level == level);
        // Pool numbers not already reached through a map get step 10, so they are checked at Gro
        // 50, 60, 70, 80 and 90.
        foreach (int number in pool) if (!step.ContainsKey(number)) step[number] = 10;
        foreach (KeyValuePair<int, int> pet in step)
            for (int gro = 50; gro <= 99; gro += pet.Value)
                Assert.NotNull(SkillInfoManager.getInstance().GetInfoBySkillID(PetConfigManager.getInstance().GetInfoByID(pet.Key, gro).SkillID));
    }

    [Fact]
    public void TaskRowsHoldTheIDsAndRewardsThePopupsRead()
    {
        List<TaskInfo> rows = new List<TaskInfo>();
        string checkIn = "";
        for (int i = 0; i < TaskInfoManager.getInstance().GetInfoCount(); i++)
        {
            rows.Add(TaskInfoManager.getInstance().GetInfo(i));
            // The check-in rows must come in this order with consecutive IDs.
            if (rows[i].TaskType == "签到任务") checkIn += rows[i].TaskID + " ";
        }
        Assert.Equal("95101 95102 95103 95104 95105 95106 95107 ", checkIn);
        // Activity and achievement rows go into the same List<TaskInfo>, so their reward columns
        // are checked together with the tasks'.
        for (int i = 0; i < ActivityInfoManager.getInstance().GetInfoCount(); i++) rows.Add(ActivityInfoManager.getInstance().GetInfo(i));
        for (int i = 0; i < AchievementInfoManager.getInstance().GetInfoCount(); i++) rows.Add(AchievementInfoManager.getInstance().GetInfo(i));
        // The popups show a 道具 reward through its shop row, with no null check.
        string[] types = { "金币", "钻石", "声望", "探索点", "标记上限", "道具", "宠物", "元素石包", "空" };
        foreach (TaskInfo row in rows)
            foreach (string[] reward in new[] { new[] { row.RewardType1, "" + row.RewardID1 }, new[] { row.RewardType2, "" + row.RewardID2 },
                new[] { row.VIPRewardType1, "" + row.VIPRewardID1 }, new[] { row.VIPRewardType2, "" + row.VIPRewardID2 } })
            {
                Assert.Contains(reward[0], types);
                // The ID is turned into a string above and parsed back here for the shop lookup.
                if (reward[0] == "道具") Assert.NotNull(ShopPropInfoManager.getInstance().GetInfoByID(int.Parse(reward[1])));
            }
        // The timed gift moves on to the next ID: 90501, 90502, ... each with its wait.
        int timed = 0;
        // The loop stops at the first missing ID, and timed counts the rows found before that gap.
        for (int id = 90501; ActivityInfoManager.getInstance().GetInfoByID(id) != null; id++, timed++)
        {
            Assert.Equal("计时礼包", ActivityInfoManager.getInstance().GetInfoByID(id).TaskType);
            Assert.True(ActivityInfoManager.getInstance().GetInfoByID(id).TargetValue1 > 0);
        }
        Assert.True(timed > 1);
        foreach (int id in new[] { 60001, 60020, 60101, 60118, 60201, 60213, 60301, 60401, 60407, 60501, 60504, 61401, 61408 })
            Assert.Contains(rows, row => row is AchievementInfo && row.TaskID == id);
    }
}
