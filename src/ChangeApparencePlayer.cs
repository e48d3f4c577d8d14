/*
 * Steps to the next hairstyle in coiffures, wrapping to the first after the last, and has
 * Equipement apply it; Start must run first.
 */
using UnityEngine;

public class ChangeApparencePlayer : MonoBehaviour {

	private Equipement sEquipement;
	public Transform[] coiffures;
	[HideInInspector]
	public int coiffureActuelle;

	public void Start () {
		sEquipement = GetComponent<Equipement>();
	}

	public void CycleHairStyle () {
		if (coiffureActuelle < coiffures.Length-1) coiffureActuelle += 1;
		else coiffureActuelle = 0;
		sEquipement.coiffure = coiffures[coiffureActuelle];
		sEquipement.SetHairStyle ();
	}
}
