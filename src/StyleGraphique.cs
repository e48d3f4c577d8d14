/*
 * Toggles shared materials between two shader styles. Each SwitchMode call flips mode between 0
 * and 1. Going to 1, terrain materials get toonOutline and the others get toonLit; going to 0,
 * both groups go back to defaut.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StyleGraphique : MonoBehaviour
{
	public Material[] materials;
	public Material[] materialsTerrain;
	public Shader toonOutline;
	public Shader toonLit;
	public Shader defaut;
	public int mode = 0;

	public virtual void Update ()
	{

	}

	public virtual void SwitchMode ()
	{
		if (mode == 0) {
			var terrainIndex = 0;
			while (terrainIndex < materialsTerrain.Length) {
				materialsTerrain [terrainIndex].shader = toonOutline;
				terrainIndex++;
			}
			var materialIndex = 0;
			while (materialIndex < materials.Length) {
				materials [materialIndex].shader = toonLit;
				materialIndex++;
			}
			// Any mode other than 0 counts as styled, so the next call restores defaut.
			mode = 1;
		} else {
			var terrainIndex = 0;
			while (terrainIndex < materialsTerrain.Length) {
				materialsTerrain [terrainIndex].shader = defaut;
				terrainIndex++;
			}
			var materialIndex = 0;
			while (materialIndex < materials.Length) {
				materials [materialIndex].shader = defaut;
				materialIndex++;
			}
			mode = 0;
		}
	}
}
