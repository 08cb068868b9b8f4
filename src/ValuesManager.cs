/*
 * Scene component holding tunable game settings plus timers for the scale bonus, the freeze bonus
 * and the speed-item malus. Each start method sets its flag, cancels any pending stop by name and
 * schedules a new one with `Invoke`, and the private stop method clears the flag. The freeze bonus
 * with `CanExtendBonusTime` schedules no stop and flags `Player` instead. `getTimeStamp` returns
 * seconds elapsed from a fixed UTC moment.
 */
using UnityEngine;
using System;

public class ValuesManager : MonoBehaviour
{

	static ValuesManager _instance;
	/// <summary>
	/// Null until a `ValuesManager` has run `Awake`. The timer methods read durations through
	/// `Instance` rather than through `this`.
	/// </summary>
	public static ValuesManager Instance { get { return _instance;} }
	
	/// <summary>
	/// Read only by `StartFreezeBonus` in this class. The scale and speed-item timers ignore it.
	/// </summary>
	[Header("Bonus Mode")]
	public bool		CanExtendBonusTime = false;
	
	public PlayerPreference vitesseLevel;		
	public PlayerPreference surchauffeLevel;		
	public PlayerPreference tempsLevel;		
	public PlayerPreference ComboLevel;		
	/// <summary>
	/// `BonusLevel.val` is added in seconds to `BonusDuration` for the scale and freeze timers. The
	/// other level fields are not read here.
	/// </summary>
	public PlayerPreference BonusLevel;		
		
	[Header("Materials")]
	public Material			bonus_Clone;	
	public Material			bonus_Freeze;	
	public Material			bonus_Scale;	
	public Material			bonus_Score;	
	public Material			bonus_Speed;	
	public Material			bonus_Time;	
	public Material			malus_ItemMove;	
	public Material			malus_Scale;	
	public Material			Malus_Speed;	
	public Material			Malus_Surchauffe;	
	public Material			Malus_Time;
	
	[Header("Prefabs")]
	public Target			targetPrefab;
	public GameObject		partPrefab;
	
	[Header("Colors")]
	public Color baseFog;
	public Color baseAmbiante;
	public Color state1Fog;
	public Color state1Ambiante;
	public Color state2Fog;
	public Color state2Ambiante;
	public Color state3Fog;
	public Color state3Ambiante;
	public Color state4Fog;
	public Color state4Ambiante;
	public Color state5Fog;
	public Color state5Ambiante;
		
	public Color alertFog;
	public Color alertAmbiant1;
	public Color alertAmbiant2;
	
	/// <summary>
	/// Channels run 0 to 1: 34/255 is about 0.133 red, 246/255 about 0.965 green, and blue is full.
	/// </summary>
	[HideInInspector] public Color BlueMenuRGB = new Color(34f/255f, 246f/255f, 1);

	[Header("Game parameters")]
	[Tooltip("Time given by normal tStarting time for every Game.")]
	public int InitGameTime = 20;
	[Tooltip("Time given by normal tStarting time for every Game.")]
	public float CamBaseSpeed = 0.2f;
	[Tooltip("How much will the speed increase every seconds (pourcent of camBaseSpeed)")]
	public float SpeedIncrementPerSeconds = 0.01f;
	[Tooltip("How much will the speed increase every time a target is killed (pourcent of camBaseSpeed)")]
	public float SpeedIncrementPerTargets = 0.05f;
	[Tooltip("If every target killed by seconds add 1 to the speed, we will decrease speed by 1*SpeedBonusDecreasePerSecond every seconds")]
	public float SpeedBonusDecreasePerSecond = 0.5f;
	[Tooltip("After how many target will we go into combo mode")]
	public int ComboThreshold = 3;
	[Tooltip("Point bonus when in combo mode")]
	public int ComboBonusPoints = 10;
	
	[Header("Targets")]
	[Tooltip("Time given by normal target.")]
	public float TargetTimeBonus = 1f;
	[Tooltip("Score given by normal target.")]
	public int TargetScoreBonus = 100;
	[Tooltip("Time given by Time target.")]
	public float TargetSpecialTimeBonus = 3;
	[Tooltip("Score given by Score target.")]
	public int TargetSpecialScoreBonus = 300;
	[Tooltip("Scale given by Scale target.")]
	public float TargetSpecialScaleBonus = 1.15f;
	[Tooltip("Speed multiplicator given by stop time target.")]
	public float StopTimeSpeedBonus = 2f;
	[Tooltip("Speed multiplicator given by slow time target.")]
	public float SlowTimeSpeedBonus = 0.5f;
	[Tooltip("How many special target (bonus and malus) we will get per sector")]
	public int SpecialTargetPerSector = 4;
	/// <summary>
	/// The defaults of 3 bonus plus 1 malus equal the `SpecialTargetPerSector` default of 4.
	/// </summary>
	[Tooltip("How many bonus are in every sectors")]
	public int BonusRepartition = 3;
	[Tooltip("How many malus are in every sectors")]
	public int MalusRepartition = 1;
	[Tooltip("After N sectors, we will remove 1 bonus per sector and replace it with a malus")]
	public int ChangeRepartitionAfter = 10;
	[Tooltip("Bonus duration.")]
	public float BonusDuration = 10f;
	[Tooltip("Malus duration.")]
	public float MalusDuration = 7f;	
	
