/*
 * Moves an experience pickup into the player. For its first 1.5 seconds the script leaves it
 * alone; after that it lerps toward a point 0.7 units above the player. Within 1 unit it awards
 * one XP through the player's Stats and destroys itself. Until the player is found, it queries
 * StaticVariables every frame, and after 5 seconds its Rigidbody becomes kinematic.
 */
using System;
using UnityEngine;

[Serializable]
public class XP : MonoBehaviour
{
   private Stats sStats;
   private Transform playerTr;
   private bool goingTowardsPlayer;
   private float startingTime;
   private bool isKinematic;

   public void Start()
   {
      startingTime = Time.timeSinceLevelLoad;
      GetPlayer();   
   }

   public void GetPlayer()
   {
      playerTr = StaticVariables.playerTr;
      if (playerTr != null)
         sStats = (Stats) playerTr.GetComponent(typeof(Stats));
   }

   public void Update()
   {
      if (playerTr == null)
         GetPlayer();
      else
      {
         var pos = playerTr.position + new Vector3(0, 0.7f, 0);
         if (goingTowardsPlayer)
         {
            float distance = Vector3.Distance(transform.position, pos);
            // Moves 6% of the remaining gap per frame when closer than 2 units or once kinematic,
            // otherwise 1%.
            if (distance < 2 || isKinematic)
               transform.position = Vector3.Lerp(transform.position, pos, 0.06f);
            else
               transform.position = Vector3.Lerp(transform.position, pos, 0.01f);
            if (distance <= 1)
            {
               sStats.GetXP(1);
               Destroy(gameObject);
            }
         }
         else if (Time.timeSinceLevelLoad - startingTime >= 1.5f)
            goingTowardsPlayer = true;

         if (!isKinematic && Time.timeSinceLevelLoad - startingTime >= 5)
         {
            ((Rigidbody) GetComponent(typeof(Rigidbody))).isKinematic = true;
            isKinematic = true;
         }
      }
   }
}
