using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

public delegate void OnDoneInitialized();
public delegate void OnLoginResult(bool success);
public delegate void OnGetFriendsScoresResult(List<FacebookFriendData> friends);
public delegate void OnGetMyScoreResult(long myScore);
public delegate void OnDoneShareScreenshot();
public delegate void OnDoneShareMessageToFeed(bool success);
public delegate void OnDonePostHighScore();
public delegate void OnDoneInviteFriends(int inviteCount);

/// <summary>
/// Lazily created singleton with no locking, so getSingleton must only be called from Unity's main
/// thread. Each event keeps a single delegate, and a set call replaces the previous listener.
/// </summary>
public class FacebookManager
{
	private OnDoneInitialized onDoneInitialized;
	private OnLoginResult onLoginResult;
	private OnGetFriendsScoresResult onGetFriendsScoresResult;
	private OnGetMyScoreResult onGetMyScoreResult;
	private OnDoneShareScreenshot onDoneShareScreenshot;
	private OnDoneShareMessageToFeed onDoneShareMessageToFeed;
	private OnDonePostHighScore onDonePostHighScore;
	private OnDoneInviteFriends onDoneInviteFriends;
	
	private List<FacebookFriendData> friendsDataList;
	private bool initialized = false;
	private bool debug = false;
	
	private string downloadUrl = "http://games.studio.example/angryMobs/";
	private string shareImageUrl = "http://games.studio.example/angryMobs/appIcon.png";
	
	private static FacebookManager facebookManager = null;
	
	private FacebookManager()
	{
		friendsDataList = new List<FacebookFriendData>();
	}

	public static FacebookManager getSingleton()
	{
		if(facebookManager == null)
		{
			facebookManager = new FacebookManager();
		}
		return facebookManager;
	}
	
	public void initialize()
	{
		//Do not call Init FB again if it's initialized
		if(!isInitialized())
		{
			if(isDebug()) Debug.Log("FacebookManager.initialize");
			// FB.Init runs asynchronously, and initialized stays false until onInitialized fires.
			// Calls to login, logout or isLoggedIn before then only log an error or return false.
			FB.Init(onInitialized, onHideUnity);
		}
	}
	
	private void onInitialized()
	{
		if(isDebug()) Debug.Log("FacebookManager.onInitialized completed");
		initialized = true;
		
		//If anybody interested in getting an event "Done initializing" then invoke their delegate
		if(onDoneInitialized != null)
		{
			onDoneInitialized();
		}
		else
		{
			Debug.LogWarning("FacebookManager.onInitialized unassigned onDoneInitialized");
		}
	}
	
	public void setOnDoneInitialized(OnDoneInitialized onDoneInitialized)
	{
		this.onDoneInitialized = onDoneInitialized;
	}
	
	//This variable indicates whether login button can be clicked on
	//It is to allow the game to react without getting frustrated for clicking login button while
	//the FB SDK is stilling initializing
	public bool isInitialized()
	{
		return initialized;
	}
	
	//Callback when Unity scene is changed
	private void onHideUnity(bool isGameShow)
	{
		if(isDebug()) Debug.Log("FacebookManager.onHideUnity game show=" + isGameShow);
	}
	
	public void setDebug(bool value)
	{
		debug = value;
	}
	
	public bool isDebug()
	{
		return debug;
	}
	
	public void login(bool publishAction = false)
	{
		if(initialized)
		{
			if(isDebug()) Debug.Log("FacebookManager.login publishAction=" + publishAction);
			List<string> loginPermission;
			// Publish and read permissions are requested in separate calls, so asking for
			// publish_actions does not add public_profile or user_friends to the same request.
			if(publishAction)
			{
				loginPermission = new List<string>();
				loginPermission.Add("publish_actions");
				FB.LogInWithPublishPermissions(loginPermission, loginCallback);
			}
			else
			{
				loginPermission = new List<string>();
				loginPermission.Add("public_profile");
				loginPermission.Add("user_friends");
				FB.LogInWithReadPermissions(loginPermission, loginCallback);
			}
		}
		else
		{
			Debug.LogError("FacebookManager.login uninitialized!");
		}
	}
	
	public void setOnLoginResult(OnLoginResult onLoginResult)
	{
		this.onLoginResult = onLoginResult;
	}
	
	private void loginCallback(ILoginResult result)
	{
		bool success = false;
		if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.LogError("FacebookManager.loginCallback result error " + result.Error);
		}
		else
		{
			if(debug) Debug.Log("FacebookManager.loginCallback result text" + result.RawResult);
			// A result with no error can still leave the user logged out, for example when the
			// dialog is cancelled, so success comes from FB.IsLoggedIn rather than from the
			// absence of an error.
			success = FB.IsLoggedIn;
		}
		
