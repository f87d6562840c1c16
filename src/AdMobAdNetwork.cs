using System;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial ads through AdMob: one interstitial object at a time, loaded by a request.
/// </summary>
public class AdMobAdNetwork : BaseAdNetwork {
	private const string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	private InterstitialAd interstitialAd;

	public AdMobAdNetwork() : base(AdNetworkType.AD_NETWORK_ADMOB) {
	}

	public override void initialize() {
		requestInterstitialAd();
	}

	public override void requestInterstitialAd() {
		destroyInterstitialAd();
		interstitialAd = new InterstitialAd(adUnitId);
		interstitialAd.OnAdFailedToShow += onAdFailedToShow;
		interstitialAd.OnAdClosed += onAdClosed;
		interstitialAd.LoadAd(new AdRequest.Builder().Build());
	}

	public override bool isInterstitialAdReady() {
		return interstitialAd != null && interstitialAd.IsLoaded();
	}

	public override void showIntersitialAd() {
		interstitialAd.Show();
	}

	public override void destroyInterstitialAd() {
		if (interstitialAd != null) {
			interstitialAd.Destroy();
			interstitialAd = null;
		}
	}

	private void onAdFailedToShow(object sender, AdErrorEventArgs args) {
		interstitialAdFailed(args.Message);
	}

	/// <summary>
	/// A shown interstitial is spent, so the next one is requested before the listener hears of
	/// the close.
	/// </summary>
	private void onAdClosed(object sender, EventArgs args) {
		requestInterstitialAd();
		interstitialAdClosed();
	}
}
