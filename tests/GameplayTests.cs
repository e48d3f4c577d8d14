// The jobs of play as the player does them: talking to an NPC (cb's Use key, NPCDialog and a dialogue
// script, the arrows and Return), the debug console (F6, keypad Enter, a command and Return), crafting in
// the inventory and on a craft station, blows that kill a creature whose XP cubes fly to the player and whose
// items drop, a creature that sees and bites the player, an archer's sight of its target, a trap's arrow,
// sorting the bag, and wearing or dropping items.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>Use (E) on the woman of the camp, in front at that distance: an NPC whose dialogue is SORCERER_femmeCampement.</summary>
	static NPCDialog Talk(World w, float distance = 1.5f)
	{
		GameObject npc = w.Ahead("FemmeCampement", "Dialogue", distance, false);
		NPCDialog dialog = Art.Fill(npc.AddComponent<NPCDialog>(), ("squares", 18));
		dialog.namesIfNoStats = new[] { "Woman", "Femme" };
		npc.AddComponent<Emotions>();
		npc.AddComponent<SORCERER_femmeCampement>();
		npc.SetActive(true);
		w.Do("wait 1");
		w.Do("key E");
		w.Do("wait 2");
		return dialog;
	}

	/// <summary>The rectangle of the nth slot drawn with that number (inventory slots come first, then equipment).</summary>
	static Rect Slot(int i, int nth = 0) { return GUI.Drawn.Where(e => e.tooltip == "sv" + i).ElementAt(nth).rect; }


	static void Drag(World w, Rect from, Rect to) { w.Do("drag " + World.Center(from) + " " + World.Center(to)); }

	// ---- dialogue ----

	[Fact]
	public void TalkingToAnNpcShowsItsLinesAndAChoiceSetsTheSwitch()
	{
		using (World w = World.NewGame())
		{
			NPCDialog dialog = Talk(w);
			Assert.True(dialog.displayed);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(w.Shows("Woman") && w.Shows("I wonder where's Timmy.") && w.Shows("Who?"));
			w.Do("key Return");
			w.Do("wait 2");
			Assert.True(w.Of<Switches>().HasSwitch("timmyEnquete"));
			Assert.True(w.Shows("Timmy, he went missing last time he went fetching wood."));
			World.NoErrors();
		}
	}

	// The arrows skip the hidden (" ") choices; a choice marked as ending closes the dialogue and time runs again.
	[Fact]
	public void DownArrowSkipsHiddenChoicesAndTheLeavingChoiceEndsTheTalk()
	{
		using (World w = World.NewGame())
		{
			NPCDialog dialog = Talk(w);
			w.Do("key DownArrow");
			w.Do("key Return");
			Assert.False(dialog.displayed);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(w.Of<Switches>().HasSwitch("timmyEnquete"));
			Assert.Equal(0, dialog.blocDisplayed);
		}
	}

	// The dialogue script builds its choices from the player's switches.
	[Fact]
	public void ASwitchChangesTheChoicesOffered()
	{
		using (World w = World.NewGame())
		{
			w.Of<Switches>().AddSwitch("timmyEnquete");
			NPCDialog dialog = Talk(w);
			Assert.False(w.Shows("Who?"));
			Assert.True(w.Shows("Ah, that boy who disappeared, am I right?"));
			w.Do("key Return");
			Assert.Equal(2, dialog.blocDisplayed);
		}
	}

	// cb only uses what is within 1.5 units (creatures apart).
	[Fact]
	public void AnNpcOutOfReachIsNotTalkedTo()
	{
		using (World w = World.NewGame())
		{
			NPCDialog dialog = Talk(w, 3f);
			Assert.False(dialog.displayed);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	// ---- console ----

	static void Console(World w, string command)
	{
		w.Do("type " + command);
		w.Do("key Return");
	}

	[Fact]
	public void TheConsoleAddsASwitch()
	{
		using (World w = World.NewGame())
		{
			w.Do("key KeypadEnter");
			Assert.False(w.Shows("add switch"));
			w.Do("key F6");
			w.Do("key KeypadEnter");
			Console(w, "add switch porteOuverte");
			Assert.True(w.Of<Switches>().HasSwitch("porteOuverte"));
			Assert.True(w.Shows("porteOuverte"));
			World.NoErrors();
		}
	}

	// "heal N": above the maximum N becomes the new base and life is full; below, N is added, and what
	// passes the maximum fills life to its base (30).
	[Theory]
	[InlineData("heal 5", 15)]
	[InlineData("heal 25", 30)]
	[InlineData("heal 50", 50)]
	public void ConsoleHeal(string command, int life)
	{
		using (World w = World.NewGame())
		{
			Stats stats = w.Of<Stats>();
			stats.vie.cur = 10;
			w.Do("key F6");
			w.Do("key KeypadEnter");
			Console(w, command);
			Assert.Equal(life, stats.vie.cur);
		}
	}

	// An unknown command is answered; an empty one closes the command line, and the log 3 s later.
	[Fact]
	public void ConsoleRefusesUnknownCommandsAndClosesOnAnEmptyOne()
	{
		using (World w = World.NewGame())
		{
			w.Do("key F6");
			w.Do("key KeypadEnter");
			Console(w, "fly");
			Assert.True(w.Shows("Command unrecognized"));
			w.Do("key Return");
			Assert.DoesNotContain(GUI.Drawn, e => e.kind == "TextField");
			w.Do("wait 3.5");
			Assert.False(w.Shows("Command unrecognized"));
		}
	}

	// ---- crafting ----

	static Inventory WithRecipe(World w, GameObject wood, GameObject stick)
	{
		var recipe = new Inventory.CraftingReceipe();
		recipe.needed = new[] { new Inventory.CraftingReceipe.CraftingIngredient { prefab = wood, quantity = 2 } };
		recipe.gained = new[] { new Inventory.CraftingReceipe.CraftingIngredient { prefab = stick } };
		// As Inventory.Start does for the recipes that it holds.
		recipe.Init();
		Inventory inv = w.Of<Inventory>();
		inv.craftReceipes = new[] { recipe };
		return inv;
	}

	[Fact]
	public void CraftingTurnsTheIngredientsIntoTheProduct()
	{
		using (World w = World.NewGame())
		{
			GameObject wood = World.Item("bois"), stick = World.Item("baton", ObjetType.Weapon);
			Inventory inv = WithRecipe(w, wood, stick);
			w.Give(wood, 2);
			w.Do("key Tab");
			w.Do("click diversesIcones1");
			w.Do("click sv0");
			w.Do("click Craft!");
			Assert.Equal(0, inv.CountItems("bois"));
			Assert.Equal(1, inv.CountItems("baton"));
			World.NoErrors();
		}
	}

	[Fact]
	public void WithoutEnoughIngredientsNothingCanBeCrafted()
	{
		using (World w = World.NewGame())
		{
			GameObject wood = World.Item("bois"), stick = World.Item("baton", ObjetType.Weapon);
			Inventory inv = WithRecipe(w, wood, stick);
			w.Give(wood);
			w.Do("key Tab");
			w.Do("click diversesIcones1");
			w.Do("click sv0");
			Assert.True(w.Shows("Cost :"));
			Assert.False(w.Shows("Craft!"));
			Assert.Equal(1, inv.CountItems("bois"));
		}
	}

	// Objet.ManageCraft: an item that meets its station turns into the product; another station leaves it be.
	[Fact]
	public void AnItemOnItsCraftStationTurnsIntoTheProductAndOnAnotherStays()
	{
		using (World w = World.NewGame())
		{
			Resources.Register("Stuff/epee", World.Item("epee", prefab: false));
			GameObject ingot = World.Item("lingot", prefab: false);
			ingot.GetComponent<Objet>().craftStationThenProduct = new[] { "Enclume", "epee" };
			ingot.transform.position = new Vector3(5f, 0f, 5f);
			w.Settle();
			foreach (string station in new[] { "Four", "Enclume" })
			{
				var go = new GameObject(station);
				go.transform.position = ingot.transform.position;
				go.AddComponent<BoxCollider>().isTrigger = true;
				go.AddComponent<CraftStation>().idName = station;
				w.Do("wait 0.1");
				Assert.Equal(station == "Four", ingot != null);
			}
			Assert.Single(Object.FindObjectsOfType<Objet>(), o => o.nameSystem == "epee" && o.gameObject.activeInHierarchy);
			World.NoErrors();
		}
	}

	// ---- combat ----

	/// <summary>A goblin with 3 life in front of the player; with an inventory that starts with the items given.</summary>
	static Stats Creature(World w, float distance = 1f, GameObject[] beginWith = null)
	{
		GameObject go = w.Ahead("Gobelin", "Creature", distance, false);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Timer>();
		if (beginWith != null)
		{
			// An NPC's inventory arms it from its first slot.
			go.AddComponent<NPC>();
			go.AddComponent<Inventory>().beginWith = beginWith;
		}
		Stats stats = Art.Fill(go.AddComponent<Stats>());
		stats.enemyName = new[] { "Goblin", "Gobelin" };
		stats.vie.bBase = 3;
		go.SetActive(true);
		w.Do("wait 0.5");
		return stats;
	}

	static void Hit(World w)
	{
		w.Do("key Mouse0");
		w.Do("wait 1");
	}

	// Bare hands hit for 2: the goblin's 3 life is gone in two blows; its two XP cubes fly to the player.
	[Fact]
	public void BlowsKillACreatureAndItsXPGoesToThePlayer()
	{
		using (World w = World.NewGame())
		{
			Stats goblin = Creature(w);
			Hit(w);
			Assert.Equal(1, goblin.vie.cur);
			Hit(w);
			Assert.Equal(0, goblin.vie.cur);
			Assert.False(goblin.GetComponent<Collider>().enabled);
			w.Do("wait 4");
			Assert.Equal(2f, w.Of<Stats>().xp.x);
			World.NoErrors();
		}
	}

	// Inventory.DropAll: the killed goblin drops every unit of its stack.
	[Fact]
	public void AKilledCreatureDropsItsWholeStack()
	{
		using (World w = World.NewGame())
		{
			GameObject wood = World.Item("bois", stackSize: 5);
			Stats goblin = Creature(w, 1f, new[] { wood, wood, wood, wood });
			Assert.Equal(4, goblin.GetComponent<Inventory>().CountItems("bois"));
			Hit(w);
			Hit(w);
			w.Do("wait 1");
			Assert.Equal(0, goblin.GetComponent<Inventory>().CountItems("bois"));
			Assert.Equal(4, Object.FindObjectsOfType<Objet>().Count(o => o.nameSystem == "bois" && o.transform.parent == null && o.gameObject.activeInHierarchy));
			World.NoErrors();
		}
	}

	// The XP that reaches the threshold gives a level and an attribute point; the rest carries over.
	[Fact]
	public void XPReachingTheThresholdGivesALevel()
	{
		using (World w = World.NewGame())
		{
			Stats player = w.Of<Stats>();
			player.xp.x = 39;
			Creature(w);
			Hit(w);
			Hit(w);
			w.Do("wait 4");
			Assert.Equal(2, player.level);
			Assert.Equal(new Vector2(1, 50), player.xp);
			Assert.Equal(1, player.ptsStats);
		}
	}

	[Fact]
	public void ACreatureOutOfReachIsNotHit()
	{
		using (World w = World.NewGame())
		{
			Stats goblin = Creature(w, 3f);
			Hit(w);
			Assert.Equal(3, goblin.vie.cur);
		}
	}

	// LanceurProjectile.Shoot, as a trap's animation calls it: its arrow, with no thrower that has Stats,
	// hurts the player whose collider it enters for the trap's damage.
	[Fact]
	public void ATrapsArrowHurtsThePlayer()
	{
		using (World w = World.NewGame())
		{
			GameObject arrow = Prefabs.Root("Fleche");
			arrow.AddComponent<Rigidbody>();
			arrow.AddComponent<SphereCollider>().isTrigger = true;
			arrow.AddComponent<Projectile>();
			Resources.MarkAsset(arrow);
			arrow.SetActive(true);
			var trap = new GameObject("Piege");
			trap.transform.position = w.Player.transform.position + Vector3.up;
			LanceurProjectile launcher = trap.AddComponent<LanceurProjectile>();
			launcher.projectileToInst = arrow.transform;
			Stats stats = w.Of<Stats>();
			stats.esquive.@base = 0;
			stats.esquive.Calcule();
			w.Settle();
			int life = stats.vie.cur;
			launcher.Shoot();
			w.Do("wait 0.5");
			Assert.True(stats.vie.cur < life);
			World.NoErrors();
		}
	}

	// NPC.SightCone: a monster that sees the player within its cone (its line of sight skips the player's
	// layer) takes it as its target and bites it once in reach.
	[Fact]
	public void ACreatureSeesAndAttacksThePlayer()
	{
		using (World w = World.NewGame())
		{
			Transform player = w.Player.transform;
			GameObject go = Prefabs.Root("Rat");
			go.tag = "Creature";
			go.transform.position = player.position + player.forward;
			go.transform.LookAt(player.position);
			go.AddComponent<Rigidbody>();
			go.AddComponent<CapsuleCollider>();
			go.AddComponent<Timer>();
			Art.Fill(go.AddComponent<Stats>()).enemyName = new[] { "Rat", "Rat" };
			go.AddComponent<NPC>().faction = Faction.Monster;
			go.SetActive(true);
			Stats stats = w.Of<Stats>();
			int life = stats.vie.cur;
			w.Do("wait 8");
			Assert.Equal(player, go.GetComponent<NPC>().aggro);
			Assert.True(stats.vie.cur < life);
			World.NoErrors();
		}
	}

	// NPC.LigneDeVue, checked by an archer before each shot: a target in view stays its target however far,
	// one hidden behind a wall more than 5 away is forgotten after loseAggroAfterSecondsOutOfSight.
	[Fact]
	public void AnArcherKeepsATargetInViewAndForgetsAHiddenOne()
	{
		using (World w = World.NewGame())
		{
			Transform player = w.Player.transform;
			GameObject arrow = World.Item("fleche");
			arrow.AddComponent<Projectile>();
			arrow.AddComponent<InstantiateItem>();
			Resources.Register("Stuff/fleche", arrow);
			GameObject bow = World.Item("arc", ObjetType.Weapon);
			bow.GetComponent<Objet>().ammo = new[] { new Objet.Ammo { nameSystem = "fleche", projectile = arrow } };
			GameObject go = Prefabs.Root("Archer");
			go.tag = "Creature";
			go.transform.position = player.position + player.forward * 8f;
			go.AddComponent<Rigidbody>();
			go.AddComponent<CapsuleCollider>();
			go.AddComponent<Timer>();
			go.AddComponent<UnityEngine.AI.NavMeshAgent>();
			go.AddComponent<AudioSource>();
			Art.Fill(go.AddComponent<AudioPlayer>(), 1).playThenDestroy = null;
			Art.Fill(go.AddComponent<Stats>()).enemyName = new[] { "Archer", "Archer" };
			NPC npc = go.AddComponent<NPC>();
			npc.faction = Faction.Monster;
			// It sees no farther than 5: the player at 8 is its target only as a hit would make it.
			npc.porteeVision = 5f;
			npc.modeDistance = true;
			npc.distanceFromEnemy = new Vector2(3, 20);
			npc.loseAggroAfterSecondsOutOfSight = 2;
			go.AddComponent<Inventory>().beginWith = new[] { bow };
			go.SetActive(true);
			w.Do("wait 0.5");
			npc.AddToAggro(player);
			w.Do("wait 5");
			Assert.Equal(player, npc.aggro);
			GameObject wall = new GameObject("Mur");
			wall.transform.position = player.position + player.forward * 4f;
			wall.transform.rotation = player.rotation;
			wall.AddComponent<BoxCollider>().size = new Vector3(6f, 6f, 0.2f);
			w.Do("wait 5");
			Assert.Null(npc.aggro);
			World.NoErrors();
		}
	}

	// Inventory.Autosort: the bag's items by type and name, every gold stack at its end.
	[Fact]
	public void SortingTheBagKeepsEveryGoldStack()
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			GameObject gold = World.Item("gold", stackSize: 10);
			w.Give(gold, 10, 12);
			w.Give(gold, 3, 15);
			w.Give(World.Item("bois"), 1, 14);
			w.Do("key Tab");
			w.Do("click autosort");
			Assert.Equal(13, inv.CountItems("gold"));
			Assert.Equal("bois", inv.inventaire[10].objet.nameSystem);
			Assert.Equal(new[] { 10, 3 }, inv.inventaire.Skip(inv.inventaire.Length - 2).Reverse().Select(s => s.quantity));
			World.NoErrors();
		}
	}

	// ---- equipment ----

	[Fact]
	public void DraggingAHatOnTheHeadWearsItWithItsBonusAndWeight()
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			Stats stats = w.Of<Stats>();
			GameObject helmet = World.Item("casque", ObjetType.Helmet, 3f);
			helmet.GetComponent<Objet>().statImproved = new[] { new Objet.StatImproved { nameStat = "FOR", bonus = 2 } };
			w.Give(helmet);
			int force = stats.force.max;
			float weight = inv.poidsEquipement;
			w.Do("key Tab");
			Drag(w, Slot(1), Slot(0, 1));
			Assert.Equal("casque", inv.equipement[0].objet.nameSystem);
			Assert.Equal(force + 2, stats.force.max);
			// The starting hat (0.5) comes off, the helmet (3) goes on.
			Assert.Equal(weight + 2.5f, inv.poidsEquipement);
			Assert.Equal(1, inv.CountItems("StartingHat"));
			World.NoErrors();
		}
	}

	// Equipement.CanEquip: the weight after the swap must stay within the maximum, and the type must fit the slot.
	[Theory]
	[InlineData(ObjetType.Helmet, 30f)]
	[InlineData(ObjetType.Torso, 1f)]
	public void AnItemThatDoesNotFitIsNotWorn(ObjetType type, float weight)
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			w.Give(World.Item("armure", type, weight));
			w.Do("key Tab");
			Drag(w, Slot(1), Slot(0, 1));
			Assert.Equal("StartingHat", inv.equipement[0].objet.nameSystem);
			Assert.Equal("armure", inv.inventaire[1].objet.nameSystem);
			Assert.Equal(2.5f, inv.poidsEquipement);
		}
	}

	[Fact]
	public void GDropsTheHeldItem()
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			Objet stick = w.Give(World.Item("baton", ObjetType.Weapon));
			// A picked-up item flies into the hand first; until it is in place it cannot be dropped.
			w.Do("wait 1");
			w.Do("key Alpha2");
			w.Do("key G");
			Assert.Null(inv.inventaire[1].objet);
			Assert.Null(stick.transform.parent);
			Assert.Equal("PickUp", stick.tag);
			World.NoErrors();
		}
	}

	// A stack drops one unit: a copy goes to the world, the rest stays.
	[Fact]
	public void GDropsOneOfAStack()
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			GameObject wood = World.Item("bois", stackSize: 5);
			w.Give(wood, 2);
			w.Do("wait 1");
			w.Do("key Alpha2");
			w.Do("key G");
			Assert.Equal(1, inv.inventaire[1].quantity);
			Assert.Equal(1, Object.FindObjectsOfType<Objet>().Count(o => o.nameSystem == "bois" && o.transform.parent == null && o.gameObject.activeInHierarchy));
		}
	}
}
