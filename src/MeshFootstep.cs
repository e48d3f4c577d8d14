/*
 * Maps a texture index to a footstep sound name using two parallel arrays, falling back to a
 * default name.
 */
using UnityEngine;

[System.Serializable]
public class MeshFootstep : MonoBehaviour
{
    public string defaultTo;

    public int[] indexTexture;
    public string[] son;

    [Space(10.0f)]
    public bool forTerrain;

    public virtual string GetSound(int ind)
    {
	    // The first matching entry wins. The son array must be at least as long as indexTexture.
	    for (int i=0;i<indexTexture.Length;i++)
	    {
		    if (indexTexture[i] == ind)
		    {
			    return son[i];
		    }
	    }

	    return (defaultTo == string.Empty) ? string.Empty : defaultTo;
    }

}
