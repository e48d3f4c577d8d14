using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ComputerChoice : MonoBehaviour {
	/*Script indispensable à la création d'un poste informatique demandant des sélections de la part du joueur
	le programme nécéssite un object Text sur lui-même et un autre enfant de son parent pour les dialogues de l'ordinateur
	*/
	Inventory Inventaire;
	public UnityEngine.UI.Text computerText;
	public UnityEngine.UI.Text choiceText;
	public int cost = -1;
	public ComputerChoice[] load;
	public ComputerChoice[] unload;
	public bool unloadItself = true;
	public string newComputerText;
	public string newChoiceText;
	public int newCost = -1;
	public Trigger[] triggersToActivate;
	public Trigger[] triggersToLock;
	public Trigger[] triggersToUnlock;
	public Pilotage pilotage;
	public string warpDestination;
	bool focused;

	public IEnumerator Start () {
		// Requires a sibling named TextBase that holds a Text component.
		computerText = transform.parent.Find("TextBase").GetComponent<UnityEngine.UI.Text>();
		choiceText = GetComponent<UnityEngine.UI.Text>();
		// Literal \n typed in the inspector is converted into real line breaks.
		computerText.text = computerText.text.Replace("\\n", "\n");
		choiceText.text = choiceText.text.Replace("\\n", "\n");
		// The player is looked up a moment later; Activated looks it up again if it is still
		// missing.
		yield return new WaitForSeconds(0.1f);
		Inventaire = GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>();
	}

	public void GetLoaded (bool state) {
		gameObject.SetActive(state);
	}

	public void Activated () {
		if (!Inventaire) Inventaire = GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>();
		if (cost > 0) {
			// A failed payment cancels the whole choice; newCost replaces cost only after a
			// successful payment.
			if (!Inventaire.Pay(cost)) return;
			if (newCost != -1) cost = newCost;
			}
		for (var i = 0; i < triggersToLock.Length; i++) triggersToLock[i].Lock (true);
		for (var i = 0; i < triggersToUnlock.Length; i++) triggersToUnlock[i].Lock (false);
		for (var i = 0; i < triggersToActivate.Length; i++) triggersToActivate[i].Use ();
		if (!string.IsNullOrEmpty(newChoiceText) && newChoiceText != string.Empty)
			{choiceText.text = newChoiceText.Replace("\\n", "\n");
			// Keeps the focus marker when the text is replaced while selected.
			if (focused) choiceText.text = "> " + choiceText.text;
			}
		if (!string.IsNullOrEmpty(newComputerText) && newComputerText != string.Empty) computerText.text = newComputerText.Replace("\\n", "\n");
		if (pilotage) pilotage.StartCoroutine (pilotage.Warp (warpDestination));
		for (var i = 0 ; i < load.Length ; i++) load[i].GetLoaded (true);
		for (var i = 0 ; i < unload.Length ; i++) unload[i].GetLoaded (false);
		// Hiding itself last lets the rest of the method run first; the warp coroutine runs on
		// the pilotage object so hiding this one does not stop it.
		if (unloadItself) GetLoaded (false);
	}

    public void Focus() {
		// Guards against adding the "> " prefix twice.
		if (focused) return;
		choiceText.text = "> " + choiceText.text;
		focused = true;
    }

    public void LoseFocus() {
		// Removes every "> " occurrence, including any inside the text itself.
		choiceText.text = choiceText.text.Replace("> ", string.Empty);
		focused = false;
    }
}
