// The program's start: it does the engine's part. It builds the title scene, runs the frame loop,
// reads one command a line from standard input and prints what the GUI drew in the last frame and
// the log lines since the last command. Commands: click TEXT, clickat X Y, key NAME,
// hold NAME SECONDS, type TEXT, wait SECONDS, screen, quit.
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
				string[] xy = arg.Split(' ');
				Click(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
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

	/// <summary>Moves the mouse to the point (GUI coordinates, top left 0 0) and clicks there.</summary>
	public static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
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
