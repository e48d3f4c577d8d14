using UnityEngine;
using System.Collections;

[System.Serializable]
public class Equipement : MonoBehaviour {
///////////////////////////////// VARIABLES ///////////////////////////

//////////////// Privé

	private Inventory Inventaire; // Inventaire
	private Stats sStats;

/////////////// Public

//// Corps
	[Header("Corps")]
	public Transform teteComplete; // Tête
	public Transform visage; // tête avec tous les détails sans coiffe
	public Texture2D visageTexture; // texture de la tête
	[Tooltip("0 = blanc, 1 = noir")]
	public int peauCouleur; // Couleur du visage
	public Texture2D corpsTexture; // Texture du corps de base (tenue de base)
	public Transform coiffure; // Coiffure
	public Color coiffureColor = Color.white; // Couleur de la coiffure
	public bool applyCoiffureColor; // Changer la couleur de la coiffure ?
	public Transform barbe; // Barbe
	public Color barbeColor = Color.white; // Couleur de la barbe
	public bool applyBarbeColor; // Changer la couleur de la Barbe ?
	private Texture2D coiffureTexture; // Couleur utilisée par les cheveux et barbe
	private Texture2D barbeTexture; // Couleur utilisée par les cheveux et barbe
	public Transform corps; // Corps
	public Transform corpsNu; // Corps
	public Transform jambeD; // Pied
	public Transform jambeG; // Pied
	public Texture2D brasNuD; // Bras
	public Texture2D brasNuG; // Bras

//// Stuff de départ
	[Header("Stuff de départ")]
	public GameObject chapeauStart; // Chapeau de départ
	public GameObject tenueStart; // bibab de départ
	public GameObject brasDStart; // bras de départ
	public GameObject brasGStart; // bras de départ
	public GameObject botteDStart; // botte de départ
	public GameObject botteGStart; // botte de départ
	public GameObject epauliereDStart; // épaulière de départ
	public GameObject epauliereGStart; // épaulière de départ
	public GameObject capeStart; // Cape de départ
	public GameObject bouclierStart; // Bouclier de départ
	private GameObject[] stuffDepartInstan; // Stuff de départ instancié

//// Parties du corps
	[HideInInspector]
	public Transform teteTrans; // Tête
	private Transform barbeTrans; // Barbe
	private Transform coiffureTrans; // Coiffure
	private Transform tenueTrans; // Plastron
	private Transform brasDTrans; // Bras
	private Transform brasGTrans; // Bras
	private Transform piedDTrans; // Pied
	private Transform piedGTrans; // Pied
	private Transform epauleDTrans; // Epaule
	private Transform epauleGTrans; // Epaule

//// Equipement

	private Transform chapeau; // Chapeau
	private Transform tenue; // Tenue
	private Transform brasD; // Forearms
	private Transform brasG; // Forearms
	private Transform botteD; // Chaussures
	private Transform botteG; // Chaussures
	private Transform epauliereD; // Epauliere
	private Transform epauliereG; // Epauliere
	private Transform bouclier; // Bouclier
	private Transform cape; // Cape

//// Options
	[Header("Options")]

