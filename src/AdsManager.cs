using UnityEngine;
using System.Collections.Generic;

public delegate void OnAllInterstitialAdsFailed(string message);
public delegate void OnCurrentInterstitialAdClosed();

/// <summary>
// Manages all ads.  It can have many ad networks and will pick one according to its priority when
// showing an add.  You will only need to include this script in your project.
/// </summary>
public class AdsManager {
	private static AdsManager adsManager = null;		// AdsManager instance

	private List<BaseAdNetwork> adsNetworkList;				// predefined list of ad networks for mediation
	private OnAllInterstitialAdsFailed onAllInterstitialAdsFailed;
	private OnCurrentInterstitialAdClosed onCurrentInterstitialAdClosed;
	private int showAdNetworkIndex;				// current ad network that is showing an interstitial ad
	private bool showingInterstitialAd;			// true if currently showing an interstitial ad
	private bool initialized;				// true if the AdsManager was initialized
	private bool debug;					// true if showing debug messages

	/// <summary>
	// Construct the AdsManager.
	/// </summary>
	private AdsManager() {
		// create new list of ad networks for mediation
		adsNetworkList = new List<BaseAdNetwork>();

		// start with the first ad network
		showAdNetworkIndex = 0;

		// not showing an interstitial ad now
		showingInterstitialAd = false;
	}

	/// <summary>
	// Get AdsManager singleton.
	/// </summary>
	public static AdsManager getSingleton() {
		// create new AdsManager if it does not exist
		if (adsManager == null) {
			adsManager = new AdsManager();
		}

		// return AdsManager instance
		return adsManager;
	}

