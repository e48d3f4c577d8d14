using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine.SceneManagement;

public partial class Door
{
    /// <summary>
    /// True when this door's own Trigger lists it in its doors (triggerAll does so), so the
    /// trigger opens it after checking its lock and conditions.
    /// </summary>
    public virtual bool OpenedByOwnTrigger()
    {
        Trigger trigger = (Trigger)GetComponent(typeof(Trigger));
        if (trigger && trigger.doors != null)
        {
            for (int i = 0; i < trigger.doors.Length; i++)
            {
                if (trigger.doors[i] == this)
                {
                    return true;
                }
            }
        }
        return false;
    }

    internal sealed partial class OpenGenerator
    {
        internal sealed partial class OpenEnumerator
        {
            /// <summary>
            /// State 1 is the end and 2 the teleport after the blink. A plain door only flips
            /// open, and Update then swings or slides it over the next frames.
            /// </summary>
            public override bool MoveNext()
            {
                int result;
                switch (base._state)
                {
                default:
                    // A trigger-only door refuses a direct use. A door that its own Trigger opens
                    // is left to it, or the use key (cb) would open it twice, lock or not.
                    if ((self_.onlyByTrigger && !triggered) || (!triggered && self_.OpenedByOwnTrigger()))
                    {
                        base.YieldDefault(1);
                        goto case 1;
                    }
                    if (self_.linkedDoor || self_.newMap != string.Empty || self_.newPos != Vector3.zero)
                    {
                        // As in Update, the player may not have been found yet.
                        if (!self_.player)
                        {
                            self_.player = GameObject.FindGameObjectWithTag("Player").transform;
                            self_.sSaveLoad = (SaveLoad)self_.player.GetComponent(typeof(SaveLoad));
                        }
                        self_.playerStats = (Stats)self_.player.GetComponent(typeof(Stats));
                        if (self_.blink)
                        {
                            // The player is moved once the eyes are shut (Stats.Blink waits 0.3 s).
                            self_.playerStats.Blink();
                            result = (base.Yield(2, new WaitForSeconds(0.3f)) ? 1 : 0);
                            break;
                        }
                        goto case 2;
                    }
                    if (!self_.open)
                    {
                        self_.StrictlyOpen(triggered);
                    }
                    else
                    {
                        self_.Close(triggered);
                    }
                    base.YieldDefault(1);
                    goto case 1;
                case 2:
                {
                    // A linked door puts the player one unit out of it, the way newLookDir faces;
                    // otherwise newPos is the place, in this level or in newMap. A door to another
                    // level with neither leaves the player to that level's Spawner.
                    Vector3 position = self_.newPos;
                    bool placed = self_.newPos != Vector3.zero;
                    if (self_.linkedDoor)
                    {
                        position = self_.linkedDoor.position + Quaternion.AngleAxis(self_.newLookDir, Vector3.up) * Vector3.forward;
                        placed = true;
                    }
                    if (placed)
                    {
                        ((Rigidbody)self_.player.GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
                        self_.sSaveLoad.Place(position, self_.newLookDir);
                    }
                    if (self_.newMap != string.Empty && self_.newMap != SceneManager.GetActiveScene().name)
                    {
                        // As a respawn in another map (Stats.Respawn): a placed player stays there.
                        self_.sSaveLoad.LoadLevel(self_.newMap, placed, false);
                    }
                    base.YieldDefault(1);
                    goto case 1;
                }
                case 1:
                    result = 0;
                    break;
                }
                return result != 0;
            }
        }
    }
}
