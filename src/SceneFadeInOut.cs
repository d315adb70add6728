/*
 * Draws a full-screen texture whose alpha ramps up before a scene load and down after it. The
 * object survives loads, so the same instance fades the new scene in.
 */
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour {
	
	public float timeToCompleteFading = 2.0f;
	public int drawDepth = -1000;
	public Texture2D fadeTexture;
	
	private bool fadeOut;
	private bool fadeIn = true;
	private bool loadingScene;
	
	private float alpha = 1.0f;
	private float fadeDir = -1.0f;

	private string workingSceneName;

	void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}

	void OnGUI () {
		if (fadeIn || fadeOut) {
			fadeDir = fadeOut ? 1.0f : -1.0f;
			
			// OnGUI runs for several events each frame, so alpha moves on the repaint event alone,
			// once a frame, and a fade takes timeToCompleteFading seconds.
			if (Event.current.type == EventType.Repaint) {
				// Example: with a one-second fade at 60 frames per second, alpha changes by about
				// 0.0167 per frame, so a fade takes about 60 frames.
				alpha += fadeDir * Time.deltaTime/timeToCompleteFading;
			}
			GUI.color = new Color { a = alpha };
			GUI.depth = drawDepth;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);

			if (alpha >= 1.0f) {
				alpha = 1.0f;
				fadeOut = false;
				
				if (loadingScene){
					fadeIn = true;
					loadingScene = false;
					// The saved sound setting is applied to the listener pause before the new
					// scene loads.
					int currentMute = PlayerPrefs.GetInt (SettingsManager.soundPref);
					
					// Check for Adding negative: 0 = Sound , 1 = No Sound
					if (currentMute == 0) {
						AudioListener.pause = false;
					} else {
						AudioListener.pause = true;
					}					
					Application.LoadLevel (workingSceneName);
				}
			} else if (alpha <= 0.0f) {
				alpha = 0.0f;
				fadeIn = false;
			}
		}
	}

	public void loadScene(string sceneName) {
		loadScene (sceneName, 1.0f);
	}

	public void loadScene(string sceneName, float animationTime) {
		timeToCompleteFading = animationTime;
		loadingScene = true;
		fadeOut = true;
		// Starting at zero means a fade-out begins from clear even if a fade-in was still running.
		alpha = 0.0f;
		workingSceneName = sceneName;
	}
}
