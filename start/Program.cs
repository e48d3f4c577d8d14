// The program's start: it does the engine's part. It builds the title scene, runs the frame loop,
// reads one command a line from standard input and prints what the GUI drew in the last frame and
// the log lines since the last command. Commands: click TEXT, clickat X Y, move X Y,
// drag X1 Y1 X2 Y2, wheel N, key NAME, hold NAME SECONDS, type TEXT, wait SECONDS, screen, quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static void Main()
	{
		Scenes.Boot();
		Engine.Run(1f);
		Print(System.Console.Out);
		string line;
		while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			System.Console.WriteLine("> " + line);
			string error = Command(line);
			if (error != null) System.Console.WriteLine(error);
			if (line.Trim() == "quit") break;
			Print(System.Console.Out);
		}
	}

	/// <summary>Carries out one command; answers an error text, or null.</summary>
	public static string Command(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1] : "";
		switch (parts[0])
		{
			case "click":
				GUIEntry target = Find(arg);
				if (target == null) return "no control shows \"" + arg + "\"";
				Click(target.rect.x + target.rect.width / 2f, target.rect.y + target.rect.height / 2f);
				return null;
			case "clickat":
				float[] xy = Numbers(arg);
				Click(xy[0], xy[1]);
				return null;
			case "move":
				xy = Numbers(arg);
				MouseTo(xy[0], xy[1]);
				Engine.Run(0.2f);
				return null;
			case "drag":
				// Pressed at the first point, moved to the second over five frames, released there.
				xy = Numbers(arg);
				MouseTo(xy[0], xy[1]);
				Engine.Step();
				Input.SetKey(KeyCode.Mouse0, true);
				Engine.Step();
				for (int i = 1; i <= 5; i++)
				{
					MouseTo(Mathf.Lerp(xy[0], xy[2], i / 5f), Mathf.Lerp(xy[1], xy[3], i / 5f));
					Engine.Step();
				}
				Input.SetKey(KeyCode.Mouse0, false);
				Engine.Run(0.2f);
				return null;
			case "wheel":
				// One notch a frame, up for a positive count.
				int notches = int.Parse(arg);
				for (int i = 0; i < Math.Abs(notches); i++)
				{
					Input.Scroll(Math.Sign(notches) * 0.1f);
					Engine.Step();
				}
				Engine.Run(0.2f);
				return null;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, out key)) return "no key " + arg;
				Input.Press(key);
				Engine.Run(0.2f);
				return null;
			case "hold":
				string[] ks = arg.Split(' ');
				if (!Enum.TryParse(ks[0], out key)) return "no key " + ks[0];
				Input.SetKey(key, true);
				Engine.Run(ks.Length > 1 ? float.Parse(ks[1], CultureInfo.InvariantCulture) : 1f);
				Input.SetKey(key, false);
				Engine.Step();
				return null;
			case "type":
				Input.Type(arg);
				Engine.Run(0.2f);
				return null;
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return null;
			case "screen":
			case "quit":
				return null;
			default:
				return "unknown command " + parts[0];
		}
	}

	/// <summary>The control drawn in the last frame whose text (or else tooltip, or texture) holds the words;
	/// buttons first.</summary>
	public static GUIEntry Find(string text)
	{
		var drawn = GUI.Drawn.Reverse().OrderBy(e => e.kind.Contains("Button") ? 0 : e.kind == "TextField" || e.kind == "Slider" ? 1 : 2).ToList();
		return drawn.FirstOrDefault(e => e.text.Contains(text)) ?? drawn.FirstOrDefault(e => e.tooltip.Contains(text)) ?? drawn.FirstOrDefault(e => e.image.Contains(text));
	}

	static float[] Numbers(string arg)
	{
		return arg.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>Puts the mouse on the point (GUI coordinates, top left 0 0).</summary>
	static void MouseTo(float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
	}

	/// <summary>Moves the mouse to the point and clicks there.</summary>
	public static void Click(float x, float y)
	{
		MouseTo(x, y);
		Engine.Step();
		Input.Press(KeyCode.Mouse0);
		Engine.Run(0.2f);
	}

	public static void Print(TextWriter w)
	{
		foreach (GUIEntry e in GUI.Drawn)
			if (e.kind != "Texture" || e.text != "") w.WriteLine("  " + e);
		foreach (string l in Debug.TakeLog()) w.WriteLine("log: " + l);
	}
}
