/*
 * Rebuilds every vertex height each frame from the vertices captured on the first Update, adding a
 * travelling sine wave scaled by scale and a slowly drifting Perlin term scaled by noiseStrength,
 * then recalculates normals.
 */
using System;
using UnityEngine;

[Serializable]
public class Waves2 : MonoBehaviour
{
   public float scale = 10.0f;
   public float speed = 1.0f;
   public float noiseStrength = 4.0f;
   private Vector3[] baseHeight;

   public void Update()
   {
      Mesh mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;

      //Initializes baseHeight only once
      if (baseHeight == null)
      {
         // Kept from the first frame so the wave offsets never pile up across frames.
         baseHeight = mesh.vertices;
      }

      var vertices = new Vector3[baseHeight.Length];

      for (var i = 0; i < vertices.Length; i++)
      {
         var vertex = baseHeight[i];

         vertex.y += Mathf.Sin(Time.time * speed + baseHeight[i].x +
            baseHeight[i].y + baseHeight[i].z) * scale;

         //Second, noise
         vertex.y += Mathf.PerlinNoise(baseHeight[i].x + 1,
            baseHeight[i].y + Mathf.Sin(Time.time * 0.1f)) * noiseStrength;

         vertices[i] = vertex;
      }

      mesh.vertices = vertices;
      mesh.RecalculateNormals();
   }
}
