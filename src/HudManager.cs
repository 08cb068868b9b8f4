using UnityEngine;

public enum AllScreens { Home, Qg, Shop, Facebook, Settings, Ingame, Pause, Continue, GoodJob, Quit }

/// <summary>
/// Screen manager: shows one Hud at a time, with the menu bar over the QG, shop and Facebook
/// screens, counts the open popups and turns the back key into the screen's back action.
/// </summary>
public class HudManager : MonoBehaviour
{
    private static HudManager _instance;

    public static HudManager Instance { get { return _instance; } } //singleton 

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

    public PlayerPreferenceBool useProHud;
    public MissionPopup missionPopupPrefab;
    public AllScreens current;

    /// <summary>
    /// True for the transition duration after each Show.
    /// </summary>
    public bool Animating { get; private set; }

    private Hud shown;
    private int popupCount;

    void Start()
    {
        Show(AllScreens.Home);
    }

    // The back key: Home asks to quit, Quit goes back home, and in game it pauses.
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;
        if (current == AllScreens.Home)
            Show(AllScreens.Quit);
        else if (current == AllScreens.Quit)
            Show(AllScreens.Home);
        else if (current == AllScreens.Ingame && shown == GameProHud.Instance)
            GameProHud.Instance.PauseClicked(true);
        else if (current == AllScreens.Ingame)
            GameHud.Instance.PauseClicked(true);
    }

    public void Show(AllScreens screen)
    {
        Hud next = GetHud(screen);
        if (shown != null && shown != next)
            shown.Hide();
        shown = next;
        // Set before the menu bar shows, since it highlights the current tab.
        current = screen;
        // Shown once the caller has finished: game over saves the score and statistics before the
        // GoodJob screen reads them and ends the game.
        CancelInvoke("ShowCurrent");
        Invoke("ShowCurrent", 0f);
        if (screen == AllScreens.Qg || screen == AllScreens.Shop || screen == AllScreens.Facebook)
            MenuBarHud.Instance.Show();
        else
            MenuBarHud.Instance.Hide();

        Animating = true;
        CancelInvoke("EndAnimating");
        Invoke("EndAnimating", ValuesManager.Instance.TransitionDuration);
    }

    private void ShowCurrent()
    {
        shown.Show();
    }

    private void EndAnimating()
    {
        Animating = false;
    }

    private Hud GetHud(AllScreens screen)
    {
        switch (screen)
        {
            case AllScreens.Home:
                return HomeHud.Instance;
            case AllScreens.Qg:
                return QGHud.Instance;
            case AllScreens.Shop:
                return ShopHud.Instance;
            case AllScreens.Facebook:
                return FacebookHud.Instance;
            case AllScreens.Settings:
                return SettingsHud.Instance;
            case AllScreens.Ingame:
                return useProHud.val ? (Hud)GameProHud.Instance : GameHud.Instance;
            case AllScreens.Pause:
                return PauseHud.Instance;
            case AllScreens.Continue:
                return ContinueHud.Instance;
            case AllScreens.GoodJob:
                return GameOverHud.Instance;
            default:
                return QuitHud.Instance;
        }
    }

    public void SetFeedBack(string text)
    {
        if (useProHud.val)
            GameProHud.Instance.SetFeedback(text);
        else
            GameHud.Instance.SetFeedback(text);
    }

    public void ShowTutoPopup()
    {
        popupCount++;
        TutoPopup.Instance.ShowTuto();
    }

    /// <summary>
    /// Does nothing once the never-again box is ticked.
    /// </summary>
    public void ShowRatePopup()
    {
        if (AskPopup.Instance.NeverAgain.val)
            return;
        popupCount++;
        AskPopup.Instance.ShowAskRate();
        AskPopup.Instance.Show();
    }

    public void ShowGameServicespopup()
    {
        popupCount++;
        GameServicesPopup.Instance.ShowGameServices();
        GameServicesPopup.Instance.Show();
    }

    public void ShowMissionPopup(string title, string message, int gold, int xp)
    {
        popupCount++;
        MissionPopup popup = (MissionPopup)Instantiate(missionPopupPrefab);
        popup.SetMissionPopup(title, message, true, gold, xp);
        popup.Show();
    }

    /// <summary>
    /// Never goes below 0: the stats popup opens from its own button and is not counted, but its
    /// Hide still calls this.
    /// </summary>
    public void RemoveOnePopup()
    {
        if (popupCount > 0)
            popupCount--;
    }

    public bool HasActivePopups()
    {
        return popupCount > 0;
    }
}
