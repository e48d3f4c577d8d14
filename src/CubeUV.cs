/*
 * Replaces the UVs of a 24-vertex cube mesh at start so its six faces sample a texture split into
 * a three-by-two grid of cells. When fourSided is false, three faces are pointed at one shared
 * cell instead.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>Attach this script to the built-in Unity 'cube' object to have its UV set for a custom layout</summary>
[Serializable]
public class CubeUV : MonoBehaviour
{
    /// <summary>
    /// When false, Start remaps vertices 0-3, 6-7, 10-11 and 16-19 onto the right middle cell.
    /// </summary>
    public bool fourSided;

    public CubeUV()
    {
        fourSided = true;
    }

    public virtual void Start()
    {
        MeshFilter meshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
        Mesh mesh = null;
        if (meshFilter != null)
            mesh = meshFilter.mesh;

        // Only a mesh with exactly 24 UVs, four per face, is remapped; a missing filter or mesh,
        // or any other count, only logs.
        if (mesh == null || mesh.uv.Length != 24)
        {
            Debug.Log("Script needs to be attached to built-in cube");
        }
        else
        {
            // mesh.uv returns a copy, so these edits take effect only when the array is assigned
            // back at the end.
            Vector2[] uv = mesh.uv;
            // Bottom row: vertices 0-3, 4/5/8/9 and 6/7/10/11 each fill one cell; cells are thirds
            // with a 0.001 gap, e.g. 0-0.333, 0.334-0.666, 0.667-1.
            uv[0] = new Vector2(0f, 0f);
            uv[1] = new Vector2(0.333f, 0f);
            uv[2] = new Vector2(0f, 0.333f);
            uv[3] = new Vector2(0.333f, 0.333f);
            uv[8] = new Vector2(0.334f, 0f);
            uv[9] = new Vector2(0.666f, 0f);
            uv[4] = new Vector2(0.334f, 0.333f);
            uv[5] = new Vector2(0.666f, 0.333f);
            uv[7] = new Vector2(0.667f, 0f);
            uv[6] = new Vector2(1f, 0f);
            uv[11] = new Vector2(0.667f, 0.333f);
            uv[10] = new Vector2(1f, 0.333f);
            // Middle row: vertices 12-15, 16-19 and 20-23 fill the three upper cells.
            uv[12] = new Vector2(0f, 0.334f);
            uv[14] = new Vector2(0.333f, 0.334f);
            uv[15] = new Vector2(0f, 0.666f);
            uv[13] = new Vector2(0.333f, 0.666f);
            uv[16] = new Vector2(0.334f, 0.334f);
            uv[18] = new Vector2(0.666f, 0.334f);
            uv[19] = new Vector2(0.334f, 0.666f);
            uv[17] = new Vector2(0.666f, 0.666f);
            uv[20] = new Vector2(0.667f, 0.334f);
            uv[22] = new Vector2(1f, 0.334f);
            uv[23] = new Vector2(0.667f, 0.666f);
            uv[21] = new Vector2(1f, 0.666f);
            if (!fourSided)
            {
                // Stopping at 19 is enough because 20-23 already sit in the target cell; each case
                // copies the corner of vertex 20, 22, 23 or 21, e.g. vertex 0 takes (0.667,
                // 0.334).
                for (int x = 0; x <= 19; x++)
                {
                    switch (x)
                    {
                        case 0:
                        case 7:
                        case 16:
                        {
                            uv[x] = new Vector2(0.667f, 0.334f);
                            break;
                        }
                        case 1:
                        case 6:
                        case 18:
                        {
                            uv[x] = new Vector2(1f, 0.334f);
                            break;
                        }
                        case 2:
                        case 11:
                        case 19:
                        {
                            uv[x] = new Vector2(0.667f, 0.666f);
                            break;
                        }
                        case 3:
                        case 10:
                        case 17:
                        {
                            uv[x] = new Vector2(1f, 0.666f);
                            break;
                        }
                    }
                }
            }
            mesh.uv = uv;
        }
    }
}
