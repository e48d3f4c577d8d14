using UnityEngine;

/// <summary>
/// On the player's camera (tag MainCamera). TimeSotm reads dayNightCycle by name to know whether
/// the ambient light follows the hours in this level.
/// </summary>
[System.Serializable]
public class CameraPlayer : MonoBehaviour {
	public bool dayNightCycle;
}
