// Doors, levers and locks as a level holds them, used by the player's Use key (cb: the object
// tagged Door or Trigger that the camera looks at, within 1.5 units), and the level objects that
// the engine's contacts work: a pressure plate, a ladder; and a boss that its Awake hides.
using System.Linq;
using UnityEngine;
using Xunit;

public class TriggerTests
{
	/// <summary>A locked door in front of the player, that the "cellKey" opens.</summary>
	static Trigger LockedDoor(World w, out Door door)
	{
		GameObject go = w.Ahead("LockedDoor", "Door");
		door = go.AddComponent<Door>();
		Trigger t = World.AddTrigger(go);
		t.locked = true;
		t.keySystemName = "cellKey";
		return t;
	}

	/// <summary>The lock's "Cadenas" child, out of the line of sight; its collider wakes when it falls off.</summary>
	static GameObject Padlock(GameObject go)
	{
		var cadenas = new GameObject("Cadenas");
		cadenas.transform.SetParent(go.transform, false);
		cadenas.transform.localPosition = new Vector3(0f, -0.8f, 0f);
		BoxCollider shackle = cadenas.AddComponent<BoxCollider>();
		shackle.size = new Vector3(0.1f, 0.1f, 0.1f);
		shackle.enabled = false;
		return cadenas;
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LockedDoorWithItsKeyUnlocksThenOpens(bool destroyKey)
	{
		using (World w = World.NewGame())
		{
			Trigger t = LockedDoor(w, out Door door);
			GameObject go = t.gameObject;
			t.destroyKey = destroyKey;
			GameObject cadenas = Padlock(go);
			w.Give(World.Item("cellKey"));
			w.Settle();

			w.Do("key E");
			Assert.False(t.locked);
			Assert.False(door.open);
			Assert.Null(cadenas.transform.parent);
			w.Do("key E");
			Assert.True(door.open);
			Assert.Equal(destroyKey ? 0 : 1, w.Of<Inventory>().CountItems("cellKey"));
			w.Do("wait 1");
			Assert.Equal(90f, go.transform.eulerAngles.y, 1);
			World.NoErrors();
		}
	}

	[Fact]
	public void LockedDoorWithoutTheKeyShowsTheLockedText()
	{
		using (World w = World.NewGame())
		{
			Trigger t = LockedDoor(w, out Door door);
			t.textIfLockedEn = new[] { "The door is locked" };
			w.Settle();

			w.Do("key E");
			w.Do("wait 1");
			Assert.True(w.Shows("The door is locked"));
			Assert.True(t.locked);
			Assert.False(door.open);
			World.NoErrors();
		}
	}

	[Fact]
	public void LeverAddsItsSwitchesAndQuest()
	{
		using (World w = World.NewGame())
		{
			GameObject go = w.Ahead("Lever", "Trigger");
			GameObject handle = new GameObject("Trigger_handle");
			handle.transform.SetParent(go.transform, false);
			Trigger t = World.AddTrigger(go);
			t.switchToAdd = new[] { "LeverPulled" };
			t.questToAdd = new[] { "[Quest]levierEgouts" };
			w.Settle();

			w.Do("key E");
			Switches sw = w.Of<Switches>();
			Assert.True(sw.HasSwitch("LeverPulled"));
			Assert.True(sw.HasSwitch("[Quest]levierEgouts"));
			Assert.NotEqual(Quaternion.identity, handle.transform.localRotation);
			w.Do("wait 1.5");
			Assert.True(w.Shows("New quest"));
			float back = handle.transform.localEulerAngles.x;
			Assert.True(back < 0.5f || back > 359.5f);
			World.NoErrors();
		}
	}

	// A healing trigger gives back life up to the maximum, which counts the vitality on top of the base.
	[Fact]
	public void AHealingTriggerGivesLifeUpToTheMaximum()
	{
		using (World w = World.NewGame())
		{
			Trigger t = World.AddTrigger(w.Ahead("Source", "Trigger"));
			t.health = new Vector2(5f, 6f);
			Stats stats = w.Of<Stats>();
			stats.vitality.Increase(9);
			stats.StatsUpdated();
			stats.vie.cur = stats.vie.bBase + 7;
			w.Settle();

			w.Do("key E");
			Assert.Equal(stats.vie.bBase + 10, stats.vie.max);
			Assert.Equal(stats.vie.max, stats.vie.cur);
			World.NoErrors();
		}
	}

	[Fact]
	public void ChainedTriggerAndInstantiateItemAreUsedToo()
	{
		using (World w = World.NewGame())
		{
			Trigger first = World.AddTrigger(w.Ahead("Button", "Trigger"));
			Trigger second = World.AddTrigger(new GameObject("Far"));
			second.switchToAdd = new[] { "SecondUsed" };
			GameObject gem = World.Item("gem");
			InstantiateItem giver = new GameObject("Giver").AddComponent<InstantiateItem>();
			giver.itemToInstAll = new[] { gem };
			giver.pickedUpByPlayer = true;
			first.triggers = new[] { second };
			first.instantiateItem = new[] { giver };
			w.Settle();

			w.Do("key E");
			Assert.True(w.Of<Switches>().HasSwitch("SecondUsed"));
			Assert.Equal(1, w.Of<Inventory>().CountItems("gem"));
			World.NoErrors();
		}
	}

	[Fact]
	public void PickedLockUnlocks()
	{
		using (World w = World.NewGame())
		{
			GameObject go = w.Ahead("Chest", "Trigger");
			Trigger t = World.AddTrigger(go);
			t.locked = true;
			Crochetage lockOf = go.AddComponent<Crochetage>();
			// Every one of the five slots holds a pin, so each lowering of the pick over a slot sets one.
			lockOf.nombreLocks = 5;
			lockOf.nombreSpikes = 0;
			GameObject cadenas = Padlock(go);
			w.Give(World.Item("lockpick"), 3);
			w.Settle();

			w.Do("key E");
			Crochetage game = w.Of<Crochetage>();
			Assert.True(game.enabled);
			Assert.False(w.Of<cb>().enabled);
			Assert.True(w.Shows("Lower the pick"));
			// The pick slides over the five slots; it is lowered once over each, read from where
			// the game draws it.
			var done = new bool[5];
			for (int frame = 0; frame < 2000 && game.enabled; frame++)
			{
				Engine.Step();
				GUIEntry pick = GUI.Drawn.LastOrDefault(e => e.image == "tPick");
				if (pick == null) continue;
				int x = (int)(pick.rect.x - (Screen.width / 2 - 160f) - 8f);
				int slot = x / 56;
				if (slot < 5 && !done[slot] && x > 8 + slot * 56 + 4 && x < (slot + 1) * 56 - 4)
				{
					done[slot] = true;
					Input.Press(KeyCode.Mouse0);
				}
			}
			Assert.False(game.enabled);
			Assert.False(t.locked);
			Assert.Null(cadenas.transform.parent);
			Assert.True(w.Of<cb>().enabled);
			Assert.Equal(3, w.Of<Inventory>().CountItems("lockpick"));
			World.NoErrors();
		}
	}

	[Fact]
	public void SwingDoorOpensAndClosesByUse()
	{
		using (World w = World.NewGame())
		{
			GameObject go = w.Ahead("Door", "Door");
			Door door = go.AddComponent<Door>();
			w.Settle();

			w.Do("key E");
			Assert.True(door.open);
			w.Do("wait 1");
			Assert.Equal(90f, go.transform.eulerAngles.y, 1);
			w.Do("key E");
			Assert.False(door.open);
			w.Do("wait 1");
			Assert.Equal(0f, go.transform.eulerAngles.y, 1);
			World.NoErrors();
		}
	}

	[Theory]
	[InlineData(false, "")]
	[InlineData(true, "")]
	[InlineData(false, "arena_base")]
	public void TeleportDoorMovesThePlayerThroughABlink(bool linked, string map)
	{
		using (World w = World.NewGame())
		{
			GameObject go = w.Ahead("Portal", "Door");
			Door door = go.AddComponent<Door>();
			World.AddTrigger(go);
			door.blink = true;
			door.newLookDir = 90;
			door.newMap = map;
			Vector3 target = new Vector3(20f, 1f, 5f);
			if (linked)
			{
				door.linkedDoor = new GameObject("Other side").transform;
				door.linkedDoor.position = new Vector3(19f, 1f, 5f);
			}
			else
			{
				door.newPos = target;
			}
			w.Settle();

			w.Do("key E");
			Assert.True(Vector3.Distance(target, w.Player.transform.position) > 1f);
			w.Do("wait 1");
			Assert.True(Vector3.Distance(target, w.Player.transform.position) < 0.01f);
			Assert.Equal(90f, w.Player.transform.eulerAngles.y, 1);
			Assert.Equal(map == "" ? "Sorcerer_SalleBossWLB" : map, Application.loadedLevelName);
			Assert.False(door.open);
			World.NoErrors();
		}
	}

	// A crate set on a pressure plate (its trigger volume) opens the plate's gate, and taken off closes it.
	[Fact]
	public void CrateOnAPressurePlateHoldsItsGateOpen()
	{
		using (World w = World.NewGame())
		{
			GameObject gateGo = new GameObject("Herse");
			gateGo.transform.position = new Vector3(6f, 1f, 6f);
			gateGo.AddComponent<BoxCollider>();
			Door gate = gateGo.AddComponent<Door>();
			gate.ouverture = Ouverture.CoulissanteVert;
			GameObject plate = Prefabs.Root("Plaque");
			plate.transform.position = new Vector3(4f, 0f, 4f);
			Prefabs.Child(plate, "PanierPressionMesh");
			BoxCollider volume = plate.AddComponent<BoxCollider>();
			volume.isTrigger = true;
			volume.size = new Vector3(1f, 0.5f, 1f);
			Trigger t = World.AddTrigger(plate);
			t.doors = new[] { gate };
			PlaquePression plaque = plate.AddComponent<PlaquePression>();
			plaque.tagsAuthorised = new[] { "Caisse" };
			plaque.sommeNecessaire = plaque.sommeToAddToMaster = 1;
			plaque.sounds = new[] { new AudioClip(), new AudioClip() };
			plate.SetActive(true);
			w.Settle();

			GameObject crate = new GameObject("Caisse");
			crate.tag = "Caisse";
			crate.transform.position = new Vector3(4f, 0.3f, 4f);
			crate.AddComponent<Rigidbody>();
			crate.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			w.Do("wait 0.5");
			Assert.True(gate.open);
			crate.transform.position += new Vector3(0f, 0f, 3f);
			w.Do("wait 0.5");
			Assert.False(gate.open);
			World.NoErrors();
		}
	}

	// The player walking into a ladder's volume (the forward key held, the view raised) climbs it.
	[Fact]
	public void WalkingIntoALadderClimbsIt()
	{
		using (World w = World.NewGame())
		{
			Transform player = w.Player.transform;
			var ladder = new GameObject("Echelle");
			ladder.transform.position = player.position + player.forward * 1.2f + Vector3.up;
			ladder.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 0.2f);
			ladder.AddComponent<Ladder>();
			player.Find("CameraPlayer").localEulerAngles = new Vector3(-40f, 0f, 0f);
			w.Settle();
			float y = player.position.y;

			w.Do("hold W 2");
			Assert.True(w.Of<Deplacement>().onLadder);
			Assert.True(player.position.y > y + 1f, "climbed " + (player.position.y - y));
			World.NoErrors();
		}
	}

