/*
 * Runs a second in-game HUD singleton with its own canvas and the same label updates, pause
 * handling, animations and one-second feedback text as GameHud. It does not store an opacity:
 * SetOpacity reads the value from GameHud.Instance, so that HUD must exist whenever this method
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameProHud : Hud {


	/// <summary>
	/// Singleton reference set in Awake; a later duplicate destroys its own object.
	/// </summary>
	private static GameProHud _instance;

	public Text timeLabel;
	public Text scoreLabel;
	public Text distanceLabel;
	public Text gameOverLabel;
	public Text surchauffeLabel;
	public Image comboBg;
	public Text comboLabel;

	private Canvas myCanvas;
	public List<GEAnim> animated;

	public Text feedbackText;
	public List<Image> ChangeMyOpacity;
	public List<Text> ChangeMyOpacityLabels;

	public static GameProHud Instance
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
		// The cast truncates toward zero, so 12.9 shows "12".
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
	/// Every element moves out without a Reset; the canvas is disabled once the transition duration
	/// has passed.
	/// </summary>
	public override void Hide () {
		for (int i = 0; i < animated.Count; i++) {
			animated [i].MoveOut ();
		}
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
	/// Pauses only after the timer passes 1 second; only a click (not the escape key) sets
	/// touchedSomething before the overheat bar is paused.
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
	/// Each image and text keeps its RGB and takes GameHud.Instance.gameHudOpacity as alpha, so
	/// GameHud's Start or SetOpacity must have set that value first.
	/// </summary>
	public void SetOpacity(float o){
		for(int i =0 ; i < ChangeMyOpacity.Count ; i++){
			Color c = ChangeMyOpacity[i].color;
			ChangeMyOpacity[i].color = new Color(c.r,c.g,c.b,GameHud.Instance.gameHudOpacity);
		}
		for(int i =0 ; i < ChangeMyOpacityLabels.Count ; i++){
			Color c = ChangeMyOpacityLabels[i].color;
			ChangeMyOpacityLabels[i].color = new Color(c.r,c.g,c.b,GameHud.Instance.gameHudOpacity);
		}
	}
	
	
	
	
	
	public void SetFeedback(string str){
		feedbackText.text = str;
		feedbackText.gameObject.SetActive(true);
		CancelInvoke("EndFeedback");
		// The integer 1 becomes a one-second delay, counted again from each new message because of
		// the CancelInvoke just before.
		Invoke ("EndFeedback", 1);
	}
	private void EndFeedback(){
		feedbackText.gameObject.SetActive(false);
	}
}
