// Stand-in for the audio event manager's clip reference (RefAudioClip): names one AudioClip.
using UnityEngine;

[System.Serializable]
public class RefAudioClip
{
    public AudioClip clip;
}
