// The host's part of a Unity player, and the program's start: builds in code the scene that the
// game's .unity file would hold (objects, components, inspector values, prefabs), runs the frame
// loop, turns typed lines into input and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main builds the scene once from its first argument, then hands each line of standard input to
/// Command until input ends or Command returns false. Build begins with PlayerLoop.Reset, so
/// nothing from an earlier scene survives, and wires the references that the scripts read. It ends
/// with one frame, in which each live script gets Awake, OnEnable and Start. Command reaches
/// objects through Find's slash-separated names and prints the canvas through Show.
/// </summary>
static class Game {
	static int Main(string[] args) {
		if (args.Length == 0) {
			Console.Error.WriteLine("usage: play <config URL>");
			return 1;
		}
		// Any arguments after the first are ignored.
		Build(args[0]);
		string line;
		// Only quit makes Command return false; end of input also stops the loop, but without
		// OnApplicationQuit, and the exit code is 0 either way.
		while ((line = Console.ReadLine()) != null && Command(line)) { }
		return 0;
	}

	internal static void Build(string url) {
		PlayerLoop.Reset();
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -20);
		Transform canvas = new GameObject("Canvas").transform;
		GameController gc = new GameObject("GameController").AddComponent<GameController>();
		PlayController pc = new GameObject("PlayController").AddComponent<PlayController>();
		AudioManager am = new GameObject("AudioManager").AddComponent<AudioManager>();
		GameObject cube = new GameObject("Cube");
		TourOrganiser tour = cube.AddComponent<TourOrganiser>();

		// Of the screens made here, only startScreen and PlayScreen start active.
		gc.startScreen = Child("startScreen", canvas);
		gc.startScreenP = Child("startScreenP", canvas, false);
		gc.PlayScreen = Child("PlayScreen", canvas);
		gc.TimeText = Child("TimeText", gc.PlayScreen.transform).AddComponent<Text>();
		gc.ScoreText = Child("ScoreText", gc.PlayScreen.transform).AddComponent<Text>();
		gc.GameOverScreen = Child("GameOverScreen", canvas, false);
		gc.GameOverScreenP = Child("GameOverScreenP", canvas, false);
		// Both game-over screens get a cleaner that points at both of them, plus an input field
		// and a Video button with no sprite.
		foreach (GameObject screen in new[] { gc.GameOverScreen, gc.GameOverScreenP }) {
			GameOverCleaner cleaner = screen.AddComponent<GameOverCleaner>();
			cleaner.gameover = gc.GameOverScreen;
			cleaner.gameoverP = gc.GameOverScreenP;
			Child("InputField", screen.transform).AddComponent<InputField>();
			cleaner.showVideo = ButtonWith("Video", screen.transform, null).gameObject;
		}
		// gc.inputField is the field on GameOverScreen; the one on GameOverScreenP is not handed
		// to GameController.
		gc.inputField = gc.GameOverScreen.transform.Find("InputField").GetComponent<InputField>();
		gc.GameOverScreen2 = Child("GameOverScreen2", canvas, false);
		gc.scoreBoard = Child("scoreBoard", canvas, false);
		gc.scoreBoardP = Child("scoreBoardP", canvas, false);
		foreach (GameObject screen in new[] { gc.scoreBoard, gc.scoreBoardP })
			screen.AddComponent<ScoreBoard>().results = Child("Results", screen.transform).AddComponent<Text>();
		gc.levelPassed = Child("levelPassed", canvas, false);
		gc.levelPassedP = Child("levelPassedP", canvas, false);
		foreach (GameObject screen in new[] { gc.levelPassed, gc.levelPassedP }) {
			LevelPassedFixed fixer = screen.AddComponent<LevelPassedFixed>();
			fixer.levelpassed = gc.levelPassed;
			fixer.levelpassedP = gc.levelPassedP;
			fixer.x = gc;
			// The score text ends up at levelPassed/Panel/score, or at the same path under
			// levelPassedP.
			Child("score", Child("Panel", screen.transform).transform).AddComponent<Text>();
			// Each activation of the screen plays LevelPassed from the start; after 2 s of scaled
			// game time (100 frames at timeScale 1), onLevelPassed gets OnStateExit once.
			Animator animator = screen.AddComponent<Animator>();
			animator.entry = "LevelPassed";
			animator.states["LevelPassed"] = (2, new StateMachineBehaviour[] { new onLevelPassed() });
		}
		gc.instruction = Child("instruction", canvas, false);
		gc.instructionP = Child("instructionP", canvas, false);
		gc.rateup = Child("rateup", canvas, false);
		gc.tourOrganiser = tour;
		gc.audiomanager = am;
		gc.LevelDimensions = new[] { 2, 3, 4 };
		gc.LevelErased = new[] { 0, 1, 4 };
		gc.LevelTypes = new[] { 2, 4, 6 };

