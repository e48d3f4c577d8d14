using UnityEngine;
using System.Collections.Generic;

public class Chaine : MonoBehaviour {
	/// <summary>
	/// Le prefab de chaque anneau
	/// </summary>
	public GameObject chainon;
	/// <summary>
	/// Le nombre d'anneaux dans la chaine (ne compte pas l'achoir)
	/// </summary>
	public int length = 5;
	/// <summary>
	/// L'angle de départ de chaque anneau de la chaine
	/// </summary>
	public Vector3 rotationStartBout;
	/// <summary>
	/// L'objet que l'on veut accrocher à la chaine (ne force pas cet objet à avoir une rotation précise)
	/// </summary>
	public GameObject objetAttache;
	/// <summary>
	/// Force l'addition de cette position à l'objet attaché après l'initialisation de sa position (s'inscrit en local!)
	/// </summary>
	public Vector3 posObjetAttacheToAdd;
	/// <summary>
	/// Force l'addition de cette rotation à l'objet attaché après l'initialisation de sa rotation
	/// </summary>
	public Vector3 eulerObjetAttacheToAdd;
	/// <summary>
	/// La distance de chaque anneau de la chaine
	/// </summary>
	public float distanceBwElements = 0.12f;
	/// <summary>
	/// La distance entre l'achoir de la chaine et le premier anneau
	/// </summary>
	public float firstEcart = 0.12f;
	/// <summary>
	/// utilise la physique
	/// </summary>
	public bool usePhysic = true;
	/// <summary>
	/// utilise de meilleure configuration de collisions pourque la chaine soit coupable par un ForceMoveScript
	/// </summary>
	public bool canBeCut;

	public void Start () {
		CreateChain ();
	}
	
	[ContextMenu("Create")]
	/// <summary>
	/// Créer la chaine et tous ses élements avec fixedjoints et rigidbodies
	/// </summary>
	public void CreateChain () {
		// The first link hinges on this object's own Rigidbody; if there is none, the first link's
		// joint is connected to null.
		Rigidbody lastBout = GetComponent<Rigidbody>();
		int i = 0;
		Transform bout = null;
		List<Transform> tabPhysicBout = new List<Transform>();
		for (i = 0 ; i < length; i++) {
			// Links hang straight down in world space: link i sits firstEcart +
			// i*distanceBwElements below the anchor, e.g. 0.12, 0.24, 0.36 with the defaults.
			Vector3 pos = transform.position - new Vector3(0, distanceBwElements * i + firstEcart, 0);
			bout = Instantiate(chainon, pos, transform.rotation).transform;
			// Even-indexed links get +90° on Y so consecutive rings interlock crosswise.
			if (i%2 == 0){ //alterne entre écart de 90°, puis rien
				float rotYminus90 = (bout.eulerAngles).y+90;
				Vector3 rotation = bout.eulerAngles;
				rotation.y = rotYminus90;
				bout.eulerAngles = rotation;
			}
			// Without physics the joint goes before the Rigidbody, since a HingeJoint requires a
			// Rigidbody on the same object.
			if (!usePhysic){
				if (bout.GetComponent<Rigidbody>()){
					Destroy(bout.GetComponent<HingeJoint>());
					Destroy(bout.GetComponent<Rigidbody>());
				}
			}
			tabPhysicBout.Add(bout); //on ajoute le bout de chaine en cours de traitement au tableau des bouts à traiter après omniprésence de physique/ou non
		}
		if (usePhysic || canBeCut){ //si on utilise la physique des bouts de chaine ou si l'on souhaite que les colliders des bouts de chaine soient adaptés pour coupper la chaine avec un ForceMoveScript
			// The links are wired in a second pass so each joint's connectedBody is the link
			// created just before it, starting from the anchor.
			for (i = 0 ; i < length; i++) {
				if (usePhysic){ //utilise la physique
					bout = tabPhysicBout[i];
					bout.GetComponent<HingeJoint>().connectedBody = lastBout;
					lastBout = bout.GetComponent<Rigidbody>();
				}
				if (canBeCut){ //adopte de meilleure configuration de collisions pourque la chaine soit coupable par un ForceMoveScript
					// Parenting each link to the previous one keeps the links after a cut attached
					// to the piece that falls.
					if (i != 0) tabPhysicBout[i].parent = tabPhysicBout[i-1];
					BreakModel tempAddBM = tabPhysicBout[i].gameObject.AddComponent<BreakModel>();
					tempAddBM.corde = true;
					tempAddBM.collisionForce = -1;
				}
			}
		}
		//Ajoute un Anneau sur le dernier à la suite pour y accrocher un objet
		if (objetAttache){
			// After the loops i equals length, so the attached object is offset by
			// distanceBwElements*(length+1)+0.5 along -forward of the anchor, e.g. 0.12*6+0.5 =
			// 1.22 for 5 links.
			bout = Instantiate(objetAttache, transform.position, transform.rotation).transform;
			bout.localPosition -= transform.forward*(distanceBwElements*(i+1)+0.5f); //A partir de cet Anneau de la chaine, ajoute petit à petit chacun des éléments de la chaine dans le sens de la chaine (sens des axes z++ de l'anneau initial de la chaine)
			bout.localPosition += posObjetAttacheToAdd; //ajout de la position additionnelle pour l'objet attaché
			bout.eulerAngles += eulerObjetAttacheToAdd; //ajout de la rotation additionnel pour l'objet attaché
			// With usePhysic off, lastBout still refers to the anchor's Rigidbody, so the object
			// hinges directly on it.
			HingeJoint objetAttacheHJ = bout.gameObject.AddComponent<HingeJoint>(); //ajoute un hingeJoint à l'objet attaché
			objetAttacheHJ.connectedBody = lastBout; //connecte l'objet attaché au bout de la chaine
			objetAttacheHJ.autoConfigureConnectedAnchor = false;
			objetAttacheHJ.connectedAnchor = new Vector3(0,0,-0.1f);
			objetAttacheHJ.anchor = Vector3.zero;
			lastBout = bout.GetComponent<Rigidbody>();
		}
		// The rotation is applied after every piece has been placed, so the chain is laid out from
		// the unrotated anchor.
		transform.localEulerAngles += rotationStartBout; //permet de tourner de l'angle initial donné la chaine
	}
}
