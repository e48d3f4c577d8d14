/*
 * Drives a scrolling water or lava surface and its trigger volume. Start sizes the main texture to
 * the object's scale and registers a "Water" entry on the Timer component. Update uses that entry
 * to scroll the texture offset on a cooldown. Trigger enter and exit play a random splash clip on
 * a separate "Splash" cooldown. Trigger stay pushes non-creature rigidbodies upward. Start must
 * run before Visuel or SplashSound, because both rely on the Timer it fetches.
 */
using System;
using UnityEngine;

[Serializable]
public class Water : MonoBehaviour
{
   private Timer Timers;
   public bool casquade;
   public bool lava;

   [Header("Animation")]
   public float cooldown = 0.01f;
   public Vector2 vitesse = new Vector2(0.3f, -0.1f);

   [Header("Audio")]
   public AudioClip[] splashSound;
   public GameObject soundGO;

   [Header("Visuel")]
   public bool visuel = true;
   [Tooltip("Permet de scale la texture de manière customisée")]
   public float scaling = 1;

   [Header("Underwater")]
   public bool setUnderWater;
   public Color32 underColor = new Color32(6, 7, 39, 255);
   public bool setSwimming;

   private float bounce = 1;

   public bool floatingObjects;

   public void Start()
   {
      Renderer rend = (Renderer) GetComponent(typeof(Renderer));
      // When the Y scale is not 1 the texture tiles by X and Y scale, otherwise by X and Z, so a
      // scale of (4,1,8) with scaling 1 gives tiling (4,8).
      if (transform.localScale.y != 1)
         rend.material.SetTextureScale("_MainTex", new Vector2(transform.localScale.x * scaling, transform.localScale.y * scaling));
      else
         rend.material.SetTextureScale("_MainTex", new Vector2(transform.localScale.x * scaling, transform.localScale.z * scaling));
      Timers = (Timer) GetComponent("Timer");
      Timers.InitializeTimer("Water");
   }

   public void Update()
   {
      if (visuel)
         Visuel();
   }

   public void Visuel()
   {
      if (Timers.startedTime.Length == 0)
         return;

      if (!casquade)
      {
         if (Timers.Cooldown("Water", cooldown))
         {
            Timers.InitializeTimer("Water");
            // The offset comes from total Time.time rather than being accumulated, so the cooldown
            // only limits how often it is refreshed.
            GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", new Vector2(vitesse.x * Time.time, vitesse.y * Time.time));
         }
      }
      else
      {
         // Cascades refresh at half the cooldown and scroll only along negative V, at 0.7 per
         // second.
         if (Timers.Cooldown("Water", cooldown / 2))
         {
            Timers.InitializeTimer("Water");
            GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, -0.7f * Time.time));
         }
      }
   }

   public void OnTriggerEnter(Collider col)
   {
      if (!col.transform.name.Contains("blood_cube") && col.transform.name != "xp_cube")
         if (splashSound.Length > 0 && soundGO != null)
            SplashSound(col);

      if (lava && col.GetComponent(typeof(CantBeDestroyed)) != null)
         ((CantBeDestroyed) col.GetComponent(typeof(CantBeDestroyed))).Reset();
   }


   public void OnTriggerExit(Collider col)
   {
      if (!col.transform.name.Contains("blood_cube") && col.transform.name != "xp_cube")
         if (splashSound.Length > 0 && soundGO != null)
            SplashSound(col);
   }


   public void SplashSound(Collider col)
   {
      if (Timers.Cooldown("Splash", 0.1f))
      {
         // Volume is the VolumeSound preference, which defaults to 5, divided by 10, so the
         // default plays at half volume.
         AudioSource.PlayClipAtPoint(splashSound[UnityEngine.Random.Range(0, splashSound.Length)], col.transform.position, PlayerPrefs.GetInt("VolumeSound", 5) / 10.0f);
         Timers.Reset("Splash");
      }
   }

   public void OnTriggerStay(Collider col)
   {
      if (!floatingObjects || col.CompareTag("Creature"))
         return;
      var _transform = col.transform;
      var rB = (Rigidbody) _transform.GetComponent(typeof(Rigidbody));
      if (rB != null && !rB.isKinematic)
      {
         // Within 0.05 units of the surface, lift is gravity times bounce/2 plus gap/100;
         // otherwise it is bounce plus gap/100. With bounce 1 and a gap of 2 that is 1.02 times
         // gravity, upward.
         float ecart = Mathf.Abs(_transform.position.y - transform.position.y);
         if (ecart <= 0.05f)
            rB.AddForce(-Physics.gravity * (bounce / 2 + ecart / 100));
         else
            rB.AddForce(-Physics.gravity * (bounce + ecart / 100));
      }
   }
}
