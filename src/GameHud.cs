/*
 * Runs the in-game HUD as a singleton. It rewrites its distance, score, timer and combo display
 * only when gameplay code calls its update methods. Show and Hide animate the listed elements and
 * disable the canvas after the shared transition duration. A pause button or the escape key can
 * pause the player and the overheat bar. The chosen HUD opacity is saved to PlayerPrefs and
 * applied as alpha to the listed images and texts, and short feedback messages are shown for one
 * second.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameHud : Hud {
	/// <summary>
	/// Opacity value that is saved and applied as alpha; GameProHud reads it from here for its own
	/// elements.
	/// </summary>
	public float gameHudOpacity;

	private static GameHud _instance;

	public Text timeLabel;
	public Text scoreLabel;
	public Text distanceLabel;
	public Text gameOverLabel;
	public Text surchauffeLabel;
	public Image comboBg;
	public Text comboLabel;
	public Text feedbackText;

	private Canvas myCanvas;
	public List<GEAnim> animated;

	public List<Image> ChangeMyOpacity;
	public List<Text> ChangeMyOpacityLabels;

	public static GameHud Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		if(_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		myCanvas = GetComponent<Canvas>();
		// Loads the saved opacity, or 1 if none has been saved; it is only applied to the elements
		// when SetOpacity runs.
		gameHudOpacity = PlayerPrefs.GetFloat("gameHudOpacity",1f);

		for (int i = 0; i < animated.Count; i++) {
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}

	
	// Update is called once per frame
	void Update () {
	}


//	UPDATE TEXTS	
	public void UpdateDistance(){
		// The cast truncates toward zero, so a distance of 12.9 shows "12".
		distanceLabel.text = ((int)Player.Instance.distanceTotale)+"";
	}
	public void UpdateScore(){
		scoreLabel.text = "" + Player.Instance.Score;
	}
	public void SetInCombo(){
		comboBg.gameObject.SetActive(true);
	}
	public void SetNoCombo(){
		comboBg.gameObject.SetActive(false);
	}
	public void UpdateTimerDisplay(string str){
		timeLabel.text = str;
	}

	public void GameOver(){ 
		HudManager.Instance.Show(AllScreens.GoodJob);
	}


	/// <summary>
	/// Unlike FacebookHud, every element moves out without a Reset or an active check.
	/// </summary>
	public override void Hide () {
		for (int i = 0; i < animated.Count; i++) {
			animated [i].MoveOut ();
		}
		// Show cancels this pending call, so a fast Hide then Show keeps the canvas on.
		Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
	}
	void hideAfterAnim () {
		myCanvas.enabled = false;
	}
	public override void Show () {
		CancelInvoke("hideAfterAnim");
		myCanvas.enabled = true;
		for (int i = 0; i < animated.Count; i++) {
			animated [i].MoveIn ();
		}
	}

	/// <summary>
	/// Does nothing until the player's timer passes 1 second. A click (fromEscape false) also sets
	/// touchedSomething on SurchauffeBar before pausing it; the escape key skips that flag.
	/// </summary>
	public void PauseClicked(bool fromEscape = false){
		if(Player.Instance.timer.secondes > 1){
			Player.Instance.Pause();
			if(!fromEscape){
				SurchauffeBar.Instance.touchedSomething = true;
			}
			SurchauffeBar.Instance.Pause();
			HudManager.Instance.Show(AllScreens.Pause);
		}
	}

	/// <summary>
	/// Saves the value first, then keeps each element's RGB and replaces only its alpha, e.g. 0.5
	/// turns white into (1,1,1,0.5).
	/// </summary>
	public void SetOpacity(float o){
		gameHudOpacity = o;
		PlayerPrefs.SetFloat("gameHudOpacity",gameHudOpacity);
		for(int i =0 ; i < ChangeMyOpacity.Count ; i++){
			Color c = ChangeMyOpacity[i].color;
			ChangeMyOpacity[i].color = new Color(c.r,c.g,c.b,gameHudOpacity);
		}
		for(int i =0 ; i < ChangeMyOpacityLabels.Count ; i++){
			Color c = ChangeMyOpacityLabels[i].color;
			ChangeMyOpacityLabels[i].color = new Color(c.r,c.g,c.b,gameHudOpacity);
		}
	}


	public void SetFeedback(string str){
		feedbackText.text = str;
		feedbackText.gameObject.SetActive(true);
		// Cancelling before re-invoking gives each new message a full second counted from the
		// latest call.
		CancelInvoke("EndFeedback");
		Invoke ("EndFeedback", 1f);
	}
	private void EndFeedback(){
		feedbackText.gameObject.SetActive(false);
	}
}
