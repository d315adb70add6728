using UnityEngine;

/// <summary>
/// Holds one shared AudioSource, so starting any effect replaces the clip that is already playing.
/// </summary>
public class MainGameAudioManager : MonoBehaviour {
	/// <summary>
	/// Static fields are set in Start, so calling a play method before the first Start runs finds
	/// them null.
	/// </summary>
	static AudioSource audioSource;
	static AudioClip playerLostSound;
	static AudioClip enemyhitSound;
	static AudioClip checkpointSound;
	static AudioClip levelCompletedSound;
	static AudioClip bigButtonPressedSound;
	static AudioClip smallButtonPressedSound;

	void Awake() {
		// Don't destroy between scenes
		DontDestroyOnLoad (this.gameObject);
	}
	// Use this for initialization
	void Start () {
		audioSource = gameObject.audio;
		playerLostSound = (AudioClip)Resources.Load ("Hit");
		// The same clip is loaded for player lost and enemy hit, and again for checkpoint and
		// level completed.
		enemyhitSound = (AudioClip)Resources.Load ("Hit");
		checkpointSound = (AudioClip)Resources.Load ("CheckpointSound");
		levelCompletedSound = (AudioClip)Resources.Load ("CheckpointSound");
		bigButtonPressedSound = (AudioClip)Resources.Load ("ButtonPressedSound");
		smallButtonPressedSound = (AudioClip)Resources.Load ("BeepSound");
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Each play method reads the sound preference at call time; a missing key reads as 0, so sound
	/// is on by default.
	/// </summary>
	public static void playPlayerLostSound() {
		int currentMute = PlayerPrefs.GetInt (SettingsManager.soundPref);

		// Check for Adding negative: 0 = Sound , 1 = No Sound
		if (currentMute == 0) {
			audioSource.clip = playerLostSound;
			audioSource.Play ();
		}
	}

	public static void playEnemyHitSound() {
		int currentMute = PlayerPrefs.GetInt (SettingsManager.soundPref);
		
		// Check for Adding negative: 0 = Sound , 1 = No Sound
		if (currentMute == 0) {
			audioSource.clip = enemyhitSound;
			audioSource.Play ();
		}
	}

	public static void playCheckpointSound() {
		int currentMute = PlayerPrefs.GetInt (SettingsManager.soundPref);
		
		// Check for Adding negative: 0 = Sound , 1 = No Sound
		if (currentMute == 0) {
			audioSource.clip = checkpointSound;
			audioSource.Play ();
		}
	}

	public static void playLevelCompletedSound() {
		int currentMute = PlayerPrefs.GetInt (SettingsManager.soundPref);
		
		// Check for Adding negative: 0 = Sound , 1 = No Sound
		if (currentMute == 0) {
			audioSource.clip = levelCompletedSound;
			audioSource.Play ();
		}
	}

	public static void playBigButtonSound() {
		int currentMute = PlayerPrefs.GetInt (SettingsManager.soundPref);
		
		// Check for Adding negative: 0 = Sound , 1 = No Sound
		if (currentMute == 0) {
			audioSource.clip = bigButtonPressedSound;
			audioSource.Play ();
		}
	}

	public static void playSmallButtonSound() {
		int currentMute = PlayerPrefs.GetInt (SettingsManager.soundPref);
		
		// Check for Adding negative: 0 = Sound , 1 = No Sound
		if (currentMute == 0) {
			audioSource.clip = smallButtonPressedSound;
			audioSource.Play ();
		}
	}
}
