// Stand-in for the cInput key-binding library: named actions bound to a primary and a secondary
// key (KeyCode names, "Mouse0".."Mouse6", "Mouse Wheel Up"/"Mouse Wheel Down"), read through
// UnityEngine.Input; rebinding from the controls menu, saved in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	const string None = "None";
	const string WheelUp = "Mouse Wheel Up";
	const string WheelDown = "Mouse Wheel Down";
	const int Held = 0, Pressed = 1, Released = 2;

	static readonly List<string> actions = new List<string>();
	static readonly List<string[]> defaults = new List<string[]>();
	static readonly List<string[]> bindings = new List<string[]>();
	static string[] descriptionsFr = new string[0];
	static string[] descriptionsEn = new string[0];
	static KeyCode[] allKeys;

	// Rebinding in progress: the action index and slot (1 primary, 2 secondary), or -1.
	// The next key pressed is taken once every key held when it started has been let go.
	static int changing = -1;
	static int changingSlot;
	static bool armed;

	public static int length
	{
		get { return actions.Count; }
	}

	// Sets the default keys of an action. A binding saved by an earlier rebinding wins over them.
	public static void SetKey(string action, string primary, string secondary = None)
	{
		string[] keys = new string[] { primary, secondary };
		int i = actions.IndexOf(action);
		if (i < 0)
		{
			actions.Add(action);
			defaults.Add(keys);
			bindings.Add(null);
			i = actions.Count - 1;
		}
		defaults[i] = keys;
		string saved = PlayerPrefs.HasKey(PrefKey(action)) ? PlayerPrefs.GetString(PrefKey(action)) : null;
		bindings[i] = saved != null ? saved.Split('|') : (string[])keys.Clone();
	}

	// The action labels shown by GetText(index, 0), one per action in SetKey order.
	public static void GetDescription(string[] fr, string[] en)
	{
		descriptionsFr = fr;
		descriptionsEn = en;
	}

	public static bool GetKey(string action)
	{
		return TestAction(action, Held);
	}

	public static bool GetKeyDown(string action)
	{
		return TestAction(action, Pressed);
	}

	public static bool GetKeyUp(string action)
	{
		return TestAction(action, Released);
	}

	public static string GetText(string action, int input = 1)
	{
		return GetText(actions.IndexOf(action), input);
	}

	// input 0: the action's label in the language of the "Language" pref (1 French); 1 and 2: the
	// primary and secondary key, "..." while it waits for a new key, "None" when unbound.
	public static string GetText(int index, int input)
	{
		Poll();
		if (input == 0)
		{
			string[] descriptions = PlayerPrefs.GetInt("Language", 0) == 1 ? descriptionsFr : descriptionsEn;
			return index < descriptions.Length ? descriptions[index] : actions[index];
		}
		if (index == changing && input == changingSlot)
		{
			return "...";
		}
		return bindings[index][input - 1];
	}

	// Waits for the next key pressed and binds it to that slot; Escape cancels.
	public static void ChangeKey(int index, int input)
	{
		changing = index;
		changingSlot = input;
		armed = false;
	}

	public static void ResetInputs()
	{
		changing = -1;
		for (int i = 0; i < actions.Count; i++)
		{
			bindings[i] = (string[])defaults[i].Clone();
			Save(i);
		}
	}

	static string PrefKey(string action)
	{
		return "cInput_" + action;
	}

	static void Save(int i)
	{
		PlayerPrefs.SetString(PrefKey(actions[i]), bindings[i][0] + "|" + bindings[i][1]);
	}

	static bool TestAction(string action, int mode)
	{
		Poll();
		int i = actions.IndexOf(action);
		if (i < 0)
		{
			return false;
		}
		return Test(bindings[i][0], mode) || Test(bindings[i][1], mode);
	}

	static bool Test(string key, int mode)
	{
		if (key == None)
		{
			return false;
		}
		// The wheel has no held state: each direction counts as held, pressed and released in
		// the frame it turns.
		if (key == WheelUp)
		{
			return Input.GetAxis("Mouse ScrollWheel") > 0;
		}
		if (key == WheelDown)
		{
			return Input.GetAxis("Mouse ScrollWheel") < 0;
		}
		return Test((KeyCode)Enum.Parse(typeof(KeyCode), key), mode);
	}

	// Mouse buttons are key codes too (Mouse0..Mouse6), as the engine reads them.
	static bool Test(KeyCode code, int mode)
	{
		return mode == Held ? Input.GetKey(code) : mode == Pressed ? Input.GetKeyDown(code) : Input.GetKeyUp(code);
	}

	// Finishes a pending ChangeKey; runs on every read, as the controls menu reads the key texts
	// each frame.
	static void Poll()
	{
		if (changing < 0)
		{
			return;
		}
		if (allKeys == null)
		{
			allKeys = Array.FindAll((KeyCode[])Enum.GetValues(typeof(KeyCode)), code => code != KeyCode.None);
		}
		if (!armed)
		{
			armed = true;
			foreach (KeyCode code in allKeys)
			{
				if (Test(code, Held))
				{
					armed = false;
					break;
				}
			}
			return;
		}
		string key = null;
		foreach (KeyCode code in allKeys)
		{
			if (Test(code, Pressed))
			{
				key = code.ToString();
				break;
			}
		}
		if (key == null && Test(WheelUp, Pressed))
		{
			key = WheelUp;
		}
		if (key == null && Test(WheelDown, Pressed))
		{
			key = WheelDown;
		}
		if (key == null)
		{
			return;
		}
		if (key != "Escape")
		{
			bindings[changing][changingSlot - 1] = key;
			Save(changing);
		}
		changing = -1;
	}
}
