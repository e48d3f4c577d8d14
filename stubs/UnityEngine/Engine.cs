// Stand-in for the Unity player loop, run headless by a host (start/ or the tests): Engine.Step() runs
// one frame: Awake/OnEnable/Main/Start, FixedUpdate and the physics step's contact messages, Update,
// coroutines and Invoke, LateUpdate, OnGUI, end-of-frame coroutines, then destroys and scene loads.
// Time is simulated: each frame lasts FrameLength seconds. An exception in one callback is logged and
// the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame advances game time by this fixed amount (scaled by Time.timeScale), however
		/// long the frame takes to run; in Unity, deltaTime follows the measured length of each
		/// frame.
		/// </summary>
		public const float FrameLength = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		internal static string activeScene = "";
		internal static int activeSceneIndex;

		/// <summary>Quit was asked by the game (Application.Quit).</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Registers a scene: the builder makes the objects the scene starts with.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Forgets every object, coroutine and setting of the running game (a fresh start).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.destroyed = true;
			objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); scenes.Clear();
			pendingScene = null; activeScene = ""; QuitRequested = false;
			Time.Reset(); Input.Reset(); GUI.ResetState(); Resources.Clear(); Physics.Reset();
		}

		/// <summary>Loads a registered scene at once, as the player does at launch.</summary>
		public static void LoadSceneNow(string name)
		{
			foreach (GameObject go in objects.Where(g => !g.transform.root.gameObject.keptOnLoad).ToList())
				if (go.transform.parent == null) DestroyNow(go);
			activeScene = name;
			activeSceneIndex = scenes.Keys.ToList().IndexOf(name);
			Time.LevelLoaded();
			Action build;
			if (scenes.TryGetValue(name, out build)) build();
			else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, whatever Time.fixedDeltaTime holds.
			// Unity runs it zero or more times a frame, so that fixed steps keep pace with
			// fixedDeltaTime of game time.
			ForEachBehaviour("FixedUpdate");
			Physics.Contacts();
			ResumeCoroutines(Wait.FixedUpdate);
			ForEachBehaviour("Update");
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToList())
					if (c is Animator a) a.Tick();
					else if (c is AI.NavMeshAgent agent) agent.Tick();
			ResumeCoroutines(Wait.Frame);
			RunInvokes();
			ForEachBehaviour("LateUpdate");
			GUI.BeginFrame();
			// Each started script's OnGUI is called once per frame here. Unity calls OnGUI once
			// per GUI event, which means at least a layout pass and a repaint pass every frame,
			// plus one call for each input event.
			foreach (MonoBehaviour mb in LiveBehaviours().OrderBy(m => GUI.DepthOf(m)))
				if (mb.started && FindMethod(mb.GetType(), "OnGUI", 0) != null) { GUI.current = mb; GUI.tooltip = ""; CallByName(mb, "OnGUI", null); }
			GUI.EndFrame();
			ResumeCoroutines(Wait.EndOfFrame);
			RunDestroys();
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadSceneNow(name);
				foreach (MonoBehaviour mb in LiveBehaviours()) CallByName(mb, "OnLevelWasLoaded", activeSceneIndex);
			}
		}

		/// <summary>Runs frames for that many seconds of game time (unscaled).</summary>
		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds && !QuitRequested; t += FrameLength) Step();
		}

		// ---- objects ----

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Unregister(GameObject go) { objects.Remove(go); }

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour mb && !mb.destroyed && mb.enabledValue) list.Add(mb);
			return list;
		}

		internal static void Added(Component c)
		{
			if (c.GetType().Assembly != typeof(Object).Assembly) SerializedDefaults(c, 0);
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy && !c.gameObject.isAsset) Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			CallByName(mb, "Awake", null);
			// Not when Awake has deactivated the object, disabled the script or destroyed it.
			if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) CallByName(mb, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				if (!ActiveUpTo(t, go)) continue;
				foreach (Component c in t.gameObject.components.ToList())
				{
					if (!(c is MonoBehaviour mb)) continue;
					if (nowActive && !mb.awoken) Awaken(mb);
					else if (mb.enabledValue) CallByName(mb, nowActive ? "OnEnable" : "OnDisable", null);
				}
				if (!nowActive) StopCoroutines(c => c.owner.gameObject == t.gameObject);
			}
		}

		/// <summary>Whether every object from t up to (not counting) the changed one is active itself.</summary>
		static bool ActiveUpTo(Transform t, GameObject changed)
		{
			for (; t.gameObject != changed; t = t.parent) if (!t.gameObject.activeSelfValue) return false;
			return true;
		}

		/// <summary>Start for the scripts that have not started yet: those of the scene first, then those kept from the scene before.
		/// A UnityScript class runs its Main (the code outside its functions) just before.</summary>
		static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours().OrderBy(m => m.transform.root.gameObject.keptOnLoad))
			{
				if (mb.started) continue;
				mb.started = true;
				CallByName(mb, "Main", null);
				CallByName(mb, "Start", null);
			}
		}

		static void ForEachBehaviour(string method)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy) CallByName(mb, method, null);
		}

		internal static void ScheduleDestroy(Object obj, float t) { pendingDestroy.Add((obj, Time.time + t)); }

		static void RunDestroys()
		{
			foreach (var d in pendingDestroy.ToList())
				if (d.time <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c) { DestroyComponent(c); c.gameObject?.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
			{
				if (mb.enabledValue && mb.gameObject.activeInHierarchy) CallByName(mb, "OnDisable", null);
				CallByName(mb, "OnDestroy", null);
			}
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		/// <summary>What the engine's serializer gives a new script: empty arrays, lists and strings, and an
		/// instance of each [Serializable] class, where the fields it serializes are still null.</summary>
		static void SerializedDefaults(object target, int depth)
		{
			if (depth > 7) return;
			for (Type t = target.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute), true)) continue;
					Type ft = f.FieldType;
					if (typeof(Object).IsAssignableFrom(ft)) continue;
					object current = f.GetValue(target);
					if (current != null)
					{
						// An instance the script made itself is serialized too: its null fields get filled.
						if (SerializedClass(ft)) SerializedDefaults(current, depth + 1);
						continue;
					}
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1 && Serializable(ft.GetElementType())) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serializable(ft.GetGenericArguments()[0])) f.SetValue(target, Activator.CreateInstance(ft));
					else if (SerializedClass(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(ft);
						f.SetValue(target, value);
						SerializedDefaults(value, depth + 1);
					}
				}
		}

		/// <summary>A [Serializable] class of the game's (not an array, a generic or a framework type).</summary>
		static bool SerializedClass(Type t)
		{
			return t.IsClass && !t.IsArray && !t.IsGenericType && t.IsSerializable && t.Assembly != typeof(object).Assembly;
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable && !t.IsGenericType && t.Assembly != typeof(object).Assembly || t.IsValueType && t.Assembly == typeof(Object).Assembly;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyHierarchy(source, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			Transform tr = copy.transform;
			if (parent != null) tr.SetParent(parent, false);
			if (position.HasValue) tr.position = position.Value;
			if (rotation.HasValue) tr.rotation = rotation.Value;
			if (copy.activeInHierarchy)
				foreach (Transform t in tr.SelfAndDescendants().ToList())
					if (t.gameObject.activeInHierarchy)
						foreach (Component c in t.gameObject.components.ToList())
							if (c is MonoBehaviour mb) Awaken(mb);
			return (Object)map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag; copy.layer = source.layer; copy.activeSelfValue = source.activeSelfValue;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = copy;
				copy.components.Add(nc);
				map[c] = nc;
				if (c is Behaviour b) ((Behaviour)nc).enabledValue = b.enabledValue;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			CopySerialized(from, to, from.GetType().Assembly == typeof(Object).Assembly, map);
		}

		/// <summary>Copies what the engine serializes: all the state of one of its own components, and of a script
		/// or a [Serializable] class the public and [SerializeField] fields of a type that it serializes. The other
		/// fields keep what the copy's own initializers gave them.</summary>
		static void CopySerialized(object from, object to, bool engineState, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engineState && (!f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute), true) || !SerializedField(f.FieldType))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), engineState, map));
				}
		}

		/// <summary>A field type that the engine serializes in a script: a single value of it, or a one-dimensional
		/// array or List of such values (the engine's own classes, AnimationCurve or GUIStyle, count too).</summary>
		static bool SerializedField(Type ft)
		{
			if (ft.IsArray) ft = ft.GetArrayRank() == 1 ? ft.GetElementType() : typeof(object);
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) ft = ft.GetGenericArguments()[0];
			return Serializable(ft) || ft.Namespace == "UnityEngine";
		}

		static object CopyValue(object value, bool engineState, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			object mapped;
			if (value is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
			if (value is Array arr)
			{
				var na = (Array)arr.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), engineState, map), i);
				return na;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CopyValue(item, engineState, map));
				return list;
			}
			// The engine's own classes, and what its components' state holds that it does not serialize, are shared.
			if (type.IsValueType || !type.IsSerializable || type.Assembly == typeof(Object).Assembly) return value;
			object copy = Activator.CreateInstance(type, true);
			CopySerialized(value, copy, engineState, map);
			return copy;
		}

		// ---- messages by name ----

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition);
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a script's method by name, with the value when it takes one; an IEnumerator result runs as a coroutine.</summary>
		internal static bool CallByName(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			object[] args = null;
			if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value) || IsConvertible(value, m.GetParameters()[0].ParameterType)))
				args = new[] { value == null ? null : ConvertArg(value, m.GetParameters()[0].ParameterType) };
			else m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator e) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
			return true;
		}

		static bool IsConvertible(object value, Type t) { return value is IConvertible && t.IsPrimitive; }
		static object ConvertArg(object value, Type t) { return t.IsInstanceOfType(value) ? value : Convert.ChangeType(value, t); }

		public static void LogException(Exception ex)
		{
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		internal static bool IsNamed(Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name) return true;
			return false;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// ---- coroutines ----

		internal enum Wait { Frame, FixedUpdate, EndOfFrame }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) { StopCoroutines(c => c.owner == owner && which(c)); }

		static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.Where(which).ToList()) { co.done = true; coroutines.Remove(co); }
		}

		static void ResumeCoroutines(Wait phase)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
				if (co.waitPhase != phase || co.startFrame == Time.frameCount && phase == Wait.Frame) continue;
				if (co.waitUntil > (co.realtime ? Time.realtimeSinceStartup : Time.time)) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			co.startFrame = Time.frameCount;
			co.waitUntil = 0f; co.waitFor = null; co.waitPhase = Wait.Frame; co.realtime = false;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); more = false; co.stack.Clear(); break; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds ws) co.waitUntil = Time.time + ws.seconds;
				else if (y is WaitForSecondsRealtime wr) { co.waitUntil = Time.realtimeSinceStartup + wr.seconds; co.realtime = true; }
				else if (y is WaitForEndOfFrame) co.waitPhase = Wait.EndOfFrame;
				else if (y is WaitForFixedUpdate) co.waitPhase = Wait.FixedUpdate;
				else if (y is Coroutine other) co.waitFor = other;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		// ---- Invoke ----

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToList())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				if (!i.owner.destroyed) CallByName(i.owner, i.method, null);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, realtime;
		internal float waitUntil;
		internal Coroutine waitFor;
		internal Engine.Wait waitPhase;
		internal int startFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public static class Time
	{
		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float fixedDeltaTime { get; set; } = Engine.FrameLength;
		public static float timeScale { get; set; } = 1f;
		static float levelLoadTime;

		internal static void Reset() { frameCount = 0; time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0f; timeScale = 1f; }

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameLength;
			// Real time here only counts simulated frames, not the wall clock as in Unity.
			// WaitForSecondsRealtime therefore waits a set number of frames, unaffected by
			// timeScale, however fast the host runs them.
			realtimeSinceStartup += Engine.FrameLength;
			deltaTime = Engine.FrameLength * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded() { levelLoadTime = time; }
	}
}
