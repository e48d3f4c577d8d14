/*
 * Finds meshes to break apart and hands each MeshFilter and MeshRenderer pair to the
 * three-argument SplitMesh, passing destroy through. It returns at once when broke is set, and
 * nothing here sets that flag. A child named "default" means only that child is split. Otherwise
 * every direct child and grandchild that has both components is split, plus the object's own mesh
 * when it has no parent.
 */
using UnityEngine;

//Script de découpage de mesh pour la destruction d'un environnement
//Fonctionne au runtime.

[System.Serializable]
public partial class es : MonoBehaviour {

public Vector2 destroyedAfter = new Vector2(2,5);
public bool broke;
public int numberTriMax = 40;

private int numberTri;

/// <summary>
/// Splits without the destroy option.
/// </summary>
public virtual void SplitMesh() {
	SplitMesh(false);
}

public virtual void SplitMesh(bool destroy) {
	if (broke) {
	return;
	}

	Transform childTr = transform.Find("default");
	MeshFilter meshcolfilter;
	MeshRenderer mesh;
	if (childTr) { // Mesh interne "default" détecté
	meshcolfilter = childTr.GetComponent(typeof(MeshFilter)) as MeshFilter;
	mesh = childTr.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
	SplitMesh(meshcolfilter, mesh, destroy);
	} else {
	foreach(Transform maChild in transform) {
		foreach(Transform myChildf in maChild) { //Mesh d'un mesh
		meshcolfilter = myChildf.GetComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = myChildf.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		if (meshcolfilter && mesh) {
		SplitMesh(meshcolfilter, mesh, destroy);
		}
		}
	meshcolfilter = maChild.GetComponent(typeof(MeshFilter)) as MeshFilter;
	mesh = maChild.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
	if (meshcolfilter && mesh) {
	SplitMesh(meshcolfilter, mesh, destroy);
	}
	}

	// This check sits in the branch with no "default" child, so the object's own mesh is never
	// split when such a child exists.
	if (transform == transform.root && GetComponent(typeof(MeshFilter))) {
	meshcolfilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
	mesh = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
	if (meshcolfilter && mesh) {
	SplitMesh(meshcolfilter, mesh, destroy);
	}
	}
	}
}

} // class es
