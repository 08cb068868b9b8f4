/*
 * Drives the running game's screens through simulated clicks, key presses, slider moves and waits,
 * then checks the current screen, the rendered screen text, manager state and saved PlayerPrefs.
 * MenuTest holds the shared steps. TimeOut makes the run clock lapse, EndRun skips the continue
 * screen to reach the game-over screen, ClosePopups dismisses mission popups, and SaveMissions
 * writes mission slots before a restart so the managers load them. Each MenuJobTests case walks
 * one screen flow end to end, and several restart the game to check that values come back from the
 * save.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Helpers of the menu tests: the end of a run, mission slots on the save, closing popups.</summary>
public abstract class MenuTest : GameTest
{
    /// <summary>Runs the clock out: the continue screen comes up.</summary>
    protected static void TimeOut()
    {
        // Adding 0.1 minus the remaining seconds leaves 0.1 on the clock whatever it showed, e.g.
        // 14.3 gets -14.2; the 0.2 wait then runs past zero.
        Player.Instance.timer.addTime(0.1f - Player.Instance.timer.secondes);
        Wait(0.2f);
        Assert.Equal(AllScreens.Continue, HudManager.Instance.current);
    }

    /// <summary>
    /// Ends a run without continuing: after the timeout, skipping the continue screen leads
    /// straight to the game-over screen, AllScreens.GoodJob.
    /// </summary>
    protected static void EndRun()
    {
        TimeOut();
        Click("ContinueHud.SkipClicked");
        Assert.Equal(AllScreens.GoodJob, HudManager.Instance.current);
    }

    /// <summary>
    /// Each Hide click closes one shown popup, so the loop repeats until no MissionPopup canvas is
    /// enabled; the Missions test shows that mission gold is only paid once the popups are closed.
    /// </summary>
    protected static void ClosePopups()
    {
        while (UnityEngine.Object.FindObjectsOfType<MissionPopup>().Any(p => p.myCanvas.enabled)) Click("MissionPopup.Hide");
        Wait(0.1f);
    }

    /// <summary>Puts the three mission slots on the save (gold 25, XP 250 each) and starts the game again.</summary>
    protected static void SaveMissions(params (MissionType type, int goal, int act)[] slots)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // Slot i is stored under keys numbered from 1, so index 0 writes Mission1Type,
            // Mission1Obj, Mission1Act and so on; act is the progress toward goal, as 4 of 10
            // gives a 0.4 fill in MenuRuleTests.
            string k = "Mission" + (i + 1);
            PlayerPrefs.SetInt(k + "Type", (int)slots[i].type);
            PlayerPrefs.SetInt(k + "Obj", slots[i].goal);
            PlayerPrefs.SetInt(k + "Act", slots[i].act);
            PlayerPrefs.SetInt(k + "Gold", 25);
            PlayerPrefs.SetInt(k + "Xp", 250);
        }
        // The writes come before Restart so the freshly started managers read these slots instead
        // of the ones already loaded.
        Restart();
    }

    /// <summary>
    /// The first gold label counts up during the gold animation, so it can lag behind the saved
    /// amount.
    /// </summary>
    protected static string GoldLabel { get { return GoldManager.Instance.goldLabels[0].text; } }
}

public class MenuJobTests : MenuTest
{
    [Fact]
    public void Pause()
    {
        StartRun();
        Wait(1.5f);
        // Escape opens the pause screen and freezes the clock: the time label read on entry is
        // unchanged a second later.
        Program.Run(new[] { "key", "Escape" });
        Assert.Equal(AllScreens.Pause, HudManager.Instance.current);
        string time = GameHud.Instance.timeLabel.text;
        Wait(1);
        Assert.Contains("[PauseHud]", ScreenText());
        Assert.Equal(time, GameHud.Instance.timeLabel.text);

        // Choosing the pro HUD on the pause screen makes the resumed run show GameProHud, whose
        // clock moves again after resume.
        Click("PauseHud.HudProYesClicked");
        Click("PauseHud.ResumeClicked");
        Wait(1.5f);
        Assert.Contains("[GameProHud]", ScreenText());
        Assert.DoesNotContain("[PauseHud]", ScreenText());
        Assert.NotEqual(time, GameProHud.Instance.timeLabel.text);

        Shoot("normal");
        Click("GameProHud.PauseClicked");
        // Retry starts a fresh run: the score is back to 0 and, half a second in, the clock reads
        // 19 s.
        Click("PauseHud.RetryClicked");
        Wait(0.5f);
        Assert.Equal(AllScreens.Ingame, HudManager.Instance.current);
        Assert.Contains("scoreLabel: 0", ScreenText());
        Assert.Contains("timeLabel: 19 s", ScreenText());

        Wait(1);
        Click("GameProHud.PauseClicked");
        // Home leaves the run, and the pro game HUD is no longer on screen.
        Click("PauseHud.HomeClicked");
        Wait(1.5f);
        Assert.Equal(AllScreens.Home, HudManager.Instance.current);
        Assert.Contains("[HomeHud]", ScreenText());
        Assert.DoesNotContain("[GameProHud]", ScreenText());
    }

    [Fact]
    public void Continue()
    {
        // With 400 gold the continue button stays disabled; the video adds 100, and at 500 it
        // becomes interactable.
        GoldManager.Instance.GiveGold(400);
        StartRun();
        TimeOut();
        // The continue screen counts down from 10, one step per second.
        Assert.Contains("timerlbl: 10", ScreenText());
        Wait(1);
        Assert.Contains("timerlbl: 9", ScreenText());
        Assert.False(ContinueHud.Instance.ContinueButton.interactable);

        Click("ContinueHud.VideoButtonClicked");
        Assert.Equal(500, GoldManager.Instance.GetGoldNumber());
        Assert.True(ContinueHud.Instance.ContinueButton.interactable);
        // Continuing gives back about 10 seconds and spends the gold: the saved amount drops to 0,
        // and 1.5 s later the label shows 7 or 8 s.
        Click("ContinueHud.ContinueClicked");
        Assert.InRange(Player.Instance.timer.secondes, 9, 10);
        Wait(1.5f);
        Assert.Equal(AllScreens.Ingame, HudManager.Instance.current);
        Assert.Equal(0, PlayerPrefs.GetInt("GoldAmount"));
        Assert.Matches("timeLabel: 0[78] s", ScreenText());

        // A second time out ends the game: one continue a run.
        Player.Instance.timer.addTime(0.1f - Player.Instance.timer.secondes);
        Wait(0.2f);
        Assert.Equal(AllScreens.GoodJob, HudManager.Instance.current);
    }

    [Fact]
    public void GameOver()
    {
        // All three goals are far out of reach, so no mission popup covers the game-over screen;
        // logging in first lets the score reach the app scores.
        SaveMissions((MissionType.FlyXmetter, 100000, 0), (MissionType.ShootXtarget, 1000, 0), (MissionType.GetXscore, 100000, 0));
        FacebookPlugin.Instance.Login(null, null);
        StartRun();
        Shoot("normal");
        Wait(1);
        TimeOut();
        // The wait covers the 10-second continue countdown, after which the game reaches the
        // game-over screen by itself.
        Wait(10.5f);
        Assert.Equal(AllScreens.GoodJob, HudManager.Instance.current);
        int score = Player.Instance.lastScore.val, distance = Player.Instance.bestDistance.val;
        Assert.True(score >= 100 + distance && distance > 0);
        string screen = ScreenText();
        Assert.Contains("[GameOverHud]", screen);
        Assert.Contains("distanceLabel: Distance: " + distance + " m", screen);
        Assert.Contains("scoreLabel: Score: " + score, screen);
        Assert.Contains("bestScoreLabel: Best score: " + score, screen);
        // The gold gained is the score divided by 100 in integer division, e.g. 1234 gives 12; it
        // is also the whole balance, since nothing was owned before.
        Assert.Contains("goldGainLabel: + " + score / 100, screen);
        Assert.Equal(score, Player.Instance.bestScore.val);
        Assert.Equal(1, Player.Instance.gameCount.val);
        Assert.Equal(1, Player.Instance.targetKilled.val);
        Assert.Equal(score / 100, GoldManager.Instance.GetGoldNumber());
        string[] names = null;
        int[] scores = null;
        // The callback gets parallel arrays of names and scores; the player's own entry is the one
        // named "You".
        FacebookPlugin.Instance.getAllAppScore((i, n, s) => { names = n; scores = s; }, null);
        Assert.Equal(score, scores[Array.IndexOf(names, "You")]);

        // The game-over video adds 50 gold on top of the run's gain.
        Click("GameOverHud.VideoButtonClicked");
        Assert.Equal(score / 100 + 50, GoldManager.Instance.GetGoldNumber());
        Click("GameOverHud.ReplayClicked");
        Wait(1.5f);
        Assert.Equal(AllScreens.Ingame, HudManager.Instance.current);
        Assert.Contains("scoreLabel: 0", ScreenText());
    }

    [Fact]
    public void Missions()
    {
        // Mission 1 needs only one target in a game, so this run completes it; mission 3 starts
        // with 10 progress, and the run's score is added to it.
        SaveMissions((MissionType.ShootXtargetInSingleGame, 1, 0), (MissionType.FlyXmetter, 100000, 0), (MissionType.GetXscore, 100000, 10));
        Click("HomeHud.PlayClicked");
        Wait(1);
        string screen = ScreenText();
        Assert.Contains("Mission1Desc: Shoot 1 targets in one game", screen);
        Assert.Contains("Mission2Desc: Fly 100000 m in total", screen);
        Assert.Contains("Mission3Gold: 25", screen);

        StartRun();
        Shoot("normal");
        EndRun();
        screen = ScreenText();
        Assert.Contains("[MissionPopup]", screen);
        Assert.Contains("message: Shoot 1 targets in one game", screen);
        Assert.Contains("goldGain: + 25", screen);
        int score = Player.Instance.lastScore.val;
        // Mission gold is held back while the popup is shown: the balance is 0 until ClosePopups,
        // then it is the score gold plus 25.
        Assert.Equal(0, GoldManager.Instance.GetGoldNumber());
        ClosePopups();
        Assert.Equal(score / 100 + 25, GoldManager.Instance.GetGoldNumber());

        Click("GameOverHud.GoHome");
        Wait(1);
        Click("HomeHud.PlayClicked");
        Wait(1);
        // A completed slot shows a countdown to its next mission in place of a description.
        Assert.Matches("Mission1Desc: Next mission in 1[12]:", ScreenText());
        // Fly progress is the best distance over the 100000 goal, compared to 5 decimals.
        Assert.Equal((float)Player.Instance.bestDistance.val / 100000, MissionManager.Instance.Mission2progress.fillAmount, 5);
        Assert.Equal(10 + score, PlayerPrefs.GetInt("Mission3Act"));

        // After a restart, the countdown and mission 3's progress of 10 plus the score come back
        // from the save.
        Restart();
        Click("HomeHud.PlayClicked");
        Wait(1);
        Assert.Matches("Mission1Desc: Next mission in 1[12]:", ScreenText());
        Assert.Contains("Mission2Desc: Fly 100000 m in total", ScreenText());
        Assert.Equal((float)(10 + score) / 100000, MissionManager.Instance.Mission3progress.fillAmount, 5);
    }

    [Fact]
    public void Rank()
    {
        RankManager rank = RankManager.Instance;
        // With the formula checked in MenuRuleTests, rank 2 needs 2368 XP and rank 3 needs 3882,
        // so 32 XP past rank 2 fills 32/1514 of the circle.
        rank.GiveXp(rank.XpNeededForRank(2) + 32);
        Assert.Equal(2, PlayerPrefs.GetInt("rankAct"));
        Wait(1.5f);
        // The shown rank animates: it still reads 1 after 1.5 s and reaches 2 after 3 s, while the
        // save already holds 2.
        Assert.Contains("rank: 1", ScreenText());
        Wait(1.5f);
        Assert.Contains("rank: 2", ScreenText());
        float fill = 32f / (rank.XpNeededForRank(3) - rank.XpNeededForRank(2));
        Assert.Equal(fill, rank.xpCircle[0].fillAmount, 4);

        Restart();
        Assert.Contains("rank: 2", ScreenText());
        Assert.Equal(fill, RankManager.Instance.xpCircle[0].fillAmount, 4);
    }

    [Fact]
    public void Gold()
    {
        // The saved amount is 100 at once; the label counts up, reading between 40 and 60 a second
        // in and 100 by 2.2 s.
        GoldManager.Instance.GiveGoldWithAnim(100);
        Assert.Equal(100, PlayerPrefs.GetInt("GoldAmount"));
        Wait(1);
        Assert.InRange(int.Parse(GoldLabel), 40, 60);
        Wait(1.2f);
        Assert.Contains("gold: 100", ScreenText());

        // RemoveGold updates the label without animation, and the result survives a restart.
        GoldManager.Instance.RemoveGold(30);
        Assert.Contains("gold: 70", ScreenText());
        Restart();
        Assert.Contains("gold: 70", ScreenText());
    }

    [Fact]
    public void Shop()
    {
        // 600 gold and rank 10 are what the first temps level needs in MenuRuleTests, so buying it
        // leaves 0 gold.
        GoldManager.Instance.GiveGold(600);
        RankManager.Instance.GiveXp(RankManager.Instance.XpNeededForRank(10));
        Click("HomeHud.PlayClicked");
        Wait(1);
        Click("MenuBarHud.ShopClicked");
        Wait(1.2f);
        Assert.Equal(AllScreens.Shop, HudManager.Instance.current);
        ShopHud shop = ShopHud.Instance;
        Assert.Contains("tempsLbl: 0/5", ScreenText());
        // Pages run vitesse, surchauffe, temps: two Right clicks reach temps and one Left returns
        // to surchauffe. A pastille click jumps to a page by index, 2 being temps, and colors that
        // pastille as selected.
        Click("ShopHud.Right");
        Click("ShopHud.Right");
        Assert.True(shop.temps.activeSelf && !shop.Vitesse.activeSelf);
        Click("ShopHud.Left");
        Assert.True(shop.Surchauffe.activeSelf && !shop.temps.activeSelf);
        Click("ShopHud.PastilleClicked", "2");
        Assert.True(shop.temps.activeSelf && !shop.Surchauffe.activeSelf);
        Assert.Equal(shop.SelectedColor, shop.pastille3.color);

        Click("ShopHud.Buy");
        string screen = ScreenText();
        // After the purchase, the next temps level is offered at 700 gold and rank 20.
        Assert.Contains("tempsLbl: 1/5", screen);
        Assert.Contains("tempsGoldLbl: 700", screen);
        Assert.Contains("tempsRankLbl: 20", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("GoldAmount"));
        Assert.Equal(1, PlayerPrefs.GetInt("tempsLevel"));

        // The bought level shows in the new run, whose clock reads 21 s.
        StartRun();
        Assert.Contains("timeLabel: 21 s", ScreenText());
    }

    [Fact]
    public void Facebook()
    {
        // Each line is id;name;score, and once logged in, the friend board lists these entries.
        File.WriteAllLines("facebook-friends.txt", new[] { "1;Ann;500", "2;Bob;900", "3;Cid;100", "4;Dee;700", "5;Eve;300", "6;Fay;200" });
        try
        {
            FacebookHud fb = FacebookHud.Instance;
            Click("HomeHud.PlayClicked");
            Wait(1);
            Click("MenuBarHud.FacebookClicked");
            Wait(1);
            Assert.True(fb.ActiveIfLoggedOut[0].activeSelf);
            Click("FacebookHud.LoginClicked");
            Wait(0.1f);
            Assert.False(fb.ActiveIfLoggedOut[0].activeSelf);
            // The board shows four friends sorted by score, highest first: Bob 900, Dee 700, Ann
            // 500, Eve 300.
            Assert.Equal(new[] { "Bob", "Dee", "Ann", "Eve" }, new[] { fb.ff1, fb.ff2, fb.ff3, fb.ff4 }.Select(f => f.FriendNameLbl.text));
            Assert.Equal("Best score: 900", fb.ff1.FriendScoreLbl.text);
            Assert.True(fb.Bot.activeSelf);
            // Each Bot click moves the window down one entry. After two it shows the last four,
            // ending with Cid at 100, and Bot hides; two Top clicks go back to Bob and hide Top.
            Click("FacebookHud.BotClicked");
            Click("FacebookHud.BotClicked");
            Assert.Equal(new[] { "Ann", "Eve", "Fay", "Cid" }, new[] { fb.ff1, fb.ff2, fb.ff3, fb.ff4 }.Select(f => f.FriendNameLbl.text));
            Assert.False(fb.Bot.activeSelf);
            Assert.True(fb.Top.activeSelf);
            Click("FacebookHud.TopClicked");
            Click("FacebookHud.TopClicked");
            Assert.Equal("Bob", fb.ff1.FriendNameLbl.text);
            Assert.False(fb.Top.activeSelf);

            Click("MenuBarHud.backClicked");
            Wait(1);
            Click("HomeHud.SettingsClicked");
            Wait(1);
            Assert.True(SettingsHud.Instance.facebookLogout.activeSelf);
            // Logging out in settings disconnects, and the board returns to its logged-out state
            // with the friend rows hidden.
            Click("SettingsHud.FacebookLogoutClicked");
            Assert.False(FacebookPlugin.Instance.isConnected);
            Click("SettingsHud.BackClicked");
            Wait(1);
            Click("HomeHud.PlayClicked");
            Wait(1);
            Click("MenuBarHud.FacebookClicked");
            Wait(1);
            Assert.True(fb.ActiveIfLoggedOut[0].activeSelf);
            Assert.False(fb.ff1.gameObject.activeSelf);
        }
        finally
        {
            // The file is removed in finally, so the friend list does not carry into other tests
            // even when an assertion fails.
            File.Delete("facebook-friends.txt");
        }
    }

    [Fact]
    public void Settings()
    {
        Click("HomeHud.SettingsClicked");
        Wait(1);
        Assert.Equal(AllScreens.Settings, HudManager.Instance.current);
        // The slider value is saved and copied to the pause screen's slider and to the menu music
        // volume.
        Program.Run(new[] { "slider", "SettingsHud.SoundSlider", "0.4" });
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MaxSoundLevel"));
        Assert.Equal(0.4f, PauseHud.Instance.SoundSlider.value);
        Assert.Equal(0.4f, Musics.music_menu.ac.volume, 4);

        // Opacity is saved, mirrored on the pause slider and applied as the alpha of both game
        // HUDs.
        Program.Run(new[] { "slider", "SettingsHud.OpacitySlider", "0.5" });
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("gameHudOpacity"));
        Assert.Equal(0.5f, PauseHud.Instance.OpacitySlider.value);
        Assert.Equal(0.5f, GameHud.Instance.ChangeMyOpacity[0].color.a);
        Assert.Equal(0.5f, GameProHud.Instance.ChangeMyOpacityLabels[0].color.a);

        // The pro HUD choice is saved and reflected in the pause screen's selected and unselected
        // colors.
        Click("SettingsHud.HudProYesClicked");
        Assert.True(HudManager.Instance.useProHud.val);
        Assert.Equal(SettingsHud.Instance.Selected, PauseHud.Instance.proHudYesImg.color);
        Assert.Equal(SettingsHud.Instance.Unselected, PauseHud.Instance.proHudNoImg.color);

        // Opening the privacy policy is observed as an OpenURL line on the console, so output is
        // captured around the click, and the previous writer is put back in finally.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Click("SettingsHud.PrivacyPolicyClicked"); Wait(0.6f); }
        finally { Console.SetOut(console); }
        Assert.Contains("OpenURL http://www.gamestudio.example/privacypolicy/", output.ToString());

        Click("SettingsHud.BackClicked");
        Wait(1);
        Assert.Equal(AllScreens.Home, HudManager.Instance.current);
        // Both slider values come back from the save after a restart.
        Restart();
        Assert.Equal(0.4f, SettingsHud.Instance.SoundSlider.value);
        Assert.Equal(0.5f, PauseHud.Instance.OpacitySlider.value);
    }
}
