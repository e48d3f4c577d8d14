/*
 * Runs a turret boss whose living turrets take turns in round-robin order. Awake hides the object
 * and records the turrets. Enabling the object makes the turrets targetable and starts PlayPhase
 * after 2 s. Each turn glows a turret and ends after 5 s, when that turret's sTriggerTir entry is
 * used. TurretDestroyed removes turrets from the rotation and runs OnDeath after the last one.
 */
using UnityEngine;

public class BossSecuriteTemple : MonoBehaviour
{
	public GameObject[] turrets;
	public Trigger[] sTriggerTir;
	Stats[] sStats;
	bool[] turretAlive;
	int turretLeft;
	
	public Trigger triggerStop;
	
	public Material turetGlowMaterial;
	public Material turetBaseMaterial;
	
	bool active;
	int activeTurret = -1;
	float timeBeforeNextPhase = 5;
	
	void Awake()
	{
		// The rest of Awake still runs, and OnEnable fires only when something else activates this
		// object.
		gameObject.SetActive(false);
		
		turretAlive = new bool[turrets.Length];
		sStats = new Stats[turrets.Length];
		for (int i = 0; i < turrets.Length; i++) {
			sStats[i] = (Stats)turrets[i].GetComponent(typeof(Stats));
			turretAlive[i] = true;
		}
		turretLeft = turrets.Length;
	}
	
	void OnEnable()
	{
		Activate(true);
		
		Invoke("PlayPhase", 2);
	}
	
	void Glow(int id, bool state)
	{
		// Swaps materials on every renderer under the turret's root, matching on main texture
		// only.
		Component[] mats = turrets[id].transform.root.GetComponentsInChildren(typeof(Renderer));
		for (int i = 0, l = mats.Length; i < l; i++) {
			if (state && ((Renderer)mats[i]).material.mainTexture == turetBaseMaterial.mainTexture)
				((Renderer)mats[i]).material = turetGlowMaterial;
			else if (!state && ((Renderer)mats[i]).material.mainTexture == turetGlowMaterial.mainTexture)
				((Renderer)mats[i]).material = turetBaseMaterial;
		}
	}
	
	void Activate(bool state)
	{
		for (int i = 0; i < turrets.Length; i++) {
			((Collider)turrets[i].GetComponent(typeof(Collider))).enabled = state;
			
			if (state)
				turrets[i].tag = "Creature";
			else
				turrets[i].tag = "Untagged";
		}
		
		active = state;
	}
	
	void PlayPhase()
	{
		// Ends the previous turn only if that turret survived it.
		if (activeTurret != -1 && turretAlive[activeTurret])
			TurretPrepareToShoot(activeTurret, false);
		
		// Skips dead turrets and wraps around: with 3 turrets, current 2 and turret 0 dead, the
		// next is 1. This needs at least one living turret.
		do {
			activeTurret++;
			if (activeTurret >= turrets.Length)
				activeTurret = 0;
		}
		while (!turretAlive[activeTurret]);
		
		TurretPrepareToShoot(activeTurret, true);
	}
	
	void TurretPrepareToShoot(int id, bool state)
	{
		Glow(id, state);
		
		if (!state)
			sTriggerTir[id].Use(false);
		
		if (state)
			Invoke("PlayPhase", timeBeforeNextPhase);
	}
	
	public void TurretDestroyed(GameObject tur)
	{
		for (int i = 0; i < turrets.Length; i++) {
			if (tur == turrets[i]) {
				turretAlive[i] = false;
				
				turretLeft--;
				// The last kill cancels the pending turn first, so PlayPhase cannot run with no
				// living turret.
				if (turretLeft == 0) {
					CancelInvoke("PlayPhase");
					this.OnDeath();
				}
				
				Glow(i, false);
				break;
			}
		}
	}
	
	void OnDeath()
	{
		// Stops the fight, untags the turrets, shakes the screen, updates the temple mage's
		// dialog, then sets a fixed respawn point and saves.
		triggerStop.Use(false);
		
		this.Activate(false);
		
		((Deplacement)StaticVariables.playerTr.GetComponent(typeof(Deplacement))).ShakeScreen(1, 1.5f);
		
		((NPCDialog)GameObject.Find("Mage_Temple").GetComponent(typeof(NPCDialog))).blocDisplayed = 26;
		( (Stats)StaticVariables.playerTr.GetComponent(typeof(Stats)) ).SetRespawnPoint(new Vector3(5.5f, -98.9f, 32), -1, 0.5f, false);
		( (SaveLoad)StaticVariables.playerTr.GetComponent(typeof(SaveLoad)) ).SaveLevel();
	}
}
