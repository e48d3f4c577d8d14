/*
 * Tells the Deplacement component on this object's root when the detector goes under or into
 * water, from trigger contacts with objects carrying a Water component. The under-water check
 * takes precedence when detectUnder and the water's setUnderWater are both set; otherwise the
 * swimming check runs.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class InWaterDetector : MonoBehaviour
{
	public bool detectUnder;
	public bool detectIn;
	private Deplacement sDeplacement;
	private Transform player;
	public bool underWater;
	public bool inWater;
	public virtual void  Start (){
		player = transform.root;
		sDeplacement = player.GetComponent(typeof(Deplacement)) as Deplacement;
	}
	
	public virtual void  OnTriggerStay ( Collider col  ){
		Water water;
		water = col.transform.GetComponent(typeof(Water)) as Water;
		if (water==null) {
			return;
		}
		if (detectUnder && water.setUnderWater) {
			// Submerged only while below the water object's origin; the underWater guard stops the
			// call from repeating each frame.
			if (transform.position.y >= col.transform.position.y) {
			}else{
				if (!(underWater)) {
					UnderWater ( 1 , water.underColor );
				}
			}
		}else  if (detectIn && water.setSwimming) {
			InWater ( true );
		}
	}
	
	public virtual void  OnTriggerExit ( Collider col  ){
		Water water;
		water = col.transform.GetComponent(typeof(Water)) as Water;
		if (water==null) {
			return;
		}
		if (detectUnder && water.setUnderWater) {
			// Exiting while at or below the water's origin leaves the submerged state unchanged.
			if (transform.position.y <= col.transform.position.y) {
			}else{
				if (underWater) {
					UnderWater ( 0 , Color.blue );
				}
			}
		}else  if (detectIn && water.setSwimming) {
			InWater ( false );
		}
	}
	
	public virtual void  UnderWater ( int state , Color32 waterColor  ){
		if (state > 0) {
			underWater = true;
		}else{
			underWater = false;
		}
		sDeplacement.UnderWater (state,waterColor);
	}
	
	public virtual void  InWater ( bool state  ){
		inWater = state;
		sDeplacement.InWater (state);
	}
	
	public virtual void  Main (){
	}
}
