/*
 * Keeps three mission slots, each holding either a randomly generated Mission or a cooldown end
 * time, and drives the UI widgets for each slot. Start restores the slots through LoadPlayerPrefs,
 * fills any slot that has neither a mission nor a recorded cooldown, draws and saves them, then
 * runs UpdateMissionTimer once a second to refill expired slots and tick the countdown text.
 * Gameplay code reports game results through the checker methods, which advance or complete the
 * slot holding the matching mission type. CompletedMission then empties the finished slots and
 * starts their cooldowns. Each slot is persisted under its own numbered keys, with a type of -1
 * marking a slot in cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; later copies destroy themselves, so Instance is null until
    /// some Awake has run.
    /// </summary>
    private static MissionManager instance;
    public static MissionManager Instance { get { return instance; } }
    private MissionManager() { }

    #region UI

    /// <summary>
    /// Each slot has its own group of widgets. While a slot is empty, UpdateMissionVisual writes a
    /// countdown into the description and hides the reward texts and icons, the progress fill, the
    /// circle and the rank marker.
    /// </summary>
    public Text Mission1Desc;
    public Text Mission1Gold;
    public Text Mission1Xp;
    public Text mission1pourcent;
    public Image Mission1GoldIcn;
    public Image Mission1XpIcn;
    public Image Mission1progress;
    public Image mission1circle;

    public Text Mission2Desc;
    public Text Mission2Gold;
    public Text Mission2Xp;
    public Text mission2pourcent;
    public Image Mission2GoldIcn;
    public Image Mission2XpIcn;
    public Image Mission2progress;
    public Image mission2circle;

    public Text Mission3Desc;
    public Text Mission3Gold;
    public Text Mission3Xp;
    public Text mission3pourcent;
    public Image Mission3GoldIcn;
    public Image Mission3XpIcn;
    public Image Mission3progress;
    public Image mission3circle;

    /// <summary>
    /// Each marker is shown only when its slot's mission reports isIncremental, and is hidden while
    /// the slot is empty.
    /// </summary>
    public GameObject Mission1Rank;
    public GameObject Mission2Rank;
    public GameObject Mission3Rank;
    #endregion

    /// <summary>
    /// Null means the slot is cooling down, and NextMission1At then holds the getTimeStamp value at
    /// which the slot is refilled. A null mission with a stored end of 0 means no cooldown was
    /// recorded, and Start fills that slot at once.
    /// </summary>
    private Mission mission1;
    private float NextMission1At;

    private Mission mission2;
    private float NextMission2At;

    private Mission mission3;
    private float NextMission3At;

    #region LIFE_CYCLE

    /// <summary>
    /// A second MissionManager removes its whole GameObject and returns before touching instance,
    /// so the first one stays registered.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            Destroy(this);
            return;
        }

        instance = this;
        

    }

    void Start()
    {
        // This must run before the null checks below, because it restores saved missions and
        // cooldown end times into the slot fields.
        LoadPlayerPrefs();

        // A slot gets a new mission here only when nothing was restored and no cooldown end was
        // stored (GetFloat falls back to 0). A slot that is still cooling down stays empty until
        // UpdateMissionTimer refills it.
        if (mission1 == null && NextMission1At == 0 )
        {
            mission1 = GetRandomMission();
        }
        if (mission2 == null && NextMission2At == 0)
        {
            mission2 = GetRandomMission();
        }
        if (mission3 == null && NextMission3At == 0)
        {
            mission3 = GetRandomMission();
        }
        UpdateMissionVisual();

        // Saving right after generation stores the freshly rolled missions, so the next
        // LoadPlayerPrefs rebuilds them instead of leaving the slots to be rolled again.
        SavePlayerPref1();
        SavePlayerPref2();
        SavePlayerPref3();
        // Calls UpdateMissionTimer by name every second, with the first call one second after
        // Start.
        InvokeRepeating("UpdateMissionTimer", 1, 1);
    }
    #endregion

    #region MISSION_MANAGEMENT
    /// <summary>
    /// Every slot is scanned, so several missions finished during the same game each start a
    /// cooldown of MissionCooldown measured from the current timestamp. Slots with an unfinished or
    /// absent mission keep their state. All three slots are saved afterwards, so each emptied slot
    /// persists with the -1 type marker and its cooldown end.
    /// </summary>
    public void CompletedMission()
    {
        if (mission1 != null && mission1.completed)
        {
            // The sum is cast to float to match the float cooldown fields and the
            // PlayerPrefs.SetFloat storage used when saving.
            NextMission1At = (float)(ValuesManager.Instance.getTimeStamp() + ValuesManager.Instance.MissionCooldown);
            mission1 = null;
        }
        if (mission2 != null && mission2.completed)
        {
            NextMission2At = (float)(ValuesManager.Instance.getTimeStamp() + ValuesManager.Instance.MissionCooldown);
            mission2 = null;
        }
        if (mission3 != null && mission3.completed)
        {
            NextMission3At = (float)(ValuesManager.Instance.getTimeStamp() + ValuesManager.Instance.MissionCooldown);
            mission3 = null;
        }
        SavePlayerPref1();
        SavePlayerPref2();
        SavePlayerPref3();
    }

    /// <summary>
    /// Builds a mission whose type differs from every type held in the three slots, then rolls one
    /// difficulty tier that indexes the objective table and the XP table. Players below rank 5
    /// always get tier 0; from rank 5 on, the tier is uniform over 0 to 3. Example: rank 7 with
    /// tier 2 on FlyXmetter gives an objective of 70000, 6500 XP and 70 gold, because gold does not
    /// depend on the tier.
    /// </summary>
    public Mission GetRandomMission()
    {
        Mission GeneratedMission = new Mission();
        // With int arguments, Random.Range excludes its maximum, so the draw covers the values 0
        // to 9.
        GeneratedMission.type = (MissionType)UnityEngine.Random.Range(0, 10);
        // Because && binds tighter than ||, the loop redraws while any occupied slot already has
        // the drawn type. At most three slots can be occupied, so at least seven of the ten
        // drawable values stay free and the loop ends.
        while (mission1 != null && mission1.type == GeneratedMission.type || mission2 != null && mission2.type == GeneratedMission.type || mission3 != null && mission3.type == GeneratedMission.type)
        {
            GeneratedMission.type = (MissionType)UnityEngine.Random.Range(0, 10);
        }
        // The tier is rolled once, here, and shared by the objective, score and XP lookups below,
        // so a harder target comes with the matching XP tier.
        int rand;
        if (RankManager.Instance.rankAct.val < 5)
            rand = 0;
        else
            rand = UnityEngine.Random.Range(0, 4);
        // For this type, the objective counts games: five qualifying games are needed. The table
        // value becomes the per-game score threshold that ScorePerFiveGameCheck tests. Example:
        // tier 1 gives scoreValue 3000, so a game scoring 3200 adds one to the count.
        if (GeneratedMission.type == MissionType.GetXscoreInFiveGame)
        {
            GeneratedMission.objectifValue = 5;
            GeneratedMission.scoreValue = GetRandomParameterForMissionType(GeneratedMission.type, rand);
        }
        else
        {
            GeneratedMission.objectifValue = GetRandomParameterForMissionType(GeneratedMission.type, rand);
        }
        GeneratedMission.goldReward = GetRandomGoldRewardForMissionType(GeneratedMission.type, rand);
        GeneratedMission.xpReward = GetRandomXPRewardForMissionType(GeneratedMission.type, rand);

        return GeneratedMission;
    }

    /// <summary>
    /// Looks up the target for a type at tier 0 to 3, with higher tiers giving larger targets. An
    /// unlisted type, or a tier outside 0 to 3, leaves the result at 0. The value is compared
    /// against whatever the matching checker receives: game duration, accuracy, distance, target
    /// counts or score.
    /// </summary>
    private int GetRandomParameterForMissionType(MissionType type, int rand)
    {
        int retours = 0;
        switch (type)
        {
            // GameDurationCheck compares these values with a single game's duration.
            case MissionType.HoldXseconds:
                switch (rand)
                {
                    case 0:
                        retours = 120;
                        break;
                    case 1:
                        retours = 150;
                        break;
                    case 2:
                        retours = 180;
                        break;
                    case 3:
                        retours = 210;
                        break;
                }
                break;
            // CheckAccuracy uses >=, so the tier 3 value of 100 is met only by an accuracy of
            // exactly 100 or more.
            case MissionType.FinishWithXaccuracy:
                switch (rand)
                {
                    case 0:
                        retours = 70;
                        break;
                    case 1:
                        retours = 80;
                        break;
                    case 2:
                        retours = 90;
                        break;
                    case 3:
                        retours = 100;
                        break;
                }
                break;
            // This target is fed through UpdateAct in GameDistanceCheck rather than being compared
            // with one game, which is why it is far larger than the single-game values below.
            case MissionType.FlyXmetter:
                switch (rand)
                {
                    case 0:
                        retours = 20000;
                        break;
                    case 1:
                        retours = 40000;
                        break;
                    case 2:
                        retours = 70000;
                        break;
                    case 3:
                        retours = 100000;
                        break;
                }
                break;
            // GameDistanceCheck compares this value directly with one game's distance and calls
            // Completed when it is reached.
            case MissionType.FlyXmetterInSingleGame:
                switch (rand)
                {
                    case 0:
                        retours = 1300;
                        break;
                    case 1:
                        retours = 2000;
                        break;
                    case 2:
                        retours = 3000;
                        break;
                    case 3:
                        retours = 6000;
                        break;
                }
                break;
            case MissionType.ShootXtarget:
                switch (rand)
                {
                    case 0:
                        retours = 200;
                        break;
                    case 1:
                        retours = 300;
                        break;
                    case 2:
                        retours = 400;
                        break;
                    case 3:
                        retours = 500;
                        break;
                }
                break;
            // TargetShotCheck compares this value with one game's target count, while the
            // cumulative ShootXtarget target above goes through UpdateAct.
            case MissionType.ShootXtargetInSingleGame:
                switch (rand)
                {
                    case 0:
                        retours = 60;
                        break;
                    case 1:
                        retours = 80;
                        break;
                    case 2:
                        retours = 100;
                        break;
                    case 3:
                        retours = 120;
                        break;
                }
                break;
            case MissionType.ShootXbonusTarget:
                switch (rand)
                {
                    case 0:
                        retours = 30;
                        break;
                    case 1:
                        retours = 60;
                        break;
                    case 2:
                        retours = 80;
                        break;
                    case 3:
                        retours = 100;
                        break;
                }
                break;
            case MissionType.ShootXmalusTarget:
                switch (rand)
                {
                    case 0:
                        retours = 20;
                        break;
                    case 1:
                        retours = 30;
                        break;
                    case 2:
                        retours = 40;
                        break;
                    case 3:
                        retours = 50;
                        break;
                }
                break;
            case MissionType.GetXscore:
                switch (rand)
                {
                    case 0:
                        retours = 20000;
                        break;
                    case 1:
                        retours = 40000;
                        break;
                    case 2:
                        retours = 80000;
                        break;
                    case 3:
                        retours = 100000;
                        break;
                }
                break;
            // For this type, the table gives the per-game score threshold, not the objective;
            // GetRandomMission fixes the objective at 5.
            case MissionType.GetXscoreInFiveGame:
                switch (rand)
                {
                    case 0:
                        retours = 2000;
                        break;
                    case 1:
                        retours = 3000;
                        break;
                    case 2:
                        retours = 4000;
                        break;
                    case 3:
                        retours = 5000;
                        break;
                }
                break;
        }
        return retours;
    }
    /// <summary>
    /// Gold depends only on the type. The tier argument is not read, and an unlisted type earns 0.
    /// </summary>
    private int GetRandomGoldRewardForMissionType(MissionType type, int rand)
    {
        switch (type)
        {
            case MissionType.HoldXseconds:
                return 50;
            case MissionType.FinishWithXaccuracy:
                return 50;

            case MissionType.FlyXmetter:
                return 70;
            case MissionType.FlyXmetterInSingleGame:
                return 25;

            case MissionType.ShootXtarget:
                return 30;
            case MissionType.ShootXtargetInSingleGame:
                return 25;
            case MissionType.ShootXbonusTarget:
                return 60;
            case MissionType.ShootXmalusTarget:
                return 60;
            case MissionType.GetXscore:
                return 75;
            case MissionType.GetXscoreInFiveGame:
                return 30;
        }
        return 0;
    }
    /// <summary>
    /// Looks up the XP reward for a type at the same tier as the objective, so harder rolls pay
    /// more XP; an unmatched type or tier gives 0. Example: ShootXtarget at tier 3 pairs 500
    /// targets with 3000 XP.
    /// </summary>
    private int GetRandomXPRewardForMissionType(MissionType type, int rand)
    {
        int retours = 0;
        switch (type)
        {
            case MissionType.HoldXseconds:
                switch (rand)
                {
                    case 0:
                        retours = 2000;
                        break;
                    case 1:
                        retours = 3000;
                        break;
                    case 2:
                        retours = 5000;
                        break;
                    case 3:
                        retours = 6000;
                        break;
                }
                break;
            case MissionType.FinishWithXaccuracy:
                switch (rand)
                {
                    case 0:
                        retours = 3000;
                        break;
                    case 1:
                        retours = 3500;
                        break;
                    case 2:
                        retours = 4500;
                        break;
                    case 3:
                        retours = 5000;
                        break;
                }
                break;
            case MissionType.FlyXmetter:
                switch (rand)
                {
                    case 0:
                        retours = 5000;
                        break;
                    case 1:
                        retours = 5500;
                        break;
                    case 2:
                        retours = 6500;
                        break;
                    case 3:
                        retours = 7000;
                        break;
                }
                break;
            case MissionType.FlyXmetterInSingleGame:
                switch (rand)
                {
                    case 0:
                        retours = 250;
                        break;
                    case 1:
                        retours = 500;
                        break;
                    case 2:
                        retours = 1500;
                        break;
                    case 3:
                        retours = 1750;
                        break;
                }
                break;
            case MissionType.ShootXtarget:
                switch (rand)
                {
                    case 0:
                        retours = 1000;
                        break;
                    case 1:
                        retours = 1500;
                        break;
                    case 2:
                        retours = 2500;
                        break;
                    case 3:
                        retours = 3000;
                        break;
                }
                break;
            case MissionType.ShootXtargetInSingleGame:
                switch (rand)
                {
                    case 0:
                        retours = 250;
                        break;
                    case 1:
                        retours = 500;
                        break;
                    case 2:
                        retours = 1500;
                        break;
                    case 3:
                        retours = 1750;
                        break;
                }
                break;
            case MissionType.ShootXbonusTarget:
                switch (rand)
                {
                    case 0:
                        retours = 3000;
                        break;
                    case 1:
                        retours = 4000;
                        break;
                    case 2:
                        retours = 6000;
                        break;
                    case 3:
                        retours = 7000;
                        break;
                }
                break;
            case MissionType.ShootXmalusTarget:
                switch (rand)
                {
                    case 0:
                        retours = 3000;
                        break;
                    case 1:
                        retours = 4000;
                        break;
                    case 2:
                        retours = 6000;
                        break;
                    case 3:
                        retours = 7000;
                        break;
                }
                break;
            case MissionType.GetXscore:
                switch (rand)
                {
                    case 0:
                        retours = 4000;
                        break;
                    case 1:
                        retours = 5000;
                        break;
                    case 2:
                        retours = 7000;
                        break;
                    case 3:
                        retours = 8000;
                        break;
                }
                break;
            case MissionType.GetXscoreInFiveGame:
                switch (rand)
                {
                    case 0:
                        retours = 1000;
                        break;
                    case 1:
                        retours = 1500;
                        break;
                    case 2:
                        retours = 2500;
                        break;
                    case 3:
                        retours = 3000;
                        break;
                }
                break;
        }
        return retours;
    }

    /// <summary>
    /// Runs once a second through InvokeRepeating. For each empty slot, it refills and saves the
    /// slot once getTimeStamp reaches the slot's cooldown end; otherwise it rewrites the countdown
    /// text in place. The full UpdateMissionVisual pass, which re-shows the reward and progress
    /// widgets, runs only when some slot was refilled, so ordinary ticks change only the
    /// description texts.
    /// </summary>
    private void UpdateMissionTimer()
    {
        bool bHasChanged = false;
        if (mission1 == null)
        {
            // The comparison is >=, so a slot refills on the first tick at or after its end time,
            // and a stored end of 0 refills on the first tick.
            if (ValuesManager.Instance.getTimeStamp() >= NextMission1At)
            {
                mission1 = GetRandomMission();
                SavePlayerPref1();
                bHasChanged = true;
            }
            else
            {
                // The translated next_mission text holds a %1s placeholder, which is replaced by
                // the hh:mm:ss countdown from AvailableIn.
                Mission1Desc.text = TextManager.translate["next_mission"].Replace("%1s", AvailableIn(NextMission1At, 1));
            }
        }
        if (mission2 == null)
        {
            if (ValuesManager.Instance.getTimeStamp() >= NextMission2At)
            {
                mission2 = GetRandomMission();
                SavePlayerPref2();
                bHasChanged = true;
            }
            else
            {
                Mission2Desc.text = TextManager.translate["next_mission"].Replace("%1s", AvailableIn(NextMission2At, 2));
            }
        }
        if (mission3 == null)
        {
            if (ValuesManager.Instance.getTimeStamp() >= NextMission3At)
            {
                mission3 = GetRandomMission();
                SavePlayerPref3();
                bHasChanged = true;
            }
            else
            {
                Mission3Desc.text = TextManager.translate["next_mission"].Replace("%1s", AvailableIn(NextMission3At, 3));
            }
        }
        if (bHasChanged)
            UpdateMissionVisual();
    }

    /// <summary>
    /// Redraws all three slots from the current fields. An empty slot shows its countdown and hides
    /// its rewards, progress fill, circle and rank marker. A filled slot shows its description,
    /// gold and XP, a progress fill from getPourcent, and the rank marker only for incremental
    /// missions. In the shown code it is called from Start, after timer refills and from
    /// forceRefresh.
    /// </summary>
    public void UpdateMissionVisual()
    {
        if (mission1 == null)
        {
            // If the cooldown has passed, AvailableIn fills mission1 during this call. The rest of
            // this branch still hides the widgets, and the delayed forceRefresh then draws the new
            // mission.
            Mission1Desc.text = TextManager.translate["next_mission"].Replace("%1s", AvailableIn(NextMission1At, 1));
            Mission1Gold.gameObject.SetActive(false);
            Mission1GoldIcn.gameObject.SetActive(false);
            Mission1Xp.gameObject.SetActive(false);
            Mission1XpIcn.gameObject.SetActive(false);
            Mission1progress.gameObject.SetActive(false);
            mission1circle.gameObject.SetActive(false);
            Mission1Rank.gameObject.SetActive(false);
        }
        else
        {
            Mission1Desc.text = mission1.GetDescription();
            Mission1Gold.gameObject.SetActive(true);
            // Concatenating with an empty string turns the int reward into display text.
            Mission1Gold.text = "" + mission1.goldReward;
            Mission1GoldIcn.gameObject.SetActive(true);
            Mission1Xp.gameObject.SetActive(true);
            Mission1Xp.text = "" + mission1.xpReward;
            Mission1XpIcn.gameObject.SetActive(true);
            mission1circle.gameObject.SetActive(true);
            Mission1progress.gameObject.SetActive(true);
            // Image clamps fillAmount to 0 to 1, so any progress value outside that range shows as
            // an empty or full bar.
            Mission1progress.fillAmount = mission1.getPourcent();
            if (mission1.isIncremental())
            {
                Mission1Rank.SetActive(true);
            }
            else
            {
                Mission1Rank.SetActive(false);
            }
        }
        if (mission2 == null)
        {
            Mission2Desc.text = TextManager.translate["next_mission"].Replace("%1s", AvailableIn(NextMission2At, 2));
            Mission2Gold.gameObject.SetActive(false);
            Mission2GoldIcn.gameObject.SetActive(false);
            Mission2Xp.gameObject.SetActive(false);
            Mission2XpIcn.gameObject.SetActive(false);
            Mission2progress.gameObject.SetActive(false);
            mission2circle.gameObject.SetActive(false);
            Mission2Rank.gameObject.SetActive(false);
        }
        else
        {
            Mission2Desc.text = mission2.GetDescription();
            Mission2Gold.gameObject.SetActive(true);
            Mission2Gold.text = "" + mission2.goldReward;
            Mission2GoldIcn.gameObject.SetActive(true);
            Mission2Xp.gameObject.SetActive(true);
            Mission2Xp.text = "" + mission2.xpReward;
            Mission2XpIcn.gameObject.SetActive(true);
            mission2circle.gameObject.SetActive(true);
            Mission2progress.fillAmount = mission2.getPourcent();
            Mission2progress.gameObject.SetActive(true);
            if (mission2.isIncremental())
            {
                Mission2Rank.SetActive(true);
            }
            else
            {
                Mission2Rank.SetActive(false);
            }
        }
        if (mission3 == null)
        {
            Mission3Desc.text = TextManager.translate["next_mission"].Replace("%1s", AvailableIn(NextMission3At, 3));
            Mission3Gold.gameObject.SetActive(false);
            Mission3GoldIcn.gameObject.SetActive(false);
            Mission3Xp.gameObject.SetActive(false);
            Mission3XpIcn.gameObject.SetActive(false);
            Mission3progress.gameObject.SetActive(false);
            mission3circle.gameObject.SetActive(false);
            Mission3Rank.gameObject.SetActive(false);
        }
        else
        {
            Mission3Desc.text = mission3.GetDescription();
            Mission3Gold.gameObject.SetActive(true);
            Mission3Gold.text = "" + mission3.goldReward;
            Mission3GoldIcn.gameObject.SetActive(true);
            Mission3Xp.gameObject.SetActive(true);
            Mission3Xp.text = "" + mission3.xpReward;
            Mission3XpIcn.gameObject.SetActive(true);
            mission3circle.gameObject.SetActive(true);
            Mission3progress.fillAmount = mission3.getPourcent();
            Mission3progress.gameObject.SetActive(true);
            if (mission3.isIncremental())
            {
                Mission3Rank.SetActive(true);
            }
            else
            {
                Mission3Rank.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Formats the time left until the given timestamp as hh:mm:ss, treating the value as seconds
    /// and zero-padding each part to two digits. Hours are not wrapped, so more than 99 hours
    /// prints three digits. Example: 3725 left gives h 1, m 2, s 5 and the string 01:02:05. If the
    /// end time has already passed, the matching slot is refilled as a side effect and a redraw is
    /// scheduled.
    /// </summary>
    private string AvailableIn(float time, int missionIndex)
    {
        double TimeLeft = time - ValuesManager.Instance.getTimeStamp();
        // Exactly 0 is not negative, so it formats as 00:00:00 without refilling the slot.
        if (TimeLeft < 0)
        {
            if (missionIndex == 1)
            {
                mission1 = GetRandomMission();
            }
            else if (missionIndex == 2)
            {
                mission2 = GetRandomMission();
            }
            else if (missionIndex == 3)
            {
                mission3 = GetRandomMission();
            }
            // The redraw goes through a coroutine because AvailableIn is itself called from inside
            // UpdateMissionVisual. A direct call would nest a second redraw inside the first one.
            StartCoroutine(forceRefresh(0.1f));
        }
        // The cast is applied before %, so the fractional part is dropped before the seconds are
        // taken.
        int s = (int)TimeLeft % 60;
        int m = (int)(TimeLeft / 60) % 60;
        int h = (int)(TimeLeft / 3600);

        return
            (h < 10 ? "0" + h : "" + h) + ":" +
            (m < 10 ? "0" + m : "" + m) + ":" +
            (s < 10 ? "0" + s : "" + s);
            
    }

    /// <summary>
    /// Runs as a coroutine on this MonoBehaviour, so it stops if the object is destroyed or
    /// deactivated before the delay ends.
    /// </summary>
    IEnumerator forceRefresh(float delay)
    {
        yield return new WaitForSeconds(delay);
        UpdateMissionVisual();
    }

    #endregion

    #region CHECKERS_FOR_MISSIONS
    /// <summary>
    /// Completes the HoldXseconds mission when one game's duration reaches its objective. The
    /// else-if chain stops at the first slot holding that type, and GetRandomMission keeps
    /// generated types distinct across slots, so that slot is the one to test. Each checker below
    /// follows the same first-match pattern.
    /// </summary>
    public void GameDurationCheck(float duration)
    {
        if (mission1 != null && mission1.type == MissionType.HoldXseconds)
        {
            if (duration >= mission1.objectifValue)
            {
                mission1.Completed();
            }
        }
        else if (mission2 != null && mission2.type == MissionType.HoldXseconds)
        {
            if (duration >= mission2.objectifValue)
            {
                mission2.Completed();
            }

        }
        else if (mission3 != null && mission3.type == MissionType.HoldXseconds)
        {
            if (duration >= mission3.objectifValue)
            {
                mission3.Completed();
            }
        }
    }

    /// <summary>
    /// Handles two mission kinds from one game's distance. The single-game target completes
    /// outright when reached, while the cumulative FlyXmetter mission receives the distance through
    /// UpdateAct. The two chains are independent, so both kinds are served by the same call.
    /// </summary>
    public void GameDistanceCheck(int distance)
    {
        if (mission1 != null && mission1.type == MissionType.FlyXmetterInSingleGame)
        {
            if (distance >= mission1.objectifValue)
            {
                mission1.Completed();
            }
        }
        else if (mission2 != null && mission2.type == MissionType.FlyXmetterInSingleGame)
        {
            if (distance >= mission2.objectifValue)
            {
                mission2.Completed();
            }

        }
        else if (mission3 != null && mission3.type == MissionType.FlyXmetterInSingleGame)
        {
            if (distance >= mission3.objectifValue)
            {
                mission3.Completed();
            }
        }


        // Unlike the single-game test above, this passes the distance on with no threshold check.
        if (mission1 != null && mission1.type == MissionType.FlyXmetter)
        {
            mission1.UpdateAct(distance);
        }
        else if (mission2 != null && mission2.type == MissionType.FlyXmetter)
        {
            mission2.UpdateAct(distance);

        }
        else if (mission3 != null && mission3.type == MissionType.FlyXmetter)
        {
            mission3.UpdateAct(distance);
        }
    }

    /// <summary>
    /// Works like GameDistanceCheck for targets: a single-game target count completes outright when
    /// reached, and the cumulative ShootXtarget mission gets the same count through UpdateAct.
    /// </summary>
    public void TargetShotCheck(int nbTarget)
    {
        if (mission1 != null && mission1.type == MissionType.ShootXtargetInSingleGame)
        {
            if (nbTarget >= mission1.objectifValue)
            {
                mission1.Completed();
            }
        }
        else if (mission2 != null && mission2.type == MissionType.ShootXtargetInSingleGame)
        {
            if (nbTarget >= mission2.objectifValue)
            {
                mission2.Completed();
            }

        }
        else if (mission3 != null && mission3.type == MissionType.ShootXtargetInSingleGame)
        {
            if (nbTarget >= mission3.objectifValue)
            {
                mission3.Completed();
            }
        }



        if (mission1 != null && mission1.type == MissionType.ShootXtarget)
        {
            mission1.UpdateAct(nbTarget);
        }
        else if (mission2 != null && mission2.type == MissionType.ShootXtarget)
        {
            mission2.UpdateAct(nbTarget);

        }
        else if (mission3 != null && mission3.type == MissionType.ShootXtarget)
        {
            mission3.UpdateAct(nbTarget);
        }
    }

    /// <summary>
    /// Bonus and malus target counts never call Completed here; they are only passed to UpdateAct
    /// of the first slot with the matching type.
    /// </summary>
    public void BonusTargetShotCheck(int nbTarget)
    {
        if (mission1 != null && mission1.type == MissionType.ShootXbonusTarget)
        {
            mission1.UpdateAct(nbTarget);
        }
        else if (mission2 != null && mission2.type == MissionType.ShootXbonusTarget)
        {
            mission2.UpdateAct(nbTarget);

        }
        else if (mission3 != null && mission3.type == MissionType.ShootXbonusTarget)
        {
            mission3.UpdateAct(nbTarget);
        }
    }

    public void MalusTargetShotCheck(int nbTarget)
    {
        if (mission1 != null && mission1.type == MissionType.ShootXmalusTarget)
        {
            mission1.UpdateAct(nbTarget);
        }
        else if (mission2 != null && mission2.type == MissionType.ShootXmalusTarget)
        {
            mission2.UpdateAct(nbTarget);

        }
        else if (mission3 != null && mission3.type == MissionType.ShootXmalusTarget)
        {
            mission3.UpdateAct(nbTarget);
        }
    }

    /// <summary>
    /// Passes one game's score to the GetXscore mission through UpdateAct, with no threshold test
    /// here.
    /// </summary>
    public void ScoreCheck(int score)
    {
        if (mission1 != null && mission1.type == MissionType.GetXscore)
        {
            mission1.UpdateAct(score);
        }
        else if (mission2 != null && mission2.type == MissionType.GetXscore)
        {
            mission2.UpdateAct(score);
        }
        else if (mission3 != null && mission3.type == MissionType.GetXscore)
        {
            mission3.UpdateAct(score);
        }
    }
    /// <summary>
    /// Counts games rather than points: a game scoring at least scoreValue adds 1 through UpdateAct
    /// toward the objective of 5, and a lower score adds nothing. Example: with scoreValue 4000,
    /// games scoring 4100, 3900 and 4000 add 2.
    /// </summary>
    public void ScorePerFiveGameCheck(int score)
    {
        if (mission1 != null && mission1.type == MissionType.GetXscoreInFiveGame)
        {
            if (score >= mission1.scoreValue)
                mission1.UpdateAct(1);
        }
        else if (mission2 != null && mission2.type == MissionType.GetXscoreInFiveGame)
        {
            if (score >= mission2.scoreValue)
                mission2.UpdateAct(1);
        }
        else if (mission3 != null && mission3.type == MissionType.GetXscoreInFiveGame)
        {
            if (score >= mission3.scoreValue)
                mission3.UpdateAct(1);
        }
    }

    /// <summary>
    /// Completes FinishWithXaccuracy when one game's accuracy reaches the objective; an exact match
    /// counts as reached.
    /// </summary>
    public void CheckAccuracy(int accuracy)
    {
        if (mission1 != null && mission1.type == MissionType.FinishWithXaccuracy)
        {
            if (accuracy >= mission1.objectifValue)
            {
                mission1.Completed();
            }
        }
        else if (mission2 != null && mission2.type == MissionType.FinishWithXaccuracy)
        {
            if (accuracy >= mission2.objectifValue)
            {
                mission2.Completed();
            }

        }
        else if (mission3 != null && mission3.type == MissionType.FinishWithXaccuracy)
        {
            if (accuracy >= mission3.objectifValue)
            {
                mission3.Completed();
            }
        }
    }
    #endregion

    #region PERSISTENCE

    public void SavePlayerPrefs()
    {
    }

    /// <summary>
    /// Writes slot 1 under the Mission1 keys. An empty slot stores type -1 and its cooldown end in
    /// Mission1Next. A filled slot stores type, objective, progress (act), score threshold and both
    /// rewards, which are the same keys LoadPlayerPrefs reads back. The cooldown end is written
    /// only for an empty slot, matching LoadPlayerPrefs, which reads it only when the type is -1.
    /// </summary>
    public void SavePlayerPref1()
    {
        if (mission1 == null)
        {
            PlayerPreference mission1Type = new PlayerPreference();
            mission1Type.key = "Mission1Type";
            mission1Type.val = -1;
            // The cooldown end is stored as a float, matching the float field and the GetFloat
            // call in LoadPlayerPrefs.
            PlayerPrefs.SetFloat("Mission1Next", NextMission1At);
        }
        else
        {
            PlayerPreference mission1Type = new PlayerPreference();
            mission1Type.key = "Mission1Type";
            // The enum is stored as its int value, and LoadPlayerPrefs casts it back to
            // MissionType.
            mission1Type.val = (int)mission1.type;
            PlayerPreference mission1Obj = new PlayerPreference();
            mission1Obj.key = "Mission1Obj";
            mission1Obj.val = mission1.objectifValue;
            PlayerPreference mission1Act = new PlayerPreference();
            mission1Act.key = "Mission1Act";
            mission1Act.val = mission1.act;
            PlayerPreference mission1Score = new PlayerPreference();
            mission1Score.key = "Mission1Score";
            mission1Score.val = mission1.scoreValue;
            PlayerPreference mission1Xp = new PlayerPreference();
            mission1Xp.key = "Mission1Xp";
            mission1Xp.val = mission1.xpReward;
            PlayerPreference mission1Gold = new PlayerPreference();
            mission1Gold.key = "Mission1Gold";
            mission1Gold.val = mission1.goldReward;
        }
    }
    /// <summary>
    /// Same layout as SavePlayerPref1, for slot 2 under the Mission2 keys.
    /// </summary>
    public void SavePlayerPref2()
    {
        if (mission2 == null)
        {

            PlayerPreference mission2Type = new PlayerPreference();
            mission2Type.key = "Mission2Type";
            mission2Type.val = -1;
            PlayerPrefs.SetFloat("Mission2Next", NextMission2At);
        }
        else
        {

            PlayerPreference mission2Type = new PlayerPreference();
            mission2Type.key = "Mission2Type";
            mission2Type.val = (int)mission2.type;
            PlayerPreference mission2Obj = new PlayerPreference();
            mission2Obj.key = "Mission2Obj";
            mission2Obj.val = mission2.objectifValue;
            PlayerPreference mission2Act = new PlayerPreference();
            mission2Act.key = "Mission2Act";
            mission2Act.val = mission2.act;
            PlayerPreference mission2Score = new PlayerPreference();
            mission2Score.key = "Mission2Score";
            mission2Score.val = mission2.scoreValue;
            PlayerPreference mission2Xp = new PlayerPreference();
            mission2Xp.key = "Mission2Xp";
            mission2Xp.val = mission2.xpReward;
            PlayerPreference mission2Gold = new PlayerPreference();
            mission2Gold.key = "Mission2Gold";
            mission2Gold.val = mission2.goldReward;
        }
    }
    /// <summary>
    /// Same layout as SavePlayerPref1, for slot 3 under the Mission3 keys.
    /// </summary>
    public void SavePlayerPref3()
    {
        if (mission3 == null)
        {
            PlayerPreference mission3Type = new PlayerPreference();
            mission3Type.key = "Mission3Type";
            mission3Type.val = -1;
            PlayerPrefs.SetFloat("Mission3Next", NextMission3At);
        }
        else
        {
            PlayerPreference mission3Type = new PlayerPreference();
            mission3Type.key = "Mission3Type";
            mission3Type.val = (int)mission3.type;
            PlayerPreference mission3Obj = new PlayerPreference();
            mission3Obj.key = "Mission3Obj";
            mission3Obj.val = mission3.objectifValue;
            PlayerPreference mission3Act = new PlayerPreference();
            mission3Act.key = "Mission3Act";
            mission3Act.val = mission3.act;
            PlayerPreference mission3Score = new PlayerPreference();
            mission3Score.key = "Mission3Score";
            mission3Score.val = mission3.scoreValue;
            PlayerPreference mission3Xp = new PlayerPreference();
            mission3Xp.key = "Mission3Xp";
            mission3Xp.val = mission3.xpReward;
            PlayerPreference mission3Gold = new PlayerPreference();
            mission3Gold.key = "Mission3Gold";
            mission3Gold.val = mission3.goldReward;
        }
    }
    /// <summary>
    /// Restores each slot on its own. A stored type other than -1 rebuilds the Mission from its
    /// five sibling keys; otherwise the slot stays null and its cooldown end is read from the Next
    /// key, falling back to 0. Key names must stay in step with the SavePlayerPref methods, and
    /// Start calls this before deciding which slots need fresh missions.
    /// </summary>
    public void LoadPlayerPrefs()
    {
        PlayerPreference mission1Type = new PlayerPreference();
        mission1Type.key = "Mission1Type";
        // -1 matches the empty-slot marker written by SavePlayerPref1 and sends the slot to the
        // cooldown branch.
        mission1Type.defaultValue = -1;
        if (mission1Type.val != -1)
        {
            PlayerPreference mission1Obj = new PlayerPreference();
            mission1Obj.key = "Mission1Obj";
            PlayerPreference mission1Act = new PlayerPreference();
            mission1Act.key = "Mission1Act";
            PlayerPreference mission1Score = new PlayerPreference();
            mission1Score.key = "Mission1Score";
            PlayerPreference mission1Xp = new PlayerPreference();
            mission1Xp.key = "Mission1Xp";
            PlayerPreference mission1Gold = new PlayerPreference();
            mission1Gold.key = "Mission1Gold";
            mission1 = new Mission();
            // The stored int is cast straight back to MissionType, so it relies on the same enum
            // numbering that was used when saving.
            mission1.type = (MissionType)mission1Type.val;
            mission1.objectifValue = mission1Obj.val;
            mission1.act = mission1Act.val;
            mission1.scoreValue = mission1Score.val;
            mission1.xpReward = mission1Xp.val;
            mission1.goldReward = mission1Gold.val;
        }
        else
        {
            // Reads the cooldown end with 0 as the fallback, which Start treats as a slot to fill
            // immediately.
            NextMission1At = PlayerPrefs.GetFloat("Mission1Next", 0);
        }
        // Slot 2 uses the same steps and -1 marker as slot 1.
        PlayerPreference mission2Type = new PlayerPreference();
        mission2Type.key = "Mission2Type";
        mission2Type.defaultValue = -1;
        if (mission2Type.val != -1)
        {
            PlayerPreference mission2Obj = new PlayerPreference();
            mission2Obj.key = "Mission2Obj";
            PlayerPreference mission2Act = new PlayerPreference();
            mission2Act.key = "Mission2Act";
            PlayerPreference mission2Score = new PlayerPreference();
            mission2Score.key = "Mission2Score";
            PlayerPreference mission2Xp = new PlayerPreference();
            mission2Xp.key = "Mission2Xp";
            PlayerPreference mission2Gold = new PlayerPreference();
            mission2Gold.key = "Mission2Gold";
            mission2 = new Mission();
            mission2.type = (MissionType)mission2Type.val;
            mission2.objectifValue = mission2Obj.val;
            mission2.act = mission2Act.val;
            mission2.scoreValue = mission2Score.val;
            mission2.xpReward = mission2Xp.val;
            mission2.goldReward = mission2Gold.val;
        }
        else
        {
            NextMission2At = PlayerPrefs.GetFloat("Mission2Next", 0);
        }
        // Slot 3 uses the same steps and -1 marker as slot 1.
        PlayerPreference mission3Type = new PlayerPreference();
        mission3Type.key = "Mission3Type";
        mission3Type.defaultValue = -1;
        if (mission3Type.val != -1)
        {
            PlayerPreference mission3Obj = new PlayerPreference();
            mission3Obj.key = "Mission3Obj";
            PlayerPreference mission3Act = new PlayerPreference();
            mission3Act.key = "Mission3Act";
            PlayerPreference mission3Score = new PlayerPreference();
            mission3Score.key = "Mission3Score";
            PlayerPreference mission3Xp = new PlayerPreference();
            mission3Xp.key = "Mission3Xp";
            PlayerPreference mission3Gold = new PlayerPreference();
            mission3Gold.key = "Mission3Gold";
            mission3 = new Mission();
            mission3.type = (MissionType)mission3Type.val;
            mission3.objectifValue = mission3Obj.val;
            mission3.act = mission3Act.val;
            mission3.scoreValue = mission3Score.val;
            mission3.xpReward = mission3Xp.val;
            mission3.goldReward = mission3Gold.val;
        }
        else
        {
            NextMission3At = PlayerPrefs.GetFloat("Mission3Next", 0);
        }
    }
    #endregion
}