		if(onLoginResult != null)
		{
			onLoginResult(success);
		}
		else
		{
			Debug.LogWarning("FacebookManager.loginCallback unassigned onLoginResult");
		}
	}

	public bool isLoggedIn()
	{
		if(initialized) 
		{
			return FB.IsLoggedIn;
		}
		else 
		{
			return false;
		}
	}
	
	public void logout()
	{
		if(initialized)
		{
			if(isDebug()) Debug.Log("FacebookManager.logout");
			FB.LogOut();
		}
		else
		{
			Debug.LogError("FacebookManager.logout uninitialized!");
		}
	}
	
	/*
	 * In this implementation, user invite friends to play the game
	 * and the game will invite them via Requests. Requests will show up
	 * in their Activity. They can then decide to install the app. Once they 
	 * install it,the request will be grayed out.
	 * 
	 * Additional permission: user_friends
	 */
	public void inviteFriends(string dialogTitle, string inviteMessage)
	{
		if(isDebug()) Debug.Log("FacebookManager.inviteFriends");
		if (!isLoggedIn())
		{
			// When logged out, this only starts a login and the invite dialog is not shown. The
			// caller has to call inviteFriends again after onLoginResult reports success.
			login();
		}
		else
		{
			List<object> filters = new List<object>();
			filters.Add("app_non_users");   //Only Uninstalled friends
			FB.AppRequest(
				message: inviteMessage, 
				to: null,
				filters: filters,
				excludeIds: null,
				maxRecipients: null,
				data: string.Empty,
				title: dialogTitle,
				callback: inviteFriendsCallback);
		}
	}
	
	private void inviteFriendsCallback(IAppRequestResult result)
	{
		if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.LogError("FacebookManager.inviteFriendsCallback error:" + result.Error + " text:" + result.RawResult);
			// Any request error triggers a new login prompt, including errors that are unrelated
			// to the session.
			login();
		}
		else
		{
			if(debug) Debug.Log("FacebookManager.inviteFriendsCallback: text:" + result.RawResult);
			if(result.ResultDictionary.ContainsKey("to"))
			{
				// The "to" value is a comma-separated id string, so the recipient count is the
				// number of split parts. For example, "1,2,3" gives 3.
				string receiverList = (string)(result.ResultDictionary["to"]);
				string[] splitReceiverList = receiverList.Split(',');
				if(debug) Debug.Log("splitReceiverList.Count=" + splitReceiverList.Length);
				
				if(onDoneInviteFriends != null)
				{
					onDoneInviteFriends(splitReceiverList.Length);
				}
				else
				{
					Debug.LogWarning("FacebookManager.inviteFriendsCallback unassigned onDoneInviteFriends");
				}
			}
			else if(onDoneInviteFriends != null)
			{
				onDoneInviteFriends(0);
			}
			else
			{
				Debug.LogWarning("FacebookManager.inviteFriendsCallback unassigned onDoneInviteFriends");
			}
		}
	}
	
	/*
	 * This demonstrates the ability to share a message and content to the user's Timeline and/or a friend's 
	 * Timeline. This can either launch the Feed Dialog in a WebView if the Facebook app is not available 
	 * on the user's device, or it can launch the native Facebook Feed Dialog if the Facebook app is 
	 * present on the device.
	 * 
	 * In this example, a Share dialog box (either iOS ShareKit or Android Intent system dialog box) will 
	 * appear where the user can decide to share the content or not.
	 * 
	 * If the user clicks share button, shareMessageToFeedCallback() will be invoked.
	 * 
	 * Additional permission: none
	 * */
	public void shareMessageToFeed(string linkName, string linkCaption, string linkDescription)
	{
		if(isDebug()) Debug.Log("FacebookManager.shareMessageToFeed");
		//In this case, share link and picture of our game as well as the game structure
		//to the player's feed.
		if (!isLoggedIn())
		{
			login();
		}
		else
		{
			FB.FeedShare(
				toId: string.Empty, 
				link: new Uri(downloadUrl), 
				linkName: linkName,
				linkCaption: linkCaption,
				linkDescription: linkDescription, 
				picture: new Uri(shareImageUrl), 
				mediaSource: string.Empty, 
				callback: shareMessageToFeedCallback);
		}
	}
	
	/*
	 * One can create separated attachment share function from this shareMessageToFeedCallback
	 * (activation for canceling action as well as error) and  shareMessageToFeed (for setting up
	 * Facebook attachment) method.
	 * 
	 * Additional permission: none
	 * */
	private void shareMessageToFeedCallback(IShareResult result)
	{
		if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.LogError("FacebookManager.shareMessageToFeedCallback error:" + result.Error + " text:" + result.RawResult);
			login();
		}
		else
		{
			if(debug) Debug.Log("FacebookManager.shareMessageToFeedCallback:" + result.RawResult);
			//If user click Cancel on the FB message dialog, it will return "cancel" for Raw result because
			//no post is involved. Thus, Post ID will be empty string and if it share successfully, it will
			//return true, else, false.
			bool success = false;
			// A cancelled dialog gives no error and an empty PostId. Only a non-empty PostId
			// counts as a successful post.
			if(!String.IsNullOrEmpty(result.PostId))
			{
				success = true;
			}
			
			if(onDoneShareMessageToFeed != null)
			{
				onDoneShareMessageToFeed(success);
			}
			else
			{
				Debug.LogWarning("FacebookManager.shareMessageToFeedCallback unassigned onDoneShareMessageToFeed");
			}
		}
	}
	
	public void setOnDoneShareMessageToFeed(OnDoneShareMessageToFeed onDoneShareMessageToFeed)
	{
		this.onDoneShareMessageToFeed = onDoneShareMessageToFeed;
	}

	public void setOnDoneInviteFriends(OnDoneInviteFriends onDoneInviteFriends)
	{
		this.onDoneInviteFriends = onDoneInviteFriends;
	}
	
	//Post to Facebook Highscore per level basis
	public void postHighScore(int highScore)
	{
		if(isDebug()) Debug.Log("FacebookManager.postHighScore highScore=" + highScore);
		if (!isLoggedIn())
		{
			// The logged-out path only asks for publish permission. The score is not posted, and
			// the caller must call postHighScore again.
			login(true);	//To get publish_actions permission, we need to call login method with publishAction = true
		}
		else
		{
			Dictionary<string, string> scoreFormData;
			scoreFormData = new Dictionary<string, string>();
			scoreFormData.Add("score", highScore.ToString());
			FB.API("me/scores", HttpMethod.POST, postHighScoreCallback, scoreFormData);
		}
	}
	
	private void postHighScoreCallback(IGraphResult result)
	{
		if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.LogError("FacebookManager.postHighScoreCallback error:" + result.Error + " text:" + result.RawResult);
			// On error, login is retried with publish permission because a missing publish_actions
			// grant is one possible cause.
			login(true);
		}
		else
		{
			if(onDonePostHighScore != null)
			{
				onDonePostHighScore();
			}
			else
			{
				Debug.LogWarning("FacebookManager.postHighScoreCallback unassigned onDonePostHighScore");
			}
		}
	}
	
	public void setOnDonePostHighScore(OnDonePostHighScore onDonePostHighScore)
	{
		this.onDonePostHighScore = onDonePostHighScore;
	}
	
	public void getMyHighScore()
	{
		if(isDebug()) Debug.Log("FacebookManager.getMyHighScore");
		if (!isLoggedIn())
		{
			// It is necessary to ask for permission before starting to poll for changes.
			// User will only be prompted once for this, even if it is called multiple times.
			login();
		}
		else
		{
			FB.API("me/scores", HttpMethod.GET, getMyHighScoreCallback);
		}
	}
	
	/*
	 * There are three types of response based on scope of access token requested
	 * User_friends: first, second and third ranking of you and your friends
	 * Friends_game_activity: scores and information of user and his friends only
	 * Publish_actions: scores gained by user only
	 */
	public void getMyHighScoreCallback(IGraphResult result)
	{
		if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.LogError("FacebookManager.getMyHighScoreCallback error:" + result.Error + " text:" + result.RawResult);
			login();
		}
		else
		{
			if(debug) Debug.Log("FacebookManager.getMyHighScoreCallback " + result.RawResult);
			//Re-written friend data
			friendsDataList = new List<FacebookFriendData>();
			List<object> scoresList = (List<object>)(result.ResultDictionary["data"]);
			long myScore = 0;
			// If several entries come back, the score from the last one wins. An empty "data" list
			// reports 0.
			for (int c = 0; c < scoresList.Count; ++c)
			{
				var scoreInfo = (Dictionary<string, object>)scoresList[c];
				var user = (Dictionary<string, object>)scoreInfo["user"];
				// The Graph JSON parser yields numbers as long, so this cast relies on "score"
				// being numeric in the response.
				myScore = (long)scoreInfo["score"];
			}

			if(onGetMyScoreResult != null)
			{
				onGetMyScoreResult(myScore);
			}
			else
			{
				Debug.LogWarning("FacebookManager.getMyHighScoreCallback unassigned onGetMyScoreResult");
			}
		}
	}
	
	public void setOnGetMyScoreResult(OnGetMyScoreResult onGetMyScoreResult)
	{
		this.onGetMyScoreResult = onGetMyScoreResult;
	}
	
	/*
	 * This method is to obtain friends whom are using this app
	 * 
	 * Additional Permission: friends_games_activity
	 */
	public void getFriendsScores()
	{
		if(isDebug()) Debug.Log("FacebookManager.getFriendsScores");
		if (!isLoggedIn())
		{
			// It is necessary to ask for permission before starting to poll for changes.
			// User will only be prompted once for this, even if it is called multiple times.
			login();
		}
		else
		{
			//This will retrieve scores made by friends
			FB.API(FB.AppId + "/scores", HttpMethod.GET, getFriendsScoresCallback);
		}
	}
	
	public void setOnGetFriendsScoresResult(OnGetFriendsScoresResult onGetFriendsScoresResult)
	{
		this.onGetFriendsScoresResult = onGetFriendsScoresResult;
	}
	
	/*
	 * There are three types of response based on scope of access token requested
	 * User_friends: first, second and third ranking of you and your friends
	 * Friends_game_activity: scores and information of user and his friends only
	 * Publish_actions: scores gained by user only
	 */
	private void getFriendsScoresCallback(IGraphResult result)
	{
		if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.LogError("FacebookManager.friendsScoresCallback " + result.Error);
			login();
		}
		else
		{
			if(debug) Debug.Log("FacebookManager.friendsScoresCallback " + result.RawResult);
			//Re-written friend data
			friendsDataList = new List<FacebookFriendData>();
			List<object> scoresList = (List<object>)(result.ResultDictionary["data"]);
			for (int c = 0; c < scoresList.Count; ++c)
			{
				var scoreInfo = (Dictionary<string, object>)scoresList[c];
				var user = (Dictionary<string, object>)scoreInfo["user"];
				
				FacebookFriendData friendData = new FacebookFriendData();
				friendData.facebookId = (string)user["id"];
				friendData.name = (string)user["name"];
				friendData.score = (long)scoreInfo["score"];
				// The picture URL is built from the friend's id and loaded later by
				// FacebookUi.getProfilePicture.
				friendData.profilePictureUrl = "http://graph.facebook.com/" + friendData.facebookId + "/picture?type=normal";
				// The player's own entry appears in the same list and is flagged by comparing it
				// against the current token's user id.
				if(friendData.facebookId == Facebook.Unity.AccessToken.CurrentAccessToken.UserId)
				{
					friendData.isMe = true;
				}
				
				friendsDataList.Add(friendData);
			}
			
			if(onGetFriendsScoresResult != null)
			{
				onGetFriendsScoresResult(friendsDataList);
			}
			else
			{
				Debug.LogWarning("FacebookManager.friendsScoresCallback unassigned onGetFriendsScoresResult");
			}
		}
	}
	
	/*
	 * This method is to share screeshot photo
	 */
	public void shareScreenshotPhoto(Texture2D screenshotTexture, string message)
	{
		if(isDebug()) Debug.Log("FacebookManager.shareScreenshotPhoto");
		//In this case, share link and picture of our game as well as the game structure
		//to the player's feed.
		if (!isLoggedIn())
		{
			login(true);	//we need to call login to get publish_actions permission
		}
		else
		{
			// A null texture is ignored silently, so onDoneShareScreenshot never fires and no
			// error is logged.
			if(screenshotTexture != null)
			{
				//Prepare phot data to be upload to Facebook
				byte[] screenshotByteArray = screenshotTexture.EncodeToPNG();
				WWWForm photoWWW = new WWWForm();
				// The PNG bytes are sent as a multipart field named "image". The filename shown is
				// only the upload name.
				photoWWW.AddBinaryData("image", screenshotByteArray, "Angry Mobs.png");
				photoWWW.AddField("message", message);

				//Upload screenshot photo to Facebook "me/photos" request
				FB.API("me/photos", HttpMethod.POST, shareScreenshotPhotoCallback, photoWWW);
			}
		}
	}
	
	public void setOnDoneShareScreenshotPhoto(OnDoneShareScreenshot onDoneShareScreenshot)
	{
		this.onDoneShareScreenshot = onDoneShareScreenshot;
	}
	
	private void shareScreenshotPhotoCallback(IGraphResult result)
	{
		if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.LogError("FacebookManager.shareScreenshotPhotoCallback error:" + result.Error + " text:" + result.RawResult);
			login(true);	//Re-login with publish_actions just in case that failure is due to no publish_actions
		}
		else
		{
			if(debug) Debug.Log("FacebookManager.shareScreenshotPhotoCallback " + result.RawResult);
			if(onDoneShareScreenshot != null)
			{
				onDoneShareScreenshot();
			}
			else
			{
				Debug.LogWarning("FacebookManager.shareScreenshotPhotoCallback unassigned onDoneShareScreenshot");
			}
		}
	}
}
