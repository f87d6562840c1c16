/*
 * Checks the menu scene's first start and its return after a match. With no saved language, the
 * Thai system language is chosen and "th" is stored. A saved "en" keeps English. In both cases the
 * disclaimer shows, the ad networks, Facebook and notifications are set up, and no-ads is
 * unbought. Once the main menu is set as the first active menu, a reloaded menu scene skips the
 * disclaimer.
 */
using UnityEngine;
using Xunit;

public class FirstStartTests : GameTest
{
	[Theory]
	[InlineData("en", "English", "en")]
	[InlineData(null, "Thai", "th")]
	public void FirstStartOpensTheDisclaimerWithAdsAndServicesSetUp(string savedLang, string language, string langAfter)
	{
		// The system language is set before the scene exists, so only a start without a saved
		// "lang" picks it up.
		EngineHost.systemLanguage = SystemLanguage.Thai;
		if (savedLang != null) PlayerPrefs.SetString("lang", savedLang);
		MenuScene scene = new MenuScene();

		EngineHost.RunFor(1f);

		Assert.Empty(EngineHost.errors);
		Assert.True(scene.menus.disclaimer.activeSelf);
		Assert.Equal(1f, scene.disclaimerPanel.alpha);
		Assert.False(scene.menus.mainMenu.activeSelf);
		Assert.False(scene.menus.logoMenu.activeSelf);
		Assert.False(scene.menus.quitConfirmDialog.activeSelf);
		AdsManager ads = AdsManager.getSingleton();
		Assert.True(ads.hasAdNetworkType(AdNetworkType.AD_NETWORK_UNITY_ADS));
		Assert.True(ads.hasAdNetworkType(AdNetworkType.AD_NETWORK_ADBUDDIZ));
		Assert.True(ads.hasAdNetworkType(AdNetworkType.AD_NETWORK_ADMOB));
		Assert.True(ads.isInitialized());
		Assert.True(ads.isInterstitialAdReady());
		Assert.Equal(language, Localization.language);
		Assert.Equal(langAfter, PlayerPrefs.GetString("lang", null));
		Assert.True(FacebookManager.getSingleton().isInitialized());
		Assert.NotNull(OneSignal.notificationOpened);
		Assert.False(InAppPurchase.getSingleton().isAlreadyBuyNoAds());
	}

	[Fact]
	public void AfterAMatchTheMainMenuOpens()
	{
		new MenuScene();
		EngineHost.RunFrames(3);
		// This is set before the reload, so the second scene opens on the main menu.
		MainMenuManager.setFirstActiveMenu("mainMenu");
		UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
		MenuScene again = new MenuScene();

		EngineHost.RunFrames(3);

		Assert.True(again.menus.mainMenu.activeSelf);
		Assert.False(again.menus.disclaimer.activeSelf);
		Assert.True(AdsManager.getSingleton().isInitialized());
	}
}
