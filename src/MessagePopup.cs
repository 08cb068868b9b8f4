/*
 * Base popup that scales its widgets in and out on a canvas. SetPopup and SetMissionPopup fill the
 * texts and toggle the backdrop filter. Show enables the canvas, scales the widgets in and plays
 * the open sound. Hide tells HudManager that one popup is gone, scales the widgets out, plays the
 * close sound and disables the canvas after TransitionDuration. When destroyme is set, Hide also
 * destroys the object five seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class MessagePopup : MonoBehaviour
{
    public Text title;
    public Text message;
    public Text goldGain;
    public Text XpGain;
    public GameObject filter;
    public Canvas myCanvas;
    public List<GEAnim> animated;
    /// <summary>
    /// When true, each Hide schedules the object's destruction five seconds later.
    /// </summary>
    public bool destroyme = true;


    // Use this for initialization
    void Start()
    {
        if (myCanvas == null)
        {
            myCanvas = this.GetComponent<Canvas>();
        }

        for (int i = 0; i < animated.Count; i++)
        {

            animated[i].m_ScaleIn.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_ScaleIn.Delay = 0f;

            animated[i].m_ScaleOut.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_ScaleOut.Delay = 0f;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void SetPopup(string _title, string _message, bool _showFilter)
    {
        title.text = _title;
        message.text = _message;
        filter.SetActive(_showFilter); 
    }

    public void SetMissionPopup(string _title, string _message, bool _showFilter, int _gold, int _xp)
    {
        title.text = _title;
        message.text = _message;
        // Gains are shown with a leading plus, so 50 gold becomes "+ 50".
        goldGain.text = "+ " + _gold;
        XpGain.text = "+ " + _xp;
        filter.SetActive(_showFilter);
    }




    public void Show()
    {
        // Cancelling the pending disable lets a popup that is reopened during its close animation
        // stay visible.
        CancelInvoke("hideAfterAnim");
        if (myCanvas == null)
        {
            myCanvas = this.GetComponent<Canvas>();
        }
        myCanvas.enabled = true;

        for (int i = 0; i < animated.Count; i++)
        {
            // Durations are set again here so they apply even when Show runs before Start.
            animated[i].m_ScaleIn.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_ScaleIn.Delay = 0f;
            animated[i].Anim_In_Scale();
        }
        SoundManager.ins.PlayPopupOpen();
    }

    public void Hide()
    {
        HudManager.Instance.RemoveOnePopup();
		if (destroyme){
			 Destroy(this.gameObject,5);
		}
		
        for (int i = 0; i < animated.Count; i++)
        {
            animated[i].m_ScaleOut.Time = ValuesManager.Instance.TransitionDuration;
            animated[i].m_ScaleOut.Delay = 0f;
            animated[i].Anim_Out_Scale();
        }
        Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
        SoundManager.ins.PlayPopupClose();
    }

    private void hideAfterAnim()
    {
        myCanvas.enabled = false;
    }

}
