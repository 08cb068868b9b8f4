/*
 * Rating prompt on the shared popup: ShowAskRate fills the text and logs a show event, the yes and
 * no handlers log the choice and then close through the base Hide, and the checkbox toggles a
 * stored never-again flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskPopup : MessagePopup
{
    private static AskPopup _instance;
    private Button CheckBox;
    public PlayerPreferenceBool NeverAgain;
    public Image cross;
    public Text askText;

    public static AskPopup Instance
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

    public  void ShowAskRate()
    {       
        // Every %1s in the translated prompt is replaced by the translated app name.
        askText.text = TextManager.translate["res_ask4rate"].Replace("%1s",TextManager.translate["app_name"]);
        PluginScript.Instance.track("Ask4Rate/Show");
        
    }

    public void HideRate()
    {
        Hide();
    }



    public void yesClicked()
    {
        PluginScript.Instance.track("Ask4Rate/Yes");
        PluginScript.Instance.rate();
        HideRate();
    }
    public void NoClicked()
    {
        // The flag only decides which event is logged; both paths close the popup the same way.
        if (NeverAgain.val)
        {
            PluginScript.Instance.track("Ask4Rate/NeverAgain");
        }
        else
        {
            PluginScript.Instance.track("Ask4Rate/No");
        }
        HideRate();
    }

    public void CheckBoxClicked()
    {

        // The flag and the cross icon flip together, so the cross shown after each click matches
        // the stored value.
        if (!NeverAgain.val)
        {
            NeverAgain.val = true;
            cross.gameObject.SetActive(true);
        }
        else
        {
            NeverAgain.val = false;
            cross.gameObject.SetActive(false);
        }

    }

}
