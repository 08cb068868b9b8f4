/*
 * Builds a random chain of points joined by cubic Bezier segments, moves a follower camera and a
 * second object, cubeKiller, along it, and fills the sectors near the camera with pooled cubes and
 * targets. Generate lays out the points and ComputeBezier solves each segment's two control
 * points; AddNSectorsToCurve later appends points and re-solves only the tail. Each physics step
 * advances a fractional position within a sector by the speed from ComputeSpeed, and crossing 1.0
 * moves on to the next sector. When the camera changes sector, the sectors it left are hidden, the
 * ones ahead are shown and the killer is restarted. The camera only starts once the killer,
 * running five times faster at first, has reached a hidden sector; Update then places both objects
 * on their segments.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity calls Start, Update and FixedUpdate, and each of them returns early unless CanRun finds
/// the curve, the follower camera and the cube prefab set.
/// </summary>
public class Curve : MonoBehaviour
{
    [Header("Parameters")]
    public int defaultMaxSectors = 10;
    /// <summary>
    /// Used as each sector's radius, the half-size of the box its cubes are scattered in, and
    /// doubled as the straight-line distance between consecutive points.
    /// </summary>
    public float defaultSecorRadius = 10.0f;
    /// <summary>
    /// Degree ranges for the random angles of each new point: the X angle turns the step sideways
    /// and the Y angle tilts it up or down.
    /// </summary>
    public Vector2 defaultXAngleRange = new Vector2(-60.0f, 60.0f);
    public Vector2 defaultYAngleRange = new Vector2(-60.0f, 60.0f);

    [Header("Follower")]
    public Camera follower;
    /// <summary>
    /// Sectors per second before bonuses; ComputeSpeed caps the base plus bonuses at 0.8, so with
    /// 2.0 and no bonuses the cap applies.
    /// </summary>
    public float defaultSpeed = 2.0f;
    /// <summary>
    /// Number of sectors shown from the camera's sector forward, counting it, and also how many are
    /// hidden backward when a sector is finished.
    /// </summary>
    public int defaultVisSector = 3;
    public int defaultLookAtSector = 3;
    public float defaultSmoothSpeed = 2.0f;

    [Header("Blocs")]
    public Cube prefab;
    /// <summary>
    /// Initial capacity handed to the cube ObjectSpawner in Start.
    /// </summary>
    public int defaultCubeCapacity = 2000;
    /// <summary>
    /// Seconds between ClipCubes calls while the camera moves; nextClipping is reset to this value.
    /// </summary>
    public float defaultClipThreshold = 1.0f;
    /// <summary>
    /// Cube count per shown sector comes from the integer RndRange, whose upper bound is exclusive,
    /// so 100 to 499 with these values.
    /// </summary>
    public Vector2 defaultCubeBySector = new Vector2(100.0f, 500.0f);
    /// <summary>
    /// Each cube takes one of these sizes at random and is then scaled by 0.35 in Sector.OnEnable.
    /// </summary>
    private List<Vector3> cubesScales = new List<Vector3>() {
        new Vector3(2.000000f, 2.000000f, 2.000000f),
        new Vector3(1.276304f, 7.089320f, 1.484156f),
        new Vector3(3.318390f, 1.417864f, 1.187324f),
        new Vector3(2.000000f, 4.200001f, 3.800001f),
        new Vector3(1.120000f, 1.120000f, 1.120000f),
        new Vector3(2.169716f, 8.507184f, 0.8904942f),
        new Vector3(0.638152f, 6.7420783f, 0.7420782f),
        new Vector3(0.638152f, 7.798252f, 2.745689f),
        new Vector3(5.207320f, 9.357902f, 2.564621f),
        new Vector3(3.800000f, 4.560001f, 2.016001f)
    };
    /// <summary>
    /// Euler ranges in degrees for each cube; with the X and Z ranges at zero only the Y turn
    /// varies, by up to 45 degrees either way.
    /// </summary>
    public Vector2 defaultCubeRotationX = new Vector2(0.0f, 0.0f);
    public Vector2 defaultCubeRotationY = new Vector2(-45.0f, 45.0f);
    public Vector2 defaultCubeRotationZ = new Vector2(0.0f, 0.0f);

    [HideInInspector]
    public List<Sector> sectors;
    /// <summary>
    /// Index of the segment the camera is on, which runs from this sector's point to the next
    /// one's.
    /// </summary>
    public int currentSector;
    /// <summary>
    /// Fraction from 0 to 1 of the way along the current segment; the overshoot past 1.0 is carried
    /// into the next segment.
    /// </summary>
    private float currentPos;
    /// <summary>
    /// Countdown in seconds until the next ClipCubes call.
    /// </summary>
    private float nextClipping;
    private ObjectSpawner<Cube> spawner;

    /// <summary>
    /// Moved along the same curve as the camera by UpdateKillerPos, with its own sector index and
    /// fraction below.
    /// </summary>
    public GameObject cubeKiller;
    private int killerCurrentSector;
    private float killerCurrentPos;
    /// <summary>
    /// Cleared when the killer reaches a hidden sector; set again each time the camera enters a new
    /// sector.
    /// </summary>
    private bool killerRunning;
    /// <summary>
    /// Stays false until the killer first reaches a hidden sector; until then the camera does not
    /// move and the killer runs at five times speed.
    /// </summary>
    private bool FirstCleaningDone;

    [Header("Targets")]
    public Target targetPrefab;
    public Target targetBonusPrefab;
    public int defaultTargetCapacity = 100;
    /// <summary>
    /// Starting range of targets per sector; copied into currentTargetPerSectors, which
    /// SectorPassed narrows.
    /// </summary>
    public Vector2 TargetPerSector = new Vector2(20.0f, 40.0f);
    /// <summary>
    /// Minimum and maximum distance of a target from its point on the curve; x must not exceed y,
    /// or the placement loop in OnEnable can accept no draw.
    /// </summary>
    public Vector2 DistanceCurveTarget = new Vector2(5.0f, 25.0f);

    [Tooltip("Everytime the player ride This amount of sector, we will reduce the amount og target that we can add to next sectors")]
    public int DecreaseTargetRate = 4;

    [Tooltip("How much we will decrease amount of target")]
    public int DecreaseTargetCount = 4;

    [Tooltip("The minimum amount of target per sector")]
    public int MinimumTargetCount = 10;

    private ObjectSpawner<Target> targetSpawner;
    private ObjectSpawner<Target> targetBonusSpawner;

    /// <summary>
    /// Sectors passed since the last narrowing of the target range; SectorPassed resets it to 0
    /// every DecreaseTargetRate sectors.
    /// </summary>
    private int nbSectors = 0;

    /// <summary>
    /// Rise in speed needed to pass each speed gate.
    /// </summary>
    private float speedStep = 0.05f;
    /// <summary>
    /// -1 means no gate has been set yet; the first in-game FixedUpdate sets it from the current
    /// speed.
    /// </summary>
    public float NextSpeedGate = -1;
    private float LastSpeedGateTime;
    /// <summary>
    /// Target range used when a sector is shown; starts as TargetPerSector and only shrinks until
    /// reset restores it.
    /// </summary>
    private Vector2 currentTargetPerSectors;

    /// <summary>
    /// Generate must run first because CanRun checks sectors; the pools must exist before
    /// EnableSectors, since showing a sector allocates cubes and targets from them.
    /// </summary>
    public void Start()
    {
        Generate();

        // Generate always sets sectors, so only a missing follower or prefab stops setup here, and
        // the spawners then stay null.
        if (!CanRun())
        {
            return;
        }

        spawner = new ObjectSpawner<Cube>(defaultCubeCapacity, prefab.gameObject, transform);
        targetSpawner = new ObjectSpawner<Target>(defaultTargetCapacity, targetPrefab.gameObject, transform);
        targetBonusSpawner = new ObjectSpawner<Target>(defaultTargetCapacity, targetBonusPrefab.gameObject, transform);

        // Sector.OnEnable reaches the pools and settings through owner, so every sector needs it
        // before any sector is shown.
        UpdateOwner();

        currentSector = 0;
        currentPos = 0;

        killerCurrentSector = 0;
        killerCurrentPos = 0;

        // The killer moves from the first step while the camera waits for FirstCleaningDone.
        killerRunning = true;

        currentTargetPerSectors = TargetPerSector;
        // Shows sectors 0 to defaultVisSector - 1, which spawns their cubes and targets.
        EnableSectors(currentSector, defaultVisSector, true);
        UpdatePos();
        UpdateKillerPos();
    }

    /// <summary>
    /// Only places the objects; their positions along the curve advance in FixedUpdate.
    /// </summary>
    public void Update()
    {
        if (!CanRun())
        {
            return;
        }

        // The camera keeps its Start placement until the first killer pass ends.
        if (FirstCleaningDone)
            UpdatePos();
        if (killerRunning)
            UpdateKillerPos();
    }

    public void ClipCubes()
    {
    }

    public void FixedUpdate()
    {
        if (!CanRun())
        {
            return;
        }

        // Inside FixedUpdate Unity returns the fixed time step here.
        float delta = Time.deltaTime;

        // Speed is in sectors per second because positions are fractions of one segment; at 0.8 a
        // segment takes 1.25 s.
        float currentspeed = ComputeSpeed();

        // move killer
        if (killerRunning)
        {

            // At a speed of 0.8 the first pass covers 4 sectors per second.
            if (!FirstCleaningDone)//go fast at first
                killerCurrentPos += currentspeed * 5 * delta;
            else
                killerCurrentPos += currentspeed * delta;

            // Moving into the next segment keeps the overshoot, e.g. 1.03 becomes 0.03.
            if (killerCurrentPos >= 1.0f)
            {
                killerCurrentPos -= 1.0f;
                killerCurrentSector++;

                // Wraps on reaching the last index, whose sector gets no control points from
                // ComputeBezier; with 11 sectors the killer goes from 9 back to 0.
                if (killerCurrentSector >= sectors.Count - 1)
                {
                    killerCurrentSector = 0;
                }
                // With defaultVisSector 3 the first pass reaches sector 3, the first one Start
                // left hidden, and steps back to 2.
                if (!sectors[killerCurrentSector].enabled) // we catch up with the player
                {
                    if (!FirstCleaningDone)//we finished the first cleaning
                        FirstCleaningDone = true;


                    killerRunning = false;
                    // Leaves the killer on the last shown sector, where the next pass resumes when
                    // the camera changes sector.
                    killerCurrentSector -= 1; // recule d'une case
                }

            }
        }




        // move player follower
        if (FirstCleaningDone)
        {
            currentPos += currentspeed * delta;
            if (currentPos >= 1.0f)
            {
                // With a negative count EnableSectors walks backward, so with defaultVisSector 3
                // this hides the finished sector and the two before it, wrapping through modulo;
                // already hidden ones are left as they are.
                EnableSectors(currentSector, -defaultVisSector, false); // one we completed the sector we can disable it

                currentPos -= 1.0f;
                currentSector++;

                // Sectors only count toward narrowing the target range while the player is in
                // game.
                if (Player.Instance.isInGame)
                {
                    SectorPassed();
                }

                if (currentSector >= sectors.Count - 1)
                {     // if we reached the end of the spline, we go back at the beginning
                    currentSector = 0;
                }

                // Shows the new sector and the ones after it; those already shown keep their
                // objects because SetVisibility ignores unchanged states.
                EnableSectors(currentSector, defaultVisSector, true); // enable the new ones
                // Grows the curve early: starting with 11 sectors, entering sector 2 leaves 9
                // ahead, so 40 are added and the list reaches 51.
                if (sectors.Count - currentSector < 10)
                {
                    AddNSectorsToCurve(40);
                }

                // The restarted killer moves ahead until it again reaches a hidden sector, which
                // keeps it at the far end of the shown sectors.
                killerRunning = true;
                spawner.Clean();
                targetSpawner.Clean();
                targetBonusSpawner.Clean();
            }

            // clipping
            nextClipping -= Time.deltaTime;
            // Calls ClipCubes once every defaultClipThreshold seconds, 1 s by default.
            if (nextClipping <= 0)
            {
                nextClipping = defaultClipThreshold;
                ClipCubes();
            }
        }

        #region coloration

        // Music and color state step up once speed has risen by speedStep since the last gate and
        // at least 15 s have passed.
        if (Player.Instance.isInGame && !Player.Instance.IsPaused)
        {
            // The first in-game step records a gate one step above the current speed, e.g. 0.8
            // gives 0.85.
            if (NextSpeedGate == -1)
            {
                NextSpeedGate = currentspeed + speedStep;
                LastSpeedGateTime = Time.time;
            }
            // This return ends FixedUpdate; nothing follows this region, so only the gate check is
            // skipped while timer.secondes is 10 or less.
            if (Player.Instance.timer.secondes <= 10)
                return;
            if (currentspeed >= NextSpeedGate && Time.time - LastSpeedGateTime >= 15 && !Player.Instance.isInAllert)
            {
                SoundManager.ins.IncreaseGameMusicState();
                Player.Instance.IncreaseGameColotState();
                // The gate rises by one step from its old value, so a speed several steps higher
                // still passes only one gate per 15 s.
                NextSpeedGate += speedStep;
                LastSpeedGateTime = Time.time;
            }
        }

        #endregion
    }

    #region Targets

    /// <summary>
    /// Restores the full target range that SectorPassed narrows; nbSectors keeps its count.
    /// </summary>
    public void reset() { currentTargetPerSectors = TargetPerSector; }

    /// <summary>
    /// Every DecreaseTargetRate sectors narrows both ends by DecreaseTargetCount; with the defaults
    /// 20-40 becomes 16-36 after 4 sectors and ends at 10-11.
    /// </summary>
    private void SectorPassed()
    {
        nbSectors++;
        if (nbSectors >= DecreaseTargetRate)
        {
            nbSectors = 0;
            currentTargetPerSectors[0] -= DecreaseTargetCount;
            currentTargetPerSectors[1] -= DecreaseTargetCount;

            if (currentTargetPerSectors[0] < MinimumTargetCount)
                currentTargetPerSectors[0] = MinimumTargetCount;

            // Keeping y one above x leaves the exclusive integer RndRange in OnEnable a non-empty
            // range, so 10-11 still yields 10 targets.
            if (currentTargetPerSectors[1] < MinimumTargetCount + 1)
                currentTargetPerSectors[1] = MinimumTargetCount + 1;
        }
    }

    #endregion Targets

    /// <summary>
    /// Returns 0 while paused, which stops the killer and the camera; otherwise caps base plus both
    /// bonuses at 0.8, and speed-bonus mode then adds defaultSpeed again, e.g. 0.8 + 2.0 = 2.8.
    /// </summary>
    public float ComputeSpeed()
    {
        if (Player.Instance.IsPaused)
        {
            return 0;
        }

        float speed = defaultSpeed + Player.Instance.getTimeBonusSpeed() + Player.Instance.getBonusSpeed();

        if (speed >= 0.8f)
        {
            speed = 0.8f;
        }

        if (Player.Instance.isInSpeedBonusMode)
            speed += defaultSpeed;
        return speed;
    }

    private bool CanRun()
    {
        if (sectors == null)
        {
            return false;
        }
        if (follower == null)
        {
            return false;
        }
        if (prefab == null)
        {
            return false;
        }
        return true;
    }

    private void UpdateOwner()
    {
        if (sectors == null)
        {
            return;
        }
        for (int i = 0; i < sectors.Count; i++)
        {
            sectors[i].owner = this;
        }
    }

    /// <summary>
    /// A positive count walks forward from index over count sectors and a negative one backward
    /// over -count sectors, both starting at index itself; index 5 with -3 touches 5, 4 and 3.
    /// </summary>
    private void EnableSectors(int index, int count, bool vis)
    {
        if (count < 0)
        {
            for (int i = 0; i > count; i--)
            {
                int sidx = modulo(index + i, sectors.Count);
                // modulo returns q for exact negative multiples, e.g. -11 with 11 sectors, and
                // this check skips such an index.
                if (sidx >= 0 && sidx < sectors.Count)
                {
                    sectors[sidx].SetVisibility(vis);
                }
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                int sidx = modulo(index + i, sectors.Count);
                if (sidx >= 0 && sidx < sectors.Count)
                {
                    sectors[sidx].SetVisibility(vis);
                }
            }
        }
    }

    /// <summary>
    /// Evaluates the current segment at currentPos for the camera's position and 0.1 further along
    /// for its look point, so the camera faces along the curve.
    /// </summary>
    private void UpdatePos()
    {
        Sector current = sectors[currentSector];
        // % maps the last sector onto the first; FixedUpdate wraps before reaching it, so next is
        // normally currentSector + 1.
        Sector next = sectors[(currentSector + 1) % sectors.Count];

        float s0 = currentPos;

        // cubic bezier
        Vector3 v1 = current.position;
        Vector3 v0 = current.control1;
        Vector3 v3 = current.control2;
        Vector3 v2 = next.position;
        Vector3 p0 = Cubic(v1, v0, v3, v2, s0);
        // Above 0.9 the look point is evaluated past 1, beyond this segment's end point.
        Vector3 l0 = Cubic(v1, v0, v3, v2, s0 + 0.1f);

        if(Player.Instance.isInGame)
        {
            // Measured before the assignment below, so it is the distance moved since the previous
            // placement.
            float distanceCap = Vector3.Distance( follower.transform.localPosition , p0);
            Player.Instance.UpdateDistance(distanceCap);

        }

        follower.transform.localPosition = p0;
        follower.transform.LookAt(l0);
    }

    /// <summary>
    /// Same Bezier placement as UpdatePos for the killer object, without reporting a distance.
    /// </summary>
    private void UpdateKillerPos()
    {
        Sector current = sectors[killerCurrentSector];
        Sector next = sectors[(killerCurrentSector + 1) % sectors.Count];

        float s0 = killerCurrentPos;

        // cubic bezier
        Vector3 v1 = current.position;
        Vector3 v0 = current.control1;
        Vector3 v3 = current.control2;
        Vector3 v2 = next.position;
        Vector3 p0 = Cubic(v1, v0, v3, v2, s0);
        Vector3 l0 = Cubic(v1, v0, v3, v2, s0 + 0.1f);

        cubeKiller.transform.localPosition = p0;
        cubeKiller.transform.LookAt(l0);

    }

    /// <summary>
    /// Sector 0 sits at this object's world position; each following point is one diameter from the
    /// previous one in a random direction.
    /// </summary>
    public void Generate()
    {
        // Converts the degree ranges to radians for Mathf.Sin and Mathf.Cos.
        float deg2rad = 0.017453294f;
        sectors = new List<Sector>();

        Sector current = new Sector(transform.position, defaultSecorRadius, 0);
        current.owner = this;
        sectors.Add(current);

        for (int i = 0; i < defaultMaxSectors; i++)
        {
            float xAngle = RndRange(defaultXAngleRange.x, defaultXAngleRange.y) * deg2rad;
            float yAngle = RndRange(defaultYAngleRange.x, defaultYAngleRange.y) * deg2rad;
            float diameter = defaultSecorRadius + defaultSecorRadius;
            // The step (d·sin x, -d·sin y·cos x, d·cos y·cos x) always has length d, 20 units with
            // radius 10; zero angles step straight along +Z.
            float nx = current.position.x + diameter * Mathf.Sin(xAngle);
            float ny = current.position.y - diameter * Mathf.Sin(yAngle) * Mathf.Cos(xAngle);
            float nz = current.position.z + diameter * Mathf.Cos(yAngle) * Mathf.Cos(xAngle);

            current = new Sector(new Vector3(nx, ny, nz), defaultSecorRadius, (i + 1));
            current.owner = this;
            sectors.Add(current);
        }

        ComputeBezier();
    }

    /// <summary>
    /// Sets control1 and control2 for segments 0 to n-1 so the Bezier chain is smooth at every
    /// inner point: it builds a tridiagonal system per coordinate with sub-diagonal a, diagonal b,
    /// super-diagonal c and right side r, solves it for control1 with the Thomas algorithm and
    /// derives control2. The last sector keeps only its position. Needs at least two sectors.
    /// </summary>
    private void ComputeBezier()
    {

        int n = sectors.Count - 1;
        // First row: 2·c1[0] + c1[1] = p[0] + 2·p[1], with no sub-diagonal term.
        sectors[0].a = new Vector3(0.0f, 0.0f, 0.0f);
        sectors[0].b = new Vector3(2.0f, 2.0f, 2.0f);
        sectors[0].c = new Vector3(1.0f, 1.0f, 1.0f);
        sectors[0].r = new Vector3(sectors[0].position.x + 2.0f * sectors[1].position.x,
                                      sectors[0].position.y + 2.0f * sectors[1].position.y,
                                      sectors[0].position.z + 2.0f * sectors[1].position.z);

        // Inner rows: c1[i-1] + 4·c1[i] + c1[i+1] = 4·p[i] + 2·p[i+1].
        for (int i = 1; i < n - 1; ++i)
        {
            sectors[i].a = new Vector3(1.0f, 1.0f, 1.0f);
            sectors[i].b = new Vector3(4.0f, 4.0f, 4.0f);
            sectors[i].c = new Vector3(1.0f, 1.0f, 1.0f);
            sectors[i].r = new Vector3(4.0f * sectors[i].position.x + 2.0f * sectors[i + 1].position.x,
                                         4.0f * sectors[i].position.y + 2.0f * sectors[i + 1].position.y,
                                         4.0f * sectors[i].position.z + 2.0f * sectors[i + 1].position.z);
        }

        // Last row: 2·c1[n-2] + 7·c1[n-1] = 8·p[n-1] + p[n]; written after the loop, and with only
        // two sectors it replaces row 0.
        sectors[n - 1].a = new Vector3(2.0f, 2.0f, 2.0f);
        sectors[n - 1].b = new Vector3(7.0f, 7.0f, 7.0f);
        sectors[n - 1].c = new Vector3(0.0f, 0.0f, 0.0f);
        sectors[n - 1].r = new Vector3(8.0f * sectors[n - 1].position.x + sectors[n].position.x,
                                          8.0f * sectors[n - 1].position.y + sectors[n].position.y,
                                          8.0f * sectors[n - 1].position.z + sectors[n].position.z);

        // Forward elimination subtracts m times the previous row, leaving each row with only its
        // diagonal and super-diagonal.
        for (int i = 1; i < n; ++i)
        {
            Vector3 m = new Vector3(sectors[i].a.x / sectors[i - 1].b.x,
                                      sectors[i].a.y / sectors[i - 1].b.y,
                                      sectors[i].a.z / sectors[i - 1].b.z);
            sectors[i].b = new Vector3(sectors[i].b.x + -m.x * sectors[i - 1].c.x,
                                         sectors[i].b.y + -m.y * sectors[i - 1].c.y,
                                         sectors[i].b.z + -m.z * sectors[i - 1].c.z);

            sectors[i].r = new Vector3(sectors[i].r.x + -m.x * sectors[i - 1].r.x,
                                         sectors[i].r.y + -m.x * sectors[i - 1].r.y,
                                         sectors[i].r.z + -m.x * sectors[i - 1].r.z);
        }

        // Back substitution starts at the last row, which has no super-diagonal term.
        sectors[n - 1].control1 = new Vector3(sectors[n - 1].r.x / sectors[n - 1].b.x,
                                                sectors[n - 1].r.y / sectors[n - 1].b.y,
                                                sectors[n - 1].r.z / sectors[n - 1].b.z);

        for (int i = n - 2; i >= 0; --i)
        {
            sectors[i].control1 = new Vector3((sectors[i].r.x - sectors[i].c.x * sectors[i + 1].control1.x) / sectors[i].b.x,
                                                (sectors[i].r.y - sectors[i].c.y * sectors[i + 1].control1.y) / sectors[i].b.y,
                                                (sectors[i].r.z - sectors[i].c.z * sectors[i + 1].control1.z) / sectors[i].b.z);
        }

        // Mirrors the next segment's control1 through the shared point, c2[i] = 2·p[i+1] -
        // c1[i+1], so the direction is continuous there.
        for (int i = 0; i < n - 1; ++i)
        {
            sectors[i].control2 = new Vector3(2.0f * sectors[i + 1].position.x - sectors[i + 1].control1.x,
                                                2.0f * sectors[i + 1].position.y - sectors[i + 1].control1.y,
                                                2.0f * sectors[i + 1].position.z - sectors[i + 1].control1.z);
        }

        // The final segment has no following control1, so control2 is the midpoint of the end
        // point and its own control1.
        sectors[n - 1].control2 = new Vector3(0.5f * (sectors[n].position.x + sectors[n - 1].control1.x),
                                                0.5f * (sectors[n].position.y + sectors[n - 1].control1.y),
                                                0.5f * (sectors[n].position.z + sectors[n - 1].control1.z));
    }

    #region AddNPoints
    // *************************
    // Add N new points to the curve when the player get close to the end
    // *************************

    public void AddNSectorsToCurve(int _n)
    {
        float deg2rad = 0.017453294f;
        // Count before appending; ComputeBezierPartial re-solves only from the old last segment
        // on.
        int previousLength = sectors.Count;
        // New points continue from the current last point with the same step as Generate.
        Sector current = sectors[sectors.Count - 1];

        int index = sectors.Count;
        for (int i = 0; i < _n; i++)
        {
            float xAngle = RndRange(defaultXAngleRange.x, defaultXAngleRange.y) * deg2rad;
            float yAngle = RndRange(defaultYAngleRange.x, defaultYAngleRange.y) * deg2rad;
            float diameter = defaultSecorRadius + defaultSecorRadius;
            float nx = current.position.x + diameter * Mathf.Sin(xAngle);
            float ny = current.position.y - diameter * Mathf.Sin(yAngle) * Mathf.Cos(xAngle);
            float nz = current.position.z + diameter * Mathf.Cos(yAngle) * Mathf.Cos(xAngle);

            // Numbering continues from the old count, e.g. 11 to 50 when 40 are added to 11; index
            // must match the list position because OnEnable looks sectors up by it.
            current = new Sector(new Vector3(nx, ny, nz), defaultSecorRadius, (i + index));
            current.owner = this;
            sectors.Add(current);
        }

        ComputeBezierPartial(previousLength, _n);
    }

    /// <summary>
    /// Rewrites rows from beginningIndex - 2, the old last row, as inner rows and re-solves to the
    /// new end; earlier rows keep their eliminated b and r, read here as row i - 1, so
    /// beginningIndex must be at least 3. With 11 sectors plus 40, rows 9 to 48 are rebuilt and row
    /// 49 is the new last row.
    /// </summary>
    private void ComputeBezierPartial(int beginningIndex, int numberOfNew)
    {
        int n = sectors.Count - 1;

        for (int i = beginningIndex - 2; i < n - 1; ++i)
        {
            sectors[i].a = new Vector3(1.0f, 1.0f, 1.0f);
            sectors[i].b = new Vector3(4.0f, 4.0f, 4.0f);
            sectors[i].c = new Vector3(1.0f, 1.0f, 1.0f);
            sectors[i].r = new Vector3(4.0f * sectors[i].position.x + 2.0f * sectors[i + 1].position.x,
                                         4.0f * sectors[i].position.y + 2.0f * sectors[i + 1].position.y,
                                         4.0f * sectors[i].position.z + 2.0f * sectors[i + 1].position.z);
        }

        sectors[n - 1].a = new Vector3(2.0f, 2.0f, 2.0f);
        sectors[n - 1].b = new Vector3(7.0f, 7.0f, 7.0f);
        sectors[n - 1].c = new Vector3(0.0f, 0.0f, 0.0f);
        sectors[n - 1].r = new Vector3(8.0f * sectors[n - 1].position.x + sectors[n].position.x,
                                          8.0f * sectors[n - 1].position.y + sectors[n].position.y,
                                          8.0f * sectors[n - 1].position.z + sectors[n].position.z);

        for (int i = beginningIndex - 2; i < n; ++i)
        {
            Vector3 m = new Vector3(sectors[i].a.x / sectors[i - 1].b.x,
                                      sectors[i].a.y / sectors[i - 1].b.y,
                                      sectors[i].a.z / sectors[i - 1].b.z);
            sectors[i].b = new Vector3(sectors[i].b.x + -m.x * sectors[i - 1].c.x,
                                         sectors[i].b.y + -m.y * sectors[i - 1].c.y,
                                         sectors[i].b.z + -m.z * sectors[i - 1].c.z);

            sectors[i].r = new Vector3(sectors[i].r.x + -m.x * sectors[i - 1].r.x,
                                         sectors[i].r.y + -m.x * sectors[i - 1].r.y,
                                         sectors[i].r.z + -m.x * sectors[i - 1].r.z);
        }

        sectors[n - 1].control1 = new Vector3(sectors[n - 1].r.x / sectors[n - 1].b.x,
                                                sectors[n - 1].r.y / sectors[n - 1].b.y,
                                                sectors[n - 1].r.z / sectors[n - 1].b.z);

        // Back substitution stops at beginningIndex - 1, so control1 at beginningIndex - 2 and
        // before keeps its earlier value, while control2 from beginningIndex - 2 on is rebuilt
        // below.
        for (int i = n - 2; i >= beginningIndex - 1; --i)
        {
            sectors[i].control1 = new Vector3((sectors[i].r.x - sectors[i].c.x * sectors[i + 1].control1.x) / sectors[i].b.x,
                                                (sectors[i].r.y - sectors[i].c.y * sectors[i + 1].control1.y) / sectors[i].b.y,
                                                (sectors[i].r.z - sectors[i].c.z * sectors[i + 1].control1.z) / sectors[i].b.z);
        }

        for (int i = beginningIndex - 2; i < n - 1; ++i)
        {
            sectors[i].control2 = new Vector3(2.0f * sectors[i + 1].position.x - sectors[i + 1].control1.x,
                                                2.0f * sectors[i + 1].position.y - sectors[i + 1].control1.y,
                                                2.0f * sectors[i + 1].position.z - sectors[i + 1].control1.z);
        }

        sectors[n - 1].control2 = new Vector3(0.5f * (sectors[n].position.x + sectors[n - 1].control1.x),
                                                0.5f * (sectors[n].position.y + sectors[n - 1].control1.y),
                                                0.5f * (sectors[n].position.z + sectors[n - 1].control1.z));
    }

    #endregion AddNPoints

    #region Utils

    /// <summary>
    /// Collects the current sector if shown, then consecutive shown sectors forward and then
    /// backward, stopping at the first hidden one or at either end of the list without wrapping.
    /// </summary>
    public List<Sector> GetActivatedSectors()
    {
        List<Sector> activated = new List<Sector>();
        if (sectors[currentSector].enabled)
        {
            activated.Add(sectors[currentSector]);
        }
        int i = 1;
        for (; currentSector + i < sectors.Count && sectors[currentSector + i].enabled; i++)
        {
            activated.Add(sectors[currentSector + i]);
        }
        i = 1;
        for (; currentSector - i >= 0 && sectors[currentSector - i].enabled; i++)
        {
            activated.Add(sectors[currentSector - i]);
        }
        return activated;
    }

    private static int Min(int v0, int v1)
    {
        return v0 < v1 ? v0 : v1;
    }

    private static int Max(int v0, int v1)
    {
        return v0 > v1 ? v0 : v1;
    }

    /// <summary>
    /// Bernstein form (1-s)³·v1 + 3(1-s)²s·v0 + 3(1-s)s²·v3 + s³·v2: s0 of 0 gives v1, 1 gives v2,
    /// and at 0.5 the weights are 0.125, 0.375, 0.375, 0.125.
    /// </summary>
    private static float Cubic(float v1, float v0, float v3, float v2, float s0)
    {
        float s1 = 1.0f - s0;
        float a = v1 * s1 * s1 * s1;
        float b = v0 * s1 * s1 * s0 * 3.0f;
        float c = v3 * s1 * s0 * s0 * 3.0f;
        float d = v2 * s0 * s0 * s0;
        return a + b + c + d;
    }

    private static Vector3 Cubic(Vector3 v1, Vector3 v0, Vector3 v3, Vector3 v2, float s0)
    {
        float x = Cubic(v1.x, v0.x, v3.x, v2.x, s0);
        float y = Cubic(v1.y, v0.y, v3.y, v2.y, s0);
        float z = Cubic(v1.z, v0.z, v3.z, v2.z, s0);
        return new Vector3(x, y, z);
    }

    private static float Lerp(float v0, float v1, float t)
    {
        return (v0 * (1.0f - t)) + (v1 * t);
    }

    private static Vector3 Lerp(Vector3 v0, Vector3 v1, float t)
    {
        float x = (v0.x * (1.0f - t)) + (v1.x * t);
        float y = (v0.y * (1.0f - t)) + (v1.y * t);
        float z = (v0.z * (1.0f - t)) + (v1.z * t);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Random.value includes 0 and 1, so min and max are both possible.
    /// </summary>
    private static float RndRange(float min, float max)
    {
        float r = Random.value;
        return r * (max - min) + min;
    }

    /// <summary>
    /// Unity's integer Random.Range excludes max, so 0 and Count give a valid list index.
    /// </summary>
    private static int RndRange(int min, int max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// C# % keeps the dividend's sign, so negatives are shifted up, e.g. -1 with 11 gives 10; -11
    /// with 11 gives 11.
    /// </summary>
    private static int modulo(int v, int q)
    {
        if (v < 0)
        {
            return q + v % q;
        }
        return v % q;
    }

    #endregion Utils

    /// <summary>
    /// One curve point plus the segment from it to the next point; enabled tells whether its cubes
    /// and targets are spawned.
    /// </summary>
    [System.Serializable]
    public class Sector
    {
        /// <summary>
        /// Must equal the sector's position in owner.sectors, since OnEnable finds itself and its
        /// neighbours by it.
        /// </summary>
        public int index;
        public Vector3 position; // control point
        public Vector3 control1; // bezier control point #1
        public Vector3 control2; // bezier control point #2
        public bool enabled;
        public float radius;
        [System.NonSerialized]
        public List<Cube> cubes;
        public List<Target> targets;
        [System.NonSerialized]
        public Curve owner;

        // for bezier curve interpolation
        [System.NonSerialized]
        public Vector3 a;
        /// <summary>
        /// a, b, c and r hold this sector's row of the tridiagonal system; after a solve b and r
        /// keep the eliminated values that ComputeBezierPartial reuses.
        /// </summary>
        [System.NonSerialized]
        public Vector3 b;
        [System.NonSerialized]
        public Vector3 c;
        [System.NonSerialized]
        public Vector3 r;

        public Sector() { }

        public Sector(Vector3 pPosition, float pRadius, int pindex)
        {
            position = pPosition;
            radius = pRadius;
            index = pindex;
        }

        /// <summary>
        /// Returning early on an unchanged state keeps repeated calls from spawning a second set of
        /// objects.
        /// </summary>
        public void SetVisibility(bool value)
        {
            if (enabled == value)
            {
                return;
            }
            if (value)
            {
                OnEnable();
            }
            else
            {
                OnDisable();
            }
        }

        /// <summary>
        /// A cube is visible when its viewport x and y lie between -1.5 and 1.5 and z is not
        /// negative, i.e. in front of the camera; the screen spans 0 to 1, so this takes in 1.5
        /// screens to the left or below and half a screen to the right or above.
        /// </summary>
        public void ClipCubes(Camera cam)
        {
            if (cubes == null)
                return;

            for (int i = 0, c = cubes.Count; i < c; i++)
            {
                Cube cube = cubes[i];
                Vector3 cubePos = cube.position;

                Vector3 p = cam.WorldToViewportPoint(cubePos);

                if (p.x > 1.5f || p.x < -1.5f || p.y > 1.5f
                    || p.y < -1.5f || p.z < 0.0f)
                {
                    cube.Visible = false;
                }
                else
                {
                    cube.Visible = true;
                }
            }
        }

        /// <summary>
        /// Fills the sector: a random number of cubes in a box of side 2·radius around position,
        /// then targets near random points on the segment to the next sector.
        /// </summary>
        private void OnEnable()
        {
            enabled = true;
            cubes = new List<Cube>();

            // Range(0, 3) yields 0, 1 or 2, so about one sector in three gets moving cubes and
            // targets.
            bool alive = Random.Range(0, 3) == 1;
            int nbCube = RndRange((int)owner.defaultCubeBySector.x, (int)owner.defaultCubeBySector.y);

            for (int i = 0; i < nbCube; i++)
            {
                Cube cube = owner.spawner.Allocate();

                float px = RndRange(-radius, radius);
                float py = RndRange(-radius, radius);
                float pz = RndRange(-radius, radius);

                Vector3 scale = owner.cubesScales[RndRange(0, owner.cubesScales.Count)];

                float rx = RndRange(owner.defaultCubeRotationX.x, owner.defaultCubeRotationX.y);
                float ry = RndRange(owner.defaultCubeRotationY.x, owner.defaultCubeRotationY.y);
                float rz = RndRange(owner.defaultCubeRotationZ.x, owner.defaultCubeRotationZ.y);

                cube.position = new Vector3(position.x + px, position.y + py, position.z + pz);
                cube.scale = scale * 0.35f;
                cube.rotation = Quaternion.Euler(rx, ry, rz);
                // Position, scale and rotation are set on the cube before Init, and the transform
                // is then copied from those same values.
                cube.Init();
                if (alive)
                    cube.StartMoving();

                Transform trans = cube.transform;
                trans.localPosition = cube.position;
                trans.localScale = cube.scale;
                trans.localRotation = cube.rotation;
                cubes.Add(cube);
            }

            //Target Apparition
            targets = new List<Target>();
            // Drawn from the current narrowed range, e.g. 20 to 39 at the start.
            int nbTarget = RndRange((int)owner.currentTargetPerSectors.x, (int)owner.currentTargetPerSectors.y);

            // Sector 0 uses itself as its previous sector.
            Sector previous = owner.sectors[(index - 1 ) < 0 ? 0 : index - 1];
            Sector current = owner.sectors[index];
            Sector next = owner.sectors[(index + 1) % owner.sectors.Count];

            Vector3 v1 = previous.position;
            Vector3 v2 = current.position;
            Vector3 v3 = next.position;

            int currentNumberofBonusTarget = 0;
            int numberOfBonus = 0;

            for (int i = 0; i < nbTarget; i++)
            {
                float s = RndRange( 0.0f,1.0f);

                Vector3 pointOnCurve = Vector3.zero;

                if (s < 0.0f)
                {
                    if (index > 0)
                    {
                        pointOnCurve = Cubic(v1, previous.control1, previous.control2, v2, s);
                    }
                }
                else
                {
                    // For the last sector the point stays zero, so it gets no targets.
                    if (index < owner.sectors.Count - 1)
                    {
                        pointOnCurve = Cubic(v2, current.control1, current.control2, v3, s);
                    }
                }

                // A point exactly at the origin counts as not found and no target is placed.
                if (pointOnCurve != Vector3.zero)//found a point on the curve
                {
                    //we randomize if it's a target or a bonus target  => 10 targets => 8 normal 2bonuses for instance
                    Target target;

                    // The first SpecialTargetPerSector targets placed come from the bonus pool; of
                    // those, the first BonusRepartition get a bonus type and the rest a malus
                    // type, e.g. 3 and 2 give two bonuses then one malus.
                    if (currentNumberofBonusTarget < ValuesManager.Instance.SpecialTargetPerSector)
                    {
                        currentNumberofBonusTarget++;
                        target = owner.targetBonusSpawner.Allocate();

                        if (numberOfBonus < ValuesManager.Instance.BonusRepartition)
                        {
                            numberOfBonus++;
                            // Range excludes its upper bound: 5 allows types 0 to 4, 4 only 0 to
                            // 3.
                            int random = 5;
                            if (!alive)
                                random = 4;//no freeze bonus if cubes are not moving
                            int randomType = UnityEngine.Random.Range(0, random);

                            if (randomType == 0)
                                target.type = TargetType.ScoreTarget;
                            else if (randomType == 1)
                                target.type = TargetType.ScaleTarget;
                            else if (randomType == 2)
                                target.type = TargetType.TimeTarget;
                            else if (randomType == 3)
                                target.type = TargetType.StopTimeTarget;
                            else if (randomType == 4)
                                target.type = TargetType.FreezeTarget;
                        }
                        else
                        {
                            // Values 0 to 4, one for each malus type.
                            int randomType = UnityEngine.Random.Range(0, 5);

                            if (randomType == 0)
                                target.type = TargetType.Surchauffe;
                            else if (randomType == 1)
                                target.type = TargetType.ScaleDownTarget;
                            else if (randomType == 2)
                                target.type = TargetType.LoseTimeTarget;
                            else if (randomType == 3)
                                target.type = TargetType.SlowCamTarget;
                            else if (randomType == 4)
                                target.type = TargetType.IncreaseItemMove;
                        }
                            // Runs after the type is set, for bonus and malus types alike.
                            target.UpdateMaterial();
                    }
                    else
                    {
                        target = owner.targetSpawner.Allocate();
                    }



                    float RndX, RndY, RndZ;
                    Vector3 PositionTarget;

                    // Draws offsets in a box of half-size y until the distance lies between x and
                    // y, e.g. 5 and 25 keeps targets in a shell around the curve point.
                    do
                    {
                        RndX = RndRange(-owner.DistanceCurveTarget[1], owner.DistanceCurveTarget[1]);
                        RndY = RndRange(-owner.DistanceCurveTarget[1], owner.DistanceCurveTarget[1]);
                        RndZ = RndRange(-owner.DistanceCurveTarget[1], owner.DistanceCurveTarget[1]);
                        PositionTarget = new Vector3(RndX + pointOnCurve.x, RndY + pointOnCurve.y, RndZ + pointOnCurve.z);
                    } while (Vector3.Distance(PositionTarget, pointOnCurve) < owner.DistanceCurveTarget[0]
                            || Vector3.Distance(PositionTarget, pointOnCurve) > owner.DistanceCurveTarget[1]);

                    // The transform and the target's own position field get the same point.
                    target.transform.localPosition = PositionTarget;
                    target.position = new Vector3(PositionTarget.x, PositionTarget.y, PositionTarget.z);
                    target.scale = (Vector3.one);

                    if (ValuesManager.Instance.scaleBonusActivated)
                    { target.ScaleMeUp(ValuesManager.Instance.ScaleRemainingTime()); }
                    else { target.ScaleMeToNormal(); }

                    target.Init();

                    if (alive)
                        target.StartMoving();
                    targets.Add(target);
                }

            }
        }

        /// <summary>
        /// Stops and flags every cube as Deleted, stops each target and calls DeleteYourselfIn10 on
        /// it, then drops the cube list; targets keeps its list until the next OnEnable replaces
        /// it.
        /// </summary>
        private void OnDisable()
        {
            enabled = false;
            if (cubes == null)
                return;

            for (int i = 0; i < cubes.Count; i++)
            {
                cubes[i].StopMoving();
                cubes[i].Deleted = true;
            }

            if (targets == null)
                return;//c'est pas sense arrivé

            for (int i = 0; i < targets.Count; i++)
            {
                targets[i].StopMoving();
                targets[i].DeleteYourselfIn10();
            }

            cubes = null;

        }
    }
}
