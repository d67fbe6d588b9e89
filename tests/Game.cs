/*
 * Runs the game inside a test with its own save file and a fixed random seed, and gives tests ways
 * to step frames, send commands and read the scene. The constructor captures console output,
 * resets Host and Localization, writes the optional save, points PlayerPrefs at it, seeds Random
 * and only then starts the scenes, so the start reads this save and draws the same numbers every
 * time. Helpers advance time through Program.Frames, send commands through Program.Run, and find
 * objects by their scene path. Tests run one after another because every Game changes process-wide
 * state. Dispose puts the console back and deletes the save file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with a fresh save and a fixed seed, and drives it.
/// </summary>
public class Game : IDisposable
{
	/// <summary>
	/// A new Guid per instance gives each Game its own save file. File.Delete in Dispose does
	/// nothing if no save was ever written.
	/// </summary>
	public readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	/// <summary>
	/// Everything the game writes to Console after construction lands here. Tests search it, for
	/// example for "trigger_EfxHurt", and clear it with GetStringBuilder().Clear() between checks.
	/// </summary>
	public StringWriter output = new StringWriter();

	/// <summary>
	/// With startSeconds at 0 the constructor returns while the loading screen is still up. The
	/// default of 4 seconds lets the main menu appear first.
	/// </summary>
	public Game(int seed = 1, string save = null, float startSeconds = 4)
	{
		Console.SetOut(output);
		Host.Reset();
		Localization.Reload();
		// The file is written only for a non-null save, but the path is set either way, so saves
		// made during the test go to this file.
		if (save != null) File.WriteAllText(prefsPath, save);
		PlayerPrefs.path = prefsPath;
		UnityEngine.Random.InitState(seed);
		Scenes.Start();
		Wait(startSeconds);
	}

	public const string Card = "UI/MainMenu/orderGroup/ordersPortraitGroup/RandomCard";
	public const string NoTutorials = "int\tTutorWelcome\t1\nint\tTutorOrderMenu\t1\nint\tTutorBoosterMenu\t1\nint\tTutorControl\t1\nint\tTutorIGHUD\t1\nint\tTutorRush\t1\nstring\tNewVersion_VR\t1\n";
	public const string Yolo = "int\tTutorYOLO\t1\nint\tRecipeFinishedInfo0\t3\n";

	/// <summary>
	/// LM and Get look the component up again on every access, so they always follow the scene of
	/// the Game that was started last.
	/// </summary>
	public static LevelManager LM { get { return (LevelManager)GameObject.Find("LevelManager").GetComponent(typeof(LevelManager)); } }
	/// <summary>
	/// Returns null when LevelManager has no component of type T.
	/// </summary>
	public static T Get<T>() where T : class { return GameObject.Find("LevelManager").GetComponent(typeof(T)) as T; }
	public static Database Data { get { return Database.Instance; } }

	/// <summary>
	/// Converts seconds to a frame count, rounded to the nearest frame. With a FrameTime of 1/60,
	/// Wait(0.5f) runs 30 frames.
	/// </summary>
	public void Wait(float seconds) { Program.Frames((int)Math.Round(seconds / Program.FrameTime)); }
	/// <summary>
	/// Any command that reports failure fails the test, with the command text as the message.
	/// </summary>
	public void Do(params string[] commands) { foreach (string c in commands) Assert.True(Program.Run(c), c); }
	public void Click(string path, string method = "OnClick") { Assert.NotNull(GameObject.Find(path)); Do("click " + path + " " + method); }
	/// <summary>Runs until the object shows, for at most the given seconds.</summary>
	public void WaitFor(string path, float seconds = 15)
	{
		// Checks before each frame, so it returns at once if the object already shows. The bound
		// counts 60 frames per second, so the default of 15 s allows 900 frames.
		for (int i = 0; i < seconds * 60 && !Shown(path); i++) Program.Frames(1);
		Assert.True(Shown(path), path);
	}

	public static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
	public static bool Shown(string path) { return GameObject.Find(path) != null; }
	public string Screen(string word = null) { return Program.Show(word); }

	/// <summary>Accepts the quest order and starts without a booster, passing the first tutorials.</summary>
	public void StartQuest(string booster = "NoBooster")
	{
		// The checks let quest setup work both with and without tutorial keys in the save.
		if (Shown("UI/Popups/Welcome")) Click("UI/Popups/Welcome/OK");
		if (!Shown("UI/MainMenu/orderGroup")) Click("UI/MainMenu/PhoneButton");
		Click("UI/MainMenu/orderGroup/QuestCard", "CheckQuestOrderStatus");
		Wait(0.5f);
		if (Shown("UI/Popups/TutorBoosterMenu")) Click("UI/Popups/TutorBoosterMenu/OK");
		Click("UI/BoosterMenu/" + booster);
	}

	/// <summary>Refreshes the order cards (for gold) until one of the mode shows, and takes it.</summary>
	public void StartRandom(string mode)
	{
		for (int tries = 0; tries < 30; tries++)
		{
			for (int i = 0; i < 3; i++)
				if (Text(Card + i + "/typeLabelLocalize") == mode)
				{
					Click("UI/MainMenu/orderGroup/RandomCard" + i, "AcceptOrder");
					return;
				}
			// Each refresh is paid with 2 gold added just before it, so Data.hardCurrency changes
			// while this method runs.
			Do("click LevelManager AddHardCurrency 2");
			Click("UI/MainMenu/orderGroup/RefreshButton");
		}
		Assert.Fail("no " + mode + " order");
	}

	/// <summary>Places a power-up pickup where the runner stands, as the road does ahead of it.</summary>
	public static void PlacePickup(PowerUPsType type)
	{
		// The pool array is indexed by the enum value. The pickup appears one unit above the
		// runner, so the runner meets it within the next frames.
		PoolManager.Instance.Spawn(PoolManager.Instance.pusArr[(int)type], PlayerCtrl.Instance.transform.position + new Vector3(0, 1, 0), false);
	}

	/// <summary>Runs without dodging until the run ends, for at most a minute.</summary>
	public void RunUntilFinished()
	{
		// At most 3600 frames of 1/60 s, which is one minute. Dodging is off, so the runner hits
		// whatever lies ahead.
		for (int i = 0; i < 3600 && LM.levelStatus != LevelStatus.Finished; i++) Play(1 / 60f, false);
	}

	/// <summary>Runs like a player: closes tutorial popups and steers around the traps ahead.</summary>
	public void Play(float seconds, bool dodge = true)
	{
		string[] tutors = { "TutorControlLR", "TutorControlUD", "TutorIGHUD", "TutorRush", "TutorPUs", "TutorMarathon", "TutorEndless", "TutorYOLO", "TutorCrazy" };
		Transform popups = GameObject.Find("UI/Popups").transform;
		// Before each frame, every open tutorial popup from the list is closed, so a run paused by
		// a tutorial goes on.
		for (int frame = 0; frame < seconds / Program.FrameTime; frame++)
		{
			foreach (string popup in tutors)
				if (popups.Find(popup).gameObject.activeSelf) Click("UI/Popups/" + popup + "/OK");
			// Dodges only on every sixth frame, which leaves time for a lane change to finish
			// before the next one starts.
			if (dodge && frame % 6 == 0) Dodge();
			Program.Frames(1);
		}
	}

	void Dodge()
	{
		if (!PlayerCtrl.Instance || LM.levelStatus != LevelStatus.Started) return;
		Vector3 p = PlayerCtrl.Instance.transform.position;
		// Rounds to the nearest lane among the multiples of 3. For example, x = 2.9 gives 3 and x
		// = 1.4 gives 0.
		float lane = (float)Math.Round(p.x / 3) * 3;
		// The runner is between lanes, so no new move is made until it settles.
		if (Math.Abs(p.x - lane) > 0.1f) return;
		// Keeps the bounds of active traps that overlap the stretch from the runner to 9 units
		// ahead.
		var hits = Host.ActiveObjects().Where(g => g.layer == RoadScene.Trap)
			.Select(g => ((Collider)g.GetComponent(typeof(Collider))).bounds).Where(b => b.max.z > p.z && b.min.z < p.z + 9).ToList();
		// A lane counts as free when no trap centre lies within 1.5 units of it.
		Func<float, bool> free = x => !hits.Any(b => Math.Abs(b.center.x - x) < 1.5f);
		if (free(lane)) return;
		// Free lanes come first, then the nearest. With lane 0 blocked and both -3 and 3 free, the
		// tie at distance 3 goes to -3, because OrderBy is stable.
		float target = new[] { -3f, 0f, 3f }.OrderBy(x => free(x) ? 0 : 1).ThenBy(x => Math.Abs(x - lane)).First();
		if (target != lane) { Press("Horizontal", Math.Sign(target - lane)); return; }
		// This line is reached only when no lane is free, so a trap in the current lane exists and
		// First does not throw.
		Bounds near = hits.Where(b => Math.Abs(b.center.x - lane) < 1.5f).OrderBy(b => b.min.z).First();
		// Within 4 units of the nearest trap, presses Vertical -1 when the trap's bottom is above
		// 0.5, and +1 otherwise.
		if (near.min.z - p.z < 4) Press("Vertical", near.min.y > 0.5f ? -1 : 1);
	}

	static void Press(string axis, float value)
	{
		// The axis is held for one frame and then released, so each call gives one press.
		Input.axes[axis] = value;
		Program.Frames(1);
		Input.axes[axis] = 0;
	}

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		File.Delete(prefsPath);
	}
}
