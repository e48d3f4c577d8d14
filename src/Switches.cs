/*
 * Keeps a list of string flags called switches that records game progress. It saves them to, and
 * loads them from, a per-profile text file under Saves/ with one switch per line. Quest builds
 * quest state on these flags: starting a quest adds its name, and ending it adds the name plus
 * "_ended", each step updating the InfoQuest list and showing French or English messages. Start
 * must run before Quest, which uses the InfoQuest and OnScreenMessage components Start fetches.
 */
using System;
using System.IO;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Switches : MonoBehaviour
{
	private OnScreenMessage OSMessage;
	private InfoQuest sInfoQuest;
	/// <summary>
	/// Entries are compared by string value. AddSwitch keeps them unique, but LoadSwitches pushes
	/// file lines without checking.
	/// </summary>
	public UnityScript.Lang.Array switches = new UnityScript.Lang.Array ();
	private bool writeOnHDD = true;

	public virtual void Start ()
	{
		OSMessage = GetComponent (typeof(OnScreenMessage)) as OnScreenMessage;
		sInfoQuest = GetComponent (typeof(InfoQuest)) as InfoQuest;
	}

	public virtual void Update ()
	{
		// F8 prints every switch to the console, or a notice when the list is empty.
		if (Input.GetKeyDown (KeyCode.F8)) {
			if (switches.length == 0)
				MonoBehaviour.print ("Aucun switch");
			for (var s = 0; s < switches.length; s++) {
				MonoBehaviour.print ((string)switches [s]);
			}
		}
	}

	public virtual void SaveSwitches (string profileName)
	{
		if (!(writeOnHDD))
			return;
		// The folder is created first so File.CreateText can open a file for a new profile; the
		// file is rewritten from scratch on each save, e.g. profile A goes to
		// Saves/A/switches.sotm.
		Directory.CreateDirectory (RuntimeServices.op_Addition ("Saves/", profileName));
		var path = RuntimeServices.op_Addition (RuntimeServices.op_Addition (RuntimeServices.op_Addition ("Saves/", profileName), "/"), "switches.sotm");
		var writer = File.CreateText (path);
		var enumerator = UnityRuntimeServices.GetEnumerator (switches);
		while (enumerator.MoveNext ()) {
			object current = enumerator.Current;
			if (!(current is string))
				current = RuntimeServices.Coerce (current, typeof(string));
			var k = (string)current;
			writer.WriteLine (k);
			UnityRuntimeServices.Update (enumerator, k);
		}
		writer.Close ();
	}

	public virtual void LoadSwitches (string profileName)
	{
		if (!(writeOnHDD))
			return;
		var path = RuntimeServices.op_Addition (RuntimeServices.op_Addition (RuntimeServices.op_Addition ("Saves/", profileName), "/"), "switches.sotm");
		// A missing file leaves the list unchanged, and existing entries are kept with file lines
		// appended after them.
		if (File.Exists (path)) {
			var lines = File.ReadAllLines (path);
			var index = 0;
			var count = lines.Length;
			while (index < count) {
				var line = lines [index];
				switches.Push (line);
				index++;
			}
		}
	}

	public virtual bool AddSwitch (string switchToAdd)
	{
		if (!(HasSwitch (switchToAdd))) {
			switches.Add (switchToAdd);
			return true;
		} else {
			return false;
		}
	}

	public virtual void Quest (string action, string nameQ)
	{
		Quest (action, nameQ, true);
	}

	public virtual void Quest (string action, string nameQ, bool sound)
	{
		// Language 1 selects French text; any other value selects English.
		var language = PlayerPrefs.GetInt ("Language", 0);
		if (action == "Add") {
			// A quest that was already started returns here with no message or sound.
			if (AddSwitch (nameQ)) {
				sInfoQuest.ManageQuestList ("Add", nameQ);
				if (sound) {
					((GetComponent (typeof(AudioPlayer)) as AudioPlayer)).PlaySound ("EcriturePlume");
					if (language == 1)
						StartCoroutine (OSMessage.DisplayText ("Nouvelle quête", 0));
					else
						StartCoroutine (OSMessage.DisplayText ("New quest", 0));
				}
			} else
				return;
		} else if (action == "Fail") {
			// Ending needs the quest started and not yet ended, so each quest fails or succeeds at
			// most once.
			if ((HasSwitch (RuntimeServices.op_Addition (nameQ, "_ended"))) || (!HasSwitch (nameQ)))
				return;
			AddSwitch (RuntimeServices.op_Addition (nameQ, "_ended"));
			if (language == 1)
				StartCoroutine (OSMessage.DisplayText ("Quete échouée", 0));
			else
				StartCoroutine (OSMessage.DisplayText ("Quest failed", 0));
			sInfoQuest.ManageQuestList ("Remove", nameQ);
		} else if (action == "Succeed") {
			if (((HasSwitch (RuntimeServices.op_Addition (nameQ, "_ended")))) || (!HasSwitch (nameQ)))
				return;
			AddSwitch (RuntimeServices.op_Addition (nameQ, "_ended"));
			if (language == 1)
				StartCoroutine (OSMessage.DisplayText ("Quete réussie", 0));
			else
				StartCoroutine (OSMessage.DisplayText ("Quest succeeded", 0));
			if (sound)
				((GetComponent (typeof(AudioPlayer)) as AudioPlayer)).PlaySound ("QuestDone");
			sInfoQuest.GetReward (nameQ);
			sInfoQuest.ManageQuestList ("Remove", nameQ);
		}
		// Runs for every action that gets this far, including an unmatched action name. It shows
		// the first line of the quest text for the current language, with entry 0 for French and 1
		// for English and the "[Title] " prefix removed.
		if (sound) {
			if (language == 1)
				StartCoroutine (OSMessage.DisplayText (((string)sInfoQuest.GetInfo (nameQ) [0]).Split ('\n') [0].Replace ("[Title] ", string.Empty), 1));
			else
				StartCoroutine (OSMessage.DisplayText (((string)sInfoQuest.GetInfo (nameQ) [1]).Split ('\n') [0].Replace ("[Title] ", string.Empty), 1));
		}
	}

	public virtual void RemoveSwitch (string toRemove)
	{
		var pos = default(int);
		pos = GetSwitchPos (toRemove);
		// A position of -1 means the name was not found; only the first match is removed.
		if (pos != -1)
			switches.RemoveAt (pos);
		else
			Debug.LogWarning (RuntimeServices.op_Addition (RuntimeServices.op_Addition ("Le switch ", toRemove), " ne peut pas être supprimé car il n\'est pas présent dans les switch. Si vous avez modifier un script durant le runtime, pas de panique !"));
	}

	/// <summary>
	/// Returns the zero-based index of the first entry equal to toFind, or -1.
	/// </summary>
	public virtual int GetSwitchPos (string toFind)
	{
		var index = 0;
		var enumerator = UnityRuntimeServices.GetEnumerator (switches);
		while (enumerator.MoveNext ()) {
			object current = enumerator.Current;
			if (!(current is string))
				current = RuntimeServices.Coerce (current, typeof(string));
			var searched = (string)current;
			if (toFind == searched)
				return index;
			index++;
		}
		return -1;

	}

	public virtual bool HasSwitch (string toFind)
	{
		var enumerator = UnityRuntimeServices.GetEnumerator (switches);
		while (enumerator.MoveNext ()) {
			object current = enumerator.Current;
			if (!(current is string))
				current = RuntimeServices.Coerce (current, typeof(string));
			var searched = (string)current;
			if (toFind == searched)
				return true;
		}
		return false;

	}

	public virtual void PrintSwitches ()
	{
		var enumerator = UnityRuntimeServices.GetEnumerator (switches);
		while (enumerator.MoveNext ()) {
			object current = enumerator.Current;
			if (!(current is string))
				current = RuntimeServices.Coerce (current, typeof(string));
			var st = (string)current;
			MonoBehaviour.print (st);
			UnityRuntimeServices.Update (enumerator, st);
		}
	}
}