	public bool cantChangeArms; // Peux pas changer la tenue
	public Texture2D applySpecialTextureOnTenue; // Tenue d'une année maléfique
	private Texture2D textureBaseTenue; // Texture de base de la tenue

// ******************** Awake ********************
	public virtual void Awake () {
		PrepareCoiffureTexture();

		Inventaire = (Inventory) GetComponent (typeof(Inventory));
		sStats = (Stats) GetComponent (typeof(Stats));
	}

// ******************** PrepareCoiffureTexture ********************
	public virtual void PrepareCoiffureTexture () {
		// Only the hair texture is reset here. The beard texture keeps its last value when
		// applyBarbeColor is off.
		coiffureTexture = null;
		if(applyCoiffureColor){
			coiffureTexture = new Texture2D(1,1,TextureFormat.ARGB32,false);
			coiffureTexture.SetPixel(0,0,coiffureColor);
			coiffureTexture.filterMode = FilterMode.Point;
			coiffureTexture.wrapMode = TextureWrapMode.Clamp;
			coiffureTexture.Apply();
		}
		if(applyBarbeColor){
			barbeTexture = new Texture2D(1,1,TextureFormat.ARGB32,false);
			barbeTexture.SetPixel(0,0,barbeColor);
			barbeTexture.filterMode = FilterMode.Point;
			barbeTexture.wrapMode = TextureWrapMode.Clamp;
			barbeTexture.Apply();
		}
	}

// ******************** Start ********************
	public virtual IEnumerator Start () {
// Tete 
		teteTrans = transform.Find("Tete");// Tête
		if(visageTexture)teteTrans.GetComponent<Renderer>().material.mainTexture = visageTexture;// Tête

		coiffureTrans = teteTrans.Find("Coiffure"); // Coiffure

// Corps 
		tenueTrans = transform.Find("Tenue"); // Plastron	
		if(corpsTexture)tenueTrans.GetComponent<Renderer>().material.mainTexture = corpsTexture; // Plastron


		brasDTrans = transform.Find("BrasDroit"); // Bras
		brasGTrans = transform.Find("BrasGauche"); // Bras

// Jambe 
		piedDTrans = transform.Find("JambeD"); // Pied
		// The two legs are pushed apart by 0.005 on X each, giving 0.01 in total.
		piedDTrans.localPosition = new Vector3(piedDTrans.localPosition.x-0.005f,piedDTrans.localPosition.y,piedDTrans.localPosition.z); // Pied
		piedGTrans = transform.Find("JambeG"); // Pied
		piedGTrans.localPosition = new Vector3(piedGTrans.localPosition.x+0.005f,piedGTrans.localPosition.y,piedGTrans.localPosition.z); // Pied

//// Bras
			brasG = transform.Find("BrasG"); // Bras
				if(brasNuD){ // Si bras nu on le met ...
					brasDTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = brasNuD;
				}
				if(brasNuG)brasGTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = brasNuG;
				if(brasDTrans){ brasDTrans.localPosition = new Vector3(brasDTrans.localPosition.x,brasDTrans.localPosition.y,0); }
				if(brasGTrans){ brasGTrans.localPosition = new Vector3(brasGTrans.localPosition.x,brasGTrans.localPosition.y,0); }

//// Epaule
					epauleDTrans = new GameObject ("epauleD").transform;
					epauleGTrans = new GameObject ("epauleG").transform;
					epauleDTrans.parent = brasDTrans;
					epauleDTrans.localPosition = new Vector3(0.09f,-0.04f,0);
					epauleDTrans.localEulerAngles = new Vector3(0,0,248.5f);
					epauleGTrans.parent = brasGTrans;
					epauleGTrans.localPosition = new Vector3(0.09f,0.04f,0);
					epauleGTrans.localEulerAngles = new Vector3(0,180f,68.5f);

		SetHairStyle(); // Met la couleur de la coiffure
		SetBarbe();

		Transform tmpMesh = null;
			
		// An empty equipment array is reported after a 0.7 second wait instead of stopping. The
		// phase 1 call that follows still indexes Inventaire.equipement.
		if(Inventaire.equipement.Length == 0){
			yield return new WaitForSeconds(0.7f);
			print("Erreur d'équipement: " + name + " devrait avoir son équipement directement");
		}

//// CHAPEAU
// si un stuff de départ n'a pas été instancié, on le fait
		if(stuffDepartInstan==null)PrepareStartingStuff(0);
		PrepareStartingStuff(1);

		if(chapeauStart){// si il y avait un chapeau de départ ...
			if(teteTrans.childCount > 0)Destroy(teteTrans.GetChild(0).gameObject); // Destruction du mesh de tête ...
			tmpMesh = stuffDepartInstan[0].transform;
			Equip("chapeau",tmpMesh); // ... on équipe le chapeau
		}else{// si il n'y avait pas de chapeau de départ ...
			Desequip("chapeau",false,false); // ... on corrige la tête affiché pour qu'il n'est pas de chapeau.
		}

////////////// TENUE
		if(tenueStart){// si il y avait une tunique...
			if(tenueTrans.childCount > 0)Destroy(tenueTrans.GetChild(0).gameObject); // on détruit le plastron ...
			tmpMesh = stuffDepartInstan[1].transform;
			Equip("tenue",tmpMesh); // ... et on met la tunique

		}else if(corps){// si il n'y a pas de tenue mais que le joueur possède un corps à part
			if(tenueTrans.childCount > 0)Destroy(tenueTrans.GetChild(0).gameObject);
			Desequip("tenue",false,true); // on corrige aussi le affiché du corps.
		}

////////// BOTTE
		if(botteGStart){
			if(piedGTrans.childCount > 0)Destroy(piedGTrans.GetChild(0).gameObject);
			tmpMesh = stuffDepartInstan[2].transform;
			Equip("botteG", tmpMesh);
		}
		if(botteDStart){
			if(piedDTrans.childCount > 0)Destroy(piedDTrans.GetChild(0).gameObject);
			tmpMesh = stuffDepartInstan[3].transform;
			Equip("botteD", tmpMesh);
		}

////////// BOUCLIER
		if(bouclierStart){
			tmpMesh = stuffDepartInstan[4].transform;
			Equip("bouclier", tmpMesh);
		}

////////// EPAULIERE
		if(epauliereGStart){
			tmpMesh = stuffDepartInstan[5].transform;
			if(tmpMesh){
				Equip("epauliereG", tmpMesh);
			}
		}
		if(epauliereDStart){
			tmpMesh = stuffDepartInstan[6].transform;
			if(tmpMesh){
				Equip("epauliereD", tmpMesh);
			}
		}

////////// CAPE
		if(capeStart){
			tmpMesh = stuffDepartInstan[7].transform;
			if(tmpMesh)Equip("cape", tmpMesh);
		}

		yield return null;
	}

// ******************** PrepareStartingStuff ********************
	public virtual void PrepareStartingStuff (int phase) {
		int i;
		if(phase == 0){ // phase 0 = Instancier les GameObjects, phase 1 les rendre visible
			stuffDepartInstan = new GameObject[8];

			if(chapeauStart) // Chapeau de départ !!!
				stuffDepartInstan[0] = (GameObject) Instantiate (chapeauStart, transform.position, Quaternion.identity);
			if(tenueStart) // Tenue de départ !!!
				stuffDepartInstan[1] = (GameObject) Instantiate (tenueStart, transform.position, Quaternion.identity);
			if(botteGStart) // botte de départ gauche !!!
				stuffDepartInstan[2] = (GameObject) Instantiate (botteGStart, transform.position, Quaternion.identity);
			if(botteDStart) // Botte de départ droit !!!
				stuffDepartInstan[3] = (GameObject) Instantiate (botteDStart, transform.position, Quaternion.identity);
			if(bouclierStart) // bouclier de départ !!!
				stuffDepartInstan[4] = (GameObject) Instantiate (bouclierStart, transform.position, Quaternion.identity);
			if(epauliereGStart) // epauliere de départ gauche !!!
				stuffDepartInstan[5] = (GameObject) Instantiate (epauliereGStart, transform.position, Quaternion.identity);
			if(epauliereDStart) // epauliere de départ droit !!!
				stuffDepartInstan[6] = (GameObject) Instantiate (epauliereDStart, transform.position, Quaternion.identity);
			if(capeStart) // cape de départ !!!
				stuffDepartInstan[7] = (GameObject) Instantiate (capeStart, transform.position, Quaternion.identity);

			for(i=0;i<stuffDepartInstan.Length;i++){ // ... on desactive le tout !
				if(stuffDepartInstan[i])stuffDepartInstan[i].SetActive(false);
			}

		}else{
			for(i=0;i<stuffDepartInstan.Length;i++){ // ... on active le tout !
				if(stuffDepartInstan[i]){
					stuffDepartInstan[i].SetActive(true);

					if(Inventaire)Inventaire.equipement[i].quantity = 1; // On complete aussi le free space de l'inventaire
				}
			}
		}
	}

// ******************** Has ********************
	public virtual bool Has (string pieceEquipement) {
		// Only "Tenue" is recognised here; any other name returns false.
		if(pieceEquipement == "Tenue" && tenue != null)return true;
		else return false;
	}

// ******************** SetBarbe ********************
	public virtual void SetBarbe () {

		if(barbe){ // Barbe
			barbeTrans = ((Transform)Instantiate(barbe)).transform;
			barbeTrans.parent = teteTrans;
			barbeTrans.GetComponent<PosRot> ().Set ();

			if(gameObject.CompareTag("Player"))barbeTrans.gameObject.layer = 14;
			barbeTrans.name = "Barbe";
			// A beard with no colour of its own takes the hair colour texture, which may be null.
			if(barbeTexture)barbeTrans.GetComponent<Renderer>().material.mainTexture = barbeTexture;
			else barbeTrans.GetComponent<Renderer>().material.mainTexture = coiffureTexture;
		}
	}

// ******************** SetHairStyle ********************
	public virtual void SetHairStyle () {

		if(coiffure){
			// The new hairstyle keeps the local position and rotation of the one it replaces. Its
			// X angle is then forced to -90 or 0, depending on whether the prefab name contains
			// "coiffure".
			Quaternion tmpRot = coiffureTrans.localRotation; // Rotation d'une coiffure précédente
			Vector3 tmpPos = coiffureTrans.localPosition; // Position d'une coiffure précédente
			Destroy(coiffureTrans.gameObject); // on détruit le bloc de tete avec coiffure existant

			coiffureTrans = ((Transform)Instantiate(coiffure)).transform; // On le met
			if(gameObject.CompareTag("Player"))coiffureTrans.gameObject.layer = 14;
			coiffureTrans.parent = teteTrans;
			coiffureTrans.localRotation = tmpRot; // Rotation d'une coiffure précédente

			if(coiffureTrans.name.Contains("OBSOLETE"))print(name + " cheveux OBSOLETES");

			if(coiffureTrans.name.Contains("coiffure"))coiffureTrans.localEulerAngles = new Vector3(-90,coiffureTrans.localEulerAngles.y,coiffureTrans.localEulerAngles.z); // Rotation avec coiffure
			else coiffureTrans.localEulerAngles = new Vector3(0,coiffureTrans.localEulerAngles.y,coiffureTrans.localEulerAngles.z); // Rotation sans coiffure
			coiffureTrans.name = "Coiffure";
			coiffureTrans.localPosition = tmpPos; // Position d'une coiffure précédente

			coiffureTrans.localScale = new Vector3(1,1,1);
			if(coiffureTexture)coiffureTrans.GetComponent<Renderer>().material.mainTexture = coiffureTexture;// texture
		}
	}

// ******************** CanEquip ********************
	public virtual bool CanEquip (string type, Transform item) {
		// The weight check runs before the type check, and a null item fails here. CheckWeight
		// itself would not accept a null item.
		if(item && CheckWeight(type,item)){ // on vérifie si l'objet pèse pas plus lourd que ce quoi j'enlève ...
			Objet Obj = (Objet) item.GetComponent(typeof(Objet));
			if(Obj){ 
				if(type=="chapeau" && Obj.objetType != ObjetType.Helmet || type=="tenue" && Obj.objetType != ObjetType.Torso
					 || type=="bouclier" && Obj.objetType != ObjetType.Shield || type=="cape" && Obj.objetType != ObjetType.Cape ||
				 ((type=="botteG" || type=="botteD") && Obj.objetType != ObjetType.Shoes) || ((type=="epauliereG" || type=="epauliereD") && Obj.objetType != ObjetType.Pauldron))
					return false;
				else
					return true;
			}else return false;
		} else return false;
	}

// ******************** DropHead ********************
	public virtual void DropHead () {

		teteTrans.parent = null;
		teteTrans.gameObject.AddComponent(typeof(BoxCollider));
		teteTrans.gameObject.AddComponent(typeof(Rigidbody));
	}


// ******************** CheckWeight ********************
	 public virtual bool CheckWeight (Objet sObj) { // lorsqu'on vérifie pour equiper
		// The weight is checked against the lighter of the two boots or pauldrons already worn,
		// since equipping would replace that one. If a slot is empty, that side is chosen first
		// and nothing is subtracted. Capes fall through with a null type, so nothing is subtracted
		// for them.
		string type = null;

		if(sObj.objetType == ObjetType.Helmet) type = "chapeau";
		else if(sObj.objetType == ObjetType.Torso) type = "tenue";
		else if(sObj.objetType == ObjetType.Shoes){ // Si le joueur possède déjà une chaussure dans les 2 pieds alors on vérifie avec la plus légère
			if(!botteD) type = "botteD";
			else if(!botteG) type = "botteG";
			else{
				if(((Objet)botteD.GetComponent(typeof(Objet))).poids < ((Objet)botteG.GetComponent(typeof(Objet))).poids)type = "botteD";
				else type = "botteG";
			}
		}
		else if(sObj.objetType == ObjetType.Pauldron){ // Si le joueur possède déjà une épaulière sur les 2 épaules alors on vérifie avec la plus légère
			if(!epauliereD) type = "epauliereD";
			else if(!epauliereG) type = "epauliereG";
			else{
				if(((Objet)epauliereD.GetComponent(typeof(Objet))).poids < ((Objet)epauliereG.GetComponent(typeof(Objet))).poids)type = "epauliereD";
				else type = "epauliereG";
			}

		}else if(sObj.objetType == ObjetType.Shield) type = "bouclier";
		return CheckWeight(type,sObj.transform);
	}

