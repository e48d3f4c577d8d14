// The core that the rest rests on: Timer cooldowns as Stats uses them (MainMenu's, holding Delete, in
// SaveLoadTests), Switches and quests, and StaticVariables' creature registry; the engine's part in
// them: what Instantiate copies, UnityScript's Main, sounds that end.
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
	static int XPCubes() { return Object.FindObjectsOfType<GameObject>().Count(g => g.name == "xp_cube" && g.activeSelf); }

	// Stats: a "PoisonDamage" cooldown of 1 s, reset at each tick and at each new dose.
	[Fact]
	public void PoisonHurtsOncePerSecond()
	{
		using (World w = World.NewGame())
		{
			Stats stats = w.Of<Stats>();
			int life = stats.vie.cur;
			stats.GetPoisoned(3);
			w.Do("wait 0.9");
			Assert.Equal(life, stats.vie.cur);
			w.Do("wait 0.2");
			Assert.Equal(life - 1, stats.vie.cur);
			w.Do("wait 2");
			Assert.Equal(life - 3, stats.vie.cur);
			Assert.Equal(0, stats.poison);
			w.Do("wait 2");
			Assert.Equal(life - 3, stats.vie.cur);
			World.NoErrors();
		}
	}

	// Stats: one point of life back each regeneration interval (120 / (vitality / 3) s), up to the maximum,
	// which counts the vitality on top of the base.
	[Fact]
	public void LifeComesBackOnePointAtATimeAboveItsBase()
	{
		using (World w = World.NewGame())
		{
			Stats stats = w.Of<Stats>();
			stats.vitality.Increase(29);
			stats.StatsUpdated();
			Assert.Equal(stats.vie.bBase + 30, stats.vie.max);
			stats.vie.cur = stats.vie.bBase + 15;
			w.Do("wait 12.5");
			Assert.Equal(stats.vie.bBase + 16, stats.vie.cur);
			Assert.Equal(stats.vie.bBase + 30, stats.vie.max);
		}
	}

	[Fact]
	public void AddSwitchKeepsOneOfEach()
	{
		using (World w = World.NewGame())
		{
			Switches sw = w.Of<Switches>();
			Assert.False(sw.HasSwitch("porteOuverte"));
			Assert.True(sw.AddSwitch("porteOuverte"));
			Assert.False(sw.AddSwitch("porteOuverte"));
			Assert.True(sw.HasSwitch("porteOuverte"));
			Assert.Equal(1, sw.switches.Cast<string>().Count(s => s == "porteOuverte"));
		}
	}

	[Fact]
	public void QuestIsAddedToTheLogThenSucceedsWithItsReward()
	{
		using (World w = World.NewGame())
		{
			Switches sw = w.Of<Switches>();
			sw.Quest("Add", "[Quest]RoueMarchand");
			w.Do("wait 0.5");
			Assert.True(sw.HasSwitch("[Quest]RoueMarchand"));
			Assert.True(w.Shows("New quest"));
			Assert.Equal(1, StaticVariables.nombreQuetes);
			Assert.StartsWith("[Title] Let's roll", w.Of<InfoQuest>().questLog.textEn[0]);

			int cubes = XPCubes();
			sw.Quest("Succeed", "[Quest]RoueMarchand");
			w.Do("wait 0.5");
			Assert.True(sw.HasSwitch("[Quest]RoueMarchand_ended"));
			Assert.True(w.Shows("Quest succeeded"));
			Assert.Equal(0, StaticVariables.nombreQuetes);
			Assert.Equal(cubes + 5, XPCubes());

			// Added again, an ended quest stays out of the log.
			sw.Quest("Add", "[Quest]RoueMarchand");
			Assert.Equal(0, StaticVariables.nombreQuetes);
			World.NoErrors();
		}
	}

	// A quest ends only once, and only if it was added.
	[Fact]
	public void QuestEndsOnlyOnce()
	{
		using (World w = World.NewGame())
		{
			Switches sw = w.Of<Switches>();
			sw.Quest("Fail", "[Quest]MaisonHantee");
			Assert.False(sw.HasSwitch("[Quest]MaisonHantee_ended"));

			sw.Quest("Add", "[Quest]MaisonHantee");
			sw.Quest("Fail", "[Quest]MaisonHantee");
			w.Do("wait 0.5");
			Assert.True(sw.HasSwitch("[Quest]MaisonHantee_ended"));
			Assert.True(w.Shows("Quest failed"));
			Assert.Equal(0, StaticVariables.nombreQuetes);

			int cubes = XPCubes();
			sw.Quest("Succeed", "[Quest]MaisonHantee");
			w.Do("wait 0.5");
			Assert.False(w.Shows("Quest succeeded"));
			Assert.Equal(cubes, XPCubes());
			World.NoErrors();
		}
	}

	// Stats.Awake registers a creature, its death takes it out; a second add keeps one entry.
	[Fact]
	public void CreaturesAreRegisteredOnceAndLeaveOnDeath()
	{
		using (World w = World.NewGame())
		{
			Transform player = w.Player.transform;
			StaticVariables.AddCreature(player);
			Assert.Equal(new object[] { player }, StaticVariables.GetCreatures().Cast<object>());

			var rat = new GameObject("Rat");
			rat.AddComponent<BoxCollider>();
			rat.AddComponent<Rigidbody>();
			rat.AddComponent<AudioSource>();
			rat.AddComponent<Timer>();
			Stats stats = rat.AddComponent<Stats>();
			stats.bloodCube = w.Of<Stats>().bloodCube;
			stats.xpCube = w.Of<Stats>().xpCube;
			w.Do("wait 0.5");
			Assert.Equal(new object[] { player, rat.transform }, StaticVariables.GetCreatures().Cast<object>());

			stats.TakeDamage(9999, "", "", player, Vector2.zero, Vector2.zero);
			w.Do("wait 0.5");
			Assert.Equal(new object[] { player }, StaticVariables.GetCreatures().Cast<object>());
			World.NoErrors();
		}
	}

	// MainMenu.PrepareToStartGame wipes the registry: the next game holds only its own player. Its switches
	// are its own too: Instantiate leaves the list (a type the engine does not serialize) to the copy's own
	// initializer, instead of sharing the prefab's with every player made from it.
	[Fact]
	public void ANewGameFromTheMenuStartsWithOnlyItsPlayerAndItsSwitches()
	{
		using (World w = World.NewGame("Bob", 2, 0, 0))
		{
			w.Of<Switches>().AddSwitch("LeverPulled");
			w.Do("key Escape");
			w.Do("wait 1");
			w.Do("click Main menu");
			w.Do("wait 2");
			w.Do("click New game");
			w.Do("type Ann");
			foreach (int q in new[] { 0, 1, 2 }) { w.Do("click q" + q); w.Do("click >"); }
			w.Do("click Hell yeah");
			w.Do("wait 2");
			Assert.Equal("Ann", w.Of<Stats>().profileName);
			Assert.Equal(new object[] { w.Player.transform }, StaticVariables.GetCreatures().Cast<object>());
			Assert.Equal(new object[] { "QS_Sword", "QS_Gold" }, w.Of<Switches>().switches.Cast<object>());
		}
	}

	// TimeSotm's Main (the code outside its functions) runs once before its Start: an hour at once, then one
	// every 90 s, and the light follows with the camera's cycle on.
	[Fact]
	public void TheHourAdvancesAsTimePasses()
	{
		using (World w = World.NewGame())
		{
			w.Player.transform.Find("CameraPlayer").GetComponent<CameraPlayer>().dayNightCycle = true;
			TimeSotm time = new GameObject("Temps").AddComponent<TimeSotm>();
			time.heure = 10;
			w.Do("wait 1");
			Assert.Equal(11, time.heure);
			w.Do("wait 90");
			Assert.Equal(12, time.heure);
			Assert.Equal(155 / 255f, RenderSettings.ambientLight.r, 2);
			World.NoErrors();
		}
	}

	// A voice's Son object is kept while its clip plays, and goes once it is over.
	[Fact]
	public void VoiceSoundGoesWhenItsClipIsOver()
	{
		using (World w = World.NewGame())
		{
			AudioPlayer audio = w.Of<AudioPlayer>();
			foreach (AudioClip clip in audio.speech) clip.length = 2f;
			audio.PlaySound("Speech");
			w.Do("wait 1.5");
			Assert.Single(Object.FindObjectsOfType<Son>(), s => s.name == "SoundSpeech");
			w.Do("wait 1");
			Assert.DoesNotContain(Object.FindObjectsOfType<Son>(), s => s.name == "SoundSpeech");
			World.NoErrors();
		}
	}
}
