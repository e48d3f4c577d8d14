using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Saves, loads and deletes a game in Saves/profile/, beside switches.sotm and inv.byd:
/// player.sotm holds the level, the place and the player's values, one "KEY: value" a line, and
/// the worn items (an EQUIPEMENT line with the slot, then the lines SaveObjet writes);
/// triggers.sotm holds one "LOCKED: map|path" or "UNLOCKED: map|path" line per saved Trigger.
/// The player's copy also keeps the Triggers of the levels left since the last save, so a door
/// unlocked in a level is still unlocked when the player comes back to it.
/// </summary>
[Serializable]
public class SaveLoad : MonoBehaviour
{
	private Stats sStats;
	private Switches sSwitches;
	private Inventory sInventory;
	private Deplacement sDeplacement;
	private bool ready;
	private bool levelPending;
	private bool keepPositionOnLoad;
	private bool fromSaveOnLoad;
	// "map|path of the Trigger" to its locked state.
	private Dictionary<string, bool> triggersLocked = new Dictionary<string, bool>();

	/// <summary>
	/// MainMenu starts it by hand on a fresh player so that LoadSavedGame finds the components at
	/// once. ready tells a load that Inventory.Start has built the slots the items go back into.
	/// </summary>
	public virtual IEnumerator Start()
	{
		sStats = (Stats)GetComponent(typeof(Stats));
		sSwitches = (Switches)GetComponent(typeof(Switches));
		sInventory = (Inventory)GetComponent(typeof(Inventory));
		sDeplacement = (Deplacement)GetComponent(typeof(Deplacement));
		// The menu's SaveLoad only enters loading and deletes saves.
		if (!sStats)
			yield break;
		while (!(sInventory.inventaire != null && sInventory.inventaire.Length > 0))
			yield return new WaitForEndOfFrame();
		ready = true;
	}

	/// <summary>
	/// Movement and NPCs stop until whoever finishes the load (Spawner for a new player, this
	/// script for a level change or a saved game) calls StaticVariables.Loading(false).
	/// </summary>
	public virtual void Loading()
	{
		StaticVariables.Loading(true);
	}

	/// <summary>
	/// A profile without a folder is already deleted.
	/// </summary>
	public virtual void DeleteSave(string profile)
	{
		string path = "Saves/" + profile;
		if (Directory.Exists(path))
			Directory.Delete(path, true);
	}

