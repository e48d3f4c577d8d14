/*
 * Set snaps this object's transform to the stored local position and Euler angles.
 */
using UnityEngine;
[System.Serializable]
public class PosRot : MonoBehaviour
{

	public Vector3 pos;
	public Vector3 euler;
	public virtual void Set()
	{
		transform.localPosition = pos;
		transform.localEulerAngles = euler;
	}

	
	public virtual void Main()
	{
	}

}
