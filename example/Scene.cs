// The engine's part: builds the game's scene in code as the editor would have, runs its frames and
// plays the player's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds what the example and the tests reach into. game, prefs and pool are the scripts on the one
/// GameManager object. canvas is the root whose children View lists as screens. rings maps the
/// lower-case colour names red, green and blue to the ring scripts that the ring command triggers.
/// </summary>
public class Scene
{
	/// <summary>
	/// Length of each simulated frame in seconds. A wait runs Math.Round(seconds / Step) frames in
	/// all, counting the frame after every command: wait 2.5 gives 24 frames in the loop plus one,
	/// which is 25 frames or 2.5 seconds.
	/// </summary>
	public const float Step = 0.1f;
	public GameManger game;
	public Preferences prefs;
	public PoolManager pool;
	public GameObject canvas, billboard;
	public readonly Dictionary<string, RingsControl> rings = new Dictionary<string, RingsControl>();

	/// <summary>
	/// Engine.Begin must come first. It clears the previous scene's objects and behaviours and sets
	/// the engine to loading, so no Awake or OnEnable runs while the objects below are still being
	/// wired. Those calls wait for Start, which calls Engine.Load.
	/// </summary>
	public Scene()
	{
		Engine.Begin();
		canvas = Make("Canvas");
		GameObject menu = Make("MainMenu", canvas);
		// Each screen is a child of the canvas, and its buttons and labels are the screen's
		// children. View depends on that shape to print the screen's name in front of what is on
		// it.
		GameManger.MainMenuElements mainMenu = new GameManger.MainMenuElements {
			playButton = Button("Play", menu), settingsButton = Button("Settings", menu),
			moreGamesButton = Button("MoreGames", menu), getFreeCoinsButton = Button("FreeCoins", menu),
			rateUsButton = Button("RateUs", menu)
		};
		GameObject selection = Make("BikeSelection", canvas);
		// UnlockBase and SelectBase sit one level deeper. Leaves recurses through them, so their
		// buttons and labels show flat on the BikeSelection line, as in "[Unlock] | Cost: 20".
		GameObject unlockBase = Make("UnlockBase", selection), selectBase = Make("SelectBase", selection);
		GameManger.BikeSelectionElements bikeSelection = new GameManger.BikeSelectionElements {
			leftSelectionButton = Button("Left", selection), rightSelectionButton = Button("Right", selection),
			currencyCounter = Label("Coins", selection), UnlockBase = unlockBase, SelectBase = selectBase,
			UnlockButton = Button("Unlock", unlockBase), costCounter = Label("Cost", unlockBase),
			SelectButton = Button("Select", selectBase), getFreeCoinsButton = Button("FreeCoins", selection)
		};
		GameObject hudScreen = Make("HUD", canvas);
		GameManger.HUDElements hud = new GameManger.HUDElements {
			timeLeftCounter = Label("Clock", hudScreen).gameObject, scoreCounter = Label("Score", hudScreen),
			leftArrow = Make("LeftArrow", hudScreen), rightArrow = Make("RightArrow", hudScreen),
			brakeArrow = Make("Brake", hudScreen), HBrakeArrow = Make("HandBrake", hudScreen),
			brakeGyro = Make("GyroBrake", hudScreen), HBrakeGyro = Make("GyroHandBrake", hudScreen),
			extraTimeFeedbacks = new GameObject[3], scoreFeedbacks = new GameObject[3]
		};
		// Three of each kind of bonus feedback are made, each a Text with a Ring-type
		// FeedbackControls. The startup test expects all six to be inactive once Start has run.
		for (int i = 0; i < 3; i++) {
			hud.extraTimeFeedbacks[i] = Feedback("TimeBonus", hudScreen, FeedbackControls.feedbackTypes.Ring);
			hud.scoreFeedbacks[i] = Feedback("ScoreBonus", hudScreen, FeedbackControls.feedbackTypes.Ring);
		}
		GameObject pause = Make("Pause", canvas);
		GameManger.PauseScreenElements pauseScreen = new GameManger.PauseScreenElements {
			ResumeButton = Button("Resume", pause), HomeButton = Button("Home", pause), RestartButton = Button("Restart", pause)
		};
		GameObject settings = Make("Settings", canvas);
		GameManger.SettingsScreenElements settingsScreen = new GameManger.SettingsScreenElements {
			soundToggleButton = Button("ToggleSound", settings), soundValue = Label("Sound", settings),
			controlsToggleButton = Button("ToggleControls", settings), controlsValue = Label("Controls", settings)
		};
		GameObject over = Make("GameOver", canvas);
		GameManger.GOSElements gameOverScreen = new GameManger.GOSElements {
			scoreText = Label("Score", over), bestScoreText = Label("Best", over), restartButton = Button("Restart", over),
			homeButton = Button("Home", over), rateUsButton = Button("RateUs", over)
		};
		GameObject extraTime = Make("ExtraTime", canvas);
		GameManger.ExtraTimeScreenElements extraTimeScreen = new GameManger.ExtraTimeScreenElements {
			watchVideoButton = Button("WatchVideo", extraTime), closeButton = Button("Close", extraTime)
		};
		GameObject quit = Make("Quit", canvas);
		GameManger.QuitScreenElements quitScreen = new GameManger.QuitScreenElements {
			yesButton = Button("Yes", quit), noButton = Button("No", quit)
		};
		// This button is not made with Button(): its click goes to CrossPromoOnQuit instead of
		// ButtonClickListener. Because it is a child of the Quit screen, it shows only there.
		Make("CrossPromo", quit).AddComponent<Button>().onClick = () => game.CrossPromoOnQuit();
		// The floating text has its words fixed here. The free-coins test expects it to appear as
		// "FloatingText: +2 coins" after the reward.
		GameObject floatingText = Feedback("FloatingText", canvas, FeedbackControls.feedbackTypes.FreeCoins);
		floatingText.GetComponent<Text>().text = "+2 coins";

		// All four scripts sit on one object. Engine calls Awake, OnEnable and Start in the order
		// the behaviours were added, so PoolManager and Preferences run each step before
		// GameManger.
		GameObject manager = Make("GameManager");
		pool = manager.AddComponent<PoolManager>();
		// The bike prefabs carry the Player tag but are inactive. Bike() and
		// FindGameObjectsWithTag therefore see none of them until the pool activates a copy.
		pool.bikePrefabs = new[] { Prefab("Bike1", "Player"), Prefab("Bike2", "Player"), Prefab("Bike3", "Player") };
		pool.currencyPrefab = Prefab("Coin", "Untagged");
		// The coin is a RingsControl of type Currency. That type is the only thing CoinsOnTrack
		// uses to tell coins apart from the three rings.
		pool.currencyPrefab.AddComponent<RingsControl>().thisRingType = RingsControl.RingTypes.Currency;
		prefs = manager.AddComponent<Preferences>();
		manager.AddComponent<AdsManager>();
		game = manager.AddComponent<GameManger>();
		// Worked example: a green ring adds 10 seconds and 20 points, so the test clock goes from
		// 01:59 to 02:09 with score 20. bikeCosts is indexed by bike, so the second bike shows
		// "Cost: 20" and the first bike is free.
		game.gameSettings = new GameManger.GameSettings {
			TimeLimit = 120, redRingBonus = 5, redRingScoreBonus = 10, greenRingBonus = 10, greenRingScoreBonus = 20,
			blueRingBonus = 15, blueRingScoreBonus = 30, videoAdTimeReward = 30, bikeCosts = new[] { 0, 20, 50 },
			homeGreedyFloatID = "float-home", gameOverFloatID = "float-gameover", hudFloatID = "float-hud"
		};
		game.allScreens = new GameManger.UIScreens {
			MainMenu = menu, BikeSelectionScreen = selection, HUD = hudScreen, PauseScreen = pause,
			SettingsScreen = settings, GameOverScreen = over, getExtraTimeScreen = extraTime, quitScreen = quit
		};
		game.mainMenu = mainMenu;
		game.bikeSeletionSceen = bikeSelection;
		game.hud = hud;
		game.pauseScreen = pauseScreen;
		game.gameOverScreen = gameOverScreen;
		game.settingsScreen = settingsScreen;
		game.extraTimeScreen = extraTimeScreen;
		game.quitScreen = quitScreen;
		// The MainCam carries BikeCamera, whose offset (0, 3, -6) from a bike at (0, 0.5, -20)
		// gives the "MainCam at (0, 3.5, -26)" that View prints once a run starts.
		GameObject camera = Make("MainCam");
		camera.AddComponent<BikeCamera>();
		game.miscObjects = new GameManger.MiscGameobjects {
			MainCam = camera, garageCam = Make("GarageCam"), garageStagingObj = Make("GarageStaging"), floatingText = floatingText
		};
		// Bikes shown on the selection screen stand here. The rotation (0, 1, 0, 0) is a half turn
		// about the y axis.
		game.miscObjects.garageStagingObj.transform.position = new Vector3(0, 0.5f, -20);
		game.miscObjects.garageStagingObj.transform.rotation = new Quaternion(0, 1, 0, 0);

		// Ten spawn points tagged CurrencySpawn. i % 2 * 4 - 2 alternates x between -2 and 2, and
		// z steps 30, 60, … 300. A run places its coins on some of these points.
		for (int i = 0; i < 10; i++) {
			Make("CurrencySpawn", null, "CurrencySpawn").transform.position = new Vector3(i % 2 * 4 - 2, 1, 30 * (i + 1));
		}
		// Each ring needs a Collider and a RingsControl of its own type. The dictionary key is the
		// enum name lower-cased ("Red" becomes "red"), which is what the ring command's argument
		// is matched against.
		foreach (RingsControl.RingTypes type in new[] { RingsControl.RingTypes.Red, RingsControl.RingTypes.Green, RingsControl.RingTypes.Blue }) {
			GameObject ring = Make(type + "Ring");
			ring.AddComponent<Collider>();
			rings[type.ToString().ToLower()] = ring.AddComponent<RingsControl>();
			rings[type.ToString().ToLower()].thisRingType = type;
		}
		// The billboard's RawImage receives the texture that ReplaceTexture fetches for
		// "billboard-unit". View prints that texture's name.
		billboard = Make("Billboard");
		billboard.AddComponent<RawImage>();
		ReplaceTexture replace = billboard.AddComponent<ReplaceTexture>();
		replace.UnitId = "billboard-unit";
		replace.UITexture = true;
	}