		pc.ScoreForMatch = 10;
		pc.penaltyForMiss = 5;
		pc.BoosterMinTime = 3;
		// Each bonus is an inactive root object named "bonus " plus its label, so the array order
		// is x2, x3, x4, +10s.
		pc.bonuses = new[] { "x2", "x3", "x4", "+10s" }.Select(n => Child("bonus " + n, null, false)).ToArray();
		// smoke stays inactive; the four pushed pieces, the light and the delayed sound built
		// below are its children, so they travel with every copy of it.
		pc.smoke = Child("smoke", null, false);
		pc.smoke.AddComponent<destroy>();
		Piece<Particle_force>(pc.smoke);
		Piece<Particle_force_No_Gravity>(pc.smoke);
		Piece<smoke_force>(pc.smoke);
		Piece<smoky_explosion>(pc.smoke);
		GameObject flash = Child("light_control", pc.smoke.transform);
		flash.AddComponent<Light>().intensity = 2;
		flash.AddComponent<light_control>();
		GameObject blast = Child("sound_delay", pc.smoke.transform);
		blast.AddComponent<AudioSource>().clip = Asset<AudioClip>("blast");
		blast.AddComponent<sound_delay>();
		pc.tourManager = tour;
		pc.gamecontroller = gc;
		pc.audiomanager = am;

		cube.AddComponent<AnimationController>();
		// The spin states R1 to R4 and L1 to L4 each last 0.35 s with no behaviours; with no entry
		// state, show reports the cube as still until some state is played.
		Animator spin = cube.AddComponent<Animator>();
		foreach (string side in new[] { "R", "L" })
			for (int i = 1; i <= 4; i++)
				spin.states[side + i] = (0.35f, new StateMachineBehaviour[0]);
		// tour.boxes[t] is the prefab for box type t; runTour picks boxes[type] with each type
		// below its types argument, so that argument may be at most 6 here.
		tour.boxes = new GameObject[6];
		for (int t = 0; t < 6; t++) {
			GameObject box = tour.boxes[t] = Child("box" + t, null, false);
			box.AddComponent<BoxClicked>().playController = pc;
			Animator animator = box.AddComponent<Animator>();
			// Step skips a disabled animator, and enabling it plays nothing by itself, as no entry
			// state is set.
			animator.enabled = false;
			animator.states["BoxDissapear"] = (0.75f, new StateMachineBehaviour[0]);
			animator.states["BoxShaking"] = (0.5f, new StateMachineBehaviour[0]);
			box.AddComponent<BoxCollider>();
			Child("outline", box.transform, false);
		}

		am.boxCorrectChosen = Asset<AudioClip>("boxCorrectChosen");
		am.boxWrongChosen = Asset<AudioClip>("boxWrongChosen");
		am.bonuss = Asset<AudioClip>("bonus");
		am.levelpassed = Asset<AudioClip>("levelpassed");
		am.boxopened = Asset<AudioClip>("boxopened");
		am.audioObject = Child("audioObject", null, false);
		am.audioObject.AddComponent<AudioSource>();
		am.music = am.gameObject.AddComponent<AudioSource>();
		am.music.clip = Asset<AudioClip>("music");
		am.MusicOn = Asset<Sprite>("MusicOn");
		am.MusicOff = Asset<Sprite>("MusicOff");
		am.SoundOn = Asset<Sprite>("SoundOn");
		am.SoundOff = Asset<Sprite>("SoundOff");
		am.Music = ButtonWith("Music", canvas, am.MusicOn);
		am.Sound = ButtonWith("Sound", canvas, am.SoundOn);

