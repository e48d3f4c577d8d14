/*
 * Manages the places on a seat. Start turns each direct child named "Siege" into a PositionSiege
 * at that child's world position and destroys the child. Sit therefore needs at least one such
 * child. Sit acts as a toggle: a character already on a place is always unseated, whatever state
 * is. Otherwise, when state is true, the character takes the free place nearest lookPosition.
 */
using UnityEngine;

[System.Serializable]
public class PositionSiege {
	public	Transform	characterSitted;
	public	Vector3 position;

	public PositionSiege(Vector3 newPos) {
		position = newPos;
	}

	public virtual void Reset () {
		characterSitted = null;
	}
}

[System.Serializable]
public class Siege : MonoBehaviour {

	private	PositionSiege[] positionSieges;

	public	int rotY;

	public void Start () {
		// Positions are stored in world space at Start, so they do not follow the seat if it moves
		// later.
		foreach(Transform position in transform) {
			if(position.name == "Siege") {
				positionSieges = Push(new PositionSiege(position.position), positionSieges);

				Destroy(position.gameObject);
			}
		}
	}

	public void Sit (Transform transformSitting, Vector3 lookPosition, bool state) {
		Deplacement sDeplacement = transformSitting.GetComponent<Deplacement>();
		NPC sNPC = transformSitting.GetComponent<NPC>();
		AnimatorManager animator = transformSitting.GetComponent<AnimatorManager>();
		Rigidbody rgbd = transformSitting.GetComponent<Rigidbody>();
		int positionChosen = -1;
		float distancePlace = 0;

		for(int j=0;j<positionSieges.Length;j++) {
			if(!positionSieges[j].characterSitted && state != false) {
				float currentDistance = Vector3.Distance(positionSieges[j].position, lookPosition);
				// Because distancePlace starts at 0, the first free place is taken, and then only
				// nearer ones replace it. With free places at distances 3 and 1, the second is
				// chosen.
				if(currentDistance < distancePlace || positionChosen == -1) {
					distancePlace = currentDistance;
					positionChosen = j;
				}
			} else if(positionSieges[j].characterSitted == transformSitting) {
				if(sDeplacement) {
					sDeplacement.seated = -1;
					sDeplacement.seatedOn = null;
					// For a Deplacement, leaving restores layer 0 on this object and its direct
					// collider children, which were set to layer 2 when it sat down.
					if(transform.GetComponent<Collider>())
						transform.gameObject.layer = 0;

					foreach(Transform c in transform) {
						if(c.GetComponent<Collider>())
							c.gameObject.layer = 0;
					}
				}
				if(sNPC) {
					sNPC.seated = -1;
					sNPC.seatedOn = null;
				}
				animator.SetBool("isSeated", false);
				rgbd.isKinematic = false;
				positionSieges[j].Reset();
				return;
			}
		}

		if(positionChosen != -1) {
			if(sDeplacement) {
				// The seat's y angle plus rotY is truncated to an int and not wrapped: 350.4 + 20
				// gives 370.
				sDeplacement.seated = (int)(transform.eulerAngles.y + rotY);
				sDeplacement.seatedOn = this;
				if(transform.GetComponent<Collider>())
					transform.gameObject.layer = 2;
				foreach(Transform c in transform) {
					if(c.GetComponent<Collider>())
						c.gameObject.layer = 2;
				}
			}
			if(sNPC) {
				sNPC.seated = (int)(transform.eulerAngles.y + rotY);
				sNPC.seatedOn = this;
			}
			rgbd.isKinematic = true;
			animator.SetBool("isSeated", true);
			Vector3 newRot = transformSitting.eulerAngles;
			newRot.y = transform.eulerAngles.y + rotY;
			transformSitting.eulerAngles = newRot;
			transformSitting.position = positionSieges[positionChosen].position;
			positionSieges[positionChosen].characterSitted = transformSitting;
		}
	}

	/// <summary>
	/// Returns a new array one longer with toPush at the end. A null input yields a one-element
	/// array.
	/// </summary>
	public PositionSiege[] Push(PositionSiege toPush, PositionSiege[] pushIn) {
		PositionSiege[] temp = pushIn;
		if(pushIn==null){
			pushIn = new PositionSiege[1];
			pushIn[0]=toPush;
		}else{
			pushIn=new PositionSiege[pushIn.Length+1];
			for(int i=0;i<temp.Length;i++){
				pushIn[i]=temp[i];
			}
			pushIn[pushIn.Length-1]=toPush;
		}
		return pushIn;
	}
}
