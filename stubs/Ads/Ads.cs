// Stand-ins for the ad SDKs (ad services): Unity Ads, AdBuddiz and AdMob. No network: an ad
// requested is ready at once, and showing it reports it closed on the next frame. `showFails` (host-facing, for a
// test's own call) makes the next shows fail with the SDK's message, as with no fill; `shown`
// counts the ads that were put on screen.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool showFails;
		public static int shown;
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady() { return isInitialized; }
		public static void Show(ShowOptions options)
		{
			ShowResult result = showFails || !isInitialized ? ShowResult.Failed : ShowResult.Finished;
			if (result == ShowResult.Finished) shown++;
			EngineHost.NextFrame(() => options?.resultCallback?.Invoke(result));
		}
		internal static void Reset() { isInitialized = false; showFails = false; shown = 0; }
	}
}

/// <summary>AdBuddiz: caches ads once it has the publisher key; tells of a hidden ad or a failed show.</summary>
public static class AdBuddizBinding
{
	public static bool showFails;
	public static int shown;
	public static Action didHideAd;
	public static Action<string> didFailToShowAd;
	static string publisherKey;
	static bool cached;

	public static void SetPublisherKey(string key) { publisherKey = key; }
	public static void SetTestModeActive(bool active) { }
	public static void CacheAds() { cached = publisherKey != null; }
	public static bool IsReadyToShowAd() { return cached; }
	public static void ShowAd()
	{
		if (showFails || !cached) { EngineHost.NextFrame(() => didFailToShowAd?.Invoke("NO_MORE_AVAILABLE_ADS")); return; }
		shown++;
		EngineHost.NextFrame(() => didHideAd?.Invoke());
	}
	internal static void Reset() { publisherKey = null; cached = false; showFails = false; shown = 0; didHideAd = null; didFailToShowAd = null; }
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdErrorEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>An AdMob interstitial: loaded by a request, shown once.</summary>
	public class InterstitialAd
	{
		public static bool showFails;
		public static int shown;
		readonly string adUnitId;
		bool loaded, destroyed;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = !destroyed; }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (showFails || !loaded) { EngineHost.NextFrame(() => OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs { Message = "No fill for " + adUnitId })); return; }
			loaded = false;
			shown++;
			EngineHost.NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
		public void Destroy() { destroyed = true; loaded = false; }
	}
}
