/*
 * Runs one level of play: it loads the enemy list and song chosen through PlayerPrefs, spawns each
 * enemy from a pool shortly before its arrival time, and counts kills to drive the percentage
 * label, the checkpoint background fades and the win. Most state is static, so other scripts call
 * enemyKilled and playerLost directly, and initVariables and loadLevelEnemiesAndAudio reset that
 * state on each scene start. Every frame, Update steps the audio, background and losing-animation
 * fades and runs a spawn pass. A loss ends by storing a checkpoint start index, which
 * loadLevelEnemiesAndAudio reads on the retry.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManagerPooling : MonoBehaviour {

	/// <summary>
	/// Total enemy count of the level, where each entry counts itself plus its clones; it is a
	/// float so progress divisions come out fractional.
	/// </summary>
	private static float numOfEnemies = 0;
	/// <summary>
	/// Kills so far, including the enemies before the start index when a run resumes from a
	/// checkpoint.
	/// </summary>
	private static float numOfKilledEnemies = 0;
	/// <summary>
	/// Time.time when the level started; enemy arrival times are measured from this moment.
	/// </summary>
	private static float startTime = 0;
	private static List<Enemy> enemyList; 
	/// <summary>
	/// Rises by 1 + NumClones for each spawned entry and falls by one for each kill.
	/// </summary>
	private static float currNumEnemiesOnScreen = 0;
	private static int maxNumDifEnemies = 40;
	/// <summary>
	/// Index of the next entry in enemyList to spawn.
	/// </summary>
	private static int currIndexSpawn = 0;

	/// <summary>
	/// Spawn passes run on frames whose count is a multiple of this value, so 1 means every frame.
	/// </summary>
	private static int numFramesToCheckForSpawinig = 1;

	public GUISkin guiSkin;

	private int prevProgress = -1;

	private static bool fadingMusic = false;
	private static bool fadingInMusic = false;
	private static bool fadingBackground = false;
	
	private static float startingVolume = -1;
	private static float endingVolume = -1;
	private static float fadingMusicTime = -1;
	private static Color startColor = Color.black;
	private static Color endColor = Color.black;
	private static float fadingColorTime = -1;
	private static float fadingColorStartTime = -1;

	private static AudioSource audioSource;
	private static SpriteRenderer gridSpriteRenderer;

	public static bool playLosingAnimation = false;
	private static bool playerBecomingTransperent = true;
	private static GameObject playerGameObject;
	/// <summary>
	/// Stays -1 until the player loses; any other value stops spawning and gives the losing
	/// animation its time origin.
	/// </summary>
	private static float playerLostTime = -1;
	private SpriteRenderer bottomCircleSpriteRendered;
	private SpriteRenderer topCircleSpriteRendered;
	private SpriteRenderer barSpriteRendered;
	/// <summary>
	/// Number of fade reversals the losing animation plays before the retry screen loads.
	/// </summary>
	private static float numAnimationTransitionsBeforeRetrying = 6;

	private static bool won = false;

	/// <summary>
	/// Frame countdown that each kill sets to 5; it drives the beam flash in updateBeamAnimation.
	/// </summary>
	private static int enemyJustKilled = 0;

	/// <summary>
	/// These flags make each checkpoint fade and sound fire only once per run.
	/// </summary>
	private static bool reached25 = false, reached50 = false, reached75 = false;

	private string fps = string.Empty;
	public float updateInterval = 0.5f;
	
	private float accum = 0.0F;
	private int frames = 0;
	private float timeleft = 0f;
	
	public GameObject exitText;

	void Start () {

		PlayerController.freezeUserMovement = false;
		
		float dpi = Screen.dpi;
		
		// Screen.dpi reports 0 when the density is unknown, so sizes then scale with screen width:
		// a 1920-pixel-wide screen gets 38-point text, while at 320 dpi the exit text is 24 and
		// the label 48.
		if (dpi < 1) {
			exitText.GetComponent<UnityEngine.UI.Text>().fontSize = (int)(Screen.width*0.020f);
			guiSkin.label.fontSize = (int)(Screen.width*0.020f);
		} else {	
			exitText.GetComponent<UnityEngine.UI.Text>().fontSize = (int)(dpi*0.075f);
			guiSkin.label.fontSize = (int)(dpi*0.15f);
		}
		
		// The order matters: state is reset before the level loads, and the first spawn pass needs
		// the loaded list and startTime.
		initPlatformDependantSettings();
		initVariables();
		loadLevelEnemiesAndAudio();
		startGame();
	}

	private void initPlatformDependantSettings () {
	}

	// Initializes needed variables
	private void initVariables () {

		// Static fields outlive scene loads, so counters and flags left by a previous run are
		// cleared here before loading, and the enemy pool is built with 200 objects.
		PlayerController.forceLeftRotation = false;
		PlayerController.forceRightRotation = false;
		PlayerController.freezeUserMovement = false;
		EnemyInitializerPooling.initializePool(200);
		currNumEnemiesOnScreen = 0;
		numOfEnemies = 0;
	    numOfKilledEnemies = 0;
		currIndexSpawn = 0;
		enemyJustKilled = 0;

		playerLostTime = -1;

		reached25 = false;
		reached50 = false;
		reached75 = false;

		timeleft = updateInterval;
		startTime = Time.time;
	}

	// Loads the levels enemies and audio
	private void loadLevelEnemiesAndAudio () {

		// The level selector writes these keys, and redirectToRetryScreen also writes
		// StartEnemyIndex.
		string fileName = PlayerPrefs.GetString("LevelFileName");
		string songName = PlayerPrefs.GetString("LevelAudio");
		float levelAudioStartSec = System.Convert.ToSingle(PlayerPrefs.GetString("LevelAudioStartSec"));

		currIndexSpawn = PlayerPrefs.GetInt("StartEnemyIndex");
		enemyList = loadLevel(fileName);

		float xmlTimeShiftX = 0;
		
		// Resuming shifts the timeline so that the entry before the start index would arrive 3.2
		// seconds in. If entry 9 arrives at 40.0, the shift is 36.8, entry 10 at 42.0 becomes 5.2,
		// and the song starts 36.8 seconds later so it stays in step.
		if (currIndexSpawn > 0) {
			xmlTimeShiftX = enemyList[currIndexSpawn-1].TimeTargetIsReached - 3.2f;
		}

		// This must follow loadLevel, which zeroes the kill count; the enemies before the start
		// index are credited as killed so the percentage resumes at the checkpoint.
		numOfKilledEnemies = getNumOfEnemiesUpToIndex(currIndexSpawn);

		for (int i = currIndexSpawn; i < enemyList.Count; i++) {
			enemyList[i].TimeTargetIsReached -= xmlTimeShiftX;
		}

		// audioSource must be assigned before fadeAudio, which writes its volume; the song then
		// rises from 0 to 0.8 over 2 seconds.
		audioSource = audio;
		audio.clip = (AudioClip)Resources.Load(songName);
		audio.time = xmlTimeShiftX + levelAudioStartSec;
		audio.Play();

		fadeAudio(0, 0.8f, 2f);

		gridSpriteRenderer = GameObject.Find("Grid").GetComponent<SpriteRenderer>();
		// Restores the grid colour that the checkpoint fades would already have reached at this
		// progress.
		setInitialGridColor(getProgressUpToIndex(currIndexSpawn));

		playerGameObject = GameObject.FindWithTag("Player");

		bottomCircleSpriteRendered = playerGameObject.transform.FindChild("Circles").transform.FindChild("BottomCircle").gameObject.GetComponent<SpriteRenderer>();
		topCircleSpriteRendered = playerGameObject.transform.FindChild("Circles").transform.FindChild("TopCircle").gameObject.GetComponent<SpriteRenderer>();
		barSpriteRendered = playerGameObject.transform.FindChild("ParentBeam").transform.FindChild("Beam").gameObject.GetComponent<SpriteRenderer>();

		playLosingAnimation = false;
		playerBecomingTransperent = true;
		numAnimationTransitionsBeforeRetrying = 6;

		won = false;
	}
	

	private void setInitialGridColor (float progress) {

		// Alpha is always 33/153. Below 25% and from 50% to under 75% the grid stays white, and
		// the other two quarters get the 50/68/68 tint, matching the colours OnGUI fades to at
		// each checkpoint.
		Color tempColor = Color.white;
		tempColor.a = (float)33/153;

		if (progress >= 0.25 && progress < 0.5) {
			
			tempColor.r = (float)50/255;
			tempColor.g = (float)68/255;
			tempColor.b = (float)68/255;
			
		} else if (progress >= 0.5 && progress < 0.75) {
			
			tempColor.r = (float)255/255;
			tempColor.g = (float)255/255;
			tempColor.b = (float)255/255;

		} else if (progress >= 0.75 && progress <= 1) {
			
			tempColor.r = (float)50/255;
			tempColor.g = (float)68/255;
			tempColor.b = (float)68/255;

		}

		gridSpriteRenderer.color = tempColor;
	}


	private void startGame () {
		spawnEnemies();
	}

	void Update () {

		// The fades and animations run before the spawn pass in each frame.
		updateFadingMusic();
		updatePlayerLosingAnimation();
		updateBeamAnimation();
		updateChangingBackground();

		if (Time.frameCount % numFramesToCheckForSpawinig == 0) {
			spawnEnemies();
		}

		// Forces a full garbage collection on every 30th frame.
		if (Time.frameCount % 30 == 0) {
			GC.Collect();
		}


		timeleft -= Time.deltaTime;
		// Sums the instantaneous frame rates, which are averaged when the interval ends; 30 frames
		// at 60 fps over 0.5 s give 1800/30 = 60.00 FPS.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		//Interval ended - update FPS text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fpsDisplay = accum/frames;
			fps = string.Format("{0:F2} FPS",fpsDisplay);
			 
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
		
	}


	private void updateBeamAnimation () {

		// A kill sets enemyJustKilled to 5. Frames at 5, 4, 3 and 2 dim the beam to 0.8 alpha, and
		// the frame at 1 restores full opacity, so each kill flashes the beam for four frames.
		if (enemyJustKilled > 1) {
			Color tempColor = barSpriteRendered.color;
			tempColor.a = 0.8f;
			barSpriteRendered.color = tempColor;
			enemyJustKilled--;
		}
		else if (enemyJustKilled == 1) {
			Color tempColor = barSpriteRendered.color;
			tempColor.a = 1f;
			barSpriteRendered.color = tempColor;
			enemyJustKilled--;
		}
	}


	private void updateFadingMusic () {

		if (fadingMusic) {

			// Each frame adds the share of the total change that deltaTime is of the fade time, so
			// the ramp is linear; a fade from 0 to 0.8 over 2 s at 60 fps adds about 0.0067 per
			// frame.
			audio.volume += (endingVolume - startingVolume) * (Time.deltaTime / fadingMusicTime);

			// The stop test depends on direction: a fade-out stops at or below the target, and a
			// fade-in at or above it.
			if ((fadingInMusic && audio.volume >= endingVolume) || (!fadingInMusic && audio.volume <= endingVolume)) {
				fadingMusic = false;
			}
		}

	}


	private void updateChangingBackground () {
	
		if (fadingBackground) {

			Color newColor = gridSpriteRenderer.color;
			// Uses the same linear stepping as the music fade, but only on RGB; alpha is left
			// untouched.
			newColor.r += (endColor.r - startColor.r) * (Time.deltaTime / fadingColorTime);
			newColor.g += (endColor.g - startColor.g) * (Time.deltaTime / fadingColorTime);
			newColor.b += (endColor.b - startColor.b) * (Time.deltaTime / fadingColorTime);
			gridSpriteRenderer.color = newColor;

			// Ends once fadeTime has passed since fadeBackground was called, not by comparing
			// colours.
			if (Time.time - fadingColorStartTime >= fadingColorTime) {
				fadingBackground = false;
			}
		}

	}


	private void updatePlayerLosingAnimation () {
		

		float fadingTime = 2f;

		float maxOpacity = 1f;
		float minOpacity = 0.2f;

		if (playLosingAnimation) {

			// -1 while dimming and +1 while brightening.
			float playerAnimationSign = playerBecomingTransperent ? -1 : 1;	

			// Alpha is read from the bottom circle only and copied to the top circle and the beam,
			// so all three stay in step.
			Color tempColor = bottomCircleSpriteRendered.color;
			// The step grows with the time since the loss, so each swing between 1 and 0.2 alpha
			// is faster than the last; half a second after losing, each frame moves alpha by 0.8 ×
			// 0.5 / 2 = 0.2.
			float newAlphaValue = tempColor.a + playerAnimationSign*(maxOpacity-minOpacity)*(Time.time-playerLostTime)/fadingTime;
			tempColor.a = newAlphaValue;
			bottomCircleSpriteRendered.color = tempColor;

			tempColor = topCircleSpriteRendered.color;
			tempColor.a = newAlphaValue;
			topCircleSpriteRendered.color = tempColor;

			tempColor = barSpriteRendered.color;
			tempColor.a = newAlphaValue;
			barSpriteRendered.color = tempColor;
			
			// Each reversal counts one transition; starting from 6, the animation finishes after
			// three dims and three brightenings.
			if (playerBecomingTransperent && newAlphaValue <= minOpacity) {
				playerBecomingTransperent = false;
				numAnimationTransitionsBeforeRetrying--;
			} else if (!playerBecomingTransperent && newAlphaValue >= maxOpacity) {
				playerBecomingTransperent = true;
				numAnimationTransitionsBeforeRetrying--;
			}

			if (numAnimationTransitionsBeforeRetrying == 0) {
				playLosingAnimation = false;
				redirectToRetryScreen();
			}
		}

	}


	public static void fadeAudio (float startVolume, float endVolume, float fadeTime) {
		
		// Other scripts can start fades through this static method, but audioSource must already
		// be assigned by loadLevelEnemiesAndAudio. The volume jumps to startVolume at once, and
		// the direction flag picks the stop test in updateFadingMusic.
		startingVolume = startVolume;
		endingVolume = endVolume;
		fadingMusicTime = fadeTime;
		fadingMusic = true;
		fadingInMusic = endVolume > startVolume ? true : false;
		audioSource.volume = startVolume;
	}
	

	public static void fadeBackground (Color startingColor, Color endingColor, float fadeTime) {

		// The recorded start time lets updateChangingBackground stop after fadeTime seconds.
		fadingColorStartTime = Time.time;
		startColor = startingColor;
		endColor = endingColor;
		fadingColorTime = fadeTime;
		fadingBackground = true;
	}


	// Is called whenever an enemy gets killed (no matter by which source)
	public static void enemyKilled (Collider2D other) {

		// Kills during the losing animation are ignored, so the counts stay fixed and the beam
		// flash does not fight the fading alpha.
		if (playLosingAnimation) {
			return;
		}	

		enemyJustKilled = 5;
		numOfKilledEnemies++;
		currNumEnemiesOnScreen--;

		// The collider's object sits two levels below the enemy root, and that root is the object
		// handed back to the pool.
		GameObject gameObject = other.gameObject.transform.parent.gameObject.transform.parent.gameObject;
		EnemyInitializerPooling.recycle(gameObject);
	}


	// Loads the level
	// each level will have a list of enemies, each enemies has attributes associated with it. 
	// The attributes will be loaded from an xml level file
	public static List<Enemy> loadLevel (string levelName) {

		List<Enemy> enemies = new List<Enemy>();
		// Both counters restart here, which is why loadLevelEnemiesAndAudio sets the kill credit
		// only after this call.
		GameManagerPooling.numOfEnemies = 0;
		GameManagerPooling.numOfKilledEnemies = 0;

		TextAsset xmlTextAsset = (TextAsset)Resources.Load(levelName);
		float lastTimeTargetIsReached = 0;

		// A missing asset yields an empty list and a total of 0.
		if (xmlTextAsset != null) {
			
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (xmlTextAsset.text);
			XmlNodeList enemyNodeList = xmlDocument.GetElementsByTagName("enemy");
			// The total starts at one per entry, and each entry's clone count is added below, so
			// it ends as the sum of 1 + numClones.
			GameManagerPooling.numOfEnemies = enemyNodeList.Count;

			foreach (XmlNode enemyNode in enemyNodeList) {

				string id = enemyNode.Attributes["id"].Value;
				string name = enemyNode.Attributes["name"].Value;

				float velocity = System.Convert.ToSingle(enemyNode["velocity"].InnerText);
				float xDirection = System.Convert.ToSingle(enemyNode["xDirection"].InnerText);
				float yDirection = System.Convert.ToSingle(enemyNode["yDirection"].InnerText);
				float xTargetLocation = System.Convert.ToSingle(enemyNode["xTargetLocation"].InnerText);
				float yTargetLocation = System.Convert.ToSingle(enemyNode["yTargetLocation"].InnerText);
				float xScale = System.Convert.ToSingle(enemyNode["xScale"].InnerText);
				float yScale = System.Convert.ToSingle(enemyNode["yScale"].InnerText);
				float angularVelocity = System.Convert.ToSingle(enemyNode["angularVelocity"].InnerText);
				float numClones = System.Convert.ToSingle(enemyNode["numClones"].InnerText);
				float timeTargetIsReached = System.Convert.ToSingle(enemyNode["timeTargetIsReached"].InnerText);
				float cloneSeparation = System.Convert.ToSingle(enemyNode["cloneSeparation"].InnerText);

				Dictionary<string, float> tweakParams = new Dictionary<string, float>();
				XmlNodeList xmlTweakParamNodeList = (enemyNode["tweakParams"]).ChildNodes;
				// Each child of tweakParams supplies a name attribute and a numeric inner text; a
				// repeated name makes Dictionary.Add throw.
				for (int j = 0; j < xmlTweakParamNodeList.Count; j++) {
					string paramName = xmlTweakParamNodeList.Item(j).Attributes["name"].Value;
					float paramValue = System.Convert.ToSingle(xmlTweakParamNodeList.Item(j).InnerText);
					tweakParams.Add(paramName, paramValue);
				}

				GameManagerPooling.numOfEnemies += numClones;
				// The XML times are gaps from the previous entry, summed here into times from the
				// level start; gaps of 1.0, 0.5 and 2.0 become 1.0, 1.5 and 3.5.
				lastTimeTargetIsReached += timeTargetIsReached;

				Enemy enemy = new Enemy(id, name, velocity, xDirection, yDirection, xTargetLocation, yTargetLocation, xScale, yScale, numClones, lastTimeTargetIsReached, cloneSeparation, angularVelocity, tweakParams);
				enemies.Add(enemy);
			}
			
		}
		
		return enemies;
	}


	// Players loses 
	public static void playerLost () {

		PlayerController.freezeUserMovement = true;
		GameManagerPooling.playLosingAnimation = true;

		MainGameAudioManager.playPlayerLostSound();

		#region freezeAllEnemies
		// Every pooled enemy is stopped in place: its velocities are zeroed and its movement type
		// is set to 0.
		foreach (GameObject enemyGameObject in EnemyInitializerPooling.allEnemies) {
			EnemyInitializerPooling.fromEnemyToScript[enemyGameObject].typeOfMovement = 0;
			enemyGameObject.rigidbody2D.angularVelocity = 0;
			enemyGameObject.rigidbody2D.velocity = new Vector2(0, 0);
		}
		#endregion freezeAllEnemies

		fadeAudio(audioSource.volume, 0, (float)1/2);

		// Setting this stops further spawn passes and gives the losing animation its time origin.
		playerLostTime = Time.time;
	}


	// Redirects to ReytryScene
	private static void redirectToRetryScreen () {
		
		// The kill fraction is snapped down to the last quarter checkpoint reached; 60 of 200
		// killed is 0.3, so the run restarts from 0.25.
		float progress = numOfKilledEnemies/numOfEnemies;
		
		float newRestartingProgress = 0;
		
		if (progress < 0.25) {
			newRestartingProgress = 0f;
		} else if (progress < 0.5) {
			newRestartingProgress = 0.25f;
		} else if (progress < 0.75) {
			newRestartingProgress = 0.5f;
		} else {
			newRestartingProgress = 0.75f;
		}
		
		int enemyIndexClosestToProgress = getEnemyIndexClosestToProgress(newRestartingProgress);
		float newProgress = getProgressUpToIndex(enemyIndexClosestToProgress);

		// loadLevelEnemiesAndAudio reads this on the next run; LevelProgress holds the exact
		// fraction at that index, which can differ from the quarter.
		PlayerPrefs.SetInt("StartEnemyIndex", enemyIndexClosestToProgress);	
		PlayerPrefs.SetFloat("LevelProgress", newProgress);	
		
		GameObject screenFadder = GameObject.Find("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut>().loadScene("RetryScene", (float)1/2);
	}

	
	// Gets the enemy index closest (lower or greater) to the given progress
	private static int getEnemyIndexClosestToProgress (float progress) {
		
		// Walks the cumulative counts and returns the index after the first entry whose running
		// share exceeds the target. With clone counts 0, 1 and 2 (six enemies) and a target of
		// 0.25, the shares are 1/6 and then 3/6, so it returns 2. It returns 0 for a target of 0
		// or when no share exceeds the target.
		if (progress == 0) {
			return 0;
		} else {
			
			float numOfEnemiesSeen = 0;
			
			for (int i = 0; i < enemyList.Count; i++) {
				numOfEnemiesSeen += (1 + enemyList[i].NumClones);
				float currProgress = numOfEnemiesSeen/numOfEnemies;
				if (currProgress > progress) {
					return i+1;
				}
			}
		}
		
		return 0;
	}
	
	
	// Gets the total number of enemies up to (but not inlcuding) specified the given index
	private static float getNumOfEnemiesUpToIndex (int index) {

		// Sums 1 + NumClones over the entries below index; index 0 gives 0.
		float numOfEnemiesSeen = 0;

		for (int i = 0; i < index; i++) {
			numOfEnemiesSeen += (1 + enemyList[i].NumClones);
		}

		return numOfEnemiesSeen;
	}


	private static float getProgressUpToIndex (int index) {
		// The fraction of the level's enemies that come before index, divided by the total counted
		// in loadLevel.
		return getNumOfEnemiesUpToIndex(index)/numOfEnemies;
	}


	// Draw the GUI for the progress bar
	void OnGUI () {

		// The kill percentage is rounded, but a value that rounds up to 100 before every enemy is
		// dead is floored instead; 249 of 250 shows 99, so 100 means all enemies are killed.
		int progress = Mathf.RoundToInt(numOfKilledEnemies / numOfEnemies * 100);
		if (progress == 100) {
			progress = Mathf.FloorToInt(numOfKilledEnemies / numOfEnemies * 100);
		}
		
		GUI.skin = guiSkin;
		
		if (prevProgress != progress) {
			
		}
		
		#region print progress text
		// A checkpoint fades the grid from its current colour and plays a sound on a frame where
		// the percentage is exactly 25, 50 or 75, and the reached flags limit each to once.
		switch (progress) {
			case 25: 
				if (!reached25) {
					Color newColor = Color.black;
					newColor.r = (float)50/255;
					newColor.g = (float)68/255;
					newColor.b = (float)68/255;
					reached25 = true;
					MainGameAudioManager.playCheckpointSound();
					fadeBackground(gridSpriteRenderer.color, newColor, 2f);
				}
				break;
			case 50:
				if (!reached50) {
					Color newColor = Color.black;
					newColor.r = (float)255/255;
					newColor.g = (float)255/255;
					newColor.b = (float)255/255;
					reached50 = true;
					MainGameAudioManager.playCheckpointSound();
					fadeBackground(gridSpriteRenderer.color, newColor, 2f);
				}
				break;
			case 75: 
				if (!reached75) {
					Color newColor = Color.black;
					newColor.r = (float)50/255;
					newColor.g = (float)68/255;
					newColor.b = (float)68/255;
					reached75 = true;
					MainGameAudioManager.playCheckpointSound();
					fadeBackground(gridSpriteRenderer.color, newColor, 2f);
				}
				break;
			default:
				break;
		}


		if (progress != 100) {
			GUI.Label(new Rect(Screen.width/2 - 20,25,220,100), progress + "% ");
		} 
		else {
			GUI.Label(new Rect(Screen.width/2 - 20,25,220,100), "100%");
			// OnGUI can run several times per frame, so won limits the win actions to one run. It
			// records the pass under LevelPassed plus the file name, which the level selector
			// reads to unlock levels, fades the song out over a second and leaves after one
			// second.
			if (!won) {
				PlayerPrefs.SetInt("LevelPassed" + PlayerPrefs.GetString("LevelFileName"), 1);	
				MainGameAudioManager.playLevelCompletedSound();
				fadeAudio(audioSource.volume, 0, 1);
				StartCoroutine(WaitAndRedirect(1, "LevelSelector"));
			}
			won = true;
		}
		#endregion print progress text
		
		prevProgress = progress;
		
	}
	
	/// <summary>
	/// Waits waitTime seconds, then runs one spawn pass.
	/// </summary>
	private IEnumerator WaitAndSpawnEnemies (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		spawnEnemies();
	}

	/// <summary>
	/// After waitTime seconds, asks the scene fader to load sceneName.
	/// </summary>
	private IEnumerator WaitAndRedirect (float waitTime, string sceneName) {
		yield return new WaitForSeconds(waitTime);
		GameObject screenFadder = GameObject.Find("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut>().loadScene(sceneName);
	}


	// Spawning Enemies occur in this method
	private static void spawnEnemies () {

		// No spawning happens once the player has lost.
		if (playerLostTime != -1)
			return;

		bool available = true;

		float prevTimeOfSpawning = -1;

		while (available) {

			if (currIndexSpawn >= enemyList.Count) {
				return;
			}

			Enemy enemy = enemyList[currIndexSpawn];
			float maxNumOfEnemiesIFull = maxNumDifEnemies - currNumEnemiesOnScreen;
			float timePassed = Time.time - startTime;
			float enemyArrivalTimeMinusTimePassed = enemy.TimeTargetIsReached - timePassed;

			// An entry spawns once it is due within 3 seconds, or when it has the exact arrival
			// time of the entry just spawned in this pass, so simultaneous entries appear
			// together. The first entry that is not yet due ends the pass.
			available = enemyArrivalTimeMinusTimePassed <= 3 || prevTimeOfSpawning == enemy.TimeTargetIsReached;

			if (available) {
				prevTimeOfSpawning = enemy.TimeTargetIsReached;
				spawnEnemy(enemy);
			} else {
				break;
			}
		}
	}


	// Initializes/spawns a new enemy
	private static void spawnEnemy (Enemy enemy) {
		// Advances the spawn index and the on-screen count before handing the entry to the pool.
		currIndexSpawn++;
		currNumEnemiesOnScreen += (1 + enemy.NumClones);
		// Turns the stored arrival time into seconds left from now; an entry due at 10.0 that
		// spawns 7.2 seconds in gets 2.8.
		enemy.TimeTargetIsReached = enemy.TimeTargetIsReached - (Time.time - startTime);
		EnemyInitializerPooling.initalizeEnemy(enemy);
	}

	public void ExitPressed () {
		MainGameAudioManager.playBigButtonSound();
		// Input is frozen while the fader leaves for the level selector.
		PlayerController.freezeUserMovement = true;
		GameObject screenFadder = GameObject.Find("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut>().loadScene("LevelSelector");
	}
	
}
