/*
 * Holds a serialized loot list, shown under the Inspector's Loot header and empty by default.
 */
using UnityEngine;

public partial class InstantiateItem {
	[UnityEngine.Header ("Loot")]
	[SerializeField]
	Loot[] loots = new Loot[0];
}
