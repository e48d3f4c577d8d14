using UnityEngine;

/// <summary>
/// A card lying face down in a dungeon (tag "DungeonCard"). The player's Use turns it face up,
/// once: after that the look-at cursor and highlight ignore it.
/// </summary>
[System.Serializable]
public class DungeonCard : MonoBehaviour {
	public Texture2D texture;
	public bool canBeInteracted = true;

	public void Used () {
		canBeInteracted = false;
		Renderer rend = (Renderer) GetComponent(typeof(Renderer));
		if (rend) {
			if (texture) rend.material.mainTexture = texture;
			// Clears the look-at highlight, as cb does for a DungeonCard.
			rend.material.color = new Color(1,1,1);
		}
	}
}