		GameObject ads = new GameObject("Ads");
		ads.AddComponent<AdsController>();
		ads.AddComponent<ReadFromTxt>().URL = url;
		ads.AddComponent<UnityAds>().gameController = gc;
		PlayerLoop.Frame();
	}

	/// <summary>
	/// A null parent makes a root object. Setting active here never triggers Activate, since the
	/// object starts active and its components are added afterwards, so Awake and OnEnable wait for
	/// the first frame or a later activation.
	/// </summary>
	static GameObject Child(string name, Transform parent, bool active = true) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.active = active;
		return o;
	}

	/// <summary>
	/// Assets carry nothing but a name, which is what Show and the sound lines print.
	/// </summary>
	static T Asset<T>(string name) where T : UnityEngine.Object, new() {
		return new T { name = name };
	}

	static Button ButtonWith(string name, Transform parent, Sprite sprite) {
		GameObject o = Child(name, parent);
		Button button = o.AddComponent<Button>();
		button.image = o.AddComponent<Image>();
		button.image.sprite = sprite;
		return button;
	}

	// A piece of the match effect: a pushed Rigidbody with a ParticleSystem.
	static void Piece<T>(GameObject effect) where T : MonoBehaviour, new() {
		GameObject o = Child(typeof(T).Name, effect.transform);
		o.AddComponent<Rigidbody>();
		o.AddComponent<ParticleSystem>();
		o.AddComponent<T>();
	}

	// The first name is any object of the scene; the rest are children, one level each.
	internal static GameObject Find(string path) {
		string[] names = path.Split('/');
		// Objects are searched in creation order, active or not, so a repeated name resolves to
		// the first one made. No match throws InvalidOperationException, and a missing child
		// leaves t null so the next step throws NullReferenceException; Command reports both as
		// not understood.
		Transform t = PlayerLoop.objects.First(o => o.name == names[0]).transform;
		foreach (string name in names.Skip(1))
			t = t.Find(name);
		return t.gameObject;
	}

	// One typed line; false when the player quits. What input destroys is gone before the next line.
	internal static bool Command(string line) {
		// Splitting into at most three words keeps the rest of the line in w[2], so typed text may
		// contain spaces.
		string[] w = line.Trim().Split(' ', 3);
		try {
			switch (w[0]) {
			case "wait":
				// Each frame is 0.02 s, so wait 1 runs 50 frames and wait 0.01 rounds to none.
				for (int i = 0; i < Math.Round(float.Parse(w[1]) / 0.02); i++)
					PlayerLoop.Frame();
				return true;
			case "press":
				// What follows the method name is one argument: "true" or "false" becomes a bool,
				// other text stays a string, so press X M 5 passes "5", and nothing passes null.
				string[] m = w[2].Split(' ', 2);
				// Every script on the object with a method of that name is called; a method
				// without parameters gets no argument.
				Find(w[1]).SendMessage(m[0], m.Length < 2 ? null : bool.TryParse(m[1], out bool b) ? b : (object)m[1]);
				break;
			case "click":
				// Boxes are named by index under Cube, as in click 14; a hidden box or one whose
				// collider is off ignores the click.
				GameObject box = Find("Cube/" + w[1]);
				if (box.activeInHierarchy && box.GetComponent<BoxCollider>().enabled)
					box.SendMessage("OnMouseDown", null);
				break;
			case "type":
				Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : string.Empty;
				break;
			case "orientation":
				// Any word but portrait selects landscape; no script runs, so Due is not needed.
				Screen.orientation = w[1] == "portrait" ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
				return true;
			case "show":
				Show(Find("Canvas").transform, "");
				GameObject cube = Find("Cube");
				TourOrganiser tour = cube.GetComponent<TourOrganiser>();
				// A box name i holds r + c*n + l*n*n; with n = 3, box 14 gives l = 1, c = 1, r =
				// 2, read as boxType[1, 1, 2].
				int n = tour.Ndimension;
				// ended does not clear state, so a finished animation is still printed by name.
				Console.WriteLine("Cube " + (cube.GetComponent<Animator>().state ?? "still"));
				foreach (Transform t in cube.transform)
					if (t.GetComponent<BoxCollider>().enabled) {
						int i = int.Parse(t.gameObject.name);
						Console.WriteLine("  box " + i + " type " + tour.boxType[i / n / n, i / n % n, i % n] + (t.Find("outline").gameObject.active ? " outline" : ""));
					}
				return true;
			case "quit":
				PlayerLoop.Quit();
				return false;
			case "":
				return true;
			default:
				Console.WriteLine("commands: wait <seconds>, press <object> <method> [arg], click <box>, type <object path> <text>, orientation portrait|landscape, show, quit");
				return true;
			}
		}
		catch (Exception e) when (e is NullReferenceException || e is InvalidOperationException || e is IndexOutOfRangeException || e is FormatException) {
			// These four types cover an unknown name or box, a missing word and a bad number; any
			// other exception leaves Command.
			Console.WriteLine("not understood: " + line);
			return true;
		}
		// Timers already at zero, such as a Destroy with no delay that the input queued, run here;
		// later ones wait for frames.
		PlayerLoop.Due();
		return true;
	}

	// Every active object under the canvas, with its text, typed text or button sprite.
	static void Show(Transform parent, string indent) {
		// An inactive object hides its whole subtree; each level indents by two more spaces.
		foreach (Transform t in parent)
			if (t.gameObject.active) {
				Text text = t.GetComponent<Text>();
				InputField field = t.GetComponent<InputField>();
				Button button = t.GetComponent<Button>();
				Console.WriteLine(indent + t.gameObject.name + (text != null ? ": " + text.text : "")
					+ (field != null ? ": [" + field.text + "]" : "")
					+ (button != null && button.image.sprite != null ? " (" + button.image.sprite.name + ")" : ""));
				Show(t, indent + "  ");
			}
	}
}
