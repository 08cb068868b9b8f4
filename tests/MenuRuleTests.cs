/*
 * Checks the rules behind the menus by calling the managers directly: the rank formula and its
 * cap, mission rolling, progress and cooldowns, the shop's price and rank gates, pending gold, and
 * when the rate popup shows. Most cases set state through PlayerPrefs or manager fields, restart
 * where the rule concerns what is loaded from the save, and read back saved keys, fill amounts and
 * label text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuRuleTests : MenuTest
{
    [Fact]
    public void RankFollowsTheThresholdsUpToRank50()
    {
        RankManager rank = RankManager.Instance;
        // XP for rank r is 6r³ + 80r² + 1000r, e.g. 1086 for rank 1, 7750 for rank 5 and 10176 for
        // rank 6; rank 51 is checked too, since it bounds the cap.
        for (int r = 0; r <= 51; r++)
            Assert.Equal(6 * r * r * r + 80 * r * r + 1000 * r, rank.XpNeededForRank(r));

        // One XP short of the threshold stays at rank 0; the last point crosses it.
        rank.GiveXp(rank.XpNeededForRank(1) - 1);
        Assert.Equal(0, rank.rankAct.val);
        rank.GiveXp(1);
        Assert.Equal(1, rank.rankAct.val);
        rank.GiveXp(rank.XpNeededForRank(5) - rank.XpNeededForRank(1) + 10);
        Assert.Equal(5, rank.rankAct.val);
        // Progress to the next rank is the XP past the current threshold over the gap: 10/2426 at
        // rank 5.
        Assert.Equal(10f / (rank.XpNeededForRank(6) - rank.XpNeededForRank(5)), rank.PourcentToNextLevel(), 5);

        // Rank stops at 50, and XP is held at one below the rank 51 threshold, 1054985, however
        // much more is given.
        rank.GiveXp(5000000);
        Assert.Equal(50, rank.rankAct.val);
        Assert.Equal(rank.XpNeededForRank(51) - 1, rank.xpAmount.val);
        rank.GiveXp(5000000);
        Assert.Equal(50, rank.rankAct.val);
        Assert.Equal(rank.XpNeededForRank(51) - 1, rank.xpAmount.val);
    }

    [Fact]
    public void MissionRollsNeverRepeatAHeldType()
    {
        // Relies on the default save holding three distinct types; 300 rolls then never return any
        // of them.
        int[] held = Enumerable.Range(1, 3).Select(i => PlayerPrefs.GetInt("Mission" + i + "Type")).ToArray();
        Assert.Equal(3, held.Distinct().Count());
        for (int i = 0; i < 300; i++)
            Assert.DoesNotContain((int)MissionManager.Instance.GetRandomMission().type, held);
    }

    [Fact]
    public void MissionProgressAddsUpAcrossGamesAndCompletesOnce()
    {
        // Mission 1 counts shots across games: 4 of 10 fills 0.4 and 3 more make 0.7, which the
        // two saves carry through the restart.
        SaveMissions((MissionType.ShootXtarget, 10, 4), (MissionType.ShootXtargetInSingleGame, 5, 0), (MissionType.FlyXmetter, 1000, 0));
        MissionManager missions = MissionManager.Instance;
        Assert.Equal(0.4f, missions.Mission1progress.fillAmount, 5);
        missions.TargetShotCheck(3);
        missions.UpdateMissionVisual();
        Assert.Equal(0.7f, missions.Mission1progress.fillAmount, 5);
        missions.SavePlayerPref1();
        missions.SavePlayerPref2();

        Restart();
        missions = MissionManager.Instance;
        Assert.Equal(0.7f, missions.Mission1progress.fillAmount, 5);
        // Three more shots reach 10: the slot completes, shows a popup, adds 25 to the pending
        // gold, clears its type to -1 and stores its next-mission time.
        missions.TargetShotCheck(3);
        Assert.True(HudManager.Instance.HasActivePopups());
        Assert.Equal(25, GoldManager.Instance.GetGoldGain());
        Assert.Equal(-1, PlayerPrefs.GetInt("Mission1Type"));
        double cooldownEnd = ValuesManager.Instance.getTimeStamp() + ValuesManager.Instance.MissionCooldown;
        // The stored time may be up to 130 away from the expected one on either side.
        Assert.InRange(PlayerPrefs.GetFloat("Mission1Next"), cooldownEnd - 130, cooldownEnd + 130);
        Assert.Equal((int)MissionType.ShootXtargetInSingleGame, PlayerPrefs.GetInt("Mission2Type"));

        // 5 completes the single-game mission, and 50 completes nothing more because both shooting
        // slots are now empty. That leaves two popups and 50 pending gold, while the fly mission
        // is untouched.
        missions.TargetShotCheck(5);
        missions.TargetShotCheck(50);
        Assert.Equal(2, Object.FindObjectsOfType<MissionPopup>().Count(p => p.myCanvas.enabled));
        Assert.Equal(50, GoldManager.Instance.GetGoldGain());
        missions.UpdateMissionVisual();
        Assert.StartsWith("Next mission in ", missions.Mission2Desc.text);
        Assert.False(missions.Mission2Gold.gameObject.activeSelf);
        Assert.Equal("Fly 1000 m in total", missions.Mission3Desc.text);

        // Each press closes the popup that is still shown.
        Click("MissionPopup.Hide");
        Wait(1);
        Click("MissionPopup.Hide");
        Wait(1);
        Assert.DoesNotContain("[MissionPopup]", ScreenText());
    }

    [Fact]
    public void MissionCooldownCountsDownAndRollsANewMissionOnceOver()
    {
        // Slot 1's cooldown ended 1000 ago, so startup rolls a new type for it that differs from
        // slot 3. Slot 2 has 7200 left and shows an hh:mm:ss countdown starting with 01 or 02.
        double now = ValuesManager.Instance.getTimeStamp();
        PlayerPrefs.SetInt("Mission1Type", -1);
        PlayerPrefs.SetFloat("Mission1Next", (float)(now - 1000));
        PlayerPrefs.SetInt("Mission2Type", -1);
        PlayerPrefs.SetFloat("Mission2Next", (float)(now + 7200));
        Restart();
        Wait(0.2f);
        MissionManager missions = MissionManager.Instance;
        int type = PlayerPrefs.GetInt("Mission1Type");
        Assert.NotEqual(-1, type);
        Assert.NotEqual(PlayerPrefs.GetInt("Mission3Type"), type);
        Assert.DoesNotContain("Next mission", missions.Mission1Desc.text);
        Assert.True(missions.Mission1Gold.gameObject.activeSelf);
        Assert.Matches(@"^Next mission in 0[12]:\d\d:\d\d$", missions.Mission2Desc.text);
        Assert.False(missions.Mission2Gold.gameObject.activeSelf);

        // The rolled type is saved, so a second restart keeps it, and slot 2 stays empty.
        Restart();
        Assert.Equal(type, PlayerPrefs.GetInt("Mission1Type"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Mission2Type"));
        Assert.StartsWith("Next mission in 0", MissionManager.Instance.Mission2Desc.text);
    }

    [Fact]
    public void ShopSellsOnlyForThePriceAndTheRank()
    {
        ShopHud shop = ShopHud.Instance;
        ValuesManager values = ValuesManager.Instance;
        PlayerPreference[] levels = { values.vitesseLevel, values.surchauffeLevel, values.tempsLevel, values.ComboLevel, values.BonusLevel };
        int[] prices = { 50, 200, 600, 100, 50 };
        TweenScale[] priceTweens = { shop.tsVitessePrice, shop.tsSurchauffePrice, shop.tsTempsPrice, shop.tsComboPrice, shop.tsStatPrice };
        TweenScale[] rankTweens = { shop.tsVitesseRank, shop.tsSurchauffeRank, shop.tsTempsRank, shop.tsComboRank, shop.tsStatRank };
        GoldManager gold = GoldManager.Instance;
        // XP for rank 9 is below the gate: each buy fails, plays only the rank tween and leaves
        // 600 gold.
        RankManager.Instance.GiveXp(RankManager.Instance.XpNeededForRank(9));
        gold.GiveGold(600);
        for (int i = 0; i < 5; i++)
        {
            Click("ShopHud.PastilleClicked", "" + i);
            Click("ShopHud.Buy");
            Assert.Equal(0, levels[i].val);
            Assert.Equal(600, gold.GetGoldNumber());
            Assert.True(rankTweens[i].isPlaying);
            Assert.False(priceTweens[i].isPlaying);
        }

        RankManager.Instance.GiveXp(RankManager.Instance.XpNeededForRank(10));
        for (int i = 0; i < 5; i++)
        {
            // At rank 10, one gold short fails with the price tween; after adding 1, the buy takes
            // the exact price and leaves 0.
            gold.GoldAmount.val = prices[i] - 1;
            Click("ShopHud.PastilleClicked", "" + i);
            Click("ShopHud.Buy");
            Assert.Equal(0, levels[i].val);
            Assert.True(priceTweens[i].isPlaying);
            gold.GiveGold(1);
            Click("ShopHud.Buy");
            Assert.Equal(1, levels[i].val);
            Assert.Equal(0, gold.GetGoldNumber());
        }
        // After bonus level 1, the next bonus level costs 100 gold and needs rank 20.
        Assert.Equal("20", shop.bonusRankLbl.text);
        Assert.Equal("100", shop.bonusGoldLbl.text);

        // Level 5 is the top: with ample XP and gold the buy does nothing, and the label reads
        // 5/5.
        values.BonusLevel.val = 5;
        RankManager.Instance.GiveXp(5000000);
        gold.GiveGold(1000);
        Click("ShopHud.PastilleClicked", "4");
        Click("ShopHud.Buy");
        Assert.Equal(5, values.BonusLevel.val);
        Assert.Equal(1000, gold.GetGoldNumber());
        Assert.Equal("5/5", shop.bonusLbl.text);
    }

    [Fact]
    public void GoldGivesPendingGoldOnceAndSpendingStopsAtZero()
    {
        GoldManager gold = GoldManager.Instance;
        // A second animated gift during the first counts on from where the label is: it reads 100
        // to 140 at 2.5 s and 150 at 3.1 s.
        gold.GiveGoldWithAnim(100);
        Wait(1);
        gold.GiveGoldWithAnim(50);
        Wait(1.5f);
        Assert.InRange(int.Parse(GoldLabel), 100, 140);
        Wait(0.6f);
        Assert.Equal("150", GoldLabel);

        // Pending gold adds up to 50; the first GiveGoldToGive pays it out and empties it, so the
        // second adds nothing.
        gold.AddGoldToGive(30);
        gold.AddGoldToGive(20);
        gold.GiveGoldToGive();
        gold.GiveGoldToGive();
        Assert.Equal(200, gold.GetGoldNumber());
        Assert.Equal(0, gold.GetGoldGain());

        // Spending more than is held floors the balance at 0.
        Assert.False(gold.CanAfford(201));
        gold.RemoveGold(500);
        Assert.Equal(0, PlayerPrefs.GetInt("GoldAmount"));
        Assert.Equal("0", GoldLabel);
    }

    [Fact]
    public void RatePopupAsksOnEveryFifthGameAfterTheFifth()
    {
        // From 4, the run makes game 5 with no rating popup; from 9, it makes game 10 and the
        // popup asks.
        Player.Instance.gameCount.val = 4;
        StartRun();
        EndRun();
        Assert.Equal(5, Player.Instance.gameCount.val);
        Assert.False(AskPopup.Instance.myCanvas.enabled);

        Player.Instance.gameCount.val = 9;
        Click("GameOverHud.ReplayClicked");
        Wait(0.5f);
        EndRun();
        Assert.True(AskPopup.Instance.myCanvas.enabled);
        Assert.Contains("askText: Do you enjoy Rail Shooter?", ScreenText());
    }
}
