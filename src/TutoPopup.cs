/*
 * Tutorial popup that keeps a single instance. ShowTuto opens it through the base Show, and
 * HideTuto closes it and tells the player the tutorial is over.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoPopup : MessagePopup
{
    private static TutoPopup _instance;


    public static TutoPopup Instance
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

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowTuto()
    {
        Show();
    }

    public void HideTuto()
    {
        // The bar is marked as touched before the popup closes and the player leaves the tutorial.
        SurchauffeBar.Instance.touchedSomething = true;
        Hide();
        Player.Instance.LeaveTuto();
    }
}
