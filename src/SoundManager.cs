/*
 * Runs the game's audio from one persistent component. The music is a stack of looping layers that
 * all start together. A state from 0 to 5 decides which layers fade in or out. Alert tracks can
 * replace the layers, and pause, malus and continue drops save the track volumes so they can be
 * put back later. One-shot effects go through Sounds, and MaxSoundLevel, loaded from and saved to
 * PlayerPrefs, caps the volumes that get restored. Awake has to run first: it sets ins and
 * initializes AudioPlayerEx, and FixedUpdate then drives AudioPlayerEx on every physics step.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

  /// <summary>
  /// Set by the first instance to run Awake and null before that; other classes reach the manager
  /// through this field.
  /// </summary>
  public static SoundManager ins;
  /// <summary>
  /// With the constructor private, no other class can write new SoundManager(); instances only come
  /// from the component on a GameObject.
  /// </summary>
  private SoundManager () { }
  void Start () {
    // Reads the same PlayerPrefs key that UpdateVolumeMax writes, so a saved level comes back on
    // the next launch; with nothing saved it is 1.
    MaxSoundLevel = PlayerPrefs.GetFloat ("MaxSoundLevel", 1f);
    // The menu track gets MaxSoundLevel as its first argument, while every game layer and alert
    // below gets 0.
    Musics.music_menu.Play (MaxSoundLevel, 1f, true);

    // Every layer and alert is started here, all looping. Nothing else in this class calls Play on
    // them again; later code only calls StartMute, StartUnMute or ForceMute, or writes ac.volume.
    Musics.music_highbass1.Play (0f, 1f, true);
    Musics.music_slowdrum1.Play (0f, 1f, true);
    Musics.music_slowdrum2.Play (0f, 1f, true);

    Musics.music_highdrum1.Play (0f, 1f, true);
    Musics.music_percus.Play (0f, 1f, true);

    Musics.music_slowbass1.Play (0f, 1f, true);

    Musics.music_combo4.Play (0f, 1f, true);
    Musics.RS_music6.Play (0f, 1f, true);
    Musics.RS_music7.Play (0f, 1f, true);

    Musics.music_alert1.Play (0f, 1f, true);
    Musics.music_alert2.Play (0f, 1f, true);
    Musics.music_alert3.Play (0f, 1f, true);
  }
  /// <summary>
  /// Awake runs before Start, so ins is set and AudioPlayerEx is initialized before Start plays
  /// anything. A duplicate returns before Initialize, so only the surviving instance initializes
  /// it.
  /// </summary>
  void Awake () {
    //DontDestroyOnLoad
    if (ins != null && ins != this) {
      Destroy(this);
      Destroy(this.gameObject);
      return;
    } else {
      ins = this;
      // DontDestroyOnLoad given a component applies to that component's GameObject, so the manager
      // survives scene loads.
      DontDestroyOnLoad (this);
    }
    //music
    AudioPlayerEx.Initialize(gameObject);

  }
  /// <summary>
  /// Called at Unity's fixed timestep, not once per rendered frame, so AudioPlayerEx advances at a
  /// steady rate.
  /// </summary>
  void FixedUpdate () {
    AudioPlayerEx.FixedUpdate ();
  }
  /// <summary>
  /// Current layer state: -1 means no layers, and 0 to 5 choose how many layers play.
  /// IncreaseGameMusicState, SetGameMusicState and RePlayMusicAsShouldBe all read or write it.
  /// </summary>
  public int stateAct = -1;
  
  /// <summary>
  /// Moves up one state, capped at 5, and applies that state's layers. From -1 the value goes to 0
  /// and then is incremented, so the first call lands on 1: -1 → 0 → 1. A call at 5 stays at 5 and
  /// reapplies it.
  /// </summary>
  public void IncreaseGameMusicState(){
    if (stateAct == -1) {
      stateAct = 0;
    }
    stateAct++;
    if (stateAct > 5) {
      stateAct = 5;
    }
    // Fade length passed to every StartMute and StartUnMute in this method.
    float t = 1f;
    // The states stack up. State 0 unmutes highdrum1 and slowbass1, 1 adds percus, 2 adds
    // slowdrum1, 3 adds highbass1 and slowdrum2, 4 adds RS_music7, and 5 adds combo4 and
    // RS_music6. Every other layer is muted, so the same table is repeated here, in
    // RePlayMusicAsShouldBe and in SetGameMusicState; a change has to be made in all three.
    if (stateAct == 0) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      
      Musics.music_percus.StartMute (t);
      Musics.music_slowdrum1.StartMute (t);
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);

      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 1) {
      
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);

      Musics.music_slowdrum1.StartMute (t);
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 2) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);

      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 3) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);

      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 4) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);

      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartUnMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 5) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);

      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartUnMute (t);
      Musics.music_combo4.StartUnMute (t);
      Musics.RS_music6.StartUnMute (t);
    }

    // Moving up a state also fades out any alert that is playing; each StopAlert only acts on an
    // unmuted alert.
    StopAlert1 ();
    StopAlert2 ();
    StopAlert3 ();
  }

  /// <summary>
  /// Reapplies the layer table for stateAct without changing it, for example after ForceMute or
  /// StopGame has silenced the layers. With stateAct at -1 or outside 0 to 5, no branch matches and
  /// nothing happens.
  /// </summary>
  public void RePlayMusicAsShouldBe(){
    float t = 1f;
    if (stateAct == 0) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      
      Musics.music_percus.StartMute (t);
      Musics.music_slowdrum1.StartMute (t);
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 1) {
      
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartMute (t);
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 2) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 3) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 4) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartUnMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (stateAct == 5) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartUnMute (t);
      Musics.music_combo4.StartUnMute (t);
      Musics.RS_music6.StartUnMute (t);
    }
  }

  /// <summary>
  /// Jumps straight to a state. forceIt reapplies a state even when it equals stateAct, which is
  /// needed after StopGame or StopGameForced, since neither of them changes stateAct.
  /// </summary>
  public void SetGameMusicState(int state,bool forceIt=false){
    float t = 1f;
    // Without forceIt, asking for the current state does nothing; for example,
    // SetGameMusicState(-1) while already at -1 returns here.
    if (state == stateAct && !forceIt) {
      return;
    }
    // State -1 cuts all nine layers over 0.01 instead of the usual 1 second. The three alerts are
    // not touched here.
    if (state == -1) {
      Musics.music_highdrum1.StartMute (0.01f);
      Musics.music_slowbass1.StartMute (0.01f);
      
      Musics.music_percus.StartMute (0.01f);
      Musics.music_slowdrum1.StartMute (0.01f);
      Musics.music_highbass1.StartMute (0.01f);
      Musics.music_slowdrum2.StartMute (0.01f);
      
      Musics.RS_music7.StartMute (0.01f);
      Musics.music_combo4.StartMute (0.01f);
      Musics.RS_music6.StartMute (0.01f);
    }
    stateAct = state;
    if (state < stateAct) {
      return;
    }
    // States 0 to 5 apply the same cumulative table as IncreaseGameMusicState with a 1-second
    // fade. Any other value only updates stateAct.
    if (state == 0) {
      
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      
      Musics.music_percus.StartMute (t);
      Musics.music_slowdrum1.StartMute (t);
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);

      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (state == 1) {
      
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartMute (t);
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (state == 2) {
      
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartMute (t);
      Musics.music_slowdrum2.StartMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (state == 3) {
      
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (state == 4) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartUnMute (t);
      Musics.music_combo4.StartMute (t);
      Musics.RS_music6.StartMute (t);
    } else if (state == 5) {
      Musics.music_highdrum1.StartUnMute (t);
      Musics.music_slowbass1.StartUnMute (t);
      Musics.music_percus.StartUnMute (t);
      
      Musics.music_slowdrum1.StartUnMute (t);
      
      Musics.music_highbass1.StartUnMute (t);
      Musics.music_slowdrum2.StartUnMute (t);
      
      Musics.RS_music7.StartUnMute (t);
      Musics.music_combo4.StartUnMute (t);
      Musics.RS_music6.StartUnMute (t);
    }
  }
  /// <summary>
  /// Saves the current volume of the nine layers and three alerts (the menu track is left out),
  /// halves each, and caps it at MaxSoundLevel. The restore comes 1.5 seconds later through
  /// UnDropMalus. It shares the saved-volume fields with the pause and continue drops, so whichever
  /// drop ran last decides what gets restored.
  /// </summary>
  public void DromVolumeForMalus(){
    highdrum1vol = Musics.music_highdrum1.ac.volume;
    slowbass1vol = Musics.music_slowbass1.ac.volume;
    percusvol = Musics.music_percus.ac.volume;
    slowdrum1vol = Musics.music_slowdrum1.ac.volume;
    highbass1vol = Musics.music_highbass1.ac.volume;
    slowdrum2vol = Musics.music_slowdrum2.ac.volume;
    music7vol = Musics.RS_music7.ac.volume;
    combo4vol = Musics.music_combo4.ac.volume;
    music6vol = Musics.RS_music6.ac.volume;
    alert1vol = Musics.music_alert1.ac.volume;
    alert2vol = Musics.music_alert2.ac.volume;
    alert3vol = Musics.music_alert3.ac.volume;

    // Halving only goes over the cap when the volume was already above MaxSoundLevel; for example,
    // 0.8 with a cap of 0.3 becomes 0.4 and is then cut to 0.3.
    Musics.music_highdrum1.ac.volume *= 0.5f;
    if (Musics.music_highdrum1.ac.volume>MaxSoundLevel) {
      Musics.music_highdrum1.ac.volume=MaxSoundLevel;
    }
    Musics.music_slowbass1.ac.volume *= 0.5f;
    if (Musics.music_slowbass1.ac.volume>MaxSoundLevel) {
      Musics.music_slowbass1.ac.volume=MaxSoundLevel;
    }
    Musics.music_percus.ac.volume *= 0.5f;
    if (Musics.music_percus.ac.volume>MaxSoundLevel) {
      Musics.music_percus.ac.volume=MaxSoundLevel;
    }
    Musics.music_slowdrum1.ac.volume *= 0.5f;
    if (Musics.music_slowdrum1.ac.volume>MaxSoundLevel) {
      Musics.music_slowdrum1.ac.volume=MaxSoundLevel;
    }
    Musics.music_highbass1.ac.volume *= 0.5f;
    if (Musics.music_highbass1.ac.volume>MaxSoundLevel) {
      Musics.music_highbass1.ac.volume=MaxSoundLevel;
    }
    Musics.music_slowdrum2.ac.volume *= 0.5f;
    if (Musics.music_slowdrum2.ac.volume>MaxSoundLevel) {
      Musics.music_slowdrum2.ac.volume=MaxSoundLevel;
    }
    Musics.RS_music7.ac.volume *= 0.5f;
    if (Musics.RS_music7.ac.volume>MaxSoundLevel) {
      Musics.RS_music7.ac.volume=MaxSoundLevel;
    }
    Musics.music_combo4.ac.volume *= 0.5f;
    if (Musics.music_combo4.ac.volume>MaxSoundLevel) {
      Musics.music_combo4.ac.volume=MaxSoundLevel;
    }
    Musics.RS_music6.ac.volume *= 0.5f;
    if (Musics.RS_music6.ac.volume>MaxSoundLevel) {
      Musics.RS_music6.ac.volume=MaxSoundLevel;
    }
    Musics.music_alert1.ac.volume *= 0.5f;
    if (Musics.music_alert1.ac.volume>MaxSoundLevel) {
      Musics.music_alert1.ac.volume=MaxSoundLevel;
    }
    Musics.music_alert2.ac.volume *= 0.5f;
    if (Musics.music_alert2.ac.volume>MaxSoundLevel) {
      Musics.music_alert2.ac.volume=MaxSoundLevel;
    }
    Musics.music_alert3.ac.volume *= 0.5f;
    if (Musics.music_alert3.ac.volume>MaxSoundLevel) {
      Musics.music_alert3.ac.volume=MaxSoundLevel;
    }
    // Invoke looks up the method by its string name, so renaming UnDropMalus silently stops the
    // restore. Cancelling first means a second malus within 1.5 seconds restarts the timer and
    // leaves only one restore pending.
    CancelInvoke ("UnDropMalus");
    Invoke ("UnDropMalus", 1.5f);
  }
  /// <summary>
  /// Target of the Invoke above; it restores the saved volumes with the same cap as after a pause.
  /// </summary>
  public void UnDropMalus(){
    UnDropVolumeAfterPause ();
  }
  /// <summary>
  /// Same saving step as the malus drop, then halves all twelve tracks with no cap and no timer.
  /// The volumes stay halved until UnDropVolumeAfterPause is called.
  /// </summary>
  public void DropVolumeForPause(){
    highdrum1vol = Musics.music_highdrum1.ac.volume;
    slowbass1vol = Musics.music_slowbass1.ac.volume;
    percusvol = Musics.music_percus.ac.volume;
    slowdrum1vol = Musics.music_slowdrum1.ac.volume;
    highbass1vol = Musics.music_highbass1.ac.volume;
    slowdrum2vol = Musics.music_slowdrum2.ac.volume;
    music7vol = Musics.RS_music7.ac.volume;
    combo4vol = Musics.music_combo4.ac.volume;
    music6vol = Musics.RS_music6.ac.volume;
    alert1vol = Musics.music_alert1.ac.volume;
    alert2vol = Musics.music_alert2.ac.volume;
    alert3vol = Musics.music_alert3.ac.volume;
    
    Musics.music_highdrum1.ac.volume *= 0.5f;
    Musics.music_slowbass1.ac.volume *= 0.5f;
    Musics.music_percus.ac.volume *= 0.5f;
    Musics.music_slowdrum1.ac.volume *= 0.5f;
    Musics.music_highbass1.ac.volume *= 0.5f;
    Musics.music_slowdrum2.ac.volume *= 0.5f;
    Musics.RS_music7.ac.volume *= 0.5f;
    Musics.music_combo4.ac.volume *= 0.5f;
    Musics.RS_music6.ac.volume *= 0.5f;
    Musics.music_alert1.ac.volume *= 0.5f;
    Musics.music_alert2.ac.volume *= 0.5f;
    Musics.music_alert3.ac.volume *= 0.5f;
  }
  /// <summary>
  /// Saves the volumes, then sets all twelve tracks to 0 so they are silent until
  /// UnDropVolumeAfterPause puts the saved values back.
  /// </summary>
  public void DropVolumeForContinue(){
    highdrum1vol = Musics.music_highdrum1.ac.volume;
    slowbass1vol = Musics.music_slowbass1.ac.volume;
    percusvol = Musics.music_percus.ac.volume;
    slowdrum1vol = Musics.music_slowdrum1.ac.volume;
    highbass1vol = Musics.music_highbass1.ac.volume;
    slowdrum2vol = Musics.music_slowdrum2.ac.volume;
    music7vol = Musics.RS_music7.ac.volume;
    combo4vol = Musics.music_combo4.ac.volume;
    music6vol = Musics.RS_music6.ac.volume;
    alert1vol = Musics.music_alert1.ac.volume;
    alert2vol = Musics.music_alert2.ac.volume;
    alert3vol = Musics.music_alert3.ac.volume;
    
    Musics.music_highdrum1.ac.volume = 0f;
    Musics.music_slowbass1.ac.volume = 0f;
    Musics.music_percus.ac.volume = 0f;
    Musics.music_slowdrum1.ac.volume = 0f;
    Musics.music_highbass1.ac.volume = 0f;
    Musics.music_slowdrum2.ac.volume = 0f;
    Musics.RS_music7.ac.volume = 0f;
    Musics.music_combo4.ac.volume = 0f;
    Musics.RS_music6.ac.volume = 0f;
    Musics.music_alert1.ac.volume = 0f;
    Musics.music_alert2.ac.volume = 0f;
    Musics.music_alert3.ac.volume = 0f;
  }
  /// <summary>
  /// Writes back the saved volumes from whichever drop method ran last, capping each at the current
  /// MaxSoundLevel. If the level was lowered during the pause, it still applies: a saved 0.8 with
  /// the level now at 0.5 comes back as 0.5. If no drop has run, all the fields are still 0 and all
  /// twelve tracks are set to 0.
  /// </summary>
  public void UnDropVolumeAfterPause(){
    Musics.music_highdrum1.ac.volume = highdrum1vol;
    if (Musics.music_highdrum1.ac.volume>MaxSoundLevel) {
      Musics.music_highdrum1.ac.volume=MaxSoundLevel;
    }
    Musics.music_slowbass1.ac.volume = slowbass1vol;
    if (Musics.music_slowbass1.ac.volume>MaxSoundLevel) {
      Musics.music_slowbass1.ac.volume=MaxSoundLevel;
    }
    Musics.music_percus.ac.volume = percusvol;
    if (Musics.music_percus.ac.volume>MaxSoundLevel) {
      Musics.music_percus.ac.volume=MaxSoundLevel;
    }
    Musics.music_slowdrum1.ac.volume = slowdrum1vol;
    if (Musics.music_slowdrum1.ac.volume>MaxSoundLevel) {
      Musics.music_slowdrum1.ac.volume=MaxSoundLevel;
    }
    Musics.music_highbass1.ac.volume = highbass1vol;
    if (Musics.music_highbass1.ac.volume>MaxSoundLevel) {
      Musics.music_highbass1.ac.volume=MaxSoundLevel;
    }
    Musics.music_slowdrum2.ac.volume = slowdrum2vol;
    if (Musics.music_slowdrum2.ac.volume>MaxSoundLevel) {
      Musics.music_slowdrum2.ac.volume=MaxSoundLevel;
    }
    Musics.RS_music7.ac.volume = music7vol;
    if (Musics.RS_music7.ac.volume>MaxSoundLevel) {
      Musics.RS_music7.ac.volume=MaxSoundLevel;
    }
    Musics.music_combo4.ac.volume = combo4vol;
    if (Musics.music_combo4.ac.volume>MaxSoundLevel) {
      Musics.music_combo4.ac.volume=MaxSoundLevel;
    }
    Musics.RS_music6.ac.volume = music6vol;
    if (Musics.RS_music6.ac.volume>MaxSoundLevel) {
      Musics.RS_music6.ac.volume=MaxSoundLevel;
    }
    Musics.music_alert1.ac.volume = alert1vol;
    if (Musics.music_alert1.ac.volume>MaxSoundLevel) {
      Musics.music_alert1.ac.volume=MaxSoundLevel;
    }
    Musics.music_alert2.ac.volume = alert2vol;
    if (Musics.music_alert2.ac.volume>MaxSoundLevel) {
      Musics.music_alert2.ac.volume=MaxSoundLevel;
    }
    Musics.music_alert3.ac.volume = alert3vol;
    if (Musics.music_alert3.ac.volume>MaxSoundLevel) {
      Musics.music_alert3.ac.volume=MaxSoundLevel;
    }
  }

  /// <summary>
  /// ForceMute runs on every game track before the menu fades in over 0.1, so game music never
  /// overlaps the menu.
  /// </summary>
  public void PlayMenu(){
    StopGameForced ();
    Musics.music_menu.StartUnMute (0.1f);
  }
  public void StopMenu(){
    Musics.music_menu.StartMute (0.1f);
  }

  /// <summary>
  /// ForceMute on all nine layers and three alerts; stateAct is left unchanged.
  /// </summary>
  public void StopGameForced(){
    Musics.music_highbass1.ForceMute();
    Musics.music_highdrum1.ForceMute();
    Musics.music_percus.ForceMute();
    Musics.music_slowbass1.ForceMute();
    Musics.music_slowdrum1.ForceMute();
    Musics.music_slowdrum2.ForceMute();
    Musics.music_alert1.ForceMute();
    Musics.music_alert2.ForceMute();
    Musics.music_alert3.ForceMute();
    Musics.music_combo4.ForceMute();
    Musics.RS_music6.ForceMute();
    Musics.RS_music7.ForceMute();
  }

  /// <summary>
  /// Fades all twelve game tracks out over 0.1; stateAct is left unchanged, so use forceIt when
  /// setting the same state again.
  /// </summary>
  public void StopGame(){
    Musics.music_highbass1.StartMute(0.1f);
    Musics.music_highdrum1.StartMute(0.1f);
    Musics.music_percus.StartMute(0.1f);
    Musics.music_slowbass1.StartMute(0.1f);
    Musics.music_slowdrum1.StartMute(0.1f);
    Musics.music_slowdrum2.StartMute(0.1f);
    Musics.music_alert1.StartMute(0.1f);
    Musics.music_alert2.StartMute(0.1f);
    Musics.music_alert3.StartMute(0.1f);
    Musics.music_combo4.StartMute(0.1f);
    Musics.RS_music6.StartMute(0.1f);
    Musics.RS_music7.StartMute(0.1f);
    StopAllAlertForced ();
  }

/// <summary>
/// Unmutes the same two layers as state 0 but leaves stateAct alone, so a later
/// IncreaseGameMusicState still starts counting from its stored value.
/// </summary>
public void StartAllWhenEnterGame(){
    Musics.music_slowbass1.StartUnMute(0.1f);
    Musics.music_highdrum1.StartUnMute(0.1f);
  }

  /// <summary>
  /// These single-layer helpers each fade one layer in over 0.1 without touching stateAct. The next
  /// state change or RePlayMusicAsShouldBe can mute that layer again.
  /// </summary>
  public void PlayHighBass1(){
    
    Musics.music_highbass1.StartUnMute(0.1f);
  }
  public void PlayHighDrum(){
    Musics.music_highdrum1.StartUnMute(0.1f);
  }
  public void PlayHighPercus(){
    Musics.music_percus.StartUnMute(0.1f);
  }
  public void PlayHighSlowBass1(){
    Musics.music_slowbass1.StartUnMute(0.1f);
  }

  public void PlaySlowDrum1(){
    Musics.music_slowdrum1.StartUnMute(0.1f);
  }
  public void PlaySlowDrum2(){
    Musics.music_slowdrum2.StartUnMute(0.1f);
  }

  /// <summary>
  /// When alert1 is silent, plays the end-game jingle, cuts every layer through state -1 with
  /// forceIt, and fades alert1 in. When alert1 is already playing, it only makes sure the state is
  /// -1, which returns at once if stateAct is already -1.
  /// </summary>
  public void PlayAlert1(){
    if(Musics.music_alert1.muted){
      Sounds.sfx_jingleEndgame.Play(1f);
      SetGameMusicState(-1,true);
      Musics.music_alert1.StartUnMute(0.1f);
      // Scheduled by string name; the target method has an empty body.
      Invoke ("CanCancelAllert", 5f);
    }else{
      SetGameMusicState(-1,false);
    }
  }
  void CanCancelAllert(){
  }
  /// <summary>
  /// Only fades in alert2 if it is muted; the layers and stateAct are left as they are.
  /// </summary>
  public void PlayAlert2(){
    if(Musics.music_alert2.muted){
      Musics.music_alert2.StartUnMute(0.1f);
    }
  }
  public void PlayAlert3(float sec){
    
    // pourc maps sec from 5 to 0 onto 0 to 1. The curve then gives: sec 5 → 0.25, sec 2.5 → about
    // 0.667, sec 0 → 1.5, which is then cut to MaxSoundLevel. With sec above 5, pourc goes
    // negative: sec 10 gives about -0.167. A sec of -5 makes the divisor zero.
    float pourc = 1f - sec / 5f;
    // The first call only starts the fade-in; the curve volume, capped by MaxSoundLevel, is written
    // on every later call while the layer is unmuted.
    if(Musics.music_alert3.muted){
      Musics.music_alert3.StartUnMute(0.01f);
    }else{
      //y = -(2.5/(x - 2)) - 1
      float vol =  -(2.5f / (pourc - 2f)) - 1f;
      Musics.music_alert3.ac.volume = Mathf.Min(vol, MaxSoundLevel);
    }
  }
  /// <summary>
  /// The muted check makes these stops safe to call every time; IncreaseGameMusicState calls all
  /// three on each step.
  /// </summary>
  public void StopAlert1(){
    if(!Musics.music_alert1.muted){
      Musics.music_alert1.StartMute(0.1f);
    }
  }
  public void StopAlert2(){
    if(!Musics.music_alert2.muted){
      Musics.music_alert2.StartMute(0.1f);
    }
  }
  public void StopAlert3(){
    if(!Musics.music_alert3.muted){
      Musics.music_alert3.StartMute(0.1f);
    }
  }
  /// <summary>
  /// Unlike StopAlert1 to StopAlert3, this calls StartMute without checking muted first; it is used
  /// by StopGame and PlayGameOverJingle.
  /// </summary>
  void StopAllAlertForced(){
    Musics.music_alert1.StartMute(0.1f);
    Musics.music_alert2.StartMute(0.1f);
    Musics.music_alert3.StartMute(0.1f);
  }

  /// <summary>
  /// Like the other single-layer helpers, these fade one layer in over 0.1 without changing
  /// stateAct.
  /// </summary>
  public void PlayCombo4(){
    Musics.music_combo4.StartUnMute(0.1f);
  }
  public void PlayMusic6(){
    Musics.RS_music6.StartUnMute(0.1f);
  }
  public void PlayMusic7(){
    Musics.RS_music7.StartUnMute(0.1f);
  }


  /// <summary>
  /// Random.Range with int arguments excludes the maximum, so valShot is 0 to 4 and exactly one of
  /// the five shot sounds plays, each at 0.4.
  /// </summary>
  public void PLayShot(){
    int valShot = UnityEngine.Random.Range (0, 5);
    if (valShot == 0) {
      Sounds.sfx_ingame_shot1.Play (0.4f);
    }
    if (valShot == 1) {
      Sounds.sfx_ingame_shot2.Play(0.4f);
    }
    if (valShot == 2) {
      Sounds.sfx_ingame_shot3.Play(0.4f);
    }
    if (valShot == 3) {
      Sounds.sfx_ingame_shot4.Play(0.4f);
    }
    if (valShot == 4) {
      Sounds.sfx_ingame_shot5.Play(0.4f);
    }
    // The combo shot is layered on top of the normal shot at 0.2 whenever Player.Instance reports
    // a combo. Player.Instance has to exist when this runs.
    if (Player.Instance.isInCombo) {
      Sounds.sfx_ingame_shot_combo.Play(0.2f);
    }
  }
  /// <summary>
  /// Counts destroyed targets from 1 to 11 and then starts again; only PlayDestroyTarget changes
  /// it, so it runs on across games.
  /// </summary>
  int cpt=0;
  public void PlayDestroyTarget(){
    Sounds.sfx_ingame_destroytarget.Play(0.4f);
    cpt++;
    // The combo sound climbs and then falls within each cycle: hits 1 to 6 play combo1 to combo6,
    // and hits 7 to 11 play combo5 back down to combo1. So hit 11 and the next hit 1 both play
    // combo1.
    if (cpt == 1 || cpt == 11) {
      Sounds.sfx_ingame_destroytarget_combo1.Play(1f);
    }
    if (cpt == 2 || cpt == 10) {
      Sounds.sfx_ingame_destroytarget_combo2.Play(1f);
    }
    if (cpt == 3 || cpt == 9) {
      Sounds.sfx_ingame_destroytarget_combo3.Play(1f);
    }
    if (cpt == 4 || cpt == 8) {
      Sounds.sfx_ingame_destroytarget_combo4.Play(1f);
    }
    if (cpt == 5 || cpt == 7) {
      Sounds.sfx_ingame_destroytarget_combo5.Play(1f);
    }
    if (cpt == 6) {
      Sounds.sfx_ingame_destroytarget_combo6.Play(1f);
    }
    // The reset comes after the sound is chosen, so the 11th hit still plays combo1 before the
    // count goes back to 0.
    if (cpt >= 11) {
      cpt=0;
    }
  }
  public void PlayPopupOpen(){
    Sounds.sfx_popup_open.Play(1f);
  }
  public void PlayPopupClose(){
    Sounds.sfx_popup_close.Play(1f);
  }
  public void PlayShopUpgrade(){
    Sounds.sfx_shop_upgrade.Play(1f);
  }
  public void PlaySurchauffeMalus(){
    Sounds.sfx_ingame_malus_hotshot.Play(1f);
  }
  public void PLayMalusTime(){
    Sounds.sfx_ingame_malus_loosetime.Play(1f);
  }
  public void PlayMalusSlow(){
    Sounds.sfx_ingame_malus_Slow.Play(1f);
  }
  public void PlayGameOverJingle(){
    Sounds.sfx_jingle_gameover.Play(1f);
    StopAllAlertForced ();
  }
  public void PlayMenuClicked(){
    Sounds.sfx_menu_clicked.Play(1f);
  }
  public void PlayMenuBack(){
    Sounds.sfx_menu_back.Play(1f);
  }
  /// <summary>
  /// Plays looping, so it keeps going until StopCoinLoop is called.
  /// </summary>
  public void PlayCoinLoop(){
    Sounds.sfx_coin_loop.Play(1f,1f,true);
  }
  public void StopCoinLoop(){
    Sounds.sfx_coin_loop.Stop ();
  }
  public void PlayNextScreen(){
    Sounds.sfx_menu_next_screen.Play(1f);
  }
  public void PlayShoSurchauffe(){
    Sounds.sfx_ingame_shot_impossible.Play(1f);
  }
  public void PlayMenuPlay(){
  }

  /// <summary>
  /// Upper limit used by UnDropVolumeAfterPause, the malus drop and PlayAlert3. It is loaded in
  /// Start and changed through UpdateVolumeMax.
  /// </summary>
  public float MaxSoundLevel;
  /// <summary>
  /// Every slider listed here is moved to the new level in UpdateVolumeMax. The list must be
  /// assigned, because a null list makes the foreach throw; an empty list is fine.
  /// </summary>
  public List<Slider> soundSliders;
  /// <summary>
  /// Saved track volumes, written by each of the three drop methods and read back by
  /// UnDropVolumeAfterPause. Each drop overwrites the previous values.
  /// </summary>
  float highdrum1vol,slowbass1vol,percusvol,slowdrum1vol,highbass1vol,slowdrum2vol,music7vol,combo4vol,music6vol,alert1vol,alert2vol,alert3vol;
  /// <summary>
  /// Sets a new volume ceiling, keeps the sliders showing it, saves it, and hands both the new and
  /// the previous level to AudioPlayerEx.
  /// </summary>
  public void UpdateVolumeMax(float v){

    // Saved before anything changes so AudioPlayerEx can compare the old level with the new one.
    float before = MaxSoundLevel;
    // The sliders are set before MaxSoundLevel changes, so any listener they trigger still sees
    // the old level.
    foreach(Slider sli in soundSliders){
      sli.value=v;
    }

    MaxSoundLevel = v;
    // The same key Start reads, so the new level is used on the next launch.
    PlayerPrefs.SetFloat ("MaxSoundLevel",MaxSoundLevel);

    AudioPlayerEx.SetMaxVolumeTest (v,before);
    
  }
}
