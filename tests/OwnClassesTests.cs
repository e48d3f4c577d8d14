// The project's own pieces that no file held (Emotions, DungeonCard, CameraPlayer, Pay and
// TakenByPlayer, DisablePhysic, TreatText, es.SplitMesh, the arena's waves, the loots), through the
// scripts that call them: the player's Use key (cb looks along its camera, 1.5 units at most), the
// dialogue box, the spawner's equipment, a breakable object, an arena.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test builds a fresh game with World.NewGame inside a using block, places its objects,
/// moves time on with w.Do commands such as "wait" and "key", and then checks state. Most tests end
/// with World.NoErrors.
/// </summary>
public class OwnClassesTests
{
	/// <summary>The camp's storyteller, in front of the player: a head ("Tete") that shows his face,
	/// his Emotions, the dialogue box and his dialogue script.</summary>
	static GameObject Storyteller(World w, out Emotions emotions, out Texture2D face)
	{
		GameObject npc = w.Ahead("HommeCampement", "Dialogue");
		// The child must be named "Tete" because Face looks it up by that exact name; a different
		// name makes every Face call fail.
		GameObject tete = new GameObject("Tete");
		tete.transform.SetParent(npc.transform, false);
		tete.AddComponent<MeshFilter>();
		// The original face texture is returned through the out parameter, so tests can check that
		// the head gets back this same texture once an emotion ends.
		face = new Texture2D(1, 1) { name = "Visage" };
		tete.AddComponent<MeshRenderer>().material.mainTexture = face;
		emotions = npc.AddComponent<Emotions>();
		// Each emotion gets its own named 1x1 texture, so an Assert.Same on the head's texture
		// shows exactly which emotion is displayed.
		emotions.happy = new Texture2D(1, 1) { name = "Content" };
		emotions.sad = new Texture2D(1, 1) { name = "Triste" };
		NPCDialog dialog = Art.Fill(npc.AddComponent<NPCDialog>(), ("squares", 18));
		dialog.namesIfNoStats = new[] { "Campeur", "Campeur" };
		// The scene's box keeps the game running while he talks, so his face can change back.
		dialog.stopTime = false;
		npc.AddComponent<SORCERER_hommeCampement>();
		return npc;
	}

	/// <summary>
	/// Goes through Renderer.material, the same property Storyteller used to set the texture, so
	/// the identity checks compare against the instance that was assigned.
	/// </summary>
	static Texture Face(GameObject npc) { return npc.transform.Find("Tete").GetComponent<Renderer>().material.mainTexture; }

	[Fact]
	public void DialogueMakesTheNpcHappyUntilItsTimeRunsOut()
	{
		using (World w = World.NewGame())
		{
			GameObject npc = Storyteller(w, out Emotions emotions, out Texture2D face);
			w.Settle();
			w.Do("key E");
			Assert.True(npc.GetComponent<NPCDialog>().displayed);
			Assert.Equal("happy", emotions.currentEmotion);
			Assert.Same(emotions.happy, Face(npc));
			// Timeline checked: happy right after E, still happy at 2.5 s, normal by 3.5 s. So in
			// this setup the happy face lasts between 2.5 and 3.5 seconds.
			w.Do("wait 2.5");
			Assert.Same(emotions.happy, Face(npc));
			w.Do("wait 1");
			Assert.Equal("normal", emotions.currentEmotion);
			Assert.Same(face, Face(npc));
			World.NoErrors();
		}
	}

