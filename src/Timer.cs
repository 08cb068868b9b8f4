/*
 * A countdown component driven by Unity's Update. init sets the total in seconds and start runs
 * it. Each frame, Update subtracts the elapsed time and publishes a text label and the remaining
 * percentage through events. At zero it pauses and raises onFinish. addTime grows both the
 * remaining and the total time, so the percentage stays relative to the larger total.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer:MonoBehaviour{
	private float _initSecondes;
	private float _secondes;
	private bool _paused;
	private bool _started;
	private float lastTime;
	
	public event Action onFinish=()=>{};
	
	public event Action<string> NotifyChangeText = s=>{};
	public event Action<float> NotifyChangePourcent = p=>{};
	public void init(int minutes,int secondes=0){
		NotifyChangeText(ToString());
		_secondes=minutes*60+secondes;
		_initSecondes=_secondes;
		lastTime=0;
	}
	public void InitLabel(){
		NotifyChangeText(ToString());
		NotifyChangePourcent(getPourcent());
	}
	public void start(){
		_paused=false;
		_started=true;
		NotifyChangeText(ToString());
		NotifyChangePourcent(getPourcent());
		lastTime=0;
	}
	public void pause(){
		_paused=true;
		_started=false;
		// Pausing drops the fraction, so 12.7 remaining becomes 12.
		_secondes=Mathf.FloorToInt(_secondes);
	}
	public int minutes{
		get{
			return (int)(_secondes/60);
		}
	}
	public float secondes{
		get{
			return _secondes;
		}
	}
	public override string ToString(){
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		if(secondes<10)
			sb.Append("0");
		sb.Append((int)secondes);
		sb.Append(" s");
		return sb.ToString();
	}
	public float getPourcent(){
		// Relative to the starting total, so 15 of 60 seconds gives 25.
		return 100f*_secondes/_initSecondes;
	}
	
	public void addTime(float diffSeconds){
		_secondes+=diffSeconds;
		_initSecondes+=diffSeconds;
		NotifyChangeText(ToString());
		NotifyChangePourcent(getPourcent());
	}
	
	private void Update(){
		if(_paused || !_started)
			return;
		// A lastTime of 0 means the first frame after start counts no elapsed time.
		if(lastTime==0)
			lastTime=Time.time;
		float diffTime = Time.time-lastTime;
		_secondes-=diffTime;
		
		NotifyChangeText(ToString());
		NotifyChangePourcent(getPourcent());
		
		if(_secondes<=0){
			pause();
			onFinish();
		}
		lastTime=Time.time;
	}
}
