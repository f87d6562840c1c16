using UnityEngine;

/// <summary>The menu scene's objects, blank, as the scene holds them, with the managers that live across scenes.</summary>
public class MenuScene
{
	public readonly GameObject uiRoot = new GameObject("UI Root");
	public readonly MainMenuManager menus;
	public readonly UIPanel disclaimerPanel;
	public readonly QuitConfirmEventListener quit;

	public MenuScene()
	{
		new GameObject("soundManager").AddComponent<SoundManager>();
		new GameObject("vibrationManager").AddComponent<VibrationManager>();
		new GameObject("inAppPurchase").AddComponent<InAppPurchase>();
		new GameObject("pushNotification").AddComponent<PushNotification>();
		menus = new GameObject("mainMenuManager").AddComponent<MainMenuManager>();
		foreach (var f in typeof(MainMenuManager).GetFields())
		{
			GameObject menu = new GameObject(f.Name);
			menu.transform.SetParent(uiRoot.transform);
			f.SetValue(menus, menu);
		}
		menus.quitConfirmDialog.AddComponent<Animation>();
		quit = new GameObject("quitConfirmEventListener").AddComponent<QuitConfirmEventListener>();
		quit.quitConfirmDialog = menus.quitConfirmDialog;
		DisclaimerEventListener disclaimer = menus.disclaimer.AddComponent<DisclaimerEventListener>();
		disclaimer.disclaimerPanel = menus.disclaimer;
		disclaimer.selectCharactePanel = menus.selectCharacter;
		disclaimer.quitConfirmEventListener = quit;
		disclaimerPanel = menus.disclaimer.AddComponent<UIPanel>();
		TweenAlpha fade = menus.disclaimer.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;
	}
}
