/*
 * Spins this object about its Y axis in Update. In LateUpdate it moves the object onto the
 * Player's X and Z while easing its height separately.
 */
using System;
using UnityEngine;

[Serializable]
public class SCS : MonoBehaviour
{
   public Transform Player;
   public float CloudsSpeed;
   private float distance = 10;
   private int height;
   private int heightDamping;
   private int rotationDamping;

   public void Update()
   {
      transform.Rotate(0, Time.deltaTime * CloudsSpeed, 0);
   }

   public void LateUpdate()
   {
      if (!Player) return;

      float wantedHeight = Player.position.y + height;

      float currentHeight = transform.position.y;

      // Mathf.Lerp clamps its factor, so when heightDamping times frame time reaches 1 the height
      // jumps straight to the wanted value.
      currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

      transform.position = Player.position;
      var position = transform.position;
      position.y = currentHeight;
      transform.position = position;
   }
}
