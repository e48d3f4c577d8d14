/*
 * Sets up a scene on start: it places a large cube far below the spawner, removes the spawner's
 * first child, and creates the main menu, player and music only when none already exist. A new
 * player gets its hair and beard settings, its profile name, and starting stats and switches
 * chosen from three stored replies. Start then launches EquipItems and, after half a second, ends
 * loading and enables the player's movement components. EquipItems and Equip both use sInventory,
 * which Start assigns before starting them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class Spawner : MonoBehaviour
{
	Inventory sInventory;
	public GameObject playerPrefab;
	public GameObject music;
	public GameObject mainMenu;
	public GameObject steamAPI;
	public Color colorLoadingScene;

	public GameObject chapeauToEquip;
	public GameObject tenueToEquip;

	public bool changeHairColor;
	public Color hairColor;
	public Transform hair;
	public Transform barbe;

	public virtual IEnumerator Start(){
		Transform cubeTr = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
		// The cube sits 2000 units below the spawner and spans 5000 by 5000 units, 10 thick.
		cubeTr.transform.position = transform.position - new Vector3(0, 2000, 0);
		cubeTr.localScale = new Vector3(5000, 10, 5000);
		// Assumes the spawner has at least one child.
		Destroy(transform.GetChild(0).gameObject);

		GameObject eventuelPlayer = GameObject.FindGameObjectWithTag("Player");
		GameObject eventuelMenu = GameObject.Find("MainMenu");
		GameObject eventuelleMusic = GameObject.Find("- Music");

		// Looked up by the name "MainMenu", so a scene reload does not add a second menu; the
		// Steam API object is added only when StaticVariables.steamManager converts to false.
		if(!eventuelMenu){
			if(!Boo.Lang.Runtime.RuntimeServices.ToBool(StaticVariables.steamManager)){
				GameObject sAPI = Instantiate(steamAPI);
				sAPI.name = "STEAM API";
			}
			Transform menu = Instantiate(mainMenu, transform.position, transform.rotation).transform;
			menu.name = "MainMenu";
			menu.GetComponent<MainMenu>().ShowCursor(false);
		}

		if(!eventuelPlayer){
			Transform player = Instantiate(playerPrefab, transform.position, transform.rotation).transform;
			Stats sStats = player.GetComponent<Stats>();
			Switches sSwitches = player.GetComponent<Switches>();
			Equipement sEquipement = player.GetComponent<Equipement>();

			if(changeHairColor){
				sEquipement.coiffureColor = hairColor;
				sEquipement.applyCoiffureColor = true;
				sEquipement.PrepareCoiffureTexture();
			}

			if(hair)
				sEquipement.coiffure = hair;
			if(barbe)
				sEquipement.barbe = barbe;

			sInventory = player.GetComponent<Inventory>();
			sStats.profileName = StaticVariables.playerName;

			// Each of the first three replies picks one branch, and any value other than 0, 1 or 2
			// applies nothing for that reply. For example, replies {2,1,0} give dex and agi base 6
			// plus the switches QS_Ruse, QS_Sword and QS_Staff.
			if(StaticVariables.questionsReplies != null){
				if(StaticVariables.questionsReplies[0] == 0)
					sStats.force.bBase = 8;
				else if(StaticVariables.questionsReplies[0] == 1)
					sStats.magie.bBase = 8;
				else if(StaticVariables.questionsReplies[0] == 2){
					sStats.dex.bBase = 6;
					sStats.agi.bBase = 6;
					sSwitches.AddSwitch("QS_Ruse");
				}

				if(StaticVariables.questionsReplies[1] == 0)
					sSwitches.AddSwitch("QS_Potions");
				else if(StaticVariables.questionsReplies[1] == 1)
					sSwitches.AddSwitch("QS_Sword");
				else if(StaticVariables.questionsReplies[1] == 2)
					sSwitches.AddSwitch("QS_Helmet");
				
				if(StaticVariables.questionsReplies[2] == 0)
					sSwitches.AddSwitch("QS_Staff");
				else if(StaticVariables.questionsReplies[2] == 1)
					sSwitches.AddSwitch("QS_Bow");
				else if(StaticVariables.questionsReplies[2] == 2)
					sSwitches.AddSwitch("QS_Gold");
				
				// Runs after the base values change, so the new bases reach the player's stats.
				sStats.StatsUpdated();
			}

			if(SceneManager.GetActiveScene().name == "loadingScreenshot"){
				(player.Find("CameraPlayer").GetComponent("VignetteAndChromaticAberration") as Behaviour).enabled = false;
				(player.Find("CameraPlayer").Find("CamSky").GetComponent(typeof(Camera)) as Camera).backgroundColor = colorLoadingScene;
			}

			if(SceneManager.GetActiveScene().name == "Sorcerer_SalleBossWLB")
				(player.GetComponent(typeof(Stats)) as Stats).Blink();

			// Runs alongside Start, so the half-second wait below does not wait for equipping to
			// finish.
			StartCoroutine(EquipItems());
			yield return new WaitForSeconds(0.5f);

			StaticVariables.Loading(false);
			player.GetComponent<Deplacement>().enabled = true;
			player.GetComponent<cb>().enabled = true;
			sStats.mana.Max();


			if(hair || changeHairColor)
				sEquipement.SetHairStyle();

			if(barbe)
				sEquipement.SetBarbe();
		}

		// The same existence check as for the menu, here by the name "- Music".
		if(!eventuelleMusic){
			Transform musicInst = Instantiate(music, transform.position, transform.rotation).transform;
			musicInst.name = "- Music";
		}
	}

	/// <summary>
	/// Checks once per frame until inventaire is non-null and non-empty, then equips the hat into
	/// slot 0 and the outfit into slot 1.
	/// </summary>
	public virtual IEnumerator EquipItems(){
		while(!(sInventory.inventaire != null && sInventory.inventaire.Length > 0)) yield return new WaitForEndOfFrame();

		if(chapeauToEquip)
			StartCoroutine(Equip("chapeau", chapeauToEquip, 0));

		if(tenueToEquip)
			StartCoroutine(Equip("tenue", tenueToEquip, 1));
	}

	/// <summary>
	/// quickMode stays true only until the item reports enPlace, then Inventory.Equip equips the
	/// given type at pos.
	/// </summary>
	public virtual IEnumerator Equip(string type, GameObject obj, int pos){
		GameObject inst = Instantiate(obj);
		inst.name = inst.name + "_bySpawner";

		Objet sObj = inst.GetComponent(typeof(Objet)) as Objet;

		sObj.quickMode = true;
		sInventory.PickItem(inst.transform, sObj, false, pos);

		while(!sObj.enPlace) yield return new WaitForEndOfFrame();
		sObj.quickMode = false;
		sInventory.Equip(type, pos);
	}
}
