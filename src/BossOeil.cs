/*
 * Runs a boss eye that cycles through three patterns of dropping floor tiles and opens its eyelids
 * in one of them. Start records each tile's starting height after a 0.2 s wait. It then schedules
 * PlayPhase, which reschedules itself through Invoke. PlayPhase and its coroutines only change
 * target heights and the eyelid angle; Update eases the tiles and eyelids toward those targets
 * every frame. Each hit through OpenEye shortens later delays. Death clears actif, which stops the
 * cycle and lets the tiles drift back up.
 */
using UnityEngine;
using System.Collections;

public class BossOeil : MonoBehaviour
{
	Transform playerTr;
	Stats eyeStats;
	public Son[] sons;
	public bool onPriest;
	public bool actif;
	
	public Transform[] planchers;
	Son[] planchersSons;
	float[] planchersStartingY;
	float[] planchersPosYToBe;
	int planchersL;
	
	public Transform[] paupieres;
	public float paupieresRotToBe;
	
	float prepTime;
	float reducPrepTime;
	/// <summary>
	/// Starts at 0, but Start sets it to 2 when actif, so phase 2 is the first pattern played.
	/// </summary>
	int phase = 0;
	
	public GameObject magicRays;
	public GameObject magicTP;
	
	IEnumerator Start ()
	{
		if (actif) {
			eyeStats = (Stats)GetComponent(typeof(Stats));
			OpenEye(false, false);
		}
		yield return new WaitForSeconds(0.2f);
		
		playerTr = GameObject.FindGameObjectWithTag("Player").transform;
		
		if (actif) {
			// Phase 2 and Death index tiles up to 11, so planchers needs at least 12 entries.
			phase = 2;
			Invoke("PlayPhase", 3);
		}
		
		planchersL = planchers.Length;
		planchersSons = new Son[planchersL];
		planchersPosYToBe = new float[planchersL];
		planchersStartingY = new float[planchersL];
		for (int i = 0; i < planchersL; i++) {
			planchersSons[i] = (Son)planchers[i].GetComponent(typeof(Son));
			planchersStartingY[i] = planchers[i].transform.position.y;
			planchersPosYToBe[i] = planchers[i].transform.position.y;
		}
	}

	void Update()
	{
		// Freezes all tile and eyelid motion.
		if (onPriest)
			return;
		
		int l;
		
		if (actif) {
			for (l = 0; l < planchersL; l++) {
				Vector3 pos = planchers[l].position;
				// Each frame closes 5% of the remaining gap, so the easing depends on frame rate:
				// a 1.2 gap becomes 1.14 after one frame.
				pos.y = Mathf.Lerp(planchers[l].position.y, planchersPosYToBe[l], 0.05f);
				planchers[l].position = pos;
			}
		}
		else {
			for (l = 0; l < planchersL; l++) {
				Vector3 pos = planchers[l].position;
				// After Death, tiles rise back toward their start at the slower rate of 1% per
				// frame.
				pos.y = Mathf.Lerp(planchers[l].position.y, planchersStartingY[l], 0.01f);
				planchers[l].position = pos;
			}
		}
		
		for (l = 0; l < paupieres.Length; l++) {
			Vector3 rot = paupieres[l].localEulerAngles;
			rot.x = Mathf.Lerp(paupieres[l].localEulerAngles.x, paupieresRotToBe, 0.05f);
			paupieres[l].localEulerAngles = rot;
		}
		
		if (Application.isEditor && Input.GetKeyDown(KeyCode.F4))
			Death();
	}
	
	public IEnumerator TeleportPlayer()
	{
		magicRays.transform.position = transform.position;
		magicTP.transform.position = playerTr.position;
		
		magicRays.SetActive(true);
		magicTP.SetActive(true);
		
		// The player blinks while the effects play, and the Trigger on this object fires 0.8 s
		// later.
		StartCoroutine( ((Stats)playerTr.GetComponent(typeof(Stats))).WaitAndBlink(0.5f) );
		yield return new WaitForSeconds(0.8f);
		
		( (Trigger)GetComponent(typeof(Trigger)) ).Use();
	}
	
