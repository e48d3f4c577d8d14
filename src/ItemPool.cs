/*
 * Holds transforms as a last-in, first-out stack in an array that is reallocated at every put and
 * take. The top of the stack is the last element. Every method reads the array, so none may run
 * before Start has created it.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemPool : MonoBehaviour
{
    private Transform[] items;


    public virtual void Start()
    {
        items = new Transform[0];
    }

    public virtual void PutItem(Transform item)
    {
        Transform[] temp = items;
        // The array is copied into a new one that is one slot longer, and the new item goes in the
        // last slot.
        items = new Transform[items.Length + 1];
        for (int i = 0; i < temp.Length; i++)
        {
            items[i] = temp[i];
        }
        items[items.Length - 1] = item;
    }

    public virtual Transform TakeItem()
    {
        // An empty pool gives null and is left as it was.
        Transform result = ((items.Length == 0) ? null : items[items.Length - 1]);

        if (items.Length != 0)
        {
            Transform[] temp = items;
            items = new Transform[items.Length - 1];
            // Every element except the top one is copied, which drops the top item.
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = temp[i];
            }
        }
        return result;
    }

    public virtual Transform GetItem()
    {
        return (items.Length == 0) ? null : items[items.Length - 1];
    }

    public virtual void OnGUI()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Entries whose object has been destroyed are skipped. The others each show their
            // instance ID, 40 pixels apart.
            if (items[i])
            {
                GUI.Label(new Rect(15, 15 + i * 40, 150, 40), string.Empty + items[i].GetInstanceID());
            }
        }
    }
}
