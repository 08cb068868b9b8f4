/*
 * Runs an overheat gauge: missed taps heat it, a repeating Decrease timer cools it, and reaching
 * MaxLimit locks it for surchauffeTime seconds. Update turns each release of the mouse button into
 * a coroutine that waits briefly, then counts a miss through Shot unless touchedSomething was set
 * in the meantime. Shot, Decrease, Clean and ForceSurchauffe all change CurrentState and redraw
 * the segments with UpdateVisuel. Reset should run first, since it sets MaxLimit from
 * surchauffeLevel and starts the cooling timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SurchauffeBar : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, so Instance keeps returning the
	/// first one.
	/// </summary>
	static SurchauffeBar _instance;

	public static SurchauffeBar Instance
	{
		get
		{
			return _instance;
		}
	}

	public int CurrentState = 0;
	public int MaxLimit = 10;
	public float DecreaseRate = 0.5f;
	/// <summary>
	/// barres and barresPro are used in parallel, and Reset walks indices 0 to 14, so each needs at
	/// least 15 entries.
	/// </summary>
	public Image[] barres;
	public Image[] barresPro;
	/// <summary>
	/// UpdateVisuel reads at most index 14 here, so 15 colors are enough.
	/// </summary>
	public Color[] Colors;


	public GameObject[] filterList ;

	/// <summary>
	/// CheckMissAfterTap reads this flag and clears it after a hit.
	/// </summary>
	public bool touchedSomething;

	public float surchauffeTime = 2 ;

	void Awake()
	{
		//verifie s'il n'existe aucun autre
		if (_instance != null && _instance != this)
		{
			//supprime lui-meme
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		else
			_instance = this;
	}

	void Start()
	{
	}

	public void Reset()
	{
		CurrentState = 0;
		// Example: surchauffeLevel 3 gives 13 visible segments, and segments 13 and 14 are hidden.
		int countLvl = 10 + ValuesManager.Instance.surchauffeLevel.val;
		for (int i = 0; i < countLvl; i++)
		{
			barres[i].gameObject.SetActive(true);
			barresPro[i].gameObject.SetActive(true);
		}
		for (int i = countLvl; i < 15; i++)
		{

			barres[i].gameObject.SetActive(false);
			barresPro[i].gameObject.SetActive(false);
		}

		UpdateVisuel();
		MaxLimit = 10 + ValuesManager.Instance.surchauffeLevel.val;
		// Cancelling first keeps a single repeating Decrease, so repeated calls don't stack the
		// cooling.
		CancelInvoke("Decrease");
		InvokeRepeating("Decrease",DecreaseRate,DecreaseRate) ;
	}
	public void Pause()
	{
		CancelInvoke("Decrease");
	}
	public void UnPause()
	{
		CancelInvoke("Decrease");
		// Overheated, the bar stays full until Clean restarts the cooling.
		if (CurrentState < MaxLimit)
			InvokeRepeating("Decrease",DecreaseRate,DecreaseRate) ;

	}


	void Update ()
	{
		if (Player.Instance.isInGame && !Player.Instance.inTuto && Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Vector3 dest = ray.origin + (ray.direction * 50);

			// The 0.05 s wait gives other code time to set touchedSomething before the tap is
			// judged a miss.
			StartCoroutine(CheckMissAfterTap(dest));
		}
	}

	IEnumerator CheckMissAfterTap(Vector3 dest)
	{
		yield return new WaitForSeconds(0.05f);
		if (!touchedSomething && !Player.Instance.IsPaused && !Player.Instance.isGameOver)
		{
			Player.Instance.TargetMissed();
			// At full heat the miss still counts but no laser is drawn; Shot then only plays the
			// overheat sound.
			if (CurrentState < MaxLimit)
				Player.Instance.DrawLazerShot(dest);
			Shot();
		}
		else
		{
			touchedSomething = false;
		}
	}

	void TestIfTouchedSomething()
	{
		if (!touchedSomething && !Player.Instance.IsPaused && !Player.Instance.isGameOver)
		{
			Player.Instance.TargetMissed();

			Shot();

		}
		else
		{
			touchedSomething = false;
		}
	}



	public bool canShot()
	{
		if (CurrentState < MaxLimit)
			return true;

		return false;

	}

	public void Shot()
	{
		// During the tutorial, shots add no heat.
		if (Player.Instance.inTuto)
			return;
		CurrentState++;
		// Example with MaxLimit 10: a shot at 10 gives 11, which is clamped back to 10 without
		// redrawing or touching the timers.
		if (CurrentState > MaxLimit)
		{ 
			if(Player.Instance.isInGame)
				SoundManager.ins.PlayShoSurchauffe();
			CurrentState = MaxLimit;
			return;
		}
		else

			UpdateVisuel();
		if(Player.Instance.isInGame)
			SoundManager.ins.PLayShot();
		// Hitting the limit exactly stops cooling, shows the label on the active HUD and blinks
		// the filters every 0.35 s until Clean runs.
		if (CurrentState == MaxLimit)
		{
			SoundManager.ins.PlaySurchauffeMalus();
			CancelInvoke("Decrease");
			if(HudManager.Instance.useProHud.val)
			{
				GameProHud.Instance.surchauffeLabel.gameObject.SetActive(true);
			}
			else
			{
				GameHud.Instance.surchauffeLabel.gameObject.SetActive(true);
			}

			for(int i = 0 ; i<filterList.Length ; i++ )
			{
				filterList[i].SetActive(true);
			}
			InvokeRepeating("FilterAnim",0.35f,0.35f);
			Invoke("Clean", surchauffeTime);

		}else
		{
			// Every shot below the limit restarts cooling, so the first decrease comes
			// DecreaseRate seconds after the last shot.
			CancelInvoke("Decrease");
			InvokeRepeating("Decrease",DecreaseRate,DecreaseRate) ;
		}
	}

	public void ForceSurchauffe()
	{
		SoundManager.ins.PlaySurchauffeMalus();
		// No filter blinking starts here, though Clean still cancels it and hides the filters.
		CurrentState = MaxLimit;
		UpdateVisuel();
		CancelInvoke("Decrease");
		if(HudManager.Instance.useProHud.val)
		{
			GameProHud.Instance.surchauffeLabel.gameObject.SetActive(true);
		}
		else
		{
			GameHud.Instance.surchauffeLabel.gameObject.SetActive(true);
		}


		Invoke("Clean", surchauffeTime);
	}

	public void Clean()
	{
		if(HudManager.Instance.useProHud.val)
		{
			GameProHud.Instance.surchauffeLabel.gameObject.SetActive(false);
		}
		else
		{
			GameHud.Instance.surchauffeLabel.gameObject.SetActive(false);
		}
		CurrentState = 0;
		UpdateVisuel();
		CancelInvoke("Decrease");
		InvokeRepeating("Decrease",DecreaseRate,DecreaseRate) ;
		CancelInvoke("FilterAnim");
		for(int i = 0 ; i<filterList.Length ; i++ )
		{
			filterList[i].SetActive(false);
		}

	}

	public void FilterAnim()
	{
		for(int i = 0 ; i<filterList.Length ; i++ )
		{
			filterList[i].SetActive(!filterList[i].activeSelf);
		}
	}

	public void Decrease()
	{
		CurrentState--;
		// At 0 the value is clamped back and nothing is redrawn.
		if (CurrentState < 0)
			CurrentState = 0;
		else
			UpdateVisuel();
	}

	void UpdateVisuel()
	{
		// Example: MaxLimit 12 gives offset 3, so segment 0 uses Colors[3] and segment 11 uses
		// Colors[14]; the last segment always gets the last color.
		int offsetColor = 15 - MaxLimit;
		for (int i = 0; i < CurrentState; i++)
		{
			barres[i].color = Colors[i + offsetColor];
			barresPro[i].color = Colors[i + offsetColor];
		}
		if (CurrentState < MaxLimit)
		{
			// Only segments below MaxLimit are whitened; hidden ones keep their color.
			for (int i = CurrentState; i < MaxLimit; i++)
			{
				barres[i].color = Color.white;
				barresPro[i].color = Color.white;
			}

		}
	}
}
