/*
 * Runs the game headless through its text command interface and checks what it prints and stores.
 * Every test gets a fresh scene from the constructor: console output goes to an in-memory screen,
 * PlayerPrefs point at a new temp file, and the game is built from a config file URL. Run clears
 * the screen, sends each command in order, and returns only the text those commands printed. Boxes
 * parses the "show" listing, and the other helpers chain commands for starting, matching and
 * losing a game. The constructor works per test and Dispose deletes the prefs file, so no saved
 * state carries from one test to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Each test builds the scene as play does, with a PlayerPrefs file of its own, and types play's commands.
public class GameTests : IDisposable {
	/// <summary>
	/// A file URL to a text config four directories above the test binaries. It is resolved once
	/// for all tests.
	/// </summary>
	static readonly string config = "file://" + Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/mahjongandroid.txt"));
	readonly StringWriter screen = new StringWriter();

	public GameTests() {
		// Output is redirected before Game.Build so that anything the build prints also lands on
		// the screen.
		Console.SetOut(screen);
		Console.SetError(TextWriter.Null);
		// A new empty prefs file makes every build a first launch until a test saves something
		// itself.
		PlayerPrefs.path = Path.GetTempFileName();
		Game.Build(config);
	}

	/// <summary>
	/// Removes the temp prefs file that the constructor created for this test.
	/// </summary>
	public void Dispose() { File.Delete(PlayerPrefs.path); }

	string Run(params string[] lines) {
		// Clearing first means each Run returns only the output of its own commands, not earlier
		// ones.
		screen.GetStringBuilder().Clear();
		foreach (string line in lines)
			Game.Command(line);
		return screen.ToString();
	}

	/// <summary>
	/// Each of these properties looks its object up again on every access instead of keeping a
	/// reference, so they reach the scene built most recently.
	/// </summary>
	static GameController Controller { get { return Game.Find("GameController").GetComponent<GameController>(); } }
	static TourOrganiser Tour { get { return Game.Find("Cube").GetComponent<TourOrganiser>(); } }
	static PlayController Play { get { return Game.Find("PlayController").GetComponent<PlayController>(); } }

	// The open boxes that show lists, of one type or of any.
	string[] Boxes(int type = -1) {
		// For example, "box 5 type 1" yields "5" when type is 1 or -1, and nothing when type is 0.
		return Regex.Matches(Run("show"), @"box (\d+) type (\d+)").Where(m => type < 0 || m.Groups[2].Value == type.ToString()).Select(m => m.Groups[1].Value).ToArray();
	}

	void Match(int type) {
		string[] boxes = Boxes(type);
		// Clicks the first two open boxes of the type. It throws if fewer than two are open.
		Run("click " + boxes[0], "click " + boxes[1]);
	}

	/// <summary>
	/// 601 seconds is one more than the 600 on the starting clock (10 : 00).
	/// </summary>
	void GameOver() { Run("press GameController TourStart", "wait 601"); }

	// A cube of the test's own, the old boxes gone as at the end of a frame.
	static void NewTour(int dimension, int erased, int types) {
		// The arguments are the cube's edge, how many boxes are erased, and how many box types
		// there are.
		Tour.runTour(dimension, erased, types);
		PlayerLoop.Due();
	}

	[Fact]
	public void FirstLaunchShowsTheStartScreenAndAnInterstitialSevenSecondsLater() {
		Assert.StartsWith("startScreen\n", Run("show"));
		Assert.True(PlayerPrefs.HasKey("islogged"));
		// The two waits add up to 7.1 s, so the ad appears only after the seventh second.
		Assert.DoesNotContain("interstitial", Run("wait 6.9"));
		Assert.Contains("interstitial ad: YOUR_ADMOB_INTERSTITIAL_ID", Run("wait 0.2"));
	}

	[Fact]
	public void QuittingSavesTheScoreAsPlayerAndTheReturningPlayerIsAskedToRate() {
		Run("press GameController TourStart");
		Match(0);
		Assert.False(Game.Command("quit"));
		// One match scores 10, and the result is saved under key "0" with the default name.
		Assert.StartsWith("Player$10$", PlayerPrefs.GetString("0"));
		Game.Build(config);
		Assert.Contains("rateup", Run("show"));
	}

	[Fact]
	public void TourStartShowsTheClockPaddedTheScoreAndA2x2x2Cube() {
		string shown = Run("press GameController TourStart", "show");
		Assert.Contains("TimeText: 10 : 00", shown);
		Assert.Contains("ScoreText: 0", shown);
		Assert.Equal(8, Boxes().Length);
		// 599.5 seconds left is shown as 9 : 59, so the display drops part seconds.
		Assert.Contains("TimeText: 9 : 59", Run("wait 0.5", "show"));
	}

	[Fact]
	public void PickingBoxes() {
		Run("press GameController TourStart");
		string zero = Boxes(0)[0], one = Boxes(1)[0], otherOne = Boxes(1)[1];
		Assert.Contains("box " + zero + " type 0 outline", Run("click " + zero, "show"));
		string shown = Run("click " + one, "show");
		Assert.DoesNotContain("box " + zero + " type 0 outline", shown);
		Assert.Contains("box " + one + " type 1 outline", shown);
		// A box matching the outlined one removes the pair: 8 boxes become 6 and the score becomes
		// 10.
		Assert.Contains("sound: boxopened", Run("click " + otherOne));
		Assert.Equal(6, Boxes().Length);
		Assert.Equal(10, GameController.score);

		NewTour(3, 0, 2);
		// Box 13 is the centre of a 3x3x3 cube, so it is not open and clicking it only makes it
		// shake.
		Run("click 13", "click 13");
		Assert.Equal("BoxShaking", Game.Find("Cube/13").GetComponent<Animator>().state);
		Assert.Equal(0, GameController.score);
		Run("click 13");
		Assert.Equal(0, GameController.score);
	}

	[Fact]
	public void QuickMatchesMultiplyUpToFourWithABonusEachThenAddTenSeconds() {
		Run("press GameController TourStart");
		NewTour(4, 0, 1);
		// With an edge of 4, box n and box n+3 are the two ends of one row. Pair 48 starts layer
		// 3.
		foreach (int pair in new[] { 0, 4, 8, 12, 48 })
			Run("click " + pair, "click " + (pair + 3));
		// The five quick matches score 10, 20, 30, 40 and then 40 again, because the multiplier
		// stops at 4. The total is 140.
		Assert.Equal(10 + 20 + 30 + 40 + 40, GameController.score);
		// 600 + 10: the fifth quick match adds the ten-second bonus.
		Assert.Equal(610, Controller.time);
		Assert.Equal(new[] { "bonus x2", "bonus x3", "bonus x4", "bonus +10s" }, PlayerLoop.objects.Where(o => o.name.StartsWith("bonus") && o.active).Select(o => o.name));
	}

	[Fact]
	public void AClearedCubeShowsLevelPassedWithTheScoreThenTheNextLevel() {
		Run("press GameController TourStart");
		// Two pairs of each type clear all 8 boxes. The quick multipliers give 10+20+30+40 = 100.
		for (int i = 0; i < 4; i++)
			Match(i % 2);
		string shown = Run("wait 1", "show");
		Assert.Contains("levelPassed", shown);
		Assert.Contains("score: 100", shown);
		Assert.DoesNotContain("levelPassed", Run("wait 1.1", "show"));
		// The next level is a 27-box cube with one box erased. Its name decodes to [layer, column,
		// row]; for example, 14 gives [1, 1, 2].
		int erased = Enumerable.Range(0, 27).Except(Boxes().Select(int.Parse)).Single();
		Assert.True(Tour.isDestroyed[erased / 9, erased / 3 % 3, erased % 3]);
		Assert.Equal(1, PlayerPrefs.GetInt("AD"));
	}

	[Fact]
	public void TheClockRunningOutShowsGameOverWithTheVideoButton() {
		GameOver();
		string shown = Run("show");
		Assert.Contains("GameOverScreen\n  InputField: [Player]\n  Video", shown);
		Assert.False(Controller.gameIsRunning);
	}

	[Fact]
	public void AWatchedVideoClosesGameOverAndGivesExtraSeconds() {
		GameOver();
		Assert.Contains("video ad played", Run("press GameController WatchVideoForReward"));
		Assert.DoesNotContain("GameOver", Run("show"));
		// After the video the clock restarts at 30 seconds, and half a second later it shows 0 :
		// 29.
		Assert.Equal(30, Controller.time);
		Assert.Contains("TimeText: 0 : 29", Run("wait 0.5", "show"));
	}

	[Fact]
	public void SavingARepeatedNameNumbersIt() {
		GameOver();
		Assert.Contains("GameOverScreen2", Run("type GameOverScreen/InputField Ann", "press GameController SaveResultPress", "show"));
		Run("press GameController SaveResultPress", "press GameController SaveResultPress");
		// Compares each saved string up to and including its first '$'. Keys 0 to 2 hold the three
		// saves in order.
		Assert.Equal(new[] { "Ann$", "Ann 1$", "Ann 2$" }, new[] { "0", "1", "2" }.Select(k => PlayerPrefs.GetString(k).Substring(0, PlayerPrefs.GetString(k).IndexOf('$') + 1)));
	}

	[Fact]
	public void PlayAgainStartsANewTour() {
		GameOver();
		string shown = Run("press GameController PlayAgain", "show");
		Assert.DoesNotContain("GameOver", shown);
		Assert.Contains("TimeText: 10 : 00", shown);
		Assert.Equal(8, Boxes().Length);
	}

	[Fact]
	public void TheScoreBoardInPlayPausesTheClock() {
		Run("press GameController TourStart", "press GameController ScoreBoardINGAME");
		Assert.Contains("TimeText: 10 : 00", Run("wait 1", "show"));
		Assert.Contains("TimeText: 9 : 59", Run("press GameController closeScoreBoard", "wait 0.5", "show"));
	}

	[Fact]
	public void TheScoreBoardFromGameOverListsTheResultsAndReturnsToTheSecondGameOverScreen() {
		GameOver();
		Run("type GameOverScreen/InputField Ann", "press GameController SaveResultPress");
		// Gives the second save a higher score, so the board should list it first.
		GameController.score = 20;
		Run("press GameController SaveResultPress");
		string board = Run("press GameController ScoreBoard", "show");
		// The board orders results by score, highest first: "Ann 1" with 20 comes before "Ann"
		// with 0.
		Assert.Matches(@"Results: Ann 1  20  \S.*\nAnn  0  \S", board);
		Assert.DoesNotContain("GameOverScreen2", board);
		Assert.Contains("GameOverScreen2", Run("press GameController closeScoreBoard", "show"));
	}

	[Fact]
	public void InstructionsPauseAndResume() {
		Run("press GameController TourStart");
		Assert.Contains("instruction\n", Run("press GameController Instruction", "wait 1", "show"));
		// The clock stays at 600 while the instructions are open.
		Assert.Equal(600, Controller.time);
		Run("press GameController InstructionClose", "wait 1");
		Assert.True(Controller.time < 600);
	}

	[Fact]
	public void MusicAndSoundToggles() {
		string shown = Run("press AudioManager ClickMusic", "press AudioManager ClickSound", "show");
		Assert.Contains("Music (MusicOff)\nSound (SoundOff)", shown);
		Assert.Equal(0, Game.Find("AudioManager").GetComponent<AudioSource>().volume);
		Run("press GameController TourStart");
		Assert.DoesNotContain("sound:", Run("click " + Boxes()[0]));
		Assert.Contains("Music (MusicOn)", Run("press AudioManager ClickMusic", "show"));
		Assert.Equal(1, Game.Find("AudioManager").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void TheCubeRotatesWrappingAndIgnoresASecondPressWithinItsTurn() {
		// The second press comes before the 0.4 s turn ends, so it is ignored and the position
		// stays at R1.
		Assert.Contains("Cube R1", Run("press Cube Rotate true", "press Cube Rotate true", "show"));
		Assert.Contains("Cube L2", Run("wait 0.4", "press Cube Rotate false", "show"));
		Assert.Contains("Cube L1", Run("wait 0.4", "press Cube Rotate false", "show"));
		// Turning right from L1 gives R4 and then R1, so the position counts wrap through four
		// values.
		Assert.Contains("Cube R4", Run("wait 0.4", "press Cube Rotate true", "show"));
		Assert.Contains("Cube R1", Run("wait 0.4", "press Cube Rotate true", "show"));
	}

	[Fact]
	public void PortraitSwapsTheGameOverCopyCarryingTheTypedNameAndTheCameraSize() {
		GameOver();
		string shown = Run("type GameOverScreen/InputField Bob", "orientation portrait", "wait 0.1", "show");
		Assert.Contains("GameOverScreenP\n  InputField: [Bob]", shown);
		Assert.DoesNotContain("GameOverScreen\n", shown);
		// In portrait the camera's orthographic size becomes 15.
		Assert.Equal(15, Camera.main.orthographicSize);
	}

	[Fact]
	public async Task TheConfigIsFetchedAgainAfterAFailureAndNamesTheNextInterstitial() {
		// Binding to port 0 gets a free port from the OS. The probe is stopped at once so
		// HttpListener can bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Task served = Task.Run(() => {
			for (int i = 0; i < 2; i++) {
				HttpListenerContext context = server.GetContext();
				// The first request gets 500 and the second gets 200. Both send the same body, so
				// the name can only come from the retry.
				context.Response.StatusCode = i == 0 ? 500 : 200;
				context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes("ca-app-pub-test/42"));
				context.Response.Close();
			}
		});
		Game.Build("http://127.0.0.1:" + port + "/mahjongandroid.txt");
		// Waits past the seven seconds after launch at which the interstitial is due.
		Run("wait 7.1");
		Assert.Contains("interstitial ad: ca-app-pub-test/42", Run("press GameController WaitForAD"));
		// Fails with a timeout if both requests are not served within 5 seconds.
		await served.WaitAsync(TimeSpan.FromSeconds(5));
		server.Stop();
	}

	[Fact]
	public void AMatchLeavesTwoSmokeEffectsThatFadeAndAreRemoved() {
		Run("press GameController TourStart");
		Match(0);
		GameObject[] effects = PlayerLoop.objects.Where(o => o.name == "smoke" && o.active).ToArray();
		Assert.Equal(2, effects.Length);
		// At 1.5 s the particles have shrunk, drifted from the effect's centre, and the light has
		// dimmed.
		Run("wait 1.5");
		Transform piece = effects[0].transform.Find("Particle_force");
		Assert.True(piece.GetComponent<ParticleSystem>().startSize < 1);
		Assert.NotEqual(effects[0].transform.position, piece.position);
		Assert.True(effects[0].transform.Find("light_control").GetComponent<Light>().intensity < 2);
		// By 2.5 s the blast sound has played and the force particles are removed.
		Assert.Contains("sound: blast", Run("wait 1"));
		Assert.Null(effects[0].transform.Find("Particle_force"));
		// After 10.1 s in total, no active smoke object is left.
		Run("wait 7.6");
		Assert.DoesNotContain(PlayerLoop.objects, o => o.name == "smoke" && o.active);
	}

	[Fact]
	public void ABoxIsOpenWithTwoOpenNeighboursInItsLayerAndRow() {
		Run("press GameController TourStart");
		NewTour(3, 0, 2);
		// With an edge of 3, a box's name is row + column*3 + layer*9. Boxes 0, 5 and 26 are row
		// ends; 1 is a row middle and 13 the cube's centre.
		Assert.Equal(new[] { true, true, true, false, false }, new[] { "0", "5", "26", "1", "13" }.Select(n => Play.validBox(Game.Find("Cube/" + n))));
	}

	[Fact]
	public void VerifyBoxesDecodesEveryBoxNameToItsPlace() {
		Run("press GameController TourStart");
		NewTour(4, 0, 6);
		GameObject box27 = Game.Find("Cube/27");
		for (int l = 0; l < 4; l++)
			for (int c = 0; c < 4; c++)
				for (int r = 0; r < 4; r++)
					Assert.Equal(Tour.boxType[1, 2, 3] == Tour.boxType[l, c, r], Play.verifyBoxes(box27, Game.Find("Cube/" + (r + c * 4 + l * 16))));
	}
}
