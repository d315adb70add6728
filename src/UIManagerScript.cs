using UnityEngine;

/// <summary>
/// The retry screen: tells the AdManager it shows and how far the player got, and offers an ad
/// before going back to the level.
/// </summary>
public class UIManagerScript : MonoBehaviour {

	/// <summary>
	/// Set when the ad button is pressed, so a second press does nothing until AdManager clears it.
	/// </summary>
	public static bool buttonPressed = false;

	private AdManager adManager;

	void Start () {
		buttonPressed = false;
		adManager = GameObject.Find("AdManager").GetComponent<AdManager>();
		adManager.inRetryScreen = true;
		adManager.progressPercentage = Mathf.RoundToInt(PlayerPrefs.GetFloat("LevelProgress")*100);
		adManager.showInterstitialRandom();
	}

	public void AdButtonPressed () {
		if (buttonPressed) {
			return;
		}
		buttonPressed = true;
		adManager.videoButtonPressed = true;
		adManager.showVideoOrInterstitialThenLoadMainScene();
	}
}
