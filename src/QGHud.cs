/*
 * Runs a singleton canvas screen whose listed GEAnim elements slide in on Show and out on Hide.
 * Start sets every element's in and out motion to ValuesManager's TransitionDuration with no
 * delay. Hide waits that same duration through a delayed invoke before disabling the canvas, so
 * the elements finish leaving before it vanishes. Show cancels any pending disable, fills the
 * best-score label and reports a tracking event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QGHud : Hud
{
    private static QGHud _instance;
    Canvas myCanvas;
    public List<GEAnim> animated;
    public Text bestScore;

    public static QGHud Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake () 
    {
        // A later copy that finds another instance already registered removes itself and its
        // GameObject, so Instance keeps pointing at the first one.
        if (_instance != null && _instance != this)
        {
            Destroy (this);
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }
    }
    void Start()
    {
        myCanvas = GetComponent<Canvas>();

        for(int i = 0 ; i < animated.Count ; i++)
        {
            animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveIn.Delay = 0;
            animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveOut.Delay = 0;
        }
    }
    public override void Hide()
    {
        for(int i = 0 ; i < animated.Count ; i++)
        {
            animated[i].MoveOut();
        }

        Invoke("hideAfterAnim",ValuesManager.Instance.TransitionDuration);
    }
    void hideAfterAnim()
    {
        myCanvas.enabled = false;
    }
    public override void Show()
    {
        CancelInvoke("hideAfterAnim");
        // Strips the ': %1s' placeholder from the translated text, so a value such as 'Best: %1s'
        // becomes the bare label 'Best'.
        bestScore.text = TextManager.translate["BestScore"].Replace(": %1s",string.Empty);
        PluginScript.Instance.track("menu/QG");
        myCanvas.enabled = true;
        for(int i = 0 ; i < animated.Count ; i++)
        {
            animated[i].MoveIn();
        }
    }
    void Update()
    {
    }
    
    
}
