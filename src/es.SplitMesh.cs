using UnityEngine;

public partial class es {

/// <summary>
/// Cuts the mesh into its triangles: each becomes a small physical piece, pushed away from the
/// object and gone after a random time between destroyedAfter.x and destroyedAfter.y seconds. At
/// most numberTriMax pieces are made; on a bigger mesh one triangle in every few is kept, so the
/// pieces come from the whole mesh. The mesh is hidden, and the object goes when destroy is set.
/// </summary>
public virtual void SplitMesh(MeshFilter M, MeshRenderer MR, bool destroy) {
	Transform tr = M.transform;
	Mesh meshSource = M.mesh;
	Vector3[] verts = meshSource.vertices;
	Vector3[] normals = meshSource.normals;
	Vector2[] uvs = meshSource.uv;
	int[] indices = meshSource.triangles;

	int triCount = indices.Length / 3;
	int step = 1 + (triCount - 1) / numberTriMax;
	numberTri = 0;
	for (int t = 0; t < triCount; t += step) {
		Vector3[] newVerts = new Vector3[3];
		Vector3[] newNormals = new Vector3[3];
		Vector2[] newUvs = new Vector2[3];
		Vector3 centre = Vector3.zero;
		for (int n = 0; n < 3; n++) {
			int index = indices[t * 3 + n];
			newVerts[n] = verts[index];
			if (normals.Length == verts.Length) newNormals[n] = normals[index];
			if (uvs.Length == verts.Length) newUvs[n] = uvs[index];
			centre += verts[index];
		}
		// Each piece is centred on its triangle, so the push sends it away from the object.
		centre = centre / 3;
		for (int n = 0; n < 3; n++) {
			newVerts[n] -= centre;
		}

		Mesh mesh = new Mesh();
		mesh.vertices = newVerts;
		mesh.normals = newNormals;
		mesh.uv = newUvs;
		mesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 }; // Visible des deux côtés

		GameObject GO = new GameObject("Triangle " + numberTri);
		GO.layer = 11;
		GO.transform.position = tr.TransformPoint(centre);
		GO.transform.rotation = tr.rotation;
		GO.transform.localScale = tr.lossyScale;
		GO.AddComponent<MeshRenderer>().material = MR.material;
		GO.AddComponent<MeshFilter>().mesh = mesh;
		GO.AddComponent<BoxCollider>();
		GO.AddComponent<Rigidbody>().AddExplosionForce(200, tr.position, 1, 3);
		Destroy(GO, Random.Range(destroyedAfter.x, destroyedAfter.y));
		numberTri++;
	}

	//Disparition du mesh d'origine
	MR.enabled = false;
	broke = true;
	if (destroy) {
	Destroy(gameObject);
	}
}

} // class es