	[Tooltip("Scale down given by Scale Malus target.")]
	public float TargetSpecialScaleDownMalus = 0.85f;
	[Tooltip("Time taken by Time Malus target.")]
	public int TargetSpecialTimeDownMalus = -2;
	[Tooltip("How much faster will Items and target move")]
	public float SpeedItemMalusMultiplicator = 2f;
			
	public int ContinueGoldCost = 500;
	
	public int VideoGoldReward = 100;
	
	[HideInInspector]
	public bool scaleBonusActivated = false;
	/// <summary>
	/// Set by `StartScaleBonus` and read by `ScaleRemainingTime`. Before any start it is 0, so
	/// elapsed time is measured from game start.
	/// </summary>
	float scaleBonusStartTime;
	[HideInInspector]
	public bool freezeBonusActivated = false;
	[HideInInspector]
	public bool speedItemMalusActivated = false;
	
	[Tooltip("en secondes")]	
	[Header("Missions")]	
	public int MissionCooldown = 43200;
	
	[Header("Transition")]	
	public float TransitionDuration = 1;
	
	
	void Awake()
	{
		// When a second copy wakes, this new GameObject is destroyed and the previously
		// registered component stays the one Instance returns.
		if (_instance != null && _instance != this)
		{
			Destroy (this);
			Destroy (gameObject);
			return ;
		}
		
		_instance = this;
	}
	
	void	Start()
	{
		
	}
	
	public void	StartScaleBonus()
	{
		scaleBonusActivated = true;
		scaleBonusStartTime = Time.time;
		
		// Invoke looks the method up by name, so renaming StopScaleBonus silently stops the bonus
		// from ending. Example: BonusDuration 10 with BonusLevel.val 2 gives 12 seconds. A bonus
		// taken again starts its time anew.
		CancelInvoke("StopScaleBonus");
		Invoke("StopScaleBonus", Instance.BonusDuration + Instance.BonusLevel.val);
	}
	
	void StopScaleBonus()
	{
		scaleBonusActivated = false;
	}
	
	/// <summary>
	/// Can go negative once the bonus has expired. With duration 10 and level 2 this starts at 12,
	/// when the stop timer ends the bonus.
	/// </summary>
	public float ScaleRemainingTime()
	{
		float ellapsedTime = Time.time - scaleBonusStartTime;
		
		return Instance.BonusDuration + Instance.BonusLevel.val - ellapsedTime;		
	}
	
	public void	StartFreezeBonus()
	{
		freezeBonusActivated = true;	
		// Cancelling first drops a stop scheduled by an earlier pickup. With `CanExtendBonusTime`
		// on, no new stop is scheduled, so `freezeBonusActivated` stays true until something
		// outside this method clears it.
		CancelInvoke("StopFreezeBonus");
		// Stamped before the branch, so `Player` receives the start time in both modes.
		Player.Instance.freezeMoveStart = Time.time;
		
		if(!Instance.CanExtendBonusTime)
			Invoke("StopFreezeBonus", Instance.BonusDuration + Instance.BonusLevel.val);			
		else
			Player.Instance.checkFreezeMoveEnd = true;
	}
	
	void StopFreezeBonus()
	{
		freezeBonusActivated = false;
	}
	
	public void	StartSpeedItemMalus()
	{
		speedItemMalusActivated = true;		
		
		CancelInvoke("StopSpeedItemMalus");
		// `MalusDuration` is not extended by any level: the default is 7 seconds, and a second
		// pickup restarts the full 7.
		Invoke("StopSpeedItemMalus", MalusDuration);
	}
	
	void StopSpeedItemMalus()
	{
		speedItemMalusActivated = false;
	}
	
	public void LoadPlayerPrefs()
	{
	}
	
	public void SavePlayerPrefs()
	{
	}
	
	//Petit pb avec cette methode, qui depend de l'heure système de l'appareil, ce qui peu amené à des bug si le joueur revient en arriere dans le temps.
	public double getTimeStamp(){
		// The reference moment lies 8 hours after the Unix epoch, so the result equals Unix
		// seconds minus 28800. At Unix time 100000 it returns 71200.
		DateTime startTime = new DateTime(1970,1,1,8,0,0,DateTimeKind.Utc);
		double timestamp = (DateTime.UtcNow - startTime).TotalSeconds;
		return timestamp;
	}
	
}
