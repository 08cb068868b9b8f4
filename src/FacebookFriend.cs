using UnityEngine;
using UnityEngine.UI;

public class FacebookFriend : MonoBehaviour {

	public Image FriendFaceImg;
	public Text FriendNameLbl;
	public Text FriendScoreLbl;
	public string Friendid;
	public string FriendName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void SetFriend(string id, string name, int score)
	{
		Friendid = id;
		FriendNameLbl.text = name;
		FriendName = name;

		// "%1s" in the translated text is replaced by the score.
		FriendScoreLbl.text = TextManager.translate["BestScore"].Replace ("%1s",""+score);

		// The picture arrives later through getPictureSuccess, which hands it on to the row showing
		// this friend; with no failure callback, the image keeps its current sprite.
		FacebookPlugin.Instance.getPicture(id, getPictureSuccess, null);
	}

	void getPictureSuccess(string id, string url, Texture2D texture)
	{

		FriendFaceImg.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		FacebookHud.Instance.PictureArrived(this);
	}
}
