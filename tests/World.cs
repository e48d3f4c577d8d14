// The game as the start program builds it, in a folder of its own (Saves/ and PlayerPrefs.txt land
// there), driven by the start program's own commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class World : IDisposable
{
	readonly string home = Directory.GetCurrentDirectory();
	public readonly string Dir;

	// The game's static fields as a new process has them: each world starts from these, as each run of the program does.
	static readonly (FieldInfo field, object value)[] statics = typeof(MainMenu).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly); })
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => (f, f.GetValue(null))).ToArray();

	/// <summary>Starts the program at its title menu, in a new empty folder (or in the given one, to start again where a run left).</summary>
	public World(string dir = null)
	{
		Dir = dir ?? Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Dir);
		Directory.SetCurrentDirectory(Dir);
		foreach (var s in statics) s.field.SetValue(null, s.value);
		Scenes.Boot();
		Engine.Run(1f);
	}

	/// <summary>New game under the name, with the answers to the three questions, until the player stands in the level.</summary>
	public static World NewGame(string name = "Bob", int q0 = 0, int q1 = 1, int q2 = 2)
	{
		var w = new World();
		w.Do("click New game");
		w.Do("type " + name);
		foreach (int q in new[] { q0, q1, q2 }) { w.Do("click q" + q); w.Do("click >"); }
		w.Do("click Hell yeah");
		w.Do("wait 2");
		return w;
	}

	/// <summary>One command of the start program; it must be understood.</summary>
	public void Do(string command)
	{
		string error = Host.Command(command);
		Assert.True(error == null, command + ": " + error);
	}

	public bool Shows(string text) { return GUI.Drawn.Any(e => e.text.Contains(text)); }

	public GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	public T Of<T>() where T : Component { return Player.GetComponent<T>(); }

	/// <summary>Asserts that no exception was caught in a callback ("Error" line) since the log was last read.</summary>
	public static void NoErrors() { Assert.DoesNotContain(Debug.TakeLog(), l => l.StartsWith("Error")); }

	/// <summary>Lets the new objects start (Trigger.Start waits 0.3 s before Init), then forgets the log so far.</summary>
	public void Settle()
	{
		Do("wait 0.6");
		Debug.TakeLog();
	}

	/// <summary>The centre of a drawn control, as the start program's commands take a point.</summary>
	public static string Center(Rect r) { return FormattableString.Invariant($"{r.x + r.width / 2f} {r.y + r.height / 2f}"); }

	/// <summary>The point one unit in front of the player's camera, where the Use key reaches.</summary>
	public Vector3 Front()
	{
		Transform cam = Player.transform.Find("CameraPlayer");
		return cam.position + cam.forward;
	}

	/// <summary>An object with a collider (a door-sized panel) in front of the player's camera, its centre at that
	/// distance, as a scene holds it; or inactive, to be filled before it starts.</summary>
	public GameObject Ahead(string name, string tag, float distance = 1f, bool active = true)
	{
		Transform cam = Player.transform.Find("CameraPlayer");
		var go = new GameObject(name);
		go.SetActive(active);
		go.tag = tag;
		go.transform.position = cam.position + cam.forward * distance;
		go.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 0.1f);
		return go;
	}

	/// <summary>An item prefab (out of the scene, as recipes and loots hold them), or one lying in the level;
	/// its collider has a physic material of its own unless told otherwise.</summary>
	public static GameObject Item(string nameSystem, ObjetType type = ObjetType.Misc, float weight = 1f, int stackSize = 0, bool prefab = true, bool material = true)
	{
		GameObject go = Prefabs.Root(nameSystem);
		go.tag = "PickUp";
		go.AddComponent<Rigidbody>();
		BoxCollider collider = go.AddComponent<BoxCollider>();
		if (material) collider.material = new PhysicMaterial { name = "Metal" };
		Objet objet = go.AddComponent<Objet>();
		objet.nameSystem = objet.fileName = nameSystem;
		objet.objetType = type;
		objet.names = new[] { nameSystem, nameSystem };
		objet.description = new[] { "", "" };
		objet.poids = weight;
		objet.stackSize = stackSize;
		objet.image = new Texture2D(1, 1) { name = nameSystem };
		if (prefab) Resources.MarkAsset(go);
		go.SetActive(true);
		return go;
	}

	/// <summary>Copies of the prefab picked up by the player (into that slot, else where the inventory puts them); the last one.</summary>
	public Objet Give(GameObject prefab, int count = 1, int slot = -1)
	{
		Objet objet = null;
		for (int i = 0; i < count; i++)
		{
			objet = UnityEngine.Object.Instantiate(prefab).GetComponent<Objet>();
			Of<Inventory>().PickItem(objet.transform, objet, true, slot);
		}
		return objet;
	}

	/// <summary>A Trigger as a level holds one: with its AudioSource and its three sounds.</summary>
	public static Trigger AddTrigger(GameObject go)
	{
		go.AddComponent<AudioSource>();
		Trigger t = go.AddComponent<Trigger>();
		t.sons = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		return t;
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.SetCurrentDirectory(home);
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
