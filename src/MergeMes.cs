/*
 * Empty component; it has no fields or behaviour.
 */
using UnityEngine;

[System.Serializable]
public class MergeMes : MonoBehaviour
{
}