	/// <summary>
	/// Loads the level saved under the player's profile; the rest is put back once it is there.
	/// </summary>
	public virtual void LoadSavedGame()
	{
		string[] lines = File.ReadAllLines("Saves/" + sStats.profileName + "/player.sotm");
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].StartsWith("MAP: "))
			{
				LoadLevel(lines[i].Replace("MAP: ", string.Empty), false, true);
				return;
			}
		}
	}

	/// <summary>
	/// Goes back to the last save of the profile, as the menu's Load game does.
	/// </summary>
	public virtual void LoadLevel()
	{
		LoadSavedGame();
	}

	/// <summary>
	/// Changes level keeping the player. keepPosition: the player stays where the caller put it
	/// (Respawn has already moved it to the respawn point, a door to its newPos); otherwise it
	/// lands on the new level's Spawner, or on its saved place when fromSave. fromSave: the
	/// profile's save is put back (place, stats, switches, inventory, Triggers) instead of keeping
	/// the current state. The Triggers of the level left are remembered first, except when
	/// loading a save.
	/// </summary>
	public virtual void LoadLevel(string map, bool keepPosition, bool fromSave)
	{
		Loading();
		if (fromSave)
			ReadTriggers(sStats.profileName);
		else
			RecordLevel();
		keepPositionOnLoad = keepPosition;
		fromSaveOnLoad = fromSave;
		levelPending = true;
		StaticVariables.WipeCreatures();
		SceneManager.LoadScene(map);
	}

	/// <summary>
	/// Only the SaveLoad that asked for the level acts: the persisting player.
	/// </summary>
	public virtual void OnLevelWasLoaded(int level)
	{
		if (!levelPending)
			return;
		levelPending = false;
		ApplyLevel();
		if (fromSaveOnLoad)
		{
			StartCoroutine(Restore());
			return;
		}
		if (!keepPositionOnLoad)
		{
			UnityEngine.Object[] spawners = FindObjectsOfType(typeof(Spawner));
			if (spawners.Length > 0)
				Place(((Spawner)spawners[0]).transform.position, ((Spawner)spawners[0]).transform.eulerAngles.y);
		}
		StaticVariables.Loading(false);
	}

	/// <summary>
	/// Writes the whole game for the player's profile, then clears StaticVariables.saving, which
	/// the closed eyes of Stats' blink wait on.
	/// </summary>
	public virtual void SaveLevel()
	{
		string profileName = sStats.profileName;
		string path = "Saves/" + profileName + "/";
		Directory.CreateDirectory(path);
		StreamWriter writer = File.CreateText(path + "player.sotm");
		writer.WriteLine("MAP: " + SceneManager.GetActiveScene().name);
		writer.WriteLine("POSITION: " + Vector(transform.position));
		writer.WriteLine("ROTATION: " + Number(transform.eulerAngles.y));
		writer.WriteLine("RESPAWN: " + Vector(sStats.initPos));
		writer.WriteLine("RESPAWNROTATION: " + sStats.respawnRotY);
		writer.WriteLine("RESPAWNMAP: " + sStats.mapRespawn);
		writer.WriteLine("RESPAWNAMBIENT: " + Number(sStats.respawnAmbient));
		writer.WriteLine("LEVEL: " + sStats.level);
		writer.WriteLine("XP: " + Number(sStats.xp.x) + " " + Number(sStats.xp.y));
		writer.WriteLine("POINTS: " + sStats.ptsStats);
		writer.WriteLine("LIFE: " + sStats.vie.cur + " " + sStats.vie.bBase);
		writer.WriteLine("MANA: " + sStats.mana.cur);
		string[] statNames = StatNames();
		Stats.Stat[] stats = StatsSaved();
		for (int i = 0; i < stats.Length; i++)
			writer.WriteLine("STAT: " + statNames[i] + " " + stats[i].bBase);
		// Skills go by their SkillEnum number; Stats has no Transmutation skill.
		SkillEnum[] skills = (SkillEnum[])Enum.GetValues(typeof(SkillEnum));
		for (int i = 0; i < skills.Length; i++)
		{
			if (skills[i] == SkillEnum.Transmutation)
				continue;
			Stats.Skill skill = sStats.GetSkillFromEnum(skills[i]);
			writer.WriteLine("SKILL: " + (int)skills[i] + " " + skill.@base + " " + skill.progress);
		}
		// Inventory.Equip takes a worn item out of inventaire, so SaveInventory does not write it.
		for (int i = 0; i < sInventory.equipement.Length; i++)
		{
			if (!sInventory.equipement[i].objet)
				continue;
			writer.WriteLine("EQUIPEMENT: " + i);
			SaveObjet(writer, sInventory.equipement[i].objet);
		}
		writer.Close();
		RecordLevel();
		writer = File.CreateText(path + "triggers.sotm");
		foreach (KeyValuePair<string, bool> trigger in triggersLocked)
			writer.WriteLine((trigger.Value ? "LOCKED: " : "UNLOCKED: ") + trigger.Key);
		writer.Close();
		sSwitches.SaveSwitches(profileName);
		sInventory.SaveInventory();
		StaticVariables.saving = false;
	}

	/// <summary>
	/// Called by SaveInventory for every slot between its QUANTITY line and the blank line, and by
	/// SaveLevel after each EQUIPEMENT line: the item is found again by the PREFAB line (Resources
	/// "Stuff/fileName"), the lines after it give back its wear and loaded ammo. An empty slot
	/// writes nothing.
	/// </summary>
	public virtual void SaveObjet(object writer, Objet objet)
	{
		if (!objet)
			return;
		TextWriter w = (TextWriter)writer;
		w.WriteLine("PREFAB: " + objet.fileName);
		if (objet.durability != Vector2.zero)
			w.WriteLine("DURABILITY: " + Number(objet.durability.x) + " " + Number(objet.durability.y));
		if (objet.ammo.Length > 0)
			w.WriteLine("AMMO: " + objet.ammo[0].cur);
	}

	/// <summary>
	/// Puts the saved player back once the slots exist, then ends loading and gives back the
	/// controls, as Spawner does for a new player.
	/// </summary>
	private IEnumerator Restore()
	{
		while (!ready)
			yield return new WaitForEndOfFrame();
		string profileName = sStats.profileName;
		string[] lines = File.ReadAllLines("Saves/" + profileName + "/player.sotm");
		string[] statNames = StatNames();
		Stats.Stat[] stats = StatsSaved();
		Vector3 position = transform.position;
		float rotation = transform.eulerAngles.y;
		int life = sStats.vie.cur;
		int mana = sStats.mana.cur;
		List<int> worn = new List<int>();
		for (int i = 0; i < lines.Length; i++)
		{
			int sep = lines[i].IndexOf(": ");
			string key = lines[i].Substring(0, sep);
			string value = lines[i].Substring(sep + 2);
			string[] v = value.Split(' ');
			switch (key)
			{
				case "POSITION": position = ReadVector(v); break;
				case "ROTATION": rotation = ReadNumber(v[0]); break;
				case "RESPAWN": sStats.initPos = ReadVector(v); break;
				case "RESPAWNROTATION": sStats.respawnRotY = int.Parse(v[0]); break;
				case "RESPAWNMAP": sStats.mapRespawn = value; break;
				case "RESPAWNAMBIENT": sStats.respawnAmbient = ReadNumber(v[0]); break;
				case "LEVEL": sStats.level = int.Parse(v[0]); break;
				case "XP": sStats.xp = new Vector2(ReadNumber(v[0]), ReadNumber(v[1])); break;
				case "POINTS": sStats.ptsStats = int.Parse(v[0]); break;
				case "LIFE":
					life = int.Parse(v[0]);
					sStats.vie.bBase = int.Parse(v[1]);
					break;
				case "MANA": mana = int.Parse(v[0]); break;
				case "STAT":
					int s = Array.IndexOf(statNames, v[0]);
					stats[s].bBase = int.Parse(v[1]);
					break;
				case "SKILL":
					Stats.Skill skill = sStats.GetSkillFromEnum((SkillEnum)int.Parse(v[0]));
					skill.@base = int.Parse(v[1]);
					skill.progress = int.Parse(v[2]);
					skill.Calcule();
					break;
				case "EQUIPEMENT": worn.Add(i); break;
			}
		}
		if (!keepPositionOnLoad)
			Place(position, rotation);
		// StatsUpdated rebuilds the maxima from the bases (and mana's base from magic), so life
		// and mana are set after it.
		sStats.StatsUpdated();
		sStats.vie.cur = life;
		sStats.mana.cur = mana;
		// LoadSwitches adds to the list, so the current flags go first.
		sSwitches.switches = new UnityScript.Lang.Array();
		sSwitches.LoadSwitches(profileName);
		// Each worn item is picked up into the inventory slot of its number and worn from there,
		// as Spawner.Equip wears the starting ones, before LoadInventory fills the bag. A save
		// without EQUIPEMENT lines leaves the worn items as they are.
		for (int w = 0; w < worn.Count; w++)
		{
			int slot = int.Parse(lines[worn[w]].Replace("EQUIPEMENT: ", string.Empty));
			GameObject inst = (GameObject)Instantiate(Resources.Load("Stuff/" + lines[worn[w] + 1].Replace("PREFAB: ", string.Empty), typeof(GameObject)));
			Objet objet = (Objet)inst.GetComponent(typeof(Objet));
			int line = worn[w] + 2;
			while (line < lines.Length && ReadState(objet, lines[line]))
				line++;
			objet.quickMode = true;
			sInventory.PickItem(inst.transform, objet, false, slot);
			while (!objet.enPlace)
				yield return new WaitForEndOfFrame();
			objet.quickMode = false;
			sInventory.Equip(slot, slot);
		}
		sInventory.LoadInventory();
		LoadObjetStates(profileName);
		StaticVariables.Loading(false);
		sDeplacement.enabled = true;
		((cb)GetComponent(typeof(cb))).enabled = true;
	}

	/// <summary>
	/// Gives back what SaveObjet wrote after each PREFAB line to the item LoadInventory put in
	/// that slot (the index two lines above the PREFAB line, as LoadInventory reads it).
	/// </summary>
	private void LoadObjetStates(string profileName)
	{
		string[] lines = File.ReadAllLines("Saves/" + profileName + "/inv.byd");
		Objet objet = null;
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].StartsWith("PREFAB: "))
			{
				objet = sInventory.inventaire[int.Parse(lines[i - 2])].objet;
				if (objet && objet.fileName != lines[i].Replace("PREFAB: ", string.Empty))
					objet = null;
			}
			else if (!objet)
				continue;
			else if (lines[i] == string.Empty)
				objet = null;
			else
				ReadState(objet, lines[i]);
		}
	}

	/// <summary>
	/// Gives the item the wear or loaded ammo of a line SaveObjet wrote; false for any other line.
	/// </summary>
	private bool ReadState(Objet objet, string line)
	{
		if (line.StartsWith("DURABILITY: "))
		{
			string[] v = line.Replace("DURABILITY: ", string.Empty).Split(' ');
			objet.durability = new Vector2(ReadNumber(v[0]), ReadNumber(v[1]));
			objet.CalculePuissanceWithDurability();
		}
		else if (line.StartsWith("AMMO: "))
			objet.ammo[0].cur = int.Parse(line.Replace("AMMO: ", string.Empty));
		else
			return false;
		return true;
	}

	/// <summary>
	/// Remembers the locked state of the current level's saved Triggers.
	/// </summary>
	private void RecordLevel()
	{
		string map = SceneManager.GetActiveScene().name;
		UnityEngine.Object[] found = FindObjectsOfType(typeof(Trigger));
		for (int i = 0; i < found.Length; i++)
		{
			Trigger trigger = (Trigger)found[i];
			if (trigger.isSaved)
				triggersLocked[map + "|" + TriggerPath(trigger.transform)] = trigger.locked;
		}
	}

	/// <summary>
	/// A Trigger remembered unlocked loses its lock and padlock; one remembered locked is locked
	/// again.
	/// </summary>
	private void ApplyLevel()
	{
		string map = SceneManager.GetActiveScene().name;
		UnityEngine.Object[] found = FindObjectsOfType(typeof(Trigger));
		for (int i = 0; i < found.Length; i++)
		{
			Trigger trigger = (Trigger)found[i];
			bool locked;
			if (!trigger.isSaved || !triggersLocked.TryGetValue(map + "|" + TriggerPath(trigger.transform), out locked))
				continue;
			if (trigger.locked && !locked)
			{
				trigger.Lock(false);
				trigger.UnlockFromSave();
			}
			else if (!trigger.locked && locked)
				trigger.Lock(true);
		}
	}

	/// <summary>
	/// Replaces the remembered Triggers with those of the profile's save; none without a file.
	/// </summary>
	private void ReadTriggers(string profileName)
	{
		triggersLocked = new Dictionary<string, bool>();
		string path = "Saves/" + profileName + "/triggers.sotm";
		if (!File.Exists(path))
			return;
		string[] lines = File.ReadAllLines(path);
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].StartsWith("LOCKED: "))
				triggersLocked[lines[i].Replace("LOCKED: ", string.Empty)] = true;
			else if (lines[i].StartsWith("UNLOCKED: "))
				triggersLocked[lines[i].Replace("UNLOCKED: ", string.Empty)] = false;
		}
	}

	/// <summary>
	/// Names from the root down, so Triggers of the same name under different parents differ.
	/// </summary>
	private string TriggerPath(Transform tr)
	{
		string path = tr.name;
		while (tr.parent)
		{
			tr = tr.parent;
			path = tr.name + "/" + path;
		}
		return path;
	}

	/// <summary>
	/// Puts the player there, facing rotationY (a load, or a door that moves the player).
	/// </summary>
	public virtual void Place(Vector3 position, float rotationY)
	{
		transform.position = position;
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.y = rotationY;
		transform.eulerAngles = eulerAngles;
		// The fall is measured from here, not from where the player was before the load.
		sDeplacement.derniereHauteur = position.y;
	}

	// The names Stats.ManageBonusStat uses, plus POISON for the poison resistance.
	private string[] StatNames()
	{
		return new string[] { "VIT", "FOR", "DEX", "AGI", "MAGIC", "POISON" };
	}

	private Stats.Stat[] StatsSaved()
	{
		return new Stats.Stat[] { sStats.vitality, sStats.force, sStats.dex, sStats.agi, sStats.magie, sStats.resPoison };
	}

	private string Number(float f)
	{
		return f.ToString(CultureInfo.InvariantCulture);
	}

	private string Vector(Vector3 v)
	{
		return Number(v.x) + " " + Number(v.y) + " " + Number(v.z);
	}

	private float ReadNumber(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	private Vector3 ReadVector(string[] v)
	{
		return new Vector3(ReadNumber(v[0]), ReadNumber(v[1]), ReadNumber(v[2]));
	}
}
