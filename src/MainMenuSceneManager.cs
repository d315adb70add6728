/*
 * Runs the main menu. On start it makes sure the shared ad, fader and immersive-mode objects
 * exist, and hides the no-ads purchase button unless the store reports none owned. After three
 * seconds it fades the menu buttons in and lets them respond. Each button handler plays a click
 * through MainGameAudioManager and asks the persistent ScreenFadder object to fade to another
 * scene.
 */
using UnityEngine;
using Soomla.Store;

public class MainMenuSceneManager : MonoBehaviour {
	private bool showButtons;
	/// <summary>
	/// Static, so once ShowButtons has set it, it stays true for the rest of the run and later
	/// visits to the menu accept clicks at once.
	/// </summary>
	private static bool buttonsActive = false;
	private GameObject creditsButton;
	private GameObject playButton;
	private GameObject settingsButton;
	private GameObject noAdsButton;
	
	// Use this for initialization
	void Start () {
		bool noAdsButtonActive = false;
		// The button is kept only when the store is up and the no-ads balance is zero or less;
		// otherwise it is deactivated further down.
		if (NovaSpinAssets.storeInitialized) {
			int num = StoreInventory.GetItemBalance (NovaSpinAssets.NO_ADS_LIFETIME_ITEM_ID);
			if (num <= 0) {
				GameObject noAdsButton = GameObject.Find("NoAdsButton");
				noAdsButtonActive = true;
			}
		}
		InstantiateGameObjectIfNotFound ("AdManager");
		InstantiateGameObjectIfNotFound ("Chartboost");
		InstantiateGameObjectIfNotFound ("ScreenFadder");
        InstantiateGameObjectIfNotFound("AndroidImmersiveMode");

        // Set in retry screen to false
        GameObject adManager = GameObject.Find ("AdManager");
		adManager.GetComponent<AdManager> ().inRetryScreen = false;
		creditsButton = GameObject.Find ("CreditsButton");
		playButton = GameObject.Find ("StartGameButton");
		settingsButton = GameObject.Find ("SettingsButton");
		noAdsButton = GameObject.Find ("NoAdsButton");
		if (!noAdsButtonActive) {
			noAdsButton.SetActive(false);		
		}
		Invoke ("ShowButtons",3.0f);
	}
	
	/// <summary>
	/// Instantiate names a copy "Name(Clone)", so the copy is renamed to the plain name for later
	/// GameObject.Find calls, such as the AdManager lookup in Start; Chartboost keeps its clone
	/// name.
	/// </summary>
	private void InstantiateGameObjectIfNotFound(string gameObjectName) {
		GameObject prefab = GameObject.Find (gameObjectName);
		
		if (prefab == null) {
			prefab = (GameObject) Instantiate (Resources.Load (gameObjectName));
			if (gameObjectName != "Chartboost") {
				prefab.name = gameObjectName;			
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Alpha grows by the frame time, so from zero the buttons reach full opacity after about
		// one second; only the credits button's alpha ends the fade.
		if (showButtons) {
			Color alpha1 = creditsButton.GetComponent<UnityEngine.UI.Image>().color;
			Color alpha2 = playButton.GetComponent<UnityEngine.UI.Image>().color;
			Color alpha3 = settingsButton.GetComponent<UnityEngine.UI.Image>().color;
			
			alpha1.a = alpha1.a+Time.deltaTime;
			alpha2.a = alpha2.a+Time.deltaTime;
			alpha3.a = alpha3.a+Time.deltaTime;
			
			creditsButton.GetComponent<UnityEngine.UI.Image>().color = alpha1;
			playButton.GetComponent<UnityEngine.UI.Image>().color = alpha2;
			settingsButton.GetComponent<UnityEngine.UI.Image>().color = alpha3;
			if (noAdsButton.activeSelf) {
				noAdsButton.GetComponent<UnityEngine.UI.Image>().color = alpha3;
			}
			if (alpha1.a >= 1.0) {
				showButtons = false;
			}			
		}


	}

	public void NoAdsPressed() {
		if (NovaSpinAssets.storeInitialized) {
			// A UnityException from the purchase call is swallowed so the menu keeps running.
			try {
				StoreInventory.BuyItem(NovaSpinAssets.NO_ADS_LTVG.ItemId);
			} catch (UnityException) {
			}
		}
	}


	public void StartGameClicked () {
		// Clicks are ignored until ShowButtons has run.
		if (!buttonsActive) {
			return;		
		}
		MainGameAudioManager.playBigButtonSound ();	
		GameObject screenFadder = GameObject.Find ("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut> ().loadScene ("LevelSelector");
	}
	
	public void CreditsButtonClicked () {
		if (!buttonsActive) {
			return;		
		}
		MainGameAudioManager.playBigButtonSound ();
		GameObject screenFadder = GameObject.Find ("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut> ().loadScene ("CreditsScene");	
	}
	
	public void SettingsButtonClicked () {
		if (!buttonsActive) {
			return;		
		}
		MainGameAudioManager.playBigButtonSound ();
		GameObject screenFadder = GameObject.Find ("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut> ().loadScene ("SettingsScene");	
	}

	private void ShowButtons() {
		buttonsActive = true;
		showButtons = true;
	}
}
