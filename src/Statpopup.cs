/*
 * Statistics popup that reads the player's stored records. ShowStat logs a view, fills the label
 * and value texts through GetFullString and opens the popup. GetOneLineString joins the same
 * records into lineStatstr, which the menu bar copies and scrolls. MoveStatLine can rotate that
 * string one character at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Statpopup : MessagePopup
{
    private static Statpopup _instance;
    public Text values;

    /// <summary>
    /// Null until GetOneLineString first runs.
    /// </summary>
    public string lineStatstr;
    public string fullStatstr;
    public string fullvaluestr;
    public Text bestScore;
    public Text bestDistance;
    public Text totalDistance;
    public Text averageAccuracy;
    public Text targetKilled;
    public Text bonusTargetKilled;
    public Text malusTargetKilled;
    public Text totalTimePlayed;
    public Text longestGame;
    public Text gameCount;
    public Text bestScoreValue;
    public Text bestDistanceValue;
    public Text totalDistanceValue;
    public Text averageAccuracyValue;
    public Text targetKilledValue;
    public Text bonusTargetKilledValue;
    public Text malusTargetKilledValue;
    public Text totalTimePlayedValue;
    public Text longestGameValue;
    public Text gameCountValue;

    public static Statpopup Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // This Start replaces the base one, so the canvas is found in Show instead; here the move
        // animations get the shared duration with no delay.
        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveIn.Delay = 0f;

            animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveOut.Delay = 0f;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetFullString()
    {
        // The BestScore entry is a template. Cutting ": %1s" leaves only its label, while
        // GetOneLineString fills the same placeholder instead.
        bestScore.text = TextManager.translate["BestScore"].Replace(": %1s", string.Empty);
        bestDistance.text = TextManager.translate["BestDistance"];
        totalDistance.text = TextManager.translate["DistanceTotale"];
        averageAccuracy.text = TextManager.translate["AccuracyMedian"];
        targetKilled.text = TextManager.translate["TargetKilled"];
        bonusTargetKilled.text = TextManager.translate["BonusTargetKilled"];
        malusTargetKilled.text = TextManager.translate["MalusTargetKilled"];
        totalTimePlayed.text = TextManager.translate["DurationTotale"];
        longestGame.text = TextManager.translate["DurationMax"];
        gameCount.text = TextManager.translate["GamePlayed"];

        // Prefixing string.Empty turns each stored value into text; distances gain " m", accuracy
        // gains " %" and durations gain " s".
        bestScoreValue.text =  string.Empty + Player.Instance.bestScore.val;
        bestDistanceValue.text = string.Empty + Player.Instance.bestDistance.val + " m";
        totalDistanceValue.text = string.Empty + Player.Instance.distanceTotaleStat.val + " m";
        averageAccuracyValue.text = string.Empty + Player.Instance.accuracyMedian.val + " %";
        targetKilledValue.text = string.Empty + Player.Instance.targetKilled.val;
        bonusTargetKilledValue.text = string.Empty + Player.Instance.bonusTarketKilled.val;
        malusTargetKilledValue.text = string.Empty + Player.Instance.malusTargetKilled.val;
        totalTimePlayedValue.text = string.Empty + Player.Instance.totalDuration.val + " s";
        longestGameValue.text = string.Empty + Player.Instance.maxDuration.val + " s";
        gameCountValue.text = string.Empty + Player.Instance.gameCount.val;
    }


    public void GetOneLineString()
    {
        string s = string.Empty;
        // Only this entry fills its %1s with the value; the others append " : " and then the
        // value.
        s += TextManager.translate["BestScore"].Replace("%1s", string.Empty + Player.Instance.bestScore.val);
        s += "   /   ";
        s += TextManager.translate["BestDistance"] + " : " + Player.Instance.bestDistance.val;
        s += "   /   ";
        s += TextManager.translate["DistanceTotale"] + " : " + Player.Instance.distanceTotaleStat.val;
        s += "   /   ";
        s += TextManager.translate["AccuracyMedian"] + " : " + Player.Instance.accuracyMedian.val;
        s += "   /   ";
        s += TextManager.translate["TargetKilled"] + " : " + Player.Instance.targetKilled.val;
        s += "   /   ";
        s += TextManager.translate["BonusTargetKilled"] + " : " + Player.Instance.bonusTarketKilled.val;
        s += "   /   ";
        s += TextManager.translate["MalusTargetKilled"] + " : " + Player.Instance.malusTargetKilled.val;
        s += "   /   ";
        s += TextManager.translate["DurationTotale"] + " : " + Player.Instance.totalDuration.val;
        s += "   /   ";
        s += TextManager.translate["DurationMax"] + " : " + Player.Instance.maxDuration.val;
        s += "   /   ";
        s += TextManager.translate["GamePlayed"] + " : " + Player.Instance.gameCount.val;
        // The separator also follows the last entry, so the end and the start stay apart when the
        // ticker loops. With entries A and B the string is "A   /   B   /   ".
        s += "   /   ";
       
      
        lineStatstr = s;
    }





    public void ShowStat()
    {
        PluginScript.Instance.track("menu/Stats");
        // The texts are refreshed before showing, so the popup reflects the records at this
        // moment.
        GetFullString();
        Show();
    }

    public void HideStat()
    {
        Hide();
    }

    /// <summary>
    /// Moves the first character to the end and returns the result, so "abc" becomes "bca". An
    /// empty lineStatstr throws on the index.
    /// </summary>
    public string MoveStatLine()
    {
        string c = string.Empty + lineStatstr[0];
        lineStatstr = lineStatstr.Remove(0, 1);
        lineStatstr += c;
        return lineStatstr;
    }
}
