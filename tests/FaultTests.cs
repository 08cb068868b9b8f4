/*
 * Plays the game through the test host to check what a player meets. It covers XP and time bonus
 * across two games in a row, mission progress and rewards, the Continue screen, timed bonuses and
 * maluses, sector refill, sound capping, duplicated singletons, quick screen toggling, and the
 * Facebook and game-services screens. Tests reach the game through the Player and ValuesManager
 * singletons, change tuning values before or during a run, then drive time with Wait and
 * Engine.Frame. MovingTargetInView stores a target in spared, and later Hit calls tap around it,
 * so a test can watch one target while hitting others.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Faults the game once had, each shown through the game as a player meets it.</summary>
public class FaultTests : GameTest
{
    /// <summary>
    /// Read on each use rather than stored, so after Restart it gives whatever Player.Instance is
    /// at that time.
    /// </summary>
    static Player P { get { return Player.Instance; } }
    static ValuesManager V { get { return ValuesManager.Instance; } }

    /// <summary>A run of 5 seconds.</summary>
    static void ShortRun() { V.InitGameTime = 5; StartRun(); }

    /// <summary>A run with time to spare.</summary>
    static void Play() { StartRun(); P.timer.addTime(60); }

    /// <summary>The moving target a test watches, which Hit leaves alone.</summary>
    Target spared;

    /// <summary>Taps the farthest target in view but the spared one, made of the given type (a near one may go with its sector in the tap's frame).</summary>
    void Hit(TargetType type)
    {
        Wait(0.1f); // the previous tap's miss check has run
        // Waits up to 200 frames for a target other than the spared one; if none comes, the Last
        // call below throws and the test fails.
        for (int i = 0; i < 200 && !Program.TargetsInView().Any(x => x != spared); i++) Engine.Frame();
        // While spared is null, every target in view qualifies.
        Target t = Program.TargetsInView().Last(x => x != spared);
        // Only the type is overwritten; unlike RunTest.Hit, no UpdateMaterial call follows, so the
        // target keeps its old look.
        t.type = type;
        // The tap goes to the target's screen point together with its object, so it lands on the
        // target as a touch would.
        Engine.Tap(Camera.main.WorldToScreenPoint(t.transform.position), t.gameObject);
        // One frame lets the tap take effect before the caller reads score, flags or positions.
        Engine.Frame();
    }

    /// <summary>Flies on until a target moves among eight or more in view, then holds the camera still; spares that target.</summary>
    Target MovingTargetInView()
    {
        // Zeroing the base speed here and defaultSpeed below is what holds the camera still
        // between moves, so a change in a target's local position is its own motion.
        V.CamBaseSpeed = 0;
        for (;;)
        {
            // Flies at 0.8 for half a second to bring new sectors into view, then stops.
            P.curve.defaultSpeed = 0.8f;
            Wait(0.5f);
            P.curve.defaultSpeed = 0;
            Target[] seen = Program.TargetsInView();
            // Local positions are snapshotted; after the next half second, any target whose
            // position differs is a mover.
            Vector3[] at = seen.Select(t => t.transform.localPosition).ToArray();
            Wait(0.5f);
            // The indexed Where pairs each target with its snapshot at the same index;
            // FirstOrDefault gives null when nothing moved.
            Target moving = seen.Where((t, i) => t.transform.localPosition != at[i]).FirstOrDefault();
            // The loop has no count limit and ends only when both a mover and at least eight
            // targets in view are found; the mover is kept in spared so that Hit skips it.
            if (moving != null && seen.Length >= 8) return spared = moving;
        }
    }

    /// <summary>Lets the clock run out, skips Continue and waits for the rewards; gives the game-over score and XP labels.</summary>
    static int[] EndGame()
    {
        while (!P.isInContinue) Engine.Frame();
        // Skipping declines the Continue offer, so the game moves on to game over.
        Click("ContinueHud.SkipClicked");
        // A mission popup may cover the result, so it is dismissed first.
        if (HudManager.Instance.HasActivePopups()) Click("MissionPopup.Hide");
        Wait(1);
        // Each label's last space-separated word is parsed, so text ending in " 250" gives 250;
        // the array holds the score first, then the XP.
        return new[] { GameOverHud.Instance.scoreLabel.text, GameOverHud.Instance.xpGainLabel.text }.Select(s => int.Parse(s.Split(' ').Last())).ToArray();
    }

    /// <summary>
    /// Writes mission slot 1 (type, objective, progress, score and XP rewards, next time), then
    /// restarts the game on that save. The next time defaults to 0.
    /// </summary>
    static void SaveMission(MissionType type, int objective, int act, int score, int xp, float next = 0)
    {
        PlayerPrefs.SetInt("Mission1Type", (int)type); PlayerPrefs.SetInt("Mission1Obj", objective); PlayerPrefs.SetInt("Mission1Act", act);
        PlayerPrefs.SetInt("Mission1Score", score); PlayerPrefs.SetInt("Mission1Xp", xp); PlayerPrefs.SetFloat("Mission1Next", next);
        Restart();
    }

    /// <summary>
    /// All is true on an empty set, so this check passes when no target is in view.
    /// </summary>
    static bool AllInView(Func<Target, bool> f) { return Program.TargetsInView().All(f); }

    /// <summary>
    /// Covers every target of every activated sector, including ones not yet on screen; like
    /// AllInView, it passes when there are none.
    /// </summary>
    static bool AllInSectors(Func<Target, bool> f) { return P.curve.GetActivatedSectors().SelectMany(s => s.targets).All(f); }

    [Fact]
    public void TwoGamesInARowGiveEachItsOwnXpAndSeconds()
    {
        // Two 5-second games in a row. In each, the score and XP labels must match, and the rank
        // XP total must grow by that game's score alone.
        ShortRun();
        int[] first = EndGame();
        Assert.Equal(first[0], first[1]);
        Assert.Equal(first[0], RankManager.Instance.xpAmount.val);
        Click("GameOverHud.ReplayClicked");
        Wait(3);
        // The time-bonus speed over one second's increment reads as seconds of speed-up, so it is
        // bounded by the 3 s waited since Replay.
        Assert.InRange(P.getTimeBonusSpeed() / (V.CamBaseSpeed * V.SpeedIncrementPerSeconds), 2, 3.01f);
        int[] second = EndGame();
        Assert.Equal(second[0], second[1]);
        Assert.Equal(first[0] + second[0], RankManager.Instance.xpAmount.val);
    }

    [Fact]
    public void AFiveGameMissionMoves()
    {
        // Objective 5 games, progress 0, reward XP 500. One finished game moves progress to 1, so
        // the bar fills 1/5 = 0.2.
        SaveMission(MissionType.GetXscoreInFiveGame, 5, 0, 1, 500);
        ShortRun();
        EndGame();
        Assert.Equal(1, PlayerPrefs.GetInt("Mission1Act"));
        Assert.Equal(0.2f, MissionManager.Instance.Mission1progress.fillAmount, 3);
    }

    [Fact]
    public void ACompletedMissionQueuesItsXp()
    {
        // HoldXseconds with objective 1 is met by the 5-second run, so the game-over XP must be
        // the score plus the mission's 500, and the rank total must match it.
        SaveMission(MissionType.HoldXseconds, 1, 0, 0, 500);
        ShortRun();
        int[] game = EndGame();
        Assert.Equal(game[0] + 500, game[1]);
        Assert.Equal(game[0] + 500, RankManager.Instance.xpAmount.val);
    }

    [Fact]
    public void ARefilledMissionSlotShowsItsCircle()
    {
        // Type -1 leaves the slot empty, and next time 1 is long past, so the slot should refill
        // within the one-second wait and show its XP text and circle.
        SaveMission((MissionType)(-1), 0, 0, 0, 0, 1);
        Wait(1);
        Assert.NotEqual("", MissionManager.Instance.Mission1Xp.text);
        Assert.True(MissionManager.Instance.mission1circle.gameObject.activeSelf);
    }

    [Fact]
    public void TheContinueScreenShowsTheScoreAtOnce()
    {
        ShortRun();
        // One normal hit scores 100, and the Continue screen must show that as soon as it opens.
        Hit(TargetType.normal);
        while (!P.isInContinue) Engine.Frame();
        Assert.Equal("Score: 100", ContinueHud.Instance.scoreLabel.text);
    }

    [Fact]
    public void TheScaleBonusGrowsNewTargetsForItsTimeOnly()
    {
        Play();
        V.BonusLevel.val = 2;
        // The camera moves at 0.8 so that sectors keep being created while the bonus runs.
        P.curve.defaultSpeed = 0.8f;
        Hit(TargetType.ScaleTarget);
        int sector = P.curve.currentSector;
        Wait(6);
        // More than two sectors must have passed since the hit, so the targets checked next
        // include ones created after the bonus began.
        Assert.True(P.curve.currentSector > sector + 2);
        Assert.True(AllInSectors(t => t.transform.localScale.x > 1.1f));
        Wait(6.5f);
        // At 12.5 s after the hit the bonus is over, and every target must be back to exactly
        // scale 1.
        Assert.True(AllInSectors(t => t.transform.localScale.x == 1f));
    }

    [Fact]
    public void AScoreTargetInAComboScoresItsBonusAndTheComboPoints()
    {
        Play();
        Hit(TargetType.normal);
        Hit(TargetType.normal);
        int before = P.Score;
        // Two normal hits build a combo, so this score target must add both its special bonus and
        // the combo points.
        Hit(TargetType.ScoreTarget);
        Assert.Equal(before + V.TargetSpecialScoreBonus + V.ComboBonusPoints, P.Score);
    }

    [Fact]
    public void TheFreezeDoesNotJumpAMovingTargetBack()
    {
        Play();
        // A 2-second freeze keeps the wait below short.
        V.BonusDuration = 2;
        Target t = MovingTargetInView();
        Vector3 from = t.transform.localPosition;
        Engine.Frame();
        // The step is the target's motion over one frame; its direction is compared against the
        // later motion below.
        Vector3 step = t.transform.localPosition - from;
        // Waits for the leg to turn, then half a leg, so the target is frozen midway.
        while (Vector3.Dot(t.transform.localPosition - from, step) > 0) { from = t.transform.localPosition; Engine.Frame(); }
        Wait(1);
        // Hit skips t, the spared target, so t stays on screen to be watched.
        Hit(TargetType.FreezeTarget);
        Vector3 frozen = t.transform.localPosition;
        while (V.freezeBonusActivated) Engine.Frame();
        Engine.Frame();
        // One frame after the freeze ends, the target must be within 0.05 of where it froze, not
        // set back along its leg.
        Assert.True(Vector3.Distance(frozen, t.transform.localPosition) < 0.05f);
    }

    [Fact]
    public void ASecondHitOfATimedEffectLastsItsFullTime()
    {
        Play();
        float speed = P.curve.defaultSpeed;
        // Freeze, faster item movement and the slow camera are each hit twice, 3 s apart.
        Hit(TargetType.FreezeTarget); Hit(TargetType.IncreaseItemMove); Hit(TargetType.SlowCamTarget);
        Wait(3);
        Hit(TargetType.FreezeTarget); Hit(TargetType.IncreaseItemMove); Hit(TargetType.SlowCamTarget);
        Wait(5);
        // At 8 s after the first hits, freeze and item movement still run, so the second hit
        // restarted their time.
        Assert.True(V.freezeBonusActivated && V.speedItemMalusActivated);
        Wait(3);
        Assert.True(V.freezeBonusActivated);
        Assert.False(V.speedItemMalusActivated);
        // At 11 s the item malus is over while freeze continues, and the camera speed is back to
        // where it began.
        Assert.Equal(speed, P.curve.defaultSpeed);
    }

    [Fact]
    public void NewSectorsHoldTheirTargets()
    {
        Play();
        Curve curve = P.curve;
        // These values make each new sector hold fewer targets and draw only special ones: no
        // bonus repartition, and up to 100 special targets per sector.
        curve.DecreaseTargetRate = 3; curve.DecreaseTargetCount = 100; curve.defaultSpeed = 0.8f;
        V.BonusRepartition = 0; V.SpecialTargetPerSector = 100;
        int sector = curve.currentSector;
        while (curve.currentSector < sector + 3) Engine.Frame();
        // The sector defaultVisSector - 1 past the current one must still hold MinimumTargetCount
        // targets.
        Assert.Equal(curve.MinimumTargetCount, curve.sectors[curve.currentSector + curve.defaultVisSector - 1].targets.Count);
        // Every target must have an enum value at or above SlowCamTarget.
        Assert.True(AllInSectors(t => t.type >= TargetType.SlowCamTarget));
    }

    [Fact]
    public void TheExtendableBonusesLastTheirTime()
    {
        Play();
        Wait(12); // past a bonus's length since the start, as in a real session
        MovingTargetInView();
        V.CanExtendBonusTime = true;
        // Each hit extends the bonuses already running by a second: stop time ends at 13 s, freeze at 12, scale at 11.
        Hit(TargetType.StopTimeTarget); Hit(TargetType.FreezeTarget); Hit(TargetType.ScaleTarget); Hit(TargetType.normal);
        // The clock is held by stop time and must not move over the next 2 s.
        float clock = P.timer.secondes;
        Wait(2);
        Assert.Equal(clock, P.timer.secondes);
        Assert.True(V.freezeBonusActivated);
        Assert.True(AllInView(t => t.transform.localScale.x > 1.1f));
        // At 11.2 s, scale (ending at 11 s) is over while freeze (ending at 12 s) still runs.
        Wait(9.2f);
        Assert.True(V.freezeBonusActivated);
        Assert.True(AllInView(t => t.transform.localScale.x == 1f));
        // At 13.7 s every bonus from the first round has ended.
        Wait(2.5f);
        // The extensions start again from 0: scale ends at 11 s, freeze at 10.
        Hit(TargetType.ScaleTarget); Hit(TargetType.FreezeTarget);
        // At 11.3 s after the second pair, past both 11 s and 10 s, freeze and scale must both be
        // off.
        Wait(11.3f);
        Assert.False(V.freezeBonusActivated);
        Assert.True(AllInView(t => t.transform.localScale.x == 1f));
    }

    [Fact]
    public void PlayAlert3IsCappedAtTheSoundLevel()
    {
        // Sets the sound slider to 0 through the host's slider command.
        Program.Run(new[] { "slider", "SettingsHud.SoundSlider", "0" });
        ShortRun();
        while (P.timer.secondes > 3) Engine.Frame();
        Assert.Equal(0f, Musics.music_alert3.ac.volume);
    }

    [Fact]
    public void ASecondCopyOfAScreenOrManagerLeavesTheFirstInPlace()
    {
        Type[] singletons = { typeof(Player), typeof(SurchauffeBar), typeof(ValuesManager), typeof(HudManager), typeof(HomeHud), typeof(QGHud), typeof(MenuBarHud),
            typeof(ShopHud), typeof(FacebookHud), typeof(SettingsHud), typeof(GameHud), typeof(GameProHud), typeof(PauseHud), typeof(ContinueHud), typeof(GameOverHud),
            typeof(QuitHud), typeof(TutoPopup), typeof(AskPopup), typeof(GameServicesPopup), typeof(Statpopup) };
        // Each type is read through its static Instance property by reflection; a type without one
        // makes GetProperty return null, and the call throws.
        Func<Component[]> instances = () => singletons.Select(t => (Component)t.GetProperty("Instance").GetValue(null)).ToArray();
        Component[] first = instances();
        foreach (Component c in first) UnityEngine.Object.Instantiate(c.gameObject); // as a scene loaded again
        Engine.Frame();
        // The Instance objects must be unchanged and none destroyed, since a destroyed Unity
        // object compares equal to null.
        Assert.Equal(first, instances());
        Assert.All(first, c => Assert.True(c != null, c.GetType().Name));
        StartRun();
        // A run must still play, and a normal hit still score 100, with the copies present.
        Shoot("normal");
        Assert.Equal(100, P.Score);
    }

    [Fact]
    public void AScreenShownAgainRightAfterItWentStaysShown()
    {
        Play();
        Click("GameHud.PauseClicked");
        Wait(0.1f);
        Click("PauseHud.ResumeClicked");
        Wait(2);
        // A single pause and resume must bring the game HUD back.
        Assert.Contains("[GameHud]", ScreenText());
        Click("GameHud.PauseClicked");
        Wait(0.1f);
        Click("PauseHud.ResumeClicked");
        Wait(0.1f);
        // Pause is shown again 0.1 s after it left; two seconds later it must still be on screen.
        Click("GameHud.PauseClicked");
        Wait(2);
        Assert.Contains("[PauseHud]", ScreenText());
    }

    [Fact]
    public void FacebookAsksForScoresOnceAndShowsThePicturesThatCome()
    {
        // With an empty friends file, logging in must log exactly one getAllAppScore request.
        File.WriteAllText("facebook-friends.txt", "");
        try
        {
            Click("HomeHud.PlayClicked");
            Wait(1);
            Click("MenuBarHud.FacebookClicked");
            Wait(1);
            // Log captures console output during the login, and Assert.Single needs exactly one
            // line containing the request.
            Assert.Single(Log(() => { Click("FacebookHud.LoginClicked"); Wait(1); }).Split('\n'), l => l.Contains("getAllAppScore"));
            Click("MenuBarHud.backClicked");
            Wait(1);
            Click("HomeHud.SettingsClicked");
            Wait(1);
            Click("SettingsHud.FacebookLogoutClicked");
            Click("SettingsHud.BackClicked");
            Wait(1);
            // Two friend lines of semicolon-separated fields for the second login.
            File.WriteAllLines("facebook-friends.txt", new[] { "1;Ann;500", "2;Bob;900" });
            Click("HomeHud.PlayClicked");
            Wait(1);
            Click("MenuBarHud.FacebookClicked");
            Wait(1);
            Click("FacebookHud.LoginClicked");
            // Only 0.1 s after login, the second friend's picture must be set, and each friend's
            // sprite must be the override sprite of ff1 and ff2, in that order.
            Wait(0.1f);
            FacebookHud fb = FacebookHud.Instance;
            Assert.NotNull(fb.allFriends[1].FriendFaceImg.sprite);
            Assert.Equal(fb.allFriends.Select(f => f.FriendFaceImg.sprite), new[] { fb.ff1, fb.ff2 }.Select(f => f.FriendFaceImg.overrideSprite));
        }
        finally
        {
            // Deleted even when an assert fails, so other tests start without the file.
            File.Delete("facebook-friends.txt");
        }
    }

    [Fact]
    public void ASignInAfterAReloadLeavesTheClosedPopupAlone()
    {
        // The popup from before the restart is kept to check that the new sign-in leaves it alone.
        GameServicesPopup old = GameServicesPopup.Instance;
        Restart();
        Click("HomeHud.GameServicesClicked");
        // Signs out in finally so that the signed-in state does not carry into other tests.
        try
        {
            Click("GameServicesPopup.LoginClicked");
            Assert.Contains("LoginText: Sign out", ScreenText());
            // The old popup's home image must not have been switched to the signed-in sprite.
            Assert.NotSame(old.AndroidLoggedin, old.HomeImg.sprite);
        }
        finally { AndroidPlugin.GameServices.signOut(); }
    }
}
