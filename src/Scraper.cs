/*
 * Turns objects that carry scrap data into scrap prefabs. A collision is handled only while the
 * InstantiateItem reports ready and the incoming object has an Objet with a non-empty scrap array.
 * In that case it switches the "Scie" child's RandomPosRot and the AudioSource on, builds the
 * prefab list, starts InstantiateItem.CreateAll and destroys the object that hit it. Update
 * switches both off again whenever the instantiator reports ready while they are on.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Scraper : MonoBehaviour {

	private InstantiateItem sInstantiate;
	private RandomPosRot sRotation;
	private AudioSource sAudio;

	public GameObject[] scraps;

	private bool on;

	public void Awake () {
		sInstantiate = GetComponent<InstantiateItem>();
		sAudio = GetComponent<AudioSource>();
		sRotation = transform.Find("Scie").GetComponent<RandomPosRot>();
		OnOff(false);
	}
	
	public void Update () {
		if(on && sInstantiate.ready)
			OnOff(false);
	}

	public void OnOff(bool state) {
		sRotation.enabled = state;
		sAudio.enabled = state;
		on = state;
	}

	public void OnCollisionEnter (Collision col) {
		Transform colTr = col.transform;
		string colLayer = col.gameObject.tag;
		if(sInstantiate.ready) {
			Objet objet = colTr.GetComponent<Objet>();

			if(!objet || objet.scrap == null || objet.scrap.Length == 0)
				return;

			OnOff(true);
			List<GameObject> itemTemp = new List<GameObject>();
			// Each scrap entry adds its prefab quantity times. Wood takes scraps[3] with copeau
			// and scraps[0] without, Cloth takes scraps[2], Glass takes scraps[4] and every other
			// type takes scraps[1], so scraps needs at least five entries. For example, Cloth with
			// quantity 3 adds scraps[2] three times.
			for(int j=0;j<objet.scrap.Length;j++) {
				for(int i=0;i<objet.scrap[j].quantity;i++) {
					if(objet.scrap[j].scrapType == ScrapType.Wood) {
						if(objet.scrap[j].copeau)
							itemTemp.Add(scraps[3]);
						else
							itemTemp.Add(scraps[0]);
					} else if(objet.scrap[j].scrapType == ScrapType.Cloth) {
						itemTemp.Add(scraps[2]);
					} else if(objet.scrap[j].scrapType == ScrapType.Glass) {
						itemTemp.Add(scraps[4]);
					} else {
						itemTemp.Add(scraps[1]);
					}
				}
			}

			sInstantiate.itemToInstAll = itemTemp.ToArray();
			StartCoroutine(sInstantiate.CreateAll(false));
			Destroy(col.gameObject);
		}
	}
}
