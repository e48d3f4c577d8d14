/*
 * Replaces this object's mesh with the mesh of a random prefab from randomMeshes and then removes
 * the script; objects with variants keep it so Variante can apply one by index.
 */
using UnityEngine;

[System.Serializable]
public class BindMeshToModele3D : MonoBehaviour {

	GameObject newMeshGo;

	public GameObject[] randomMeshes;

	public GameObject[] variantes;
	
	void Awake () {
		if(tag == "PickUp") 
		{
			print(name + " has a BindMeshToModel script attached. It may be an issue.");
		}

		if(variantes.Length == 0) BindAndDestroyThis();
	}

	[ContextMenu("Bind")]
	public virtual void BindAndDestroyThis () {
		Bind();
		// Only this component is removed and the swapped mesh stays; the context menu also runs
		// this in the editor.
		DestroyImmediate(this);
	}

	public virtual void Bind () {
		newMeshGo = randomMeshes[Random.Range(0, randomMeshes.Length)];

		MeshFilter meshF = (MeshFilter)GetComponent(typeof(MeshFilter));
		MeshCollider meshC = (MeshCollider)GetComponent(typeof(MeshCollider));

		if((MeshFilter)newMeshGo.GetComponent(typeof(MeshFilter)))
		{
			meshF.sharedMesh = ((MeshFilter)newMeshGo.GetComponent(typeof(MeshFilter))).sharedMesh;
			if(meshC) meshC.sharedMesh = ((MeshFilter)newMeshGo.GetComponent(typeof(MeshFilter))).sharedMesh;
		} 
		else 
		{
			// A prefab without its own MeshFilter supplies its first child's mesh, and the
			// MeshCollider is then left unchanged.
			meshF.sharedMesh = ((MeshFilter)newMeshGo.transform.GetChild(0).GetComponent(typeof(MeshFilter))).sharedMesh;
		}
		
	}

	public virtual void Variante (int num) {
		newMeshGo = variantes[num];
		MeshFilter meshF = (MeshFilter)GetComponent(typeof(MeshFilter));

		meshF.sharedMesh = ((MeshFilter)newMeshGo.GetComponent(typeof(MeshFilter))).sharedMesh;
	}
}