	// A boss that its Awake hides fights only once the room's trigger wakes it: one shot of its turret, not two.
	[Fact]
	public void BossHiddenByItsAwakeFightsOnceWoken()
	{
		using (World w = World.NewGame())
		{
			GameObject bolt = World.Item("bolt");
			InstantiateItem shot = new GameObject("Tir").AddComponent<InstantiateItem>();
			shot.itemToInstAll = new[] { bolt };
			shot.pickedUpByPlayer = true;
			Trigger fire = World.AddTrigger(new GameObject("TirTourelle"));
			fire.instantiateItem = new[] { shot };
			GameObject turret = new GameObject("Tourelle");
			turret.AddComponent<BoxCollider>();
			GameObject boss = Prefabs.Root("Boss Securite Temple");
			BossSecuriteTemple fight = boss.AddComponent<BossSecuriteTemple>();
			fight.turrets = new[] { turret };
			fight.sTriggerTir = new[] { fire };
			boss.SetActive(true);
			Trigger room = World.AddTrigger(w.Ahead("Salle", "Trigger"));
			room.setActive = new[] { boss };
			w.Settle();

			w.Do("key E");
			Assert.True(boss.activeSelf);
			w.Do("wait 7.5");
			Assert.Equal(1, w.Of<Inventory>().CountItems("bolt"));
			World.NoErrors();
		}
	}
}
