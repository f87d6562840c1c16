/*
 * Drives FacebookManager from test buttons and shows a list of friends' scores. Start initializes
 * the manager and registers the login and friends-score callbacks. The score callback builds one
 * row object per friend and asks FacebookUi to fetch profile pictures. Update then copies each
 * picture into its row once the texture arrives. Update also opens the share dialog whenever
 * FacebookUi reports that a screenshot is ready; sharePhoto starts that capture.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestFacebookScript : MonoBehaviour 
{
	public FacebookUi facebookUi;
	public GameObject friendDetailPrefab;
	public GameObject loginButton;
	public GameObject logoutButton;

	/// <summary>
	/// Row objects kept parallel to friendsData: Update indexes both lists with the same i, so they
	/// must always have equal length.
	/// </summary>
	List<GameObject> friendsDetailsList;
	List<FacebookFriendData> friendsData;

	FacebookManager facebookMgr;

	// Use this for initialization
	void Start () 
	{
		Debug.Log("testFacebook");
		friendsDetailsList = new List<GameObject>();
		friendsData = new List<FacebookFriendData>();
		facebookMgr = FacebookManager.getSingleton();
		facebookMgr.initialize();
		facebookMgr.setDebug(true);

		facebookMgr.setOnLoginResult(onLoginResult);
		facebookMgr.setOnGetFriendsScoresResult(onGetFriendsScoresResult);
	}

	void Update()
	{
		// Runs every frame, so a picture that loads late is picked up on the first frame after its
		// texture becomes non-null.
		for(int i = 0;i < friendsData.Count;i++)
		{
			FacebookFriendData data = friendsData[i];
			GameObject friendDetailObject = friendsDetailsList[i];
			if(data.profilePictureTexture != null)
			{
				Transform profilePictureTransform = friendDetailObject.transform.Find("profilePicture");
				UITexture profilePicture = profilePictureTransform.gameObject.GetComponent<UITexture>();
				profilePicture.mainTexture = data.profilePictureTexture;
			}
			// Stacks rows 100 units apart going down, so the third row (i = 2) sits at y = -200.
			friendDetailObject.transform.localPosition = new Vector3(0f, i * -100f, 0f);
		}

		if(facebookUi.isScreenshotReady())
		{
			facebookUi.showShareScreenshotDialog();
		}
	}

	
	/**
	 * login to facebook
	 */
	public void login()
	{
		Debug.Log("TestFacebookScript.login");
		facebookMgr.login(false);
	}

	/**
	 * call back after login
	 */
	void onLoginResult(bool success)
	{
		Debug.Log("TestFacebookScript.onLoginResult success=" + success);
		// A failed login shows the login button again so the user can retry.
		if(success)
		{
			loginButton.SetActive(false);
			logoutButton.SetActive(true);
		}
		else
		{
			loginButton.SetActive(true);
			logoutButton.SetActive(false);
		}
	}

	/**
	 * logout Facebook
	 */
	public void logout()
	{
		Debug.Log("TestFacebookScript.logout");
		facebookMgr.logout();
		loginButton.SetActive(true);
		logoutButton.SetActive(false);
	}

	/** 
	 * post our game message to player's feed
	 */
	public void shareMessage()
	{
		Debug.Log("TestFacebookScript.shareMessage");
		facebookMgr.shareMessageToFeed("iM Angry Mobs", "caption", "Let's play iM Angry Mobs. :D");
	}

	/**
	 * invite friends to play our game
	 */
	public void inviteFriends()
	{
		Debug.Log("TestFacebookScript.inviteFriends");
		facebookMgr.inviteFriends("Let's play", "Hi, Let's play iM Angry Mobs with me. :D");
	}

	/** 
	 * post high score to Facebook to prepare for leaderboard
	 */ 
	public void postScore(string score)
	{
		Debug.Log("TestFacebookScript.postScore");
		// int.Parse throws a FormatException on non-numeric text, and no score is posted.
		facebookMgr.postHighScore(int.Parse(score));
	}

	/**
	 * try to get friend's score 
	 */
	public void getLeaderBoard()
	{
		Debug.Log("TestFacebookScript.getLeaderBoard");
		facebookMgr.getFriendsScores();
	}

	/**
	 * be called after get friends score
	 */ 
	void onGetFriendsScoresResult(List<FacebookFriendData> data)
	{
		Debug.Log("TestFacebookScript.onGetFriendsScoresResult");
		// The data is replaced before the rows are rebuilt; the two lists stay in step because the
		// loop adds one row per entry.
		friendsData = data;
		destroyFriendsDetailsObject();
		friendsDetailsList = new List<GameObject>();
		
		for(int i = 0;i < data.Count;i++)
		{
			FacebookFriendData friendData = data[i];
			GameObject go = GameObject.Instantiate(friendDetailPrefab);
			Transform friendInfoTransform = go.transform.Find("friendName");
			UILabel friendNameLabel = friendInfoTransform.gameObject.GetComponent<UILabel>();
			// Ranks count from one, so the first entry is labeled "1 name: score".
			friendNameLabel.text = (i+1) + " " + friendData.name + ": " + friendData.score;
			friendsDetailsList.Add(go);
		}
		facebookUi.getProfilePictures(data);
	}

	/**
	 * share screenshot to Facebook 
	 */
	public void sharePhoto()
	{
		Debug.Log("TestFacebookScript.sharePhoto");
		facebookUi.captureScreenshot();
	}

	/// <summary>
	/// Destroys every row object; the caller replaces the list right afterwards, so the destroyed
	/// references are never used again.
	/// </summary>
	void destroyFriendsDetailsObject()
	{
		for(int i = 0;i < friendsDetailsList.Count;i++)
		{
			GameObject obj = friendsDetailsList[i];
			GameObject.Destroy(obj);
		}
	}
}
