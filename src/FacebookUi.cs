using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookUi : MonoBehaviour 
{
	public Texture2D gameLogoTexture;
	
	//UI
	private Texture2D screenshotTexture;
	private GameObject sharePhotoUiObj;
	private UIPanel sharePhotoPanel;
	private UITexture screenshotUiTexture;
	private FacebookManager facebookMgr;
	
	private bool enable;
	private bool shareScreenshotSuccess;
	private bool debug = false;

	//Loading
	private GameObject loadingWidget;
	
	/* 
	 * Share Photo UI Processing
	 */
	private void Awake()
	{
		if(debug) Debug.Log("FacebookUi.Awake");
		//Get fb share photo gameObject
		sharePhotoUiObj = this.gameObject;
		
		//Disable friend in activity dialog
		this.transform.localScale = new Vector3(0f, 0f, 0f);
		
		//Get fb share photo panel reference
		sharePhotoPanel = this.GetComponent<UIPanel>();
		//Disable Panel
		sharePhotoPanel.depth = -1;
		enable = false;
		
		//Get screenshot UI texture
		screenshotUiTexture = this.GetComponentInChildren<UITexture>();
		
		//Get FB manager
		facebookMgr = FacebookManager.getSingleton();
		// This registers with the singleton, so only the most recently awakened FacebookUi
		// receives share completions.
		facebookMgr.setOnDoneShareScreenshotPhoto(onDoneShareScreenshot);
	}
	
	private void Start()
	{
		if(debug) Debug.Log("FacebookUi.Start");
		//Get FB share photo loaading object reference
		loadingWidget = this.transform.Find("loadingWidget").gameObject;
	}
	
	private void Update()
	{
		//Handling escape button
		if(!loadingWidget.activeSelf && Input.GetKeyUp(KeyCode.Escape) && enable)
		{
			onLeaveThisMenu(null);
		}
		
		//Force overlay background size to cover up contoured screenshot image
		if(enable && screenshotTexture != null)
		{
			GameObject photoBackObj = this.transform.Find("photoBackground").gameObject;
			UISprite photoBackground = photoBackObj.GetComponent<UISprite>();
			// Keeps the preview at the screen's aspect ratio for its current height. For example,
			// height 300 on a 1920x1080 screen gives width 533.
			screenshotUiTexture.width = (screenshotUiTexture.height * Screen.width) / Screen.height;
			// The background is kept 20 units wider than the preview so that it frames the image.
			photoBackground.width = screenshotUiTexture.width + 20;
			screenshotUiTexture.mainTexture = screenshotTexture;
		}
	}
	
	//Called when object is activated to manipulate UI
	private void OnEnable()
	{
		if(debug) Debug.Log("FacebookUi.OnEnable");
	}
	
	private void onEnterThisMenu()
	{
		if(debug) Debug.Log("FacebookUi.onEnterThisMenu");
		sharePhotoPanel.depth = 100;
		enable = true;
		//Clear old share screenshot success
		shareScreenshotSuccess = false;
		
		//Start play in activity animation
		Animation animation = sharePhotoUiObj.GetComponent<Animation>();
		animation.Play("dialogExpand");
		
		//Disable loading widget
		loadingWidget.SetActive(false);

		// Login results are routed here only while the dialog is open. onLeaveThisMenu clears the
		// route again.
		facebookMgr.setOnLoginResult(onLoginResult);
	}
	
	private void onLeaveThisMenu(GameObject nextMenu)
	{
		if(debug) Debug.Log("FacebookUi.onLeaveThisMenu");
		Animation animation = sharePhotoUiObj.GetComponent<Animation>();
		animation.Play("dialogShrink");
		
		//Start counting back to disable panable
		StartCoroutine(disableDialogAfterDoneAnimation(animation));
		facebookMgr.setOnLoginResult(null);
	}
	
	private IEnumerator disableDialogAfterDoneAnimation(Animation animation)
	{
		//Wait while screenshot plain background is scaling down
		while(animation.isPlaying)
		{
			yield return null;
		}
		
		//Set panel's scale to be 0
		this.transform.localScale = new Vector3(0f, 0f, 0f); 
		//Disable Panel
		sharePhotoPanel.depth = -1;
		enable = false;
		
		//Clear screenshot texture
		Object.Destroy(screenshotTexture);
		screenshotTexture = null;
	}
	
	public bool isEnable()
	{
		return enable;
	}
	
	public void showShareScreenshotDialog()
	{
		if(!enable)
		{
			onEnterThisMenu();
		}
	}
	
	public void captureScreenshot()
	{
		StartCoroutine(takeScreenShot());
	}
	
	public Texture2D getScreenshotTexture()
	{
		return screenshotTexture;
	}
	
	public bool isScreenshotReady()
	{
		return (screenshotTexture != null);
	}
	
	private IEnumerator takeScreenShot()
	{
		// ReadPixels is only valid after rendering completes, so the capture waits for the end of
		// the frame.
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 has no alpha, so the blended logo pixels are stored opaque. A screenshot taken
		// before is released first.
		Object.Destroy(screenshotTexture);
		screenshotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);    

		// Read screen contents into the texture
		screenshotTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		embedGameLogo(screenshotTexture, gameLogoTexture, 0, 0);
		// Apply uploads the ReadPixels and SetPixel changes to the GPU, so it has to run after the
		// logo has been embedded.
		screenshotTexture.Apply();
	}
	
	private void embedGameLogo(Texture2D sourceImage, Texture2D blendImage, int offsetX, int offsetY)
	{
		float ratio = 1f;
		//Retina display will have the same ratio as normal screen
		if(GraphicUtility.isHighDefinitionScreen())
		{

		}
		else
		{
			// On non-high-definition screens, the logo is scaled by screen height relative to
			// GraphicUtility.defaultSdHeight. For example, height 1536 against the default of 1024
			// gives a ratio of 1.5.
			ratio = (float)Screen.height / GraphicUtility.defaultSdHeight;
		}
		
		int gameLogoHeight = (int)(blendImage.height * ratio);
		int gameLogoWidth = (int)(blendImage.width * ratio);
		int realOffsetX = (int)(offsetX * ratio);
		int realOffsetY = (int)(offsetY * ratio);

		for(int y = 0; y < gameLogoHeight; y++)
		{
			for(int x = 0; x < gameLogoWidth; x++)
			{
				// Nearest-neighbour sampling maps each destination pixel back to the logo. The
				// logo texture must be readable, and it must fit inside the screenshot at the
				// given offset.
				Color curColor = blendImage.GetPixel((int)(x/ratio), (int)(y/ratio));
				Color newColor = sourceImage.GetPixel(realOffsetX + x, realOffsetY + y);
				float alpha = curColor.a;
				
				// Standard alpha-over blend. Logo alpha 0 keeps the screenshot pixel, and alpha 1
				// replaces it.
				Color result = (1f - alpha) * newColor  + alpha * curColor;
				sourceImage.SetPixel((realOffsetX + x), (realOffsetY + y),  result);
			}
		}
	}
	
	public void getProfilePictures(IList<FacebookFriendData> friends)
	{
		for(int c = 0; c < friends.Count; ++c)
		{
			// Starts one download coroutine per friend with no limit, and they all run in
			// parallel.
			StartCoroutine(getProfilePicture(friends[c]));	
		}
	}
	
	private IEnumerator getProfilePicture(FacebookFriendData friendData)
	{
		if(debug) Debug.Log("FacebookManager.getProfilePicture " + friendData.profilePictureUrl);
		WWW www = new WWW(friendData.profilePictureUrl);
		yield return www;
		
		// The texture is assigned even when the download fails. It is set after the yield, so
		// readers must poll for it.
		friendData.profilePictureTexture = www.texture;
	}
	
	//Called by UI button
	public void onShareButtonClicked(string message)
	{
		if(debug) Debug.Log("FacebookUi.onShareButtonClicked");
		facebookMgr.shareScreenshotPhoto(screenshotTexture, message);
		//Enable loading widget
		loadingWidget.SetActive(true);
	}
	
	private void onDoneShareScreenshot()
	{
		if(debug) Debug.Log("FacebookUi.onDoneShareScreenshot");
		shareScreenshotSuccess = true;
		//Disable loading widget
		loadingWidget.SetActive(false);
		
		// On success the dialog closes through the same path as Cancel, and shareScreenshotSuccess
		// stays true for polling.
		onCancelButtonClicked();
	}
	
	public void clearShareScreenshotSuccess()
	{
		shareScreenshotSuccess = false;
	}
	
	public bool isShareScreenshotSuccess()
	{
		return shareScreenshotSuccess;
	}
	
	//Called by UI button
	public void onCancelButtonClicked()
	{
		if(enable)
		{
			onLeaveThisMenu(null);
		}
	}
	
	private void onLoginResult(bool success)
	{
		//Disable loading widget
		loadingWidget.SetActive(false);
	}
	
	//Invoked when return from other app
	private void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus)
		{
			//Disable loading widget
			loadingWidget.SetActive(false);
		}
	}
}
