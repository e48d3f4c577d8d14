using UnityEngine;

[System.Serializable]
public class HumanAnimations : MonoBehaviour {

	[HideInInspector]
	public bool isAttacking = false;

	private int attackStade = 0;

	private Transform tete;
	private Transform corps;
	private Transform jambeD;
	private Transform jambeG;
	private Transform brasD;
	private Transform brasG;

	//Valeurs auxquelles on veut arriver (apres avoir multiplier speed par l'effet du temps
	private float[] attackTimes0;
	//Vitesse a laquelle on va vers le resultat
	private float[] attackSpeed0;

	public void Start () {
		brasD = transform.Find("BrasDroit");
		brasG = transform.Find("BrasGauche");
		jambeD = transform.Find("JambeD");
		jambeG = transform.Find("JambeG");
		
		//On est a * dans l'axe des X
		//Dans l'ordre : Entrainement qui te frappe, balancier épée de côté, épée de côté, épée de côté, balancier épée derrière, épée derrière
		attackTimes0 = new float[] { 38, 291, 0, 15, 350.54f, 0 };
		
		attackSpeed0 = new float[] { 0.25f, 0.25f, 0.25f, 0.25f, 0.1f, 0.4f };
	}

	public void Update () {
		if(isAttacking)
			AnimAttack();
	}

	public void AnimAttack () {
		print(attackStade);
		float speedz = 40;
		
		//Bras droit
		Vector3 brasDEuler = brasD.localEulerAngles;
		// Step per frame is speed times 40 degrees, for example 0.25 gives 10 degrees.
		brasDEuler.x = Mathf.MoveTowardsAngle(brasD.localEulerAngles.x, attackTimes0[attackStade], attackSpeed0[attackStade] * speedz);
		brasD.localEulerAngles = brasDEuler;
		
		// Egalite compares raw values, so targets must be given as Unity returns them, in 0 to
		// 360.
		if(Egalite(brasD.localEulerAngles.x, attackTimes0[attackStade]))
			if(attackStade == attackTimes0.Length - 1) {
				//Si on est arrivee a la fin, on revient au début
				brasDEuler = brasD.localEulerAngles;
				brasDEuler.x = attackTimes0[attackTimes0.Length - 1];
				brasD.localEulerAngles = brasDEuler;
				
				attackStade = 0;
			}
			else
				attackStade++;
	}

	/// <summary>
	/// True when the values are within 0.1 of each other, boundaries included.
	/// </summary>
	public bool Egalite(float num1, float num2) {
		float floatBase = 0.1f;

		bool result;
		if(num1 > num2 + floatBase)
			result = false;
		else if(num1 < num2 - floatBase)
			result = false;
		else
			result = true;
			
		return result;
	}
}
