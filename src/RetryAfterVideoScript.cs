/*
 * Shows the saved level progress as a rounded percentage, so 0.456 becomes "Retry (46%)"; its
 * button fades back to MainScene.
 */
using UnityEngine;

public class RetryAfterVideoScript : MonoBehaviour {
	public GameObject retryAtText;
	// Use this for initialization
	void Start () {
		float pr = PlayerPrefs.GetFloat ("LevelProgress");
		int percentage = Mathf.RoundToInt(pr*100);
		retryAtText.GetComponent<UnityEngine.UI.Text> ().text = "Retry ("+percentage+"%)";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RetryAtButtonPressed() {	
		GameObject screenFadder = GameObject.Find ("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut> ().loadScene ("MainScene");
	}
}