   /// <summary>
   /// Only the "Player" tag is limited; other characters and items without an Objet always pass.
   /// Example: a load of 10, a worn hat weighing 2 and a new hat weighing 3 gives 11, which is then
   /// compared with poidsEquipementMax. Only the hat, outfit, boots and shield have their current
   /// item subtracted.
   /// </summary>
   public virtual bool CheckWeight (string type,Transform item) {
		if(transform.tag != "Player")return true;
		Objet curObj = (Objet) item.GetComponent(typeof(Objet));
		if(!curObj) return true;

		Objet eqObj = null;
		if(type == "chapeau" && chapeau) eqObj = (Objet) chapeau.GetComponent(typeof(Objet));
		else if(type == "tenue" && tenue) eqObj = (Objet) tenue.GetComponent(typeof(Objet));
		else if(type == "botteD" && botteD) eqObj = (Objet) botteD.GetComponent(typeof(Objet));
		else if(type == "botteG" && botteG) eqObj = (Objet) botteG.GetComponent(typeof(Objet));
		else if(type == "bouclier" && bouclier) eqObj = (Objet) bouclier.GetComponent(typeof(Objet));

		float poids =(float)( Inventaire.poidsEquipement);
		if(eqObj) poids -= eqObj.poids;
		poids += curObj.poids;

		return poids <= Inventaire.poidsEquipementMax;
	}

// ******************** Equip ********************
	public virtual bool Equip (string type, Transform item) {
		Vector3 tmpPos= default(Vector3),tmpRot= default(Vector3),tmpSize= default(Vector3);// variables temporaires
		int i;

		if(!item) return false;

		Objet Obj = (Objet) item.GetComponent(typeof(Objet));

		// A type that matches none of the listed names passes this check. It is then given stats
		// and weight, but no branch below parents it. An item without an Objet skips the check
		// entirely.
		if(Obj && (type=="chapeau" && Obj.objetType != ObjetType.Helmet || type=="tenue" && Obj.objetType != ObjetType.Torso
			 || type=="bouclier" && Obj.objetType != ObjetType.Shield || type=="cape" && Obj.objetType != ObjetType.Cape ||
			 ((type=="botteG" || type=="botteD") && Obj.objetType != ObjetType.Shoes) || ((type=="epauliereG" || type=="epauliereD") && Obj.objetType != ObjetType.Pauldron))) {
			return false;
		}

		// The tag is cleared before anything else so the item can no longer be picked up from the
		// ground once it is worn.
		item.tag = "Untagged"; // Emplechera de fouiller le gameobject qui est à terre une deuxième fois ...
		// The previous item of this type is unequipped first, without being dropped. Its weight
		// and stat bonuses are removed there, before the new item's weight and bonuses are added
		// below, so swapping one item for another keeps the totals consistent.
		Desequip(type,false,false); // on met l'ancien équipement du même type au sol avant : les stats et lz poids se mettront à jour dans cette fonction

//// On affiche l'objet sur le perso ...
		if(gameObject.CompareTag("Player")){
			if(type == "bouclier"){
				item.gameObject.layer = 9; // Bouclier

				foreach(Transform child in item){ // Et si il contient une torche comme enfant
					if(child.name == "default" || child.name == "Modele" || child.name == "FeuTorche 1"){
						foreach(Transform cchild in child){
							cchild.gameObject.layer = 9;
						}
					}
				}
			}else{
				item.gameObject.layer = 14; // Tout les autres objet
				foreach(Transform child in item){ // on vérifie qu'il ni a pas d'enfant torche ...
					if(child.name == "default" || child.name == "Modele" || child.name == "FeuTorche 1"){ // peux se mettre sur 'Torche 1 modif'
						foreach(Transform cchild in child){
							cchild.gameObject.layer = 14;
						}
					}
				}
			}

			if(Obj)Obj.Activer(true); // On active les particules et autres du gameObject
		}

//// Préparation : On supprime sa physique d'équipement, enlève sa possiblité d'interragir dutout, 
// remplit ses slots, déplace ce qu'il faut, on le met à la bonne place et on ajoute les stats d'items au perso

		if(Obj){
			tmpPos = Obj.positionWhenEquiped; // on le déplace à la position d'équipement
			tmpRot = Obj.rotationWhenEquiped; // on le met à sa rotation
			tmpSize= Obj.sizeWhenEquiped; // on le met à sa taille
			Obj.DisablePhysic(); // on supprime sa physique
			Obj.ResetSize(); // on désactive les colliders

//// On ajoute le poids aux stats
			if(Inventaire){
				Inventaire.poidsEquipement += Obj.poids;

				for(i=0;i<Obj.statImproved.Length;i++){ // ... et on ajoute les bonus de l'objet
					sStats.ManageBonusStat("add",Obj.statImproved[i].nameStat,Obj.statImproved[i].bonus, -1 );

				}
			}
		}

		if(type == "chapeau"){ // ... Et on met le chapeau
			if(!teteComplete)teteComplete = teteTrans; // Si il n'y a pas de tete où les yeux sont dessinés je le fait maintenant ...
			item.parent = teteTrans;

			// A zero equip position means none was set, so a default offset is used instead.
			if(tmpPos != Vector3.zero)item.transform.localPosition = tmpPos; 
			else item.transform.localPosition = new Vector3(-0.075f,-0.15f,-0.15f);

			chapeau = item;

			// The head mesh is replaced by either the face without hair or the full head. If
			// teteComplete is not assigned, the head transform itself is used as the full head.
			if(Obj && Obj.showOnlyVisage)teteTrans.GetComponent<MeshFilter>().mesh = visage.GetComponent<MeshFilter>().sharedMesh; // on change la tête avec les détails sans la coiffure
			else teteTrans.GetComponent<MeshFilter>().mesh = teteComplete.GetComponent<MeshFilter>().sharedMesh; // on change la tête avec les détails et la coiffure

			if(coiffureTrans){// Si le perso a une coiffure
				// Hair is shown, cut shorter with variant 1, or hidden depending on the hat.
				// Desequip restores variant 0 and turns the hair renderer back on.
				if(Obj.showHair){ // Vérifie que l'item afficher les cheveux
					if(Obj.showCutHair){ // Le chapeau coupe les cheveux
						((BindMeshToModele3D)coiffureTrans.GetComponent(typeof(BindMeshToModele3D))).Variante(1); // on change de coiffure pour une plus petite
					}
				 }else coiffureTrans.GetComponent<MeshRenderer>().enabled = false; // Les cheveux sont cachés
			}
			item.transform.localEulerAngles = tmpRot;
		}

		else if(type == "bouclier"){ // ... Et on met le bouclier
			item.parent = brasGTrans;
			if(tmpPos != Vector3.zero)item.transform.localPosition = tmpPos;
			else item.transform.localPosition = new Vector3(-0.075f,-0.15f,-0.15f);
			if(tmpRot != Vector3.zero)item.transform.localEulerAngles = tmpRot;
			bouclier = item;
		}

		else if(type == "tenue"){ // ... Et j'ajuste le corps
			item.parent = tenueTrans;

			// The body is hidden unless the outfit asks to keep it. Because of the else, the
			// naked-body mesh is used only when the outfit keeps the body visible or the body has
			// no MeshRenderer.
			if(tenueTrans.GetComponent<MeshRenderer>() && !Obj.dontHideBody) tenueTrans.GetComponent<MeshRenderer>().enabled = false; // J'enlève le corps du joueur
			else if(Obj.nakedBody && corpsNu) tenueTrans.GetComponent<MeshFilter>().mesh = corpsNu.GetComponent<MeshFilter>().sharedMesh; // if la tenue n'affiche pas


			item.transform.localPosition = Vector3.zero;
			tenue = item;
			item.localEulerAngles = Vector3.zero;

			// Feet and boots are hidden together so nothing shows below an outfit that covers the
			// legs. When the legs are not covered, a boot is shown in place of the bare foot.
			if(Obj && Obj.hideFeet){ // si la tenue cache les jambes, on cache les jambes :p
				piedDTrans.GetComponent<Renderer>().enabled = false;
				piedGTrans.GetComponent<Renderer>().enabled = false;
				if(botteG)botteG.GetComponent<Renderer>().enabled = false;
				if(botteD)botteD.GetComponent<Renderer>().enabled = false;
			}else{
				if(botteG)botteG.GetComponent<Renderer>().enabled = true; else piedGTrans.GetComponent<Renderer>().enabled = true; // si la tenue posède des pied sans botte on les affiches
				if(botteD)botteD.GetComponent<Renderer>().enabled = true; else piedDTrans.GetComponent<Renderer>().enabled = true;
			}
			if(Obj.textureSpeciale.Length>0 && !cantChangeArms){ // La tenue a une texture special ?
				// The special texture at index peauCouleur is used for the right arm, so the array
				// must cover the skin colour index, where 0 is white and 1 is black. When a third
				// entry exists, the left arm uses index 2.
				brasDTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = Obj.textureSpeciale[peauCouleur];
				if(Obj.textureSpeciale.Length>2)brasGTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = Obj.textureSpeciale[2]; else brasGTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = Obj.textureSpeciale[peauCouleur];
			}else{
				if(brasNuD)brasDTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = brasNuD;
				if(brasNuG)brasGTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = brasNuG;
			}
			if(Obj && Obj.epaulieres.Length > 0){ // les epaulieres
				Obj.epaulieres[0].parent = brasDTrans;
				Obj.epaulieres[1].parent = brasGTrans;
			}

			if(applySpecialTextureOnTenue){
				textureBaseTenue = (Texture2D)tenue.GetComponent<Renderer>().material.mainTexture;
				tenue.GetComponent<Renderer>().material.mainTexture = applySpecialTextureOnTenue;
			}

			item.transform.localEulerAngles = tmpRot;
		}

		else if(type == "botteD"){ // ... Et j'ajuste les pieds
			piedDTrans.GetComponent<Renderer>().enabled = false; // J'enlève les pieds du joueur

			item.parent = piedDTrans;
			item.transform.localPosition = Vector3.zero;
			botteD = item;
			item.localEulerAngles = Vector3.zero;

			// A boot put on while a leg-covering outfit is worn stays hidden.
			if(tenue && ((Objet)tenue.GetComponent(typeof(Objet))).hideFeet) botteD.GetComponent<Renderer>().enabled = false;// une tunique cache les pieds ? ... on cache les bottes :p

			item.transform.localEulerAngles = tmpRot;
		}

		else if(type == "botteG"){ // ... Et j'ajuste les pieds
			piedGTrans.GetComponent<Renderer>().enabled = false; // J'enlève les pieds du joueur

			item.parent = piedGTrans;
			item.transform.localPosition = Vector3.zero;
			botteG = item;
			item.localEulerAngles = Vector3.zero;

			if(tenue && ((Objet)tenue.GetComponent(typeof(Objet))).hideFeet) botteG.GetComponent<Renderer>().enabled = false;// une tunique cache les pieds ? ... on cache les bottes :p

			item.transform.localEulerAngles = tmpRot;
		}

		else if(type == "epauliereG" || type == "epauliereD"){ // ... Et j'ajuste les épaulieres
			if(type == "epauliereG"){
				item.parent = epauleGTrans;
				epauliereG = item;
			}else{
				item.parent = epauleDTrans;
				epauliereD = item;
			}

			item.transform.localEulerAngles = tmpRot;
			item.transform.localPosition = tmpPos;
			// The right pauldron reuses the left-side equip position with Z negated, so a single
			// positionWhenEquiped value serves both shoulders. For example, (0.1, 0.02, 0.05)
			// becomes (0.1, 0.02, -0.05).
			if(type == "epauliereD")item.transform.localPosition = new Vector3(item.transform.localPosition.x,item.transform.localPosition.y,-tmpPos.z);
		}

		else if(type == "cape"){ // ... Et on met la cape
			item.parent = teteTrans;

			if(tmpPos != Vector3.zero)item.transform.localPosition = tmpPos;
			else item.transform.localPosition = new Vector3(0f,-0.59f,-0.265f);

			item.transform.localEulerAngles = tmpRot;

			cape = item;
		}

//// J'ajoute aussi l'item à l'inventaire si c'est un monstre
		if(Obj && Inventaire && transform.tag != "Player"){// Le joueur n'a pas besoin de conserver l'objet dans sont image d'equipement
			// Only non-player characters keep the equipped object in their inventory slot, using
			// the same 0 to 7 order as the starting gear. The GameObject is stored too, so the
			// item can be thrown out when the character dies.
			dynamic emplacement = null;
			switch(type){
				case "chapeau": 
				emplacement = Inventaire.equipement[0];
				emplacement.objet = (Objet) chapeau.GetComponent(typeof(Objet));
				break;
				case "tenue": 
				emplacement = Inventaire.equipement[1];
				emplacement.objet = (Objet) tenue.GetComponent(typeof(Objet));
				break;
				case "botteG": 
				emplacement = Inventaire.equipement[2];
				emplacement.objet = (Objet) botteG.GetComponent(typeof(Objet));
				break;
				case "botteD": 
				emplacement = Inventaire.equipement[3];
				emplacement.objet = (Objet) botteD.GetComponent(typeof(Objet));
				break;
				case "bouclier": 
				emplacement = Inventaire.equipement[4];
				emplacement.objet = (Objet) bouclier.GetComponent(typeof(Objet));
				break;
				case "epauliereG": 
				emplacement = Inventaire.equipement[5];
				emplacement.objet = (Objet) epauliereG.GetComponent(typeof(Objet));
				break;
				case "epauliereD": 
				emplacement = Inventaire.equipement[6];
				emplacement.objet = (Objet) epauliereD.GetComponent(typeof(Objet));
				break;
				case "cape": 
				emplacement = Inventaire.equipement[7];
				emplacement.objet = (Objet) cape.GetComponent(typeof(Objet));
				break;
			}
			emplacement.go = item.gameObject; // Je garde aussi le gameObject en référence pour le splasher quand l'ennemi meurt
			Inventaire.CalculeArmorValue();
		}

		// The scale stored in the item's equip size is applied to every item type, so an unset
		// size is used as it is.
		item.transform.localScale = tmpSize; // On remet sa taille à la taille de l'équipement



// ******************** corrige jointure entre arrière du bras et avant bras gauche
		if(type == "epauliereG")
			if(tmpRot == Vector3.zero){
				item.transform.localScale = new Vector3(item.transform.localScale.x, item.transform.localScale.y, -item.transform.localScale.z);
			}else{
				item.transform.localScale = new Vector3(item.transform.localScale.x, -item.transform.localScale.y, item.transform.localScale.z);
			}
		return true;
	}

// ******************** Desequip ********************
	public virtual void Desequip (string type, bool drop, bool displayMesh) {
		Objet tmpObj = null;

		if(type == "chapeau"){
			if(chapeau) tmpObj = (Objet) chapeau.GetComponent(typeof(Objet));
			if(teteComplete)teteTrans.GetComponent<MeshFilter>().mesh = teteComplete.GetComponent<MeshFilter>().sharedMesh; // Si le perso avait un chapeau c'est que sa tete était reconstitué donc je la remplace :)
			if(coiffureTrans){
				((BindMeshToModele3D)coiffureTrans.GetComponent(typeof(BindMeshToModele3D))).Variante(0); // je remet la bonne coiffé si pas de variante
				coiffureTrans.GetComponent<MeshRenderer>().enabled = true; // On remet à nouveau la coiffure
			}

			if(drop && tmpObj) tmpObj.Eject(false);
			chapeau = null;

		}else if(type == "tenue"){
			if(tenue) tmpObj = (Objet) tenue.GetComponent(typeof(Objet));
			if(corps){
				if(displayMesh){
					tenueTrans.GetComponent<MeshFilter>().mesh = corps.GetComponent<MeshFilter>().sharedMesh; // On remet le corps de base
					tenueTrans.GetComponent<MeshRenderer>().enabled = true;
				}
			}
			if(drop && tmpObj) {
				tmpObj.Eject(false);
				// The stored base texture is restored only when the outfit is dropped. Unequipping
				// without dropping leaves the special texture on the item.
				if(applySpecialTextureOnTenue){ // On remet la texture méchante de base
					tenue.GetComponent<Renderer>().material.mainTexture = textureBaseTenue;
					textureBaseTenue = null;
				}
			}
			if(brasNuD)brasDTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = brasNuD; // On remet les bras à leurs texture de base
			if(brasNuG)brasGTrans.GetChild(0).GetComponent<Renderer>().material.mainTexture = brasNuG;

			tenue = null;
			
			if(botteD)botteD.GetComponent<Renderer>().enabled = true; else piedDTrans.GetComponent<Renderer>().enabled = true; // Les bottes ne sont plus alignées au tenue, on les affiches
			if(botteG)botteG.GetComponent<Renderer>().enabled = true; else piedGTrans.GetComponent<Renderer>().enabled = true;

		}else if(type == "botteD"){
			if(botteD) tmpObj = (Objet) botteD.GetComponent(typeof(Objet));
			if(drop && tmpObj) {
				tmpObj.Eject(false);
				botteD.GetComponent<Renderer>().enabled = true;
			}
			if(jambeD){
				if(displayMesh)piedDTrans.GetComponent<MeshFilter>().mesh = jambeD.GetComponent<MeshFilter>().sharedMesh;
			}

			botteD = null;

			piedDTrans.GetComponent<Renderer>().enabled = true;

		}else if(type == "botteG"){
			if(botteG) tmpObj = (Objet) botteG.GetComponent(typeof(Objet));
			if(drop && tmpObj) {
				tmpObj.Eject(false);
				botteG.GetComponent<Renderer>().enabled = true;
			}
			if(jambeG){
				if(displayMesh)piedGTrans.GetComponent<MeshFilter>().mesh = jambeG.GetComponent<MeshFilter>().sharedMesh;
			}

			botteG = null;

			piedGTrans.GetComponent<Renderer>().enabled = true;

		}else if(type == "epauliereD"){
			if(epauliereD) tmpObj = (Objet) epauliereD.GetComponent(typeof(Objet));
			if(drop && tmpObj) {
				tmpObj.Eject(false);
				epauliereD.GetComponent<Renderer>().enabled = true;
			}
			epauliereD = null;

		}else if(type == "epauliereG"){
			if(epauliereG) tmpObj = (Objet) epauliereG.GetComponent(typeof(Objet));
			if(drop && tmpObj) {
				tmpObj.Eject(false);
				epauliereG.GetComponent<Renderer>().enabled = true;
			}
			epauliereG = null;

		}else if(type == "bouclier"){
			if(bouclier) tmpObj = (Objet) bouclier.GetComponent(typeof(Objet));
			if(drop && tmpObj) tmpObj.Eject(false);
			bouclier = null;
		}

		// The cape uses a separate if rather than an else-if, but it is still reached only when
		// the type is "cape".
		if(type == "cape"){
			if(cape) tmpObj = (Objet) cape.GetComponent(typeof(Objet));
			if(drop && tmpObj) ((Objet) cape.GetComponent(typeof(Objet))).Eject(false);
			cape = null;
		}

// ******************** Remove weight
		if(Inventaire && tmpObj){
			Inventaire.poidsEquipement -= tmpObj.poids;
			// Repeated float subtraction can leave a tiny leftover. Any value below 0.001,
			// including a negative one, is clamped to 0.
			if(Inventaire.poidsEquipement <0.001f)Inventaire.poidsEquipement = 0;

			for(var i=0;i<tmpObj.statImproved.Length;i++){ // ... et on retire les bonus de l'objet
				sStats.ManageBonusStat("remove",tmpObj.statImproved[i].nameStat,tmpObj.statImproved[i].bonus, -1 );
			}
		}
	}

// ******************** DropAll ********************
	public virtual void DropAll (bool dead) {
		// A disabled component drops nothing.
		if(!enabled)return;

		if(dead){
			// Before anything falls, each worn piece is renamed with "_DE_" and an instance
			// counter, so later cleanup by name does not catch the dropped equipment.
			Transform[] tmpTableauDeCompiz = {chapeau,tenue,brasD,brasG,botteD,botteG,epauliereD,epauliereG,bouclier,cape};
			for(var i=0;i<tmpTableauDeCompiz.Length;i++){ // change le nom à tout ce qui doit tomber, pour pas que le perso netttoie les équipements
				if(tmpTableauDeCompiz[i])tmpTableauDeCompiz[i].name = tmpTableauDeCompiz[i].name.Replace("(Clone)", string.Empty) + "_DE_" + StaticVariables.GetCompteurInstances();
			}
		}
		// on désactive les stats de l'item
		if(Inventaire.respawned && dead==true){ // Parce que l'objet est déjà à terre quand il est joué en splash une deuxième fois

		}else{
			// When the character dies, each piece is ejected and the base meshes are not restored.
			// When it is still alive, the pieces are removed without being ejected and the base
			// body meshes are shown again.
			Desequip("chapeau",dead,!dead);
			Desequip("tenue",dead,!dead);
			Desequip("botteD",dead,!dead);
			Desequip("botteG",dead,!dead);
			Desequip("epauliereD",dead,!dead);
			Desequip("epauliereG",dead,!dead);
			Desequip("bouclier",dead,!dead);
			Desequip("cape",dead,!dead);
		}

		if(dead){ // Je cache les pieds du monstre car sinon ça dépasse sous la jupe ...
			piedDTrans.GetComponent<Renderer>().enabled = false;
			piedGTrans.GetComponent<Renderer>().enabled = false;
		}
	}

// Un peu d'auto nettoyage ^^
	public virtual void DisableStuffAtStart () {
		chapeauStart = null;
		tenueStart = null;
		brasDStart = null;
		brasGStart = null;
		botteDStart = null;
		botteGStart = null;
		epauliereDStart = null;
		epauliereGStart = null;
		capeStart = null;
		bouclierStart = null;
	}

// ******************** Main ********************
	public virtual void Main () {}
}
