/*
 * Builds the level-select grid at runtime: it reads the level list from an XML resource, creates
 * one button per level in rows of five between two marker objects, and dims and disables levels
 * whose prerequisite has not been passed. Clicking an open level writes its file, song and start
 * offset to PlayerPrefs for the game scene, then fades to the tutorial or main scene. Pass flags
 * come from the LevelPassed prefs that the game sets on a win.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectorScript : MonoBehaviour {

	/// <summary>
	/// Keyed by level name, which is also how PlayAfterLevel parameters refer to other levels.
	/// </summary>
	private Dictionary <string, Level> levels;

	public GameObject canvas = null;
	public GameObject panel = null;
	public GameObject topTextGameObject = null;
	public GameObject leftMarker = null;
	public GameObject rightMarker = null;
	public GameObject referenceButtonWidth = null;

	private float numLevelsPerRow = 5;

	void Start () {

		Vector3[] corners = new Vector3[4];
    	Rect screenRect = GetScreenRect(canvas.GetComponent<RectTransform>(), corners);

    	float topTextY = topTextGameObject.GetComponent<RectTransform>().localPosition.y;
    	float xLeftMarker = leftMarker.GetComponent<RectTransform>().localPosition.x;
    	float xRightMarker = rightMarker.GetComponent<RectTransform>().localPosition.x;

    	float gap = xRightMarker - xLeftMarker;
    	// Five buttons and their gaps fit the marker span with offset = gap / 8 and a step of 1.5
    	// × offset; a gap of 800 places buttons at 100, 250, 400, 550 and 700 from the left
    	// marker, with rows 150 apart.
    	float offset = gap / (numLevelsPerRow + (numLevelsPerRow+1)/2);

    	// Works out to 1.6/11 of the screen width, which is 160 on an 1100-pixel screen.
    	float buttonSize = Screen.width/(numLevelsPerRow+(numLevelsPerRow+1));
    	buttonSize *= 2;
    	buttonSize *= 0.8f;

    	levels = loadLevels("_ListOfLevels");

    	float baseX = xLeftMarker;
    	baseX += offset;
    	float newX = baseX;
    	float newY = topTextY - offset;

    	int j = 0;

		// Buttons are placed in the order the dictionary enumerates its levels.
		foreach (Level level in levels.Values) {

			bool buttonIsClickable = false;	
		
			// A level is open when it has no prerequisite, when it is itself passed, or when its
			// PlayAfterLevel level is passed. That parameter must name an existing level, or the
			// lookup throws.
			if (level.Parameters["PlayAfterLevel"].Equals("None")) {			
				buttonIsClickable = true;
			} else if (level.LevelPassed != 0) {
				buttonIsClickable = true;
			} else if (!(levels[level.Parameters["PlayAfterLevel"]].LevelPassed == 0)) {
				buttonIsClickable = true;
			}	
				
			j++;

			GameObject buttonGameObject = new GameObject("button", typeof(RectTransform));
			Button buttonComponent = buttonGameObject.AddComponent<Button>();
			buttonGameObject.AddComponent<CanvasRenderer>();
			buttonGameObject.transform.SetParent(panel.transform);
			buttonComponent.transition = Selectable.Transition.SpriteSwap;
			Image image = buttonGameObject.AddComponent<Image>();
			image.sprite = Resources.Load<Sprite>("NumberButton");
			image.type = Image.Type.Sliced;
			image.useGUILayout = true;

			GameObject textGameObject = new GameObject("text", typeof(RectTransform));
			Text textComponent = textGameObject.AddComponent<Text>();
			textGameObject.transform.SetParent(buttonGameObject.transform);
			textComponent.text = level.Name;
			textComponent.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonSize, buttonSize);

			// With an unknown dpi (0) the text size is 100; at 400 dpi it is 54.
			if (Screen.dpi < 1) {
				textComponent.fontSize = 100;
			} else {
				textComponent.fontSize = (int)(Screen.dpi * 0.13715711f);
			}

			textComponent.font = Resources.Load<Font>("good times rg");

			textComponent.color = Color.black;
			textComponent.alignment = TextAnchor.MiddleCenter;

			RectTransform rectTransform = buttonGameObject.GetComponent<RectTransform>();

			rectTransform.localPosition = new Vector3(newX, newY, rectTransform.localPosition.z);
			rectTransform.sizeDelta = new Vector2(buttonSize, buttonSize);

			if (buttonIsClickable) {
				// Copied into a local declared inside the loop, so each listener captures its own
				// level.
				Level parameterLevel = level;
				buttonComponent.onClick.AddListener(() => {buttonPressed(parameterLevel);});
			} else {
				// Locked buttons get no listener and are drawn at 30% opacity.
				Color imageColor = image.color;
				imageColor.a = 0.3f;
				image.color = imageColor;
			}

			newX += 3*offset/2;

			// After every fifth button, the next row starts back at the left, 1.5 × offset lower.
			if (j % numLevelsPerRow == 0) {
				newX = baseX;
				newY -= 3*offset/2;
			}
		}

	}

	private void buttonPressed (Level level) {
		MainGameAudioManager.playBigButtonSound();
		// The game scene reads these keys; StartEnemyIndex 0 and LevelProgress 0 start the level
		// from its beginning.
		PlayerPrefs.SetString("LevelFileName", level.XmlFileName);
		PlayerPrefs.SetString("LevelAudio", level.Parameters["Audio"]);
		PlayerPrefs.SetString("LevelAudioStartSec", level.Parameters["AudioStartSec"]);
		PlayerPrefs.SetInt("StartEnemyIndex", 0);
		PlayerPrefs.SetFloat("LevelProgress", 0);
		GameObject screenFadder = GameObject.Find("ScreenFadder");

		// Level1 goes through the tutorial scene instead of the main scene.
		if (level.XmlFileName == "Level1") {
			screenFadder.GetComponent<SceneFadeInOut>().loadScene("TutorialScene");
		}	else {
			screenFadder.GetComponent<SceneFadeInOut>().loadScene("MainScene");
		}
	}


	void OnGUI () {
    }

	// Update is called once per frame
	void Update () {
	
	}

    
    /// <summary>
    /// Plain holder for one entry of the level list; Parameters keeps the raw string values from
    /// its params element.
    /// </summary>
    public class Level {
    	string name;
    	string xmlFileName;
    	Dictionary<string, string> parameters;

    	int levelPassed;


    	public Level (string name, string xmlFileName, Dictionary<string, string> parameters, int levelPassed) {
    		this.name = name;
    		this.xmlFileName = xmlFileName;
    		this.parameters = parameters;
    		this.levelPassed = levelPassed;
    	}

    	public string Name {
	    	get { return name; }
	    	set { name = value; }
	  	}

	  	public string XmlFileName {
	    	get { return xmlFileName; }
	    	set { xmlFileName = value; }
	  	}

	  	public Dictionary<string, string> Parameters {
	    	get { return parameters; }
	    	set { parameters = value; }
	  	}

	  	public int LevelPassed {
	    	get { return levelPassed; }
	    	set { levelPassed = value; }
	  	}

    }

    //Returns a dictionary containing all the levels loaded
	public static Dictionary<string, Level> loadLevels (string levelsFileName) {

		Dictionary <string, Level> levels = new Dictionary <string, Level>();

		TextAsset xmlLevelsTextAsset = (TextAsset)Resources.Load(levelsFileName);

		// A missing asset gives an empty dictionary.
		if (xmlLevelsTextAsset != null) {

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (xmlLevelsTextAsset.text);
			XmlNodeList levelNodeList = xmlDocument.GetElementsByTagName("level");

			foreach (XmlNode levelNode in levelNodeList) {
				
				string name = levelNode.Attributes["name"].Value;
				string xmlFileName = levelNode.Attributes["xmlFileName"].Value;

				Dictionary<string, string> parameters = new Dictionary<string, string>();
				XmlNodeList xmlParamNodeList = (levelNode["params"]).ChildNodes;
				// Each param child supplies name and value attributes; a repeated parameter name,
				// or a repeated level name below, makes Add throw.
				for (int j = 0; j < xmlParamNodeList.Count; j++) {
					string paramName = xmlParamNodeList.Item(j).Attributes["name"].Value;
					string paramValue = xmlParamNodeList.Item(j).Attributes["value"].Value;
					parameters.Add(paramName, paramValue);
				}

				// Reads as 0 when the key was never set, so only a level the game recorded as won
				// counts as passed.
				int levelPassed = PlayerPrefs.GetInt("LevelPassed" + xmlFileName);
				Level level = new Level(name, xmlFileName, parameters, levelPassed);
				levels.Add(name, level);
			}
		}

		return levels;
	}


	public Rect GetScreenRect(RectTransform rectTransform, Vector3[] corners)
	{
	    rectTransform.GetWorldCorners(corners);
	    
	    float minX = float.PositiveInfinity;
	    float maxX = float.NegativeInfinity;
	    float minY = float.PositiveInfinity;
	    float maxY = float.NegativeInfinity;
	    for (int i = 0; i < 4; ++i)
	    {
	        // With a null camera, world corners are taken as screen coordinates, as for an overlay
	        // canvas. The corners array is overwritten with the screen points, and the returned
	        // rectangle is their bounding box.
	        Vector3 screenCoord = RectTransformUtility.WorldToScreenPoint(null, corners[i]);
	        
	        if (screenCoord.x < minX)
	            minX = screenCoord.x;
	        if (screenCoord.x > maxX)
	            maxX = screenCoord.x;
	        if (screenCoord.y < minY)
	            minY = screenCoord.y;
	        if (screenCoord.y > maxY)
	            maxY = screenCoord.y;
	        corners[i] = screenCoord;
	    }
	    
	    Rect screenRect = new Rect(minX, minY, maxX - minX, maxY - minY);
	    return screenRect;
	}
	

	public void goBackToMainScreen () {
		MainGameAudioManager.playSmallButtonSound();
		GameObject screenFadder = GameObject.Find("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut>().loadScene("MainMenuScene");
	}

}
