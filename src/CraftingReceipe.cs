/*
 * Describes a crafting recipe as two arrays of ingredients: what it consumes and what it yields.
 * Other code sets the canBeCrafted flag. Init must run before GetObjet is read. It instantiates
 * each ingredient prefab as a hidden, persistent, inactive copy and caches that copy's Objet, so
 * item data can be read without a visible scene object.
 */
using System;
using UnityEngine;

public partial class Inventory
{
    [Serializable]
    public class CraftingReceipe
    {
        public string name;

        [HideInInspector]
        public bool canBeCrafted;

        [Header("NEEDED")]
        public Inventory.CraftingReceipe.CraftingIngredient[] needed;

        [Header("GAINED")]
        public Inventory.CraftingReceipe.CraftingIngredient[] gained;

        public CraftingReceipe()
        {
            name = "Receipe";
        }

        public virtual void Init()
        {
            for (int i = 0; i < needed.Length; i++)
                needed[i].Init();
            for (int i = 0; i < gained.Length; i++)
                gained[i].Init();
        }

        [Serializable]
        public class CraftingIngredient
        {
            public GameObject prefab;

            [HideInInspector]
            public GameObject inst;

            public int quantity;

            [HideInInspector]
            public int quantityInInventory;

            private Objet objet;

            public CraftingIngredient()
            {
                quantity = 1;
            }

            public virtual void Init()
            {
                // Every call makes a new instance, which survives scene loads until something
                // destroys inst explicitly.
                inst = UnityEngine.Object.Instantiate(prefab);
                inst.hideFlags = HideFlags.DontUnloadUnusedAsset;
                UnityEngine.Object.DontDestroyOnLoad(inst);
                objet = (Objet)inst.GetComponent(typeof(Objet));
                // Awake is invoked by hand on the cached Objet, then the copy is deactivated so it
                // stays out of play.
                objet.Awake();
                inst.SetActive(false);
            }

            public virtual Objet GetObjet()
            {
                return objet;
            }
        }
    }
}
