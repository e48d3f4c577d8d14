/*
 * Draws a two-point line from this object to just off the surface under the mouse cursor, shown
 * only while the left mouse button is held.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(LineRenderer))]
public class DrawLazer : MonoBehaviour
{
    public Vector2 mouse;

    public RaycastHit hit;

    public float range;

    public LineRenderer line;

    public Material lineMaterial;

    public Ray ray;

    public DrawLazer()
    {
        range = 100f;
    }

    public virtual void Start()
    {
        line = (LineRenderer)GetComponent(typeof(LineRenderer));
        line.SetVertexCount(2);
        Renderer renderer = (Renderer)line.GetComponent(typeof(Renderer));
        renderer.material = lineMaterial;
        // The width tapers from 0.1 at this object to 0.25 at the far end.
        line.SetWidth(0.1f, 0.25f);
    }

    public virtual void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        this.ray = ray;
        // When the ray hits nothing, the line keeps its last points while the button is held, and is
        // hidden otherwise.
        if (Physics.Raycast(this.ray, out hit, range))
        {
            if (!Input.GetMouseButton(0))
            {
                line.enabled = false;
            }
            else
            {
                line.enabled = true;
                line.SetPosition(0, transform.position);
                // The end point sits one unit off the hit surface along its normal.
                line.SetPosition(1, hit.point + hit.normal);
            }
        }
        else if (!Input.GetMouseButton(0))
        {
            line.enabled = false;
        }
    }

    public virtual void Main()
    {
    }
}
