/*
 * Acts as a pressure plate that lowers the "PanierPressionMesh" object found under the root while
 * an object with an authorised tag rests in its trigger, and raises it again once the plate is no
 * longer pressed. When exactItemNeeded is non-empty, only objects whose Objet.nameSystem matches
 * award points. Points go from each plate to a master plate. The master calls Use(false) on its
 * Trigger when its total exactly equals sommeNecessaire. When an object leaves the trigger, or its
 * collider is disabled while resting, ObjetExit takes the points back and can call
 * DesactiveTrigger on the master.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class PlaquePression : MonoBehaviour
{

	private AudioSource audioS;
	/// <summary>
	/// When left empty, Start makes the plate its own master, so points land on its own
	/// sommeTotale.
	/// </summary>
	public PlaquePression masterPlaque;
	public Collider[] objetsPosesCol;
	/// <summary>
	/// Parallel by index to objetsPosesCol and captured when each collider is added, so ObjetExit
	/// still gets a tag for a collider that has been disabled since.
	/// </summary>
	private string[] objetsPosesTag;
	public int sommeNecessaire;
	public int sommeToAddToMaster;
	public bool alwaysPressed;
	private bool pressed;
	public bool pressedAndScored;
	public int sommeTotale;
	public string[] tagsAuthorised;
	[Tooltip("Type the system name of the item")]
	public string[] exactItemNeeded;
	private Transform panier;
	private float positionPanierStart;
	/// <summary>
	/// Local Y the basket sinks to when pressed; Update only moves it down while it is above this
	/// value.
	/// </summary>
	public float positionPanierToGo = -0.445f;
	public AudioClip[] sounds;
	// Use this for initialization
	public virtual void Start()
	{
		audioS = (AudioSource)GetComponent(typeof(AudioSource));
		if (!masterPlaque)
		{
			masterPlaque = this;
		}
		panier = transform.root.Find("PanierPressionMesh");
		positionPanierStart = panier.localPosition.y;
		if (alwaysPressed)
		{
			// These plates start pressed and add their points at once, without sound;
			// OnTriggerStay and ObjetExit then ignore them.
			Press(false, true);
		}
	}

	
	public virtual void Update()
	{
		// With no exact item required, any press counts as scored.
		if (exactItemNeeded.Length == 0)
		{
			pressedAndScored = pressed;
		}
		if (!pressed && pressedAndScored)
		{
			pressed = true;
		}
		if (pressed)
		{
			if (panier.localPosition.y > positionPanierToGo)
			{
				// Covers 5% of the remaining distance per frame, e.g. from 0 toward -0.445 the
				// first frame reaches -0.02225; the snap below ends the approach because the lerp
				// never lands exactly.
				float newY = Mathf.Lerp(panier.localPosition.y, positionPanierToGo, 0.05f);
				Vector3 localPos = panier.localPosition;
				localPos.y = newY;
				panier.localPosition = localPos;
				if (Mathf.Abs(panier.localPosition.y - positionPanierToGo) < 0.01f)
				{
					localPos = panier.localPosition;
					localPos.y = positionPanierToGo;
					panier.localPosition = localPos;
				}
			}
		}
		else
		{
			if (panier.localPosition.y < positionPanierStart)
			{
				float newY = Mathf.Lerp(panier.localPosition.y, positionPanierStart, 0.05f);
				Vector3 localPos = panier.localPosition;
				localPos.y = newY;
				panier.localPosition = localPos;
			}
		}
		if (objetsPosesCol != null)
		{
			if (pressed && !alwaysPressed)
			{
				int i = 0;
				while (i < objetsPosesCol.Length)
				{
					// A collider that is still referenced but disabled is treated as having left
					// the plate.
					if ((bool)objetsPosesCol[i] && !objetsPosesCol[i].enabled)
					{
						StartCoroutine(ObjetExit(objetsPosesCol[i], objetsPosesTag[i]));
					}
					i++;
				}
			}
		}
	}

	
	/// <summary>
	/// Uses exact equality, so a total above sommeNecessaire returns false.
	/// </summary>
	public virtual bool CheckTotal(bool act)
	{
		if (sommeTotale == sommeNecessaire)
		{
			if (act)
			{
				((Trigger)GetComponent(typeof(Trigger))).Use(false);
			}
			return true;
		}
		return false;
	}

	
	public virtual void OnTriggerStay(Collider col)
	{
		// Once scored, further contact is ignored, so points are added only once per press.
		if (pressedAndScored || alwaysPressed)
		{
			return;
		}
		string colTag = col.gameObject.tag;
		Objet objetScript = null;
		if (exactItemNeeded.Length > 0)
		{
			objetScript = (Objet)col.transform.GetComponent(typeof(Objet));
		}
		for (int i=0; i<tagsAuthorised.Length; i++)
		{
			if (tagsAuthorised[i] == colTag)
			{
				if (exactItemNeeded.Length == 0)
				{
					Press(true, true);
					ObjetPose("Add", col);
					break;
				}
				if (objetScript != null)
				{
					for (int j=0; j<exactItemNeeded.Length; j++)
					{
						if (objetScript.nameSystem == exactItemNeeded[j])
						{
							Press(true, true);
							ObjetPose("Add", col);
							return;
						}
					}
				}
				// Authorised tag but wrong or unidentified item: the plate goes down with sound
				// but adds no points.
				Press(true, false);
				ObjetPose("Add", col);
				break;
			}
		}
	}

	
	public virtual void ObjetPose(string action, Collider col)
	{
		if (action == "Add")
		{
			objetsPosesCol = CPush.Push(col, objetsPosesCol, false);
		}
		else
		{
			if (action == "Remove")
			{
				objetsPosesCol = CPush.Remove(col, objetsPosesCol);
			}
		}
		// Rebuilt after every change so tags stay aligned with colliders; destroyed entries get a
		// null tag.
		objetsPosesTag = new string[objetsPosesCol.Length];
		for (int i=0; i<objetsPosesCol.Length; i++)
		{
			if ((bool)objetsPosesCol[i])
			{
				objetsPosesTag[i] = objetsPosesCol[i].gameObject.tag;
			}
		}
	}

	
	public virtual void Press(bool playSound, bool awardPoints)
	{
		// Sound plays only on the change to pressed, because OnTriggerStay can call this every
		// frame.
		if (playSound && !pressed)
		{
			// The stored setting is divided by 10, so the default 5 gives volume 0.5.
			audioS.volume = PlayerPrefs.GetInt("VolumeSound", 5) / 10f;
			audioS.PlayOneShot(sounds[0]);
		}
		pressed = true;
		if (awardPoints)
		{
			pressedAndScored = pressed;
		}
		if (awardPoints && sommeToAddToMaster > 0)
		{
			masterPlaque.sommeTotale += sommeToAddToMaster;
			masterPlaque.CheckTotal(true);
		}
	}

	
	public virtual void DesactiveTrigger()
	{
		((Trigger)GetComponent(typeof(Trigger))).Use(false);
	}

	
	public virtual void OnTriggerExit(Collider col)
	{
		StartCoroutine(ObjetExit(col, col.gameObject.tag));
	}

	
	public virtual IEnumerator ObjetExit(Collider col, string colTag)
	{
		if (pressed && !alwaysPressed)
		{
			ObjetPose("Remove", col);
			Objet objetScript = null;
			if (exactItemNeeded.Length > 0)
			{
				objetScript = (Objet)col.transform.GetComponent(typeof(Objet));
			}
			for (int i=0; i<tagsAuthorised.Length; i++)
			{
				if (tagsAuthorised[i] == colTag)
				{
					// Sampled before subtracting, so it tells whether the goal was met with this
					// item's points still counted.
					bool itemWasCounted = masterPlaque.CheckTotal(false);
					if (exactItemNeeded.Length == 0)
					{
						masterPlaque.sommeTotale -= sommeToAddToMaster;
						pressed = false;
						audioS.volume = PlayerPrefs.GetInt("VolumeSound", 5) / 10f;
						audioS.PlayOneShot(sounds[1]);
						if (itemWasCounted)
						{
							masterPlaque.DesactiveTrigger();
						}
						yield break;
					}
					if (objetScript != null && pressedAndScored)
					{
						for (int j=0; j<exactItemNeeded.Length; j++)
						{
							if (objetScript.nameSystem == exactItemNeeded[j])
							{
								masterPlaque.sommeTotale -= sommeToAddToMaster;
								pressed = false;
								pressedAndScored = pressed;
								if (itemWasCounted)
								{
									masterPlaque.DesactiveTrigger();
								}
								// If the plate is pressed again during this wait, the release
								// sound is skipped.
								yield return new WaitForSeconds(0.1f);
								if (!pressed)
								{
									audioS.volume = PlayerPrefs.GetInt("VolumeSound", 5) / 10f;
									audioS.PlayOneShot(sounds[1]);
								}
								yield break;
							}
						}
					}
					// An authorised object that did not score raises the plate without changing
					// the total.
					pressed = false;
					audioS.volume = PlayerPrefs.GetInt("VolumeSound", 5) / 10f;
					audioS.PlayOneShot(sounds[1]);
					yield break;
				}
			}
			yield return null;
		}
	}

	
	// Required by UnityScript to convert any static statements into a constructor body
	public virtual void Main()
	{
	}

}
