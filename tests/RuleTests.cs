/*
 * Tests the rules directly in this process by driving Host frames, instead of starting a child
 * process. The static constructor registers the program once and fixes the screen size. Each test
 * then sets PlayerPrefs, ADS_FILL or store items, steps frames, and reads objects or captured
 * console output. These tests share the same static state, so most of them clear PlayerPrefs first
 * and undo their changes in finally blocks. Objects the Host still holds are turned inactive,
 * which keeps GameObject.Find from returning them in later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ChartboostSDK;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on, through the project's code in this process. A test that makes
/// objects kept across scenes turns them inactive when it ends.
/// </summary>
public class RuleTests {

	static RuleTests () {
		Program.Register();
		Screen.width = 1280;
		Screen.height = 720;
	}

	/// <summary>
	/// Console.Out is restored in finally, so a throwing action does not leave later output
	/// captured; the Debug.Log stub writes here too.
	/// </summary>
	private static string Capture (Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	private static float NumOfEnemies () {
		// Reads the private static field by reflection, and unboxes it, so the field must stay a
		// float named numOfEnemies.
		return (float)typeof(GameManagerPooling).GetField("numOfEnemies", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	[Fact]
	public void LoadLevelAccumulatesTimesCountsClonesAndGivesAnEmptyLevelForAMissingFile () {
		List<Enemy> enemies = GameManagerPooling.loadLevel("Level3");
		Assert.Equal(new float[] { 2, 5, 8, 11 }, enemies.ConvertAll(e => e.TimeTargetIsReached));
		Assert.Equal(8, NumOfEnemies());

		// A level with no file makes the stub's Resources.Load return null; the counter must then
		// read 0 instead of the 8 left by Level3.
		Assert.Empty(GameManagerPooling.loadLevel("NoSuchLevel"));
		Assert.Equal(0, NumOfEnemies());
	}

	[Theory]
	[InlineData("", new float[] { 1, 0.3f, 0.3f })]
	[InlineData("LevelPassedLevel1", new float[] { 1, 1, 0.3f })]
	[InlineData("LevelPassedLevel2", new float[] { 1, 1, 1 })]
	public void ALevelOpensWithoutPrerequisiteWhenPassedItselfOrAfterItsPrerequisite (string passed, float[] alphas) {
		PlayerPrefs.DeleteAll();
		if (passed != "") {
			PlayerPrefs.SetInt(passed, 1);
		}
		// LoadLevel only sets SceneManager.pending, so the buttons are read only after two Host
		// frames.
		Application.LoadLevel("LevelSelector");
		Host.Frame();
		Host.Frame();
		// For example, with LevelPassedLevel1 saved, the first two buttons are fully opaque and
		// the third stays at 0.3.
		Assert.Equal(alphas, Host.Objects.FindAll(o => o.name == "button").ConvertAll(o => o.GetComponent<Image>().color.a));
	}

	[Fact]
	public void AChartboostLoadFailingAfterTheAdButtonFallsBackToAdMob () {
		Environment.SetEnvironmentVariable("ADS_FILL", "admob");
		GameObject chartboost = new GameObject("Chartboost", typeof(Chartboost));
		AdManager adManager = new GameObject("AdManager").AddComponent<AdManager>();
		try {
			adManager.inRetryScreen = true;
			adManager.videoButtonPressed = true;
			string output = Capture(Host.Frame);
			Assert.Contains("ad AdMob interstitial", output);
		} finally {
			Environment.SetEnvironmentVariable("ADS_FILL", null);
			chartboost.SetActive(false);
			adManager.gameObject.SetActive(false);
		}
	}

	[Fact]
	public void OwningNoAdsHidesTheNoAdsButtonAndTurnsAdsOff () {
		PlayerPrefs.DeleteAll();
		Environment.SetEnvironmentVariable("ADS_FILL", "rewarded");
		StoreInventory.GiveItem(NovaSpinAssets.NO_ADS_LIFETIME_ITEM_ID, 1);
		NovaSpinAssets.storeInitialized = true;
		try {
			Application.LoadLevel("MainMenuScene");
			Host.RunFrames(1);
			Assert.Null(GameObject.Find("NoAdsButton"));

			Application.LoadLevel("RetryScene");
			Host.RunFrames(1);
			string output = Capture(() => GameObject.Find("AdButton").GetComponent<Button>().onClick.Invoke());
			Assert.DoesNotContain("ad ", output);
		} finally {
			Environment.SetEnvironmentVariable("ADS_FILL", null);
			// Giving -1 takes back the item given above, so other tests start without the no-ads
			// item.
			StoreInventory.GiveItem(NovaSpinAssets.NO_ADS_LIFETIME_ITEM_ID, -1);
			foreach (string kept in new[] { "AdManager", "Chartboost(Clone)", "ScreenFadder" }) {
				GameObject.Find(kept).SetActive(false);
			}
		}
	}
}
