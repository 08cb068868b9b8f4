/*
 * Walks through a launch, the headquarters screen, a run, the tutorial, shooting and combos, each
 * bonus and malus target, the overheat bar, and the music and fog stages, each in its own test
 * class. RunTest adds shortcuts over GameTest. Hit retypes the nearest target in view and taps it
 * through Program.Shoot, returning the seconds left before the tap so callers can check the time
 * change. Miss sends the host's miss command, and Ahead lists the live targets of the next sector.
 * Each test sets saved or tuning values, restarts or starts a run, then checks the screen text,
 * HUD fields, music volumes and timer.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Helpers for the tests that play a run.</summary>
public abstract class RunTest : GameTest
{
    protected static Player P { get { return Player.Instance; } }
    /// <summary>
    /// The curve of the current Player, read anew on each use.
    /// </summary>
    protected static Curve C { get { return Player.Instance.curve; } }

    /// <summary>Turns the nearest target in view into the type and taps it; returns the seconds left just before the tap.</summary>
    protected static float Hit(TargetType type)
    {
        Wait(0.1f); // the previous tap's miss check has run
        // Waits up to 200 frames for any target; if none comes, First throws and the test fails.
        for (int i = 0; i < 200 && Program.TargetsInView().Length == 0; i++) Engine.Frame();
        Target t = Program.TargetsInView().First();
        t.type = type;
        // Refreshing the material makes the target's look fit its new type before the tap.
        t.UpdateMaterial();
        float before = P.timer.secondes;
        // Program.Shoot must report a tap of the given type name; false fails the test.
        Assert.True(Program.Shoot(type.ToString()));
        return before;
    }

    /// <summary>
    /// A tap that hits nothing, sent as the host's miss command.
    /// </summary>
    protected static void Miss() { Program.Run(new[] { "miss" }); }

    /// <summary>The live targets of the sector ahead of the camera.</summary>
    protected static Target[] Ahead() { return C.sectors[C.currentSector + 1].targets.Where(t => !t.Deleted).ToArray(); }
}

public class LaunchTests : RunTest
{
    /// <summary>
    /// Joins all nine mission labels with "|" so that two launches can be compared as one string.
    /// </summary>
    static string MissionTexts()
    {
        MissionManager m = MissionManager.Instance;
        return string.Join("|", new[] { m.Mission1Desc, m.Mission1Gold, m.Mission1Xp, m.Mission2Desc, m.Mission2Gold, m.Mission2Xp, m.Mission3Desc, m.Mission3Gold, m.Mission3Xp }.Select(t => t.text));
    }

    [Fact]
    public void Launch()
    {
        Assert.Equal(AllScreens.Home, HudManager.Instance.current);
        string screen = ScreenText();
        Assert.Contains("[HomeHud]", screen);
        Assert.DoesNotContain("[AskPopup]", screen);
        // On Home the menu music plays at full volume and the in-game drum is silent.
        Assert.Equal(1f, Musics.music_menu.ac.volume);
        Assert.Equal(0f, Musics.music_highdrum1.ac.volume);
        string missions = MissionTexts();
        // Regex alternation: any one of these words in any label passes.
        Assert.Matches("Shoot|Fly|Score|Last|Finish", missions);

        // A returning player's save: after Restart, Home must show this gold, rank and best score,
        // and with nbLaunch 9 the rating popup must appear.
        PlayerPrefs.SetInt("GoldAmount", 120);
        PlayerPrefs.SetInt("rankAct", 3);
        PlayerPrefs.SetInt("bestScore", 4500);
        PlayerPrefs.SetInt("nbLaunch", 9);
        Restart();
        screen = ScreenText();
        Assert.Contains("[HomeHud]", screen);
        Assert.Contains("gold: 120", screen);
        Assert.Contains("rank: 3", screen);
        Assert.Equal("4500", P.BestScoreLabels[0].text);
        // The missions must be the same after the restart, so they come from the save rather than
        // a new draw.
        Assert.Equal(missions, MissionTexts());
        Assert.Contains("[AskPopup]", screen);
        Assert.Contains("askText: Do you enjoy Rail Shooter?", screen);
    }
}

public class HqScreenTests : RunTest
{
    [Fact]
    public void HqScreen()
    {
        PlayerPrefs.SetInt("bestScore", 4500);
        // Mission 1 asks for 100 targets with 40 done, so its bar fills 40/100 = 0.4.
        PlayerPrefs.SetInt("Mission1Type", (int)MissionType.ShootXtarget);
        PlayerPrefs.SetInt("Mission1Obj", 100);
        PlayerPrefs.SetInt("Mission1Act", 40);
        PlayerPrefs.SetInt("Mission1Gold", 25);
        PlayerPrefs.SetInt("Mission1Xp", 250);
        // Slot 2 is empty with its next mission an hour ahead, so it shows a countdown of 00 or 01
        // hours and no gold label.
        PlayerPrefs.SetInt("Mission2Type", -1);
        PlayerPrefs.SetFloat("Mission2Next", (float)(ValuesManager.Instance.getTimeStamp() + 3600));
        Restart();
        Click("HomeHud.PlayClicked");
        Wait(1.5f);
        Assert.Equal(AllScreens.Qg, HudManager.Instance.current);
        string screen = ScreenText();
        Assert.DoesNotContain("[HomeHud]", screen);
        Assert.Contains("[QGHud]", screen);
        Assert.Contains("bestScore: Best score\n", screen.Replace("\r", ""));
        Assert.Contains("Mission1Desc: Shoot 100 targets in total", screen);
        Assert.Contains("Mission1Gold: 25", screen);
        Assert.Contains("Mission1Xp: 250", screen);
        Assert.Equal(0.4f, MissionManager.Instance.Mission1progress.fillAmount, 3);
        Assert.Matches("Mission2Desc: Next mission in 0[01]:\\d\\d:\\d\\d", screen);
        Assert.DoesNotContain("Mission2Gold", screen);
        Assert.Matches("Mission3Desc: \\w+", screen);
        Assert.Contains("[MenuBarHud]", screen);
        // Stats come from the save: best score 4500 and no games played yet.
        Assert.Contains("statLine: Best score: 4500   /   Best distance : 0   /   ", screen);
        Assert.Contains("Games played : 0", screen);
        Text stat = MenuBarHud.Instance.statLine;
        float x = stat.rectTransform.localPosition.x;
        Wait(1);
        // The stats line's x must decrease over one second.
        Assert.True(stat.rectTransform.localPosition.x < x, "the stats line scrolls left");
    }
}

public class RunTests : RunTest
{
    [Fact]
    public void ARun()
    {
        StartRun();
        Assert.Equal(AllScreens.Ingame, HudManager.Instance.current);
        string screen = ScreenText();
        Assert.Contains("[GameHud]", screen);
        Assert.DoesNotContain("[QGHud]", screen);
        Assert.DoesNotContain("[MenuBarHud]", screen);
        Vector3 camera = Camera.main.transform.position;
        float left = P.timer.secondes;
        Wait(2);
        Assert.True(Vector3.Distance(camera, Camera.main.transform.position) > 1, "the camera flies");
        // The timer drops by exactly the 2 s waited, to two decimals.
        Assert.Equal(left - 2, P.timer.secondes, 2);
        screen = ScreenText();
        // The time label must show the timer's string form.
        Assert.Contains("timeLabel: " + P.timer, screen);
        // The distance is parsed from the screen text and must be above 0.
        Assert.True(int.Parse(Regex.Match(screen, "distanceLabel: (\\d+)").Groups[1].Value) > 0);
        Assert.DoesNotContain("targets in view: none", screen);
        Shoot("normal");
        Assert.Contains("scoreLabel: 100", ScreenText());
    }
}

public class TutorialTests : RunTest
{
    [Fact]
    public void Tutorial()
    {
        // The run is entered by hand rather than through StartRun, so the tutorial popup stays up.
        Click("HomeHud.PlayClicked");
        Wait(1);
        Click("MenuBarHud.PlayClicked");
        Wait(1);
        string screen = ScreenText();
        Assert.Contains("[TutoPopup]", screen);
        Assert.Contains("timeLabel: 20 s", screen);
        Wait(1);
        Shoot();
        Wait(0.1f);
        screen = ScreenText();
        // During the tutorial the clock stays at 20 s, and a shot scores 0 and adds no heat.
        Assert.Contains("timeLabel: 20 s", screen);
        Assert.Contains("scoreLabel: 0", screen);
        Assert.Equal(0, SurchauffeBar.Instance.CurrentState);

        Click("TutoPopup.HideTuto");
        Wait(2);
        screen = ScreenText();
        Assert.DoesNotContain("[TutoPopup]", screen);
        // Two seconds after the tutorial is hidden, about 18 s remain, so the 20 s started
        // counting down from then.
        Assert.InRange(P.timer.secondes, 17.9f, 18.1f);
        Assert.Contains("timeLabel: " + P.timer, screen);
        Assert.Equal(1, PlayerPrefs.GetInt("HasSeenTutorial", 0));

        Click("GameHud.PauseClicked", "false");
        Click("PauseHud.RetryClicked");
        Wait(1);
        Assert.DoesNotContain("[TutoPopup]", ScreenText());
        Assert.False(P.inTuto);
        // After Retry the tutorial does not return, and 1 s in about 19 s remain, so the new run
        // also starts at 20 s.
        Assert.InRange(P.timer.secondes, 18.9f, 19.1f);
    }
}

public class ShootingTests : RunTest
{
    [Fact]
    public void Shooting()
    {
        StartRun();
        // The hit sound is released first, so isLoaded below shows that the hit loaded it.
        Sounds.sfx_ingame_destroytarget.Release();
        float before = Hit(TargetType.normal);
        // The hit adds 1 s, less 0.02 s that passes between the reading and this check.
        Assert.Equal(before + 1 - 0.02f, P.timer.secondes, 3);
        Assert.True(P.getBonusSpeed() > 0, "a hit speeds the camera up");
        Assert.True(Sounds.sfx_ingame_destroytarget.isLoaded, "the hit sound plays");
        Assert.Contains("scoreLabel: 100", ScreenText());
        Hit(TargetType.normal);
        Assert.Contains("scoreLabel: 200", ScreenText());
        Hit(TargetType.normal);
        string screen = ScreenText();
        // Three hits in a combo give 100 + 100 + 110 = 310.
        Assert.Contains("scoreLabel: 310", screen);
        Assert.Contains("comboLabel: x 3", screen);

        Wait(0.1f);
        Miss();
        Wait(0.1f);
        // A miss breaks the combo, so its label goes, and the next hit scores a plain 100, making
        // 410.
        Assert.DoesNotContain("comboLabel", ScreenText());
        Hit(TargetType.normal);
        Assert.Contains("scoreLabel: 410", ScreenText());
    }
}

public class BonusTargetsTests : RunTest
{
    [Fact]
    public void BonusTargets()
    {
        StartRun();
        Hit(TargetType.ScoreTarget);
        string screen = ScreenText();
        // A score target on its own gives 300.
        Assert.Contains("scoreLabel: 300", screen);
        Assert.Contains("feedbackText: Bonus points!", screen);

        Hit(TargetType.StopTimeTarget);
        Assert.Contains("feedbackText: Clock stopped!", ScreenText());
        float left = P.timer.secondes;
        Wait(1);
        // With stop time on, the clock does not move over one second.
        Assert.Equal(left, P.timer.secondes);

        float before = Hit(TargetType.TimeTarget);
        // A time target adds exactly 3 s.
        Assert.Equal(before + 3, P.timer.secondes);
        screen = ScreenText();
        Assert.Contains("feedbackText: Extra time!", screen);
        Assert.Contains("timeLabel: " + P.timer, screen);

        Hit(TargetType.ScaleTarget);
        Assert.Contains("feedbackText: Bigger targets!", ScreenText());
        Assert.NotEmpty(Ahead());
        // The scale bonus sets each live target ahead to 1.15.
        Assert.All(Ahead(), t => Assert.Equal(1.15f, t.transform.localScale.x, 3));

        Curve.Sector sector = C.sectors[C.currentSector + 1];
        // Cubes and targets of the next sector are set moving so that the freeze has something to
        // stop.
        foreach (Cube cube in sector.cubes) cube.StartMoving();
        foreach (Target t in Ahead()) t.StartMoving();
        Hit(TargetType.FreezeTarget);
        Assert.Contains("feedbackText: Everything freezes!", ScreenText());
        Vector3[] blocks = sector.cubes.Select(k => k.transform.localPosition).ToArray();
        Target[] targets = Ahead();
        Vector3[] places = targets.Select(t => t.transform.localPosition).ToArray();
        Wait(0.5f);
        Assert.Equal(blocks, sector.cubes.Select(k => k.transform.localPosition).ToArray());
        // The positions snapshotted after the freeze must be unchanged 0.5 s later.
        Assert.Equal(places, targets.Select(t => t.transform.localPosition).ToArray());
    }
}

public class MalusTargetsTests : RunTest
{
    [Fact]
    public void MalusTargets()
    {
        StartRun();
        float music = Musics.music_highdrum1.ac.volume;
        Assert.True(music > 0);
        float before = Hit(TargetType.LoseTimeTarget);
        // A lose-time target takes 2 s, with the same 0.02 s allowance as a normal hit.
        Assert.Equal(before - 2 - 0.02f, P.timer.secondes, 3);
        Assert.Contains("feedbackText: Time lost!", ScreenText());
        // It also halves the drum music volume.
        Assert.Equal(music / 2, Musics.music_highdrum1.ac.volume);

        Hit(TargetType.ScaleDownTarget);
        Assert.Contains("feedbackText: Smaller targets!", ScreenText());
        Assert.NotEmpty(Ahead());
        // Scale down sets each live target ahead to 0.85.
        Assert.All(Ahead(), t => Assert.Equal(0.85f, t.transform.localScale.x, 3));

        float speed = C.defaultSpeed;
        Hit(TargetType.SlowCamTarget);
        Assert.Contains("feedbackText: Slow camera!", ScreenText());
        // A slow-camera target halves defaultSpeed.
        Assert.Equal(speed / 2, C.defaultSpeed);

        Hit(TargetType.IncreaseItemMove);
        Assert.Contains("feedbackText: Targets move faster!", ScreenText());
        Assert.True(ValuesManager.Instance.speedItemMalusActivated);

        Hit(TargetType.Surchauffe);
        Assert.Contains("feedbackText: Overheat!", ScreenText());
        // An overheat target blocks shooting at once and shows the overheat label.
        Assert.False(SurchauffeBar.Instance.canShot());
        Assert.True(GameHud.Instance.surchauffeLabel.gameObject.activeInHierarchy);
    }
}

public class OverheatBarTests : RunTest
{
    [Fact]
    public void OverheatBar()
    {
        // Overheat level 2 gives 12 active bars.
        ValuesManager.Instance.surchauffeLevel.val = 2;
        StartRun();
        SurchauffeBar bar = SurchauffeBar.Instance;
        Assert.Equal(12, bar.barres.Count(b => b.gameObject.activeSelf));
        Miss();
        Miss();
        Wait(0.1f);
        // Two misses fill two bars, so index 1 is coloured and index 2 white; 0.5 s later one bar
        // has cooled.
        Assert.Equal(2, bar.CurrentState);
        Assert.NotEqual(Color.white, bar.barres[1].color);
        Assert.Equal(Color.white, bar.barres[2].color);
        Wait(0.5f);
        Assert.Equal(1, bar.CurrentState);
        Assert.Equal(Color.white, bar.barres[1].color);

        // Eleven more misses reach 12 and overheat, turning on the label and filters; 0.35 s later
        // the filters are off.
        for (int i = 0; i < 11; i++) Miss();
        Wait(0.1f);
        Assert.Equal(12, bar.CurrentState);
        Assert.True(GameHud.Instance.surchauffeLabel.gameObject.activeInHierarchy);
        Assert.All(bar.filterList, f => Assert.True(f.activeSelf));
        Wait(0.35f);
        Assert.All(bar.filterList, f => Assert.False(f.activeSelf)); // they flash
        while (Program.TargetsInView().Length == 0) Engine.Frame();
        Target target = Program.TargetsInView().First();
        Assert.True(Program.Shoot(null));
        Wait(0.1f);
        // While overheated, Program.Shoot returns true, but the target stays and the score remains
        // 0.
        Assert.False(target.Deleted);
        Assert.Contains("scoreLabel: 0", ScreenText());

        Wait(1.6f);
        // 1.6 s later the bar has cooled to 0 and all 12 bars are white, and a hit scores again.
        Assert.Equal(0, bar.CurrentState);
        Assert.False(GameHud.Instance.surchauffeLabel.gameObject.activeSelf);
        Assert.All(bar.filterList, f => Assert.False(f.activeSelf));
        Assert.All(bar.barres.Take(12), b => Assert.Equal(Color.white, b.color));
        Hit(TargetType.normal);
        Assert.Contains("scoreLabel: 100", ScreenText());
    }
}

public class IntensityAndAlertTests : RunTest
{
    [Fact]
    public void IntensityAndAlert()
    {
        ValuesManager v = ValuesManager.Instance;
        // Distinct fog colours let the stage be told from RenderSettings.fogColor.
        v.state1Fog = Color.blue;
        v.alertFog = Color.red;
        StartRun();
        P.timer.addTime(10);
        C.NextSpeedGate = C.ComputeSpeed(); // the next gate is passed at once; a stage still waits 15 s from the last one
        Wait(12);
        Assert.Equal(0, SoundManager.ins.stateAct);
        Wait(3);
        // At 12 s the game is still in stage 0; by 15 s it is in stage 1, with full percussion and
        // blue fog.
        Assert.Equal(1, SoundManager.ins.stateAct);
        Assert.Equal(1f, Musics.music_percus.ac.volume);
        Assert.Equal(Color.blue, RenderSettings.fogColor);
        Assert.False(P.timeBar.gameObject.activeSelf);
        Assert.Equal(0f, Musics.music_alert1.ac.volume);

        // Sets the clock to 7.5 s left by adding the difference; the game enters alert mode.
        P.timer.addTime(7.5f - P.timer.secondes);
        Wait(0.2f);
        Assert.True(P.isInAllert);
        Assert.Equal(Color.red, RenderSettings.fogColor);
        Assert.Equal(1f, Musics.music_alert1.ac.volume);
        Assert.Equal(0f, Musics.music_percus.ac.volume);
        Assert.True(P.timeBar.gameObject.activeSelf);
        Assert.True(P.timeBar.color.g > P.timeBar.color.r, "green while time is left");
        // The fill is consistent with 1 - left/10: 7.3 s left gives 0.27, and 5 s later 2.3 s left
        // gives 0.77.
        Assert.Equal(0.27f, P.timeBar.fillAmount, 2);
        Wait(5);
        Assert.True(P.timeBar.color.r > P.timeBar.color.g, "red near the end");
        Assert.Equal(0.77f, P.timeBar.fillAmount, 2);
        Assert.Equal(1f, Musics.music_alert2.ac.volume);
        Assert.True(Musics.music_alert3.ac.volume > 0);
    }
}
