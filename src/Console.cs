/*
 * Runs an in-game debug console and an optional frame-rate readout. Update watches F6 and keypad
 * Enter, and OnGUI draws the log, the Switches component's list and a text field. Pressing Enter
 * in that field calls Send, which echoes the trimmed line into the shared output array and runs it
 * as a cheat command. Only the Display coroutine changes the control and displayed flags, so
 * opening and closing the console always go through its delays. Out lets other components print a
 * line and force the console open.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Console : MonoBehaviour
{
	private Switches sSwitches;

	/// <summary>
	/// True hides the console and blocks its input. Start sets it outside the editor, and F6 flips
	/// it together with the FPS counter.
	/// </summary>
	private bool disabled;

	/// <summary>
	/// Whether the log box is drawn. It follows control, but only after the delays in Display.
	/// </summary>
	private bool displayed;

	private string command = " ";

	/// <summary>
	/// Log lines in push order. OnGUI shows the last eight. It stays null until the console is
	/// first active or Out is called.
	/// </summary>
	private UnityScript.Lang.Array output;

	/// <summary>
	/// True while the text field is shown and Enter submits it.
	/// </summary>
	private bool control;

	public float updateInterval = 0.5f;

	/// <summary>
	/// Running sum of per-frame rates in the current sample window.
	/// </summary>
	private float accum;

	private int frames;

	private float timeleft;

	private string fpsCount;

	private bool compteurFPSDisplayed;

	public virtual void Start()
	{
		if (!Application.isEditor)
		{
			disabled = true;
		}
		sSwitches = (Switches)GetComponent(typeof(Switches));
		timeleft = updateInterval;
	}

	public virtual void Update()
	{
		if (UnityEngine.Input.GetKeyDown(KeyCode.F6))
		{
			compteurFPSDisplayed = !compteurFPSDisplayed;
			disabled = !disabled;
		}
		if (compteurFPSDisplayed)
		{
			// Averages the per-frame rates over each window. At timeScale 1 and 60 fps, a 0.5 s
			// window sums 30 values of 60, so the readout is 1800 / 30 = 60.00.
			timeleft -= Time.deltaTime;
			accum += Time.timeScale / Time.deltaTime;
			frames++;
			if (!(timeleft > 0f))
			{
				fpsCount = string.Empty + (accum / (float)frames).ToString("f2");
				timeleft = updateInterval;
				accum = 0f;
				frames = 0;
			}
		}
		if (!disabled)
		{
			// On the first active frame, creates the log and submits "?" so the help text is the
			// first thing shown.
			if (output == null)
			{
				output = new UnityScript.Lang.Array();
				command = "?";
				Send();
			}
			if (UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				// Display sets control only after 0.1 s, so OnGUI's Enter check is not in effect
				// for this same key press.
				StartCoroutine(Display(true));
			}
		}
	}

	/// <summary>
	/// With true, waits 0.1 s, then turns on input and the log and clears the command. With false,
	/// turns input off at once but keeps the log visible for 3 more seconds.
	/// </summary>
	public virtual IEnumerator Display(bool state)
	{
		if (state)
		{
			yield return new WaitForSeconds(0.1f);
			control = state;
			command = string.Empty;
		}
		else
		{
			control = state;
			yield return new WaitForSeconds(3f);
		}
		displayed = control;
	}

	public virtual void OnGUI()
	{
		GUI.depth = 0;
		if (compteurFPSDisplayed)
		{
			GUI.Label(new Rect(Screen.width - 150, Screen.height - 40, 150f, 40f), fpsCount);
		}
		if (!disabled)
		{
			int width = Screen.width;
			int height = Screen.height;
			// The box takes the top two thirds of the screen, using integer division. For example,
			// a height of 1080 gives 1080 / 3 * 2 = 720.
			Vector2 boxSize = new Vector2(width, height / 3 * 2);
			Rect position = new Rect(0f, 0f, boxSize.x, boxSize.y);
			if (displayed)
			{
				GUI.Box(position, string.Empty);
				int switchY = 0;
				// Draws up to eight lines from the bottom of the box upward, so the newest entry
				// sits just above the text field.
				for (int i = 0; i < 8; i++)
				{
					if (output.length > i)
					{
						GUI.Label(new Rect(position.x, position.y + boxSize.y - (float)(20 * (i + 1)), position.width, 20f), (string)output[output.length - (i + 1)]);
					}
				}
				for (int j = 0; j < sSwitches.switches.length; j++)
				{
					GUI.Label(new Rect(width - 150, switchY, 150f, 25f), (string)sSwitches.switches[j]);
					switchY += 25;
				}
			}
			if (control)
			{
				// An invisible zero-size control gives focus somewhere to go after a submit, away
				// from the text field.
				GUI.SetNextControlName("focus");
				GUI.Label(new Rect(0f, 0f, 0f, 0f), string.Empty);
				// Checked before TextField runs, so the Enter event is consumed here instead of
				// reaching the field.
				if (UnityEngine.Event.current.type == EventType.KeyDown && (UnityEngine.Event.current.keyCode == KeyCode.Return || UnityEngine.Event.current.keyCode == KeyCode.KeypadEnter))
				{
					Send();
					UnityEngine.Event.current.Use();
					GUI.FocusControl("focus");
					// Returning skips drawing the field on this pass. It is drawn again on the
					// next event.
					return;
				}
				GUI.SetNextControlName("commandField");
				command = GUI.TextField(new Rect(position.x, position.y + boxSize.y, boxSize.x, 40f), command);
				GUI.FocusControl("commandField");
			}
		}
	}

	public virtual void Send()
	{
		string colorEnd = "</color>";
		string commandColor = "<color=#afb11c>";
		string frameColor = "<color=#6c75b6>";
		Stats stats = (Stats)GetComponent(typeof(Stats));
		// The trimmed text both decides the command and is what gets echoed. An empty result
		// closes the console through Display(false).
		command = command.Trim();
		string input = command;
		if (command != string.Empty)
		{
			output.push(command);
		}
		else
		{
			command = string.Empty;
			StartCoroutine(Display(false));
			return;
		}
		command = string.Empty;
		// Dispatch order matters. "add switch " is matched anywhere in the text first, then the
		// exact words, then the "heal " and "mana " prefixes. As a result, plain "heal" fills
		// health, while "heal 30" adds 30.
		if (input != "/?" && input != "?")
		{
			if (!input.Contains("add switch "))
			{
				int amount;
				if (input == "unlock doors" || input == "unlock")
				{
					GameObject[] doors = GameObject.FindGameObjectsWithTag("Door");
					for (int i = 0; i < doors.Length; i++)
					{
						Trigger trigger = (Trigger)doors[i].GetComponent(typeof(Trigger));
						if ((bool)trigger)
						{
							trigger.switchesNecessaires = new string[0];
							trigger.switchesInterdits = new string[0];
							trigger.switchesInterditsAND = new string[0];
							trigger.Unlock(false);
						}
					}
				}
				else if (input == "heal")
				{
					stats.vie.Max();
				}
				else if (input == "mana")
				{
					stats.mana.Max();
				}
				else if (input == "noclip")
				{
					((Deplacement)GetComponent(typeof(Deplacement))).NoClip();
				}
				else if (input.Contains("heal "))
				{
					// With max 100 and cur 40, "heal 30" gives 70 and "heal 80" gives 120, which
					// is clamped back to 100. "heal 150" raises the base to 150 and then fills to
					// the new maximum.
					amount = UnityBuiltins.parseInt(input.Replace("heal ", string.Empty));
					if (amount > stats.vie.max)
					{
						stats.vie.bBase = amount;
						stats.vie.Max();
					}
					else
					{
						stats.vie.cur += amount;
						if (stats.vie.cur > stats.vie.max)
						{
							stats.vie.Max();
						}
					}
				}
				else if (input.Contains("mana "))
				{
					amount = UnityBuiltins.parseInt(input.Replace("mana ", string.Empty));
					if (amount > stats.mana.max)
					{
						stats.mana.bBase = amount;
						stats.mana.Max();
					}
					else
					{
						stats.mana.cur += amount;
						if (stats.mana.cur > stats.mana.max)
						{
							stats.mana.Max();
						}
					}
				}
				else if (input == "suicide")
				{
					// A fixed large hit routed through the normal damage path.
					stats.TakeDamage(9999, string.Empty, string.Empty, null, Vector2.zero, Vector2.zero);
				}
				else if (input == "get creatures list" || input == "list creatures")
				{
					UnityScript.Lang.Array creatures = StaticVariables.GetCreatures();
					for (int i = 0; i < creatures.length; i++)
					{
						// Reads each creature's name through a runtime property lookup, because
						// the list elements are untyped.
						output.push("<color=#82769c>" + UnityRuntimeServices.GetProperty(creatures[i], "name") + colorEnd);
					}
				}
				else
				{
					output.push("<color=#b12424>Command unrecognized" + colorEnd);
				}
			}
			else
			{
				input = input.Replace("add switch ", string.Empty);
				((Switches)GetComponent(typeof(Switches))).AddSwitch(input);
				((InfoQuest)GetComponent(typeof(InfoQuest))).RebuildQuestList();
			}
		}
		else
		{
			output.push(frameColor + "##############################################" + colorEnd);
			output.push(frameColor + "#                          " + colorEnd + " COMMANDS");
			output.push(frameColor + "##############################################" + colorEnd);
			output.push(frameColor + "# " + colorEnd + commandColor + "?" + colorEnd + " OR " + commandColor + "/?" + colorEnd + " -> Help");
			output.push(frameColor + "# " + colorEnd + commandColor + "add switch <switchToAdd> " + colorEnd + "-> Adds a switch");
			output.push(frameColor + "# " + colorEnd + commandColor + "unlock doors " + colorEnd + "OR " + commandColor + "unlock " + colorEnd + "-> Unlock all doors");
			output.push(frameColor + "# " + colorEnd + commandColor + "get creatures list " + colorEnd + "OR " + commandColor + "list creatures " + colorEnd);
			output.push(frameColor + "# " + colorEnd + commandColor + "heal <value>)" + colorEnd + ", " + commandColor + " mana <value>" + colorEnd);
			output.push(frameColor + "# " + colorEnd + commandColor + "noclip" + colorEnd);
			output.push(frameColor + "# " + colorEnd + commandColor + "suicide" + colorEnd);
			output.push(frameColor + "##############################################" + colorEnd);
			output.push("  ");
		}
	}

	public virtual void Out(string txt)
	{
		if (output == null)
		{
			output = new UnityScript.Lang.Array();
		}
		// Clears disabled, so calling code can open the console even outside the editor.
		disabled = false;
		output.push(txt);
		StartCoroutine(Display(true));
	}

	public virtual void Main()
	{
	}
}
