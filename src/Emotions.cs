using UnityEngine;
using System.Collections;

/// <summary>
/// Face of an NPC: each emotion has its own texture, shown on the head ("Tete"). The NPC goes back
/// to its default emotion by itself when an emotion is given a time.
/// </summary>
[System.Serializable]
public class Emotions : MonoBehaviour {

	[Header("Visages")]
	public Texture2D normal;
	public Texture2D happy;
	public Texture2D sad;
	public Texture2D angry;
	public Texture2D pain;
	public Texture2D crying;

	public string defaultEmotion = "normal";
	[HideInInspector]
	public string currentEmotion = "normal";
	private float revertTime; // Time.time du retour à l'émotion par défaut, 0 = jamais
	private Renderer visage;

	/// <summary>
	/// Shows the emotion at once. setAsDefault makes it the one the NPC goes back to; a
	/// timeBeforeRevert above 0 brings the default back after that many seconds.
	/// </summary>
	public virtual void SetEmotion(string name, bool setAsDefault, float timeBeforeRevert) {
		if (setAsDefault) defaultEmotion = name;
		currentEmotion = name;
		// A new emotion replaces any revert still waiting from the previous one.
		if (timeBeforeRevert > 0) revertTime = Time.time + timeBeforeRevert;
		else revertTime = 0;
		ShowFace();
	}

	/// <summary>
	/// Delayed variant, run with StartCoroutine.
	/// </summary>
	public virtual IEnumerator SetEmotion(float wait, string name, bool setAsDefault, float timeBeforeRevert) {
		yield return new WaitForSeconds(wait);
		SetEmotion(name, setAsDefault, timeBeforeRevert);
	}

	public virtual void Update() {
		if (revertTime > 0 && Time.time >= revertTime) {
			revertTime = 0;
			currentEmotion = defaultEmotion;
			ShowFace();
		}
	}

	public virtual Texture2D GetFace(string name) {
		if (name == "happy") return happy;
		if (name == "sad") return sad;
		if (name == "angry") return angry;
		if (name == "pain") return pain;
		if (name == "crying") return crying;
		return normal;
	}

	/// <summary>
	/// Puts the current emotion's texture on the head. The head's own texture is kept as the
	/// normal face when none is given.
	/// </summary>
	public virtual void ShowFace() {
		if (!visage) {
			Transform tete = transform.Find("Tete");
			if (!tete) return;
			visage = tete.GetComponent<Renderer>();
			if (!visage) return;
		}
		if (!normal) normal = visage.material.mainTexture as Texture2D;
		Texture2D face = GetFace(currentEmotion);
		if (face) visage.material.mainTexture = face;
	}
}
