/*
 * Keeps one scene-wide instance that exposes string fields tagged with the achievment attribute,
 * grouped by combo, rank, target, score, distance, upgrade, social and accuracy thresholds, which
 * are filled in the Inspector and read through the static Instance. Awake lets the first instance
 * win, and any later copy destroys itself; Start and Update hold no logic.
 */
using UnityEngine;

public class GameServicesManager : MonoBehaviour
    {
    	/// <summary>
    	/// Set by the first Awake to run and never cleared here, so it stays null until then.
    	/// </summary>
    	private static GameServicesManager instance;

        /// <summary>
        /// The numeric suffixes in these names are the only link between a field and its threshold;
        /// nothing in this class reads or checks the values.
        /// </summary>
        [achievment]
        public string combo10;

        [achievment]
        public string combo20;

        [achievment]
        public string combo30;

        [achievment]
        public string combo40;

        [achievment]
        public string combo50;





        [achievment]
        public string rank5;

        [achievment]
        public string rank10;

        [achievment]
        public string rank15;

        [achievment]
        public string rank20;

        [achievment]
        public string rank25;

        [achievment]
        public string rank30;

        [achievment]
        public string rank35;

        [achievment]
        public string rank40;

        [achievment]
        public string rank45;

        [achievment]
        public string rank50;




        [achievment]
        public string targetGame20;

        [achievment]
        public string targetGame50;

        [achievment]
        public string targetGame75;

        [achievment]
        public string targetGame100;

        [achievment]
        public string targetGame150;



        [achievment]
        public string scoreGame500;

        [achievment]
        public string scoreGame1000;

        [achievment]
        public string scoreGame2000;

        [achievment]
        public string scoreGame3500;

        [achievment]
        public string scoreGame5000;

        [achievment]
        public string scoreGame10000;

        [achievment]
        public string scoreGame15000;

        [achievment]
        public string distance1000;

        [achievment]
        public string distance2000;

        [achievment]
        public string distance3000;

        [achievment]
        public string distance4000;

        [achievment]
        public string distance5000;


        [achievment]
        public string upgrade1;

        [achievment]
        public string upgrade5;

        [achievment]
        public string upgrade10;

        [achievment]
        public string upgrade15;

        [achievment]
        public string upgrade20;

        [achievment]
        public string upgrade25;

        [achievment]
        public string share;

        [achievment]
        public string facebook;

        [achievment]
        public string moreGame;

        [achievment]
        public string Accuracy60;

        [achievment]
        public string accuracy70;

        [achievment]
        public string accuracy80;

        [achievment]
        public string accuracy90;

        [achievment]
        public string accuracy100;
       
        

        /// <summary>
        /// Returns null if read before any instance's Awake has run.
        /// </summary>
        public static GameServicesManager Instance
    	{
    		get {return instance;}
    	}

    	void Awake()
    	{
    		// A duplicate removes its whole GameObject as well as the component, so any other
    		// components on that object go too; the return keeps it from overwriting instance,
    		// since Destroy only takes effect later in the frame.
    		if(instance != null && instance != this)
    		{
    			Destroy(gameObject);
    			Destroy(this);
    			return;
    		}

    		// The first instance to reach this line becomes the one Instance returns from then on.
    		instance = this;
                    
    	}

        // Use this for initialization
        void Start () {
      	}

        // Update is called once per frame
        void Update () {
      	}
    }
