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

	public void Dispose()
	{
		Engine.Reset();
		Directory.SetCurrentDirectory(home);
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
