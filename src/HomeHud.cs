/*
 * Home menu screen. On Start it shows a promo, counts launches so a rating popup appears every
 * tenth launch, and sets each animated element's in and out timing to the shared transition
 * duration. Show and Hide play those animations: Hide disables the Canvas only after the
 * transition duration, and Show cancels that pending disable. Show also syncs the sign-in display
 * of the game services popup and, while signed out, checks every three seconds until sign-in
 * succeeds. Button handlers either switch screens through HudManager or track the click, raise a
 * PlayerPreference counter and act after a half-second delay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HomeHud : Hud
{
    private static HomeHud _instance;

    public static HomeHud Instance { get { return _instance; } } //singleton 

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    private Canvas myCanvas;

    public List<GEAnim> animated;

    public PlayerPreference facebookAch, shareAch, moreGameAch, nbLaunch;
    /// <summary>
    /// Per-instance flag; the running launch count is kept in nbLaunch.val.
    /// </summary>
    private bool launched;

    // Use this for initialization
    void Start()
    {
        PluginScript.Instance.showPromo();
        if (!launched)
        {
            PluginScript.Instance.startAsk4Rate();
            nbLaunch.val++;
            // Example: the counter goes from 9 to 10 on this launch, 10 % 10 == 0, so the rate
            // popup shows; at 11 through 19 it does not.
            if (nbLaunch.val > 0 && nbLaunch.val % 10 == 0)
            {
                HudManager.Instance.ShowRatePopup();
            }
            launched = true;
        }
        myCanvas = GetComponent<Canvas>();

        for (int i = 0; i < animated.Count; i++)
        {
            // Zero delays make every element start at once and finish within TransitionDuration,
            // which Hide relies on when it schedules hideAfterAnim.
            animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveIn.Delay = 0;
            animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveOut.Delay = 0;
        }
    }

    public override void Hide()
    {
        for (int i = 0; i < animated.Count; i++)
            animated[i].MoveOut();
        // The Canvas stays enabled until the out animation has had TransitionDuration seconds to
        // play.
        Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
    }


    void hideAfterAnim()
    {
        myCanvas.enabled = false;
    }

    public override void Show()
    {
        // Cancels a pending hide, so a Show that follows soon after Hide is not undone by the
        // delayed Canvas disable.
        CancelInvoke("hideAfterAnim");
        PluginScript.Instance.track("menu/Home");
        // Show can run before Start has cached the Canvas.
        if (myCanvas == null)
            myCanvas = GetComponent<Canvas>();
        myCanvas.enabled = true;
        for (int i = 0; i < animated.Count; i++)
            animated[i].MoveIn();
        if (AndroidPlugin.GameServices.isSignedIn())
        {
            GameServicesPopup.Instance.SetLogin();
        }
        else
        {
            GameServicesPopup.Instance.SetLogout();
            // Checklogin reschedules itself every 3 seconds while signed out, so the icon switches
            // to signed-in once sign-in completes; the chain stops only when a check finds the
            // player signed in.
            Invoke("Checklogin", 3f);
        }
    }

    void Checklogin()
    {
        if (AndroidPlugin.GameServices.isSignedIn())
        {
            GameServicesPopup.Instance.SetLogin();
        }
        else
        {
            Invoke("Checklogin", 3f);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clickAppOfTheDay()
    {
        FindObjectOfType<AppOfTheDayU5>().Clicked();
    }

    public void PlayClicked()
    {
        HudManager.Instance.Show(AllScreens.Qg);
    }

    public void GameServicesClicked()
    {
        HudManager.Instance.ShowGameServicespopup();
    }

    public void SettingsClicked()
    {
        HudManager.Instance.Show(AllScreens.Settings);
    }

    public void MoreGameClicked()
    {
        PluginScript.Instance.track("menu/Home/MoreGameClicked");
        moreGameAch.val++;
        PluginScript.Instance.showMoreGames();
    }

    public void FacebookClicked()
    {
        PluginScript.Instance.track("menu/Home/FacebookClicked");
        facebookAch.val++;
        StartCoroutine(goFb());
    }

    System.Collections.IEnumerator goFb()
    {
        // Tracking and the counter update happen on the click; the external view opens half a
        // second later.
        yield return new WaitForSeconds(0.5f);
        PluginScript.Instance.showMagmaFacebook();
    }

    public void ShareClicked()
    {
        PluginScript.Instance.track("menu/Home/ShareClicked");
        shareAch.val++;
        StartCoroutine(goShare());
    }

    System.Collections.IEnumerator goShare()
    {
        yield return new WaitForSeconds(0.5f);
        // Fills the translated share template: %1s becomes the app name and %2s the share link
        // held by PluginScript.
        string share = TextManager.translate["res_share"].Replace("%1s", TextManager.translate["app_name"]).Replace("%2s", PluginScript.Instance.googlshare);
        PluginScript.Instance.share(share, TextManager.translate["app_name"], TextManager.translate["app_name"], PluginScript.Instance.minipage);
    }

    public void NewsLetterClicked()
    {
        PluginScript.Instance.track("menu/Home/NewsLetterClicked");
        StartCoroutine(goNews());
    }

    System.Collections.IEnumerator goNews()
    {
        yield return new WaitForSeconds(0.5f);
        // The platform value is fixed, so the opened address always carries Android as its os
        // parameter.
        string platform = "Android";

        string url = "http://m.newsletter.example/redir.aspx?quid=nl&os="+platform+"&source=RailShooter";
        Application.OpenURL(url);
    }
}
