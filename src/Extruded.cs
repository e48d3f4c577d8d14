using UnityEngine;

[System.Serializable]
public class Extruded : MonoBehaviour {

	private Collider cCollider;
	private object sExtrudeSprite;
	private Transform colChild;

	public void Start () {
		cCollider = GetComponent<Collider>();
		
		sExtrudeSprite = GetComponent("ExtrudeSprite");
		
		//En fait je sais pas c'est supposé etre quoi y a Extrude dans le Asset Store
		transform.localScale *= 2;
		
		ResizeCol(cCollider);
		TreatChild(transform.Find("col"));
		TreatChild(transform.Find("col2"));
		TreatChild(transform.Find("col3"));
		TreatChild(transform.Find("col4"));
	}

	public void ResizeCol (Collider col) {
		if(! col)
			return;
		// The cast throws if the collider is not a BoxCollider.
		BoxCollider boxCol = (BoxCollider)col;
		//Resize the col
		Vector3 center = boxCol.center;
		center.y = center.y / 2;
		boxCol.center = center;
		boxCol.size /= 2;
		Vector3 size = boxCol.size;
		// Depth ends up unchanged; only width and height are halved to offset the doubled scale.
		size.z *= 2;
		boxCol.size = size;
	}

	public void TreatChild (Transform colChild)
	{
		if(! colChild)
			return;
			
		colChild.localScale /= 2;
	}
}
