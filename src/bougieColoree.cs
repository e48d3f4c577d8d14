/*
 * Start copies the two inspector colors onto the Light and the FlickeringLight's low color, so lum
 * and sFlickering must be assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class bougieColoree : MonoBehaviour {
   [Header("Paramètres")]
   public Color lightBaseColor;
   public Color lightLowColor;
   
   [Header("Base")]
   public Light lum;
   public FlickeringLight sFlickering;

   public void Start ()
   {
      lum.color = lightBaseColor;
      sFlickering.lowColor = lightLowColor;
   }
}
