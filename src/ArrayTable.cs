using UnityEngine;

public static class ArrayTable {
	
	//Fonctions pour dynamiser les tableaux

	public static string[] Push(string elem, string[] arr) {
		// Arrays cannot grow, so each call copies everything into a new array one slot longer,
		// costing O(n).
		string[] temp = arr;
		arr = new string[temp.Length+1];
		for(int i=0;i<temp.Length;i++) {
			arr[i]=temp[i];
		}
		arr[arr.Length-1] = elem;
		return arr;
	}

	public static string[] RemoveLastElement(string[] arr) {
		if(arr == null || arr.Length == 0) {
			arr = new string[0];
			return arr;
		}
		// A non-empty array loses its last position.
		return RemoveAt (arr.Length-1, arr);
	}

	public static string[] RemoveAt(int pos, string[] arr) {
		string[] temp = arr;
		var i2 = 0;
		// A pos outside the array means nothing is skipped and the copy overruns the shorter
		// array.
		arr = new string[temp.Length-1];
		for(int i=0;i<temp.Length;i++) {
			if(i != pos) {
				arr[i2]=temp[i];
				i2++;
			}
		}
		return arr;
	}
	
	
	//Pour instantiate renderer, l'alignement s'en servait pas mais c'est généralisable
	
	public static GameObject[] Push(GameObject elem, GameObject[] arr) {
		GameObject[] temp = arr;
		arr = new GameObject[temp.Length+1];
		for(int i=0;i<temp.Length;i++) {
			arr[i]=temp[i];
		}
		arr[arr.Length-1] = elem;
		return arr;
	}
	
	//Sert pour les lod
	public static Mesh[] Push(Mesh elem, Mesh[] arr) {
		Mesh[] temp = arr;
		arr = new Mesh[temp.Length+1];
		for(int i=0;i<temp.Length;i++) {
			arr[i]=temp[i];
		}
		arr[arr.Length-1] = elem;
		return arr;
	}
}
