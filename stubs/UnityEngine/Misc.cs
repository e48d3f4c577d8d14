// Stand-in for the rest of UnityEngine that the scripts call: Application, Debug (to the host's log),
// Resources (text assets from the main code's Resources folder, blank art, prefabs the host registers),
// PlayerPrefs (kept in a file in the working directory), Animator (keeps its parameters; clips the host
// gives it drive values over time), quality and render settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return Engine.activeScene; } }
		public static SystemLanguage systemLanguage
		{
			// Only French or English comes back here, picked from the LANG environment variable,
			// where Unity reports the operating system's language from its full list.
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English; }
		}
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// The address is only logged, where Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		static readonly List<string> log = new List<string>();

		/// <summary>Takes the lines logged since the last call.</summary>
		public static List<string> TakeLog() { var l = log.ToList(); log.Clear(); return l; }

		public static void Log(object message) { log.Add(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The context is dropped here; in Unity it picks the object the editor highlights for the
		/// message.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { log.Add("Warning: " + message); }
		public static void LogError(object message) { log.Add("Error: " + message); }
		/// <summary>
		/// These draw nothing and Break does not pause, where Unity draws the lines in the Scene
		/// view and pauses the editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>The host registers a prefab (or other asset) under the path the code loads it by.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) MarkAsset(go);
			registered[path] = asset;
		}

		/// <summary>Makes a GameObject hierarchy an asset: out of the scene, not run, only copied by Instantiate.</summary>
		public static GameObject MarkAsset(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants()) { t.gameObject.isAsset = true; Engine.Unregister(t.gameObject); }
			return go;
		}

		internal static void Clear() { registered.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			Object found;
			if (registered.TryGetValue(path, out found)) return type.IsInstanceOfType(found) ? found : null;
			Stream s = Assembly.GetEntryAssembly() == null ? null : FindText(path);
			if (s != null && (type == typeof(Object) || type == typeof(TextAsset)))
				using (var reader = new StreamReader(s)) return new TextAsset(reader.ReadToEnd()) { name = Path.GetFileName(path) };
			return null;
		}

		static Stream FindText(string path)
		{
			// Only embedded resources ending in .txt are found, where Unity also loads .json,
			// .bytes, .csv, .xml and other text files as a TextAsset.
			string suffix = ".Resources." + path.Replace('/', '.') + ".txt";
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				string name = a.GetManifestResourceNames().FirstOrDefault(n => ("." + n).EndsWith(suffix, StringComparison.Ordinal));
				if (name != null) return a.GetManifestResourceStream(name);
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>The file the preferences are kept in, in the working directory.</summary>
		public static string FilePath = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('=');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}

		/// <summary>Forgets the values in memory; the next read takes them from the file.</summary>
		public static void Reload() { values = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v; float r; return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		/// <summary>
		/// Save does nothing because every Set above already rewrites the file; Unity keeps changes
		/// in memory until Save or quit.
		/// </summary>
		public static void Save() { }
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
	}

	/// <summary>An animation clip as the host gives it: while it plays it sets a float field of a component over time.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public List<(Type component, string field, AnimationCurve curve)> curves = new List<(Type, string, AnimationCurve)>();
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			// Keys are joined linearly here, where Unity interpolates with each key's tangents, so
			// the same keys give a smoother curve there.
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public AnimatorUpdateMode updateMode { get; set; }
		public float speed { get; set; } = 1f;

		/// <summary>Clips by state name, played by Play or by a trigger of the same name.</summary>
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip playing;
		float playTime;

		/// <summary>The controller's parameters: no controller asset is loaded here, so it has none.</summary>
		public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }


		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetInteger(string name, int value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public void SetTrigger(string name) { values[name] = true; AnimationClip c; if (clips.TryGetValue(name, out c)) Start(c); }
		public void Play(string stateName) { AnimationClip c; if (clips.TryGetValue(stateName, out c)) Start(c); }
		/// <summary>
		/// The layer and normalizedTime are ignored and the clip starts at time zero, where Unity
		/// starts the state at the given point.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }

		void Start(AnimationClip c) { playing = c; playTime = 0f; Sample(); }

		internal void Tick()
		{
			if (playing == null || !isActiveAndEnabled) return;
			playTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			Sample();
			if (playTime >= playing.length) playing = null;
		}

		void Sample()
		{
			foreach (var c in playing.curves)
			{
				Component target = GetComponent(c.component);
				FieldInfo f = c.component.GetField(c.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (target == null || f == null) continue;
				float v = c.curve.Evaluate(Mathf.Min(playTime, playing.length));
				f.SetValue(target, f.FieldType == typeof(int) ? (object)(int)v : v);
			}
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static float shadowDistance { get; set; } = 150f;
	}

	public static class RenderSettings
	{
		public static float ambientIntensity { get; set; } = 1f;
		public static Color ambientLight { get; set; } = Color.gray;
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Material skybox { get; set; }
	}

	public class TerrainData : Object
	{
		public float[,,] alphamaps = new float[1, 1, 1];
		public int alphamapWidth { get { return alphamaps.GetLength(1); } }
		public int alphamapHeight { get { return alphamaps.GetLength(0); } }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// The whole array comes back whatever region is asked for, where Unity returns only the
		/// height by width block at x, y.
		/// </summary>
		public float[,,] GetAlphamaps(int x, int y, int width, int height) { return alphamaps; }
	}

	public class Terrain : Component
	{
		public TerrainData terrainData { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene, buildIndex = Engine.activeSceneIndex }; }
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}

namespace UnityEngine.UI
{
	/// <summary>A uGUI text element: it keeps its text.</summary>
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.Scripting
{
	[AttributeUsage(AttributeTargets.All)] public sealed class PreserveAttribute : Attribute { }
}
