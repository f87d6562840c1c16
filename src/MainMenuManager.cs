/*
 * Prepares the menu scene: it caps the frame rate at 60, resets the time scale, sets up ad
 * networks on a disclaimer start, hides every menu panel, shows only the panel named by a static
 * string, and stops all sound. Because firstActiveMenu is static, a value set through
 * setFirstActiveMenu stays across scene loads, so the scene can open at the main menu instead of
 * the disclaimer.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

	public GameObject mainMenu;
	public GameObject logoMenu;
	public GameObject gameSettingMenu;
	public GameObject helpMenu;
	public GameObject disclaimer;
	public GameObject credit;
	public GameObject hallOfFame;
	public GameObject hallOfFameDetail;
	public GameObject quitConfirmDialog;
	public GameObject selectCharacter;
	public GameObject unlockedDescDialog;

	/// <summary>
	/// Defaults to "disclaimer"; Start acts only on "disclaimer" and "mainMenu".
	/// </summary>
	private static string firstActiveMenu = "disclaimer";

	public static void setFirstActiveMenu(string menu) {
		firstActiveMenu = menu;
		
	}
	
	public static string getFirstActiveMenu() {
		return firstActiveMenu;
	}

	void Awake() {
		Application.targetFrameRate = 60;
		
		/* initialize AdsManager */
		AdsManager adsManager = AdsManager.getSingleton();
		// Ad networks are registered and initialised only on a disclaimer start; a start at the
		// main menu skips this.
		if (firstActiveMenu == "disclaimer") {
			adsManager.addAdNetwork(AdNetworkType.AD_NETWORK_UNITY_ADS);
			adsManager.addAdNetwork(AdNetworkType.AD_NETWORK_ADBUDDIZ);
			adsManager.addAdNetwork(AdNetworkType.AD_NETWORK_ADMOB);
			adsManager.setDebug(false);
			adsManager.initialize();
		}

		/* SET Time Scale */
		Time.timeScale = 1.0f;
	}

	// Use this for initialization
	void Start () {
		disclaimer.SetActive(false);
		logoMenu.SetActive(false);
		mainMenu.SetActive(false);
		gameSettingMenu.SetActive(false);
		helpMenu.SetActive(false);
		credit.SetActive(false);
		hallOfFame.SetActive(false);
		hallOfFameDetail.SetActive(false);
		// The quit dialog is the only panel left active here.
		quitConfirmDialog.SetActive(true);
		selectCharacter.SetActive(false);
		unlockedDescDialog.SetActive(false);
		// Any other string leaves every menu panel hidden.
		if (firstActiveMenu == "disclaimer") {
			disclaimer.SetActive(true);
		}
		else if (firstActiveMenu == "mainMenu") {
			mainMenu.SetActive(true);
		}


		/* Stop Sound */
		SoundManager soundManager = SoundManager.getSingleton ();
		soundManager.stopAllSoundEffects ();
		soundManager.stopBackgroundMusic ();
	}
	
	// Update is called once per frame
	void Update () {

	}
}
