using UnityEngine;
[System.Serializable]
public class CantBeDestroyed : MonoBehaviour {

public bool updatePosWhenNotMoving = true; 

private Vector3 posStart;
private Quaternion rotStart;

private Vector3 posUpdated;
private Quaternion rotUpdated;

private Rigidbody rb;

private int count = 0;


public void Start () {

posStart = transform.position;
rotStart = transform.rotation;

posUpdated = posStart;
rotUpdated = rotStart;

rb = (Rigidbody) GetComponent(typeof(Rigidbody));

}

public void Update () {

// The safe spot is only updated while the body is fully at rest.
if(updatePosWhenNotMoving && rb && rb.velocity == Vector3.zero){
	posUpdated = transform.position;
	rotUpdated = transform.rotation;
	}

}


//Si il tombe dans le vide, remet sa position à celle de départ
public void Reset () {

count++;

// Every fourth reset goes back to the start pose, in case the last resting spot keeps dropping the
// prop out of the world.
if(count > 3){
	count = 0;
	transform.position = posStart;
	transform.rotation = rotStart;
	}
	else{
	transform.position = posUpdated;
	transform.rotation = rotUpdated;
	}

//RAZ la velocité du rb
if(rb) rb.velocity = Vector3.zero;

//Afficher un message type "you're dreaming(?)"
((Stats) GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats))).Blink("Daydreaming again... That did not happen.","Je dois rêver, c'est pas arrivé...");

}

}
