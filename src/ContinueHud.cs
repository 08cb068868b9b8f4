/*
 * Runs the continue screen shown when a run ends: Show slides the widgets in, shows the canvas and
 * starts a countdown that ends the game when it runs out. The player can instead pay gold to
 * continue, skip, or watch a rewarded video that grants gold. Show and Hide share the timer and
 * the pending canvas-off call, and each cancels the other's scheduled work.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ContinueHud : Hud
{
	/// <summary>
	/// Set by the first instance to wake; later duplicates remove themselves.
	/// </summary>
	static ContinueHud _instance;
	public static ContinueHud Instance
	{
		get {
			return _instance;
		}
	}
	
	private Canvas myCanvas;

	public List<GEAnim> animated;
	public Text timerlbl;
	public Text scoreLabel;
	public GameObject videoButton;
	public Button ContinueButton;
	public Color canBuy, canNotBuy, pressedColor;

	private int timer = 10;


	void Awake()
	{
		// A second copy destroys both the component and its GameObject, so only one screen exists.
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Show and hideAfterAnim toggle this canvas, so Start must run before Show.
		myCanvas = GetComponent<Canvas> ();


		// Move-in and move-out share one configured duration with no delay, which Hide also uses
		// to time the canvas-off call.
		for (int i = 0; i < animated.Count; i++)
		{
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}

	/// <summary>
	/// Called on Show and after a video reward, so the button follows the current balance.
	/// </summary>
	void CheckEnoughGold()
	{
		if (!GoldManager.Instance.CanAfford (ValuesManager.Instance.ContinueGoldCost))
		{
			ContinueButton.interactable = false;
		}
		else
		{
			ContinueButton.interactable = true;
		}
	}

	/// <summary>
	/// The timer starts at 10 and drops once per tick, so the tenth tick reaches 0 and ends the
	/// game after about ten seconds.
	/// </summary>
	void DecreaseTimer()
	{
		timer--;
		timerlbl.text = ""+timer;

     
       
        scoreLabel.text = TextManager.translate["ScoreGoodJob"].Replace("%1s", "" + Player.Instance.Score);	


		if (timer <= 0)
		{
			CancelInvoke("DecreaseTimer");
			Player.Instance.GameOverAfterContinue();
		}
	}

	/// <summary>
	/// The countdown is stopped first so it cannot end the game while the screen slides out.
	/// </summary>
	public override void Hide()
	{
		CancelInvoke("DecreaseTimer");

		for (int i = 0; i < animated.Count; i++)
		{
			animated[i].MoveOut();
		}

		Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
	}

	void hideAfterAnim()
	{
		myCanvas.enabled = false;
	}

	public override void Show()
	{
		// Stops a Hide still waiting to disable the canvas, which would otherwise blank a screen
		// that was just shown again.
		CancelInvoke("hideAfterAnim");
		bool videoIsReady = VideoReward.Instance.IsReady();

		if (videoIsReady) {
			
			PluginScript.Instance.track ("game/Continue/VideoReady");

		} else {
			PluginScript.Instance.track ("game/Continue/NoVideoReady");
		}


		SoundManager.ins.DropVolumeForContinue ();

		videoButton.gameObject.SetActive (videoIsReady);

		myCanvas.enabled = true;


		timer = 10;
		timerlbl.text = "10";
		scoreLabel.text = TextManager.translate["ScoreGoodJob"].Replace("%1s", "" + Player.Instance.Score);
		// The first tick comes after one second, then one every second.
		InvokeRepeating ("DecreaseTimer", 1f, 1);



        



		for (int i = 0; i < animated.Count; i++)
		{
			animated[i].MoveIn();
		}

        CheckEnoughGold();
	}

	/// <summary>
	/// Rechecks the balance on click; if gold is short nothing happens and the countdown keeps
	/// running.
	/// </summary>
	public void ContinueClicked()
	{
		if (GoldManager.Instance.CanAfford (ValuesManager.Instance.ContinueGoldCost))
		{

            GoldManager.Instance.RemoveGold(ValuesManager.Instance.ContinueGoldCost);
        
            PluginScript.Instance.track ("game/Continue/continued");

			SoundManager.ins.UnDropVolumeAfterPause ();
			CancelInvoke("DecreaseTimer");
			Player.Instance.UseContinue();


		}
	}

	public void SkipClicked()
	{
		PluginScript.Instance.track ("game/Continue/skipped");

		SoundManager.ins.UnDropVolumeAfterPause ();
		CancelInvoke("DecreaseTimer");
		Player.Instance.GameOverAfterContinue();
	}


	public void VideoButtonClicked()
	{
		PluginScript.Instance.track ("unityads/Continue/clicked");
		VideoReward.Instance.Show (ContinueUnityAdsResult);
	}


	/// <summary>
	/// Only a finished video grants gold, and the button is enabled again if the new balance covers
	/// the cost.
	/// </summary>
	public void ContinueUnityAdsResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			PluginScript.Instance.track ("unityads/Continue/success");
			GoldManager.Instance.GiveGoldWithAnim (ValuesManager.Instance.VideoGoldReward);
			CheckEnoughGold ();
			break;
		case ShowResult.Skipped:
			PluginScript.Instance.track ("unityads/Continue/skipped");
			break;
		case ShowResult.Failed:
			PluginScript.Instance.track ("unityads/Continue/failed");
			break;
		}

		videoButton.SetActive (false); //Para el caso de que 1)muestre el video y 2) el video falle.
	}
}
