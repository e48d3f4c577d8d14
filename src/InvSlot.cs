/*
 * Holds one inventory or equipment cell: the item's Objet and GameObject, a stack count, and
 * stackNames, the names of the stacked pieces. Add and Remove keep stackNames in step with
 * quantity. A non-empty equipement key marks the cell as an equipment slot. RemoveAndDestroy and
 * RemoveBreakAndDestroy also destroy or break the shared GameObject once the count reaches zero.
 */
using UnityEngine;
using System;

public partial class Inventory
{
    [Serializable]
    public class InvSlot
    {
        public Objet objet;

        public GameObject go;

        public int quantity;

        public string[] stackNames;

        public string equipement;

        public string typeSlot;

        public InvSlot()
        {
            equipement = string.Empty;
            typeSlot = string.Empty;
        }

        public virtual void Empty()
        {
            objet = null;
            go = null;
            quantity = 0;
            stackNames = null;
            equipement = string.Empty;
        }

        /// <summary>
        /// Appends the piece's name and raises quantity by one. The first call creates a
        /// one-element array. objet and go are set separately by the caller.
        /// </summary>
        public virtual void Add(string objName)
        {
            if (stackNames == null)
            {
                stackNames = new string[1];
                stackNames[0] = objName;
            }
            else
            {
                stackNames = ArrayTable.Push(objName, stackNames);
            }
            quantity++;
        }

        /// <summary>
        /// Decrements first. At zero the item references are cleared, but the last stacked name is
        /// still popped and returned, so a dropped piece can take that name. An equipment slot
        /// returns null and pops nothing.
        /// </summary>
        public virtual string Remove()
        {
            quantity--;
            if (quantity == 0)
            {
                objet = null;
                go = null;
                quantity = 0;
            }
            else if (quantity < 0)
            {
                UnityEngine.MonoBehaviour.print("Problème ici, la quantity n'a probablement pas étée mise à 1 quand on a équipé l'objet");
            }
            if (equipement == string.Empty)
            {
                string result = stackNames[stackNames.Length - 1];
                stackNames = ArrayTable.RemoveLastElement(stackNames);
                return result;
            }
            return null;
        }

        /// <summary>
        /// num -1 removes the whole stack. removed is capped at quantity, so num 5 on a stack of 3
        /// pops three names, clears the slot and destroys the GameObject. A partial removal only
        /// trims names, because the stack's pieces share one GameObject.
        /// </summary>
        public virtual void RemoveAndDestroy(int num)
        {
            if (!(quantity <= 0))
            {
                int removed = num == -1 ? quantity : Math.Min(num, quantity);
                if (num == -1)
                    quantity = 0;
                else
                    quantity -= num;
                GameObject itemGo = go;
                if (quantity <= 0)
                {
                    objet = null;
                    go = null;
                    quantity = 0;
                    UnityEngine.Object.Destroy(itemGo);
                }
                for (int i = 0; i < removed && stackNames != null && stackNames.Length > 0; i++)
                    stackNames = ArrayTable.RemoveLastElement(stackNames);
            }
        }

        /// <summary>
        /// Same count handling as RemoveAndDestroy, but an emptied item is ejected and broken in
        /// place. Its Rigidbody and Collider are removed, it is untagged, and its mesh is split by
        /// ExplodeInCubes or broken by a BreakModel. When go is unset it falls back to objet's own
        /// GameObject.
        /// </summary>
        public virtual void RemoveBreakAndDestroy(int num)
        {
            if ((bool)objet && !go)
            {
                go = objet.gameObject;
            }
            int removed = Math.Min(num, quantity);
            quantity -= num;
            GameObject itemGo = go;
            if (quantity <= 0)
            {
                objet.Eject(false);
                objet.enabled = false;
                if ((bool)itemGo)
                {
                    UnityEngine.Object.Destroy((Rigidbody)itemGo.GetComponent(typeof(Rigidbody)));
                    UnityEngine.Object.Destroy((Collider)itemGo.GetComponent(typeof(Collider)));
                    go.tag = "Untagged";
                    if (!(ExplodeInCubes)itemGo.GetComponent(typeof(ExplodeInCubes)))
                    {
                        BreakModel breakModel = (BreakModel)itemGo.GetComponent(typeof(BreakModel));
                        if ((bool)breakModel)
                        {
                            breakModel.Start();
                            breakModel.Break();
                        }
                        else
                            ((ExplodeInCubes)itemGo.AddComponent(typeof(ExplodeInCubes))).SplitMesh(true, 0f);
                    }
                    else
                        ((ExplodeInCubes)itemGo.GetComponent(typeof(ExplodeInCubes))).SplitMesh(true, 0f);
                }
                objet = null;
                go = null;
                quantity = 0;
            }
            for (int i = 0; i < removed && stackNames != null && stackNames.Length > 0; i++)
                stackNames = ArrayTable.RemoveLastElement(stackNames);
        }

        /// <summary>
        /// Copies only the item, GameObject and count. stackNames, equipement and typeSlot are not
        /// carried over, so Equip writes the equipment key back after using it.
        /// </summary>
        public virtual InvSlot Copy()
        {
            InvSlot invSlot = new InvSlot();
            invSlot.objet = objet;
            invSlot.go = go;
            invSlot.quantity = quantity;
            return invSlot;
        }
    }
}
