/*
 * Holds the arena's serialized wave list, set in the Inspector and empty by default.
 */
using UnityEngine;

public partial class Arena {

	[Header("=== Vagues ===")]
	[SerializeField]
	private ArenaWave[] waves = new ArenaWave[0];
}
