// Stand-in for the rewarded-video ads (VideoReward): always ready, every video is watched to the end.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoReward : MonoBehaviour
{
    public static VideoReward Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public bool IsReady()
    {
        return true;
    }

    public void Show(Action<ShowResult> resultCallback)
    {
        Console.WriteLine("VideoReward.Show()");
        if (resultCallback != null)
        {
            resultCallback(ShowResult.Finished);
        }
    }
}
