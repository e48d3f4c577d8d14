/*
 * Makes a light drift between its starting colour and lowColor, switching target at random
 * intervals. ChangePhase flips phase and picks a new easing speed, then restarts itself after a
 * wait drawn from changeTime. Update eases the colour toward the current phase's target each
 * frame. Lights that cast shadows also sway their local x by 0.05 around the start so the shadows
 * shake.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlickeringLight : MonoBehaviour {

	private Color baseColor;
	public Color lowColor;
	public Vector2 changeTime = new Vector2(0.5f, 1);

	private Light lightS;
	private int phase = 0;
	private float vitesseChangement;

	private bool flickerShadows;
	private float startingPos;
	/////////////////

	public void Start () {
		lightS = GetComponent<Light>();
		
		if(lightS.shadows != LightShadows.None) {
			flickerShadows = true;
			startingPos = transform.localPosition.x;
		}
		
		baseColor = lightS.color;
		StartCoroutine(ChangePhase());
	}

	public void Update () {
		float timeScale = Time.timeScale;

		// Scaling by timeScale freezes the fade while the game is paused.
		if(phase == 0)
			lightS.color = Color.Lerp(lightS.color, lowColor, vitesseChangement * timeScale);
		else
			lightS.color = Color.Lerp(lightS.color, baseColor, vitesseChangement * timeScale);
			
		if(flickerShadows == true) {
			//Tremblement des ombres lorsqu'il s'allume de sa faiblesse
			Vector3 pos = transform.localPosition;
			if(phase == 0)
				pos.x = Mathf.Lerp(transform.localPosition.x, startingPos + 0.05f, vitesseChangement * timeScale);
			else
				pos.x = Mathf.Lerp(transform.localPosition.x, startingPos - 0.05f, vitesseChangement * timeScale);
			transform.localPosition = pos;
		}
	}

	public IEnumerator ChangePhase () {
		if(phase == 0)
			phase = 1;
		else
			phase = 0;
			
		//Leger changement aléatoire dans le temps pour pas que tout change en même temps du fait que ce soit une méthode "identique"
		vitesseChangement = Random.Range(0.008f, 0.02f);
		
		yield return new WaitForSeconds(Random.Range(changeTime.x, changeTime.y));
		StartCoroutine(ChangePhase());
	}
}
