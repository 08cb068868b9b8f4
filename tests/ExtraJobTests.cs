/*
 * Drives the game through the GameTest helpers (clicks on named handlers, waits, restarts and
 * Program.Run key presses) and checks each extra feature by what it leaves on screen through
 * ScreenText, in the captured Log output, or in PlayerPrefs. The tests before the marker comment
 * each run one job end to end; the ones after it pin the rules those jobs depend on, such as the
 * rate prompt on every tenth launch, sign-in kept across a restart, fog box geometry and winding,
 * and tween effects. Some tests build their own objects instead of using the scene, through
 * NewTween or by adding a FogBox to a new GameObject. State that outlives a test, the
 * Application.quitting hook and the plug-in sign-in, is restored in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Game services, Home extras, statistics, rate popup, quit, FPS display, fog box, UI tweens, sound bank: one test a job, then the rules they rest on.</summary>
public class ExtraJobTests : GameTest
{
    /// <summary>
    /// A popup counts as shown while the Canvas on its object is enabled. GetComponent gives null
    /// when there is no Canvas, so a popup without one makes this throw rather than return false.
    /// </summary>
    static bool Shown<T>(T popup) where T : Component { return popup.GetComponent<Canvas>().enabled; }

    [Fact]
    public void GameServices()
    {
        GameServicesPopup popup = GameServicesPopup.Instance;
        Click("HomeHud.GameServicesClicked");
        Assert.Contains("LoginText: Sign in", ScreenText());
        Assert.False(popup.Achievment.gameObject.activeSelf);

        // Log captures what the click writes, so this checks that the click reached the plug-in's
        // sign-in. The label, both buttons and the home icon sprite must all switch along with it.
        Assert.Contains("GameServices.signIn()", Log(() => Click("GameServicesPopup.LoginClicked")));
        Assert.Contains("LoginText: Sign out", ScreenText());
        Assert.True(popup.Achievment.gameObject.activeSelf && popup.Leaderboard.gameObject.activeSelf);
        Assert.Same(popup.AndroidLoggedin, popup.HomeImg.sprite);
        Assert.Contains("Achievements.show()", Log(() => Click("GameServicesPopup.AchievementClicked")));
        Assert.Contains("Leaderboards.showAll()", Log(() => Click("GameServicesPopup.LeaderBoardClicked")));

        // The same handler is expected to sign out when already signed in, and the screen, buttons
        // and sprite go back to the signed-out state.
        Assert.Contains("GameServices.signOut()", Log(() => Click("GameServicesPopup.LoginClicked")));
        Assert.Contains("LoginText: Sign in", ScreenText());
        Assert.False(popup.Leaderboard.gameObject.activeSelf);
        Assert.Same(popup.AndroidLoggedOut, popup.HomeImg.sprite);
        Click("GameServicesPopup.HideGameServices");
        // The hidden state is read only after a second, so the hide may take effect over time
        // instead of inside the click.
        Wait(1);
        Assert.False(Shown(popup));
    }

    [Fact]
    public void HomeExtras()
    {
        // All five clicks run inside one Log call, so the string holds every call they make. The
        // half-second wait lets calls made shortly after a click land in it too.
        string log = Log(() =>
        {
            Click("HomeHud.MoreGameClicked");
            Click("HomeHud.FacebookClicked");
            Click("HomeHud.ShareClicked");
            Click("HomeHud.NewsLetterClicked");
            Click("HomeHud.clickAppOfTheDay");
            Wait(0.5f);
        });
        Assert.Contains("showMoreGames()", log);
        Assert.Contains("showMagmaFacebook()", log);
        // The exact text embeds googlshare in the message, the title twice and minipage last, so a
        // change to any of these fields or to the wording breaks the match.
        Assert.Contains("share(\"I'm playing Rail Shooter, a fast rail shooter! Get it here: " + PluginScript.Instance.googlshare + "\", \"Rail Shooter\", \"Rail Shooter\", \"" + PluginScript.Instance.minipage + "\")", log);
        Assert.Contains("OpenURL http://m.newsletter.example/redir.aspx?quid=nl&os=Android&source=RailShooter", log);
        Assert.Contains("AppOfTheDayU5.Clicked()", log);
        // Each of the three actions is expected to set its key to 1. GetInt gives 0 for a missing
        // key, so an unset flag fails here.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "moreGameAch", "facebookAch", "shareAch" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void StatisticsPopup()
    {
        // The values are stored before Restart so the popup reads them at launch. The keys must
        // match the game's own names exactly as spelt.
        foreach (var (key, v) in new[] { ("bestScore", 4200), ("bestDistance", 1234), ("distanceTotaleStat", 5678), ("accuracyMedian", 87), ("targetKilled", 321),
            ("bonusTarketKilled", 12), ("malusTargetKilled", 7), ("totalDuration", 600), ("maxDuration", 95), ("gameCount", 9) })
            PlayerPrefs.SetInt(key, v);
        Restart();
        Click("Statpopup.ShowStat");
        // Lines are trimmed so indentation in ScreenText does not matter. Each expected line pairs
        // a Text object's name with its text, with m, % or s appended to the stored number, for
        // example 1234 shown as "1234 m".
        string[] screen = ScreenText().Split('\n').Select(l => l.Trim()).ToArray();
        foreach (string line in new[] { "bestScore: Best score", "bestScoreValue: 4200", "bestDistance: Best distance", "bestDistanceValue: 1234 m",
            "totalDistance: Total distance", "totalDistanceValue: 5678 m", "averageAccuracy: Average accuracy", "averageAccuracyValue: 87 %",
            "targetKilled: Targets shot", "targetKilledValue: 321", "bonusTargetKilled: Bonus targets shot", "bonusTargetKilledValue: 12",
            "malusTargetKilled: Malus targets shot", "malusTargetKilledValue: 7", "totalTimePlayed: Total time played", "totalTimePlayedValue: 600 s",
            "longestGame: Longest game", "longestGameValue: 95 s", "gameCount: Games played", "gameCountValue: 9" })
            Assert.Contains(line, screen);
        Click("Statpopup.HideStat");
        Wait(1);
        Assert.False(Shown(Statpopup.Instance));
    }

    [Fact]
    public void RatePopup()
    {
        // 9 plus the launch made by Restart gives launch 10, the launch on which
        // RatePopupEveryTenthLaunch expects the prompt.
        PlayerPrefs.SetInt("nbLaunch", 9);
        Restart();
        Assert.Contains("askText: Do you enjoy Rail Shooter? Please take a moment to rate it!", ScreenText());
        Assert.Contains("PluginScript.rate()", Log(() => Click("AskPopup.yesClicked")));
        Wait(1);
        Assert.False(Shown(AskPopup.Instance));
    }

    [Fact]
    public void Quit()
    {
        // Application.quitting is a static hook shared by every test, so the old value is kept and
        // put back in finally even when an assertion throws.
        bool quit = false;
        Action before = Application.quitting;
        Application.quitting = () => quit = true;
        try
        {
            Program.Run(new[] { "key", "Escape" });
            Assert.Equal(AllScreens.Quit, HudManager.Instance.current);
            Assert.Contains("[QuitHud]", ScreenText());
            Click("QuitHud.NoClicked");
            Wait(1);
            Assert.Equal(AllScreens.Home, HudManager.Instance.current);
            Assert.DoesNotContain("[QuitHud]", ScreenText());
            Program.Run(new[] { "key", "Escape" });
            Assert.Contains("showOtherGames()", Log(() => Click("QuitHud.OtherGamesClicked")));
            // Yes is expected to reach Application.Quit, which in the stub calls the quitting
            // hook, so quit turning true shows that the game asked to quit.
            Click("QuitHud.YesClicked");
            Assert.True(quit);
        }
        finally { Application.quitting = before; }
    }

    [Fact]
    public void FpsDisplay()
    {
        Wait(2);
        // 20 ms a frame is 1000 / 20 = 50 frames a second.
        Assert.Contains("GUI: 20.0 ms (50 fps)", ScreenText());
    }

    [Fact]
    public void FogBox()
    {
        // The scene's fog box at its default settings is expected to have 6 faces of 4 vertices
        // and 2 triangles each: 6 × 4 = 24 vertices and 6 × 6 = 36 indices. It is a 16-unit cube
        // at the origin, and every triangle faces inward (-1).
        FogBox fog = UnityEngine.Object.FindObjectOfType<FogBox>();
        Mesh mesh = fog.GetComponent<MeshFilter>().mesh;
        Assert.Equal(24, mesh.vertices.Length);
        Assert.Equal(36, mesh.triangles.Length);
        Assert.Equal(new Vector3(16, 16, 16), mesh.bounds.size);
        Assert.Equal(Vector3.zero, mesh.bounds.center);
        Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));
        Assert.Equal(Color.green, ((Texture2D)fog.GetComponent<MeshRenderer>().sharedMaterial.mainTexture).GetPixel(0, 0));
        AssertFacing(mesh, -1);
    }

    [Fact]
    public void UiTweens()
    {
        TweenPosition position = NewTween<TweenPosition>(Vector3.zero, new Vector3(100, 50, 0));
        TweenRotation rotation = NewTween<TweenRotation>(Vector3.zero, new Vector3(0, 0, 90));
        TweenScale scale = NewTween<TweenScale>(Vector3.one, new Vector3(2, 2, 2));
        TweenSize size = NewTween<TweenSize>(new Vector3(100, 100, 0), new Vector3(200, 50, 0));
        // With NewTween's one-second duration and this half-second delay, each tween should run
        // from 0.5 s to 1.5 s.
        foreach (Tween t in new Tween[] { position, rotation, scale, size }) { t.delay = 0.5f; t.playOnStart = Tween.PlayOnStart.Play; }
        RectTransform rt = position.GetComponent<RectTransform>();
        // At 0.4 s the delay has not passed, so the position is still at from.
        Wait(0.4f);
        Assert.Equal(Vector2.zero, rt.anchoredPosition);
        // At 1.0 s the tween is halfway, so x is about 50 of 100. The 40 to 60 range leaves room
        // for easing and frame steps.
        Wait(0.6f);
        Assert.InRange(rt.anchoredPosition.x, 40, 60);
        // At 1.6 s every tween is past its end and must sit exactly at to. The rotation is
        // compared on its z Euler angle to two decimal places.
        Wait(0.6f);
        Assert.Equal(new Vector2(100, 50), rt.anchoredPosition);
        Assert.Equal(90, rotation.transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(new Vector3(2, 2, 2), scale.transform.localScale);
        // TweenSize is expected to apply x and y of its vectors as the width and height in
        // sizeDelta.
        Assert.Equal(new Vector2(200, 50), size.GetComponent<RectTransform>().sizeDelta);
        Assert.False(position.isPlaying);
    }

    [Fact]
    public void SoundBank()
    {
        SoundBank bank = global::SoundBank.Instance;
        // A clip that is not playing gives -1, so the arrays below tell a stopped clip (-1) from
        // one playing silently at volume 0.
        Func<RefAudioClip, float> volume = c => Cfg(c).isPlaying ? Cfg(c).source.volume : -1;
        bank.PlayMenu();
        Assert.True(Cfg(bank.menu_music).isPlaying);
        bank.StopMenu();
        bank.StartAllWhenEnterGame();
        Assert.False(Cfg(bank.menu_music).isPlaying);
        Assert.Equal(new float[] { 1, 1 }, new[] { bank.music_slowDrum1, bank.music_slowBass1 }.Select(volume));
        Func<float[]> later = () => new[] { bank.music_Highdrum1, bank.music_slowDrum2, bank.music_highbass1 }.Select(volume).ToArray();
        // The later layers start at volume 0. Highdrum1 is expected to rise to 1 near 8 s and the
        // other two near 16 s, so the waits land 0.1 s either side of each step: 7.9 and 8.1, then
        // 15.9 and 16.1.
        Wait(7.9f);
        Assert.Equal(new float[] { 0, 0, 0 }, later());
        Wait(0.2f);
        Assert.Equal(new float[] { 1, 0, 0 }, later());
        Wait(7.8f);
        Assert.Equal(new float[] { 1, 0, 0 }, later());
        Wait(0.2f);
        Assert.Equal(new float[] { 1, 1, 1 }, later());

        // A combo is expected to replace the layered music with combo1, and LeaveCombo to bring
        // back the layers it stopped.
        bank.EnterCombo();
        Assert.True(Cfg(bank.combo1).isPlaying);
        Assert.False(Cfg(bank.music_slowDrum1).isPlaying || Cfg(bank.music_highbass1).isPlaying);
        bank.LeaveCombo();
        Assert.False(Cfg(bank.combo1).isPlaying);
        Assert.True(Cfg(bank.music_slowDrum1).isPlaying && Cfg(bank.music_highbass1).isPlaying);
        bank.StopGame();
        Assert.DoesNotContain(new[] { bank.music_slowDrum1, bank.music_slowBass1, bank.music_Highdrum1, bank.music_slowDrum2, bank.music_highbass1 }, c => Cfg(c).isPlaying);
    }

    /// <summary>
    /// Finds the ClipCfg that SoundEventManager keeps for a clip; the sound tests read its
    /// isPlaying and source.
    /// </summary>
    static SoundEventManager.ClipCfg Cfg(RefAudioClip clip) { return SoundEventManager.I.findcfg(clip); }

    /// <summary>A tween on a new UI object of the scene, from and to the given values, one second long.</summary>
    static T NewTween<T>(Vector3 from, Vector3 to) where T : Tween
    {
        GameObject g = new GameObject(typeof(T).Name);
        // Adding a RectTransform turns the object's Transform into a RectTransform (see the stub),
        // which the tweens on anchoredPosition and sizeDelta write to.
        g.AddComponent<RectTransform>();
        // The object is active, so AddComponent runs the tween's Awake at once. from, to and the
        // tests' delay and playOnStart are therefore set only after Awake has run.
        T t = g.AddComponent<T>();
        t.from = from;
        t.to = to;
        return t;
    }

    // The rules the jobs rest on.

    [Fact]
    public void GameServicesSignedInAtLaunch()
    {
        // The sign-in happens before Restart. The popup must show the signed-in state after the
        // relaunch, so that state is expected to come from the plug-in rather than the old popup.
        Click("HomeHud.GameServicesClicked");
        Click("GameServicesPopup.LoginClicked");
        try
        {
            Restart();
            GameServicesPopup popup = GameServicesPopup.Instance;
            Assert.Same(popup.AndroidLoggedin, popup.HomeImg.sprite);
            Click("HomeHud.GameServicesClicked");
            Assert.Contains("LoginText: Sign out", ScreenText());
            Assert.True(popup.Achievment.gameObject.activeSelf);
        }
        finally { AndroidPlugin.GameServices.signOut(); } // the plug-in keeps its sign-in from test to test
    }

    [Fact]
    public void RatePopupEveryTenthLaunch()
    {
        // Each Restart counts one launch, and the loop's bounds show the fresh state is launch 1.
        // Launches 2 to 9 show no prompt, launch 10 does, and nbLaunch ends at 10.
        for (int launch = 2; launch <= 10; launch++)
        {
            Restart();
            Assert.Equal(launch == 10, Shown(AskPopup.Instance));
        }
        Assert.Equal(10, PlayerPrefs.GetInt("nbLaunch"));
    }

    [Fact]
    public void RatePopupNeverAgain()
    {
        PlayerPrefs.SetInt("nbLaunch", 9);
        Restart();
        AskPopup ask = AskPopup.Instance;
        // The checkbox toggles, so two clicks leave it unticked and the No below is a plain No
        // that still allows the prompt at the next tenth launch.
        Click("AskPopup.CheckBoxClicked");
        Assert.True(ask.cross.gameObject.activeSelf);
        Click("AskPopup.CheckBoxClicked");
        Assert.False(ask.cross.gameObject.activeSelf);
        Assert.Contains("track(\"Ask4Rate/No\")", Log(() => Click("AskPopup.NoClicked")));
        Wait(1);
        Assert.False(Shown(ask));

        // 19 plus this Restart gives launch 20, the next multiple of ten, so the prompt is back.
        PlayerPrefs.SetInt("nbLaunch", 19);
        Restart();
        Assert.True(Shown(AskPopup.Instance));
        Click("AskPopup.CheckBoxClicked");
        // With the box ticked, No records NeverAgain, so launch 30 must stay silent.
        Assert.Contains("track(\"Ask4Rate/NeverAgain\")", Log(() => Click("AskPopup.NoClicked")));
        PlayerPrefs.SetInt("nbLaunch", 29);
        Restart();
        Assert.False(Shown(AskPopup.Instance));
    }

    [Fact]
    public void QuitBackKey()
    {
        Program.Run(new[] { "key", "Escape" });
        Assert.Equal(AllScreens.Quit, HudManager.Instance.current);
        // A second Escape on the quit screen is expected to act like No and return to Home.
        Program.Run(new[] { "key", "Escape" });
        Wait(1);
        Assert.Equal(AllScreens.Home, HudManager.Instance.current);
        Assert.DoesNotContain("[QuitHud]", ScreenText());
    }

    [Fact]
    public void FogBoxFacesSizeCellWinding()
    {
        GameObject g = new GameObject("Fog");
        // The object is made inactive first, so AddComponent does not run the FogBox's Awake (the
        // stub awakens only on an active object). Every field below is set before SetActive(true)
        // awakens the tree.
        g.SetActive(false);
        FogBox fog = g.AddComponent<FogBox>();
        fog._size = 15.5f;
        fog._col = 2;
        fog._row = -1;
        fog._back = fog._left = fog._bottom = false;
        fog._frontCol = Color.red;
        fog._topCol = Color.blue;
        fog._convex = true;
        g.SetActive(true);
        // One frame is run so that setup the engine does after activation has happened before the
        // mesh is read.
        Engine.Frame();
        Mesh mesh = g.GetComponent<MeshFilter>().mesh;
        // Back, left and bottom are off, so three faces stay in the order front (red), right
        // (default white) and top (blue), with four vertices each. That gives 3 × 2 triangles × 3
        // indices = 18.
        Assert.Equal(new[] { Color.red, Color.white, Color.blue }.SelectMany(c => Enumerable.Repeat(c, 4)), mesh.colors);
        Assert.Equal(18, mesh.triangles.Length);
        Assert.Equal(new Vector3(31.5f, -0.5f, -16.5f), mesh.bounds.center); // x 24..39, y -8..7, z -24..-9
        Assert.Equal(new Vector3(15, 15, 15), mesh.bounds.size);
        // With _convex set, the triangles are expected to face out (1), against the inward default
        // that FogBox checks.
        AssertFacing(mesh, 1);
    }

    /// <summary>Every triangle of the box faces out of it (1) or into it (-1).</summary>
    static void AssertFacing(Mesh mesh, int side)
    {
        // The cross product of a triangle's two edges from its first vertex is its normal by
        // winding order. Its dot with the vector from the bounds centre to that vertex is positive
        // when the normal points away from the centre, and a triangle through the centre gives 0
        // and fails either way.
        Vector3[] v = mesh.vertices;
        int[] t = mesh.triangles;
        for (int i = 0; i < t.Length; i += 3)
            Assert.Equal(side, Math.Sign(Vector3.Dot(Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]), v[t[i]] - mesh.bounds.center)));
    }

    [Fact]
    public void TweenReverseLoopPong()
    {
        Tween reverse = NewTween<TweenPosition>(Vector3.zero, new Vector3(100, 0, 0)), loop = NewTween<TweenPosition>(Vector3.zero, new Vector3(100, 0, 0)),
            pong = NewTween<TweenPosition>(Vector3.zero, new Vector3(100, 0, 0));
        reverse.playOnStart = Tween.PlayOnStart.PlayReverse;
        loop.playOnStart = pong.playOnStart = Tween.PlayOnStart.Play;
        loop.effect = Tween.Effect.Loop;
        pong.effect = Tween.Effect.Pong;
        int loops = 0;
        loop.OnFinish += () => loops++;
        Func<Tween, float> x = t => t.GetComponent<RectTransform>().anchoredPosition.x;
        // At 0.2 s, reverse runs from to back toward from, so x is near 80, while loop runs
        // forward and is near 20.
        Wait(0.2f);
        Assert.InRange(x(reverse), 75, 85);
        Assert.InRange(x(loop), 15, 25);
        // At 1.1 s, reverse has ended at 0 and stopped, loop has wrapped once and is just past 0,
        // and pong, which goes out and back, is near its far end.
        Wait(0.9f);
        Assert.Equal(0, x(reverse));
        Assert.False(reverse.isPlaying);
        Assert.Equal(1, loops);
        Assert.InRange(x(loop), 0, 15);
        Assert.InRange(x(pong), 85, 100);
        // At 2.1 s, loop has finished a second pass and pong is back at 0.
        Wait(1);
        Assert.Equal(2, loops);
        Assert.Equal(0, x(pong));
        // Unlike Loop, pong stays at 0 once its out-and-back run is over.
        Wait(1);
        Assert.Equal(0, x(pong));
        pong.Play(); // a second pulse, as on a second refusal in the shop
        // After Play the pulse runs again: at 1.1 s it is near 100, and a second later it is back
        // at 0.
        Wait(1.1f);
        Assert.InRange(x(pong), 85, 100);
        Wait(1);
        Assert.Equal(0, x(pong));
    }

    [Fact]
    public void SoundBankCombo()
    {
        SoundBank bank = global::SoundBank.Instance;
        RefAudioClip[] layers = { bank.music_slowDrum1, bank.music_slowBass1, bank.music_Highdrum1, bank.music_slowDrum2, bank.music_highbass1 };
        RefAudioClip[] combos = { bank.combo1, bank.Combo2, bank.Combo3, bank.Combo4 };
        bank.StartAllWhenEnterGame();
        bank.EnterCombo();
        // combo1 is expected to stop slowDrum2, and a later combo level to start it again. After
        // EnterCombo4, all four combos and slowDrum2 must be playing.
        Assert.False(Cfg(bank.music_slowDrum2).isPlaying);
        bank.EnterCombo2();
        bank.EnterCombo3();
        bank.EnterCombo4();
        Assert.All(combos.Append(bank.music_slowDrum2), c => Assert.True(Cfg(c).isPlaying));
        // Leaving from the fourth level must bring back all five layers and stop every combo.
        bank.LeaveCombo();
        Assert.All(layers, c => Assert.True(Cfg(c).isPlaying));
        Assert.All(combos.Append(bank.music_percus), c => Assert.False(Cfg(c).isPlaying)); // percus was not playing before
        // A second combo in the same game starts again at combo1 and again stops the layers.
        bank.EnterCombo();
        Assert.True(Cfg(bank.combo1).isPlaying);
        Assert.False(Cfg(bank.music_slowBass1).isPlaying);
        // A game that ends in a combo leaves the next game's first combo free to play.
        bank.StopGame();
        bank.StartAllWhenEnterGame();
        bank.EnterCombo();
        Assert.True(Cfg(bank.combo1).isPlaying);
        Assert.False(Cfg(bank.music_slowBass1).isPlaying);
    }
}
