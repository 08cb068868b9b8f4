/*
 * Holds one serializable mission record: its type, goal value, progress counter `act`, rewards and
 * a done flag. `UpdateAct` adds progress and calls `Completed` once `act` reaches `objectifValue`.
 * `Completed` then hands off to the mission, gold, rank, analytics and HUD singletons.
 * `GetDescription` builds the same localized text with no side effects, and `isIncremental` sorts
 * mission types into two groups.
 */
using System;

[Serializable]
public class Mission{
	/// <summary>
	/// Selects the translation key and analytics path in `Completed` and `GetDescription`, and the
	/// result of `isIncremental`. A value with no case leaves both texts empty.
	/// </summary>
	public MissionType type;
	
	/// <summary>
	/// Threshold tested by `UpdateAct`, divisor in `getPourcent`, and the number put into the text
	/// for every type except `GetXscoreInFiveGame`.
	/// </summary>
	public int					objectifValue;
	public int					act;
	/// <summary>
	/// Read only for `GetXscoreInFiveGame`, where it fills the text and the tracked event name,
	/// while `UpdateAct` still tests `act` against `objectifValue`.
	/// </summary>
	public int 					scoreValue;
	
	public int					goldReward;
	public int					xpReward;
	
	/// <summary>
	/// No method here reads this flag. The constructor starts it false and `Completed` sets it
	/// true.
	/// </summary>
	public bool					completed;
	
	public Mission(){
		completed = false;
	}
	
	/// <summary>
	/// Seven listed types return true and three return false. Any other value falls through to
	/// false.
	/// </summary>
	public bool isIncremental(){
		switch(type){
			case MissionType.HoldXseconds: return true;
			case MissionType.FinishWithXaccuracy: return false;
			case MissionType.FlyXmetter: return true;
			case MissionType.FlyXmetterInSingleGame: return false;
			case MissionType.ShootXtarget: return true;
			case MissionType.ShootXtargetInSingleGame: return false;
			case MissionType.ShootXbonusTarget: return true;
			case MissionType.ShootXmalusTarget: return true;
			case MissionType.GetXscore: return true;
			case MissionType.GetXscoreInFiveGame: return true; 
		}
		return false;
	}
	
	/// <summary>
	/// Side effects run in order: mark done, notify MissionManager, queue the gold and XP, build the text,
	/// report analytics, then show the popup. Nothing here stops a second call from granting the
	/// reward again.
	/// </summary>
	public void Completed()
	{
		completed = true;
		MissionManager.Instance.CompletedMission();
		GoldManager.Instance.AddGoldToGive(goldReward);
		RankManager.Instance.AddXpToGive(xpReward);
		// Stays empty for a type without a case, so the popup then shows no mission text.
		string reward = string.Empty;
		switch(type)
		{
			case MissionType.HoldXseconds:
						// Example: `HoldXseconds` with `objectifValue` 30 replaces each "%1s" in
						// the translated string with "30" and tracks
						// "Mission/Hold30Seconds/Completed".
						reward = TextManager.translate["HoldXSecondMission"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/Hold"+objectifValue+"Seconds/Completed");
						break;
			case MissionType.FinishWithXaccuracy:
						reward = TextManager.translate["FinnishWithAccuracy"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/Accuracy"+objectifValue+"/Completed");
						break;
			case MissionType.FlyXmetter:
						reward = TextManager.translate["FlyXmetter"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/Fly"+objectifValue+"Metters/Completed");
						break;
			case MissionType.FlyXmetterInSingleGame:
						reward = TextManager.translate["FlyXmetterInSingleGame"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/OneGameFly"+objectifValue+"Metters/Completed");
						break;
			case MissionType.ShootXtarget:
						reward = TextManager.translate["ShootXtarget"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/Shoot"+objectifValue+"Target/Completed");
						break;
			case MissionType.ShootXtargetInSingleGame:
						reward = TextManager.translate["ShootXtargetInSingleGame"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/OneGameShoot"+objectifValue+"Target/Completed");
						break;
			case MissionType.ShootXbonusTarget:
						reward = TextManager.translate["ShootXtargetBonus"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/Shoot"+objectifValue+"Bonus/Completed");
						break;
			case MissionType.ShootXmalusTarget:
						reward = TextManager.translate["ShootXtargetMalus"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/Shoot"+objectifValue+"Malus/Completed");
						break;
			case MissionType.GetXscore:
						reward = TextManager.translate["GetXScore"].Replace("%1s", string.Empty + objectifValue);
						PluginScript.Instance.track("Mission/Get"+objectifValue+"Score/Completed");
						break;
			case MissionType.GetXscoreInFiveGame:
						reward = TextManager.translate["GetXScoreInFiveGame"].Replace("%1s", string.Empty + scoreValue);
						PluginScript.Instance.track("Mission/FiveGame"+scoreValue+"Score/Completed");
						break;
		}
		HudManager.Instance.ShowMissionPopup(TextManager.translate["MissionCompleted"],reward, goldReward, xpReward);
	}
	
	public string GetDescription()
	{
		// Same keys and replacement as `Completed`, so the listed description matches the
		// completion popup text.
		string desc = string.Empty;
		switch(type)
		{
			case MissionType.HoldXseconds:
						desc = TextManager.translate["HoldXSecondMission"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.FinishWithXaccuracy:
						desc = TextManager.translate["FinnishWithAccuracy"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.FlyXmetter:
						desc = TextManager.translate["FlyXmetter"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.FlyXmetterInSingleGame:
						desc = TextManager.translate["FlyXmetterInSingleGame"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.ShootXtarget:
						desc = TextManager.translate["ShootXtarget"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.ShootXtargetInSingleGame:
						desc = TextManager.translate["ShootXtargetInSingleGame"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.ShootXbonusTarget:
						desc = TextManager.translate["ShootXtargetBonus"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.ShootXmalusTarget:
						desc = TextManager.translate["ShootXtargetMalus"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.GetXscore:
						desc = TextManager.translate["GetXScore"].Replace("%1s", string.Empty + objectifValue);
						break;
			case MissionType.GetXscoreInFiveGame:
						desc = TextManager.translate["GetXScoreInFiveGame"].Replace("%1s", string.Empty + scoreValue);
						break;
		}
		return desc;
	}
	
	public void UpdateAct(int increment)
	{
		// Not capped at the goal, and a negative increment lowers the progress.
		act += increment;
		
		// Example: `objectifValue` 10, `act` 8, increment 3 gives 11, so `Completed` runs. Every
		// later call also reaches `Completed` while `act` stays at or above 10.
		if (act >= objectifValue)
			Completed();
	}
	
	public float getPourcent(){
		// Not clamped: `act` 3 of 10 gives 0.3 and 12 of 10 gives 1.2. An `objectifValue` of 0
		// gives infinity for positive `act` and NaN for `act` 0.
		float pourcent = (float)act/(float)objectifValue;
		return pourcent;
	}
}