	/// <summary>
	// Get if the current network type was already added.
	/// </summary>
	public bool hasAdNetworkType(AdNetworkType adNetworkType) {
		foreach (BaseAdNetwork adNetwork in adsNetworkList) {
			if (adNetwork.getAdNetworkType() == adNetworkType) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	// Add an ad network for ad mediation.
	/// </summary>
	public void addAdNetwork(AdNetworkType adNetworkType) {
		// just return if this ad network was already added
		if (hasAdNetworkType(adNetworkType)) {
			// Each network type appears at most once in the list.
			return;
		}
		
		switch (adNetworkType) {
		case AdNetworkType.AD_NETWORK_ADBUDDIZ:
			BaseAdNetwork adBuddizAdNetwork = new AdBuddizAdNetwork();
			// Both callbacks are wired before the network is listed, so its failures and closes
			// come back to this manager.
			adBuddizAdNetwork.setOnInterstitialAdFailed(new OnInterstitialAdFailed(onInterstitialAdFailed));
			adBuddizAdNetwork.setOnInterstitialAdClosed(new OnInterstitialAdClosed(onInterstitialAdClosed));

			if (!adsNetworkList.Contains(adBuddizAdNetwork)) {
				adsNetworkList.Add(adBuddizAdNetwork);
				// Adding a network clears the flag, so the next initialize() call runs
				// initialize() again on every network in the list, including ones already
				// initialized.
				initialized = false;
			}
			break;
			
		case AdNetworkType.AD_NETWORK_ADMOB:
			BaseAdNetwork adMobAdNetwork = new AdMobAdNetwork();
			adMobAdNetwork.setOnInterstitialAdFailed(new OnInterstitialAdFailed(onInterstitialAdFailed));
			adMobAdNetwork.setOnInterstitialAdClosed(new OnInterstitialAdClosed(onInterstitialAdClosed));

			if (!adsNetworkList.Contains(adMobAdNetwork)) {
				adsNetworkList.Add(adMobAdNetwork);
				initialized = false;
			}
			break;

		case AdNetworkType.AD_NETWORK_UNITY_ADS:
			BaseAdNetwork unityAdsNetwork = new UnityAdsNetwork();
			unityAdsNetwork.setOnInterstitialAdFailed(new OnInterstitialAdFailed(onInterstitialAdFailed));
			unityAdsNetwork.setOnInterstitialAdClosed(new OnInterstitialAdClosed(onInterstitialAdClosed));

			if (!adsNetworkList.Contains(unityAdsNetwork)) {
				adsNetworkList.Add(unityAdsNetwork);
				initialized = false;
			}
			break;
		}
	}

	/// <summary>
	// Initialize an AdsManager.  This should be called as soon as AdsManager is created, 
	// preferrably when app is starting.  You only have to call this once.
	/// </summary>
	public void initialize() {
		// Repeat calls do nothing until another network is added.
		if (!initialized) {
			foreach (BaseAdNetwork adNetwork in adsNetworkList) {
				adNetwork.initialize();
			}

			initialized = true;
		}
	}

	/// <summary>
	// Get if this AdsManager was initialized.
	/// </summary>
	public bool isInitialized() {
		return initialized;
	}
	
	/// <summary>
	// Request an interstitial ad.
	/// </summary>
	public void requestInterstitialAd() {
		if (debug) {
			Debug.Log("AdsManager.requestInterstitialAd");
		}

		foreach (BaseAdNetwork adNetwork in adsNetworkList) {
			adNetwork.requestInterstitialAd();
		}
	}

	/// <summary>
	// Get if an interstitial ad is ready to show.
	/// </summary>
	public bool isInterstitialAdReady() {
		foreach (BaseAdNetwork adNetwork in adsNetworkList) {
			if (adNetwork.isInterstitialAdReady()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	// Show an interstitial ad.
	/// </summary>
	public void showInterstitialAd() {
		// A fresh show always starts from the highest-priority network.
		showInterstitialAd(0);
	}

	/// <summary>
	// Show an interstitial ad from a specific ad network.
	/// </summary>
	private void showInterstitialAd(int startAdNetworkIndex) {
		if (debug) {
			Debug.Log("AdsManager.showInterstitialAd startAdNetworkIndex = " + startAdNetworkIndex);
		}

		// Kept in a field so a later failure callback knows which network was showing and where to
		// resume.
		showAdNetworkIndex = startAdNetworkIndex;

		// List order is the priority: the first network reporting a ready ad is shown, and later
		// ones are not asked. An empty list goes straight to the failure path.
		while (showAdNetworkIndex < adsNetworkList.Count) {
			// show ad if the ad network has one available
			if (adsNetworkList[showAdNetworkIndex].isInterstitialAdReady()) {
				adsNetworkList[showAdNetworkIndex].showIntersitialAd();
				showingInterstitialAd = true;
				return;
			}
			// go to the next ad network
			else {
				showAdNetworkIndex++;
			}
		}

		// at this point, no ad network has an ad to show, so let the app know that the ad failed
		if (onAllInterstitialAdsFailed != null) {
			// One line per network in list order, each ending in "\n". With three networks the
			// message has three lines; with none it is empty, and the callback still runs.
			string message = string.Empty;
			foreach (BaseAdNetwork adNetwork in adsNetworkList) {
				message += adNetwork.getInterstitialAdFailedMessage() + "\n";
			}

			onAllInterstitialAdsFailed(message);
		}

		if (debug) {
			Debug.Log("AdsManager.showInterstitialAd all ad networks failed");
		}

		// tell the app that the ad closed
		onInterstitialAdClosed();
	}

	/// <summary>
	// Get if an ad is currently showing.
	/// </summary>
	public bool isInterstitialAdShowing() {
		return showingInterstitialAd;
	}

	/// <summary>
	// Destroys a previous created interstitial object.
	/// </summary>
	public void destroyInterstitialAd() {
		foreach (BaseAdNetwork adNetwork in adsNetworkList) {
			adNetwork.destroyInterstitialAd();
		}
		// Clears the flag without invoking the closed callback.
		showingInterstitialAd = false;
	}

	/// <summary>
	// Sets a callback function that gets called if an interstitial ad fails for all ad networks.
	/// </summary>
	public void setOnAllInterstitialAdFailed(OnAllInterstitialAdsFailed onAllAdsFailed) {
		onAllInterstitialAdsFailed = onAllAdsFailed;
	}

	/// <summary>
	// Sets a callback function that gets called when the current interstitial ad closes.
	/// </summary>
	public void setOnCurrentInterstiitialAdClosed(OnCurrentInterstitialAdClosed onAdClosed) {
		onCurrentInterstitialAdClosed = onAdClosed;
	}

	/// <summary>
	// Set debug to true if you want to see debug messages.
	/// </summary>
	public void setDebug(bool value) {
		debug = value;

		// Only networks already in the list receive the setting; addAdNetwork does not apply it,
		// so networks added later keep their own default.
		foreach (BaseAdNetwork adNetwork in adsNetworkList) {
			adNetwork.setDebug(value);
		}
	}
	
	/// <summary>
	// This is the callback that an ad network calls when the ad fails.
	/// </summary>
	protected void onInterstitialAdFailed(string message) {
		// The failing network is the one at showAdNetworkIndex, so stepping past it resumes the
		// search at the next network in priority order. If the last network fails, the index
		// reaches Count and the all-failed path runs.
		showAdNetworkIndex++;
		showInterstitialAd(showAdNetworkIndex);
	}

	/// <summary>
	// This is the callback that an ad network calls when the ad closes.
	/// </summary>
	protected void onInterstitialAdClosed() {
		if (debug) {
			Debug.Log("AdsManager.onInterstitialAdClosed");
		}

		showingInterstitialAd = false;

		// tell the app that the ad closed
		if (onCurrentInterstitialAdClosed != null) {
			onCurrentInterstitialAdClosed();
		}
	}
}
