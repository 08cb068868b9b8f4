using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GoldManager : MonoBehaviour
      {

      	/// <summary>
      	/// Singleton holding the persisted gold balance and the total ever spent, and keeping every
      	/// gold label in goldLabels in sync.
      	/// </summary>
      	private static GoldManager instance;

      	public PlayerPreference GoldAmount;
      	public PlayerPreference AllGoldSpent;

		public List<Text> goldLabels;

		private GoldManager() { }

      	public static GoldManager Instance
      	{
      		get { return instance; }
      	}

      	void Awake()
      	{
      		// Only the first instance registers; later duplicates remove themselves, so the static
      		// Instance always points to the first one.
      		if(instance != null && instance != this)
      		{
      			Destroy(gameObject);
      			Destroy(this);
      			return;
      		}

      		instance = this;
                    
      	}

        public int GetGoldNumber()
        {
        return GoldAmount.val;
        }

        public bool CanAfford(int price)
        {
        return (GoldAmount.val >= price);
        }

        public void RemoveGold(int amount)
        {
        AllGoldSpent.val += amount;
        GoldAmount.val -= amount;

        // Clamps at zero so a removal larger than the balance never leaves it negative, while
        // AllGoldSpent still grows by the full amount passed in.
        if (GoldAmount.val < 0)
            {
            GoldAmount.val = 0;
            }

		foreach(Text lbl in goldLabels)
			{
			lbl.text = ""+GoldAmount.val;
			}
        }
        public void GiveGold(int amount)
        {
        GoldAmount.val += amount;
		foreach(Text lbl in goldLabels)
			{
			lbl.text = ""+GoldAmount.val;
			}
        }


        private int goldToGiveAnimated;
        private bool AnimatingGold = false;
        private float animationStart;

        public void GiveGoldWithAnim(int amount)
        {
            // Amounts add to whatever is still animating, so a second reward during a count-up
            // restarts the two-second timer over the combined total.
            goldToGiveAnimated += amount;
            // Gold is credited right away, so CanAfford and GetGoldNumber see the new balance
            // while the labels are still counting.
            GoldAmount.val += amount;
            AnimatingGold = true;
            animationStart = Time.time;
        }

      	// Use this for initialization
      	void Start () {
		foreach(Text lbl in goldLabels)
			{
			lbl.text = ""+GoldAmount.val;
			}
			}

        private int goldToGive = 0;

        public void AddGoldToGive(int _amount)
            {
            goldToGive += _amount;
            }

        public int GetGoldGain()
            {
                return goldToGive;
            }

        public void GiveGoldToGive()
            {
            // The pending amount is reset only after it has been handed to the animated give, so
            // calling this twice in a row gives the gold only once.
            GiveGoldWithAnim(goldToGive);
            goldToGive = 0;
            }

	private int cpt=0;

      	// Update is called once per frame
      	void Update () {

        // In the editor only, the P key adds 50 animated gold.
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.P))
            {
            GiveGoldWithAnim(50);
            }
#endif

        // Labels refresh only on frames where cpt is zero, which is one frame in five, so the
        // count-up ticks in steps rather than every frame.
        if (AnimatingGold && cpt == 0)
            {
            float t = Time.time - animationStart;
            // Dividing by two stretches the count-up over two seconds: one second in, t is 0.5 and
            // the labels show the balance minus half of the pending animated amount.
            t /= 2;

            if (t<1)
                {
				foreach(Text lbl in goldLabels)
					{
					// The balance is already credited, so the label counts up toward it; with 100
					// pending and t at 0.25, it shows the balance minus 75.
					lbl.text = ""+(GoldAmount.val-(int)(goldToGiveAnimated * (1.0f - t)));
					}
                } else

                {
                AnimatingGold = false;
                goldToGiveAnimated = 0;
				foreach(Text lbl in goldLabels)
					{
					lbl.text = ""+GoldAmount.val;
					}		
                }
            }

		cpt++;
		if (cpt>4)
		{
		cpt=0;
		}
      	}
}
