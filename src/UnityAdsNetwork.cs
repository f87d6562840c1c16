/*
 * Shows interstitials through the Unity Ads Advertisement class. initialize passes the game id
 * with the debug flag as test mode, and readiness is asked of the SDK. Each show's result becomes
 * the base class's failed or closed callback.
 */
using UnityEngine.Advertisements;

/// <summary>
/// Interstitial ads through Unity Ads.
/// </summary>
public class UnityAdsNetwork : BaseAdNetwork {
	private const string gameId = "YOUR_UNITY_ADS_GAME_ID";

	public UnityAdsNetwork() : base(AdNetworkType.AD_NETWORK_UNITY_ADS) {
	}

	public override void initialize() {
		Advertisement.Initialize(gameId, debug);
	}

	/// <summary>
	/// Unity Ads fetches its ads by itself once initialized.
	/// </summary>
	public override void requestInterstitialAd() {
	}

	public override bool isInterstitialAdReady() {
		return Advertisement.IsReady();
	}

	public override void showIntersitialAd() {
		ShowOptions options = new ShowOptions();
		options.resultCallback = onShowResult;
		Advertisement.Show(options);
	}

	public override void destroyInterstitialAd() {
	}

	private void onShowResult(ShowResult result) {
		// Skipped counts as closed. Only Failed is reported, with a fixed message because
		// ShowResult carries none.
		if (result == ShowResult.Failed) {
			interstitialAdFailed("Unity Ads failed to show the ad");
		}
		else {
			interstitialAdClosed();
		}
	}
}
