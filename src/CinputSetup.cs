/*
 * Registers the game's default key bindings with cInput at startup and builds French and English
 * descriptions for them. There is one description per binding, in the same order, so entry i of
 * each description list describes the i-th key set. The lists are then copied into string arrays
 * and handed to cInput.GetDescription.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class CInputSetup : MonoBehaviour {
public string[] tabFr; //Envoi en français
public string[] tabEn; //Envoi en anglais
public Array decriptionsFr;
public Array decriptionsEn;

//On définit les touches dès le départ
public void Start () {

	decriptionsFr = new Array();
	decriptionsEn = new Array();

cInput.SetKey("Up", "W", "UpArrow");
	decriptionsFr.push("Avancer");
	decriptionsEn.push("Forward");
cInput.SetKey("Down", "S", "DownArrow");
	decriptionsFr.push("Reculer");
	decriptionsEn.push("Backward");
cInput.SetKey("Left", "A", "LeftArrow");
	decriptionsFr.push("Gauche");
	decriptionsEn.push("Left");
cInput.SetKey("Right", "D", "RightArrow");
	decriptionsFr.push("Droite");
	decriptionsEn.push("Right");
cInput.SetKey("Use item", "Mouse0");
	decriptionsFr.push("Utiliser objet/ Attaquer");
	decriptionsEn.push("Use item / Attack");
cInput.SetKey("Jump", "Space");
	decriptionsFr.push("Sauter");
	decriptionsEn.push("Jump");
cInput.SetKey("Use", "E");
	decriptionsFr.push("Utiliser");
	decriptionsEn.push("Use");
cInput.SetKey("Drop items","G");
	decriptionsFr.push("Lacher objet");
	decriptionsEn.push("Drop item");
cInput.SetKey("Reload weapon", "R");
	decriptionsFr.push("Recharger arme");
	decriptionsEn.push("Reload weapon");
cInput.SetKey("Grab items", "Mouse1");
	decriptionsFr.push("Déplacer objet (Maintenir)");
	decriptionsEn.push("Grab items (Hold)");
cInput.SetKey("Inventory", "Tab");
	decriptionsFr.push("Inventaire");
	decriptionsEn.push("Inventory");
cInput.SetKey("Next item", "Mouse Wheel Up");
	decriptionsFr.push("Objet/Page suivant(e)");
	decriptionsEn.push("Next item/page");
cInput.SetKey("Previous item", "Mouse Wheel Down");
	decriptionsFr.push("Objet/Page précédent(e)");
	decriptionsEn.push("Previous item/page");

// Hotkeys 1 to 9 come first and Hotkey0 last, following the number row where 0 comes after 9; that
// makes 23 bindings and 23 descriptions in all.
for (var i = 1; i<10; i++) {
	cInput.SetKey("Hotkey"+i, "Alpha"+i);
	decriptionsFr.push("Slot de raccourcis "+i);
	decriptionsEn.push("Hotkey "+i);
}

cInput.SetKey("Hotkey0", "Alpha0");
	decriptionsFr.push("Slot de raccourcis 0");
	decriptionsEn.push("Hotkey 0");

// Both arrays are sized from the lists after every push, so adding a binding only needs its two
// descriptions pushed alongside it.
tabFr = new string[decriptionsFr.length];
tabEn = new string[decriptionsEn.length];

for (var i = 0; i<tabFr.Length; i++) {
	tabFr[i] = (string) decriptionsFr[i];
	tabEn[i] = (string) decriptionsEn[i];
}

cInput.GetDescription(tabFr,tabEn);

}

public void Update () {
// Inside the editor, a null description list makes Update rerun Start, which rebuilds the bindings
// and descriptions.
if(Application.isEditor && decriptionsFr == null) Start();
}
}
