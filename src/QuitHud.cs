/*
 * Runs the quit-confirmation screen as a singleton canvas whose GEAnim elements slide in on Show
 * and out on Hide. The canvas is switched off one TransitionDuration after Hide. Each button
 * handler first reports a tracking event and then quits the application, returns to the Home
 * screen through HudManager, or asks the plugin to show other games.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuitHud : Hud
{
    private static QuitHud _instance;
    
    Canvas myCanvas;

    public List<GEAnim> animated;
    
    public static QuitHud Instance
    {
        get
        {
            return _instance;
        }
    }
    
    void Awake () 
    {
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
        // Cancels a disable still pending from an earlier Hide; without this, a Show within
        // TransitionDuration of Hide would leave the canvas switched off under the elements that
        // just moved in.
        CancelInvoke("hideAfterAnim");
        PluginScript.Instance.track("menu/Quit");
        myCanvas.enabled = true;
        for(int i = 0 ; i < animated.Count ; i++)
        {
            animated[i].MoveIn();
        }
    }

    public void YesClicked()
    {
        PluginScript.Instance.track("menu/Quit/Yes");
        Application.Quit();
    }
    public void NoClicked()
    {
        PluginScript.Instance.track("menu/Quit/No");
        HudManager.Instance.Show(AllScreens.Home);
    }
    public void OtherGamesClicked()
    {
        PluginScript.Instance.showOtherGames();
    }
}