	/// <summary>
	/// With no parent, the transform's parent is set to null, so the object is a root of the scene.
	/// </summary>
	private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		return go;
	}

	/// <summary>
	/// The lambda reads game only when the button is clicked. That is why it works even though game
	/// is assigned later in the constructor. Each button passes its own GameObject to
	/// ButtonClickListener.
	/// </summary>
	private GameObject Button(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Button>().onClick = () => game.ButtonClickListener(go);
		return go;
	}

	private static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

	/// <summary>
	/// A feedback is a Text label with a FeedbackControls of the given type added to the same
	/// object.
	/// </summary>
	private static GameObject Feedback(string name, GameObject parent, FeedbackControls.feedbackTypes type)
	{
		GameObject go = Label(name, parent).gameObject;
		go.AddComponent<FeedbackControls>().feedbackType = type;
		return go;
	}

	/// <summary>
	/// Prefabs are created inactive, so none of their scripts go live and they stay out of every
	/// Find. They carry a Collider so that copies of them can be handed to OnTriggerEnter.
	/// </summary>
	private static GameObject Prefab(string name, string tag)
	{
		GameObject go = Make(name, null, tag);
		go.AddComponent<Collider>();
		go.SetActive(false);
		return go;
	}

	/// <summary>Loads the scene: every Awake and OnEnable, then the first frame with the Starts.</summary>
	public string Start() => Capture(() => {
		// Load runs Awake and OnEnable for every script on an active object. The frame that
		// follows runs each Start before the first Update.
		Engine.Load();
		Engine.Frame(Step);
	});

	/// <summary>Plays one typed command and a frame after it, and tells what was printed and what is seen.</summary>
	public string Do(string command) => Capture(() => Play(command));

	/// <summary>
	/// Every command ends with one more frame, even an unknown command. The back command does its
	/// work only in that frame, because Escape is passed to Engine.Frame as the key released during
	/// it.
	/// </summary>
	private void Play(string command)
	{
		// A count of 2 keeps the rest of the line as one argument, so "wait 2.5" splits into
		// "wait" and "2.5". An empty line gives no words; FirstOrDefault then returns null and the
		// default case runs.
		string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		KeyCode key = KeyCode.None;
		// The bike is looked up only during a run. At any other time it is null, so ring and coin
		// fall through their guarded cases to the "No bike" message.
		GameObject bike = game.gameStart ? Bike() : null;
		switch (words.FirstOrDefault()) {
		case "click":
			// Only buttons on active objects are found. If two visible buttons share a name, the
			// first one found is clicked.
			Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == argument);
			if (button == null) Console.WriteLine("No button " + argument + " on screen.");
			else button.onClick();
			break;
		case "back":
			key = KeyCode.Escape;
			break;
		// The guarded cases come first. A colour that is not in rings, such as "ring pink", or a
		// ring outside a run, reaches the plain "ring" case below.
		case "ring" when rings.ContainsKey(argument) && bike != null:
			// This imitates a physics hit: OnTriggerEnter runs on each script of the ring,
			// receiving the bike's Collider.
			rings[argument].gameObject.SendMessage("OnTriggerEnter", bike.GetComponent<Collider>());
			break;
		case "coin" when bike != null:
			RingsControl coin = CoinsOnTrack().FirstOrDefault();
			if (coin == null) Console.WriteLine("No coin on the track.");
			else coin.gameObject.SendMessage("OnTriggerEnter", bike.GetComponent<Collider>());
			break;
		case "ring":
		case "coin":
			Console.WriteLine("No bike rides through that.");
			break;
		// An argument that cannot be parsed makes this case fail, and the command counts as
		// unknown. "wait 0.1" rounds to one frame, so the loop runs no frames and only the final
		// frame runs.
		case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
			for (int i = 1; i < Math.Round(seconds / Step); i++) {
				Engine.Frame(Step);
			}
			break;
		case "background":
			// Pause, one frame, then resume, as a phone does when the app leaves and returns. The
			// test of this command expects the bikes to be saved.
			Engine.Send("OnApplicationPause", true);
			Engine.Frame(Step);
			Engine.Send("OnApplicationPause", false);
			break;
		case "quit":
			// After Quit, the frame at the end returns at once because running is false. View then
			// reports that the game has ended.
			Engine.Quit();
			break;
		default:
			Console.WriteLine("Unknown command: " + command);
			break;
		}
		Engine.Frame(Step, key);
	}

	/// <summary>
	/// Console output is captured in a StringWriter, so Start and Do return what the scripts
	/// printed instead of writing it. The finally block restores the real console even if the
	/// action throws.
	/// </summary>
	private string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		// The printed lines come first, then the view of the screens after the action.
		return printed + View();
	}

	/// <summary>The screens that show with what is on them, then the camera, the bike and the track.</summary>
	public string View()
	{
		if (!Engine.running) return "The game has ended.\n";
		string view = "";
		// The canvas's direct children are the screens and the FloatingText. Screens with nothing
		// visible add no line.
		foreach (Transform screen in canvas.transform) {
			List<string> seen = new List<string>();
			Leaves(screen, seen);
			// The "name: " prefix is added only when the child has children of its own.
			// FloatingText is a leaf, so Leaves alone prints it as "FloatingText: +2 coins".
			if (seen.Count > 0) view += (screen.Cast<Transform>().Any() ? screen.gameObject.name + ": " : "") + string.Join(" | ", seen) + "\n";
		}
		GameObject bike = Bike();
		Transform camera = game.miscObjects.MainCam.transform;
		view += "camera: " + (game.miscObjects.garageCam.activeSelf ? "GarageCam" : "MainCam at " + camera.position)
			+ " | bike: " + (bike == null ? "none" : bike.name + " at " + bike.transform.position)
			+ " | coins on track: " + CoinsOnTrack().Count()
			+ " | billboard: " + billboard.GetComponent<RawImage>().texture?.name + "\n";
		return view;
	}

	/// <summary>
	/// Returns the first active object tagged Player, or null. The inactive prefabs are never
	/// returned.
	/// </summary>
	private static GameObject Bike() => GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();

	/// <summary>
	/// Counts only active Currency scripts, so the coin prefab and the inactive pool copies are not
	/// included.
	/// </summary>
	private static IEnumerable<RingsControl> CoinsOnTrack() =>
		UnityEngine.Object.FindObjectsOfType<RingsControl>().Where(r => r.thisRingType == RingsControl.RingTypes.Currency);

	/// <summary>
	/// A subtree is hidden when it is inactive or its x scale is 0 or less, so a feedback shrunk to
	/// nothing drops out of the view. Only leaves are listed: a Text shows as "name: text", a
	/// Button as "[name]", and anything else by its name.
	/// </summary>
	private static void Leaves(Transform t, List<string> seen)
	{
		if (!t.gameObject.activeSelf || t.localScale.x <= 0) return;
		bool parent = false;
		foreach (Transform child in t) {
			parent = true;
			Leaves(child, seen);
		}
		if (parent) return;
		Text text = t.GetComponent<Text>();
		seen.Add(text != null ? t.gameObject.name + ": " + text.text
			: t.GetComponent<Button>() != null ? "[" + t.gameObject.name + "]" : t.gameObject.name);
	}
}
