// The host's part, which Unity plays for the game: builds each scene's objects and the prefabs as the
// scene files would, runs frames, and takes typed commands in place of a screen and a touch panel.
using System;
using System.Globalization;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game at the loading scene, then reads commands from standard input, one a line:
/// wait S, click NAME, hold KEY S, touch X Y S, show.
/// </summary>
public static class Program {

	/// <summary>
	/// Register must run first, since loading a scene runs the builder registered under its name.
	/// Host.Frame then runs one full frame, which ends with any scene load asked for during it,
	/// before the first command is read.
	/// </summary>
	public static void Main () {
		Register();
		Screen.width = 1280;
		Screen.height = 720;
		Screen.dpi = 0;
		Application.LoadLevel("LoadingScene");
		Host.Frame();
		string line;
		// Reading stops at the end of standard input, when ReadLine returns null.
		while ((line = Console.ReadLine()) != null) {
			// Any exception from parsing counts as a bad command. A missing word, a number that
			// won't parse or an unknown key name all print "not a command" and reading goes on.
			try {
				// Splitting on single spaces keeps empty words. For example, "wait  2" gives
				// words[1] as "", float.Parse throws, and the line is reported as not a command.
				Run(line.Trim().Split(' '));
			} catch (Exception) {
				Console.WriteLine("not a command: " + line);
			}
		}
	}

