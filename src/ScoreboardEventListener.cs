/*
 * Drives the friends scoreboard panel. Enabling it hides the panel and clears old rows, and when
 * logged in it asks the manager for friends' scores. The result callback registered in Awake
 * builds one row per entry. Update then keeps those rows positioned and copies in profile pictures
 * as they arrive, so friendsData and friendsDetailsList must stay the same length. The fade-in
 * starts on the second Update after enabling. Leaving plays the fade in reverse, then destroys the
 * rows and activates the chosen next menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreboardEventListener: MonoBehaviour {
	
	public GameObject scoreboardPanel;
	public GameObject hallOfFamePanel;
	public FacebookUi facebookUi;

	public GameObject friendDetailPrefab;
	private GameObject nextMenu;
	private List<GameObject> friendsDetailsList;
	private List<FacebookFriendData>  friendsData;

	private FacebookManager facebookMgr;
	
	/// <summary>
	/// Frame counter since OnEnable. It is 1 on enable, then Update raises it to 2 and 3 and stops
	/// there, so the value 2 starts the fade-in exactly once per visit.
	/// </summary>
	private int enableFlag;

	// Use this for initialization
	void Awake() {
		facebookMgr = FacebookManager.getSingleton();
		facebookMgr.setOnGetFriendsScoresResult(onGetFriendsScoresResult);
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (enableFlag == 2)
			onEnterThisMenu();
		
		if (enableFlag < 3)
			enableFlag++;
		
		for (int i = 0; i < friendsData.Count; i++) {
			FacebookFriendData facebookFriendData = friendsData[i];
			GameObject friendDetail = friendsDetailsList[i];
			
			// Pictures are applied whenever an entry's texture becomes non-null, so rows show up
			// first and their images follow on a later frame.
			if (facebookFriendData.profilePictureTexture != null) {
				//panel/friendDetailPrefab/profilePicture
				Transform profilePicture = friendDetail.transform.Find("profilePicture");
				UITexture uiTexture = profilePicture.gameObject.GetComponent<UITexture>();
				uiTexture.mainTexture = facebookFriendData.profilePictureTexture;
			}

			// Rows are stacked 130 units apart from y = 200, so index 0 sits at 200, index 1 at 70
			// and index 3 at -190.
			friendDetail.transform.localPosition = new Vector3(0, i * -130 + 200, 0);
		}
		
		if(Input.GetKeyUp(KeyCode.Escape)) {
			onLeaveThisMenu(hallOfFamePanel);
		}
	}
	
	void OnEnable() {
		// Lists are recreated before any score request so Update never iterates null lists, and
		// data left over from a previous visit is dropped. Rows built while the panel was hidden
		// are destroyed with it.
		if (friendsDetailsList != null)
			destroyFriendsDetailsObject();
		friendsDetailsList = new List<GameObject>();
		friendsData = new List<FacebookFriendData>();

		enableFlag = 1;
		UIPanel uiPanel = scoreboardPanel.GetComponent<UIPanel>();
		uiPanel.alpha = 0f;
		facebookUi.clearShareScreenshotSuccess();
		
		// When not logged in no request is made and both lists stay empty, so Update lays out no
		// rows.
		if (facebookMgr.isLoggedIn())
			facebookMgr.getFriendsScores();
	}
	
	void onEnterThisMenu() {
		TweenAlpha tweenAlpha = scoreboardPanel.GetComponent<TweenAlpha>();
		tweenAlpha.PlayForward();
		tweenAlpha.SetOnFinished(onFinishedFadeIn);
		scoreboardPanel.transform.Find("loadingSprite").gameObject.SetActive(true);
	}
	
	public void onLeaveThisMenu(GameObject nextMenu) {
		this.nextMenu = nextMenu;
		
		TweenAlpha tweenAlpha = scoreboardPanel.GetComponent<TweenAlpha>();
		tweenAlpha.PlayReverse();
		tweenAlpha.SetOnFinished(onFinishedFadeOut);
		
		// The settings widget inside the panel is told to leave as well, so it closes together
		// with the scoreboard.
		GameObject optionMenuEventListener = scoreboardPanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
		OptionMenuEventListener optionMenu = optionMenuEventListener.GetComponent<OptionMenuEventListener>();
		optionMenu.onLeaveThisMenu();
	}
	
	void onFinishedFadeIn() {}
	
	void onFinishedFadeOut() {
		destroyFriendsDetailsObject();
		scoreboardPanel.SetActive(false);
		enableFlag = 0;
		nextMenu.SetActive(true);
	}
	
	void onGetFriendsScoresResult(List<FacebookFriendData> data) {
		// The received list itself is kept, and Update reads it every frame by the same index as
		// the rows built below.
		friendsData = data;
	
		destroyFriendsDetailsObject();
		friendsDetailsList = new List<GameObject>();
		
		for (int i = 0; i < data.Count; i++) {
			FacebookFriendData facebookFriendData = data[i];
			GameObject friendDetail = NGUITools.AddChild(scoreboardPanel.transform.Find("nameListScrollView").gameObject, friendDetailPrefab);
			friendDetail.transform.Find("friendName").gameObject.GetComponent<UILabel>().text = facebookFriendData.name;
			friendDetail.transform.Find("scoreFrame/scoreLabel").gameObject.GetComponent<UILabel>().text = facebookFriendData.score.ToString();

			// rank
			friendDetail.transform.Find("firstRankFrame").gameObject.SetActive(i == 0);
			friendDetail.transform.Find("secondRankFrame").gameObject.SetActive(i == 1);
			friendDetail.transform.Find("thirdRankFrame").gameObject.SetActive(i == 2);
			// Indexes 0 to 2 each get their own frame. From index 3 the shared frame shows the
			// one-based rank, so i = 5 gives "6".
			friendDetail.transform.Find("forthRankFrame").gameObject.SetActive(i > 2);
			if (i > 2) {
				friendDetail.transform.Find("forthRankFrame/rankNumberLabel").gameObject.GetComponent<UILabel>().text = (i + 1).ToString();
			}

			// user
			friendDetail.transform.Find("playerHilight").gameObject.SetActive(facebookFriendData.isMe);

			friendsDetailsList.Add(friendDetail);
		}
		
		facebookUi.getProfilePictures(data);
		// Hiding the loading sprite that onEnterThisMenu turned on signals that the list is built.
		scoreboardPanel.transform.Find("loadingSprite").gameObject.SetActive(false);
	}
	
	void destroyFriendsDetailsObject() {
		for (int i = 0; i < friendsDetailsList.Count; i++)
			Destroy(friendsDetailsList[i]);
	}
	
	public void onFbInviteButtonClicked() {
		facebookMgr.inviteFriends(Localization.Get("inviteFriends"), Localization.Get("inviteMessage"));
	}
}
