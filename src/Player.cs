/*
 * Runs one play session as a scene-wide singleton. Reset starts a run: it resets the curve, score
 * and counters, arms the timer, hooks the timer's text and finish events to both HUDs and to
 * GameOver, and starts repeating invokes that count seconds and decay bonus speed. Each frame,
 * Update blends ambient and fog colors, ends extendable bonuses, and in the last ten seconds runs
 * the alert lights, alert sounds and traffic-light time bar. When the timer runs out, GameOver
 * offers one continue, and GameOverAfterContinue folds the run's score, distance, hits, duration
 * and accuracy into the PlayerPreference statistics. Bonus and malus targets pause the timer or
 * slow the curve for a limited time, ended by Invoke or by Update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set by the first Player to run Awake and read through Instance.
    /// </summary>
    private static Player _instance;
    private int _score;
    public Timer _timer;
    public Curve curve;

    [HideInInspector]
    public bool isInGame = false;
    [HideInInspector]
    public bool isGameOver = false;
    [HideInInspector]
    public bool isInContinue = false;

    /// <summary>
    /// Counted up once a second by AddOneSecond while a run's repeating invoke is active;
    /// getTimeBonusSpeed scales with it.
    /// </summary>
    int nbSecondsPlayed;
    /// <summary>
    /// Raised per target by IncrementBonusSpeed and lowered every second by DecrementBonusSpeed,
    /// which clamps it at 0.
    /// </summary>
    float bonusSpeed;
    [HideInInspector]
    public float distanceTotale;
    [HideInInspector]
    public int consecutiveTarget;
    [HideInInspector]
    public bool isInCombo;
    /// <summary>
    /// Per-run hit and miss counters, zeroed in Reset and used for accuracy, missions and totals.
    /// </summary>
    private int targetShot;
    private int bonusTargetShot;
    private int malusTargetShot;
    private int shotMissed;

    public List<UnityEngine.UI.Text> BestScoreLabels;
    public List<UnityEngine.UI.Text> LastScoreLabels;

    /// <summary>
    /// Statistics read and written through .val; GameOverAfterContinue updates most of them once
    /// per finished run.
    /// </summary>
    public PlayerPreference bestScore;
    public PlayerPreference lastScore;
    public PlayerPreference bestDistance;
    public PlayerPreference distanceTotaleStat;

    public PlayerPreference accuracyTotale;
    public PlayerPreference accuracyMedian;

    public PlayerPreference targetKilled;
    public PlayerPreference bonusTarketKilled;
    public PlayerPreference malusTargetKilled;

    public PlayerPreference maxDuration;
    public PlayerPreference totalDuration;

    public PlayerPreference gameCount;
    public PlayerPreference TotalScore;
    /// <summary>
    /// Receives the integer Score / 10 per run, so a score of 137 adds 13.
    /// </summary>
    public PlayerPreference TotalScoreDiv10;
    public PlayerPreference targetKilledOneRun;
    public PlayerPreference proHudAch;

    /// <summary>
    /// The first Reset that finds this false sets it true and shows the tutorial popup instead of
    /// starting the timer.
    /// </summary>
    public PlayerPreferenceBool HasSeenTutorial;

    /// <summary>
    /// Set when the timer actually starts, either in Reset or in LeaveTuto; game duration is
    /// measured from here.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Allows one continue per run: once true, the next timer finish ends the game directly.
    /// </summary>
    private bool UsedContinue;
    public bool inTuto = false;
    /// <summary>
    /// Starting time of a run in seconds, truncated to int when the timer is initialised.
    /// </summary>
    private float initTime;
    public bool IsPaused;

    [HideInInspector]
    public bool checkCamSpeedEnd = false;
    [HideInInspector]
    public float camSpeedStart = 0;
    [HideInInspector]
    public int CamSpeedExtension = 0;

    [HideInInspector]
    public bool checkScaleUpEnd = false;
    [HideInInspector]
    public float scaleUpStart = 0;
    [HideInInspector]
    public int TargetScaleUpExtension = 0;

    [HideInInspector]
    public bool checkFreezeMoveEnd = false;
    [HideInInspector]
    public float freezeMoveStart = 0;
    [HideInInspector]
    public int FreezeMoveExtension = 0;

    public UnityEngine.UI.Image timeBar;
    public UnityEngine.UI.Image timeBarPro;

    /// <summary>
    /// While true, Update blends ambient light and fog from the from* to the to* colors over half a
    /// second.
    /// </summary>
    private bool lerpingColor;

    private Color fromColorAmbiante;
    private Color toColorAmbiante;

    private Color fromColorFog;
    private Color toColorFog;

    private float startLerping;

    public bool isInAllert;
    private float startAllert;
    private Color ToAlert;
    private Color fromAlert;
    private Color previousFog;
    private Color previousAmb;
    /// <summary>
    /// Time the last alert ended; Update waits 3 seconds after it before starting another alert. -1
    /// means no alert has ended yet.
    /// </summary>
    private float lastAlertTime = -1f;

    /// <summary>
    /// -1 while no alert is running; otherwise the SoundManager state saved at alert start and
    /// restored when the alert ends.
    /// </summary>
    int lastState = -1;
    /// <summary>
    /// -1 until a color state is chosen, then a value from 0 to 5.
    /// </summary>
    int colorstate = -1;

    float gameDuration;
    float accuracy;

    bool timeStopped;
    public bool isInSpeedBonusMode;
    /// <summary>
    /// Curve speed saved by SlowTimeActivated and written back by SlowTimeDesactivated.
    /// </summary>
    float speedBeforeSlowTime;
    bool timeSlowed;

    public static Player Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // When a second Player awakes, this whole GameObject is removed, so the older Player
            // stays the one Instance returns.
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        else
        {
            _instance = this;
        }
    }

    //property to write / read var _score
    public int Score
    {

        get { return _score; }
        set
        {
            // Reset and EndGame write _score directly and skip this HUD refresh; Reset refreshes
            // both HUDs itself at its end.
            _score = value;
            GameHud.Instance.UpdateScore();
            GameProHud.Instance.UpdateScore();
        }
    }

    public Timer timer
    {
        get { return _timer; }
        set { _timer = value; }
    }

    void Start()
    {
        UpdateScoreLabels();
        // Runs every 1.5 seconds for the lifetime of the component, menus included; the method
        // itself acts only while isInGame is true.
        InvokeRepeating("DirtyHackPreventSoundBug", 1.5f, 1.5f);
    }

    void AddOneSecond()
    {
        nbSecondsPlayed++;
    }

    public float getTimeBonusSpeed()
    {
        // Grows linearly with seconds played: base 10, increment 0.01 and 30 seconds give 10 * 0.3
        // = 3.
        return ValuesManager.Instance.CamBaseSpeed * (nbSecondsPlayed * ValuesManager.Instance.SpeedIncrementPerSeconds);
    }

    public void IncrementBonusSpeed()
    {
        bonusSpeed += ValuesManager.Instance.CamBaseSpeed * ValuesManager.Instance.SpeedIncrementPerTargets;
    }

    void DecrementBonusSpeed()
    {
        // Removes a fraction of one target's bonus each second: with base 10 and 0.05 per target a
        // hit adds 0.5; a decrease factor of 0.2 takes 0.1 a second, so one hit's bonus is gone
        // after 5 seconds.
        bonusSpeed -= (ValuesManager.Instance.CamBaseSpeed * ValuesManager.Instance.SpeedIncrementPerTargets) * ValuesManager.Instance.SpeedBonusDecreasePerSecond;
        if (bonusSpeed < 0)
        {
            bonusSpeed = 0f;
        }
    }

    public float getBonusSpeed()
    {
        return bonusSpeed;
    }

    public void UpdateDistance(float _distance)
    {
        // Distance is ignored after game over and during the tutorial; it is also zeroed when the
        // timer first starts.
        if (!isGameOver && !inTuto)
        {
            distanceTotale += _distance;
            GameHud.Instance.UpdateDistance();
            GameProHud.Instance.UpdateDistance();
        }
    }

    /// <summary>
    /// Call at the start of every run. It needs the GameHud, GameProHud, SurchauffeBar,
    /// SoundManager and ValuesManager instances to exist.
    /// </summary>
    public void Reset()
    {
        lastAlertTime = -1f;
        curve.NextSpeedGate = -1;
        lastState = -1;
        SurchauffeBar.Instance.Reset();
        // Speed grows 15% of the base per speed level: base 10 at level 2 gives 10 + 2 * 10 * 0.15
        // = 13.
        curve.defaultSpeed = ValuesManager.Instance.CamBaseSpeed + ValuesManager.Instance.vitesseLevel.val * ValuesManager.Instance.CamBaseSpeed * 0.15f;

        curve.reset();
        _score = 0;
        nbSecondsPlayed = 0;
        // Used here to hide the combo labels and clear the combo; the miss it counts is erased
        // when shotMissed is zeroed below.
        TargetMissed();
        bonusSpeed = 0;
        // The previous run's repeating invokes and timer handlers are removed first, so they never
        // pile up across runs.
        CancelInvoke("AddOneSecond");
        CancelInvoke("DecrementBonusSpeed");
        InvokeRepeating("AddOneSecond", 1f, 1f);
        InvokeRepeating("DecrementBonusSpeed", 1f, 1f);
        // Each time level adds 2 seconds: InitGameTime 30 at level 3 gives 36.
        initTime = ValuesManager.Instance.InitGameTime + ValuesManager.Instance.tempsLevel.val * 2;
        timer.init(0, (int)initTime);

        // Removing a handler that was never added does nothing, so the first Reset can run these
        // lines too.
        timer.NotifyChangeText -= GameHud.Instance.UpdateTimerDisplay;
        timer.NotifyChangeText -= GameProHud.Instance.UpdateTimerDisplay;
        timer.onFinish -= GameOver;
        timer.NotifyChangeText += GameHud.Instance.UpdateTimerDisplay;
        timer.NotifyChangeText += GameProHud.Instance.UpdateTimerDisplay;

        timer.onFinish += GameOver;
        timer.InitLabel();

        // During the tutorial the timer stays stopped, and startTime is not set until LeaveTuto.
        if(!HasSeenTutorial.val)
        {
            HasSeenTutorial.val = true;
            HudManager.Instance.ShowTutoPopup();
            inTuto = true;
        }
        else
        {                
            inTuto = false;
            timer.start();
            startTime = Time.time;
            distanceTotale = 0;
        }
        

        SoundManager.ins.stateAct = 0;
        isInGame = true;
        isGameOver = false;
        UsedContinue = false;
        IsPaused = false;
        isInContinue = false;
        SoundManager.ins.StopMenu();

        // Does nothing if the color state is already 0; otherwise it starts the half-second blend
        // back to the base colors.
        Player.Instance.SetGameColorState(0, false);
        SoundManager.ins.SetGameMusicState(0, true);
        // Taken before Update has run the blend started above, so these hold the current scene
        // colors; a new alert overwrites them.
        previousFog = RenderSettings.fogColor;
        previousAmb = RenderSettings.ambientLight;
        targetShot = 0;
        bonusTargetShot = 0;
        malusTargetShot = 0;
        shotMissed = 0;

        GameHud.Instance.UpdateScore();
        GameProHud.Instance.UpdateScore();
        GameHud.Instance.UpdateDistance();
        GameProHud.Instance.UpdateDistance();
    }

    /// <summary>
    /// Does what Reset's non-tutorial branch does, once the tutorial is closed.
    /// </summary>
    public void LeaveTuto()
    {
        inTuto = false;
        timer.start();
        startTime = Time.time;
        distanceTotale = 0;
    }

    /// <summary>
    /// Clears run flags and counters when leaving a game. No statistics are written here; only
    /// GameOverAfterContinue writes them.
    /// </summary>
    public void EndGame()
    {
        isInAllert = false;
        nbSecondsPlayed = 0;
        bonusSpeed = 0;
        _score = 0;
        isInGame = false;
        isGameOver = false;
        UsedContinue = false;
        IsPaused = false;
        isInContinue = false;
        distanceTotale = 0;
    }

    public void Pause()
    {
        IsPaused = true;
        // Only the timer is paused; other code is expected to check IsPaused.
        timer.pause();

    }

    public void UnPause()
    {
        IsPaused = false;
        HudManager.Instance.Show(AllScreens.Ingame);
        timer.start();
    }

    /// <summary>
    /// Layers extra music tracks step by step, each step scheduling the next one 10 seconds later.
    /// </summary>
    void AddMusic1()
    {
        SoundManager.ins.PlayHighDrum();
        Invoke("AddMusic2", 10f);
    }

    void AddMusic2()
    {
        SoundManager.ins.PlaySlowDrum2();
        SoundManager.ins.PlayHighBass1();
        Invoke("AddMusic3", 10f);
    }

    void AddMusic3()
    {
        SoundManager.ins.PlayHighPercus();
    }

    public void TargetHit(TargetType type)
    {
        consecutiveTarget++;
        // The third hit in a row is the first to show the combo, labelled "x 3".
        if (consecutiveTarget >= 3)
        {
            GameHud.Instance.SetInCombo();
            GameHud.Instance.comboLabel.text = "x " + consecutiveTarget;
            GameHud.Instance.comboLabel.gameObject.SetActive(true);
            GameProHud.Instance.SetInCombo();
            GameProHud.Instance.comboLabel.text = "x " + consecutiveTarget;
            GameProHud.Instance.comboLabel.gameObject.SetActive(true);
            isInCombo = true;
        }
        // Normal targets, the five listed bonus types, and every other type counted as malus each
        // feed their own counter.
        if (type == TargetType.normal)
        {
            targetShot++;
        }
        else if (type == TargetType.FreezeTarget || type == TargetType.ScaleTarget || type == TargetType.ScoreTarget || type == TargetType.StopTimeTarget || type == TargetType.TimeTarget)
        {
            bonusTargetShot++;
        }
        else
        {
            malusTargetShot++;
        }
    }

    /// <summary>
    /// Any miss ends the combo on both HUDs and counts toward the accuracy denominator.
    /// </summary>
    public void TargetMissed()
    {
        shotMissed++;
        GameHud.Instance.comboLabel.gameObject.SetActive(false);
        GameProHud.Instance.comboLabel.gameObject.SetActive(false);
        consecutiveTarget = 0;
        if (isInCombo)
        {
            GameHud.Instance.SetNoCombo();
            GameProHud.Instance.SetNoCombo();
            isInCombo = false;
        }
    }

    /// <summary>
    /// Raises the extension of each bonus whose end is being watched; for the stop-time bonus each
    /// call adds one second to the end check in Update.
    /// </summary>
    public void AddExtensionToBonusIfNeeded()
    {
        if (checkCamSpeedEnd)
        {
            CamSpeedExtension++;
        }

        if (checkScaleUpEnd)
        {
            TargetScaleUpExtension++;
        } 
        if(checkFreezeMoveEnd)
        {
            FreezeMoveExtension++;
        }
    }


    /// <summary>
    /// The color blend runs even outside a game; the bonus end check runs even during continue and
    /// game over; the alert and time bar run only in active play.
    /// </summary>
    void Update()
    {
        // Pressing U adds one second to the timer.
        if (Input.GetKeyDown(KeyCode.U))
        {
           timer.addTime(1f);
        }

        //if control color
        if (lerpingColor)
        {

            //if lerping
            float timeLerping = (Time.time - startLerping);
            // Dividing by 0.5 makes the blend finish in half a second: 0.25 seconds elapsed gives
            // t = 0.5.
            timeLerping /= 0.5f;
            if (timeLerping >= 1)
            {
                timeLerping = 1f;
                lerpingColor = false;
            }
            RenderSettings.ambientLight = Color.Lerp(fromColorAmbiante, toColorAmbiante, timeLerping);
            RenderSettings.fogColor = Color.Lerp(fromColorFog, toColorFog, timeLerping);
        }
        else if (isInAllert) //if in allert lerp the ambient color
        {
            float timeLerping = (Time.time - startAllert);
            // The alert blend lasts 0.5 seconds; at the end it swaps its two colors and restarts,
            // so ambient light swings between the two alert colors. On the swap frame no color is
            // written.
            timeLerping *= 2;

            if (timeLerping >= 1)
            {
                timeLerping = 1f;
                Color temp = ToAlert;
                ToAlert = fromAlert;
                fromAlert = temp;
                startAllert = Time.time;
            }
            else
            {
                RenderSettings.ambientLight = Color.Lerp(fromAlert, ToAlert, timeLerping);
            }
        }


        if (!isInGame)
        {
            return;
        }

        if (checkCamSpeedEnd)
        {
            float current = Time.time;
            float timeDif = current - camSpeedStart;
            // With BonusDuration 5, BonusLevel 2 and one extension, the bonus ends after 8
            // seconds.
            if (timeDif >= (ValuesManager.Instance.BonusDuration + ValuesManager.Instance.BonusLevel.val + CamSpeedExtension))
            {
                StopTimeDesactivated();
                checkCamSpeedEnd = false;
                CamSpeedExtension = 0;
            }
        }

        if (isInContinue || isGameOver)
        {
            return;
        }


        //si on atteint les 10 derniers secondes
        if (timer.secondes <= 10f)
        {
            //si on a pas passé assez de temps hors des dernieres secondes
            if (Time.time - lastAlertTime < 3f)
            {
                // With lastAlertTime at -1 this check passes once Time.time exceeds 2 seconds.
                return;
            }

            // The music state is saved only once per alert, so it can be restored when the alert
            // ends.
            if (lastState == -1)
            {
                lastState = SoundManager.ins.stateAct;
            }

            //on change l'ambient light
            if (!isInAllert)
            {
                isInAllert = true;
                ToAlert = ValuesManager.Instance.alertAmbiant2;
                fromAlert = ValuesManager.Instance.alertAmbiant1;
                previousFog = RenderSettings.fogColor;
                previousAmb = RenderSettings.ambientLight;
                RenderSettings.fogColor = ValuesManager.Instance.alertFog;
                startAllert = Time.time;
            }

            // Called every frame during the alert; alert 2 joins at 7 seconds or less, and alert 3
            // at 5 or less and is given the seconds left.
            SoundManager.ins.PlayAlert1();
            if (timer.secondes <= 7f)
            {
                SoundManager.ins.PlayAlert2();
            }
            else
            {
                SoundManager.ins.StopAlert2();
            }

            if (timer.secondes <= 5f)
            {
                SoundManager.ins.PlayAlert3(timer.secondes);
            }
            else
            {
                SoundManager.ins.StopAlert3();
            }


        }
        else
        {
            // A saved lastState means an alert was running: restore the saved colors and music
            // state, then clear lastState.
            if (lastState != -1)
            {
                if (isInAllert)
                {
                    lastAlertTime = Time.time;
                }
                isInAllert = false;
                RenderSettings.fogColor = previousFog;
                RenderSettings.ambientLight = previousAmb;
                SoundManager.ins.StopAlert1();
                SoundManager.ins.StopAlert2();
                SoundManager.ins.StopAlert3();
                SoundManager.ins.stateAct = lastState;
                lastState = -1;
                SoundManager.ins.RePlayMusicAsShouldBe();
            }
        }


        // The bar is shown only in the last 10 seconds and fills as time runs out: 4 seconds left
        // gives (10 - 4) / 10 = 0.6.
        if (timer.secondes > 10f)
        {
            if (timeBar.gameObject.activeSelf)
            {
                timeBar.gameObject.SetActive(false);
            }

            if (timeBarPro.gameObject.activeSelf)
            {
                timeBarPro.gameObject.SetActive(false);
            }

        }
        else
        {
            if (!timeBar.gameObject.activeSelf)
            {
                timeBar.gameObject.SetActive(true);
            }
            if (!timeBarPro.gameObject.activeSelf)
            {
                timeBarPro.gameObject.SetActive(true);
            }

            float cur = 10f - timer.secondes;
            float val = cur / 10f;


            Color newcol = GetTrafficLightColor(timer.secondes, 10f);

            timeBar.color = newcol;
            timeBar.fillAmount = val;

            timeBarPro.color = newcol;
            timeBarPro.fillAmount = val;
        }

    }

    void LaunchGame()
    {
    }

    public void UseContinue()
    {
        // Grants 10 seconds and resumes play; because UsedContinue becomes true, the next timer
        // finish goes straight to GameOverAfterContinue.
        timer.addTime(10f);
        HudManager.Instance.Show(AllScreens.Ingame);
        timer.start();
        IsPaused = false;
        SurchauffeBar.Instance.touchedSomething = true;
        isGameOver = false;
        isInContinue = false;
        UsedContinue = true;
    }

    /// <summary>
    /// Handler for the timer's onFinish event. The guard ignores further calls while the game is
    /// over or the continue screen is showing.
    /// </summary>
    void GameOver()
    {
        if (isGameOver || isInContinue)
            return;

        SoundManager.ins.PlayGameOverJingle();

        if (!UsedContinue)
        {
            IsPaused = true;
            isGameOver = true;
            isInContinue = true;
            HudManager.Instance.Show(AllScreens.Continue);
        }
        else
        {
            GameOverAfterContinue();
        }
    }

    public void GameOverAfterContinue()
    {
        isInAllert = false;
        Player.Instance.SetGameColorState(0, false);
        // Distance is added through the Score setter so both HUDs refresh before anything below
        // reads Score: 1200 points and 345.9 distance give 1545.
        Score += (int)distanceTotale;
        isGameOver = true;
        SoundManager.ins.StopGame();
        SoundManager.ins.PlayMenu();

        // Only the HUD that is in use is told the game is over; the tracking event also records
        // which HUD was used.
        if(HudManager.Instance.useProHud.val)
         GameProHud.Instance.GameOver();
        else
        GameHud.Instance.GameOver();

        if(HudManager.Instance.useProHud.val)
        PluginScript.Instance.track("game/Result/"+Score+"/ProHud");
        else
        PluginScript.Instance.track("game/Result/"+Score+"/ClassicHud");

        if (Score > bestScore.val)
            bestScore.val = Score;

        // While connected, the best score is sent to Facebook even if this run did not beat it.
        if(FacebookPlugin.Instance.isConnected)
        {
            // on envoie tojours le score
            FacebookPlugin.Instance.submitScore(bestScore.val,null,null);
        }

        // Distance is truncated to int for the best-distance, total-distance and score statistics.
        int intDistance = (int)distanceTotale;
        if (intDistance > bestDistance.val)
            bestDistance.val = intDistance;
        distanceTotaleStat.val += intDistance;
        lastScore.val = Score;
        TotalScore.val += Score;
        TotalScoreDiv10.val += (Score / 10);

        UpdateScoreLabels();
        targetKilled.val += targetShot;
        if (targetShot > targetKilledOneRun.val)
            targetKilledOneRun.val = targetShot;

        if(HudManager.Instance.useProHud.val)
        proHudAch.val++;

        bonusTarketKilled.val += bonusTargetShot;
        malusTargetKilled.val += malusTargetShot;

        // Duration runs from when the timer started and is stored in whole seconds.
        gameDuration = Time.time - startTime;
        totalDuration.val += (int)gameDuration;
        if((int)gameDuration > maxDuration.val)
            maxDuration.val = (int)gameDuration;

        gameCount.val++;

        int totalTimeShot = targetShot + bonusTargetShot + malusTargetShot;
        int shotexist = totalTimeShot + shotMissed;
        // Accuracy is a percentage truncated to int; with no hits and no misses it is 0.
        accuracy = shotexist > 0 ? (float)totalTimeShot / (float)shotexist : 0f;
        accuracy *= 100f;
        accuracyTotale.val += (int)accuracy;
        // An integer mean over all games: accuracyTotale 300 after 4 games gives 75.
        if (gameCount.val >= 1)
        {
            accuracyMedian.val = (int)((float)accuracyTotale.val / (float)gameCount.val);
        }
        else
        {
            accuracyMedian.val = accuracyTotale.val;
        }

        IsPaused = false;
    }

    /// <summary>
    /// Recomputes duration and accuracy for this run, passes each run figure to MissionManager,
    /// refreshes the mission visuals, then saves the three mission preferences.
    /// </summary>
    public void CheckMissionSuccess()
    {
        gameDuration = Time.time - startTime;

        MissionManager.Instance.GameDurationCheck(gameDuration);


        MissionManager.Instance.GameDistanceCheck((int)distanceTotale);

        int totalTimeShot = targetShot + bonusTargetShot + malusTargetShot;
        int shotexist = totalTimeShot + shotMissed;
        accuracy = (float)totalTimeShot / (float)shotexist;
        accuracy *= 100f;
        MissionManager.Instance.TargetShotCheck(totalTimeShot);
        MissionManager.Instance.BonusTargetShotCheck(bonusTargetShot);
        MissionManager.Instance.MalusTargetShotCheck(malusTargetShot);
        MissionManager.Instance.ScoreCheck(Score);
        MissionManager.Instance.ScorePerFiveGameCheck(Score);
        MissionManager.Instance.CheckAccuracy((int)(accuracy));
        MissionManager.Instance.UpdateMissionVisual();

        MissionManager.Instance.SavePlayerPref1();
        MissionManager.Instance.SavePlayerPref2();
        MissionManager.Instance.SavePlayerPref3();
    }

    void UpdateScoreLabels()
    {
        foreach (var item in BestScoreLabels)
        {
            // Concatenating with string.Empty turns the int into text.
            item.text = string.Empty + bestScore.val;
        }

        foreach (var item in LastScoreLabels)
        {
            item.text = string.Empty + lastScore.val;
        }

    }

    /// <summary>
    /// Pauses the timer. When bonus time cannot be extended, an Invoke ends the bonus after
    /// BonusDuration + BonusLevel.val; otherwise Update ends it through checkCamSpeedEnd.
    /// </summary>
    public void StopTimeActivated()
    {
        // si deja activé, on augmente le temps
        if (timeStopped)
        {
            // A repeat activation restarts the fixed countdown only when bonus time cannot be
            // extended; in the extendable case it changes nothing here.
            CancelInvoke("StopTimeDesactivated");
            if (!ValuesManager.Instance.CanExtendBonusTime)
            {
                Invoke("StopTimeDesactivated", (ValuesManager.Instance.BonusDuration + ValuesManager.Instance.BonusLevel.val));
            }
            return;
        }

        isInSpeedBonusMode = true;
        timeStopped = true;
        _timer.pause();
        CancelInvoke("StopTimeDesactivated");
        if (!ValuesManager.Instance.CanExtendBonusTime)
        {
            Invoke("StopTimeDesactivated", (ValuesManager.Instance.BonusDuration + ValuesManager.Instance.BonusLevel.val));
        }
        else
        {
            checkCamSpeedEnd = true;
            camSpeedStart = Time.time;
        }
    }

    /// <summary>
    /// Reached through Invoke or from Update's bonus end check; it resumes the timer.
    /// </summary>
    public void StopTimeDesactivated()
    {
        isInSpeedBonusMode = false;
        timeStopped = false;
        _timer.start();
    }

    /// <summary>
    /// A repeat activation only restarts the MalusDuration countdown, so the slowdown never stacks:
    /// speed 12 with factor 0.5 becomes 6 once.
    /// </summary>
    public void SlowTimeActivated()
    {
        // si deja activé, on augmente le temps
        if (timeSlowed)
        {
            this.CancelInvoke("SlowTimeDesactivated");
            this.Invoke("SlowTimeDesactivated", ValuesManager.Instance.MalusDuration);
            return;
        }

        timeSlowed = true;
        speedBeforeSlowTime = curve.defaultSpeed;
        curve.defaultSpeed *= ValuesManager.Instance.SlowTimeSpeedBonus;
        this.CancelInvoke("SlowTimeDesactivated");
        this.Invoke("SlowTimeDesactivated", ValuesManager.Instance.MalusDuration);
    }

    /// <summary>
    /// Writes back the speed saved at activation, so any change to defaultSpeed made during the
    /// slowdown is lost.
    /// </summary>
    public void SlowTimeDesactivated()
    {
        timeSlowed = false;
        curve.defaultSpeed = speedBeforeSlowTime;
    }

    /// <summary>
    /// Moves one state up, capped at 5; from -1 it goes to 1, because -1 first becomes 0 and is
    /// then incremented.
    /// </summary>
    public void IncreaseGameColotState()
    {
        if (colorstate == -1)
        {
            colorstate = 0;
        }

        colorstate++;
        if (colorstate > 5)
        {
            colorstate = 5;
        }

        fromColorAmbiante = RenderSettings.ambientLight;
        fromColorFog = RenderSettings.fogColor;

        if (colorstate == 0)
        {
            toColorAmbiante = ValuesManager.Instance.baseAmbiante;
            toColorFog = ValuesManager.Instance.baseFog;
        }
        else if (colorstate == 1)
        {
            toColorAmbiante = ValuesManager.Instance.state1Ambiante;
            toColorFog = ValuesManager.Instance.state1Fog;
        }
        else if (colorstate == 2)
        {
            toColorAmbiante = ValuesManager.Instance.state2Ambiante;
            toColorFog = ValuesManager.Instance.state2Fog;
        }
        else if (colorstate == 3)
        {
            toColorAmbiante = ValuesManager.Instance.state3Ambiante;
            toColorFog = ValuesManager.Instance.state3Fog;
        }
        else if (colorstate == 4)
        {
            toColorAmbiante = ValuesManager.Instance.state4Ambiante;
            toColorFog = ValuesManager.Instance.state4Fog;
        }
        else if (colorstate == 5)
        {
            toColorAmbiante = ValuesManager.Instance.state5Ambiante;
            toColorFog = ValuesManager.Instance.state5Fog;
        }
        lerpingColor = true;
        startLerping = Time.time;
    }

    public void SetGameColorState(int state, bool force = false)
    {
        // Skipped when the state is unchanged unless force is true; for a state outside 0 to 5 the
        // target colors keep their previous values but a blend still starts.
        if (state == colorstate && !force)
            return;

        colorstate = state;

        fromColorAmbiante = RenderSettings.ambientLight;
        fromColorFog = RenderSettings.fogColor;

        if (state == 0)
        {
            toColorAmbiante = ValuesManager.Instance.baseAmbiante;
            toColorFog = ValuesManager.Instance.baseFog;
        }
        else if (state == 1)
        {
            toColorAmbiante = ValuesManager.Instance.state1Ambiante;
            toColorFog = ValuesManager.Instance.state1Fog;
        }
        else if (state == 2)
        {
            toColorAmbiante = ValuesManager.Instance.state2Ambiante;
            toColorFog = ValuesManager.Instance.state2Fog;
        }
        else if (state == 3)
        {
            toColorAmbiante = ValuesManager.Instance.state3Ambiante;
            toColorFog = ValuesManager.Instance.state3Fog;
        }
        else if (state == 4)
        {
            toColorAmbiante = ValuesManager.Instance.state4Ambiante;
            toColorFog = ValuesManager.Instance.state4Fog;
        }
        else if (state == 5)
        {
            toColorAmbiante = ValuesManager.Instance.state5Ambiante;
            toColorFog = ValuesManager.Instance.state5Fog;
        }
        lerpingColor = true;
        startLerping = Time.time;
    }

    Color GetTrafficLightColor(float pCurrentValue, float pMaxValue)
    {
        // Uses scale 2 and reversed mode, so green shows with much time left and red as it runs
        // out.
        return GetTrafficLightColor(pCurrentValue, pMaxValue, 2f, true);
    }

    Color GetTrafficLightColor(float pCurrentValue, float pMaxValue, float pScale, bool pReverse)
    {
        float aRedRatio;
        if (pReverse)
        {
            aRedRatio = 1f - pCurrentValue / pMaxValue * 1f;
        }
        else
        {
            aRedRatio = pCurrentValue / pMaxValue * 1f;
        }
        // With max 10 and 7 seconds left, reversed mode gives ratio 0.3 and color (0.6, 1.4, 0); 5
        // left gives yellow (1, 1, 0); 2 left gives red (1.6, 0.4, 0).
        return new Color(pScale * aRedRatio, pScale * (1f - aRedRatio), 0, 1f);
    }

    public LineRenderer lineRdrPrefab;

    /// <summary>
    /// Draws a two-point beam from the bottom of the view to dest and destroys it after 0.2
    /// seconds.
    /// </summary>
    public void DrawLazerShot(Vector3 dest)
    {
        var projectile = (LineRenderer)Object.Instantiate(lineRdrPrefab);

        Vector3 originalDirection = dest - Camera.main.transform.position;
        originalDirection.Normalize();

        // Viewport x 0.5 and y -0.02 put the beam start at the horizontal centre, just below the
        // bottom edge, on the near clip plane.
        var beamStart = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, -0.02f, Camera.main.nearClipPlane));

        projectile.SetWidth(0.05f, 0.05f);
        projectile.SetVertexCount(2);
        projectile.SetPosition(0, beamStart);
        projectile.SetPosition(1, dest);

        Destroy(projectile.gameObject, 0.2f);
    }

    void KillLazer()
    {
    }

    /// <summary>
    /// Runs every 1.5 seconds during a game. During an alert it zeroes the music layer volumes, and
    /// otherwise the alert track volumes, so only the set that fits the current phase stays
    /// audible.
    /// </summary>
    void DirtyHackPreventSoundBug()
    {
        if (isInGame)
        {
            if (isInAllert)
            {
                if (Musics.music_highbass1.ac.volume > 0)
                    Musics.music_highbass1.ac.volume = 0;
                if (Musics.music_highdrum1.ac.volume > 0)
                    Musics.music_highdrum1.ac.volume = 0;
                if (Musics.music_percus.ac.volume > 0)
                    Musics.music_percus.ac.volume = 0;
                if (Musics.music_slowbass1.ac.volume > 0)
                    Musics.music_slowbass1.ac.volume = 0;
                if (Musics.music_slowdrum1.ac.volume > 0)
                    Musics.music_slowdrum1.ac.volume = 0;
                if (Musics.music_slowdrum2.ac.volume > 0)
                    Musics.music_slowdrum2.ac.volume = 0;
                if (Musics.RS_music6.ac.volume > 0)
                    Musics.RS_music6.ac.volume = 0;
                if (Musics.RS_music7.ac.volume > 0)
                    Musics.RS_music7.ac.volume = 0;

            }
            else
            {
                if (Musics.music_alert1.ac.volume > 0)
                        Musics.music_alert1.ac.volume = 0;
                if (Musics.music_alert2.ac.volume > 0)
                        Musics.music_alert2.ac.volume = 0;
                if (Musics.music_alert3.ac.volume > 0)
                        Musics.music_alert3.ac.volume = 0;
            }
        }
    }
}