	void PlayPhase()
	{
		if (!actif)
			return;
		
		int retourRapide = 5;
		prepTime = 2 - reducPrepTime;
		magicTP.SetActive(false);
		OpenEye(false, false);
		
		for (int i = 0; i < planchersL; i++) {
			// Lifts every lowered tile back to its start, and plays its sound only if it was
			// actually down.
			if (planchersPosYToBe[i] != planchersStartingY[i]) {
				planchersPosYToBe[i] = planchersStartingY[i];
				planchersSons[i].Play(1);
			}
		}
		
		if (phase == 0) {
			// Drops tiles 1, 4, 7 and 10 one after another, about 1 s apart.
			StartCoroutine(WaitAndPreparePlancher( 0, 1));
			StartCoroutine(WaitAndPreparePlancher( 1, 4));
			StartCoroutine(WaitAndPreparePlancher( 2, 7));
			StartCoroutine(WaitAndPreparePlancher( 3, 10));
		
			// Truncated to an int: with reducPrepTime 0.4 this is (int)(5 + 1.6) = 6 s before the
			// next phase.
			retourRapide = (int)(retourRapide + (2 - reducPrepTime));
		}
		else if (phase == 1) {
			prepTime = 3 - reducPrepTime;
			// One random tile stays up and gives the safe spot.
			int randomBon = Random.Range(0, planchersL);
			for (int i = 0; i < planchersL; i++) {
				if (i != randomBon)
					StartCoroutine(PreparePlancher(i));
			}
		}
		else if (phase == 2) {
			StartCoroutine(PreparePlancher(0));
			StartCoroutine(PreparePlancher(3));
			StartCoroutine(PreparePlancher(6));
			StartCoroutine(PreparePlancher(9));
			
			StartCoroutine(PreparePlancher(2));
			StartCoroutine(PreparePlancher(5));
			StartCoroutine(PreparePlancher(8));
			StartCoroutine(PreparePlancher(11));
			
			OpenEye(true, false);
		}
		
		phase++;
		if (phase >= 3)
			phase = 0;

		// Phases 1 and 2 wait 5 s before the next call; phase 0 waits longer.
		Invoke("PlayPhase", retourRapide);
	}
	
	public void OpenEye(bool state, bool damageReceived)
	{
		if (damageReceived) {
			// Each hit adds 0.2 s, which shortens the waits in WaitAndPreparePlancher and
			// PreparePlancher.
			reducPrepTime += 0.2f;
			sons[1].Play();
		}
		
		// This flag is set even when the eyelids are already at the requested angle, and only the
		// sound is skipped then.
		eyeStats.actif = state;
		if ((state && paupieresRotToBe == 17.95f) || (!state && paupieresRotToBe == 0))
			return;
		
		if (state)
			paupieresRotToBe = 17.95f;
		else
			paupieresRotToBe = 0;
		
		sons[0].Play();
	}
	
	public void Death()
	{
		if (onPriest)
			return;
		
		( (Deplacement)StaticVariables.playerTr.GetComponent(typeof(Deplacement)) ).ShakeScreen(1, 2);
		sons[2].Play();
		
		((Renderer)GetComponent(typeof(Renderer))).enabled = false;
		actif = false;
		
		magicTP.transform.position = planchers[7].position;
		magicTP.SetActive(true);
	}
	
	IEnumerator WaitAndPreparePlancher(float wait, int id)
	{
		// With reducPrepTime 0.4, tile 4 waits 1 - 0.2 = 0.8 s.
		yield return new WaitForSeconds(wait - reducPrepTime/2);
		
		StartCoroutine(PreparePlancher(id));
	}
	
	IEnumerator PreparePlancher(int id)
	{
		// A 0.1 dip gives warning, then the tile drops 1.1 more, ending 1.2 below its start. With
		// reducPrepTime 0.4 the warning lasts 1.9 s.
		planchersPosYToBe[id] -= 0.1f;
		yield return new WaitForSeconds(2 - reducPrepTime/4);
		
		planchersPosYToBe[id] -= 1.1f;
		planchersSons[id].Play(1);
	}
}
