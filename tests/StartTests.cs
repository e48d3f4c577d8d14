// The start program: the title menu, a new game and the arena started from it, the inventory and the
// in-game menu, the settings kept for the next start, Quit, and the loop itself; the mouse moved and
// the wheel turned, and what the player and menu prefabs hold for the
// quest log, the map, the recipes, the mirror, the death and the achievements.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>Moves the mouse by that many pixels (GUI coordinates) from where it is.</summary>
	static void Look(World w, float dx, float dy)
	{
		w.Do(FormattableString.Invariant($"move {Input.mousePosition.x + dx} {Screen.height - Input.mousePosition.y + dy}"));
	}

	// Spawner.cs:72-96: the first answer picks the bases, the other two (and Cunning) add switches.
	[Theory]
	[InlineData(0, 1, 2, "8 4 4 4", "QS_Sword QS_Gold")]
	[InlineData(1, 0, 0, "4 8 4 4", "QS_Potions QS_Staff")]
	[InlineData(2, 2, 1, "4 4 6 6", "QS_Ruse QS_Helmet QS_Bow")]
	public void NewGameSpawnsThePlayerWithTheAnswersWearingTheHatAndOutfit(int q0, int q1, int q2, string bases, string switches)
	{
		using (World w = World.NewGame("Bob", q0, q1, q2))
		{
			Assert.Equal("Sorcerer_SalleBossWLB", Application.loadedLevelName);
			Stats stats = w.Of<Stats>();
			Assert.Equal("Bob", stats.profileName);
			Assert.Equal(bases, stats.force.bBase + " " + stats.magie.bBase + " " + stats.dex.bBase + " " + stats.agi.bBase);
			Switches sw = w.Of<Switches>();
			Assert.Equal(switches, string.Join(" ", sw.switches.Cast<string>().Where(s => s.StartsWith("QS_"))));
			// Equipement parents the worn hat to the head and the outfit to the body.
			Assert.Contains(w.Player.transform.Find("Tete").Cast<Transform>(), t => t.name.StartsWith("StartingHat"));
			Assert.Contains(w.Player.transform.Find("Tenue").Cast<Transform>(), t => t.name.StartsWith("StartingOutfit"));
			Assert.True(w.Of<Equipement>().Has("Tenue"));
			Assert.True(w.Of<Deplacement>().enabled);
			Assert.Equal("Bob", PlayerPrefs.GetString("nameOfLastPlayer"));
			World.NoErrors();
		}
	}

	[Fact]
	public void TabShowsTheInventoryWithTheHatAndOutfit()
	{
		using (World w = World.NewGame())
		{
			w.Do("key Tab");
			Assert.True(Inventory.displayed);
			Assert.Contains(GUI.Drawn, e => e.image == "StartingHat");
			Assert.Contains(GUI.Drawn, e => e.image == "StartingOutfit");
			w.Do("key Tab");
			Assert.False(Inventory.displayed);
			World.NoErrors();
		}
	}

	[Fact]
	public void EscapeMenuMainMenuGoesBackToTheTitle()
	{
		using (World w = World.NewGame())
		{
			w.Do("key Escape");
			w.Do("wait 1");
			Assert.Equal(0f, Time.timeScale);
			w.Do("click Main menu");
			w.Do("wait 2");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Null(w.Player);
			Assert.True(w.Shows("New game") && w.Shows("Arena"));
			World.NoErrors();
		}
	}

	[Fact]
	public void AudioVolumeIsStillSetAtTheNextStart()
	{
		using (World w = new World())
		{
			w.Do("click Settings");
			w.Do("click Audio");
			GUIEntry music = GUI.Drawn.Where(e => e.kind == "Slider").ElementAt(1);
			w.Do("clickat " + (music.rect.x + music.rect.width * 0.25f) + " " + (music.rect.y + 5));
			w.Do("wait 0.2");
			AudioSource source = GameObject.Find("- Music").GetComponent<AudioSource>();
			Assert.Equal(0.2f, source.volume, 3);

			Scenes.Boot();
			Engine.Run(1f);
			Assert.Equal(0.2f, GameObject.Find("- Music").GetComponent<AudioSource>().volume, 3);
			w.Do("click Settings");
			w.Do("click Audio");
			Assert.Equal("2", GUI.Drawn.Where(e => e.kind == "Slider").ElementAt(1).text);
			World.NoErrors();
		}
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		using (World w = new World())
		{
			w.Do("click Quit");
			Assert.True(Engine.QuitRequested);
		}
	}

	// MainMenu.IsAValidName: an empty name is not valid (0), a profile's name is taken (-1); the
	// start button does nothing but say so.
	[Theory]
	[InlineData("", "No, my name isn't valid")]
	[InlineData("Bob", "No, this profile already exists")]
	public void StartIsRefusedForAnInvalidName(string name, string refusal)
	{
		using (World w = new World())
		{
			Directory.CreateDirectory("Saves/Bob");
			w.Do("key F5");
			w.Do("click New game");
			if (name != "") w.Do("type " + name);
			foreach (int q in new[] { 0, 1, 2 }) { w.Do("click q" + q); w.Do("click >"); }
			Assert.True(w.Shows(refusal));
			w.Do("click q1");
			w.Do("wait 2");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Null(w.Player);
		}
	}

	[Fact]
	public void ArenaStartsWithoutAnswersOrProfile()
	{
		using (World w = new World())
		{
			w.Do("click Arena");
			w.Do("type Bob");
			w.Do("click Sign the papers");
			w.Do("wait 2");
			Assert.Equal("arena_base", Application.loadedLevelName);
			Stats stats = w.Of<Stats>();
			Assert.Equal("Bob", stats.profileName);
			Assert.Equal(4, stats.force.bBase);
			Assert.DoesNotContain(w.Of<Switches>().switches.Cast<string>(), s => s.StartsWith("QS_"));
			Assert.True(w.Of<Equipement>().Has("Tenue"));
			Assert.False(PlayerPrefs.HasKey("nameOfLastPlayer"));
			World.NoErrors();
		}
	}

	// Deplacement.MouseLook: 100 px right turn the player 52 degrees (5.2 x 0.1 a pixel), 100 px up
	// raise the camera as much.
	[Fact]
	public void MovingTheMouseTurnsTheView()
	{
		using (World w = World.NewGame())
		{
			float yaw = w.Player.transform.eulerAngles.y;
			Look(w, 100f, -100f);
			Assert.Equal(yaw + 52f, w.Player.transform.eulerAngles.y, 2);
			Assert.Equal(360f - 52f, w.Player.transform.Find("CameraPlayer").localEulerAngles.x, 2);
		}
	}

	// cInput binds "Next item" and "Previous item" to the wheel.
	[Fact]
	public void TheWheelChangesTheHeldSlot()
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			w.Do("wheel 2");
			Assert.Equal(2, inv.caseSelected);
			w.Do("wheel -1");
			Assert.Equal(1, inv.caseSelected);
		}
	}

	// Inventory.DrawCase opens a slot's book while it is hovered: the quest log's pages, the map's page.
	[Fact]
	public void HoveringTheQuestLogAndTheMapShowsThem()
	{
		using (World w = World.NewGame())
		{
			w.Do("key Tab");
			Rect map = Host.Find("sv1001").rect;
			w.Do("move " + World.Center(Host.Find("sv1000").rect));
			Assert.True(w.Shows("Quest log") && w.Shows("I have nothing to do at the moment..."));
			w.Do("move " + World.Center(map));
			Assert.False(w.Shows("I have nothing to do"));
			Assert.Contains(GUI.Drawn, e => e.image == "MapPage");
			World.NoErrors();
		}
	}

	[Fact]
	public void TheCraftTabShowsThePlayersRecipe()
	{
		using (World w = World.NewGame())
		{
			w.Do("key Tab");
			w.Do("click diversesIcones1");
			Assert.True(w.Shows("Cost :"));
			Assert.Contains(GUI.Drawn, e => e.image == "StartingOutfit");
			World.NoErrors();
		}
	}

	// Stats.Death: the player falls, and 4 s later Respawn puts it back where it started, its life full.
	[Fact]
	public void SuicideKillsThePlayerWhoWakesAtItsRespawnPoint()
	{
		using (World w = World.NewGame())
		{
			Stats stats = w.Of<Stats>();
			// Stats.TryToDodge lets a player with a dodge skill escape the blow at random: this one has none.
			stats.esquive.@base = 0;
			stats.esquive.Calcule();
			Assert.Equal(0, stats.esquive.total);
			Vector3 start = w.Player.transform.position;
			w.Player.transform.position += new Vector3(3f, 0f, 0f);
			w.Do("key F6");
			w.Do("key KeypadEnter");
			w.Do("type suicide");
			w.Do("key Return");
			Assert.Equal(0, stats.vie.cur);
			w.Do("wait 5");
			Assert.True(w.Shows("Phew! Just a dream..."));
			Assert.Equal(stats.vie.max, stats.vie.cur);
			Assert.Equal(start, w.Player.transform.position);
			World.NoErrors();
		}
	}

	// Trigger.Use progresses the achievement; the menu shows its pop-up with its name and description.
	[Fact]
	public void AnAchievementUnlockedShowsItsPopUp()
	{
		using (World w = World.NewGame())
		{
			World.AddTrigger(w.Ahead("Button", "Trigger")).achievementToProgress = 2;
			w.Settle();
			w.Do("key E");
			w.Do("wait 1");
			Assert.True(w.Shows("Pirate's life's not for me") && w.Shows("Ruin someone's day"));
			Assert.Equal(1, PlayerPrefs.GetInt("HF2"));
			World.NoErrors();
		}
	}

	// cb's Use on a mirror: ChangeApparencePlayer puts the next hair style on the head.
	[Fact]
	public void UsingAMirrorChangesTheHairStyle()
	{
		using (World w = World.NewGame())
		{
			w.Ahead("Mirror", "Mirror");
			w.Settle();
			w.Do("key E");
			Transform hair = w.Player.transform.Find("Tete/Coiffure");
			Assert.Equal("CoiffureCoupee", hair.GetComponent<MeshFilter>().sharedMesh.name);
			Assert.Equal(1, w.Player.transform.Find("Tete").Cast<Transform>().Count(t => t.name == "Coiffure"));
			World.NoErrors();
		}
	}

	// Looking down, the Use ray passes the player's own water detector and reaches an item at its feet.
	[Fact]
	public void LookingDownEPicksUpTheItemAtTheFeet()
	{
		using (World w = World.NewGame())
		{
			Transform player = w.Player.transform;
			GameObject stick = World.Item("baton", ObjetType.Weapon, prefab: false);
			stick.transform.position = player.position + player.forward * 0.8f + Vector3.down * 0.8f;
			w.Settle();
			Look(w, 0f, 115f);
			w.Do("key E");
			Assert.Equal(1, w.Of<Inventory>().CountItems("baton"));
			World.NoErrors();
		}
	}

	[Fact]
	public void MainPrintsTheTitleAndEndsOnQuit()
	{
		TextReader input = System.Console.In;
		TextWriter output = System.Console.Out;
		using (World w = new World())
		{
			var printed = new StringWriter();
			try
			{
				System.Console.SetIn(new StringReader("click Quit\nclick New game\n"));
				System.Console.SetOut(printed);
				Host.Main();
			}
			finally
			{
				System.Console.SetIn(input);
				System.Console.SetOut(output);
			}
			string text = printed.ToString();
			Assert.Contains("Button \"New game\"", text);
			Assert.Contains("> click Quit", text);
			Assert.DoesNotContain("> click New game", text);
			Assert.True(Engine.QuitRequested);
		}
	}
}
