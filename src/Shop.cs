/*
 * Sets up a shop slot for one prefab. Start gives the InstantiateItem a one-element list holding
 * the prefab, finds the Shop_icon and Shop_price children and adds an Objet to this object.
 * RefreshDisplay shows the prefab's image and price. It then calls CopyInfosObjet, which copies
 * the sold Objet's fields onto this object's Objet and marks it enVente.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Shop : MonoBehaviour {

	private	InstantiateItem sInstantiate;

	public  GameObject objetVenduGo;
	public  int price = -1;
	private Objet objetVendu;
	private Objet myObjet;
	private GameObject instGo;

	private Renderer iconeRenderer;
	private TextMesh priceTextMesh;

	public void Start() {
		if(!objetVenduGo) {
			print(name+" n'a pas d'objet assigné à la vente");
		} else {
			myObjet = gameObject.AddComponent<Objet>();
			sInstantiate = GetComponent<InstantiateItem>();
			sInstantiate.itemToInstAll = new GameObject[1];
			sInstantiate.itemToInstAll[0] = objetVenduGo;
			iconeRenderer = transform.Find("Shop_icon").GetComponent<Renderer>();
			priceTextMesh = transform.Find("Shop_price").GetComponent<TextMesh>();

			objetVendu = objetVenduGo.GetComponent<Objet>();

			RefreshDisplay();
		}
	}
	
	public void RefreshDisplay() {
		iconeRenderer.material.mainTexture = objetVendu.image;
		// A price of zero or less is replaced by valeurMarchande and stored. For example, -1 with
		// a valeurMarchande of 25 shows "25" and keeps 25 for later refreshes.
		if(price <= 0)
			price = objetVendu.valeurMarchande;
		if(price == 0)
			print(name+" vend un objet à 0 pièces de valeur");
		priceTextMesh.text = price+"";

		CopyInfosObjet();
	}

	public void CopyInfosObjet() {
		// Fields are read from a temporary inactive copy with its children removed, layer 0 and
		// untagged. The copy is destroyed at the end.
		instGo = Instantiate(objetVenduGo);
		instGo.SetActive(false);
		foreach(Transform t in instGo.transform) {
			Destroy(t.gameObject);
		}
		instGo.layer = 0;
		instGo.tag = "Untagged";
		objetVendu = instGo.GetComponent<Objet>();

		// DeclaredOnly copies only fields declared on the sold component's runtime type, not on
		// its base classes.
		System.Reflection.BindingFlags bindingFlags= System.Reflection.BindingFlags.Public
						| System.Reflection.BindingFlags.NonPublic
						| System.Reflection.BindingFlags.Instance
						| System.Reflection.BindingFlags.DeclaredOnly;

		System.Reflection.FieldInfo[] myFilelds= objetVendu.GetType().GetFields(bindingFlags);
		foreach (System.Reflection.FieldInfo fieldInfo in myFilelds) {
			fieldInfo.SetValue(myObjet, fieldInfo.GetValue(objetVendu));
		}

		// These assignments overwrite the copied values.
		myObjet.quantityGiven = 0;
		myObjet.matiere = Matiere.Bois;
		myObjet.skillLinkedName = StaticVariables.GetSkillName(objetVendu.skillLinked,(" | Item: "+objetVendu.nameSystem));
		myObjet.enVente = true;

		Destroy(instGo);
	}
}
