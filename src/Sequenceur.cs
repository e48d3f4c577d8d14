/*
 * Checks that the listed triggers fire in the order given by sequence, whose values are indexes
 * into triggers. Start registers this component on each trigger's Trigger, and those triggers then
 * report back through TriggerActivated. Completing the sequence uses this object's own Trigger.
 * After that, activations are ignored until Reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sequenceur : MonoBehaviour {

	[Tooltip("Tous les interrupteurs impliqués (bons et mauvais")]
	public GameObject[] triggers;
	[Tooltip("la séquence avec les numéros de triggers (rapport au tableau \"triggers\")")]
	public int[] sequence;
	private int positionInSequence;

	[Header("Sequence failed")]
	public bool	resetOnError = true;

	public float	waitBeforeTrigger;
	public Trigger	triggerOnError;

	public void OnDrawGizmos () {
		for(int i=0; i<triggers.Length;i++) {
			Color color = Gizmos.color;
			color.a = 0.5f;
			Gizmos.color = color;
			Gizmos.DrawLine(transform.position, triggers[i].transform.position);
		}
	}

	public void Start() {
		for(int i=0; i<triggers.Length;i++)
			triggers[i].GetComponent<Trigger>().AddSequenceur(this);
	}

	public void TriggerActivated (GameObject trig, bool canReactivate) {
		if(positionInSequence >= sequence.Length)
			return;

		for(int i=0;i<triggers.Length;i++) {
			if(trig == triggers[i]) {
				// With sequence {2,0}, activating triggers[2] and then triggers[0] reaches the end
				// and fires.
				if(sequence[positionInSequence] == i) {
					positionInSequence ++;
					if(positionInSequence == sequence.Length)
						GetComponent<Trigger>().Use();
				} else {
					if(resetOnError) {
						Reset();
						// A wrong trigger that is also the first step is counted again once after
						// the reset. Passing false stops it from recursing a second time.
						if(canReactivate && i == sequence[0])
							TriggerActivated(trig, false);
					}

					if(triggerOnError) {
						// Uses triggerOnError after waitBeforeTrigger seconds, and the break ends
						// the scan.
						StartCoroutine(TriggerError());
						break;
					}
				}
			}
		}
	}

	public IEnumerator TriggerError() {
		yield return new WaitForSeconds(waitBeforeTrigger);
		triggerOnError.Use();
	}

	public void Reset() {
		positionInSequence = 0;
	}
}
