/*
 * Runs the settings screen. Each button steps a PlayerPrefs integer through a fixed cycle, applies
 * the matching engine setting at once and rewrites the labels from the stored values. Sound is
 * shared with the audio manager and the fader through soundPref. The enemy-type choice picks a
 * sprite named "Enemy" plus the number.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {
	public static string soundPref = "SoundOnOffPreference";
	public static string frameratePref = "FrameratePreference";
	public static string physicsCalcsPref = "PhysicsCalcsPreference";
	public static string enemyTypePref = "EnemyTypePreference";
	
	public GameObject soundText;
	public GameObject framerateText;
	public GameObject physicsText;
	public GameObject enemyTypeButton;
	
	// Use this for initialization
	void Start () {
		setButtonsText();

		// An unset key reads as 0, so before the first press this loads the sprite "Enemy0".
		int enemyType = PlayerPrefs.GetInt (SettingsManager.enemyTypePref);
		enemyTypeButton.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Enemy"+enemyType);
	}

	/// <summary>
	/// Labels come from the stored values, not from the engine settings, so they show what was last
	/// saved.
	/// </summary>
	private void setButtonsText () {
		int currentMute = PlayerPrefs.GetInt (soundPref);
		int currentFramerate = PlayerPrefs.GetInt (frameratePref);
		int currentPhysicsCalcs = PlayerPrefs.GetInt (physicsCalcsPref);
		
		// Check for Adding negative: 0 = Sound , 1 = No Sound
		soundText.GetComponent<UnityEngine.UI.Text> ().text = currentMute == 0 ? "ON" : "OFF";
		
		// Check for Adding negative: 0 = 60 , 1 = 45... If Numer incorrect, 30
		framerateText.GetComponent<UnityEngine.UI.Text> ().text = currentFramerate == 0 ? "60" : currentFramerate == 1 ? "45" : "30";
		
		// Check for Adding negative: 0 = 60 , 1 = 45... If Numer incorrect, 30
		physicsText.GetComponent<UnityEngine.UI.Text> ().text = currentPhysicsCalcs == 0 ? "60" : currentPhysicsCalcs == 1 ? "45" : "30";
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The click plays after the preference changes, so turning sound on is heard and turning it
	/// off is silent.
	/// </summary>
	public void soundButtonPressed () {
		int currentMute = PlayerPrefs.GetInt (soundPref);
		
		// Check for Adding negative: 0 = Sound , 1 = No Sound
		if (currentMute == 0) {
			PlayerPrefs.SetInt (soundPref, 1);
			
			AudioListener.pause = true;
		} else {
			PlayerPrefs.SetInt (soundPref, 0);
			
			AudioListener.pause = false;
		}
		
		setButtonsText();
		
		MainGameAudioManager.playSmallButtonSound();
	}

	public void frButtonPressed () {
		MainGameAudioManager.playSmallButtonSound();
		int currentFramerate = PlayerPrefs.GetInt (frameratePref);
		
		// Check for Adding negative: 0 = 60 , 1 = 45... If Numer incorrect, 30
		if (currentFramerate == 0) {
			PlayerPrefs.SetInt (frameratePref, 1);
			
			Application.targetFrameRate = 45;
		} else if (currentFramerate == 1) {
			PlayerPrefs.SetInt (frameratePref, 2);
			
			Application.targetFrameRate = 30;
		} else {
			PlayerPrefs.SetInt (frameratePref, 0);
			
			Application.targetFrameRate = 60;
		}
		
		setButtonsText();
	}	

	public void pcButtonPressed () {
		MainGameAudioManager.playSmallButtonSound();
		int currentPhysicsCalcs = PlayerPrefs.GetInt (physicsCalcsPref);
		
		// Check for Adding negative: 0 = 60 , 1 = 45... If Numer incorrect, 30
		
		if (currentPhysicsCalcs == 0) {
			PlayerPrefs.SetInt (physicsCalcsPref, 1);
			
			Time.fixedDeltaTime = 0.02222f;
		} else if (currentPhysicsCalcs == 1) {
			PlayerPrefs.SetInt (physicsCalcsPref, 2);
			
			Time.fixedDeltaTime = 0.033333f;
		} else {
			PlayerPrefs.SetInt (physicsCalcsPref, 0);
			
			Time.fixedDeltaTime = 0.016f;
		}
		
		setButtonsText();
	}	

	public void GoBackPressed () {
		MainGameAudioManager.playSmallButtonSound();
		GameObject screenFadder = GameObject.Find ("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut> ().loadScene ("MainMenuScene");
	}
	
	public void EnemyTypePressed() {
		MainGameAudioManager.playSmallButtonSound();
		int typeEnemy = PlayerPrefs.GetInt (SettingsManager.enemyTypePref);
		typeEnemy += 1;
		// Types run from 1 to 7: 7 becomes 8 and wraps to 1, and an unset 0 becomes 1.
		if (typeEnemy >= 8) {
			typeEnemy = 1;		
		}
		Debug.Log (typeEnemy);
		PlayerPrefs.SetInt (SettingsManager.enemyTypePref, typeEnemy);
		enemyTypeButton.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Enemy"+typeEnemy);
	}
}
