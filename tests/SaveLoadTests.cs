/*
 * Drives the game's saving and loading through its own paths (a bed's Use key, the title menu's
 * Load game buttons, SaveLevel, LoadLevel, DeleteSave) and checks what comes back. State and Gear
 * each turn the player into one text, so a test captures that text after saving and asserts it is
 * equal after a later start, either Scenes.Boot or a new World on the same folder. Other tests
 * cover a save cut before its EQUIPEMENT line, deleting a profile by holding a button, the files
 * SaveLevel writes, slot positions in the bag, and a gate's unlocked state across level changes
 * and a reload.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
	/// <summary>What a save keeps of the player, one text to compare.</summary>
	static string State(World w)
	{
		Stats s = w.Of<Stats>();
		Inventory inv = w.Of<Inventory>();
		// Every skill except Transmutation, in enum order, as base/progress, so a change to either
		// field of any listed skill changes the text.
		string skills = string.Join(",", Enum.GetValues(typeof(SkillEnum)).Cast<SkillEnum>().Where(k => k != SkillEnum.Transmutation)
			.Select(k => s.GetSkillFromEnum(k).@base + "/" + s.GetSkillFromEnum(k).progress));
		// Only filled slots, each as index:fileName x quantity and durability, so an item that
		// comes back in another slot or with other wear makes the texts differ.
		string slots = string.Join(",", Enumerable.Range(0, inv.inventaire.Length).Where(i => inv.inventaire[i].objet)
			.Select(i => i + ":" + inv.inventaire[i].objet.fileName + "x" + inv.inventaire[i].quantity + " " + inv.inventaire[i].objet.durability));
		// One value per line, starting with the loaded level's name; the switches are listed in
		// their stored order.
		return string.Join("\n", Application.loadedLevelName, w.Player.transform.position, w.Player.transform.eulerAngles.y,
			s.initPos, s.respawnRotY, s.mapRespawn, s.respawnAmbient, s.level, s.xp, s.ptsStats, s.vie.cur + "/" + s.vie.bBase, s.mana.cur,
			s.vitality.bBase, s.force.bBase, s.dex.bBase, s.agi.bBase, s.magie.bBase, s.resPoison.bBase, skills,
			string.Join(",", w.Of<Switches>().switches.ToBuiltin(typeof(string)).Cast<string>()), slots);
	}

	[Fact]
	public void BedSavesAndLoadGameOfALaterStartBringsTheGameBack()
	{
		using (World w = World.NewGame("Bob"))
		{
			Stats s = w.Of<Stats>();
			// Each value set here is part of State, so the save has to carry all of them over for
			// the final assertion to pass.
			s.level = 3;
			s.xp = new Vector2(50f, 120f);
			s.ptsStats = 2;
			s.force.bBase = 9;
			s.GetSkillFromEnum(SkillEnum.Lame).@base = 4;
			s.GetSkillFromEnum(SkillEnum.Lame).progress = 7;
			s.vie.cur = 12;
			s.mana.cur = 5;
			w.Of<Switches>().AddSwitch("DoorOpened");
			w.Give(Prefabs.Hat, slot: 0).durability = new Vector2(20f, 40f);
			w.Give(Prefabs.Outfit, slot: 5);
			w.Player.transform.position = new Vector3(2f, 1f, 3f);
			w.Player.transform.eulerAngles = new Vector3(0f, 90f, 0f);
			// A bed where the player looks, as a level holds one.
			GameObject bed = w.Ahead("Bed", "Bed");
			PierreResu resu = bed.AddComponent<PierreResu>();
			resu.bed = true;
			resu.respawnRotY = 45;
			w.Do("wait 0.5");
			w.Do("key E");
			w.Do("wait 3");
			// The bed's Use moves the respawn point to 0.6 units above the bed: a bed at (x, y, z)
			// gives initPos (x, y + 0.6, z).
			Assert.Equal(bed.transform.position + new Vector3(0f, 0.6f, 0f), s.initPos);
			// The saving flag is already cleared here, so the 3 s wait covered the whole save.
			Assert.False(StaticVariables.saving);
			string saved = State(w);
			World.NoErrors();

			// A later start in the same folder.
			Scenes.Boot();
			w.Do("wait 1");
			w.Do("click Load game");
			w.Do("click Bob");
			w.Do("click Load this save");
			w.Do("wait 3");
			Assert.Equal(saved, State(w));
			Assert.False(StaticVariables.isInLoadingScreen);
			// Player control is given back once the load has finished.
			Assert.True(w.Of<Deplacement>().enabled);
			World.NoErrors();
		}
	}

	/// <summary>The worn slots, the bag, and the strength and weight that the character sheet draws.</summary>
	static string Gear(World w)
	{
		Func<Inventory.InvSlot[], string> slots = s => string.Join(",", Enumerable.Range(0, s.Length).Where(i => s[i].objet)
			.Select(i => i + ":" + s[i].objet.fileName + " " + s[i].objet.durability));
		Func<string, string> beside = label =>
		{
			GUIEntry l = Host.Find(label);
			// Returns the text of the nearest entry to the right of the label on the same row,
			// which is the value the sheet shows beside it.
			return GUI.Drawn.Where(e => e.rect.y == l.rect.y && e.rect.x > l.rect.x).OrderBy(e => e.rect.x).First().text;
		};
		// The first Tab opens the inventory so the sheet is drawn; the second closes it again.
		w.Do("key Tab");
		string sheet = beside("Strength") + " " + beside("Weight");
		w.Do("key Tab");
		return slots(w.Of<Inventory>().equipement) + "\n" + slots(w.Of<Inventory>().inventaire) + "\n" + sheet;
	}

	[Fact]
	public void LoadGameOfALaterStartWearsTheSavedGearAgain()
	{
		// The game's starting hat gives strength; a straw hat lies in the level, as the game's items
		// are registered under Resources "Stuff/<fileName>".
		Action assets = () =>
		{
			Prefabs.Hat.GetComponent<Objet>().statImproved = new[] { new Objet.StatImproved { nameStat = "FOR", bonus = 2 } };
			Resources.Register("Stuff/StrawHat", World.Item("StrawHat", ObjetType.Helmet, 0.5f));
		};
		using (World w = new World())
		{
			// Runs again inside the later World so that the second start sees the same hat bonus
			// and straw hat.
			assets();
			// Name Bob, then one answer for each of the three questions, each followed by the >
			// button.
			foreach (string c in new[] { "click New game", "type Bob", "click q0", "click >", "click q1", "click >", "click q2", "click >", "click Hell yeah", "wait 2" })
				w.Do(c);
			w.Give((GameObject)Resources.Load("Stuff/StrawHat"));
			w.Of<Inventory>().equipement[0].objet.durability = new Vector2(20f, 40f);
			w.Ahead("Bed", "Bed").AddComponent<PierreResu>().bed = true;
			w.Do("wait 0.5");
			w.Do("key E");
			w.Do("wait 3");
			string saved = Gear(w);
			// The straw hat sits in the bag with zero durability, and the strength reads 8 (+2)
			// because of the worn hat's FOR bonus of 2.
			Assert.EndsWith(":StrawHat (0.0, 0.0)\n8 (+2) 2.5/24", saved);
			Assert.StartsWith("0:StartingHat (20.0, 40.0),1:StartingOutfit", saved);

			using (World later = new World(w.Dir))
			{
				assets();
				later.Do("click Load game");
				later.Do("click Bob");
				later.Do("click Load this save");
				later.Do("wait 3");
				Assert.Equal(saved, Gear(later));
				World.NoErrors();
			}
		}
	}

	[Fact]
	public void ASaveWrittenWithoutWornItemsLoadsAsBefore()
	{
		using (World w = World.NewGame("Bob"))
		{
			w.Of<SaveLoad>().SaveLevel();
			string[] lines = File.ReadAllLines("Saves/Bob/player.sotm");
			// Keeps every line before EQUIPEMENT and drops that line and everything after it.
			File.WriteAllLines("Saves/Bob/player.sotm", lines.TakeWhile(l => !l.StartsWith("EQUIPEMENT: ")));
			using (World later = new World(w.Dir))
			{
				later.Do("click Load game");
				later.Do("click Bob");
				later.Do("click Load this save");
				later.Do("wait 3");
				// Nothing is worn, the bag is empty, strength shows 8 and weight 0/20.
				Assert.Equal("\n\n8 0/20", Gear(later));
				Assert.True(later.Of<Deplacement>().enabled);
				World.NoErrors();
			}
		}
	}

	// MainMenu: holding Delete adds 2 per "Hold" cooldown of 0.05 s (a Timer), and deletes at 100.
	[Fact]
	public void HoldingDeleteRemovesTheProfileFolderAndItsRow()
	{
		// A fresh folder, so Ann and Bob are the only profiles listed.
		string dir = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Saves", "Ann"));
		Directory.CreateDirectory(Path.Combine(dir, "Saves", "Bob"));
		using (World w = new World(dir))
		{
			w.Do("click Load game");
			w.Do("click Ann");
			GUIEntry delete = Host.Find("Delete this save");
			// By the rule above, reaching 100 at 2 per 0.05 s cooldown takes 2.5 s of holding. A 1
			// s hold stays under that, and a 3 s hold goes past it.
			w.Do("clickat " + (delete.rect.x + 5) + " " + (delete.rect.y + 5));
			// A short press is not enough.
			w.Do("hold Mouse0 1");
			Assert.True(Directory.Exists("Saves/Ann"));
			w.Do("hold Mouse0 3");
			Assert.False(Directory.Exists("Saves/Ann"));
			Assert.True(Directory.Exists("Saves/Bob"));
			Assert.False(w.Shows("Ann"));
			Assert.True(w.Shows("Bob"));
			World.NoErrors();
		}
	}

	[Fact]
	public void DeleteSaveOfAProfileWithoutFolderIsNoError()
	{
		using (World w = new World())
		{
			Directory.CreateDirectory("Saves/Bob");
			// Asks to delete a profile that has no folder; Bob's folder must be left alone.
			UnityEngine.Object.FindObjectOfType<MainMenu>().GetComponent<SaveLoad>().DeleteSave("Nobody");
			Assert.True(Directory.Exists("Saves/Bob"));
		}
	}

	[Fact]
	public void SaveLevelWritesTheProfileAndClearsSaving()
	{
		using (World w = World.NewGame("Bob"))
		{
			// The flag is set first, so the next assertion shows that SaveLevel is what clears it.
			StaticVariables.saving = true;
			w.Of<SaveLoad>().SaveLevel();
			Assert.False(StaticVariables.saving);
			Assert.True(File.Exists("Saves/Bob/player.sotm"));
			Assert.True(File.Exists("Saves/Bob/switches.sotm"));
			Assert.True(File.Exists("Saves/Bob/inv.byd"));
		}
	}

	[Theory]
	[InlineData(0, 5)]
	[InlineData(1, 2)]
	[InlineData(0, 1)]
	[InlineData(3, 69)]
	public void LoadInventoryPutsItemsBackInTheSlotsSaveObjetWrote(int hatSlot, int outfitSlot)
	{
		using (World w = World.NewGame("Bob"))
		{
			Inventory inv = w.Of<Inventory>();
			// The slot pairs are adjacent or far apart; after a save and a load, both indices must
			// be the same.
			w.Give(Prefabs.Hat, slot: hatSlot);
			w.Give(Prefabs.Outfit, slot: outfitSlot);
			inv.SaveInventory();
			inv.LoadInventory();
			Assert.Equal(new[] { hatSlot + ":StartingHat", outfitSlot + ":StartingOutfit" },
				Enumerable.Range(0, inv.inventaire.Length).Where(i => inv.inventaire[i].objet).Select(i => i + ":" + inv.inventaire[i].objet.fileName));
			World.NoErrors();
		}
	}

	[Fact]
	public void AnUnlockedTriggerStaysUnlockedWhenThePlayerComesBackAndInTheSave()
	{
		// A level as the start program builds one, with a locked gate and its padlock; the gate keeps
		// its state (isSaved, as every Trigger by default).
		var level = (Action)Delegate.CreateDelegate(typeof(Action), typeof(Scenes).GetMethod("Level", BindingFlags.NonPublic | BindingFlags.Static));
		Action vault = () =>
		{
			level();
			var room = new GameObject("Room");
			var gate = new GameObject("Gate");
			gate.transform.SetParent(room.transform);
			new GameObject("Cadenas").transform.SetParent(gate.transform);
			gate.AddComponent<Trigger>().locked = true;
		};
		// Looks up the gate again each time because every load builds new objects.
		Func<Trigger> Gate = () => UnityEngine.Object.FindObjectsOfType<Trigger>().Single();
		using (World w = World.NewGame("Bob"))
		{
			Engine.RegisterScene("Vault", vault);
			// The level changes as a door to another map or a respawn makes them.
			w.Of<SaveLoad>().LoadLevel("Vault", true, false);
			w.Do("wait 1");
			// Leaving the level and coming back checks the state kept during play; the save and
			// reboot below check the file.
			Gate().Lock(false);
			w.Of<SaveLoad>().LoadLevel("Sorcerer_SalleBossWLB", true, false);
			w.Do("wait 1");
			w.Of<SaveLoad>().LoadLevel("Vault", true, false);
			w.Do("wait 1");
			Assert.False(Gate().locked);
			Assert.Null(Gate().transform.Find("Cadenas"));
			w.Of<SaveLoad>().SaveLevel();

			Scenes.Boot();
			// Vault is registered again after the boot, before the load needs it.
			Engine.RegisterScene("Vault", vault);
			w.Do("wait 1");
			w.Do("click Load game");
			w.Do("click Bob");
			w.Do("click Load this save");
			w.Do("wait 3");
			Assert.Equal("Vault", Application.loadedLevelName);
			Assert.False(Gate().locked);
			Assert.Null(Gate().transform.Find("Cadenas"));
			World.NoErrors();
		}
	}
}
