// Buying from a table, the fisherman's basket, the tavern cultist's test, the quest log after a
// quest ends and the Easter counters, each through the game's own path (the Use key, a dialogue
// reply, a quest success, the pickup and the kill).
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests
{
	// cb's buy branch: purses of 3 (the first gold slot) and 10 pay a 5-gold lamp together.
	[Fact]
	public void TwoPursesPayTheWholePriceOfAnItemOnATable()
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			GameObject gold = World.Item("gold", stackSize: 10);
			w.Give(gold, 10, 5);
			w.Give(gold, 3, 2);
			Objet lamp = World.Item("lampe", prefab: false).GetComponent<Objet>();
			lamp.transform.position = w.Front();
			lamp.enVente = true;
			lamp.valeurMarchande = 5;
			w.Settle();
			w.Do("key E");
			Assert.Equal(8, inv.CountItems("gold"));
			Assert.NotEqual(-1, inv.HasItem("lampe"));
			World.NoErrors();
		}
	}

	/// <summary>An NPC in front, in French, whose dialogue script is T and opens at that block.</summary>
	static NPCDialog FrenchSpeaker<T>(World w, string name, string[] names, int bloc) where T : Component
	{
		PlayerPrefs.SetInt("Language", 1);
		GameObject npc = w.Ahead(name, "Dialogue", 1.5f, false);
		NPCDialog dialog = Art.Fill(npc.AddComponent<NPCDialog>(), ("squares", 18));
		dialog.namesIfNoStats = names;
		dialog.blocDisplayed = bloc;
		npc.AddComponent<Emotions>();
		npc.AddComponent<T>();
		npc.SetActive(true);
		w.Settle();
		return dialog;
	}

	// The fisherman asking for his basket (block 4), in French: the "Oui..." reply only with the basket.
	[Fact]
	public void FishermanOffersTheBasketReplyOnlyWithTheBasket()
	{
		using (World w = World.NewGame())
		{
			NPCDialog dialog = FrenchSpeaker<pecheurJungle>(w, "Pecheur", new[] { "Fisherman", "Pecheur" }, 4);
			w.Do("key E");
			w.Do("wait 3");
			Assert.True(w.Shows("Pas encore"));
			Assert.False(w.Shows("Oui... [Sarcastique]"));
			w.Do("key DownArrow");
			w.Do("key Return");
			Assert.False(dialog.displayed);

			w.Give(World.Item("panierPecheur"));
			w.Do("wait 1");
			w.Do("key E");
			w.Do("wait 3");
			Assert.True(w.Shows("Oui... [Sarcastique]"));
			w.Do("key DownArrow");
			w.Do("key Return");
			Assert.Equal(5, dialog.blocDisplayed);
			World.NoErrors();
		}
	}

	// The tavern cultist's test (membreCulteAuberge), from its "ready?" prompt: failed once, then
	// retaken with every answer right, it is passed.
	[Fact]
	public void TheCultTestFailedOnceIsPassedOnARetakeWithTheRightAnswers()
	{
		using (World w = World.NewGame())
		{
			FrenchSpeaker<membreCulteAuberge>(w, "Cultiste", new[] { "Cultist", "Cultiste" }, 3);
			TakeTheTest(w, 0);
			Assert.True(w.Shows("Non... Pas terrible tout ça..."));
			Reply(w, 0);
			TakeTheTest(w, 1);
			Assert.True(w.Shows("Oui ! Bravo !"));
			World.NoErrors();
		}
	}

	/// <summary>Talks to the cultist, says ready, answers the six questions (the first as given, the others
	/// right) and asks for the verdict.</summary>
	static void TakeTheTest(World w, int firstAnswer)
	{
		w.Do("key E");
		w.Do("wait 3");
		Reply(w, 1);
		foreach (int answer in new[] { firstAnswer, 3, 2, 3, 0, 0 })
		{
			Reply(w, answer);
		}
		Reply(w, 0);
	}

	static void Reply(World w, int choice)
	{
		for (int i = 0; i < choice; i++)
		{
			w.Do("key DownArrow");
		}
		w.Do("key Return");
		w.Do("wait 2");
	}

	// Two quests, the journal on page 1: the first succeeds and the journal shows the second.
	[Fact]
	public void QuestLogShowsTheRemainingQuestAfterTheFirstSucceeds()
	{
		using (World w = World.NewGame())
		{
			Switches sw = w.Of<Switches>();
			sw.Quest("Add", "[Quest]RoueMarchand");
			sw.Quest("Add", "[Quest]MaisonHantee");
			sw.Quest("Succeed", "[Quest]RoueMarchand");
			w.Do("wait 1");
			w.Do("key Tab");
			w.Do("move " + World.Center(Host.Find("sv1000").rect));
			Assert.True(w.Shows("The House on the Hill"));
			World.NoErrors();
		}
	}

	static GameObject Egg(World w)
	{
		GameObject egg = World.Item("oeuf", stackSize: 10, prefab: false);
		egg.AddComponent<PaquesEvent>().thing = 0;
		egg.transform.position = w.Player.transform.position + Vector3.back * 20f;
		return egg;
	}

	static GameObject Cultist(World w)
	{
		GameObject go = w.Ahead("Cultiste", "Creature", 1f, false);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Timer>();
		Stats stats = Art.Fill(go.AddComponent<Stats>());
		stats.enemyName = new[] { "Cultist", "Cultiste" };
		stats.vie.bBase = 3;
		go.AddComponent<DestroyInStyle>().shrink = true;
		go.AddComponent<PaquesEvent>().thing = 1;
		go.transform.position += Vector3.back * 20f;
		go.SetActive(true);
		return go;
	}

	// Each egg counts once as it is picked up (the first put away in a slot, the second onto its
	// stack), each cultist as it is killed and gone.
	[Fact]
	public void TakenEggsAndKilledCultistsSaveEaster()
	{
		using (World w = World.NewGame())
		{
			var manager = new GameObject("LevelManager");
			Art.Fill(manager.AddComponent<PaquesEvent>(), ("textures", 2)).thing = -1;
			GameObject[] eggs = { Egg(w), Egg(w) };
			GameObject[] cultists = { Cultist(w), Cultist(w) };
			w.Settle();
			Assert.Equal(2, GUI.Drawn.Count(e => e.text == "0/2"));
			foreach (GameObject egg in eggs)
			{
				egg.transform.position = w.Front();
				w.Do("wait 0.1");
				w.Do("key E");
				w.Do("wait 1");
			}
			// Held, then put away again: the egg has already been counted.
			w.Do("key Alpha" + (w.Of<Inventory>().HasItem("oeuf") + 1));
			w.Do("key Alpha1");
			foreach (GameObject cultist in cultists)
			{
				cultist.transform.position = w.Front();
				w.Do("key Mouse0");
				w.Do("wait 1");
				w.Do("key Mouse0");
				w.Do("wait 3");
			}
			Assert.Equal(2, GUI.Drawn.Count(e => e.text == "2/2"));
			Assert.True(w.Shows("You saved Easter!"));
			World.NoErrors();
		}
	}
}
