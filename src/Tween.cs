/*
 * Base for UI tweens on a RectTransform. Each subclass supplies how to read, set and step one
 * Vector3 property. This class moves that property from `from` to `to` over `time` seconds, shaped
 * by `curve`, after an optional delay. Play and PlayReverse choose the direction and reset
 * progress. Update advances lerp each frame; when it reaches 1, it raises OnFinish and then either
 * restarts according to effect or stops. InitG runs once, from Awake or the first Play, caches the
 * RectTransform and can capture the current value as an endpoint.
 */
using UnityEngine;
using System;

[System.Serializable]
public abstract class Tween:MonoBehaviour{
    [SerializeField]
    public enum PlayOnStart {
        None,
        Play,
        PlayReverse
    }

    [SerializeField]
    public enum Effect {
        None,
        Loop,
        Pong
    }
    
    public System.Action OnFinish=()=>{};
    
    public Vector3 from;
    public bool fromCurrent;
    public Vector3 to;
    public bool toCurrent;
    public float delay;
    public PlayOnStart playOnStart;
    public Effect effect;
    [SerializeField]public AnimationCurve curve=AnimationCurve.Linear(0,0,1,1);
    public float time=1;
    /// <summary>
    /// A value of -1 means no run is in progress. A value of 0 means a run has just begun and its
    /// delayed start time is not stamped yet.
    /// </summary>
    protected float lerp=-1;
    
    protected bool mStarted=false;
    protected Vector3 mfrom;
    protected Vector3 mto;
    protected bool _isForward;
    protected bool _isReverse;
    
    public bool isPlaying{
        get{
            return _isForward || _isReverse;
        }
    }
    
    protected float startTime;
    
    protected RectTransform rt;
    protected bool init;
    
    private void Awake(){
        InitG();
    }
    
    private void InitG(){
        if(init)
            return;
        init=true;
        rt=GetComponent<RectTransform>();
        // This capture happens only once, so later Play calls reuse the values captured during the
        // first initialisation.
        if(fromCurrent)
            from=Current();
        if(toCurrent)
            to=Current();
    }

    private void Start(){
        if(playOnStart==PlayOnStart.Play)
            Play();
        else if(playOnStart==PlayOnStart.PlayReverse)
            PlayReverse();
    }
    
    private void Update(){
        if(isPlaying && lerp!=-1){
            // The delay is counted from the first Update after Play, replacing the startTime that
            // Play set.
            if(!mStarted && lerp==0){
                mStarted=true;
                startTime=Time.time+delay;
            }
            if(Time.time<startTime)
                return;
            
            // With time=2 at 60 frames per second, each step adds about 0.0083, so the run takes
            // about 120 frames.
            lerp+=1f/time*Time.deltaTime;
            lerp=Mathf.Clamp01(lerp);
    
            UpdateMe(mfrom+(mto-mfrom)*curve.Evaluate(lerp));
            
            if(lerp>=1){
                OnFinish();
                // Resetting here keeps Update idle unless a restart sets lerp back to 0.
                lerp=-1f;
                mStarted=false;
                if(effect!=Effect.None){
                    RestartWithEffect();
                }else{
                    Stop();
                }
            }
        }
    }
    
    private void RestartWithEffect(){
        if(effect==Effect.Loop){
            Play();
        }else if(effect==Effect.Pong){
            // Pong clears the forward flag before reversing, so isPlaying reflects only the
            // reverse run.
            if(_isForward){
                _isForward=false;
                PlayReverse();
            }else if(_isReverse){
                
            }
        }
    }
    
    public void Stop(){
        _isForward=false;
        _isReverse=false;
    }
    
    public void Play(){
        InitG();
        mfrom=from;
        mto=to;
        Init(mfrom);
        startTime=Time.time;
        lerp=0;
        mStarted=false;
        _isForward=true;
    }
    
    public void PlayReverse(){
        InitG();
        mfrom=to;
        mto=from;
        Init(mfrom);
        startTime=Time.time;
        lerp=0;
        mStarted=false;
        _isReverse=true;
    }
    
    protected abstract void UpdateMe(Vector3 v);
    protected abstract void Init(Vector3 v);
    protected abstract Vector3 Current();
}
