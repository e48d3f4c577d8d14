/*
 * Sets up a collectible card from its number: numCard is 1-based, so card 3 takes element 2 of the
 * name and texture arrays and gets the system name CollectionCard3.
 */
using UnityEngine;
[System.Serializable]
public class CardGame : MonoBehaviour {
public int numCard = 0;  
public Texture2D[] texturesInv;  
public Texture2D[] textures;   
public string[] namesEn;
public string[] namesFr;


public void Start () {
	Objet objet = (Objet) GetComponent(typeof(Objet));
	objet.nameSystem = "CollectionCard"+numCard;
	objet.names[0] = numCard + " - " + namesEn[numCard-1];
	objet.names[1] = numCard + " - " + namesFr[numCard-1];
	objet.image = texturesInv[numCard-1];
	((Renderer) GetComponent(typeof(Renderer))).material.mainTexture = textures[numCard-1];
}

}
