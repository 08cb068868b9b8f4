// Stand-in for the publisher's plug-in (PluginScript): logs each call.
using UnityEngine;

public class PluginScript : MonoBehaviour
{
    public static PluginScript Instance { get; private set; }

    // The store and page links; the scene sets them.
    public string googlshare;
    public string minipage;

    void Awake()
    {
        Instance = this;
    }

    public void track(string eventName)
    {
        Log("track(\"" + eventName + "\")");
    }

    public void rate()
    {
        Log("rate()");
    }

    public void showPromo()
    {
        Log("showPromo()");
    }

    public void startAsk4Rate()
    {
        Log("startAsk4Rate()");
    }

    public void showMoreGames()
    {
        Log("showMoreGames()");
    }

    public void showOtherGames()
    {
        Log("showOtherGames()");
    }

    public void showMagmaFacebook()
    {
        Log("showMagmaFacebook()");
    }

    public void share(string text, string subject, string title, string url)
    {
        Log("share(\"" + text + "\", \"" + subject + "\", \"" + title + "\", \"" + url + "\")");
    }

    private static void Log(string call)
    {
        System.Console.WriteLine("PluginScript." + call);
    }
}
