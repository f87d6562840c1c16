using UnityEngine;

public delegate void OnInterstitialAdFailed(string message);
public delegate void OnInterstitialAdClosed();

/// <summary>
/// What every ad network that AdsManager mediates shares: its type, the failed and closed
/// callbacks, the last failure message and the debug flag. Each network works through its own SDK.
/// </summary>
public abstract class BaseAdNetwork {
	protected AdNetworkType adNetworkType;
	private OnInterstitialAdFailed onInterstitialAdFailed;
	private OnInterstitialAdClosed onInterstitialAdClosed;
	private string interstitialAdFailedMessage = string.Empty;
	protected bool debug;

	protected BaseAdNetwork(AdNetworkType adNetworkType) {
		this.adNetworkType = adNetworkType;
	}

	public AdNetworkType getAdNetworkType() {
		return adNetworkType;
	}

	public void setOnInterstitialAdFailed(OnInterstitialAdFailed onAdFailed) {
		onInterstitialAdFailed = onAdFailed;
	}

	public void setOnInterstitialAdClosed(OnInterstitialAdClosed onAdClosed) {
		onInterstitialAdClosed = onAdClosed;
	}

	public string getInterstitialAdFailedMessage() {
		return adNetworkType + ": " + interstitialAdFailedMessage;
	}

	public void setDebug(bool value) {
		debug = value;
	}

	public abstract void initialize();
	public abstract void requestInterstitialAd();
	public abstract bool isInterstitialAdReady();
	public abstract void showIntersitialAd();
	public abstract void destroyInterstitialAd();

	/// <summary>
	/// Keeps the SDK's message for getInterstitialAdFailedMessage and tells the listener.
	/// </summary>
	protected void interstitialAdFailed(string message) {
		if (debug) {
			Debug.Log(adNetworkType + " interstitial ad failed: " + message);
		}
		interstitialAdFailedMessage = message;
		if (onInterstitialAdFailed != null) {
			onInterstitialAdFailed(message);
		}
	}

	protected void interstitialAdClosed() {
		if (onInterstitialAdClosed != null) {
			onInterstitialAdClosed();
		}
	}
}
