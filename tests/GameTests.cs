/*
 * Plays the example program through scripted commands and checks its printed output. Each test
 * starts `dotnet` on the assembly holding Program, in a new temporary folder, with the commands
 * written to its standard input. Play then reads everything printed until the program exits, and
 * AssertInOrder checks that the expected fragments appear in sequence. The string constants build
 * on one another, so a script can begin at a known point. Because the PlayerPrefs stub saves to
 * PlayerPrefs.txt in the working folder, a fresh folder starts with no saved settings, while a
 * reused one keeps them. The assembly-wide attribute below runs every test in this assembly one at
 * a time.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job played through the example program, as a child process in a fresh working folder, with
/// typed commands on its input.
/// </summary>
public class GameTests {

	/// <summary>
	/// Each constant extends the one before it, so PassLevelOne expands to "wait 8\nclick
	/// StartGameButton\nwait 2\nclick 1\nwait 12\n".
	/// </summary>
	private const string ToMenu = "wait 8\n";
	private const string ToSelector = ToMenu + "click StartGameButton\nwait 2\n";
	private const string PassLevelOne = ToSelector + "click 1\nwait 12\n";
	private const string LoseLevelOne = ToSelector + "click 1\nwait 1.5\nhold LeftArrow 0.5\nwait 5\n";

	/// <summary>
	/// Runs the example in the folder with the commands typed, and returns what it printed.
	/// </summary>
	private static string Play (string folder, string commands, string adsFill = "") {
		// The assembly path is quoted so a path with spaces still reaches `dotnet` as one
		// argument.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"") {
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		// ADS_FILL is always set, even to "", so the child never inherits a value left in this
		// process's environment.
		start.Environment["ADS_FILL"] = adsFill;
		using (Process process = Process.Start(start)) {
			process.StandardInput.Write(commands);
			// Closing input after writing the whole script gives the program end of input once the
			// last command is read.
			process.StandardInput.Close();
			// Reading to the end before WaitForExit keeps the child from blocking on a full output
			// pipe while this side waits.
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	private static string NewFolder () {
		// Every call gives a new random name, so each run gets an empty folder unless a test
		// passes the same folder twice.
		return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
	}

	/// <summary>
	/// Each part stands in the output after the one before it.
	/// </summary>
	private static void AssertInOrder (string output, params string[] parts) {
		int at = 0;
		foreach (string part in parts) {
			int found = output.IndexOf(part, at);
			Assert.True(found >= 0, "missing in order: " + part + "\n" + output);
			// The search resumes after the match, so a repeated fragment must occur twice; 705
			// needs two separate "scene MainMenuScene" lines.
			at = found + part.Length;
		}
	}

	[Fact]
	public void StartAppliesDefaultSettingsAndReachesTheMainMenuThroughTheIntro () {
		string output = Play(NewFolder(), "wait 6\nshow\n");
		AssertInOrder(output, "scene LoadingScene", "scene IntroScene", "scene MainMenuScene", "frame rate 60, physics step 0.016, audio paused False");
	}

	[Fact]
	public void MenuButtonsDoNothingForThreeSecondsThenReachEachScene () {
		// The order checked puts "screen MainMenuScene" from the first show before "scene
		// LevelSelector", so the first click must not lead there within its 2.5 seconds.
		string output = Play(NewFolder(), "wait 5\nclick StartGameButton\nwait 2.5\nshow\nclick StartGameButton\nwait 2\nclick BackButton\nwait 2\n"
			+ "click SettingsButton\nwait 2\nclick BackButton\nwait 2\nclick CreditsButton\nwait 2\n");
		AssertInOrder(output, "scene MainMenuScene", "screen MainMenuScene", "scene LevelSelector", "scene MainMenuScene", "scene SettingsScene", "scene MainMenuScene", "scene CreditsScene");
	}

	[Fact]
	public void SettingsStepAreKeptForTheNextRunAndSoundOffSilencesEffectsAndMusic () {
		string folder = NewFolder();
		string changed = Play(folder, ToMenu + "click SettingsButton\nwait 2\nclick SoundButton\nclick FramerateButton\nclick PhysicsButton\nclick EnemyTypeButton\nshow\n");
		AssertInOrder(changed, "SoundText \"OFF\"", "FramerateText \"45\"", "PhysicsText \"45\"", "EnemyTypeButton alpha 1 Enemy2", "frame rate 45, physics step 0.02222, audio paused True");

		// The same folder is reused, so this run starts from the PlayerPrefs.txt the first run
		// wrote.
		string kept = Play(folder, ToMenu + "show\nclick SettingsButton\nwait 2\nshow\nclick BackButton\nwait 2\nclick StartGameButton\nwait 2\nclick 1\nwait 4\n");
		AssertInOrder(kept, "frame rate 45, physics step 0.02222, audio paused True", "SoundText \"OFF\"", "EnemyTypeButton alpha 1 Enemy2", "scene TutorialScene", "label 25%");
		// The trailing space matches any "sound NAME" line, so no sound may be printed in the
		// whole second run.
		Assert.DoesNotContain("sound ", kept);
	}

	[Fact]
	public void LevelSelectorDimsClosedLevelsAndLevelOneOpensTheTutorialUntilExit () {
		string output = Play(NewFolder(), ToSelector + "show\nclick 2\nwait 2\nclick 1\nwait 2\nclick ExitButton\nwait 2\n");
		AssertInOrder(output, "button alpha 1 NumberButton\n  text \"1\"", "button alpha 0.3 NumberButton\n  text \"2\"", "scene TutorialScene", "scene LevelSelector");
		// Clicking the dimmed button 2 must never load MainScene, not even after level one is
		// later opened.
		Assert.DoesNotContain("scene MainScene", output);
	}

	[Fact]
	public void LevelOnePlayedToTheEndSavesThePassAndOpensLevelTwo () {
		string output = Play(NewFolder(), PassLevelOne + "show\n");
		AssertInOrder(output, "scene TutorialScene", "sound Song1", "sound CheckpointSound\nlabel 25%", "sound CheckpointSound\nlabel 50%",
			"sound CheckpointSound\nlabel 75%", "label 100%\nsound CheckpointSound", "scene LevelSelector", "button alpha 1 NumberButton\n  text \"2\"");
	}

	[Fact]
	public void LevelTwoLeftAloneIsLostAndRetriesFromItsCheckpoint () {
		string output = Play(NewFolder(), PassLevelOne + "click 2\nwait 17\nshow\nclick RetryAtButton\nwait 2\n");
		AssertInOrder(output, "scene MainScene", "label 80%", "sound Hit", "scene RetryScene", "RetryAtText \"Retry (80%)\"", "scene MainScene", "sound Song2 at 4.8");
	}

	[Fact]
	public void TurningTheBarInTimeWinsLevelTwo () {
		string output = Play(NewFolder(), PassLevelOne + "click 2\nwait 11\nhold LeftArrow 0.5\nwait 4\n");
		AssertInOrder(output, "scene MainScene", "label 100%");
		Assert.DoesNotContain("sound Hit", output);
	}

	[Fact]
	public void LossBeforeTheFirstCheckpointRetriesFromTheStart () {
		string output = Play(NewFolder(), LoseLevelOne + "show\nclick RetryAtButton\nwait 2\n");
		// The newline makes "sound Song1 at …" fail to match, so a retry from 0% must start the
		// song with no offset.
		AssertInOrder(output, "sound Hit", "RetryAtText \"Retry (0%)\"", "scene MainScene", "sound Song1\n");
	}

	[Theory]
	[InlineData("", "scene MainScene")]
	[InlineData("rewarded,admob", "ad Chartboost rewarded video at Default\nscene MainScene")]
	[InlineData("admob", "ad AdMob interstitial\nscene MainScene")]
	public void RetryScreenAdButtonShowsTheBestFilledAdThenTheLevel (string adsFill, string expected) {
		string output = Play(NewFolder(), LoseLevelOne + "click AdButton\nwait 3\n", adsFill);
		AssertInOrder(output, "scene RetryScene", expected);
		// Splitting on "\nad " counts the lines starting with "ad ": none for an empty fill and
		// exactly one otherwise, even when two networks are filled.
		Assert.Equal(adsFill == "" ? 0 : 1, output.Split("\nad ").Length - 1);
	}

	[Fact]
	public void NoAdsPurchaseIsAnsweredUnpaidAndTheButtonStays () {
		string output = Play(NewFolder(), ToMenu + "click NoAdsButton\nclick StartGameButton\nwait 2\nclick BackButton\nwait 5\nshow\n");
		AssertInOrder(output, "purchase no_ads unpaid", "scene MainMenuScene", "NoAdsButton alpha");
	}
}
