/*
 * Menu bar that slides its widgets in and out and scrolls a one-line stats ticker. Show highlights
 * the button of HudManager's current screen and copies the stats line from Statpopup. A tenth of a
 * second later it measures the line and starts the scroll, which Update drives each frame. Hide
 * stops the scroll, plays the move-out animations and disables the canvas once TransitionDuration
 * has passed; Show cancels that pending disable. The back, QG, shop and Facebook buttons act only
 * while HudManager is not animating.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuBarHud : Hud
{
    private static MenuBarHud _instance;
    /// <summary>
    /// Seconds for one full pass of the ticker from tweenFrom to tweenTo.
    /// </summary>
    private float tweenDuration = 20f;
    private Canvas myCanvas;

    public List<GEAnim> animated;
    public Image QgImg;
    public Image ShopImg;
    public Image FbImg;
    public Color SelectedColor;
    public Color UnSelectedColor;
    public Text statLine;

    private bool isOnScreen;

    private bool IsStatTweening;
    private float tweenstart;
    private Vector3 tweenFrom;
    private Vector3 tweenTo;
    private float statW;
    public Font statFont;


    public static MenuBarHud Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Keeps one instance per scene; a later duplicate destroys itself and leaves the earlier one.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        myCanvas = this.GetComponent<Canvas>();
        for (int i = 0; i < animated.Count; i++)
        {
            // Both slide directions take the shared transition time with no delay, matching the
            // delay Hide waits before it disables the canvas.
            animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveIn.Delay = 0f;

            animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveOut.Delay = 0f;
        }
    }

    public override void Hide()
    {
        if (!isOnScreen)
        {
            return;
        }
        IsStatTweening = false;
        isOnScreen = false;


        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].MoveOut();
        }

        Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
    }

    private void hideAfterAnim()
    {
        myCanvas.enabled = false;
    }

    public override void Show()
    {
        CancelInvoke("hideAfterAnim");
        myCanvas.enabled = true;
        // Highlights are refreshed even when the bar is already visible, since the current screen
        // may have changed.
        QgImg.color = HudManager.Instance.current == AllScreens.Qg ? SelectedColor : UnSelectedColor;
        ShopImg.color = HudManager.Instance.current == AllScreens.Shop ? SelectedColor : UnSelectedColor;
        FbImg.color = HudManager.Instance.current == AllScreens.Facebook ? SelectedColor : UnSelectedColor;
        if (isOnScreen)
        {
            return;
        }
        IsStatTweening = false;
        Statpopup.Instance.GetOneLineString();
        statLine.text = Statpopup.Instance.lineStatstr;
        // Measuring and positioning run 0.1 seconds later through Invoke, not within this call.
        Invoke("RepositionStat", .1f);



        isOnScreen = true;

        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].MoveIn();
        }
    }

    private void RepositionStat()
    {
        getTotalStatW();
        // The label starts half the text width to the right and ends the same distance to the
        // left; with a statW of 800 it runs from x 400 to x -400.
        tweenFrom = new Vector3(statW / 2f, statLine.rectTransform.localPosition.y, statLine.rectTransform.localPosition.z);
        tweenTo = new Vector3(-1 * (statW / 2f), statLine.rectTransform.localPosition.y, statLine.rectTransform.localPosition.z);
        statLine.rectTransform.localPosition = tweenFrom;
        tweenstart = Time.time;
        IsStatTweening = true;
    }

    /// <summary>
    /// Sums statFont's glyphWidth for each character of lineStatstr at the label's font size; this
    /// total sets the scroll range.
    /// </summary>
    private void getTotalStatW()
    {
        string lstr = Statpopup.Instance.lineStatstr;
        float total = 0f;
        for (int i = 0; i < lstr.Length; i++)
        {           
            CharacterInfo infos;
            statFont.GetCharacterInfo(lstr[i], out infos,statLine.fontSize);
            total += infos.glyphWidth;
        }
        statW = total;
    }

    // Update is called once per frame
    void Update()
    {
        if (myCanvas.enabled)
        {
            if (IsStatTweening)
            {
                // Fraction of journey completed = current / total

               float fracComplete = (Time.time - tweenstart)/ tweenDuration;

                statLine.rectTransform.localPosition = Vector3.Lerp(tweenFrom, tweenTo, fracComplete);

                // Lerp clamps the fraction at 1. Resetting the start time makes the next frame's
                // fraction near zero, so the label snaps back to tweenFrom and the scroll loops.
                if (fracComplete >= 1f)
                {
                    tweenstart = Time.time;
                }
            }
        }

    }
    public void backClicked()
    {
        // Clicks that arrive during a HudManager transition are ignored.
        if (!HudManager.Instance.Animating)
        {
            HudManager.Instance.Show(AllScreens.Home);
        }
    }

    public void QGClicked()
    {
        if (!HudManager.Instance.Animating)
        {
            // The highlights switch at once, before HudManager shows the new screen.
            QgImg.color = SelectedColor;
            ShopImg.color = UnSelectedColor;
            FbImg.color = UnSelectedColor;
            HudManager.Instance.Show(AllScreens.Qg);
        }

    }

    public void ShopClicked()
    {
        if (!HudManager.Instance.Animating)
        {
            QgImg.color = UnSelectedColor;
            ShopImg.color = SelectedColor;
            FbImg.color = UnSelectedColor;
            HudManager.Instance.Show(AllScreens.Shop);
        }

    }


    public void FacebookClicked()
    {
        if (!HudManager.Instance.Animating)
        {
            QgImg.color = UnSelectedColor;
            ShopImg.color = UnSelectedColor;
            FbImg.color = SelectedColor;
            HudManager.Instance.Show(AllScreens.Facebook);
        }

    }

    public void PlayClicked()
    {
        // Unlike the navigation buttons, this runs whether or not HudManager is animating.
        SurchauffeBar.Instance.touchedSomething = true;
        HudManager.Instance.Show(AllScreens.Ingame);
        Player.Instance.Reset();
    }
}
