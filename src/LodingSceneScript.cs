/*
 * Applies the saved sound, frame-rate and physics-rate settings at launch. It then starts the
 * Soomla store and moves on to the intro scene when the store reports ready or after seven
 * seconds, whichever comes first.
 */
using System.Collections;
using UnityEngine;
using Soomla.Store;

public class LodingSceneScript : MonoBehaviour {

	/// <summary>
	/// Set once the intro is asked for, so a store that reports ready after the timeout only
	/// records it.
	/// </summary>
	private bool introLoaded;

	void Start () {
		
		int sound = PlayerPrefs.GetInt(SettingsManager.soundPref);
		int framerate = PlayerPrefs.GetInt(SettingsManager.frameratePref);
		int physicsCalcs = PlayerPrefs.GetInt(SettingsManager.physicsCalcsPref);
		int enemyType = PlayerPrefs.GetInt(SettingsManager.enemyTypePref);
		// An unset key reads as 0, so the enemy type defaults to 1.
		if (enemyType == 0) {
			PlayerPrefs.SetInt(SettingsManager.enemyTypePref, 1);
		}
		
		// A sound setting of 0 means audio plays; any other value pauses it.
		if (sound == 0) {
			AudioListener.pause = false;
		} else {
			AudioListener.pause = true;
		}
		
		if (framerate == 0) {
			Application.targetFrameRate = 60;
		} else if (framerate == 1) {
			Application.targetFrameRate = 45;
		} else {
			Application.targetFrameRate = 30;
		}
		
		if (physicsCalcs == 0) {
			// Physics steps of about 1/60, 1/45 and 1/30 seconds match the three frame-rate
			// choices.
			Time.fixedDeltaTime = 0.016f;
		} else if (physicsCalcs == 1) {
			Time.fixedDeltaTime = 0.02222f;
		} else {
			Time.fixedDeltaTime = 0.033333f;
		}

		// The timer starts before the store, so the intro still loads if the store never reports
		// ready.
		StartCoroutine(WaitAndGoToIntroScene(7f));

		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		SoomlaStore.Initialize(new NovaSpinAssets());
	}

	private void OnSoomlaStoreInitialized() {
		NovaSpinAssets.storeInitialized = true;
		if (!introLoaded) {
			introLoaded = true;
			Application.LoadLevel("IntroScene");
		}
	}
	
	private IEnumerator WaitAndGoToIntroScene (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		introLoaded = true;
		Application.LoadLevel("IntroScene");
	}
	
	void Update () {
	
	}
}
