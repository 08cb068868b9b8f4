/*
 * Popup for signing in to or out of the game services and for opening achievements and
 * leaderboards, built on MessagePopup. Start subscribes SetLogin and SetLogout to the static
 * sign-in events, unless the platform check returns early, and OnDestroy removes them.
 * ShowGameServices sets the button label and the visibility of the two buttons from the current
 * sign-in state. LoginClicked either signs out and updates the popup at once, or starts sign-in
 * and waits for an event to update it. HomeHud also calls SetLogin and SetLogout through the
 * static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameServicesPopup : MessagePopup
{
    public Button Login;
    public Button Achievment;
    public Button Leaderboard;
    public Text LoginText;

    public Image btnHomeImg;

    public Sprite btnGameCenter;

    public Image HomeImg;

    public Sprite AndroidLoggedin;
    public Sprite AndroidLoggedOut;

    public Sprite GameCenterIcn;

    /// <summary>
    /// Set by the first popup to wake; later copies destroy themselves in Awake, so Instance keeps
    /// pointing at the first one.
    /// </summary>
    private static GameServicesPopup _instance;

    public static GameServicesPopup Instance { get { return _instance; } } //singleton 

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

    private void Start()
    {
        // Returns before subscribing, so on this path the sign-in events never update the popup;
        // the removals in OnDestroy then have nothing to remove.
        if (AndroidPlugin.Core.IsAmazon())
        {
            return;
        }
        CollectionEventManager.eventGameServices_onSignInSucceeded += SetLogin;
        CollectionEventManager.eventGameServices_onSignInFailed += SetLogout;
        CollectionEventManager.eventGameServices_onSignInCanceled += SetLogout;
    }

    // The events are static, so a destroyed popup's handlers are taken off them.
    private void OnDestroy()
    {
        CollectionEventManager.eventGameServices_onSignInSucceeded -= SetLogin;
        CollectionEventManager.eventGameServices_onSignInFailed -= SetLogout;
        CollectionEventManager.eventGameServices_onSignInCanceled -= SetLogout;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowGameServices()
    {
        // Unlike SetLogin and SetLogout, this leaves HomeImg unchanged and records a tracking
        // event for the state it finds.
        if (AndroidPlugin.GameServices.isSignedIn())
        {
            PluginScript.Instance.track("menu/GameServices/Logged");
            LoginText.text = TextManager.translate["res_google_disconnect"];
            Achievment.gameObject.SetActive(true);
            Leaderboard.gameObject.SetActive(true);
        }
        else
        {
            PluginScript.Instance.track("menu/GameServices/NotLogged");
            LoginText.text = TextManager.translate["res_google_connect"];
            Achievment.gameObject.SetActive(false);
            Leaderboard.gameObject.SetActive(false);
        }
    }

    public void HideGameServices()
    {
        Hide();
    }

    public void LoginClicked()
    {
        if (AndroidPlugin.GameServices.isSignedIn())
        {
            PluginScript.Instance.track("menu/GameServices/Logout");
            AndroidPlugin.GameServices.signOut();
            // Sign-out updates the UI immediately, while sign-in relies on the succeeded, failed
            // or canceled events subscribed in Start.
            SetLogout();
        }
        else
        {
            PluginScript.Instance.track("menu/GameServices/Login");
            AndroidPlugin.GameServices.signIn();
        }
    }

    public void AchievementClicked()
    {
        PluginScript.Instance.track("menu/GameServices/Achievments");
        AndroidPlugin.GameServices.Achievements.show();
    }

    public void LeaderBoardClicked()
    {
        PluginScript.Instance.track("menu/GameServices/Leaderboard");
        AndroidPlugin.GameServices.Leaderboards.showAll();
    }

    public void SetLogin()
    {
        LoginText.text = TextManager.translate["res_google_disconnect"];
        Achievment.gameObject.SetActive(true);
        Leaderboard.gameObject.SetActive(true);
        // HomeImg is the icon that shows the signed-in state.
        HomeImg.sprite = AndroidLoggedin;
    }

    public void SetLogout()
    {
        LoginText.text = TextManager.translate["res_google_connect"];
        Achievment.gameObject.SetActive(false);
        Leaderboard.gameObject.SetActive(false);
        HomeImg.sprite = AndroidLoggedOut;
    }
}
