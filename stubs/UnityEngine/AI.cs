// Stand-in for UnityEngine.AI: no navigation mesh is baked here, so the whole world is walkable and an
// agent walks straight to its destination at its speed, stopping at its stopping distance.
namespace UnityEngine.AI
{
	public enum OffMeshLinkType { LinkTypeManual, LinkTypeDropDown, LinkTypeJumpAcross }
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public struct OffMeshLinkData
	{
		public OffMeshLinkType linkType { get; set; }
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public class NavMeshPath
	{
		public NavMeshPathStatus status { get; internal set; }
	}

	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// This always succeeds and leaves the position unchanged; Unity returns false when no
			// navigation mesh lies within maxDistance, and otherwise moves the position onto it.
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float stoppingDistance { get; set; }
		public bool autoTraverseOffMeshLink { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool isStopped { get; set; }
		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
		public Vector3 velocity { get; private set; }
		/// <summary>
		/// This is always the transform's position; Unity keeps a separate simulated position while
		/// updatePosition is false.
		/// </summary>
		public Vector3 nextPosition { get { return transform.position; } }
		public Vector3 destination { get; private set; }
		bool hasPath;

		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
		public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { path.status = NavMeshPathStatus.PathComplete; return true; }

		internal void Tick()
		{
			velocity = Vector3.zero;
			if (!hasPath || isStopped || !isActiveAndEnabled) return;
			Vector3 to = destination - transform.position;
			float step = speed * Time.deltaTime;
			if (to.magnitude <= Mathf.Max(stoppingDistance, 0.01f)) { hasPath = false; return; }
			Vector3 move = Vector3.ClampMagnitude(to, Mathf.Max(0f, Mathf.Min(step, to.magnitude - stoppingDistance)));
			if (Time.deltaTime > 0f) velocity = move / Time.deltaTime;
			if (updatePosition) transform.position += move;
		}
	}
}
