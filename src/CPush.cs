/*
 * Static helpers that grow or shrink arrays by building new ones; the array passed in is left
 * unchanged, so callers must keep the returned array.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
[System.Serializable]
public class CPush {

/// <summary>
/// A null array yields a one-element array; otherwise elements are copied and toPush is appended,
/// so [a, b] plus c gives [a, b, c].
/// </summary>
public static GameObject[] Push(GameObject toPush, GameObject[] pushIn){

	GameObject[] tmpArr = pushIn;
	
	if(pushIn==null){
	pushIn = new GameObject[1];
	pushIn[0] = toPush;
	}
	else{
	pushIn = new GameObject[tmpArr.Length+1];
	
	for(var i=0; i<tmpArr.Length; i++){
		pushIn[i] = tmpArr[i];
	}
	pushIn[pushIn.Length-1] = (toPush);
	
	}
	
	return pushIn;
}


public static Collider[] Push(Collider toPush, Collider[] pushIn, bool doubleAccepted){
	
	//tmpArr <= pushIn
	Collider[] tmpArr = pushIn;
	
	if(pushIn==null){
	pushIn = new Collider[1];
	pushIn[0] = toPush;
	}
	else{
	pushIn = new Collider[tmpArr.Length+1];

	for(var i=0; i<tmpArr.Length; i++){
	
		// When duplicates are refused and toPush is already present, the original array comes back
		// unchanged and the new one is dropped.
		if(!doubleAccepted && tmpArr[i] == toPush) return tmpArr;
	
		pushIn[i] = tmpArr[i];

	}
	pushIn[pushIn.Length-1] = (toPush);
	
	}
	
	return pushIn;
}


public static Resolution[] Push(Resolution toPush, Resolution[] pushIn, bool doubleAccepted){
	
	//tmpArr <= pushIn
	Resolution[] tmpArr = pushIn;
	
	if(pushIn==null){
	pushIn = new Resolution[1];
	pushIn[0] = toPush;
	}
	else{
	pushIn = new Resolution[tmpArr.Length+1];

	for(var i=0; i<tmpArr.Length; i++){
	
		// Resolution is a struct, so Equals compares field values rather than references.
		if(!doubleAccepted && tmpArr[i].Equals(toPush)) return tmpArr;
	
		pushIn[i] = tmpArr[i];

	}
	pushIn[pushIn.Length-1] = (toPush);
	
	}

	return pushIn;
}


public static Collider[] Remove(Collider objet, Collider[] arr){

  // Goes through a UnityScript Array to drop the collider, then converts back to a built-in
  // Collider array.
  Array list = new Array((IEnumerable) arr); 
 
  list.Remove(objet); 
  return list.ToBuiltin(typeof(Collider)) as Collider[]; 

} 

public static Vector3[] Push(Vector3 toPush, Vector3[] pushIn){

	Vector3[] tmpArr = pushIn;
	
	if(pushIn==null){
	pushIn = new Vector3[1];
	pushIn[0] = toPush;
	}
	else{
	pushIn = new Vector3[tmpArr.Length+1];

	for(var i=0; i<tmpArr.Length; i++){
		pushIn[i] = tmpArr[i];
	}
	pushIn[pushIn.Length-1] = (toPush);
	
	}

	return pushIn;
	
}

}