	/// <summary>
	/// Registers the scenes in build order, and the prefabs the scripts load.
	/// </summary>
	public static void Register () {
		// Host.LoadScene passes a scene's index in SceneManager.sceneNames to OnLevelWasLoaded, so
		// the order of these calls decides the level numbers that scripts receive.
		SceneManager.AddScene("LoadingScene", () => {
			new GameObject("LoadingScene", typeof(LodingSceneScript), typeof(LoadingSceneScript));
			new GameObject("MainGameAudioManager", typeof(AudioSource), typeof(MainGameAudioManager));
		});
		SceneManager.AddScene("IntroScene", () => new GameObject("Intro", typeof(RectTransform), typeof(Image), typeof(AnimationScript)));
		SceneManager.AddScene("MainMenuScene", () => {
			MainMenuSceneManager menu = new GameObject("MainMenu").AddComponent<MainMenuSceneManager>();
			foreach (Button button in new[] { AddButton("StartGameButton", menu.StartGameClicked), AddButton("CreditsButton", menu.CreditsButtonClicked),
					AddButton("SettingsButton", menu.SettingsButtonClicked), AddButton("NoAdsButton", menu.NoAdsPressed) }) {
				// All four menu buttons get alpha 0, so Show lists them as "alpha 0" while they
				// stay clickable by name.
				button.GetComponent<Image>().color = new Color(1, 1, 1, 0);
			}
		});
		SceneManager.AddScene("LevelSelector", () => {
			LevelSelectorScript selector = new GameObject("LevelSelector").AddComponent<LevelSelectorScript>();
			// This builder runs only when the scene loads, after Main has set Screen to 1280 by
			// 720, so the canvas takes that size even though Register runs before those lines.
			selector.canvas = new GameObject("Canvas", typeof(RectTransform));
			((RectTransform)selector.canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			selector.panel = Child("Panel", selector.canvas, typeof(RectTransform));
			selector.topTextGameObject = AddText("TopText", selector.canvas, "Select a level").gameObject;
			selector.topTextGameObject.transform.localPosition = new Vector3(0, 250, 0);
			selector.leftMarker = Child("LeftMarker", selector.canvas, typeof(RectTransform));
			selector.leftMarker.transform.localPosition = new Vector3(-500, 0, 0);
			selector.rightMarker = Child("RightMarker", selector.canvas, typeof(RectTransform));
			selector.rightMarker.transform.localPosition = new Vector3(500, 0, 0);
			AddButton("BackButton", selector.goBackToMainScreen);
		});
		SceneManager.AddScene("MainScene", BuildLevel);
		SceneManager.AddScene("TutorialScene", BuildLevel);
		SceneManager.AddScene("RetryScene", () => {
			// The ad button and the UIManager are made together, so the button's listener belongs
			// to this scene's manager.
			AddButton("AdButton", new GameObject("UIManager").AddComponent<UIManagerScript>().AdButtonPressed);
			RetryAfterVideoScript retry = new GameObject("RetryAfterVideo").AddComponent<RetryAfterVideoScript>();
			// The retry button's text starts empty, so "click" finds it by its object name until
			// some script sets the text.
			retry.retryAtText = AddText("RetryAtText", AddButton("RetryAtButton", retry.RetryAtButtonPressed).gameObject, "").gameObject;
		});
		SceneManager.AddScene("SettingsScene", () => {
			SettingsManager settings = new GameObject("Settings").AddComponent<SettingsManager>();
			settings.soundText = AddText("SoundText", AddButton("SoundButton", settings.soundButtonPressed).gameObject, "").gameObject;
			settings.framerateText = AddText("FramerateText", AddButton("FramerateButton", settings.frButtonPressed).gameObject, "").gameObject;
			settings.physicsText = AddText("PhysicsText", AddButton("PhysicsButton", settings.pcButtonPressed).gameObject, "").gameObject;
			settings.enemyTypeButton = AddButton("EnemyTypeButton", settings.EnemyTypePressed).gameObject;
			AddButton("BackButton", settings.GoBackPressed);
		});
		// Loading this scene leaves only the objects whose roots are kept on load.
		SceneManager.AddScene("CreditsScene", () => {});

		// Each prefab is a builder rather than a stored object, so every load gets a fresh object
		// tree.
		Resources.AddPrefab("AdManager", () => new GameObject("AdManager", typeof(AdManager)));
		Resources.AddPrefab("Chartboost", () => new GameObject("Chartboost", typeof(Chartboost)));
		Resources.AddPrefab("AndroidImmersiveMode", () => new GameObject("AndroidImmersiveMode"));
		Resources.AddPrefab("ScreenFadder", () => {
			GameObject fadder = new GameObject("ScreenFadder");
			fadder.AddComponent<SceneFadeInOut>().fadeTexture = new Texture2D();
			return fadder;
		});
		Resources.AddPrefab("Enemy", () => {
			GameObject enemy = new GameObject("Enemy", typeof(Rigidbody2D), typeof(EnemyScript));
			// The child must be named "Sprite", because EnemyInitializerPooling finds it by that
			// name to set the sprite. The collider sits under it, so the scale an enemy is sent
			// with also scales its circle in Collider2D.Overlap.
			Child("Collider", Child("Sprite", enemy, typeof(SpriteRenderer)), typeof(CircleCollider2D));
			return enemy;
		});
	}

	/// <summary>
	/// A level, in MainScene and TutorialScene alike: the manager, the exit button, the grid, and
	/// the player's bar, upright, with a circle at each end.
	/// </summary>
	private static void BuildLevel () {
		GameManagerPooling manager = new GameObject("GameManager", typeof(AudioSource)).AddComponent<GameManagerPooling>();
		manager.guiSkin = new GUISkin();
		manager.exitText = AddText("ExitText", AddButton("ExitButton", manager.ExitPressed).gameObject, "Exit").gameObject;
		new GameObject("Grid", typeof(SpriteRenderer));

		// Host.StepPhysics skips pairs that share a root, so the bar's own circles and beam never
		// trigger each other. Only an enemy, which has a different root, reaches
		// CircleColliderScript and ends the run.
		GameObject player = new GameObject("Player", typeof(Rigidbody2D));
		player.tag = "Player";
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.leftKey = KeyCode.LeftArrow;
		controller.rightKey = KeyCode.RightArrow;
		controller.angualVelocity = 180;
		GameObject circles = Child("Circles", player);
		// The circles sit at 2.2 units above and below the centre. With the default radius of 0.5,
		// each reaches from 1.7 to 2.7, overlapping the ends of the 4-unit beam, which runs from
		// -2 to 2.
		Child("TopCircle", circles, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(CircleColliderScript)).transform.localPosition = new Vector3(0, 2.2f, 0);
		Child("BottomCircle", circles, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(CircleColliderScript)).transform.localPosition = new Vector3(0, -2.2f, 0);
		Child("Beam", Child("ParentBeam", player), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MiddleBoxColliderScript)).GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 4);
	}

	/// <summary>
	/// The components are built by the GameObject constructor before the child is parented.
	/// </summary>
	private static GameObject Child (string name, GameObject parent, params Type[] components) {
		GameObject child = new GameObject(name, components);
		child.transform.SetParent(parent.transform);
		return child;
	}

	/// <summary>
	/// Buttons are root objects with no parent. Those from an earlier scene go away on the next
	/// load unless kept, so a reused name such as "BackButton" matches only the current one.
	/// </summary>
	private static Button AddButton (string name, UnityAction onClick) {
		Button button = new GameObject(name, typeof(RectTransform), typeof(Image)).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// The text becomes a direct child of parent, which is the shape FindButton checks. For
	/// example, "click Exit" finds ExitButton through its ExitText reading "Exit".
	/// </summary>
	private static Text AddText (string name, GameObject parent, string text) {
		Text textComponent = Child(name, parent, typeof(RectTransform)).AddComponent<Text>();
		textComponent.text = text;
		return textComponent;
	}

	/// <summary>
	/// Carries out one command; a wrong one says so.
	/// </summary>
	public static void Run (string[] words) {
		// An empty line gives words[0] as "", which falls to the default and prints "unknown
		// command ".
		switch (words[0]) {
			case "wait":
				Host.RunFrames(Seconds(words[1]));
				break;
			case "click":
				// The remaining words are joined again, so names and button texts containing
				// spaces can be clicked.
				string name = string.Join(" ", words, 1, words.Length - 1);
				Button button = FindButton(name);
				if (button == null) {
					Console.WriteLine("no button " + name);
				} else {
					button.onClick.Invoke();
				}
				break;
			case "hold":
				// Enum.Parse is case-sensitive here: "hold LeftArrow 1.5" works, while "leftarrow"
				// throws.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
				Input.keys.Add(key);
				Host.RunFrames(Seconds(words[2]));
				Input.keys.Remove(key);
				break;
			case "touch":
				// The pixel coordinates are parsed with the same invariant-culture parser as the
				// durations.
				Input.touches.Add(new Touch { phase = TouchPhase.Stationary, position = new Vector2(Seconds(words[1]), Seconds(words[2])) });
				Host.RunFrames(Seconds(words[3]));
				Input.touches.Clear();
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way whatever the machine's locale.
	/// </summary>
	private static float Seconds (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The active button of that name, or the one whose text reads so.
	/// </summary>
	private static Button FindButton (string name) {
		// The loop goes through a snapshot in Host.Objects order, and the first match is returned.
		foreach (GameObject gameObject in Host.Objects.ToArray()) {
			Button button = gameObject.GetComponent<Button>();
			if (button == null || !gameObject.activeInHierarchy) {
				continue;
			}
			// An object's own name is checked before the text of its direct children.
			if (gameObject.name == name || Host.Objects.Exists(o => o.transform.parent == gameObject.transform && o.GetComponent<Text>() != null && o.GetComponent<Text>().text == name)) {
				return button;
			}
		}
		return null;
	}

	/// <summary>
	/// Prints the screen: the scene, each active object with its text or image alpha, and the
	/// settings in force.
	/// </summary>
	private static void Show () {
		Console.WriteLine("screen " + SceneManager.activeSceneName);
		foreach (GameObject gameObject in Host.Objects) {
			if (!gameObject.activeInHierarchy) {
				continue;
			}
			Text text = gameObject.GetComponent<Text>();
			Image image = gameObject.GetComponent<Image>();
			if (text != null) {
				Console.WriteLine("  " + gameObject.name + " \"" + text.text + "\"");
			}
			if (image != null) {
				// With "0.##", an alpha of 1 prints "1", 0.5 prints "0.5" and 0.333 prints "0.33".
				Console.WriteLine("  " + gameObject.name + " alpha " + image.color.a.ToString("0.##", CultureInfo.InvariantCulture) + (image.sprite == null ? "" : " " + image.sprite.name));
			}
		}
		// These values show what the settings scene changed: the frame rate also sets how long
		// each frame lasts in Host.
		Console.WriteLine("  frame rate " + Application.targetFrameRate + ", physics step " + Time.fixedDeltaTime.ToString(CultureInfo.InvariantCulture) + ", audio paused " + AudioListener.pause);
	}
}
