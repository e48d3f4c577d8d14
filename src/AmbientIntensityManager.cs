/*
 * Empty MonoBehaviour with no fields and no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class AmbientIntensityManager : MonoBehaviour {
}