	[Theory]
	[InlineData(false, "normal")]
	[InlineData(true, "sad")]
	public void DelayedEmotionComesAfterItsWaitAndGoesBackToTheDefault(bool setAsDefault, string after)
	{
		using (World w = World.NewGame())
		{
			GameObject npc = Storyteller(w, out Emotions emotions, out Texture2D face);
			w.Settle();
			// The checks fit a 1 s wait and a 2 s hold. The face is still normal at 0.5 s and sad
			// by 1.5 s. By 3.5 s it has either returned to normal or stays sad when setAsDefault
			// is true.
			npc.GetComponent<SORCERER_hommeCampement>().SetEmotion(1f, "sad", setAsDefault, 2f);
			w.Do("wait 0.5");
			Assert.Equal("normal", emotions.currentEmotion);
			w.Do("wait 1");
			Assert.Same(emotions.sad, Face(npc));
			w.Do("wait 2");
			Assert.Equal(after, emotions.currentEmotion);
			// With setAsDefault the sad texture stays on the head; without it the original
			// "Visage" texture comes back.
			Assert.Same(setAsDefault ? emotions.sad : face, Face(npc));
			World.NoErrors();
		}
	}

	[Fact]
	public void DialogueLineShowsItsCommentInGreyItalics()
	{
		using (World w = World.NewGame())
		{
			GameObject npc = Storyteller(w, out Emotions emotions, out Texture2D face);
			// The dialogue starts at bloc 2, set before Settle and the key press, so the line with
			// the stage comment is the one shown.
			npc.GetComponent<NPCDialog>().blocDisplayed = 2;
			w.Settle();
			w.Do("key E");
			w.Do("wait 3");
			// The expected text is the exact rich-text markup: the comment is wrapped in italics
			// and the grey colour #b4b4b4.
			Assert.True(w.Shows("But... But... <i><color=#b4b4b4>* He's nearly crying *</color></i>"));
			Assert.True(w.Shows("Don't you want to know which role-playing hero you are?"));
			World.NoErrors();
		}
	}

