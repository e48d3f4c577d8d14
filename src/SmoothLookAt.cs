/*
 * Each LateUpdate turns this object toward a target, either at once or by slerping with damping,
 * and then restores any locked local Euler axes from before the turn. Start freezes an attached
 * Rigidbody's rotation so physics does not undo the turning. When lookAtPlayer is set, Start
 * clears the target and checks once per frame until an object tagged Player exists.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{
   public Transform target;
   public float damping = 6.0f;
   public bool smooth = true;
   public bool lookAtPlayer;
   public bool xLocked;
   public bool yLocked;
   public bool zLocked;

   public void LateUpdate()
   {
      if (target != null)
      {
         // Captured before rotating so each locked axis can be put back afterwards.
         Vector3 savedAngles = transform.localEulerAngles;
         if (smooth)
         {
            var rotation = Quaternion.LookRotation(target.position - transform.position);
            // The slerp factor is deltaTime times damping, so at 60 fps with damping 6 each frame
            // covers about a tenth of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
         }
         else
            transform.LookAt(target);
         if (xLocked)
         {
            transform.localEulerAngles = new Vector3(savedAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
         }
         if (yLocked)
         {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, savedAngles.y, transform.localEulerAngles.z);
         }
         if (zLocked)
         {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, savedAngles.z);
         }
      }
   }

   public IEnumerator Start()
   {
      if (GetComponent(typeof(Rigidbody)) != null)
         ((Rigidbody) GetComponent(typeof(Rigidbody))).freezeRotation = true;

      if (lookAtPlayer)
      {
         target = null;
         while (target == null)
         {
            yield return new WaitForEndOfFrame();
            if (GameObject.FindGameObjectWithTag("Player") != null)
               target = GameObject.FindGameObjectWithTag("Player").transform;
         }
      }
   }

   [ContextMenu("Look At")]
   public void LookAt()
   {
      if (target != null)
         transform.LookAt(target);
   }
}
