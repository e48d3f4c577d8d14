using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimatorManager : MonoBehaviour {
	
	private Animator[] anims;
	private Animator mainAnim;
	public bool scaleWithTime;
	
	public virtual IEnumerator Start() {
		mainAnim = (Animator)GetComponent (typeof(Animator));
		yield return new WaitForEndOfFrame ();
		// Runs after the end-of-frame wait, so children spawned during the first frame are
		// included.
		var animators = GetComponentsInChildren (typeof(Animator));
		if (animators.Length == 0) {
			anims = new Animator[1];
			anims [0] = (Animator)GetComponent (typeof(Animator));
			if (((Animator)anims [0]))
				anims [0].updateMode = AnimatorUpdateMode.UnscaledTime;
		} else {
			// GetComponentsInChildren also returns this object's own Animator, so mainAnim is in
			// this list.
			anims = new Animator[animators.Length];
			for (int i = 0; i < animators.Length; i++) {
				anims [i] = (Animator)animators [i];
				// Every collected Animator ignores timeScale, so they keep playing while the game
				// is paused.
				if (((Animator)anims [i]))
					anims [i].updateMode = AnimatorUpdateMode.UnscaledTime;
			}
		}
	}

	public virtual void SetTrigger(string trigger) {
		//Si on ne trouve pas d'animator
		if(anims == null || anims.Length == 0) return;
		
		//Sinon on boucle dans tous les animators disponibles
		for(int i=0;i<anims.Length;i++) {
			// Animators lacking the parameter are skipped, which avoids Unity's missing-parameter
			// warning.
			if(HasParameter(trigger, anims[i]))
				anims[i].SetTrigger(trigger);
		}
	}

	public virtual void SetBool(string @bool, bool state) {
		//Si on ne trouve pas d'animator
		if(anims == null || anims.Length == 0) return;
		
		//Sinon on boucle dans tous les animators disponibles
		for(int i=0;i<anims.Length;i++) {
			if(HasParameter(@bool, anims[i]))
				anims[i].SetBool(@bool, state);
		}
	}

	public virtual void SetInt(string intName, int newValue) {
		//Si on ne trouve pas d'animator
		if(anims == null || anims.Length == 0) return;
		
		//Sinon on boucle dans tous les animators disponibles
		for(int i=0;i<anims.Length;i++) {
			if(HasParameter(intName, anims[i]))
				anims[i].SetInteger(intName, newValue);
		}
	}

	public virtual void EnableAnimator(bool state, string animName) {
		//Si on ne trouve pas d'animator
		if(anims == null) return;
		
		// Matches by GameObject name, so every animator whose object has that name is toggled.
		for(int i=0;i<anims.Length;i++) {
			if(anims[i].transform.name == animName)
				anims[i].enabled = state;
		}
	}

	public virtual void SwitchToMain(bool state) {
		if (mainAnim) {
			if (anims == null)
				return;
			for (int i = 0; i < anims.Length; i++) {
				// Since mainAnim is in anims, this line is overridden for it by the assignment
				// below.
				anims [i].enabled = !state;
			}
			mainAnim.enabled = state;
		}
	}

	public virtual bool HasParameter(string paramName, Animator animator) {
		if(!animator) return false;
		foreach (AnimatorControllerParameter param in animator.parameters) {
			if (param.name == paramName)
				return true;
		}
		return false;
	}
}
