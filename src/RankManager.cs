/*
 * Tracks the player's rank and total XP in two PlayerPreference values and animates the XP circles
 * and rank labels toward them. XP thresholds follow a cubic curve. GiveXp adds XP, capped just
 * below the rank 51 threshold, and raises rankAct at once; Update then animates the circles
 * through each rank-up before settling on the fill for the final rank. Pending XP can be collected
 * with AddXpToGive and applied later by GiveXpToGive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankManager : MonoBehaviour
{
    private static RankManager instance;
    public static RankManager Instance { get { return instance; } }
    private RankManager() { }

    public PlayerPreference rankAct;
    public PlayerPreference xpAmount;

    public List<Image> xpCircle;
    public List<Text> rankLabels;

    private int xpToGive;
    private bool IsAnimatingXp;
    private int rankUpToAnimate;
    private int rankupAnimated;
    private int animStartingRank;
    private float StopAtThatPourcent;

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
        foreach (Image image in xpCircle)
        {
            image.fillAmount = PourcentToNextLevel();
        }

        foreach (Text label in rankLabels)
        {
            label.text = "" + rankAct.val;
        }
    }

    /// <summary>
    /// A player at rank 50 or above gains no further XP. Example: at rank 1, total XP reaching 5000
    /// passes ranks 2 (2368) and 3 (3882) but not 4 (5664), so two rank-ups are animated starting
    /// from label 1.
    /// </summary>
    public void GiveXp(int amount)
    {
        if (rankAct.val >= 50)
            return;
        animStartingRank = rankAct.val;
        xpAmount.val += amount;
        if (xpAmount.val >= XpNeededForRank(51))
        {
            xpAmount.val = XpNeededForRank(51) - 1;
        }
        rankUpToAnimate = HowManyRankUp(xpAmount.val);
        rankupAnimated = 0;
        rankAct.val += rankUpToAnimate;
        StopAtThatPourcent = PourcentToNextLevel();
        IsAnimatingXp = true;
    }
    public void AddXpToGive(int _amount)
    {
        xpToGive += _amount;
    }

    public int GetXpGain()
    {
        return xpToGive;
    }

    public void GiveXpToGive()
    {
        GiveXp(xpToGive);
        xpToGive = 0;
    }

    public int HowManyRankUp(int _xpAmount)
    {
        int numberLevelUp = 0;
        for (int i = rankAct.val + 1; XpNeededForRank(i) <= _xpAmount; i++)
        {
            numberLevelUp++;
        }
        return numberLevelUp;
    }
    /// <summary>
    /// Returns the fraction of the way from the current rank's threshold to the next one. Example:
    /// between rank 1 (1086) and rank 2 (2368), 1727 XP gives 641 / 1282 = 0.5.
    /// </summary>
    public float PourcentToNextLevel()
    {
        int lowerLevelLimit = XpNeededForRank(rankAct.val);
        int nextLevelLimit = XpNeededForRank(rankAct.val + 1);
        int xp = xpAmount.val;

        int xpToNextLevel = nextLevelLimit - lowerLevelLimit;
        xp -= lowerLevelLimit;

        return (float)xp / (float)xpToNextLevel;
    }

    /// <summary>
    /// Cumulative XP for a rank is 6r^3 + 80r^2 + 1000r, so rank 1 needs 1086 and rank 50 needs
    /// 1000000.
    /// </summary>
    public int XpNeededForRank(int _rankLevel)
    {
        return (int)(6 * Mathf.Pow(_rankLevel, 3) + 80 * Mathf.Pow(_rankLevel, 2) + 1000 * _rankLevel);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            ++rankAct.val;
        }

        if (IsAnimatingXp)
        {
            // The circles fill at one full turn per second toward 1 while rank-ups remain, then
            // toward the final fraction. xpCircle[0] is the reference circle, so the list must not
            // be empty.
            float TragetPourcent = rankupAnimated >= rankUpToAnimate ? StopAtThatPourcent : 1.0f;

            foreach (Image image in xpCircle)
            {
                image.fillAmount = Mathf.MoveTowards(image.fillAmount, TragetPourcent, Time.deltaTime);
            }

            if (rankupAnimated < rankUpToAnimate)
            {
                if (xpCircle[0].fillAmount >= 1f)
                {
                    rankupAnimated++;
                    ++animStartingRank;
                    foreach (Image image in xpCircle)
                    {
                        image.fillAmount = 0.0f;
                    }
                    foreach (Text label in rankLabels)
                    {
                        label.text = "" + animStartingRank;
                    }
                }
            }
            else
            {
                if (xpCircle[0].fillAmount >= StopAtThatPourcent)
                {
                    foreach (Image image in xpCircle)
                    {
                        image.fillAmount = StopAtThatPourcent;
                    }
                    foreach (Text label in rankLabels)
                    {
                        label.text = "" + rankAct.val;
                    }
                    IsAnimatingXp = false;
                }
            }
        }
    }
}