	[Fact]
	public void DungeonCardIsUsedOnceThenNoLongerLit()
	{
		using (World w = World.NewGame())
		{
			GameObject go = w.Ahead("Carte", "DungeonCard");
			go.AddComponent<MeshFilter>();
			Renderer rend = go.AddComponent<MeshRenderer>();
			Texture2D back = new Texture2D(1, 1) { name = "Dos" };
			rend.material.mainTexture = back;
			DungeonCard card = go.AddComponent<DungeonCard>();
			card.texture = new Texture2D(1, 1) { name = "Face" };
			w.Settle();
			// While the card is unused and looked at, its red channel is expected at 1.6, a tint
			// above 1, compared to 3 decimals. The "viseurs1" cursor image is also expected to be
			// drawn.
			Assert.Equal(1.6f, rend.material.color.r, 3);
			Assert.Contains(GUI.Drawn, e => e.image == "viseurs1");

			w.Do("key E");
			Assert.False(card.canBeInteracted);
			Assert.Same(card.texture, rend.material.mainTexture);
			Assert.Equal(Color.white, rend.material.color);
			// The back texture is put back by hand so the second E press shows whether the card
			// reacts again; if it did, the face texture would return.
			rend.material.mainTexture = back;
			w.Do("key E");
			Assert.Same(back, rend.material.mainTexture);

			// Looked at again, a used card is neither lit nor given the use cursor.
			go.transform.position += new Vector3(0f, 10f, 0f);
			// The 0.1 s waits let frames pass with the card first moved 10 units up out of line,
			// then back in line, so the lit and cursor checks are made afresh.
			w.Do("wait 0.1");
			go.transform.position -= new Vector3(0f, 10f, 0f);
			w.Do("wait 0.1");
			Assert.Equal(Color.white, rend.material.color);
			Assert.DoesNotContain(GUI.Drawn, e => e.image == "viseurs1");
			World.NoErrors();
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AmbientLightFollowsTheHoursOnlyWhenTheCameraHasTheCycle(bool cycle)
	{
		using (World w = World.NewGame())
		{
			// The camera's dayNightCycle flag is the only difference between the two cases.
			w.Player.transform.Find("CameraPlayer").GetComponent<CameraPlayer>().dayNightCycle = cycle;
			Color level = new Color(0.5f, 0f, 0f, 1f);
			// A distinctive starting ambient of (0.5, 0, 0) shows whether anything wrote to it;
			// without the cycle it must stay unchanged.
			RenderSettings.ambientLight = level;
			TimeSotm time = new GameObject("Temps").AddComponent<TimeSotm>();
			// Its Main adds the first hour at once.
			time.heure = 19;
			w.Do("wait 2");
			// Color32 value 110 converts to 110/255 ≈ 0.431 per channel. Only r and b are
			// compared, to 2 decimals.
			Color expected = cycle ? (Color)new Color32(110, 110, 110, 255) : level;
			Assert.Equal(expected.r, RenderSettings.ambientLight.r, 2);
			Assert.Equal(expected.b, RenderSettings.ambientLight.b, 2);
			time.AddHour();
			w.Do("wait 2");
			// One hour later red drops to 90/255 ≈ 0.353 while blue stays at 0.431.
			expected = cycle ? (Color)new Color32(90, 90, 110, 255) : level;
			Assert.Equal(expected.r, RenderSettings.ambientLight.r, 2);
			Assert.Equal(expected.b, RenderSettings.ambientLight.b, 2);
			World.NoErrors();
		}
	}

	[Theory]
	[InlineData(2, false)]
	[InlineData(5, true)]
	public void PaidChoiceTakesTheGoldOrIsRefused(int gold, bool paid)
	{
		using (World w = World.NewGame())
		{
			// The gold comes as one stack of capacity 100 and the choice costs 3. With 2 gold the
			// choice is refused and nothing changes; with 5 it is paid and 2 are left.
			w.Give(World.Item("gold", stackSize: 100), gold);
			var computer = new GameObject("Ordinateur");
			var textBase = new GameObject("TextBase");
			textBase.transform.SetParent(computer.transform, false);
			UnityEngine.UI.Text screen = textBase.AddComponent<UnityEngine.UI.Text>();
			screen.text = "Insert coins";
			GameObject go = w.Ahead("Choix", "Choice");
			// worldPositionStays true keeps the choice where Ahead placed it in front of the
			// player, while making it a sibling of TextBase under the computer.
			go.transform.SetParent(computer.transform, true);
			go.AddComponent<UnityEngine.UI.Text>().text = "Buy a map";
			ComputerChoice choice = go.AddComponent<ComputerChoice>();
			choice.cost = 3;
			choice.newComputerText = "Thank you";
			// Empty load, unload and trigger arrays leave the gold, the screen text and the
			// choice's own active state as the only effects to check.
			choice.load = choice.unload = new ComputerChoice[0];
			choice.triggersToActivate = choice.triggersToLock = choice.triggersToUnlock = new Trigger[0];
			w.Settle();
			w.Do("key E");
			Assert.Equal(paid ? gold - 3 : gold, w.Of<Inventory>().CountItems("gold"));
			Assert.Equal(paid ? "Thank you" : "Insert coins", screen.text);
			// A paid choice is expected to be deactivated; a refused one stays active.
			Assert.Equal(!paid, go.activeSelf);
			World.NoErrors();
		}
	}

	[Fact]
	public void PickedItemGoesIntoAnEmptySlotThenOntoItsStack()
	{
		using (World w = World.NewGame())
		{
			Inventory inv = w.Of<Inventory>();
			// prefab: false makes a live scene object, and w.Front puts it within reach of the Use
			// key.
			GameObject first = World.Item("arrow", stackSize: 20, prefab: false);
			first.transform.position = w.Front();
			w.Settle();
			w.Do("key E");
			// HasItem gives the slot index, or -1 when the item is absent.
			int slot = inv.HasItem("arrow");
			Assert.NotEqual(-1, slot);
			Assert.Same(first, inv.inventaire[slot].go);
			Assert.Equal(1, inv.inventaire[slot].quantity);
			// The slot's object is carried: no physics, on the player's hand, hidden once there.
			Assert.Null(first.GetComponent<Rigidbody>());
			Assert.False(first.GetComponent<Collider>().enabled);
			Assert.Same(w.Player.transform.Find("BrasDroit"), first.transform.parent);
			w.Do("wait 1");
			Assert.False(first.activeSelf);

			GameObject second = World.Item("arrow", stackSize: 20, prefab: false);
			second.transform.position = w.Front();
			w.Do("wait 0.1");
			w.Do("key E");
			// The second arrow merges into the first slot: the quantity goes to 2 and the slot
			// keeps the first object.
			Assert.Equal(2, inv.inventaire[slot].quantity);
			Assert.Same(first, inv.inventaire[slot].go);
			w.Do("wait 0.1");
			// A destroyed Unity object compares equal to null. The 0.1 s wait lets the
			// end-of-frame destroy take effect.
			Assert.True(second == null);
			World.NoErrors();
		}
	}

	// A level's item left with the default physic material only gets Objet.Start's warning.
	[Fact]
	public void AnAutoPickUpItemNearThePlayerReachesTheBag()
	{
		using (World w = World.NewGame())
		{
			// material: false leaves the default physic material, the case named in the comment
			// above.
			GameObject coin = World.Item("coin", prefab: false, material: false);
			coin.GetComponent<Objet>().autoPickUp = true;
			// The coin is 1.2 units to the side, not in front, and no key is pressed, so only
			// autoPickUp can bring it into the bag.
			coin.transform.position = w.Player.transform.position + Vector3.right * 1.2f;
			w.Do("wait 1");
			Assert.NotEqual(-1, w.Of<Inventory>().HasItem("coin"));
			World.NoErrors();
		}
	}

	[Fact]
	public void WornClothesAndBrokenItemsLoseTheirPhysics()
	{
		using (World w = World.NewGame())
		{
			// The spawner has the starting hat worn (Equipement.Equip).
			Objet hat = w.Of<Inventory>().equipement.Select(s => s.objet).First(o => o && o.nameSystem == "StartingHat");
			Assert.Null(hat.GetComponent<Rigidbody>());
			Assert.False(hat.GetComponent<Collider>().enabled);

			// A thrown item that breaks on impact (Projectile: SplitAndDisable) leaves its pieces.
			GameObject pot = World.Item("pot", prefab: false);
			GameObject shard = World.Item("shard");
			InstantiateItem inst = pot.AddComponent<InstantiateItem>();
			// With the random and choice lists empty, itemToInstAll is the only source of drops,
			// so exactly one shard is expected.
			inst.itemToInstRand = inst.itemToInstChoice = new GameObject[0];
			inst.itemToInstAll = new[] { shard };
			w.Settle();
			pot.GetComponent<Objet>().SplitAndDisable(true);
			// Right after the call the pot's collider is off and its tag is "Untagged"; by 0.1 s
			// the pot itself is destroyed.
			Assert.False(pot.GetComponent<Collider>().enabled);
			Assert.Equal("Untagged", pot.tag);
			w.Do("wait 0.1");
			Assert.True(pot == null);
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Objet)).Cast<Objet>(), o => o.nameSystem == "shard" && o.gameObject.activeInHierarchy);
			World.NoErrors();
		}
	}

	/// <summary>A mesh of separate triangles side by side.</summary>
	static Mesh Triangles(int count)
	{
		// Triangle t uses (t,0,0), (t+1,0,0) and (t,1,0). For example, count 2 gives six vertices
		// with triangles [0,1,2,3,4,5].
		var verts = new Vector3[count * 3];
		for (int t = 0; t < count; t++)
		{
			verts[t * 3] = new Vector3(t, 0f, 0f);
			verts[t * 3 + 1] = new Vector3(t + 1, 0f, 0f);
			verts[t * 3 + 2] = new Vector3(t, 1f, 0f);
		}
		// The index list 0 to count*3-1 shares no vertex. The uvs and normals are zero-filled
		// arrays sized to the vertex count.
		return new Mesh { vertices = verts, triangles = Enumerable.Range(0, count * 3).ToArray(), uv = new Vector2[count * 3], normals = new Vector3[count * 3] };
	}

	/// <summary>
	/// Case 1: 6 triangles under a maximum of 40 expect 6 pieces and the source is kept. Case 2: 10
	/// triangles with a maximum of 4 expect 4 pieces and the source is destroyed.
	/// </summary>
	[Theory]
	[InlineData(6, 40, false, 6)]
	[InlineData(10, 4, true, 4)]
	public void MeshSplitsIntoPiecesThatGoAfterAWhile(int triangles, int max, bool destroy, int pieces)
	{
		using (World w = World.NewGame())
		{
			var go = new GameObject("Vase");
			go.transform.position = new Vector3(5f, 0f, 5f);
			go.AddComponent<MeshFilter>().mesh = Triangles(triangles);
			MeshRenderer mr = go.AddComponent<MeshRenderer>();
			es split = go.AddComponent<es>();
			split.numberTriMax = max;
			split.destroyedAfter = new Vector2(1f, 2f);
			w.Settle();
			split.SplitMesh(destroy);
			// The second call must add nothing, since the expected piece counts equal what one
			// call makes.
			split.SplitMesh(destroy);
			MeshFilter[] made = UnityEngine.Object.FindObjectsOfType(typeof(MeshFilter)).Cast<MeshFilter>().Where(m => m.name.StartsWith("Triangle ")).ToArray();
			Assert.Equal(pieces, made.Length);
			// Each piece's index list is expected to hold both windings, 0,1,2 and 2,1,0, so the
			// triangle shows from both sides.
			Assert.All(made, m => Assert.Equal(new[] { 0, 1, 2, 2, 1, 0 }, m.mesh.triangles));
			// The first piece is the mesh's first triangle, where it was.
			MeshFilter first = made.Single(m => m.name == "Triangle 0");
			for (int n = 0; n < 3; n++)
				Assert.Equal(0f, Vector3.Distance(go.transform.TransformPoint(Triangles(1).vertices[n]), first.transform.TransformPoint(first.mesh.vertices[n])), 3);
			Assert.False(mr.enabled);
			w.Do("wait 0.1");
			Assert.Equal(destroy, go == null);
			Assert.All(made, m => Assert.True(m != null));
			// destroyedAfter is (1, 2): all pieces are still present at 0.1 s, and every "Triangle
			// " piece is expected gone 2 s later.
			w.Do("wait 2");
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(MeshFilter)).Cast<MeshFilter>(), m => m.name.StartsWith("Triangle "));
			World.NoErrors();
		}
	}

	[Theory]
	[InlineData(101, 2)]
	[InlineData(0, 0)]
	public void BrokenBarrelDropsItsLoot(int chance, int dropped)
	{
		using (World w = World.NewGame())
		{
			GameObject coin = World.Item("coin", stackSize: 50);
			var barrel = new GameObject("Tonneau");
			barrel.transform.position = new Vector3(5f, 0f, 5f);
			barrel.AddComponent<BoxCollider>();
			BreakModel model = barrel.AddComponent<BreakModel>();
			// With no weapon required, Break is called directly rather than through a blow.
			model.weaponNeeded = new string[0];
			InstantiateItem inst = barrel.AddComponent<InstantiateItem>();
			inst.itemToInstRand = inst.itemToInstAll = inst.itemToInstChoice = new GameObject[0];
			// The loot as the scene holds it: its serialized (private) entries.
			Type lootType = typeof(InstantiateItem).GetNestedType("Loot", BindingFlags.NonPublic);
			// Loot is a non-public nested type, so it is created through Activator with nonPublic
			// true. GetField without flags then finds its public fields.
			object loot = Activator.CreateInstance(lootType, true);
			lootType.GetField("item").SetValue(loot, coin);
			// The test expects chance 101 always to drop and 0 never to. Quantity (2, 2) fixes the
			// count at 2 coins.
			lootType.GetField("chance").SetValue(loot, chance);
			lootType.GetField("quantity").SetValue(loot, new Vector2(2f, 2f));
			Array loots = Array.CreateInstance(lootType, 1);
			loots.SetValue(loot, 0);
			// NonPublic | Instance is needed because the loots field is private.
			typeof(InstantiateItem).GetField("loots", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(inst, loots);
			w.Settle();
			model.Break();
			// A second blow before the barrel is gone breaks nothing more.
			model.Break();
			w.Do("wait 0.1");
			Assert.Equal(dropped, UnityEngine.Object.FindObjectsOfType(typeof(Objet)).Cast<Objet>().Count(o => o.nameSystem == "coin" && o.gameObject.activeInHierarchy));
			World.NoErrors();
		}
	}

	[Fact]
	public void ArenaWaveSpawnsItsMonstersOnceThePlayerIsIn()
	{
		using (World w = World.NewGame())
		{
			// Both mode triggers are registered before the arena activates.
			World.AddTrigger(new GameObject("Mode hub"));
			World.AddTrigger(new GameObject("Mode arene"));
			GameObject monster = new GameObject("Goule");
			// The monster starts inactive, so its activation shows that the wave spawned it.
			monster.SetActive(false);
			GameObject go = Prefabs.Root("Arene");
			Arena arena = go.AddComponent<Arena>();
			arena.guard = new GameObject("Garde");
			arena.toglodoteScore = new GameObject("Toglodote");
			// waveSequence {0} points at the single wave stored below.
			arena.waveSequence = new[] { 0 };
			// The wave as the scene holds it: its serialized (private) entries.
			Type waveType = typeof(Arena).GetNestedType("ArenaWave", BindingFlags.NonPublic);
			object wave = Activator.CreateInstance(waveType, true);
			waveType.GetField("monsters").SetValue(wave, new[] { monster });
			waveType.GetField("reward").SetValue(wave, new GameObject[0]);
			Array waves = Array.CreateInstance(waveType, 1);
			waves.SetValue(wave, 0);
			typeof(Arena).GetField("waves", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(arena, waves);
			w.Settle();
			// The arena is activated only after its private waves are set by reflection.
			go.SetActive(true);
			w.Do("wait 1.5");
			Assert.True(monster.activeSelf);
			// monstersLeft is read from the same wave object placed in the array; 1 matches its
			// single monster.
			Assert.Equal(1, (int)waveType.GetField("monstersLeft").GetValue(wave));
			// totalTime.z is expected at 1 or more after the 1.5 s wait.
			Assert.True(arena.totalTime.z >= 1);
			World.NoErrors();
		}
	}

	[Fact]
	public void EndOfGameRollsTheCreditsUntilMainMenu()
	{
		using (World w = World.NewGame())
		{
			StaticVariables.EndOfGame(0);
			w.Do("wait 0.1");
			float y = Host.Find("Thank you for playing").rect.y;
			Assert.StartsWith("Program", Host.Find("Thank you for playing").text);
			w.Do("wait 1");
			// The credits text must move up: its rect.y after 1 s is below the value read at 0.1
			// s.
			Assert.True(Host.Find("Thank you for playing").rect.y < y);
			// During the credits, the player's cb and Inventory components are expected to be
			// disabled.
			Assert.False(w.Of<cb>().enabled);
			Assert.False(w.Of<Inventory>().enabled);
			World.NoErrors();
			// NoErrors runs before leaving. Escape, then a click on "Main menu", then 2 s of
			// waiting should load the MainMenu scene.
			w.Do("key Escape");
			w.Do("wait 1");
			w.Do("click Main menu");
			w.Do("wait 2");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.True(w.Shows("New game"));
		}
	}

	[Fact]
	public void CreditsAreInFrenchWithTheFrenchSetting()
	{
		using (World w = World.NewGame())
		{
			// Language 1 is set before EndOfGame, so the credits are built with the French title.
			PlayerPrefs.SetInt("Language", 1);
			StaticVariables.EndOfGame(0);
			w.Do("wait 0.1");
			Assert.StartsWith("Program", Host.Find("Merci d'avoir joué").text);
			World.NoErrors();
		}
	}
}
