/*
 * Drives a running game through the shared RunTest helpers (StartRun, Wait, Engine.Frame, Miss,
 * Click) and checks four rule sets by reading live state and ScreenText. The rule sets are the
 * countdown timer, a three-slot object pool, the joining and streaming of curve sectors, and the
 * overheat bar with the pro HUD. Time only advances through Wait or Engine.Frame, so each
 * assertion reflects exactly the frames stepped before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TimerTests : RunTest
{
    [Fact]
    public void TimerCountsDownTakesAddedTimeAndPauses()
    {
        StartRun();
        Timer t = P.timer;
        float left = t.secondes;
        Wait(1);
        Assert.Equal(left - 1, t.secondes, 3);

        left = t.secondes;
        float percent = t.getPourcent();
        t.addTime(5);
        Assert.Equal(left + 5, t.secondes);
        // The on-screen line must match the timer's own string form exactly, trimmed, so label and
        // ToString stay in step.
        Assert.Equal("timeLabel: " + t, ScreenText().Split('\n').First(l => l.Contains("timeLabel")).Trim());
        Assert.True(t.getPourcent() > percent && t.getPourcent() <= 100, "added time extends the bar, never past full");

        t.pause();
        left = t.secondes;
        Wait(1);
        Assert.Equal(left, t.secondes);
        t.start();
        Wait(1);
        // One second of waiting removes only 0.98, which implies 0.02 s frames under this
        // stepping.
        Assert.Equal(left - 0.98f, t.secondes, 3); // the first frame after start counts nothing

        // Adding the difference sets the remaining time to 9.5. After 0.1 s it is 9.4, and the
        // label shows two-digit whole seconds.
        t.addTime(9.5f - t.secondes);
        Wait(0.1f);
        Assert.Contains("timeLabel: 09 s", ScreenText());
        // With 0.1 s left, a 0.2 s wait expires the timer, which switches the HUD to Continue and
        // stops any further countdown.
        t.addTime(0.1f - t.secondes);
        Wait(0.2f);
        Assert.Equal(AllScreens.Continue, HudManager.Instance.current);
        Assert.Contains("timeLabel: 00 s", ScreenText());
        left = t.secondes;
        Wait(0.5f);
        Assert.Equal(left, t.secondes);
    }
}

public class ObjectSpawnerTests : RunTest
{
    [Fact]
    public void ObjectSpawnerReusesDeletedObjectsAfterClean()
    {
        GameObject root = new GameObject("pool");
        ObjectSpawner<Cube> pool = new ObjectSpawner<Cube>(3, C.prefab.gameObject, root.transform);
        Cube a = pool.Allocate(), b = pool.Allocate(), c = pool.Allocate();
        Assert.Equal(3, new[] { a, b, c }.Distinct().Count());
        Assert.All(new[] { a, b, c }, k => Assert.True(!k.Deleted && k.gameObject.activeSelf && k.transform.parent == root.transform));
        // The pool never grows beyond its capacity of three.
        Assert.Same(a, pool.Allocate()); // a full pool hands out its first object again
        Assert.Equal(3, pool.Count);

        // Deleting deactivates the object at once, but the pool count only drops on Clean.
        b.Deleted = true;
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(3, pool.Count);
        pool.Clean();
        Assert.Equal(2, pool.Count);
        Assert.Same(b, pool.Allocate());
        Assert.True(b.gameObject.activeSelf);

        a.Deleted = b.Deleted = true;
        pool.Clean();
        Assert.Equal(1, pool.Count);
        // Both outputs are sorted by hash code, so the check ignores which freed object is handed
        // out first.
        Assert.Equal(new[] { a, b }.OrderBy(k => k.GetHashCode()), new[] { pool.Allocate(), pool.Allocate() }.OrderBy(k => k.GetHashCode()));
        a.Deleted = b.Deleted = c.Deleted = true;
        pool.Clean();
        Assert.Equal(0, pool.Count);
        Assert.Contains(pool.Allocate(), new[] { a, b, c });
        // Still three children, so no allocation instantiated a new object.
        Assert.Equal(3, root.transform.childCount);
    }
}

public class CurveTests : RunTest
{
    /// <summary>
    /// Checks neighbouring sectors, skipping the last pair: consecutive indices and spacing of
    /// twice the radius. It also checks that the control points mirror across each join, so the
    /// tangent is continuous. The optional check compares the end and start second-difference terms
    /// of the cubic segments, which makes curvature continuous.
    /// </summary>
    static void AssertJoins(Curve c, bool secondDerivative)
    {
        for (int i = 0; i + 2 < c.sectors.Count; i++)
        {
            Curve.Sector s = c.sectors[i], n = c.sectors[i + 1];
            Assert.Equal(i + 1, n.index);
            Assert.Equal(2 * c.defaultSecorRadius, Vector3.Distance(s.position, n.position), 3);
            Assert.True(((n.position - s.control2) - (n.control1 - n.position)).magnitude < 1e-3f, "segment " + i + " leaves in the direction it came in");
            if (secondDerivative)
                Assert.True(((s.control1 - 2 * s.control2 + n.position) - (n.position - 2 * n.control1 + n.control2)).magnitude < 1e-2f, "segment " + i + " bends on smoothly");
        }
    }

    [Fact]
    public void CurveSegmentsJoinAndAddedSectorsContinueThem()
    {
        Curve c = C;
        Assert.Equal(c.defaultMaxSectors + 1, c.sectors.Count);
        AssertJoins(c, true);
        int old = c.sectors.Count;
        // The last two sectors are left out because appending may reshape them. Only earlier
        // points must stay unchanged.
        Vector3[] kept = c.sectors.Take(old - 2).SelectMany(s => new[] { s.position, s.control1, s.control2 }).ToArray();
        c.AddNSectorsToCurve(40);
        Assert.Equal(old + 40, c.sectors.Count);
        Assert.All(c.sectors, s => Assert.Same(c, s.owner));
        // After appending, only tangent continuity is required at the joins.
        AssertJoins(c, false);
        Assert.Equal(kept, c.sectors.Take(old - 2).SelectMany(s => new[] { s.position, s.control1, s.control2 }).ToArray());
    }

    [Fact]
    public void CurveFillsSectorsAheadAndEmptiesThemBehind()
    {
        StartRun();
        Curve c = C;
        int start = c.currentSector;
        c.defaultSpeed = 0.8f;
        // Steps up to 400 frames, until the curve has moved two sectors forward.
        for (int i = 0; i < 400 && c.currentSector < start + 2; i++) Engine.Frame();
        int cur = c.currentSector;
        Assert.Equal(start + 2, cur);
        Assert.True(c.sectors.Count - cur >= 10, "sectors are added ahead");
        for (int i = cur; i < cur + c.defaultVisSector; i++)
        {
            Curve.Sector s = c.sectors[i];
            Assert.True(s.enabled);
            // Cube counts per visible sector lie between x and y-1.
            Assert.InRange(s.cubes.Count, (int)c.defaultCubeBySector.x, (int)c.defaultCubeBySector.y - 1);
            Assert.All(s.cubes, k => Assert.True(!k.Deleted && k.gameObject.activeSelf));
            Assert.NotEmpty(s.targets);
            Assert.All(s.targets, t => Assert.True(!t.Deleted && t.gameObject.activeSelf));
        }
        Assert.False(c.sectors[cur + c.defaultVisSector].enabled);
        for (int i = 0; i < cur; i++)
        {
            Assert.False(c.sectors[i].enabled);
            // Sectors behind the current one are disabled and have released their cube lists.
            Assert.Null(c.sectors[i].cubes);
        }
        int shown = c.sectors.Where(s => s.enabled).Sum(s => s.cubes.Count);
        // Every Cube in the scene belongs to an enabled sector.
        Assert.Equal(shown, Object.FindObjectsOfType<Cube>().Length);
    }
}

public class OverheatBarRuleTests : RunTest
{
    [Fact]
    public void OverheatBarColoursPauseOverflowAndProHud()
    {
        HudManager.Instance.useProHud.val = true;
        StartRun();
        SurchauffeBar bar = SurchauffeBar.Instance;
        Assert.Equal(10, bar.barresPro.Count(b => b.gameObject.activeSelf));
        // Three misses give state 3. Pausing freezes it, and 0.55 s after resume it has dropped
        // one step.
        for (int i = 0; i < 3; i++) Miss();
        Wait(0.1f);
        Assert.Equal(3, bar.CurrentState);
        Click("GameProHud.PauseClicked", "false");
        Wait(1);
        Assert.Equal(3, bar.CurrentState);
        Click("PauseHud.ResumeClicked");
        Wait(0.55f);
        Assert.Equal(2, bar.CurrentState);

        // From state 2, eight more misses stop at the maximum of 10.
        for (int i = 0; i < 8; i++) Miss();
        Wait(0.1f);
        Assert.Equal(10, bar.CurrentState);
        Assert.True(GameProHud.Instance.surchauffeLabel.gameObject.activeSelf);
        // At full state, pro segment i uses colour 5 + i.
        Assert.Equal(bar.Colors[5], bar.barresPro[0].color);
        Assert.Equal(bar.Colors[14], bar.barresPro[9].color);
        Assert.Equal(bar.Colors[14], bar.barres[9].color);
        Miss();
        Wait(0.1f);
        Assert.Equal(10, bar.CurrentState);
        // A miss at full does not delay the reset: 2 s after reaching full, the bar returns to 0
        // and whitens.
        Wait(1.9f);
        Assert.Equal(0, bar.CurrentState);
        Assert.False(GameProHud.Instance.surchauffeLabel.gameObject.activeSelf);
        Assert.All(bar.barresPro.Take(10), b => Assert.Equal(Color.white, b.color));
    }
}
