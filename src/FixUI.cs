using UnityEngine;

[System.Serializable]
public class FixUI : MonoBehaviour {

	public void Start () {
		Fix();
	}

	//Comme ça, si on change les paramètre de position dans les stats, ça se mettra en direct sur les UI
	public void OnEnable () {
		Fix();
	}

	/// <summary>
	/// Nudging z forward and back leaves the position as it was but forces a transform change.
	/// </summary>
	public void Fix () {
		//pour resoudre les problèmes d'affichage des UI sur les models 3D qui utilisent cette fonction
		Vector3 pos = transform.localPosition;
		pos.z += 0.01f;
		transform.localPosition = pos;
		pos = transform.localPosition;
		pos.z -= 0.01f;
		transform.localPosition = pos;
	}
}
