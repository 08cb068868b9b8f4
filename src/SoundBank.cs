/*
 * Holds one shared set of game audio clips and turns menu, gameplay, shot and combo events into
 * play and stop calls on SoundEventManager.I. On entering a game, five music layers start
 * together, and three of them become audible after timed delays. EnterCombo silences whichever
 * base layers are playing, records them in the "was playing" flags and starts a combo loop, while
 * EnterCombo2 to EnterCombo4 each add one more loop. LeaveCombo and StopGame both stop the combo
 * loops and clear those flags, but only LeaveCombo brings the recorded layers back.
 */
using UnityEngine;

public class SoundBank : MonoBehaviour {

    /// <summary>
    /// Set by the first SoundBank to run Awake, and read back through Instance, including by the
    /// play methods below.
    /// </summary>
    private static SoundBank instance;

    public static SoundBank Instance 
    {
        get {return instance;}
    }
    private void Awake()
    {
        // A second SoundBank destroys its own GameObject and returns before touching instance, so
        // the first one keeps serving every caller.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            Destroy(this);
            return;
        }
        instance = this;
    }
    /// <summary>
    /// These six loops are the layered game music: started by StartAllWhenEnterGame or the Play*
    /// methods, suspended by EnterCombo and restored by LeaveCombo.
    /// </summary>
    public RefAudioClip music_highbass1;
    public RefAudioClip music_Highdrum1;
    public RefAudioClip music_percus;
    public RefAudioClip music_slowBass1;
    public RefAudioClip music_slowDrum1;
    public RefAudioClip music_slowDrum2;
    
    public RefAudioClip destroyTarget;
    public RefAudioClip destroyTargetCombo1;


    public RefAudioClip destroyTargetCombo2;

    
    public RefAudioClip destroyTargetCombo3;

    public RefAudioClip destroyTargetCombo4;
    

    public RefAudioClip destroyTargetCombo5;

    
    public RefAudioClip destroyTargetCombo6;


    public RefAudioClip malus_surchauffe;
    public RefAudioClip malus_time;

        public RefAudioClip shot1;
        public RefAudioClip shot2;
        public RefAudioClip shot3;
        public RefAudioClip shot4;
        public RefAudioClip shot_Combo;
        public RefAudioClip shot_surchauffe;
        public RefAudioClip menu_play;
        public RefAudioClip menu_music;

        /// <summary>
        /// Combo loops stacked by EnterCombo through EnterCombo4; LeaveCombo and StopGame stop all
        /// four together.
        /// </summary>
        public RefAudioClip combo1;
        public RefAudioClip Combo2;
        public RefAudioClip Combo3;
        public RefAudioClip Combo4;

    public void PlayMenu()
    {
        SoundEventManager.I.PlayLoop(menu_music);
    }
    public void StopMenu()
    {
        SoundEventManager.I.StopLoop(menu_music);
    }

    public void StopGame()
    {
        SoundEventManager.I.StopLoop(music_highbass1);
        SoundEventManager.I.StopLoop(music_Highdrum1);
        SoundEventManager.I.StopLoop(music_percus);
        SoundEventManager.I.StopLoop(music_slowBass1);
        SoundEventManager.I.StopLoop(music_slowDrum1);
        SoundEventManager.I.StopLoop(music_slowDrum2);
        SoundEventManager.I.StopLoop(combo1);
        SoundEventManager.I.StopLoop(Combo2);
        SoundEventManager.I.StopLoop(Combo3);
        SoundEventManager.I.StopLoop(Combo4);
        // A combo cut off by the end of the game leaves no guard or layer flag set for the next one.
        highBass1wasplaying = percuswasplaying = slowBasswasplaying = slowdrum1wasplaying = slowdrum2wasplaying = false;
        isinCombo = isinCombo2 = isinCombo3 = isinCombo4 = false;
    }
    /// <summary>
    /// Timeline: at 0 s, slowDrum1 and slowBass1 are heard while Highdrum1, slowDrum2 and highbass1
    /// already run at volume 0, so they start in step. Highdrum1 is raised at 8 s and the other two
    /// at 16 s. music_percus is not started here, only by PlayHighPercus.
    /// </summary>
    public void StartAllWhenEnterGame()
    {
        SoundEventManager.I.PlayLoop(music_slowDrum1);
        SoundEventManager.I.PlayLoop(music_slowBass1);
        SoundEventManager.I.PlayLoop(music_Highdrum1);
        SoundEventManager.I.findcfg(music_Highdrum1).volume(0);
        SoundEventManager.I.PlayLoop(music_slowDrum2);
        SoundEventManager.I.findcfg(music_slowDrum2).volume(0);
        SoundEventManager.I.PlayLoop(music_highbass1);
        SoundEventManager.I.findcfg(music_highbass1).volume(0);
        // These are invoked by method name, so renaming activeAfter8s or ActiveAfter16s silently
        // stops the layers from ever becoming audible. An earlier game's pending calls go first.
        CancelInvoke("activeAfter8s");
        CancelInvoke("ActiveAfter16s");
        Invoke("activeAfter8s", 8f);
        Invoke("ActiveAfter16s", 16f);
    }

    /// <summary>
    /// Called only through Invoke from StartAllWhenEnterGame; it changes volume and does not start
    /// playback.
    /// </summary>
    void activeAfter8s()
    {
        SoundEventManager.I.findcfg(music_Highdrum1).volume(1);

    }
    void ActiveAfter16s()
    {
        SoundEventManager.I.findcfg(music_slowDrum2).volume(1);
        SoundEventManager.I.findcfg(music_highbass1).volume(1);

    }
    /// <summary>
    /// These pass one clip straight to PlayLoop, with no combo bookkeeping, so calling one during a
    /// combo makes that layer audible again.
    /// </summary>
    public void PlayHighBass1()
    {
        SoundEventManager.I.PlayLoop(music_highbass1);
    }
    public void PlayHighDrum()
    {
        SoundEventManager.I.PlayLoop(music_Highdrum1);

    }
    public void PlayHighPercus()
    {
        SoundEventManager.I.PlayLoop(music_percus);

    }
    public void PlayHighSlowBass1()
    {
        SoundEventManager.I.PlayLoop(music_slowBass1);

    }
    public void PlaySlowDrum1()
    {
        SoundEventManager.I.PlayLoop(music_slowDrum1);

    }   
    public void PlaySlowDrum2()
    {
        SoundEventManager.I.PlayLoop(music_slowDrum2);

    }

    public void PLayShot()
    {
        // The integer overload excludes the upper bound, so rand is 0 to 3 and exactly one of the
        // four shot clips plays. For example, 2 plays shot3.
        int rand=Random.Range(0,4);
        
        if (rand == 0) { SoundEventManager.I.Play(shot1); }
        if (rand == 1) { SoundEventManager.I.Play(shot2); }
        if (rand == 2) { SoundEventManager.I.Play(shot3); }
        if (rand == 3) { SoundEventManager.I.Play(shot4); }
    }

    /// <summary>
    /// The clip is read from the registered instance, not from this component, so a duplicate still
    /// plays the clips assigned to the first SoundBank.
    /// </summary>
    public void PlayDestroyTarget()
    {
        SoundEventManager.I.Play(Instance.destroyTarget);
    }

    public void PlaySurchauffeMalus()
    {
        SoundEventManager.I.Play(Instance.malus_surchauffe);

    }
    public void PLayMalusTime()
    {
        SoundEventManager.I.Play(Instance.malus_time);
    }
    public void PlayShoSurchauffe()
    {
        SoundEventManager.I.Play(Instance.shot_surchauffe);
    }
    public void PlayMenuPlay()
    {
        SoundEventManager.I.Play(Instance.menu_play);
    }

    /// <summary>
    /// Each flag is set when EnterCombo stops that layer, so LeaveCombo restarts only layers that
    /// were actually audible before the combo.
    /// </summary>
    bool highBass1wasplaying;
    bool percuswasplaying;
    bool slowBasswasplaying;
    bool slowdrum1wasplaying;
    bool slowdrum2wasplaying;
    bool isinCombo;

    public void EnterCombo()
    {

        // Repeated calls during the same combo return here, so the flags recorded by the first
        // call are not overwritten with false after the layers are already stopped.
        if(isinCombo) { return; }
        isinCombo = true;
        // The same check-record-stop pattern is applied to each of the five layers, and
        // music_Highdrum1 is not among them. Layers that were not playing keep their flag false.
        if(SoundEventManager.I.findcfg(music_highbass1).isPlaying)
        {
            highBass1wasplaying=true;
            SoundEventManager.I.StopLoop(music_highbass1);
        }
        if (SoundEventManager.I.findcfg(music_percus).isPlaying)
        {
            percuswasplaying = true;
            SoundEventManager.I.StopLoop(music_percus);
        }
        if (SoundEventManager.I.findcfg(music_slowBass1).isPlaying)
        {
            slowBasswasplaying = true;
            SoundEventManager.I.StopLoop(music_slowBass1);
        }
        if (SoundEventManager.I.findcfg(music_slowDrum1).isPlaying)
        {
            slowdrum1wasplaying = true;
            SoundEventManager.I.StopLoop(music_slowDrum1);
        }
        if (SoundEventManager.I.findcfg(music_slowDrum2).isPlaying)
        {
            slowdrum2wasplaying = true;
            SoundEventManager.I.StopLoop(music_slowDrum2);
        }
        SoundEventManager.I.PlayLoop(combo1);
    }
    bool isinCombo2;

    /// <summary>
    /// This runs whether or not EnterCombo ran first, and it brings back music_slowDrum2, which
    /// EnterCombo may have stopped.
    /// </summary>
    public void EnterCombo2()
    {
        if (isinCombo2) { return; }
        isinCombo2 = true;

        SoundEventManager.I.PlayLoop(Combo2);
        SoundEventManager.I.PlayLoop(music_slowDrum2);
    }

    bool isinCombo3;

    public void EnterCombo3()
    {
        if (isinCombo3) { return; }
        isinCombo3 = true;

        SoundEventManager.I.PlayLoop(Combo3);
    }

    bool isinCombo4;

    public void EnterCombo4()
    {
        if (isinCombo4) { return; }
        isinCombo4 = true;

        SoundEventManager.I.PlayLoop(Combo4);
    }

    public void LeaveCombo()
    {
        // The isPlaying check skips layers that are already running again, such as slowDrum2 after
        // EnterCombo2, so PlayLoop is not called a second time for them.
        if (highBass1wasplaying && !SoundEventManager.I.findcfg(music_highbass1).isPlaying )
        {
            SoundEventManager.I.PlayLoop(music_highbass1);
        }
        if (percuswasplaying && !SoundEventManager.I.findcfg(music_percus).isPlaying)
        {
            SoundEventManager.I.PlayLoop(music_percus);
        }
        if (slowBasswasplaying && !SoundEventManager.I.findcfg(music_slowBass1).isPlaying)
        {
            SoundEventManager.I.PlayLoop(music_slowBass1);
        }
        if (slowdrum1wasplaying && !SoundEventManager.I.findcfg(music_slowDrum1).isPlaying)
        {
            SoundEventManager.I.PlayLoop(music_slowDrum1);
        }
        if (slowdrum2wasplaying && !SoundEventManager.I.findcfg(music_slowDrum2).isPlaying)
        {
            SoundEventManager.I.PlayLoop(music_slowDrum2);
        }
        // The flags are cleared only after the restores, so the next EnterCombo records the layer
        // state from scratch.
        highBass1wasplaying = false;
        percuswasplaying = false;
        slowBasswasplaying = false;
        slowdrum1wasplaying = false;
        slowdrum2wasplaying = false;
        SoundEventManager.I.StopLoop(combo1);
        SoundEventManager.I.StopLoop(Combo2);
        SoundEventManager.I.StopLoop(Combo3);
        SoundEventManager.I.StopLoop(Combo4);
        // Resetting all four guards lets the next combo, at any level, start its loop again.
        isinCombo = false;
        isinCombo2 = false;
        isinCombo3 = false;
        isinCombo4 = false;
    }

	void Start () {
	
	}

	void Update () {
	
	}
}
