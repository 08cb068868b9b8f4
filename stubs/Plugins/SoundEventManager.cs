// Stand-in for the audio event manager (SoundEventManager): plays each RefAudioClip through its own AudioSource on this GameObject.
using System.Collections.Generic;
using UnityEngine;

public class SoundEventManager : MonoBehaviour
{
    public static SoundEventManager I { get; private set; }

    // One clip's settings: the AudioSource that plays it (none for a missing reference).
    public class ClipCfg
    {
        public RefAudioClip reference;
        public AudioSource source;

        public bool isPlaying
        {
            get { return source != null && source.isPlaying; }
        }

        public void volume(float value)
        {
            if (source != null)
            {
                source.volume = value;
            }
        }

        public void Play(bool loop)
        {
            if (source != null)
            {
                source.loop = loop;
                source.Play();
            }
        }

        public void Stop()
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }

    private List<ClipCfg> cfgs = new List<ClipCfg>();

    void Awake()
    {
        I = this;
    }

    // The settings of a clip, made with its AudioSource the first time the clip is asked for.
    // A missing reference (null) plays nothing and is not kept.
    public ClipCfg findcfg(RefAudioClip clip)
    {
        if (clip == null)
        {
            return new ClipCfg();
        }
        foreach (ClipCfg cfg in cfgs)
        {
            if (cfg.reference == clip)
            {
                return cfg;
            }
        }
        ClipCfg made = new ClipCfg();
        made.reference = clip;
        made.source = gameObject.AddComponent<AudioSource>();
        made.source.clip = clip.clip;
        cfgs.Add(made);
        return made;
    }

    public void PlayLoop(RefAudioClip clip)
    {
        findcfg(clip).Play(true);
    }

    public void StopLoop(RefAudioClip clip)
    {
        findcfg(clip).Stop();
    }

    public void Play(RefAudioClip clip)
    {
        findcfg(clip).Play(false);
    }
}
