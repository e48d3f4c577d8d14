/*
 * Moves an object each frame toward a target's position plus the targetPos offset. With no target,
 * it moves toward targetPos in local space. On arrival it can break or destroy the target and
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class GoTo : MonoBehaviour {

	public Transform target;

	public bool goToPosInsteadOfTarget;
	public Vector3 targetPos;
	public float vitesse = 0.1f;

	public bool destroyIfNoTarget;

	[Header("Actions On Reach")]
	public bool autoDestroy;
	public bool targetDestroy;
	public bool explodeInCubes;


	public void Update () {
		if(target) {	
			Vector3 targetPosT = target.position;
				
			// A Lerp of 0.1 closes 10% of the gap per frame, so a 1-unit gap drops under the 0.1
			// arrival distance after 22 frames.
			transform.position = Vector3.Lerp(transform.position, targetPosT + targetPos, vitesse);
			
			//Quand il est arrive
			if(Vector3.Distance(transform.position, targetPosT + targetPos) < 0.1f) {
				if(targetDestroy)
					//Explode if can explode
					if(target.GetComponent<ExplodeInCubes>())
						target.GetComponent<ExplodeInCubes>().SplitMesh(true, 0);
					else
						Destroy(target.gameObject);
				
				
				// explodeInCubes needs an ExplodeInCubes component on this object. autoDestroy is
				// passed through, so SplitMesh destroys the object only if it has no parent.
				if(explodeInCubes)
					GetComponent<ExplodeInCubes>().SplitMesh(autoDestroy, 0);
				else if(autoDestroy)
					Destroy(gameObject);
			}
		}
		else if(goToPosInsteadOfTarget) {
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, vitesse);
			
			//Quand il est arrive
			if(Vector3.Distance(transform.localPosition, targetPos) < 0.3f) {
				if(targetDestroy && target)
					//Explode if can explode
					if(target.GetComponent<ExplodeInCubes>())
						target.GetComponent<ExplodeInCubes>().SplitMesh(true, 0);
					else
						Destroy(target.gameObject);
				
				
				if(explodeInCubes)
					GetComponent<ExplodeInCubes>().SplitMesh(autoDestroy, 0);
				else if(autoDestroy)
					Destroy(gameObject);
			}
		}
		else
			if(destroyIfNoTarget)
				Destroy(gameObject);
	}
}
