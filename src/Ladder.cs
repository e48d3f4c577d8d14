/*
 * Lets the player hold onto a ladder through collision messages. Contact zeroes the player's
 * velocity. Staying in contact marks the player's Deplacement as on the ladder and turns off
 * gravity. Leaving calls ExitLadder.
 */
using System;
using UnityEngine;

[Serializable]
public class Ladder : MonoBehaviour
{
    /// <summary>
    /// Found at first use, then kept.
    /// </summary>
    private Deplacement sDeplacement;

    public virtual void OnCollisionEnter(Collision coli)
    {
        // Enter tests the collided transform's tag, while Stay and Exit test its root, so a child
        // collider of the player does not trigger Enter.
        Transform go = coli.transform;
        if (go.CompareTag("Player"))
        {
            go.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    public virtual void OnCollisionStay(Collision coli)
    {
        Transform go = coli.transform.root;
        if (go.CompareTag("Player"))
        {
            // When the field is empty, the player is looked up by tag.
            if (!sDeplacement)
                sDeplacement = GameObject.FindGameObjectWithTag("Player").GetComponent<Deplacement>();
            sDeplacement.onLadder = true;
            // Gravity is turned off here, on each contact, and not turned back on here.
            go.GetComponent<Rigidbody>().useGravity = false;
        }
    }

    public virtual void OnCollisionExit(Collision coli)
    {
        Transform go = coli.transform.root;
        if (go.CompareTag("Player"))
        {
            if (!sDeplacement)
                sDeplacement = go.root.GetComponent<Deplacement>();
            sDeplacement.ExitLadder();
        }
    }

    public virtual void OnDestroyed()
    {
        // The player is found by tag, since there is no collision to supply it.
        if (!sDeplacement)
            sDeplacement = GameObject.FindGameObjectWithTag("Player").GetComponent<Deplacement>();
        sDeplacement.ExitLadder();
    }
}
