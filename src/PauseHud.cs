/*
 * Pause screen that slides its widgets in and out, lowers the volume while it is shown and times
 * the pause. Resume, home and retry each restore the volume. Home and retry also end the game and
 * reset the music and colour state, and retry then restarts the run. The sound and opacity sliders
 * load saved values in Start, and the opacity slider and pro-HUD buttons mirror their choice onto
 * SettingsHud.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PauseHud : Hud
{
    private static PauseHud _instance;
    private Canvas myCanvas;

    public List<GEAnim> animated;
    public Slider SoundSlider;
    public Slider OpacitySlider;



    public Image proHudYesImg;
    public Image proHudNoImg;


    private float pauseStart;
    /// <summary>
    /// Stays -1 until a hide completes. It runs from Show to the end of the slide-out, so it
    /// includes the transition time.
    /// </summary>
    public float lastPauseDuration = -1f;

    public static PauseHud Instance
    {
        get
        {
            return _instance;
        }
    }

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
        // Missing keys fall back to 1 for both sliders.
        float s = PlayerPrefs.GetFloat("MaxSoundLevel", 1f);
        float o = PlayerPrefs.GetFloat("gameHudOpacity", 1f);
        OpacitySlider.value = o;
        SoundSlider.value = s;

        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveIn.Delay = 0f;

            animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_MoveOut.Delay = 0f;
        }
    }

    public override void Hide()
    {
        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].MoveOut();
        }
        Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
    }


    private void hideAfterAnim()
    {
        // Measured here rather than in Hide, so the duration is recorded only once the slide-out
        // has finished.
        lastPauseDuration = Time.time - pauseStart;
        myCanvas.enabled = false;
    }

    public override void Show()
    {
        // Cancelling a pending hide keeps the canvas on if the pause reopens mid-transition;
        // pauseStart is reset below, so timing starts again.
        CancelInvoke("hideAfterAnim");
        PluginScript.Instance.track("menu/Pause");
        // The lowered volume is restored by ResumeClicked, HomeClicked and RetryClicked.
        SoundManager.ins.DropVolumeForPause();
        myCanvas.enabled = true;
        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].MoveIn();
        }
        pauseStart = Time.time;
    }

    public void ResumeClicked()
    {
        SoundManager.ins.UnDropVolumeAfterPause();
        SurchauffeBar.Instance.touchedSomething = true;
        SurchauffeBar.Instance.UnPause();
        Player.Instance.UnPause();
    }

    public void HomeClicked()
    {
        Player.Instance.EndGame();
        SoundManager.ins.UnDropVolumeAfterPause();
        SoundManager.ins.SetGameMusicState(-1, true);
        Player.Instance.SetGameColorState(0, true);
        SoundManager.ins.StopGame();
        SoundManager.ins.PlayMenu();
        HudManager.Instance.Show(AllScreens.Home);
    }

    public void RetryClicked()
    {
        // The current game is ended before the player is reset and the in-game screen is shown
        // again.
        Player.Instance.EndGame();
        SoundManager.ins.UnDropVolumeAfterPause();
        SoundManager.ins.SetGameMusicState(-1, true);
        Player.Instance.SetGameColorState(0, true);
        SurchauffeBar.Instance.touchedSomething = true;
        Player.Instance.IsPaused = false;
        Player.Instance.UnPause();
        SoundManager.ins.StopGame();
        Player.Instance.Reset();
        HudManager.Instance.Show(AllScreens.Ingame);
    }
    public void SoundSliderChanged()
    {
        SoundManager.ins.UpdateVolumeMax(SoundSlider.value);
    }

    public void OpacitySliderChanged()
    {
        // Both game HUD variants get the new opacity, and the settings slider is synced to match.
        GameHud.Instance.SetOpacity(OpacitySlider.value);
        GameProHud.Instance.SetOpacity(OpacitySlider.value);
        SettingsHud.Instance.OpacitySlider.value = OpacitySlider.value;
    }



    public void HudProYesClicked()
    {
        // The pro-HUD choice is written to HudManager's flag, and the selection colours are set on
        // both this screen and SettingsHud.
        HudManager.Instance.useProHud.val = true;
        proHudNoImg.color = SettingsHud.Instance.Unselected;
        proHudYesImg.color = SettingsHud.Instance.Selected;
        SettingsHud.Instance.proHudNoImg.color = SettingsHud.Instance.Unselected;
        SettingsHud.Instance.proHudYesImg.color = SettingsHud.Instance.Selected;
    }

    public void HudProNoClicked()
    {
        HudManager.Instance.useProHud.val = false;
        proHudNoImg.color = SettingsHud.Instance.Selected;
        proHudYesImg.color = SettingsHud.Instance.Unselected;
        SettingsHud.Instance.proHudNoImg.color = SettingsHud.Instance.Selected;
        SettingsHud.Instance.proHudYesImg.color = SettingsHud.Instance.Unselected;
    }

}
