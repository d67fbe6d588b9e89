/*
 * Drives the game from text commands. After Scenes.Start builds the scenes, each input line that
 * is neither blank nor a # comment is echoed with "> " and passed to Run. Run turns it into fake
 * input (axes, touches, buttons, orientation, application messages) and advances whole 1/60 s
 * frames through Host.Frame. Reading stops at end of input, at "quit" or once Host.quitRequested
 * is set; after that every object gets OnApplicationQuit. Show prints the runner, the pool objects
 * ahead of it and the visible labels, so a script can check what happened.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part on a phone. It lays out the scenes, runs frames of 1/60 s and
/// takes one typed command a line, from standard input or from the file named as the argument.
/// </summary>
public static class Program
{
	public const float FrameTime = 1f / 60;

	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scenes.Start();
		string line;
		// The quit flag is checked between lines as well as inside Frames, so a command that quits
		// ends the script.
		while ((line = input.ReadLine()) != null && !Host.quitRequested)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			Console.WriteLine("> " + line);
			Run(line);
		}
		// Sent on every way out of the loop, including plain end of input.
		Host.SendToAll("OnApplicationQuit", null);
		return 0;
	}

	public static void Frames(int count)
	{
		// Stops early once a frame sets Host.quitRequested; for example, a long wait does not keep
		// running after a quit.
		for (int i = 0; i < count && !Host.quitRequested; i++) Host.Frame(FrameTime);
	}

	/// <summary>
	/// The axis is held for exactly one frame and then reset to 0, so left, right, jump and slide
	/// each act as a single short press.
	/// </summary>
	static void Hold(string axis, float value)
	{
		Input.axes[axis] = value;
		Frames(1);
		Input.axes[axis] = 0;
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		// Old touches are cleared first, so this touch is the only one seen during its frame.
		Input.touches.Clear();
		Input.touches.Add(new UnityEngine.Touch { phase = phase, position = new Vector2(x, y) });
		Frames(1);
	}

	/// <summary>Runs one command; returns false when it is not known.</summary>
	public static bool Run(string line)
	{
		// Main never passes an empty line, so p[0] is always the command word.
		string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// cx, cy is the screen centre, and d, a fifth of the width, is the swipe length.
		float cx = Screen.width / 2, cy = Screen.height / 2, d = Screen.width / 5;
		switch (p[0])
		{
			case "click":
				GameObject target = GameObject.Find(p[1]);
				// A missing object still counts as a known command, so Run returns true.
				if (target == null) { Console.WriteLine("no active object " + p[1]); return true; }
				// Words after the method name are joined back into one string argument: "click
				// Shop Buy red hat" sends Buy with "red hat".
				if (p.Length > 3) target.SendMessage(p[2], string.Join(" ", p.Skip(3)));
				else target.SendMessage(p[2]);
				Frames(1);
				return true;
			case "drag":
				GameObject slider = GameObject.Find(p[1]);
				if (slider == null) { Console.WriteLine("no active object " + p[1]); return true; }
				slider.GetComponent<UISlider>().value = float.Parse(p[2], CultureInfo.InvariantCulture);
				Frames(1);
				return true;
			case "left": Hold("Horizontal", -1); return true;
			case "right": Hold("Horizontal", 1); return true;
			case "jump": Hold("Vertical", 1); return true;
			case "slide": Hold("Vertical", -1); return true;
			// A swipe takes three frames: a touch begins at the centre, moves by d in the named
			// direction, then the touch list is emptied for a frame as if the finger were lifted.
			// Any other direction word gives a zero move.
			case "swipe":
				float dx = p[1] == "left" ? -d : p[1] == "right" ? d : 0;
				float dy = p[1] == "up" ? d : p[1] == "down" ? -d : 0;
				Touch(TouchPhase.Began, cx, cy);
				Touch(TouchPhase.Moved, cx + dx, cy + dy);
				Input.touches.Clear();
				Frames(1);
				return true;
			case "tap":
				Touch(TouchPhase.Began, cx, cy);
				Input.touches.Clear();
				Frames(1);
				return true;
			case "rush": Input.buttonsDown.Add("Rush"); Frames(1); return true;
			case "pause": Input.buttonsUp.Add("Pause"); Frames(1); return true;
			case "back": Input.buttonsDown.Add("Cancel"); Frames(1); return true;
			case "turn":
				Input.deviceOrientation = p[1] == "portrait" ? DeviceOrientation.Portrait : p[1] == "landscape" ? DeviceOrientation.LandscapeLeft : DeviceOrientation.FaceUp;
				Frames(1);
				return true;
			case "background": Host.SendToAll("OnApplicationPause", true); Frames(1); return true;
			case "foreground": Host.SendToAll("OnApplicationPause", false); Frames(1); return true;
			// Seconds become whole frames: "wait 0.5" runs round(0.5 / (1/60)) = 30 frames.
			case "wait": Frames((int)Math.Round(float.Parse(p[1], CultureInfo.InvariantCulture) / FrameTime)); return true;
			// The same seed gives the same sequence from UnityEngine.Random, so a script can
			// replay the same run.
			case "seed": UnityEngine.Random.InitState(int.Parse(p[1])); return true;
			case "show": Console.WriteLine(Show(p.Length > 1 ? p[1] : null)); return true;
			default: Console.WriteLine("unknown command " + p[0]); return false;
		}
	}

	/// <summary>The traps, pickups and ingredients on the road in the next 40 m: distance, kind and lane.</summary>
	static IEnumerable<string> Ahead(Vector3 runner)
	{
		// Only pool items count here, meaning objects at Pools/<group>/<item>, and Free items and
		// effects are left out. Distance is truncated toward zero, so a Block 23.7 m ahead in the
		// left lane (x -3) prints "23m Block -3".
		return Host.ActiveObjects()
			.Where(go => go.transform.parent != null && go.transform.parent.parent != null && go.transform.parent.parent.name == "Pools" && !go.name.StartsWith("Free") && !go.name.StartsWith("Efx"))
			.Where(go => go.transform.position.z > runner.z - 1 && go.transform.position.z < runner.z + 40)
			.OrderBy(go => go.transform.position.z)
			.Select(go => (int)(go.transform.position.z - runner.z) + "m " + Kind(go) + " " + go.transform.position.x.ToString("0", CultureInfo.InvariantCulture));
	}

	static string Kind(GameObject go)
	{
		// Trailing underscores come off the group name, so "Dynamic3_" gives "Dynamic3"; every
		// ingredient group contains "Ingredient".
		string kind = go.transform.parent.name.TrimEnd('_');
		if (kind.Contains("Ingredient")) return "ingredient";
		Transform hit = go.transform.Find("Hit") ?? go.transform.Find("Barrier/Hit");
		if (hit == null) return kind;
		Bounds b = ((Collider)hit.GetComponent(typeof(Collider))).bounds;
		// The Hit collider is looked for directly or under Barrier. Collider bounds are in world
		// space, so for an item at road height a box starting above 0.5 (bottom 0.9) is marked
		// (slide) and one ending below 1 (top 0.8) is marked (jump). Taller or full-height boxes
		// get no mark.
		return kind + (b.min.y > 0.5f ? "(slide)" : b.max.y < 1 ? "(jump)" : "");
	}

	/// <summary>What the screen shows: the runner and level status, then every active label.</summary>
	public static string Show(string word)
	{
		List<string> lines = new List<string>();
		// Given a word, Show skips the runner lines and keeps only labels whose name contains it.
		// Without a word, the runner and ahead lines come first, and they need a live
		// PlayerCtrl.Instance.
		if (word == null && PlayerCtrl.Instance)
		{
			Vector3 pos = PlayerCtrl.Instance.transform.position;
			LevelManager lm = (LevelManager)GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
			lines.Add("runner " + pos.x.ToString("0.0", CultureInfo.InvariantCulture) + " " + pos.y.ToString("0.0", CultureInfo.InvariantCulture) + " " + pos.z.ToString("0.0", CultureInfo.InvariantCulture) + " " + lm.levelStatus);
			lines.Add("ahead: " + string.Join(", ", Ahead(pos)));
		}
		foreach (UILabel label in Scenes.ActiveLabels())
			if (word == null || label.name.Contains(word))
				lines.Add(Scenes.PathOf(label.transform) + ": " + label.text);
		return string.Join(Environment.NewLine, lines);
	}
}
