/*
 * Keeps the serialized appliedWhen setting, shown under the Inspector's Trigger header.
 */
using UnityEngine;

public partial class ProjectileV3 {

	[Header ("Trigger")]
	[SerializeField]
	private ProjectileTriggering appliedWhen;
}
