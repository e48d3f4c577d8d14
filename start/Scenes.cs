// The scenes that the game loads by name, as the start program builds them: the title scene
// ("MainMenu") and the two levels where a game starts ("Sorcerer_SalleBossWLB" for a new game,
// "arena_base" for the arena). Each holds only the objects that the code needs to start there.
using UnityEngine;

public static class Scenes
{
	/// <summary>A fresh start: the engine forgets everything, the preferences are read again from
	/// their file, the prefabs and scenes are registered and the title scene is loaded.</summary>
	public static void Boot()
	{
		Engine.Reset();
		PlayerPrefs.Reload();
		Prefabs.Build();
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("Sorcerer_SalleBossWLB", Level);
		Engine.RegisterScene("arena_base", Level);
		Engine.LoadSceneNow("MainMenu");
	}

	/// <summary>The title: the menu (its opening animation plays once its Start has waited) and the
	/// music, which stays for the level that the menu starts.</summary>
	static void MainMenu()
	{
		Prefabs.Menu(false).SetActive(true);
		Prefabs.Music().SetActive(true);
	}

	/// <summary>A level as far as the code needs it: the spawner, which makes the floor, the menu,
	/// the player and the music from its prefabs when they are not there yet.</summary>
	static void Level()
	{
		GameObject go = Prefabs.Root("Spawner");
		go.transform.position = new Vector3(0f, 1f, 0f);
		// The spawner's marker in the editor, which its Start destroys.
		Prefabs.Child(go, "SpawnerMarker");
		var spawner = go.AddComponent<Spawner>();
		spawner.playerPrefab = Prefabs.Player;
		spawner.music = Prefabs.MusicPrefab;
		spawner.mainMenu = Prefabs.MenuPrefab;
		spawner.steamAPI = Prefabs.SteamAPI;
		spawner.chapeauToEquip = Prefabs.Hat;
		spawner.tenueToEquip = Prefabs.Outfit;
		go.SetActive(true);
	}
}
