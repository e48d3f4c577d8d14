/*
 * Logs the name and draws labels with this Camera's enabled state and field of view at rows posY
 * and posY+1.
 */
using UnityEngine;

[System.Serializable]
public class SimpleUI_Debug : MonoBehaviour {
	public int posY;

	public void OnGUI () {
		print(transform.name);
		GUI.Label (new Rect (15,15+posY*50,400,50),name+" active ? "+GetComponent<Camera>().enabled);
		GUI.Label (new Rect (15,15+(posY+1)*50,400,50),name+" FOV = "+GetComponent<Camera>().fieldOfView);
	}
}
