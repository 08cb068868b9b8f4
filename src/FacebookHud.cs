/*
 * Runs a friend leaderboard panel whose rows depend on the platform login state. Show enables the
 * canvas, records whether the player is logged in, sets which items and rows are active, then
 * plays the move-in animations; Hide plays the move-out animations and disables the canvas after
 * the shared transition duration. A successful login schedules a score fetch. Its callback creates
 * one FacebookFriend per entry in allFriends, moves each one off screen, and copies the first four
 * into the fixed rows ff1 to ff4. BotClicked and TopClicked move indexSelected by one and copy a
 * new four-entry window into those rows; PictureArrived uses the same offset to send a late image
 * to the right row.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FacebookHud : Hud {

	/// <summary>
	/// Singleton reference set by the first instance to run Awake; Instance returns it.
	/// </summary>
	private static FacebookHud _instance;

	private Canvas myCanvas;
	public List<GEAnim> animated;
	public List<TweenPosition> animatedFacebook;

	public List<GameObject> ActiveIfLoggedOut;

	public FacebookFriend friendPrefab;
	/// <summary>
	/// One instantiated FacebookFriend per score entry, in the order the plugin returned them; the
	/// rows only show copies of their data, never the objects themselves.
	/// </summary>
	public List<FacebookFriend> allFriends;

	/// <summary>
	/// Fixed display rows; ff1 shows allFriends[indexSelected], ff2 the next entry, and so on up to
	/// ff4.
	/// </summary>
	public FacebookFriend ff1;
	public FacebookFriend ff2;
	public FacebookFriend ff3;
	public FacebookFriend ff4;

	/// <summary>
	/// Off-screen local position where instantiated friends are parked, since only the rows are
	/// meant to be seen.
	/// </summary>
	private Vector3 hideFriend = new Vector3(5000f,5000f,0f);

	/// <summary>
	/// Index in allFriends of the entry shown in ff1; reset to 0 whenever a new list arrives.
	/// </summary>
	private int indexSelected;
	public GameObject Top;
	public GameObject Bot;

	public static FacebookHud Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		// A second instance destroys its own object, so the registered one stays.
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

		// Gives every animation the shared transition duration and no delay, so the move-out has
		// finished by the time hideAfterAnim runs after that same duration.
		for (int i = 0; i < animated.Count; i++) {
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}


	public override void Hide () {
		// Only active objects animate; Reset before re-enabling makes MoveOut start from a known
		// state.
		for (int i = 0; i < animated.Count; i++) {
			if(animated[i].gameObject.activeSelf){
				animated [i].Reset ();
				animated [i].enabled = true;
				animated [i].MoveOut ();
			}
		}
		// The canvas stays on until the animation ends; Show cancels this pending call so a quick
		// Hide then Show does not leave the panel blank.
		Invoke("hideAfterAnim", ValuesManager.Instance.TransitionDuration);
	}
	void hideAfterAnim () {
		myCanvas.enabled = false;
	}

	public override void Show () {
		CancelInvoke("hideAfterAnim");
		if(FacebookPlugin.Instance.isConnected){
			PluginScript.Instance.track("menu/Facebook/Logged");
		}else{
			PluginScript.Instance.track("menu/Facebook/NotLogged");
		}
		myCanvas.enabled = true;

		// Must run before the animation loop, which only animates objects that are active at that
		// moment.
		UpdateActivatedItems();

		for (int i = 0; i < animated.Count; i++) {
			if(animated[i].gameObject.activeSelf){
				animated[i].Reset();
				animated[i].enabled = true;
				animated[i].MoveIn();
			}
		}
	}


	/// <summary>
	/// When logged in, the logged-out items are hidden and the number of visible rows follows the
	/// list size, e.g. 2 friends turn on ff1 and ff2, and 4 or more turn on all four. An empty list
	/// queues a fetch and hides every row until the callback arrives. When logged out, the login
	/// items are shown and every friend object is deactivated, destroyed half a second later and
	/// dropped from a fresh empty list, so the next login fetches again.
	/// </summary>
	private void UpdateActivatedItems(){
		if(FacebookPlugin.Instance.isConnected){
			foreach(GameObject g in ActiveIfLoggedOut){
				g.SetActive(false);
			}

			if(allFriends.Count == 0){
				// Queued by name so FriendListAndScoreSuccess can cancel it if it is still
				// pending.
				Invoke ("GetFriendListWithScore", 0.01f);
				ff1.gameObject.SetActive(false);
				ff2.gameObject.SetActive(false);
				ff3.gameObject.SetActive(false);
				ff4.gameObject.SetActive(false);
			}else if(allFriends.Count == 1){
				ff1.gameObject.SetActive(true);
				ff2.gameObject.SetActive(false);
				ff3.gameObject.SetActive(false);
				ff4.gameObject.SetActive(false);
			}else if(allFriends.Count == 2){
				ff1.gameObject.SetActive(true);
				ff2.gameObject.SetActive(true);
				ff3.gameObject.SetActive(false);
				ff4.gameObject.SetActive(false);
			}else if(allFriends.Count == 3){
				ff1.gameObject.SetActive(true);
				ff2.gameObject.SetActive(true);
				ff3.gameObject.SetActive(true);
				ff4.gameObject.SetActive(false);
			}else{
				ff1.gameObject.SetActive(true);
				ff2.gameObject.SetActive(true);
				ff3.gameObject.SetActive(true);
				ff4.gameObject.SetActive(true);
			}
		}else{
			foreach(GameObject g in ActiveIfLoggedOut){
				g.SetActive(true);
			}

			if(allFriends != null && allFriends.Count >= 0){
				for(int i = 0 ; i < allFriends.Count ; i++){
					allFriends[i].gameObject.SetActive(false);
					// Deactivated at once so it vanishes immediately, even though destruction is
					// delayed.
					Destroy(allFriends[i].gameObject, .5f);
				}
				allFriends = new List<FacebookFriend>();
			}

			ff1.gameObject.SetActive(false);
			ff2.gameObject.SetActive(false);
			ff3.gameObject.SetActive(false);
			ff4.gameObject.SetActive(false);
		}
	}



	public void LoginClicked(){
		PluginScript.Instance.track("menu/Facebook/Loggin/Try");
		// LoginSuccess or LoginFail is called back with the plugin's result string.
		FacebookPlugin.Instance.Login(LoginSuccess, LoginFail);
	}

	void LoginSuccess(string s){
		PluginScript.Instance.track("menu/Facebook/Loggin/Success");
		// The fetch is queued a moment later instead of being called directly from the callback.
		Invoke ("GetFriendListWithScore", 0.01f);
	}
	void LoginFail(string e){
		PluginScript.Instance.track("menu/Facebook/Loggin/Fail");
	}




	/*	SCORES	*/


	public void GetFriendListWithScore(){
		FacebookPlugin.Instance.getAllAppScore(FriendListAndScoreSuccess, FriendListAndScoreFail);
	}

	/// <summary>
	/// The arrays run in parallel: ids[i], names[i] and scores[i] describe one friend, so names and
	/// scores must be at least as long as ids. Entries are appended, so each call adds to whatever
	/// allFriends already holds.
	/// </summary>
	void FriendListAndScoreSuccess(string[]  ids, string[] names, int[] scores){
		for(int i = 0 ; i < ids.Length ; i ++){
			FacebookFriend ff = Instantiate(friendPrefab) as FacebookFriend;
			ff.SetFriend(ids[i], names[i], scores[i]);
			allFriends.Add(ff);
			animatedFacebook.Add(ff.GetComponent<TweenPosition>());
			// Friends are parented to this panel's transform, so they are placed within the panel
			// and parked through localPosition.
			ff.transform.parent = transform;
		}

		// The first four entries are copied into the rows through overrideSprite, which keeps each
		// row's own sprite underneath. Every instantiated friend is then parked at hideFriend,
		// including the four that were copied.
		for(int i = 0 ; i < allFriends.Count ; i++){
			if(i <4){
				if(i == 0){
					ff1.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff1.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff1.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (i == 1){
					ff2.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff2.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff2.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (i == 2){
					ff3.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff3.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff3.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (i == 3){
					ff4.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff4.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff4.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}
				allFriends[i].transform.localPosition = hideFriend;
			}else{
				allFriends[i].transform.localPosition = hideFriend;
			}
		}
		// The view starts again at the top: the down arrow appears only when there are more than
		// four friends, and the up arrow is hidden.
		Bot.SetActive(allFriends.Count > 4);
		Top.SetActive(false);
		// Uses the same count-to-rows mapping as UpdateActivatedItems.
		if(allFriends.Count == 0){
			ff1.gameObject.SetActive(false);
			ff2.gameObject.SetActive(false);
			ff3.gameObject.SetActive(false);
			ff4.gameObject.SetActive(false);
		}else if(allFriends.Count == 1){
			ff1.gameObject.SetActive(true);
			ff2.gameObject.SetActive(false);
			ff3.gameObject.SetActive(false);
			ff4.gameObject.SetActive(false);
		}else if(allFriends.Count == 2){
			ff1.gameObject.SetActive(true);
			ff2.gameObject.SetActive(true);
			ff3.gameObject.SetActive(false);
			ff4.gameObject.SetActive(false);
		}else if(allFriends.Count == 3){
			ff1.gameObject.SetActive(true);
			ff2.gameObject.SetActive(true);
			ff3.gameObject.SetActive(true);
			ff4.gameObject.SetActive(false);
		}else{
			ff1.gameObject.SetActive(true);
			ff2.gameObject.SetActive(true);
			ff3.gameObject.SetActive(true);
			ff4.gameObject.SetActive(true);
		}
		// Reapplies the login-state items; the list is no longer empty, so no further fetch is
		// queued.
		UpdateActivatedItems();
		// The list has just come back, so the fetch that an empty list queues is not sent again.
		CancelInvoke("GetFriendListWithScore");
		indexSelected = 0;
	}
	void FriendListAndScoreFail(string e){}

	/// <summary>
	/// A friend's picture arrives after the rows were filled; the row showing that friend takes it.
	/// </summary>
	public void PictureArrived(FacebookFriend friend){
		// Example: with indexSelected 2, the friend at index 4 maps to row 2, which is ff3. A
		// friend outside the window, or one not in the list (IndexOf gives -1), yields a row below
		// 0 or above 3 and is ignored.
		int row = allFriends.IndexOf(friend) - indexSelected;
		FacebookFriend[] rows = {ff1, ff2, ff3, ff4};
		if(row >= 0 && row < rows.Length){
			rows[row].FriendFaceImg.overrideSprite = friend.FriendFaceImg.sprite;
		}
	}


	/*	FRIENDS LIST TEST	*/
	void GetFriendList(){
		// Requests the friend list without scores; the success callback only refreshes the visible
		// items.
		FacebookPlugin.Instance.getFriends (GetFriendsSuccess, GetFriendsFail);
	}

	void GetFriendsSuccess(string[]  ids, string[] names){
		for(int i = 0 ; i < ids.Length ; i ++){
		}
		UpdateActivatedItems();
	}
	void GetFriendsFail(string e){}


	/*	SUBMIT SCORE TEST	*/
	public void SubmitScore(){
		// Submits a fixed score value; neither callback does anything.
		FacebookPlugin.Instance.submitScore (8901, SubmitScoreSuccess, SubmitScoreFail);
	}
	void SubmitScoreSuccess(string s){}
	void SubmitScoreFail(string e){}


	void Update () {
	}


	/// <summary>
	/// Moves the window down one entry and copies entries indexSelected to indexSelected+3 into ff1
	/// to ff4 in order; entries outside the window are parked. indexSelected is not clamped here,
	/// so this relies on Bot being hidden once the last entry is shown. Example with 6 friends: the
	/// first click gives 1+3=4 &lt; 5, so Bot stays; the second gives 5, which is not below 5, so
	/// Bot hides and Top shows.
	/// </summary>
	public void BotClicked(){
		indexSelected ++;
		int current = 0;
		for(int i = 0 ; i < allFriends.Count ; i++){
			// current counts the rows filled so far, so the first entry in the window lands in
			// ff1.
			if(i >= indexSelected && i <= indexSelected+3){
				if(current == 0){
					ff1.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff1.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff1.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (current == 1){
					ff2.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff2.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff2.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (current == 2){
					ff3.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff3.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff3.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (current == 3){
					ff4.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff4.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff4.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}
				current++;
			}else{
				allFriends[i].transform.localPosition = hideFriend;
			}
		}
		// Bot stays visible while the last shown index, indexSelected+3, is still below the last
		// list index.
		if(indexSelected+3 < allFriends.Count-1){
			Bot.SetActive(true);
		}else{
			Bot.SetActive(false);
		}
		if(indexSelected > 0 && allFriends.Count >4){
			Top.SetActive(true);
		}else{
			Top.SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors BotClicked one step up and relies on Top being hidden at index 0. Example with 6
	/// friends: going from 2 to 1 shows Bot again (4 &lt; 5) and keeps Top (1 &gt; 0); going to 0
	/// hides Top.
	/// </summary>
	public void TopClicked(){
		indexSelected --;
		int current = 0;
		for(int i = 0 ; i < allFriends.Count ; i++){
			if(i >= indexSelected && i <= indexSelected+3){
				if(current == 0){
					ff1.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff1.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff1.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (current == 1){
					ff2.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff2.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff2.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (current == 2){
					ff3.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff3.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff3.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}else if (current == 3){
					ff4.FriendFaceImg.overrideSprite = allFriends[i].FriendFaceImg.sprite;
					ff4.FriendNameLbl.text = allFriends[i].FriendNameLbl.text;
					ff4.FriendScoreLbl.text = allFriends[i].FriendScoreLbl.text;
				}
				current++;
			}else{
				allFriends[i].transform.localPosition = hideFriend;
			}
		}
		if(indexSelected+3 < allFriends.Count-1){
			Bot.SetActive(true);
		}else{
			Bot.SetActive(false);
		}
		if(indexSelected > 0 && allFriends.Count >4){
			Top.SetActive(true);
		}else{
			Top.SetActive(false);
		}
	}

}
