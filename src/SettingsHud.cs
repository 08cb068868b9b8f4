/*
 * Runs the settings screen as a singleton canvas with the same slide-in and delayed-disable
 * pattern as the other screens, and pushes each change to the places that use it. Start loads the
 * stored volume and HUD opacity into the sliders. The slider handlers forward volume to
 * SoundManager and opacity to both game HUDs, and they keep the pause screen's slider in step. The
 * pro-HUD choice is written to HudManager, and its yes/no highlight is mirrored on PauseHud. The
 * Facebook logout button shows only while the plugin reports a connection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsHud : Hud
{
    private static SettingsHud _instance;

    Canvas myCanvas;

    public List<GEAnim> animated;

    public Slider SoundSlider;
    public Slider OpacitySlider;
    public Color Selected;
    public Color Unselected;
    public Image proHudYesImg;
    public Image proHudNoImg;
    public GameObject facebookLogout;

    public static SettingsHud Instance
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
        // Both stored values fall back to 1 when the key has never been saved, so a first launch
        // starts at full volume and full opacity.
        float vol = PlayerPrefs.GetFloat("MaxSoundLevel",1f);
        float opacity = PlayerPrefs.GetFloat("gameHudOpacity",1f);
        OpacitySlider.value = opacity;
        SoundSlider.value = vol;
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
        PluginScript.Instance.track("menu/Facebook/Settings");
        myCanvas.enabled = true;
        // This check runs on every Show, so the button follows a login or logout that happened
        // while this screen was hidden.
        if (FacebookPlugin.Instance.isConnected)
        {
            facebookLogout.SetActive(true);
        }
        else
        {
            facebookLogout.SetActive(false);
        }
        for(int i = 0 ; i < animated.Count ; i++)
        {
            animated[i].MoveIn();
        }
    }

    public void BackClicked()
    {
        HudManager.Instance.Show(AllScreens.Home);
    }
    public void PrivacyPolicyClicked()
    {
        StartCoroutine(goPrivacy());
    }
    IEnumerator goPrivacy()
    {
        // The half-second wait runs as a coroutine on this component, so the link is not opened if
        // this GameObject is deactivated or destroyed before the wait ends.
        yield return new WaitForSeconds(0.5f);
        Application.OpenURL("http://www.gamestudio.example/privacypolicy/");
    }
    public void SoundSliderChanged()
    {
        SoundManager.ins.UpdateVolumeMax(SoundSlider.value);        
    }
    public void OpacitySliderChanged()
    {
        GameHud.Instance.SetOpacity(OpacitySlider.value);
        GameProHud.Instance.SetOpacity(OpacitySlider.value);
        PauseHud.Instance.OpacitySlider.value = OpacitySlider.value;
    }
    public void HudProYesClicked()
    {
        HudManager.Instance.useProHud.val = true;
        proHudNoImg.color = Unselected;
        proHudYesImg.color = Selected;
        PauseHud.Instance.proHudNoImg.color = Unselected;
        PauseHud.Instance.proHudYesImg.color = Selected;
    }
    public void HudProNoClicked()
    {
        HudManager.Instance.useProHud.val = false;
        proHudNoImg.color = Selected;
        proHudYesImg.color = Unselected;
        PauseHud.Instance.proHudNoImg.color = Selected;
        PauseHud.Instance.proHudYesImg.color = Unselected;
    }
    public void FacebookLogoutClicked()
    {
        FacebookPlugin.Instance.Logout();
        // Hides the button right away instead of waiting for the next Show to re-read the
        // connection state.
        facebookLogout.SetActive(false);
    }
}
