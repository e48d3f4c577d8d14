using UnityEngine;

public partial class Inventory
{
    /// <summary>
    /// What becomes of a picked object once PickItem has put it in a slot. On a stack only its
    /// name is kept (DropItem spawns a copy of the slot's object), so the object itself goes. In
    /// a new slot it becomes the slot's object: its physics is removed and it moves onto the
    /// owner's hand, where Objet hides it once in place.
    /// </summary>
    public virtual void TakenByPlayer(bool stacked, Transform item, Objet sItem)
    {
        if (stacked)
        {
            Destroy(item.gameObject);
        }
        else
        {
            sItem.DisablePhysic();
            item.parent = transform;
            sItem.GoTo(Vector3.zero);
        }
    }

    /// <summary>
    /// Takes the gold if the owner has enough, and tells whether it did.
    /// </summary>
    public virtual bool Pay(int amount)
    {
        if (!HasGold(amount))
        {
            return false;
        }
        LoseGold(amount);
        return true;
    }
}
