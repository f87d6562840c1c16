// The start: does what the engine does for the game's first scene, the menu. It creates the
// scene's objects (blank, named as the code looks them up), adds the scene's scripts and the
// managers that live across scenes, runs frames until the disclaimer has faded in, and prints what
// the game did. PlayerPrefs are kept under Application.persistentDataPath, so a second run reads
// back what the first one saved.
using System;
using UnityEngine;

class Program
{
	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	static void Main()
	{
		Console.WriteLine("saved language before this start: " + PlayerPrefs.GetString("lang", "(none)"));

		// the managers that live across scenes
		Make("soundManager").AddComponent<SoundManager>();
		Make("vibrationManager").AddComponent<VibrationManager>();
		Make("inAppPurchase").AddComponent<InAppPurchase>();
		Make("pushNotification").AddComponent<PushNotification>();

		// the menu scene
		GameObject uiRoot = Make("UI Root");
		MainMenuManager menus = Make("mainMenuManager").AddComponent<MainMenuManager>();
		menus.mainMenu = Make("mainMenu", uiRoot);
		menus.logoMenu = Make("logoMenu", uiRoot);
		menus.gameSettingMenu = Make("gameSettingMenu", uiRoot);
		menus.helpMenu = Make("helpMenu", uiRoot);
		menus.disclaimer = Make("disclaimer", uiRoot);
		menus.credit = Make("credit", uiRoot);
		menus.hallOfFame = Make("hallOfFame", uiRoot);
		menus.hallOfFameDetail = Make("hallOfFameDetail", uiRoot);
		menus.quitConfirmDialog = Make("quitConfirmDialog", uiRoot);
		menus.quitConfirmDialog.AddComponent<Animation>();
		menus.selectCharacter = Make("selectCharacter", uiRoot);
		menus.unlockedDescDialog = Make("unlockedDescDialog", uiRoot);

		QuitConfirmEventListener quit = Make("quitConfirmEventListener", uiRoot).AddComponent<QuitConfirmEventListener>();
		quit.quitConfirmDialog = menus.quitConfirmDialog;
		DisclaimerEventListener disclaimer = menus.disclaimer.AddComponent<DisclaimerEventListener>();
		disclaimer.disclaimerPanel = menus.disclaimer;
		disclaimer.selectCharactePanel = menus.selectCharacter;
		disclaimer.quitConfirmEventListener = quit;
		UIPanel panel = menus.disclaimer.AddComponent<UIPanel>();
		TweenAlpha fade = menus.disclaimer.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;

		int frames = 0;
		do { EngineHost.RunFrame(); frames++; } while (panel.alpha < 1f && frames < 600);

		Console.WriteLine("frames run: " + frames + " (disclaimer alpha " + panel.alpha + ")");
		foreach (GameObject menu in new[] { menus.disclaimer, menus.mainMenu, menus.logoMenu, menus.quitConfirmDialog })
			Console.WriteLine("menu " + menu.name + ": " + (menu.activeSelf ? "open" : "hidden"));
		Console.WriteLine("language: " + Localization.language + ", saved \"lang\": " + PlayerPrefs.GetString("lang", "(none)"));
		AdsManager ads = AdsManager.getSingleton();
		foreach (AdNetworkType type in new[] { AdNetworkType.AD_NETWORK_UNITY_ADS, AdNetworkType.AD_NETWORK_ADBUDDIZ, AdNetworkType.AD_NETWORK_ADMOB })
			Console.WriteLine("ad network " + type + ": " + (ads.hasAdNetworkType(type) ? "added" : "missing"));
		Console.WriteLine("ads initialised: " + ads.isInitialized() + ", an ad ready: " + ads.isInterstitialAdReady());
		Console.WriteLine("remove-ads bought: " + InAppPurchase.getSingleton().isAlreadyBuyNoAds() + " (billing stand-in, unpaid)");
		Console.WriteLine("Facebook initialised: " + FacebookManager.getSingleton().isInitialized());
		Console.WriteLine("OneSignal started: " + OneSignal.startInitCount + " times, opened-notification handler set: " + (OneSignal.notificationOpened != null));
		foreach (Exception e in EngineHost.errors) Console.WriteLine("error in a script: " + e.Message);
	}
}
