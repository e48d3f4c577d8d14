// The prefabs that the scenes hold (the player, the menu, the music, the STEAM API object, the
// status effects, the starting hat and outfit) and the builders of the scene objects made the same
// way. Prefabs are assets: out of the scene, copied by Instantiate. The hat and the outfit are also
// registered as Resources under "Stuff/<fileName>", so a saved inventory loads them back.
using UnityEngine;

public static class Prefabs
{
	public static GameObject Player, MenuPrefab, MusicPrefab, SteamAPI, Hat, Outfit;
	static GameObject poisonEffect, stunEffect, bloodCube, xpCube, hairShort, hairCut;
	static Transform[] hairStyles;

	/// <summary>Makes every prefab once per start.</summary>
	public static void Build()
	{
		poisonEffect = Asset(Root("PoisonEffect"));
		stunEffect = Asset(Root("StunEffect"));
		bloodCube = Asset(Cube("BloodCube"));
		// The experience cubes fly to the player and give it their point (XP).
		xpCube = Cube("XPCube");
		xpCube.AddComponent<XP>();
		xpCube = Asset(xpCube);
		hairShort = Asset(Shown(Root("Coiffure_longue")));
		hairCut = Asset(Shown(Root("Coiffure_coupee")));
		// The styles that a mirror cycles through (ChangeApparencePlayer): the long hair and the cut one.
		hairStyles = new[] { Asset(Hair(Root("CoiffureLongue"), hairShort)).transform, Asset(Hair(Root("CoiffureCoupee"), hairCut)).transform };
		Hat = Item("StartingHat", ObjetType.Helmet, "Hat", "Chapeau", 0.5f);
		Outfit = Item("StartingOutfit", ObjetType.Torso, "Outfit", "Tenue", 2f);
		Resources.Register("Stuff/StartingHat", Hat);
		Resources.Register("Stuff/StartingOutfit", Outfit);
		Player = Asset(BuildPlayer());
		MenuPrefab = Asset(Menu(true));
		MusicPrefab = Asset(Music());
		GameObject steam = Root("STEAM API");
		steam.AddComponent<SteamManager>();
		SteamAPI = Asset(steam);
	}

	// ---- building blocks ----

	/// <summary>A new root object, inactive while it is built: its scripts wake when it is put in
	/// the scene with SetActive(true), or never if it becomes an asset.</summary>
	public static GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject Asset(GameObject go)
	{
		Resources.MarkAsset(go);
		go.SetActive(true);
		return go;
	}

