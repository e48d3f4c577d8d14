// The start program (issue 5): the title menu, a new game and the arena started from it, the
// inventory and the in-game menu, the settings kept for the next start, Quit, and the loop itself.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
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
