/*
 * Replaces the scene's render skybox with the assigned material whenever ChangeSky is called.
 */
using UnityEngine;

public class SkyboxChanger : MonoBehaviour {

	public Material newSkyBox;
	
	public void ChangeSky () {
		RenderSettings.skybox = newSkyBox;
	}
}