	/// <summary>A blank mesh shown by a renderer.</summary>
	static GameObject Shown(GameObject go)
	{
		go.AddComponent<MeshFilter>().sharedMesh = (Mesh)Art.Blank(typeof(Mesh), go.name);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A small cube that a creature throws out (blood, experience): shown, with a body that
	/// the code pushes and a collider that it keeps from hitting the creature.</summary>
	static GameObject Cube(string name)
	{
		GameObject go = Shown(Root(name));
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		// On the "Ignore Raycast" layer: the cubes never stop the player's aim or blows.
		go.layer = 2;
		return go;
	}

	static Camera Cam(GameObject go)
	{
		return go.AddComponent<Camera>();
	}

	// ---- the menu and the music ----

	/// <summary>The "MainMenu" object: the title menu, or the in-game one (shown by Escape) that
	/// the level's Spawner makes. Its Animator slides the menu in ("Display") and out ("Hide") in
	/// unscaled time, as the menu pauses the game while it shows.</summary>
	public static GameObject Menu(bool inGame)
	{
		GameObject go = Root("MainMenu");
		go.AddComponent<AudioSource>();
		MainMenu menu = Art.Fill(go.AddComponent<MainMenu>(), ("imageTitre", 2), ("steamLogo", 2), ("squares", 16), ("hfCaseTextures", 2), ("squaresBlueHF", 3));
		menu.inGame = inGame;
		menu.displayed = false;
		menu.playerToInst = Player;
		go.AddComponent<Timer>();
		go.AddComponent<SaveLoad>();
		// The menu's sound (an achievement) plays on the menu itself, which must not leave
		// with it.
		Art.Fill(go.AddComponent<Son>()).timeBeforeDestroy = 0f;
		var animator = go.AddComponent<Animator>();
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		animator.clips["Display"] = Slide(0f, 100f);
		animator.clips["Hide"] = Slide(100f, 0f);
		go.AddComponent<CInputSetup>();
		return go;
	}

	/// <summary>The three progress values of the menu going from one end to the other in half a second.</summary>
	static AnimationClip Slide(float from, float to)
	{
		var clip = new AnimationClip { length = 0.5f };
		foreach (string field in new[] { "animMenuVerticaleProgress", "animMenuHorizontaleProgress", "animBarresHorizontalesProgress" })
			clip.curves.Add((typeof(MainMenu), field, new AnimationCurve(new Keyframe(0f, from), new Keyframe(0.5f, to))));
		return clip;
	}

	/// <summary>"- Music": the menu's music, kept from the title into the level. musicLevels is
	/// indexed by the level table of Music.Start (0 to 11).</summary>
	public static GameObject Music()
	{
		GameObject go = Root("- Music");
		go.AddComponent<AudioSource>();
		Art.Fill(go.AddComponent<Music>(), ("musicLevels", 12), ("musiquesAuberge", 1)).onMenu = true;
		return go;
	}

	// ---- items ----

	/// <summary>A piece of clothing lying in the world, ready to be picked up and worn.</summary>
	static GameObject Item(string fileName, ObjetType type, string nameEn, string nameFr, float weight)
	{
		GameObject go = Shown(Root(fileName));
		go.tag = "PickUp";
		go.AddComponent<Rigidbody>();
		// Items have a physic material of their own (Objet.Start warns about those left with the
		// default one).
		go.AddComponent<BoxCollider>().material = new PhysicMaterial { name = "Cloth" };
		Objet objet = go.AddComponent<Objet>();
		objet.nameSystem = fileName;
		objet.fileName = fileName;
		objet.objetType = type;
		objet.skillLinked = SkillEnum.SansArmure;
		objet.names = new[] { nameEn, nameFr };
		objet.description = new[] { "", "" };
		objet.poids = weight;
		objet.image = new Texture2D(1, 1) { name = fileName };
		objet.showHair = true;
		return Asset(go);
	}

	// ---- the player ----

	/// <summary>A hair style as the head wears it: its mesh, and the variants that a hat switches it
	/// to (0 whole, 1 cut).</summary>
	static GameObject Hair(GameObject go, GameObject whole)
	{
		Shown(go).AddComponent<BindMeshToModele3D>().variantes = new[] { whole, hairCut };
		return go;
	}

	/// <summary>The player as the scripts find it: tag Player, its components, and the children
	/// looked up by name (cameras, body parts, the quest log and the map).</summary>
	static GameObject BuildPlayer()
	{
		GameObject go = Root("Player");
		go.tag = "Player";
		// The player's layer, which the creatures' sight and the player's own rays skip. Its
		// children have no collider but the water detector's (below); what it holds or wears is
		// put on its own layer by the code.
		go.layer = 8;
		go.AddComponent<Rigidbody>().freezeRotation = true;
		go.AddComponent<CapsuleCollider>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Timer>();
		go.AddComponent<Switches>();

		// The cameras: first person (with the grab helper and the image effects), the sky and
		// the always-drawn cameras that follow it, third person and the equipment view.
		GameObject cam = Child(go, "CameraPlayer");
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0f, 0.82f, 0f);
		Camera camera = Cam(cam);
		cam.AddComponent<CameraPlayer>();
		cam.AddComponent<DragRigidbody>().cam = camera;
		cam.AddComponent<Grayscale>();
		cam.AddComponent<ScreenSpaceAmbientObscurance>();
		cam.AddComponent<VignetteAndChromaticAberration>();
		cam.AddComponent<PostProcessingBehaviour>();
		Cam(Child(cam, "CamSky"));
		Cam(Child(cam, "CamAlwaysDraw"));
		Cam(Child(Child(go, "CameraThird"), "Camera"));
		Cam(Child(go, "CameraEquipement"));

		// The body: head with its hair, outfit, arms (the arm mesh first, then the weapon
		// trail) and legs.
		GameObject tete = Shown(Child(go, "Tete"));
		Hair(Child(tete, "Coiffure"), hairShort);
		Shown(Child(go, "Tenue"));
		GameObject brasD = Child(go, "BrasDroit");
		Shown(Child(brasD, "Bras"));
		Child(brasD, "Trail").AddComponent<TrailRenderer>();
		Shown(Child(Child(go, "BrasGauche"), "Bras"));
		Shown(Child(go, "JambeD"));
		Shown(Child(go, "JambeG"));
		// The animated parts: the head (its animator is turned on for the death, off for the
		// respawn), the arms (attacks, weapons) and legs (walking).
		foreach (string part in new[] { "Tete", "BrasDroit", "BrasGauche", "JambeD", "JambeG" })
			go.transform.Find(part).gameObject.AddComponent<Animator>();

		// The quest log and the map are books kept in their own slots of the inventory, shown when
		// their slot is hovered (the quest log's pages are InfoQuest's, the map's page a blank
		// texture); they are never in the world, so they stay inactive (and keep their names,
		// which Objet.Awake would change).
		GameObject questLog = Child(go, "QuestLog");
		questLog.SetActive(false);
		Objet log = questLog.AddComponent<Objet>();
		log.names = new[] { "Quest log", "Journal de quêtes" };
		log.image = new Texture2D(1, 1) { name = "QuestLog" };
		GameObject map = Child(go, "Map");
		map.SetActive(false);
		Objet mapObjet = map.AddComponent<Objet>();
		mapObjet.names = new[] { "Map", "Carte" };
		mapObjet.image = new Texture2D(1, 1) { name = "Map" };
		mapObjet.text.enabled = true;
		mapObjet.text.texture = (Texture2D)Art.Blank(typeof(Texture2D), "MapPage");

		var water = Child(go, "InWaterDetector");
		// On "Ignore Raycast": the player's Use ray down does not stop on it.
		water.layer = 2;
		water.AddComponent<SphereCollider>().isTrigger = true;
		var detector = water.AddComponent<InWaterDetector>();
		detector.detectIn = true;
		detector.detectUnder = true;

		Stats stats = Art.Fill(go.AddComponent<Stats>(), ("squares", 2), ("lifeManaTextures", 9));
		// The player's bases are left at 0 for Awake to raise them to 4; Spawner then sets the
		// ones that the answers to the questions give.
		stats.force.bBase = stats.dex.bBase = stats.agi.bBase = stats.magie.bBase = 0;
		stats.poisonEffect = poisonEffect;
		stats.stunEffect = stunEffect;
		stats.bloodCube = bloodCube;
		stats.xpCube = xpCube;
		Art.Fill(go.AddComponent<Inventory>(), ("flechesLivre", 2), ("diversesIcones", 2), ("backgroundImages", 8), ("backgroundSkillPerArraySize", 8),
			("squares", 3), ("squaresTransp", 13), ("squaresVente", 4), ("imageEquip", 8), ("infosIcon", 21), ("infosIconStat", 6))
			.craftReceipes = new[] { Recipe(Outfit, Hat) };
		// Equipement's art (face, body and arm textures) is optional: the code keeps the meshes'
		// own textures when it is not set.
		go.AddComponent<Equipement>();
		// What the inventory crafts is made here and goes straight into the inventory.
		go.AddComponent<InstantiateItem>().pickedUpByPlayer = true;
		Art.Fill(go.AddComponent<Deplacement>()).enabled = false;
		Art.Fill(go.AddComponent<cb>(), ("viseurs", 5), ("viseursSpec", 4)).enabled = false;
		go.AddComponent<SaveLoad>();
		Art.Fill(go.AddComponent<InfoQuest>()).questLog.enabled = true;
		Art.Fill(go.AddComponent<OnScreenMessage>());
		// Every sound list has at least one clip, as the code draws from them at random; the
		// indexed ones are as long as the code indexes them. playThenDestroy stays empty: it
		// makes an object that plays that sound and destroys itself.
		AudioPlayer audioPlayer = Art.Fill(go.AddComponent<AudioPlayer>(), 1, ("attaqueSon", 3), ("crochetage", 3), ("computer", 2), ("space", 2), ("speech", 20), ("UI", 9), ("steps", 21));
		audioPlayer.playThenDestroy = null;
		// soundGo: the object that a voice or a sound is spawned on; its Son plays as it starts
		// and goes when the clip is over.
		GameObject soundGo = Root("AudioSon");
		soundGo.AddComponent<AudioSource>();
		Art.Fill(soundGo.AddComponent<Son>()).rightAway = true;
		audioPlayer.soundGo = Asset(soundGo);
		go.AddComponent<Console>();
		Art.Fill(go.AddComponent<Crochetage>(), ("squares", 3), ("tAirPistonPiques", 3));
		go.AddComponent<AnimatorManager>();
		go.AddComponent<ChangeApparencePlayer>().coiffures = hairStyles;
		return go;
	}

	/// <summary>The inventory's recipe: one of an item made into one of another.</summary>
	static Inventory.CraftingReceipe Recipe(GameObject needed, GameObject gained)
	{
		var recipe = new Inventory.CraftingReceipe();
		recipe.needed = new[] { new Inventory.CraftingReceipe.CraftingIngredient { prefab = needed } };
		recipe.gained = new[] { new Inventory.CraftingReceipe.CraftingIngredient { prefab = gained } };
		return recipe;
	}
}
