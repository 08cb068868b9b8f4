/*
 * Runs an upgrade shop screen with five categories at indices 0 to 4 (Vitesse, Surchauffe, temps,
 * combo, bonus), showing one category panel at a time, with five pastille images marking which one
 * is selected. Right, Left and PastilleClicked change selected and call UpdateVisual, which swaps
 * panels and refreshes the level, rank and price labels from the persisted levels in
 * ValuesManager. Buy checks the selected level, the gold in GoldManager and the rank in
 * RankManager, then either charges and raises the level or pulses the labels that blocked the
 * purchase. Show and Hide run the GEAnim move-in and move-out and switch the canvas around them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopHud : Hud
      {

      	/// <summary>
      	/// Set by the first Awake to run; a later ShopHud destroys itself and leaves this
      	/// unchanged.
      	/// </summary>
      	private static ShopHud _instance;
      	/// <summary>
      	/// Fetched in Start and toggled by Show and hideAfterAnim, so the shop object stays in the
      	/// scene while hidden; Start must therefore run before Show or Hide.
      	/// </summary>
      	private Canvas myCanvas;

      	/// <summary>
      	/// Elements slid in by Show and out by Hide; Start gives them the shared transition
      	/// duration, so the delayed calls in Show and Hide fire once the motion ends.
      	/// </summary>
      	public List<GEAnim> animated;
      	/// <summary>
      	/// One panel per category in index order 0 to 4; UpdateVisual keeps only the selected one
      	/// active.
      	/// </summary>
      	public GameObject Vitesse;
      	public GameObject Surchauffe;
      	public GameObject temps;
      	public GameObject combo;
      	public GameObject bonus;
      	/// <summary>
      	/// Level labels read "level/5", for example "3/5".
      	/// </summary>
      	public Text VitesseLbl;
      	public Text SurchauffeLbl;
      	public Text tempsLbl;
      	public Text comboLbl;
      	public Text bonusLbl;
      	/// <summary>
      	/// Rank labels show the rank needed for the next level, from 10 at level 0 up to 50 at
      	/// levels 4 and 5.
      	/// </summary>
      	public Text VitesseRankLbl;
      	public Text SurchauffeRankLbl;
      	public Text tempsRankLbl;
      	public Text comboRankLbl;
      	public Text bonusRankLbl;
      	/// <summary>
      	/// Price labels show the cost of the next level, or 0 once a category reaches level 5.
      	/// </summary>
      	public Text VitesseGoldLbl;
      	public Text SurchauffeGoldLbl;
      	public Text tempsGoldLbl;
            public Text comboGoldLbl;
		public Text bonusGoldLbl;

		public Text bonusDurationLbl;

        /// <summary>
        /// Pastilles 1 to 5 match indices 0 to 4; the selected one takes SelectedColor and the rest
        /// take BlackColor.
        /// </summary>
        public Image pastille1;
        public Image pastille2;
        public Image pastille3;
        public Image pastille4;
        public Image pastille5;

        public Color SelectedColor;
        public Color BlackColor;

        public Color canBuyColor;
        public Color CanNotBuyColor;

        public Button buyButton;

        /// <summary>
        /// Each category has two tweens for its price labels and one for its rank label, and Buy
        /// plays them when gold or rank blocks a purchase; the tsStat fields serve the bonus
        /// category.
        /// </summary>
        public TweenScale tsVitessePrice, tsVitessePrice2, tsVitesseRank;

        public TweenScale tsSurchauffePrice, tsSurchauffePrice2, tsSurchauffeRank;

        public TweenScale tsTempsPrice, tsTempsPrice2, tsTempsRank;

        public TweenScale tsComboPrice, tsComboPrice2, tsComboRank;

        public TweenScale tsStatPrice, tsStatPrice2, tsStatRank;

        /// <summary>
        /// The order matches the selected indices, but Buy and UpdateGoldLabels pass the type
        /// explicitly rather than casting selected.
        /// </summary>
        private enum upgradeType { speed, surchauffe, time, combo, bonus};

        /// <summary>
        /// Index of the shown category, 0 to 4; Right and Left wrap within that range, while
        /// PastilleClicked sets it unchecked.
        /// </summary>
        private int selected;

        public static ShopHud Instance
      	{
      		get { return _instance; }
      	}

      	void Awake()
      	{
      		// A second instance destroys its own object, so the existing shop stays.
      		if(_instance != null && _instance != this)
      		{
      			Destroy(this);
      			Destroy(gameObject);
      			return;
      		}

      		_instance = this;
                    
      	}
		
      	// Use this for initialization
      	void Start () {
      		myCanvas = GetComponent<Canvas>();

      		// All five panels start active and stay that way until UpdateVisual runs, which Show
      		// does before animating.
      		Vitesse.SetActive(true);
      		Surchauffe.SetActive(true);
      		temps.SetActive(true);
      		combo.SetActive(true);
      		bonus.SetActive(true);

      		updateLevelLabels();

            // The pastilles are set to match selected being 0 without calling UpdateVisual.
            pastille1.color = SelectedColor;
            pastille2.color = BlackColor;
            pastille3.color = BlackColor;
            pastille4.color = BlackColor;
            pastille5.color = BlackColor;

            selected = 0;

		 	// Zero delay and the shared duration make every element finish moving
		 	// TransitionDuration seconds after MoveIn or MoveOut starts, matching the Invoke
		 	// delays below.
		 	for (int i = 0; i < animated.Count; i++)
            {
            	animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
            	animated[i].m_MoveIn.Delay = 0;

            	animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
            	animated[i].m_MoveOut.Delay = 0;
            }
      	}

        /// <summary>
        /// Slides out the active animated elements, then disables the canvas once the move-out time
        /// has passed, so the screen vanishes after its animation rather than before.
        /// </summary>
        public override void Hide()
        {
            for (int i = 0; i < animated.Count; i++)
            {
                // Inactive elements are skipped and get no move-out.
                if(animated[i].gameObject.activeSelf)
                {
                    animated[i].MoveOut();
                }
                
            }

            // Invoke calls by method name, so this string and the CancelInvoke in Show must match
            // hideAfterAnim exactly.
            Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
        }

        /// <summary>
        /// Only the canvas is disabled, so selected, the labels and the panels keep their state for
        /// the next Show.
        /// </summary>
        private void hideAfterAnim()
        {
        myCanvas.enabled = false;

        }

        /// <summary>
        /// Reopens the shop with the current selection, refreshed labels and a move-in animation,
        /// then realigns the panels once the animation is done.
        /// </summary>
        public override void Show()
        {
            // A Show during a Hide's move-out cancels the pending disable; without this the canvas
            // would switch off right after reopening.
            CancelInvoke("hideAfterAnim");

            PluginScript.Instance.track("menu/Facebook/Shop");

            // The canvas is turned on before MoveIn so the move-in is visible.
            myCanvas.enabled = true;

            // Every "2" character in the translated text becomes "1", so any other 2 in that
            // translation changes as well.
            bonusDurationLbl.text = TextManager.translate["Upgrade_bonus_Desc"].Replace("2", "1");

            // Runs before the move-in loop, so the panels of unselected categories are already
            // inactive and are skipped there.
            UpdateVisual();

            for (int i = 0; i < animated.Count; i++)
            {
                if (animated[i].gameObject.activeSelf)
                {
                    animated[i].MoveIn();
                }
                
            }

            // Waits 1.1 times the duration so the realignment follows the move-in; with a 0.5
            // second duration it runs at 0.55 seconds.
            Invoke("Reposition", ValuesManager.Instance.TransitionDuration*1.1f);
        }

        private void Reposition()
        {
        // Zero is kept only if no panel is active, in which case every panel moves to the local
        // origin.
        Vector3 pos = Vector3.zero;

        // Later checks overwrite earlier ones, so if several panels are active, the last one in
        // this order wins.
        if (Vitesse.activeSelf)
        {
            pos = Vitesse.transform.localPosition;
        }
        if (Surchauffe.activeSelf)
        {
            pos = Surchauffe.transform.localPosition;
        }
        if (temps.activeSelf)
        {
            pos = temps.transform.localPosition;
        }
        if (combo.activeSelf)
        {
            pos = combo.transform.localPosition;
        }
        if (bonus.activeSelf)
        {
            pos = bonus.transform.localPosition;
        }

        // Copying one position to all five panels makes a panel switched on later by navigation
        // appear where the shown one sits.
        Vitesse.transform.localPosition = pos;
        Surchauffe.transform.localPosition = pos;
        temps.transform.localPosition = pos;
        combo.transform.localPosition = pos;
        bonus.transform.localPosition = pos;
        }



        /// <summary>
        /// Wraps from 4 back to 0, so five presses return to the same category.
        /// </summary>
        public void Right()
        {
        selected++;
        if (selected>4)
        {
            selected = 0;
        }
        UpdateVisual();
        }

        public void Left()
        {
        selected--;
        if (selected<0)
        {
            selected = 4;
        }
        UpdateVisual();
        }

        /// <summary>
        /// Single refresh point after any change to selected or to a level; Buy calls it after each
        /// successful purchase.
        /// </summary>
        private void UpdateVisual()
        {
            Vitesse.SetActive(selected == 0);
            Surchauffe.SetActive(selected == 1);
            temps.SetActive(selected == 2);
            combo.SetActive(selected == 3);
            bonus.SetActive(selected == 4);

            // If selected is outside 0 to 4, every panel goes inactive and every pastille turns
            // black.
            pastille1.color = (selected == 0) ? SelectedColor : BlackColor;
            pastille2.color = (selected == 1) ? SelectedColor : BlackColor;
            pastille3.color = (selected == 2) ? SelectedColor : BlackColor;
            pastille4.color = (selected == 3) ? SelectedColor : BlackColor;
            pastille5.color = (selected == 4) ? SelectedColor : BlackColor;

            updateLevelLabels();
            UpdateRankLabels();
            UpdateGoldLabels();
        }

        /// <summary>
        /// Reads the levels straight from ValuesManager, so a level changed elsewhere shows up on
        /// the next refresh.
        /// </summary>
        private void updateLevelLabels()
        {
            VitesseLbl.text = ValuesManager.Instance.vitesseLevel.val + "/5";
            SurchauffeLbl.text = ValuesManager.Instance.surchauffeLevel.val + "/5";
            tempsLbl.text = ValuesManager.Instance.tempsLevel.val + "/5";
            comboLbl.text = ValuesManager.Instance.ComboLevel.val + "/5";
            bonusLbl.text = ValuesManager.Instance.BonusLevel.val + "/5";
        }

        /// <summary>
        /// Level 5 shows 50 like level 4, while GetRankForUpgrade gives 0 for level 5; a level
        /// outside 0 to 5 leaves the label's previous text.
        /// </summary>
        private void UpdateRankLabels()
        {
            switch (ValuesManager.Instance.vitesseLevel.val)
            {
                case 0:
                    VitesseRankLbl.text = 10+"";
                    break;
                case 1:
                    VitesseRankLbl.text = 20 + "";
                    break;
                case 2:
                    VitesseRankLbl.text = 30 + "";
                    break;
                case 3:
                    VitesseRankLbl.text = 40 + "";
                    break;
                case 4:
                    VitesseRankLbl.text = 50 + "";
                    break;
                case 5:
                    VitesseRankLbl.text = 50 + "";
                    break;
            }

            switch (ValuesManager.Instance.surchauffeLevel.val)
            {
                case 0:
                    SurchauffeRankLbl.text = 10 + "";
                    break;
                case 1:
                    SurchauffeRankLbl.text = 20 + "";
                    break;
                case 2:
                    SurchauffeRankLbl.text = 30 + "";
                    break;
                case 3:
                    SurchauffeRankLbl.text = 40 + "";
                    break;
                case 4:
                    SurchauffeRankLbl.text = 50 + "";
                    break;
                case 5:
                    SurchauffeRankLbl.text = 50 + "";
                    break;
            }

            switch (ValuesManager.Instance.tempsLevel.val)
            {
                case 0:
                    tempsRankLbl.text = 10 + "";
                    break;
                case 1:
                    tempsRankLbl.text = 20 + "";
                    break;
                case 2:
                    tempsRankLbl.text = 30 + "";
                    break;
                case 3:
                    tempsRankLbl.text = 40 + "";
                    break;
                case 4:
                    tempsRankLbl.text = 50 + "";
                    break;
                case 5:
                    tempsRankLbl.text = 50 + "";
                    break;
            }

            switch (ValuesManager.Instance.ComboLevel.val)
            {
                case 0:
                    comboRankLbl.text = 10 + "";
                    break;
                case 1:
                    comboRankLbl.text = 20 + "";
                    break;
                case 2:
                    comboRankLbl.text = 30 + "";
                    break;
                case 3:
                    comboRankLbl.text = 40 + "";
                    break;
                case 4:
                    comboRankLbl.text = 50 + "";
                    break;
                case 5:
                    comboRankLbl.text = 50 + "";
                    break;
            }

            switch (ValuesManager.Instance.BonusLevel.val)
            {
                case 0:
                    bonusRankLbl.text = 10 + "";
                    break;
                case 1:
                    bonusRankLbl.text = 20 + "";
                    break;
                case 2:
                    bonusRankLbl.text = 30 + "";
                    break;
                case 3:
                    bonusRankLbl.text = 40 + "";
                    break;
                case 4:
                    bonusRankLbl.text = 50 + "";
                    break;
                case 5:
                    bonusRankLbl.text = 50 + "";
                    break;
            }
        }

        /// <summary>
        /// Rank required to buy the next level from lvl: 10 times (lvl + 1) for 0 to 4, so level 2
        /// needs rank 30; any other level, including 5, needs 0.
        /// </summary>
        private int GetRankForUpgrade(int lvl)
        {
            switch (lvl)
            {
                case 0:
                    return 10;
                case 1:
                    return 20;
                case 2:
                    return 30;
                case 3:
                    return 40;
                case 4:
                    return 50;
            }
            return 0;
        }

        /// <summary>
        /// Price of the next level from lvl for a category, each with its own five-step table; for
        /// example, combo at level 1 costs 350 and time at level 4 costs 1000.
        /// </summary>
        private int GetPriceForUpgrade(upgradeType type, int lvl)
        {
            if (type == upgradeType.speed)
            {
                switch (lvl)
                {
                    case 0:
                        return 50;
                    case 1:
                        return 100;
                    case 2:
                        return 200;
                    case 3:
                        return 300;
                    case 4:
                        return 350;
                }
            }
            if (type == upgradeType.surchauffe)
            {
                switch (lvl)
                {
                    case 0:
                        return 200;
                    case 1:
                        return 250;
                    case 2:
                        return 350;
                    case 3:
                        return 400;
                    case 4:
                        return 800;
                }
            }
            if (type == upgradeType.time)
            {
                switch (lvl)
                {
                    case 0:
                        return 600;
                    case 1:
                        return 700;
                    case 2:
                        return 800;
                    case 3:
                        return 900;
                    case 4:
                        return 1000;
                }
            }
            if (type == upgradeType.combo)
            {
                switch (lvl)
                {
                    case 0:
                        return 100;
                    case 1:
                        return 350;
                    case 2:
                        return 400;
                    case 3:
                        return 450;
                    case 4:
                        return 700;
                }
            }
            if (type == upgradeType.bonus)
            {
                switch (lvl)
                {
                    case 0:
                        return 50;
                    case 1:
                        return 100;
                    case 2:
                        return 225;
                    case 3:
                        return 300;
                    case 4:
                        return 325;
                }
            }
            // Reached for level 5 or any level outside 0 to 4, giving a price of 0; the level
            // check in Buy keeps that price from being charged.
            return 0;

            
        }

        /// <summary>
        /// Uses the same tables as Buy, so the shown price is what a purchase removes.
        /// </summary>
        private void UpdateGoldLabels()
        {
            VitesseGoldLbl.text = ""+GetPriceForUpgrade(upgradeType.speed,ValuesManager.Instance.vitesseLevel.val);
            
            comboGoldLbl.text = "" + GetPriceForUpgrade(upgradeType.combo, ValuesManager.Instance.ComboLevel.val);
            bonusGoldLbl.text = "" + GetPriceForUpgrade(upgradeType.bonus, ValuesManager.Instance.BonusLevel.val);
            SurchauffeGoldLbl.text = "" + GetPriceForUpgrade(upgradeType.surchauffe, ValuesManager.Instance.surchauffeLevel.val);
            tempsGoldLbl.text = "" + GetPriceForUpgrade(upgradeType.time, ValuesManager.Instance.tempsLevel.val);
        }


        /// <summary>
        /// Tries to buy the next level of the selected category; every branch follows the same
        /// steps with its own level, price table and tweens.
        /// </summary>
        public void Buy()
        {
        if (selected == 0)
            {
                // All three conditions must hold: level below 5, gold at least the price, and rank
                // at least the required rank; Vitesse at level 2 needs 200 gold and rank 30.
                if (ValuesManager.Instance.vitesseLevel.val < 5 && GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.speed, ValuesManager.Instance.vitesseLevel.val)) && RankManager.Instance.rankAct.val >= GetRankForUpgrade(ValuesManager.Instance.vitesseLevel.val))
                {
                    SoundManager.ins.PlayMenuClicked();
                    // Charged before the increment so the price comes from the current level;
                    // swapping these lines would charge the next level's price.
                    GoldManager.Instance.RemoveGold(GetPriceForUpgrade(upgradeType.speed, ValuesManager.Instance.vitesseLevel.val));
                    ValuesManager.Instance.vitesseLevel.val++;

                    // The tracked path carries the new level, so buying from level 2 reports 3.
                    PluginScript.Instance.track("menu/Shop/Buy/Vitesse/"+ValuesManager.Instance.vitesseLevel.val);

			          // Keeps the stored level at most 5, the top of the range the tables and the
			          // "/5" labels use.
			          if (ValuesManager.Instance.vitesseLevel.val>5)
                    {
                        ValuesManager.Instance.vitesseLevel.val = 5;
                    }

                    // UpdateVisual refreshes all labels at once, so the new level, rank and price
                    // appear together.
                    SoundManager.ins.PlayShopUpgrade();
                    UpdateVisual();

                }
                else
                {
                    // Each blocking reason is shown on its own; lacking both gold and rank pulses
                    // the price and rank labels together.
                    if (!GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.speed, ValuesManager.Instance.vitesseLevel.val)))
                    {
                        // Scales from normal size to 1.5 in x and y with the Pong effect; from and
                        // to are set before every Play.
                        tsVitessePrice.from = Vector3.one;
                        tsVitessePrice.to = new Vector3(1.5f, 1.5f, 1);
                        tsVitessePrice.effect = Tween.Effect.Pong;
                        tsVitessePrice.Play();

                        tsVitessePrice2.from = Vector3.one;
                        tsVitessePrice2.to = new Vector3(1.5f, 1.5f, 1);
                        tsVitessePrice2.effect = Tween.Effect.Pong;
                        tsVitessePrice2.Play();
                    }
                    // At level 5 both the price and the required rank are 0, so with a
                    // non-negative balance and rank no pulse plays, only the failure sound.
                    if (RankManager.Instance.rankAct.val < GetRankForUpgrade(ValuesManager.Instance.vitesseLevel.val))
                    {
                        tsVitesseRank.from = Vector3.one;
                        tsVitesseRank.to = new Vector3(1.5f, 1.5f, 1);
                        tsVitesseRank.effect = Tween.Effect.Pong;
                        tsVitesseRank.Play();
                    }

                    // Played on every failed attempt, whether or not a pulse ran.
                    SoundManager.ins.PlayShoSurchauffe();

                }

            }
            else if (selected == 1)
            {
                // Same steps as Vitesse, with the Surchauffe price table, level and tweens.
                if (ValuesManager.Instance.surchauffeLevel.val < 5 && GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.surchauffe, ValuesManager.Instance.surchauffeLevel.val)) && RankManager.Instance.rankAct.val >= GetRankForUpgrade(ValuesManager.Instance.surchauffeLevel.val))
                {
                    SoundManager.ins.PlayMenuClicked();

                    GoldManager.Instance.RemoveGold(GetPriceForUpgrade(upgradeType.surchauffe, ValuesManager.Instance.surchauffeLevel.val));
                    ValuesManager.Instance.surchauffeLevel.val++;

                    PluginScript.Instance.track("menu/Shop/Buy/Surchauffe/"+ValuesManager.Instance.surchauffeLevel.val);

			          if (ValuesManager.Instance.surchauffeLevel.val>5)
                    {
                        ValuesManager.Instance.surchauffeLevel.val = 5;
                    }

                    SoundManager.ins.PlayShopUpgrade();

                    UpdateVisual();

                }
                else
                {
                    if (!GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.surchauffe, ValuesManager.Instance.surchauffeLevel.val)))
                    {
                        tsSurchauffePrice.from = Vector3.one;
                        tsSurchauffePrice.to = new Vector3(1.5f, 1.5f, 1);
                        tsSurchauffePrice.effect = Tween.Effect.Pong;
                        tsSurchauffePrice.Play();

                        tsSurchauffePrice2.from = Vector3.one;
                        tsSurchauffePrice2.to = new Vector3(1.5f, 1.5f, 1);
                        tsSurchauffePrice2.effect = Tween.Effect.Pong;
                        tsSurchauffePrice2.Play();
                    }
                    if (RankManager.Instance.rankAct.val < GetRankForUpgrade(ValuesManager.Instance.surchauffeLevel.val))
                    {
                        tsSurchauffeRank.from = Vector3.one;
                        tsSurchauffeRank.to = new Vector3(1.5f, 1.5f, 1);
                        tsSurchauffeRank.effect = Tween.Effect.Pong;
                        tsSurchauffeRank.Play();
                    }

                    SoundManager.ins.PlayShoSurchauffe();
                }
            }
            else if (selected == 2)
            {
                // Same steps with the time table; level 0 costs 600 and needs rank 10.
                if (ValuesManager.Instance.tempsLevel.val < 5 && GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.time, ValuesManager.Instance.tempsLevel.val)) && RankManager.Instance.rankAct.val >= GetRankForUpgrade(ValuesManager.Instance.tempsLevel.val))
                {
                    SoundManager.ins.PlayMenuClicked();
                    GoldManager.Instance.RemoveGold(GetPriceForUpgrade(upgradeType.time, ValuesManager.Instance.tempsLevel.val));
                    ValuesManager.Instance.tempsLevel.val++;

                    PluginScript.Instance.track("menu/Shop/Buy/Temps/"+ValuesManager.Instance.tempsLevel.val);

			          if (ValuesManager.Instance.tempsLevel.val>5)
                    {
                        ValuesManager.Instance.tempsLevel.val = 5;
                    }

                    SoundManager.ins.PlayShopUpgrade();
                    UpdateVisual();

                }
                else
                {
                    if (!GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.time, ValuesManager.Instance.tempsLevel.val)))
                    {
                        tsTempsPrice.from = Vector3.one;
                        tsTempsPrice.to = new Vector3(1.5f, 1.5f, 1);
                        tsTempsPrice.effect = Tween.Effect.Pong;
                        tsTempsPrice.Play();

                        tsTempsPrice2.from = Vector3.one;
                        tsTempsPrice2.to = new Vector3(1.5f, 1.5f, 1);
                        tsTempsPrice2.effect = Tween.Effect.Pong;
                        tsTempsPrice2.Play();
                    }
                    if (RankManager.Instance.rankAct.val < GetRankForUpgrade(ValuesManager.Instance.tempsLevel.val))
                    {
                        tsTempsRank.from = Vector3.one;
                        tsTempsRank.to = new Vector3(1.5f, 1.5f, 1);
                        tsTempsRank.effect = Tween.Effect.Pong;
                        tsTempsRank.Play();
                    }

                    SoundManager.ins.PlayShoSurchauffe();

                }
            }
            else if (selected == 3)
            {
                // Same steps with the combo table and tweens.
                if (ValuesManager.Instance.ComboLevel.val < 5 && GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.combo, ValuesManager.Instance.ComboLevel.val)) && RankManager.Instance.rankAct.val >= GetRankForUpgrade(ValuesManager.Instance.ComboLevel.val))
                {
                    SoundManager.ins.PlayMenuClicked();
                    GoldManager.Instance.RemoveGold(GetPriceForUpgrade(upgradeType.combo, ValuesManager.Instance.ComboLevel.val));

                    ValuesManager.Instance.ComboLevel.val++;

                    PluginScript.Instance.track("menu/Shop/Buy/Combo/"+ValuesManager.Instance.ComboLevel.val);

			          if (ValuesManager.Instance.ComboLevel.val>5)
                    {
                        ValuesManager.Instance.ComboLevel.val = 5;
                    }

                    SoundManager.ins.PlayShopUpgrade();
                    UpdateVisual();

                }
                else
                {
                    if (!GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.combo, ValuesManager.Instance.ComboLevel.val)))
                    {
                        tsComboPrice.from = Vector3.one;
                        tsComboPrice.to = new Vector3(1.5f, 1.5f, 1);
                        tsComboPrice.effect = Tween.Effect.Pong;
                        tsComboPrice.Play();

                        tsComboPrice2.from = Vector3.one;
                        tsComboPrice2.to = new Vector3(1.5f, 1.5f, 1);
                        tsComboPrice2.effect = Tween.Effect.Pong;
                        tsComboPrice2.Play();
                    }
                    if (RankManager.Instance.rankAct.val < GetRankForUpgrade(ValuesManager.Instance.ComboLevel.val))
                    {
                        tsComboRank.from = Vector3.one;
                        tsComboRank.to = new Vector3(1.5f, 1.5f, 1);
                        tsComboRank.effect = Tween.Effect.Pong;
                        tsComboRank.Play();
                    }

                    SoundManager.ins.PlayShoSurchauffe();

                }
            }
            else if (selected == 4)
            {
                // Same steps with the bonus table, whose tweens are the tsStat fields.
                if (ValuesManager.Instance.BonusLevel.val < 5 && GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.bonus, ValuesManager.Instance.BonusLevel.val)) && RankManager.Instance.rankAct.val >= GetRankForUpgrade(ValuesManager.Instance.BonusLevel.val))
                {
                    SoundManager.ins.PlayMenuClicked();
                    GoldManager.Instance.RemoveGold(GetPriceForUpgrade(upgradeType.bonus, ValuesManager.Instance.BonusLevel.val));

                    ValuesManager.Instance.BonusLevel.val++;

                    PluginScript.Instance.track("menu/Shop/Buy/Bonus/"+ValuesManager.Instance.BonusLevel.val);

			          if (ValuesManager.Instance.BonusLevel.val>5)
                    {
                        ValuesManager.Instance.BonusLevel.val = 5;
                    }

                    SoundManager.ins.PlayShopUpgrade();
                    UpdateVisual();

                }
                else
                {
                    if (!GoldManager.Instance.CanAfford(GetPriceForUpgrade(upgradeType.bonus, ValuesManager.Instance.BonusLevel.val)))
                    {
                        tsStatPrice.from = Vector3.one;
                        tsStatPrice.to = new Vector3(1.5f, 1.5f, 1);
                        tsStatPrice.effect = Tween.Effect.Pong;
                        tsStatPrice.Play();

                        tsStatPrice2.from = Vector3.one;
                        tsStatPrice2.to = new Vector3(1.5f, 1.5f, 1);
                        tsStatPrice2.effect = Tween.Effect.Pong;
                        tsStatPrice2.Play();
                    }
                    if (RankManager.Instance.rankAct.val < GetRankForUpgrade(ValuesManager.Instance.BonusLevel.val))
                    {
                        tsStatRank.from = Vector3.one;
                        tsStatRank.to = new Vector3(1.5f, 1.5f, 1);
                        tsStatRank.effect = Tween.Effect.Pong;
                        tsStatRank.Play();
                    }

                    SoundManager.ins.PlayShoSurchauffe();
                }
            }

            // A selected value outside 0 to 4 matches no branch, so Buy does nothing.
            return;

        }

        /// <summary>
        /// Sets the selection straight from the number passed, with no wrap or range check, so
        /// callers must pass 0 to 4.
        /// </summary>
        public void PastilleClicked(int pastilleNumber)
        {
            selected = pastilleNumber;
            UpdateVisual();
        }
    

    // Update is called once per frame
    void Update () {
      	
      	}
}
