// Stand-in for Unity's built-in components and assets (physics bodies and colliders, audio, animation,
// renderers, meshes, materials, textures, camera, light, particles): plain objects that keep the values
// the code sets. No rendering, no sound and no physics solving; AddForce adds to the velocity, a played
// source plays for its clip's length, and the physics step sends trigger and collision messages where
// colliders' world bounds overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum LightType { Spot, Directional, Point }
	public enum LightShadows { None, Hard, Soft }
	public enum SystemLanguage { French = 14, English = 10 }

	public class ScriptableObject : Object { }

	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}

	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	/// <summary>A blank texture: art is not loaded here; the pixels that code sets are kept.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Coordinates out of range are always clamped to the edge here, whatever wrapMode says;
		/// Unity repeats them when the wrap mode is Repeat.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		/// <summary>
		/// The given array replaces the pixels as it is, with no check that it holds width * height
		/// colours, unlike Unity, which refuses a wrong size.
		/// </summary>
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}

	public class RenderTexture : Texture { }

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// This always gives a new shader with that name, while Unity returns null when no shader
		/// of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalFloat(string propertyName, float value) { }
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Only the shader, colour, main texture and name are copied, so texture offset and scale
		/// and values from SetFloat start fresh; Unity's copy constructor copies every property.
		/// </summary>
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { properties[propertyName + "_ST"] = offset; if (propertyName == "_MainTex") mainTextureOffset = offset; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + "_Scale"] = scale; if (propertyName == "_MainTex") mainTextureScale = scale; }
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex" || properties.ContainsKey(propertyName); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; }
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 face = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
				for (int k = 0; k < 3; k++) n[triangles[i + k]] += face;
			}
			normals = n.Select(v => v.normalized).ToArray();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Here both names give the one shared mesh; in Unity, reading mesh gives this filter its
		/// own copy of the shared mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material[] mats = { new Material((Shader)null) };
		/// <summary>
		/// Reading material makes no copy for this renderer, so material and sharedMaterial are one
		/// object and a change through either shows in both; Unity gives the renderer its own copy
		/// on first read.
		/// </summary>
		public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }

	public class LineRenderer : Renderer
	{
		public int positionCount { get; set; }
		public Vector3[] positions = new Vector3[0];
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { positionCount = count; Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position)
		{
			// An index past the end grows the array and leaves positionCount as it was; Unity
			// refuses an index outside positionCount.
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
	}

	public class TrailRenderer : Renderer { public float time { get; set; } }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightType type { get; set; } = LightType.Point;
		public LightShadows shadows { get; set; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// This takes the Camera on whatever object FindWithTag returns, enabled or not; Unity's
		/// main is the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
		public Color backgroundColor { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }

		/// <summary>A ray from the camera through a screen point (pinhole camera with the field of view).</summary>
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			var local = new Vector3((pos.x / Screen.width * 2f - 1f) * h * aspect, (pos.y / Screen.height * 2f - 1f) * h, 1f);
			// The ray starts at the camera's position; Unity starts it on the near clip plane.
			return new Ray(transform.position, transform.TransformDirection(local).normalized);
		}
		public Ray ViewportPointToRay(Vector3 pos) { return ScreenPointToRay(new Vector3(pos.x * Screen.width, pos.y * Screen.height, pos.z)); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float time { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public float spread { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		bool playing;
		float playedAt;
		/// <summary>Until the clip's length has passed since Play, in unscaled time (the engine's audio does not follow
		/// timeScale); for ever with loop.</summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Time.realtimeSinceStartup - playedAt < clip.length); } }
		/// <summary>
		/// time is reset here and never moves on during play, unlike Unity, where it follows the
		/// playback position.
		/// </summary>
		public void Play() { playing = clip != null; playedAt = Time.realtimeSinceStartup; time = 0f; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		/// <summary>
		/// Nothing is created or played; Unity makes a temporary object with an audio source that
		/// plays the clip at that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public float startSpeed { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
		public void Clear() { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		/// <summary>
		/// This returns true and reports playing until Stop, even with no clip of that name; Unity
		/// returns false when the animation cannot be played, and isPlaying ends with the clip.
		/// </summary>
		public bool Play(string animationName) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	// ---- physics ----

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		// With none assigned, the engine answers an instance of its default physic material.
		public PhysicMaterial material { get; set; } = new PhysicMaterial { name = "Default" };
		public PhysicMaterial sharedMaterial { get; set; }

		/// <summary>The collider's bounds in world space.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return WorldBounds(center, size); } }
		internal Bounds WorldBounds(Vector3 c, Vector3 s)
		{
			Vector3 ls = transform.lossyScale;
			// Rotation is left out: the box is the scaled size at the transformed centre, while
			// Unity's bounds enclose the rotated box, which is larger when the box is turned.
			return new Bounds(transform.TransformPoint(c), new Vector3(Mathf.Abs(s.x * ls.x), Mathf.Abs(s.y * ls.y), Mathf.Abs(s.z * ls.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { float d = radius * 2f * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Max(Mathf.Abs(transform.lossyScale.y), Mathf.Abs(transform.lossyScale.z))); return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d)); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = new Vector3(radius * 2f, radius * 2f, radius * 2f);
				s[direction] = Mathf.Max(height, radius * 2f);
				Vector3 ls = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x * ls.x), Mathf.Abs(s.y * ls.y), Mathf.Abs(s.z * ls.z)));
			}
		}
	}

	/// <summary>
	/// No bounds are taken from the mesh: the base box of the object's position and lossy scale
	/// serves, unlike Unity, where a mesh collider's bounds enclose its mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
	}

	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags Move(Vector3 motion)
		{
			// The controller moves by the full motion through any collider, always answers None
			// and leaves isGrounded false; Unity's controller stops at colliders and reports the
			// sides it touched.
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class PhysicMaterial : Object { }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public Vector3 centerOfMass { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Velocity changes at once, even on a kinematic body; Unity ignores forces on
			// kinematic bodies and applies the rest at the next physics step.
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddExplosionForce(float force, Vector3 position, float radius) { AddExplosionForce(force, position, radius, 0f); }
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			position -= Vector3.up * upwardsModifier;
			Vector3 dir = transform.position - position;
			float d = dir.magnitude;
			// The falloff is measured from the body's position and the push is an impulse; Unity
			// measures to the nearest point of the body's colliders and uses ForceMode.Force by
			// default.
			if (d <= radius) AddForce(dir.normalized * force * (1f - d / radius), ForceMode.Impulse);
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}

	public class SpringJoint : Joint
	{
		public float spring { get; set; } = 2f;
		public float damper { get; set; } = 0.2f;
		public float maxDistance { get; set; }
		public float minDistance { get; set; }
	}

	public class FixedJoint : Joint { }
	public class HingeJoint : Joint { }

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject { get { return collider?.gameObject; } }
		public Transform transform { get { return collider?.transform; } }
		public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public Transform transform { get { return collider?.transform; } }
		public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		/// <summary>All enabled colliders whose world bounds the ray meets within the distance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float d;
				Bounds b = c.bounds;
				// As in Unity, a ray that starts inside a collider does not hit it.
				if (b.IntersectRay(ray, out d) && d <= maxDistance && !Inside(b, ray.origin))
				{
					Vector3 p = ray.GetPoint(d);
					hits.Add(new RaycastHit { collider = c, point = p, distance = d, normal = Normal(b, p) });
				}
			}
			// Hits are sorted nearest first here, while Unity gives RaycastAll hits in no set
			// order.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		}

		static bool Inside(Bounds b, Vector3 p)
		{
			Vector3 lo = b.min, hi = b.max;
			return p.x > lo.x && p.x < hi.x && p.y > lo.y && p.y < hi.y && p.z > lo.z && p.z < hi.z;
		}

		static Vector3 Normal(Bounds b, Vector3 p)
		{
			Vector3 d = p - b.center, e = b.extents;
			float x = e.x == 0f ? 0f : Mathf.Abs(d.x / e.x), y = e.y == 0f ? 0f : Mathf.Abs(d.y / e.y), z = e.z == 0f ? 0f : Mathf.Abs(d.z / e.z);
			if (x >= y && x >= z) return new Vector3(Mathf.Sign(d.x), 0f, 0f);
			if (y >= z) return new Vector3(0f, Mathf.Sign(d.y), 0f);
			return new Vector3(0f, 0f, Mathf.Sign(d.z));
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray, maxDistance, layerMask).Length > 0; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, QueryTriggerInteraction query)
		{
			RaycastHit[] hits = RaycastAll(new Ray(start, end - start), Vector3.Distance(start, end), layerMask).Where(h => query != QueryTriggerInteraction.Ignore || !h.collider.isTrigger).ToArray();
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Linecast(start, end, out hitInfo, layerMask, QueryTriggerInteraction.UseGlobal);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Colliders(layerMask).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore) ignored.Add(Pair(a, b)); else ignored.Remove(Pair(a, b));
		}

		// ---- contacts ----

		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		// The pairs that touched at the last step, and whether they are trigger pairs.
		static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		static (Collider, Collider) Pair(Collider a, Collider b) { return a.instanceId < b.instanceId ? (a, b) : (b, a); }

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		/// <summary>The physics step's contacts: enabled colliders of active objects whose world bounds overlap, not on
		/// the same body nor ignored, with a body on one side at least (for a collision, one that is not kinematic).
		/// Enter the first step, Stay while they overlap, Exit when they part or one is disabled, deactivated or
		/// destroyed; trigger messages when either is a trigger, else collision ones. Nothing is moved.</summary>
		internal static void Contacts()
		{
			Collider[] all = Colliders(-1).ToArray();
			Bounds[] bounds = all.Select(c => c.bounds).ToArray();
			// Each pair that overlaps now: whether it is a trigger pair, and the centre of the overlap.
			var now = new Dictionary<(Collider, Collider), (bool trigger, Vector3 point)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Rigidbody ra = all[i].attachedRigidbody, rb = all[j].attachedRigidbody;
					Vector3 point;
					if (ra == null && rb == null || ra == rb || ignored.Contains(Pair(all[i], all[j])) || !Overlap(bounds[i], bounds[j], out point)) continue;
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (trigger || ra != null && !ra.isKinematic || rb != null && !rb.isKinematic) now[Pair(all[i], all[j])] = (trigger, point);
				}
			foreach (var p in now) Send(p.Key.Item1, p.Key.Item2, p.Value.trigger, touching.ContainsKey(p.Key) ? "Stay" : "Enter", p.Value.point);
			foreach (var p in touching.ToList())
				if (!now.ContainsKey(p.Key)) Send(p.Key.Item1, p.Key.Item2, p.Value, "Exit", null);
			touching.Clear();
			foreach (var p in now) touching[p.Key] = p.Value.trigger;
			ignored.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
		}

		/// <summary>Whether the boxes overlap (touching counts), and the centre of their common part.</summary>
		static bool Overlap(Bounds a, Bounds b, out Vector3 centre)
		{
			Vector3 lo = new Vector3(Mathf.Max(a.min.x, b.min.x), Mathf.Max(a.min.y, b.min.y), Mathf.Max(a.min.z, b.min.z));
			Vector3 hi = new Vector3(Mathf.Min(a.max.x, b.max.x), Mathf.Min(a.max.y, b.max.y), Mathf.Min(a.max.z, b.max.z));
			centre = (lo + hi) * 0.5f;
			return lo.x <= hi.x && lo.y <= hi.y && lo.z <= hi.z;
		}

		static void Send(Collider a, Collider b, bool trigger, string phase, Vector3? point)
		{
			Deliver(a, b, trigger, phase, point);
			Deliver(b, a, trigger, phase, point);
		}

		/// <summary>The message about the other collider, to the scripts of this collider's object and of its body's
		/// object when that is another one; a collision gives the point at the centre of the overlap (none on Exit).</summary>
		static void Deliver(Collider self, Collider other, bool trigger, string phase, Vector3? point)
		{
			object message = other;
			if (!trigger)
			{
				var collision = new Collision { collider = other, relativeVelocity = Velocity(other) - Velocity(self) };
				if (point.HasValue) collision.contacts = new[] { new ContactPoint { point = point.Value } };
				message = collision;
			}
			Rigidbody body = self.attachedRigidbody;
			foreach (GameObject go in new[] { self.gameObject, body?.gameObject }.Distinct())
				if (go != null && !go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour mb && !mb.destroyed) Engine.CallByName(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, message);
		}

		static Vector3 Velocity(Collider c)
		{
			Rigidbody body = c.attachedRigidbody;
			return body == null ? Vector3.zero : body.velocity;
		}
	}

}
