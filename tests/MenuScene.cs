/*
 * Builds GameObjects laid out like the menu scene, so that menu listeners find the objects they
 * use. Panel makes one panel that fades in, with a settings tray under it. Managers creates the
 * sound and vibration managers. The constructor creates an object for every public MainMenuManager
 * field under uiRoot and wires the quit and disclaimer listeners to them.
 */
using UnityEngine;

/// <summary>The menu scene's objects, blank, as the scene holds them, with the managers that live across scenes.</summary>
public class MenuScene
{
	public readonly GameObject uiRoot = new GameObject("UI Root");
	public readonly MainMenuManager menus;
	public readonly UIPanel disclaimerPanel;
	public readonly QuitConfirmEventListener quit;

	/// <summary>A menu panel as the scene holds it: a UIPanel that fades in, and the settings tray under it.</summary>
	public static GameObject Panel(string name, GameObject parent = null)
	{
		GameObject panel = new GameObject(name);
		if (parent != null) panel.transform.SetParent(parent.transform);
		panel.AddComponent<UIPanel>();
		TweenAlpha fade = panel.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.3f;
		GameObject tray = new GameObject("SettingsUiWidget");
		tray.transform.SetParent(panel.transform);
		new GameObject("gearOnButton").transform.SetParent(tray.transform);
		GameObject options = new GameObject("optionMenuEventListener");
		options.transform.SetParent(tray.transform);
		OptionMenuEventListener listener = options.AddComponent<OptionMenuEventListener>();
		// Each public OptionMenuEventListener field gets a child object named after it. SetValue
		// throws if a field cannot hold a GameObject, so this relies on every public field taking
		// one.
		foreach (var f in typeof(OptionMenuEventListener).GetFields())
		{
			GameObject button = new GameObject(f.Name);
			button.transform.SetParent(options.transform);
			f.SetValue(listener, button);
		}
		return panel;
	}

	/// <summary>The sound and vibration managers, the sound manager with the scene's music clips.</summary>
	public static void Managers()
	{
		SoundManager sound = new GameObject("soundManager").AddComponent<SoundManager>();
		foreach (string music in new[] { "01 BgmEncourage", "02 BgmWars", "03 BgmVictory" })
			sound.musicSounds.Add(new AudioClip { name = music, length = 60f });
		foreach (string effect in new[] { "05 SfxButton", "14 SfxWarnTimeOut", "15 SfxTimeOut" })
			sound.effectSounds.Add(new AudioClip { name = effect, length = 1f });
		new GameObject("vibrationManager").AddComponent<VibrationManager>();
	}

	public MenuScene()
	{
		Managers();
		new GameObject("inAppPurchase").AddComponent<InAppPurchase>();
		new GameObject("pushNotification").AddComponent<PushNotification>();
		menus = new GameObject("mainMenuManager").AddComponent<MainMenuManager>();
		// Every public MainMenuManager field is filled here, including quitConfirmDialog,
		// disclaimer and selectCharacter. The wiring below reads those fields, so it has to come
		// after this loop.
		foreach (var f in typeof(MainMenuManager).GetFields())
		{
			GameObject menu = new GameObject(f.Name);
			menu.transform.SetParent(uiRoot.transform);
			f.SetValue(menus, menu);
		}
		menus.quitConfirmDialog.AddComponent<Animation>();
		// The quit listener and the disclaimer listener share the single quitConfirmDialog object
		// held by MainMenuManager.
		quit = new GameObject("quitConfirmEventListener").AddComponent<QuitConfirmEventListener>();
		quit.quitConfirmDialog = menus.quitConfirmDialog;
		DisclaimerEventListener disclaimer = menus.disclaimer.AddComponent<DisclaimerEventListener>();
		disclaimer.disclaimerPanel = menus.disclaimer;
		disclaimer.selectCharactePanel = menus.selectCharacter;
		disclaimer.quitConfirmEventListener = quit;
		// The disclaimer fades in over 0.5 seconds, slower than the 0.3 used by panels from Panel.
		disclaimerPanel = menus.disclaimer.AddComponent<UIPanel>();
		TweenAlpha fade = menus.disclaimer.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;
	}
}
