/*
 * Runs the end-of-run results screen as a singleton canvas. Show fills in the distance, score and
 * best-score labels, queues gold and XP rewards, ends the player's game and plays the entry
 * animations. The queued rewards are not paid at once: LateUpdate pays them only after HudManager
 * reports no active popups. Hide plays the exit animations and turns the canvas off after the
 * shared transition duration. A rewarded-video button appears only when an ad is ready.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class GameOverHud : Hud {

	private static GameOverHud _instance;
	public Text distanceLabel ;
	public Text scoreLabel ;
	public Text bestScoreLabel ;
	

	public Text goldGainLabel ;
	public Text xpGainLabel ;

	public GameObject videoButton;

	private Canvas myCanvas;

	public List<GEAnim> animated;



	public static GameOverHud Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Keeps the first instance as the singleton; any later duplicate destroys both its component
	/// and its GameObject.
	/// </summary>
	void Awake(){
		if (_instance != null && _instance != this){
			Destroy(this);
			Destroy(this.gameObject);
		}
		else{
			_instance = this;
		}
	}

	void Start () {
		myCanvas = GetComponent<Canvas> ();

		// Gives every animated element the shared transition duration and no delay, which matches
		// the Invoke delay used in Hide.
		for(int i = 0 ; i < animated.Count ; i ++){
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}


	public void ReplayClicked(){
		Player.Instance.Reset();
		HudManager.Instance.Show (AllScreens.Ingame);
	}

	public override void Hide(){
		for(int i = 0 ; i < animated.Count ; i ++){
			animated[i].MoveOut();
		}
		Invoke ("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
	}

	void hideAfterAnim(){
		myCanvas.enabled = false;
	}




	public override void Show(){
		// Drops any pending canvas disable from an earlier Hide, so a quick Hide followed by Show
		// leaves the canvas visible.
		CancelInvoke("hideAfterAnim");
		bool canShowRewardedVideo = VideoReward.Instance.IsReady();
		
		if(canShowRewardedVideo){
			PluginScript.Instance.track("game/GoodJob/VideoReady");
		}
		else{
			PluginScript.Instance.track("game/GoodJob/NoVideoReady");
		}
		videoButton.gameObject.SetActive(canShowRewardedVideo);
		
		
		distanceLabel.text = TextManager.translate["DistanceGoodJob"].Replace("%1s",  "" + (int)Player.Instance.distanceTotale);
		scoreLabel.text = TextManager.translate["ScoreGoodJob"].Replace("%1s",  "" + Player.Instance.Score );
		bestScoreLabel.text = TextManager.translate["BestScore"].Replace("%1s",  "" + Player.Instance.bestScore.val);
		
		// Integer division: a score of 250 queues 2 gold, and any score under 100 queues none.
		int goldGain = (Player.Instance.Score/100);
		GoldManager.Instance.AddGoldToGive (goldGain);
		
		Player.Instance.CheckMissionSuccess();
		
		
		goldGainLabel.text = "+ " + GoldManager.Instance.GetGoldGain();
		
		// XP equals the raw score, so a score of 250 queues 250 XP.
		int xpGain = (Player.Instance.Score);
		
		RankManager.Instance.AddXpToGive(xpGain);
		xpGainLabel.text = "+ " + RankManager.Instance.GetXpGain();
		
		// LateUpdate reads this flag to pay the gold and XP queued above.
		waitingForMissionPopupToGiveRewards = true;
		
		myCanvas.enabled = true;
		Player.Instance.EndGame ();
		
		SoundManager.ins.SetGameMusicState (-1, true);
		Player.Instance.SetGameColorState (0, true);
		for(int i = 0 ; i < animated.Count ; i ++){
			animated[i].MoveIn();
		}
		
		// Asks for a rating every fifth game after the fifth, that is at games 10, 15 and 20, but
		// not at game 5.
		if(Player.Instance.gameCount.val > 5 && Player.Instance.gameCount.val % 5 == 0){
			HudManager.Instance.ShowRatePopup();
		}
	}	

	public void GoHome(){
		Player.Instance.isInGame = false;
		HudManager.Instance.Show (AllScreens.Home);
	}

	private bool waitingForMissionPopupToGiveRewards = false;

	void LateUpdate () {	
		// Checked every frame; clearing the flag makes the payout happen once, on the first frame
		// after Show with no active popups.
		if(waitingForMissionPopupToGiveRewards && !HudManager.Instance.HasActivePopups()){
				waitingForMissionPopupToGiveRewards = false;
				GoldManager.Instance.GiveGoldToGive();
				RankManager.Instance.GiveXpToGive();
		}
	}
	
	public void VideoButtonClicked() {
    	
		PluginScript.Instance.track ("unityads/GoodJob/clicked");
		VideoReward.Instance.Show(GoodJobUnityAdsResult);    	
    }
	
	public void GoodJobUnityAdsResult(ShowResult result) {
		switch(result)
		{
		    case ShowResult.Finished:
		            PluginScript.Instance.track ("unityads/GoodJob/success");
		    		GoldManager.Instance.GiveGoldWithAnim(50);
		            break;
		    case ShowResult.Skipped:
		    		PluginScript.Instance.track ("unityads/GoodJob/skipped");
		        	break;
		    case ShowResult.Failed:
		    		PluginScript.Instance.track ("unityads/GoodJob/failed");
		        	break;
		}
		
		// The button is hidden after any result, so the video can be offered only once per Show.
		videoButton.SetActive (false);
	}

}
