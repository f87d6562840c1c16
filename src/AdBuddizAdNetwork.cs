/// <summary>
/// Interstitial ads through AdBuddiz, which caches its ads once given the publisher key.
/// </summary>
public class AdBuddizAdNetwork : BaseAdNetwork {
	private const string publisherKey = "YOUR_ADBUDDIZ_PUBLISHER_KEY";

	public AdBuddizAdNetwork() : base(AdNetworkType.AD_NETWORK_ADBUDDIZ) {
	}

	/// <summary>
	/// Test mode follows the debug flag, so setDebug must come first. Both binding callbacks are
	/// set with a plain assignment, which replaces any earlier handler; they send failures and
	/// hides to the base class's listeners.
	/// </summary>
	public override void initialize() {
		AdBuddizBinding.SetPublisherKey(publisherKey);
		AdBuddizBinding.SetTestModeActive(debug);
		AdBuddizBinding.didFailToShowAd = interstitialAdFailed;
		AdBuddizBinding.didHideAd = interstitialAdClosed;
		AdBuddizBinding.CacheAds();
	}

	public override void requestInterstitialAd() {
		AdBuddizBinding.CacheAds();
	}

	public override bool isInterstitialAdReady() {
		return AdBuddizBinding.IsReadyToShowAd();
	}

	public override void showIntersitialAd() {
		AdBuddizBinding.ShowAd();
	}

	/// <summary>
	/// Nothing to release, since the binding keeps its cached ads itself.
	/// </summary>
	public override void destroyInterstitialAd() {
	}
}
