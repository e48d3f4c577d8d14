/*
 * Holds the data and behaviour of an item that can lie in the world, be picked up, equipped,
 * thrown, repaired, cooked or crafted. Awake scales cooldown and durability by global multipliers,
 * derives the durability-adjusted power and armour, and may build small textures. Start is a
 * coroutine: it formats the item's text, sets up audio and armour flags, and starts Init, which
 * after a short delay caches the player and its Inventory that Update needs for auto pickup.
 * Update rescues items that fall far below the world and animates an item into place on the player
 * after GoTo or GoToThenDisable, then deactivates it and refreshes the owner's inventory. Eject
 * detaches the item and restores its physics, and collisions or triggers play impact sounds and
 * may turn the item into a product at a matching CraftStation.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Collections.Generic;

[Serializable]
public partial class Objet : MonoBehaviour
{
    [HideInInspector]
    public Animator anim;
    /// <summary>
    /// Set by Init after a 0.3 second delay, so it is null during the first frames; Update tests it
    /// before auto pickup.
    /// </summary>
    private Transform playerTr;
    private bool isEditor;
    private Inventory sInventory;
    private Explosif sExplosif;
    private AudioSource audioS;
    private Collider cCollider;
    private Rigidbody rigidB;
    [HeaderAttribute("=== Systeme ===")]
    public string nameSystem;
    [TooltipAttribute("Pour le chargement de partie (inventaire)")]
    public string fileName;
    [HideInInspector]
    public bool quickMode;
    [HeaderAttribute("=== Infos generales ===")]
    public int quantityGiven = 1;
    public string[] names = new string[2];
    public Texture2D image;
    public Color32 couleurUnie;
    public bool appliqueCouleur;
    public string[] description = new string[2];
    public ObjetType objetType;
    public float poids;
    public Matiere matiere;
    public string sonCollision = "default";
    public bool dontHideBody;
    public bool nakedBody;
    public bool showOnlyVisage;
    public bool showHair;
    public bool showCutHair = true;
    public bool hideFeet;
    public int stackSize;
    public int valeurMarchande;
    
    [HeaderAttribute("=== Special ===")]
    public Ammo[] ammo;
    public Spell[] spell;
    public Text text;
    public Scrap[] scrap;
    [HideInInspector]
    public int quantityScrap;
    /// <summary>
    /// Number of distinct targets recorded in kills; HasKilled drives the progress calls from it.
    /// </summary>
    private int killCount;
    private UnityScript.Lang.Array kills;
    
    [HeaderAttribute("=== Stats ===")]
    public SkillEnum skillLinked;
    [HideInInspector]
    public string[] skillLinkedName;
    [TooltipAttribute("0 = Vertical | 1 = slashing | 2 = poing (bas en haut) | 3 = | 4 = Poignards")]
    public int attackAnimation = -1;
    [HideInInspector]
    public bool armure;
    public Vector2 puissance;
    [HideInInspector]
    public Vector2 puissanceWithDurability;
    [HideInInspector]
    public int multiplicateurDamagesFromProjectile;
    [RangeAttribute(1, 50)]
    public int criticalChance = 1;
    [RangeAttribute(2, 4)]
    public int criticalBonus = 2;
    public Vector2 valeurArmure;
    [HideInInspector]
    public Vector2 valeurArmureWithDurability;
    public int percentChanceBlock;
    public float porteeCac = 1.5f;
    
    [HeaderAttribute("=== Durability ===")]
    public Vector2 durability;
    public bool canBeRepair = true;
    public bool loseDurabilityOnFight = true;
    public bool breakInstantlyOnFight;
    public bool canBreak;
    
    [HeaderAttribute("=== Effets ===")]
    public Vector2 heal;
    public Vector2 rendMana;
    public Vector2 poison;
    [RangeAttribute(0, 100)]
    public int stunChance;
    public Vector2 damageArmor;
    public Vector2 armorPenetration;
    public GameObject[] getCooked;
    public string[] craftStationThenProduct;
    public int reparation;
    public float drugFor;
    public float cooldown = 0.7f;
    public StatImproved[] statImproved;
    
    [HeaderAttribute("=== Misc. ===")]
    public AudioClip[] sound;
    public AudioClip[] soundAttacks;
    public string soundAttackStr;
    public bool generateTextureArms;
    public Texture2D[] textureSpeciale;
    public Vector3 positionOnPlayer;
    public Vector3 rotationOnPlayer;
    public Vector3 positionWhenEquiped;
    public Vector3 rotationWhenEquiped;
    public Vector3 sizeWhenEquiped = new Vector3(1, 1, 1);
    public float sizeOnPlayer = 1;
    public Vector3 positionTrail = new Vector3(0.267f, -0.066f, 0.534f);
    /// <summary>
    /// Local target that Update lerps toward while enPlace is false; GoTo sets it.
    /// </summary>
    private Vector3 positionToBe;
    private Vector3 positionStart;
    public bool enPlace = true;
    public bool enVente;
    /// <summary>
    /// Set by GoToThenDisable and cleared by Update once the target is reached, choosing between
    /// detaching the item and snapping it onto the player.
    /// </summary>
    private bool disableOnceReached;
    private Transform camTrans;
    /// <summary>
    /// Position at Start.
    /// </summary>
    private Vector3 startingPos;
    public bool instantiateOnlyIfUsed;
    [HideInInspector]
    public InstantiateItem sInstantiate;
    [HideInInspector]
    public Transform[] epaulieres;
    public bool highlightWithoutToon;
    
    public bool autoPickUp;
    public bool useOnPickup;
    /// <summary>
    /// Counts the frames in which Update found the item below the fall limit.
    /// </summary>
    private int fallCount;

    public virtual void Awake()
    {
        isEditor = Application.isEditor;
        
        // Items left on layer 0 are moved to layer 25 by the same coroutine that Eject uses, here
        // after a zero-second wait.
        if (gameObject.layer == 0)
            StartCoroutine(WaitAndRestoreLayer(0));
        
        if (name.Contains("OBSOLETE"))
            print(RuntimeServices.op_Addition(name, " is obsolete. Please replace/remove it"));
        
        // Scaling happens once per instance, so the inspector value is multiplied by the global
        // factor at each spawn of the prefab.
        cooldown *= StaticVariables.combatCooldownMultiply;
        // Only items that cannot break get their current (x) and maximum (y) durability scaled.
        if (!canBreak)
        {
            durability.x = durability.x * StaticVariables.durabilityMultiply;
            durability.y = durability.y * StaticVariables.durabilityMultiply;
        }
        
        // The raw values are copied first so they stay in place when
        // CalculePuissanceWithDurability returns early because the maximum durability is zero.
        puissanceWithDurability = puissance;
        valeurArmureWithDurability = valeurArmure;
        
        // Appends the loaded level's name, so an object named "Sword" becomes "Sword_" followed by
        // that name; later code that builds names from name inherits the suffix.
        name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "_"), Application.loadedLevelName);

        if (generateTextureArms)
        {
            // Needs a Renderer whose main texture is a readable Texture2D, since GetPixel is
            // called on it.
            var tex = (Texture2D) GetComponent<Renderer>().material.mainTexture;
            Color[] pixelCol = new Color[2];
            // Texture coordinates start at the bottom left, so these read the last and
            // second-to-last pixels of the top row.
            pixelCol[0] = tex.GetPixel(tex.width - 1, tex.height - 1);
            pixelCol[1] = tex.GetPixel(tex.width - 2, tex.height - 1);
            
            // The array is only created when the inspector left it empty; otherwise its existing
            // length is kept and just slot 0 is replaced below.
            if (textureSpeciale.Length < 1)
            {
                // A second 2x2 texture is built only when the second-to-last pixel's blue channel
                // lies in the narrow band between 0.666 and 0.667.
                if (pixelCol[1].b > 0.666f && pixelCol[1].b < 0.667f)
                {
                    textureSpeciale = new Texture2D[2];
                    textureSpeciale[1] = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                    // Only two of the four pixels are set; Point filtering keeps each pixel's
                    // colour sharp when the texture is repeated.
                    textureSpeciale[1].SetPixel(0, 1, new Color(0.286f, 0.282f, 0.122f));
                    textureSpeciale[1].SetPixel(1, 0, pixelCol[0]);
                    textureSpeciale[1].filterMode = FilterMode.Point;
                    textureSpeciale[1].wrapMode = TextureWrapMode.Repeat;
                    textureSpeciale[1].Apply();
                }
                else {
                    textureSpeciale = new Texture2D[1];
                }
            }
            
            // Slot 0 is always rebuilt from the two sampled pixels, overwriting any texture
            // assigned in the inspector.
            textureSpeciale[0] = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            textureSpeciale[0].SetPixel(0, 1, pixelCol[1]);
            textureSpeciale[0].SetPixel(1, 0, pixelCol[0]);
            textureSpeciale[0].filterMode = FilterMode.Point;
            textureSpeciale[0].wrapMode = TextureWrapMode.Repeat;
            textureSpeciale[0].Apply();
                              
        }
        
        if (appliqueCouleur)
        {
            // Replaces the material's main texture, so it runs after the pixel sampling above has
            // read the original one.
            SetColorUnie();
        }

        // Converts the retired skill type to ArmureLegere so the skill name lookup and the armour
        // check in Start see a current value.
        if (skillLinked == SkillEnum.ArmureIntermediaire)
        {
            print(RuntimeServices.op_Addition(name, " est de type ArmureIntermediaire, ce type n'existe plus"));
            print("Changing to ArmureLegere");
            skillLinked = SkillEnum.ArmureLegere;
        }

        skillLinkedName = StaticVariables.GetSkillName(skillLinked, RuntimeServices.op_Addition("Item: ", nameSystem));
        // Runs after durability was scaled above, so the derived values use the scaled ratio.
        CalculePuissanceWithDurability();

        int f;
        // Each Ammo.Start copies its projectile's image into the icon, so each ammo entry needs a
        // projectile carrying an Objet.
        if (ammo != null)
        {
            for (f = 0; f < ammo.Length; f++)
            {
                ammo[f].Start();
            }
        }

        // Totals every scrap entry, for example quantities 2 and 3 give quantityScrap 5; with no
        // scraps the serialized value is left as it is.
        if (scrap != null && scrap.Length > 0)
        {
            quantityScrap = 0;
            for (f = 0; f < scrap.Length; f++)
            {
                quantityScrap += scrap[f].quantity;
            }
        }
    }

    /// <summary>
    /// Builds a 1x1 texture of couleurUnie and repeats it across the mesh, giving the object one
    /// flat colour.
    /// </summary>
    public virtual void SetColorUnie()
    {
        var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        tex.SetPixel(0, 0, couleurUnie);
        tex.filterMode = FilterMode.Point;
        tex.wrapMode = TextureWrapMode.Repeat;
        tex.Apply();
        GetComponent<Renderer>().material.mainTexture = tex;
    }

    public virtual IEnumerator Start()
    {
        startingPos = transform.position;
        sExplosif = (Explosif) GetComponent(typeof(Explosif));
        int p;
        // Turns the authoring markers into Unity rich text: "[n]" becomes a line break and the h1
        // and link markers become colour tags; English and French arrays get the same treatment.
        for (p = 0; p < text.textEn.Length; p++)
        {
            text.textEn[p] = text.textEn[p].Replace("[n]", "\n");
            text.textEn[p] = text.textEn[p].Replace("<h1>", "[Title] <color=#333366>");
            text.textEn[p] = text.textEn[p].Replace("</h1>", "</color>");
            text.textEn[p] = text.textEn[p].Replace("<link>", "<color=#3c5c69>");
            text.textEn[p] = text.textEn[p].Replace("</link>", "</color>");
        }

        for (p = 0; p < text.textFr.Length; p++)
        {
            text.textFr[p] = text.textFr[p].Replace("[n]", "\n");
            text.textFr[p] = text.textFr[p].Replace("<h1>", "[Title] <color=#333366>");
            text.textFr[p] = text.textFr[p].Replace("</h1>", "</color>");
            text.textFr[p] = text.textFr[p].Replace("<link>", "<color=#3c5c69>");
            text.textFr[p] = text.textFr[p].Replace("</link>", "</color>");
        }

        audioS = (AudioSource) GetComponent(typeof(AudioSource));
        // An AudioSource is added only when a collision sound is configured and none exists, as
        // fully 3D with linear falloff and no Doppler effect.
        if(sonCollision != string.Empty && !audioS)
        {
            audioS = gameObject.AddComponent<AudioSource>();
            audioS.playOnAwake = false;
            audioS.spatialBlend = 1f;
            audioS.dopplerLevel = 0;
            audioS.rolloffMode = AudioRolloffMode.Linear;
            audioS.minDistance = 0.535f;
            audioS.maxDistance = 9.578f;
        }
        // sInstantiate may stay null when the object has no InstantiateItem.
        sInstantiate = (InstantiateItem) GetComponent(typeof(InstantiateItem));

        anim = (Animator) GetComponent(typeof(Animator));
        rigidB = (Rigidbody) GetComponent(typeof(Rigidbody));
        // Logs a warning for physical items whose collider still uses the default physic material,
        // except idols, projectiles and arrow boxes.
        if (rigidB && GetComponent(typeof(Collider)) && tag != "Idole" && !GetComponent(typeof(Projectile))
            && ((Collider) GetComponent(typeof(Collider))).material.ToString().Contains("Default") &&
            !name.Contains("boiteFleches"))
            print(RuntimeServices.op_Addition(name, " ne possède pas de physic material"));

        // A torso left at the default scale of 1 is shrunk to 0.8 when worn.
        if (sizeOnPlayer == 1 && objetType == ObjetType.Torso)
            sizeOnPlayer = 0.8f;
        cCollider = (Collider) GetComponent(typeof(Collider));
        // Any of the four armour skills marks the item as armour.
        if (skillLinked == SkillEnum.SansArmure || skillLinked == SkillEnum.ArmureLegere || skillLinked == SkillEnum.ArmureIntermediaire || skillLinked == SkillEnum.ArmureLourde)
        {
            armure = true;
            if (objetType== ObjetType.Torso)
            {
                // The shoulder pads are looked up under a direct child named "Modele"; Find
                // returns null for a missing pad, so entries of epaulieres can be null.
                foreach (Transform tr in transform)
                {
                    if (tr.name == "Modele")
                    {
                        epaulieres = new Transform[2];
                        epaulieres[0] = tr.Find("EpauliereD");
                        epaulieres[1] = tr.Find("EpauliereG");
                    }
                }
            }
        }
        // Init runs on its own, so Start does not wait for the player lookup.
        StartCoroutine(Init());
        
        // A sale item without a positive value is taken off sale; otherwise, after 1.5 seconds,
        // its Rigidbody is made kinematic so it stays where it was placed, which needs a
        // Rigidbody.
        if (enVente && quantityGiven > 0)
        {
            if (valeurMarchande <= 0)
            {
                Debug.Log(RuntimeServices.op_Addition(name, " n'a pas de valeur marchande bien qu'il soit en vente"));
                enVente = false;
            }
            else
            {
                yield return new WaitForSeconds(1.5f);
                ((Rigidbody) GetComponent(typeof(Rigidbody))).isKinematic = true;
            }
        }

        // Runs after the possible 1.5 second wait, so until then the field keeps its serialized
        // value; the projectile's multiplier is truncated to an int.
        if (GetComponent(typeof(Projectile)))
        {
            multiplicateurDamagesFromProjectile = (int) ((Projectile) GetComponent(typeof(Projectile))).multiplicateurDegats;
        }
        else
        {
            multiplicateurDamagesFromProjectile = 0;
        }
    }

    public virtual IEnumerator Init()
    {
        // The delay gives the player object time to exist before FindGameObjectWithTag is called;
        // no player would end in an exception here.
        yield return new WaitForSeconds(0.3f);
        playerTr = GameObject.FindGameObjectWithTag("Player").transform;
        sInventory = (Inventory) playerTr.GetComponent(typeof(Inventory));
    }

    public virtual void Update()
    {
        // An item more than 400 units below the origin is stopped and moved onto the player's
        // position held in StaticVariables.
        if (transform.position.y < -400)
        {
            if (isEditor)
                print(RuntimeServices.op_Addition(name, " semble etre tombé dans le sol"));
            
            fallCount++;
            if (GetComponent(typeof(Rigidbody)))
                ((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
            
            if(transform.position.y <= -400 || fallCount >= 5)
                transform.position = StaticVariables.playerTr.position;
            else
                transform.position = startingPos +
                                     new Vector3(0, 0.5f * fallCount, 0);
        }
        
        
        // Auto pickup only happens for an unparented item within 2 units of the player, and
        // happens once because the flag is cleared right after.
        if (autoPickUp && (bool) playerTr && !transform.parent)
        if (Vector3.Distance(playerTr.position, transform.position) < 2)
        {
            sInventory.PickItem(transform, this);
            autoPickUp = false;
        }
        
            // Until the player's camera is found, the lookup repeats each frame and the rest of
            // Update is skipped, so no move-in-place animation runs without it.
            if (!camTrans)
            {
                if (GameObject.FindGameObjectWithTag("Player"))
                    camTrans = GameObject.FindGameObjectWithTag("Player").transform.Find("CameraPlayer");
                if (!camTrans)
                    return;
            }
            if (!enPlace)
            {
                // Shrinks the scale by dividing by 1.1 each frame and clamps at sizeOnPlayer; from
                // 1 to 0.8 this goes 0.909, 0.826, 0.751, which is clamped to 0.8 on the third
                // frame.
                if (sizeOnPlayer != 1 && transform.localScale.x > sizeOnPlayer)
                {
                    
                    transform.localScale = transform.localScale / 1.1f;
                    if (transform.localScale.x <= sizeOnPlayer)
                        transform.localScale = new Vector3(sizeOnPlayer, sizeOnPlayer, sizeOnPlayer);
                }

                if (transform.localPosition != positionToBe)
                {
                    // Moves 10 percent of the remaining distance and rotation per frame, so the
                    // approach slows as it nears the target.
                    transform.localPosition = Vector3.Lerp(transform.localPosition, positionToBe, 0.1f);

                    Quaternion rotThatWay = Quaternion.Euler(rotationOnPlayer.x, rotationOnPlayer.y,
                        rotationOnPlayer.z);
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, rotThatWay, 0.1f);
                }

                // Arrival means within 0.1 units of the target, or at once in quickMode.
                if (Vector3.Distance(transform.localPosition, positionToBe) < 0.1f || quickMode)
                {

                    // The disable path returns the item to positionStart and detaches it; the
                    // normal path snaps it to positionOnPlayer and rotationOnPlayer, even when
                    // GoTo was given another position.
                    if (disableOnceReached)
                    {
                        transform.localPosition = positionStart;
                        transform.parent = null;
                        disableOnceReached = false;
                    }
                    else
                    {
                        transform.localPosition = positionOnPlayer;
                        transform.localEulerAngles = rotationOnPlayer;
                    }
                    enPlace = true;
                    // Deactivates the item's GameObject now that it sits in place.
                    Activer(false);

                    // After a detach the root is the item itself, so the inventory is refreshed
                    // only when the item is still held by a Player or Creature.
                    string thatwaybaby = transform.root.tag;
                    if (thatwaybaby == "Player" || thatwaybaby == "Creature")
                    {
                        ((Inventory) transform.root.GetComponent(typeof(Inventory))).RefreshSlot();
                    }

                    // Items flagged useOnPickup are used right away, but only by the player.
                    if (useOnPickup && transform.root.CompareTag("Player"))
                    {
                        ((Inventory) transform.root.GetComponent(typeof(Inventory))).UseItem(this, true);
                    }
                }
            }
    }

    /// <summary>
    /// Only items that carry an Explosif count kills, and killing the player never counts.
    /// </summary>
    public virtual void HasKilled(GameObject target)
    {
        if (target.CompareTag("Player") || !sExplosif)
            return;

        if (kills == null)
            kills = new UnityScript.Lang.Array();
        
        if (kills != null)
        {
            // A target already in kills is ignored, so each target counts once.
            for (int p = 0; p < kills.length; p++)
                if (kills[p] == (object) target)
                    return;
        }
        kills.push(target);
        killCount++;
        if (sExplosif)
        {
            // Reports every count from the new total down to 1; the third distinct kill calls
            // ProgressHF with 3, 2 and 1.
            for (int k = killCount; k > 0; k--)
                StaticVariables.mainMenu.ProgressHF(3, k);
        }
    }

    /// <summary>
    /// Power runs from 50 percent at zero durability up to 100 percent at full, while armour scales
    /// straight with the ratio. With puissance.x 20 and durability 50 of 100: 10 + 10 * 0.5 = 15;
    /// with valeurArmure.x 10 it gives 5. A zero maximum leaves the values unchanged.
    /// </summary>
    public virtual void CalculePuissanceWithDurability()
    {
        if (durability.y == 0)
            return;
        puissanceWithDurability.x =
            Mathf.RoundToInt(puissance.x / 100 * 50 + puissance.x / 100 * (durability.x / durability.y * 100) / 2);
        puissanceWithDurability.y =
            Mathf.RoundToInt(puissance.y / 100 * 50 + puissance.y / 100 * (durability.x / durability.y * 100) / 2);
        valeurArmureWithDurability.x = Mathf.RoundToInt(valeurArmure.x / 100 * (durability.x / durability.y * 100));
        valeurArmureWithDurability.y = Mathf.RoundToInt(valeurArmure.y / 100 * (durability.x / durability.y * 100));
    }

    /// <summary>
    /// Only the item's own GameObject takes the given state; every child other than "Explosion" and
    /// "FeuMeche" is activated whatever state is passed.
    /// </summary>
    public virtual void Activer(bool state)
    {
        gameObject.SetActive(state);
        foreach (Transform child in transform)
        {
            if (child.name != "Explosion" && child.name != "FeuMeche")
            {
                child.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Puts the scale back to 1 when either the worn or the equipped size differs from the default.
    /// </summary>
    public virtual void ResetSize()
    {
        if (sizeOnPlayer != 1 || sizeWhenEquiped != new Vector3(1, 1, 1))
            transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Gets a held item back into the world: clears auto pickup, resets scale, ensures a Rigidbody,
    /// re-enables children and colliders, detaches, tags the item "PickUp" and puts it on layer 10.
    /// </summary>
    public virtual void Eject(bool projette)
    {
        autoPickUp = false;
        ResetSize();
        // rigidB is only updated when a Rigidbody is added here; an existing one is used through
        // GetComponent below.
        if (!gameObject.GetComponent(typeof(Rigidbody)))
            rigidB =
                (Rigidbody) gameObject.AddComponent(typeof(Rigidbody));
        foreach (Transform child in transform)
        {
            if (child.name != "Explosion" && child.name != "FeuMeche")
            {
                child.gameObject.SetActive(true);
                if (child.GetComponent(typeof(MeshRenderer)))
                {
                    ((MeshRenderer) child.GetComponent(typeof(MeshRenderer))).enabled = true;
                }

                if (child.GetComponent(typeof(Collider)))
                {
                    ((Collider) child.GetComponent(typeof(Collider))).enabled = true;
                    ((Collider) child.GetComponent(typeof(Collider))).isTrigger = false;
                }

                // Children and the listed model children's direct children go to layer 10 too, so
                // WaitAndRestoreLayer moves them on with the parent.
                child.gameObject.layer = 10;

                if (child.name == "default" || child.name == "Modele" || child.name == "FeuTorche 1")
                {
                    foreach (Transform subChild in child)
                    {
                        subChild.gameObject.layer = 10;
                    }
                }
            }
        }

        cCollider = (Collider) GetComponent(typeof(Collider));
        if ((bool) cCollider)
        {
            cCollider.enabled = true;
            cCollider.isTrigger = false;
        }

        transform.parent = null;
        gameObject.layer = 10;
        gameObject.tag = "PickUp";
        gameObject.SetActive(true);
        if (GetComponent<MeshRenderer>())
                GetComponent<MeshRenderer>().enabled = true;
        // A thrown item is pushed along the player camera's forward direction and upward; this
        // needs the player to exist when camTrans is not cached yet.
        if (projette)
        {
            if (!camTrans)
                camTrans = GameObject.FindGameObjectWithTag("Player").transform.Find("CameraPlayer");
            ((Rigidbody) GetComponent(typeof(Rigidbody))).AddForce(camTrans.forward * 80);
            ((Rigidbody) GetComponent(typeof(Rigidbody))).AddForce(Vector3.up * 100);
        }
        StartCoroutine(WaitAndRestoreLayer(0.3f));
    }

    /// <summary>
    /// Moves the item to layer 25 after the wait, and only those direct children that sit on layer
    /// 10; other children and deeper descendants keep their layer.
    /// </summary>
    public virtual IEnumerator WaitAndRestoreLayer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gameObject.layer = 25;
        foreach (Transform child in transform)
        {
            if (child.gameObject.layer == 10)
                child.gameObject.layer = 25;
        }
    }

    /// <summary>
    /// Vector3.zero means the default worn position. The item is reparented to the "BrasDroit"
    /// child of its current parent, so it needs a parent; when that child is missing Find returns
    /// null and the item is detached.
    /// </summary>
    public virtual void GoTo(Vector3 pos)
    {
        if (pos == Vector3.zero)
            positionToBe = positionOnPlayer;
        else
            positionToBe = pos;
        enPlace = false;
        transform.parent = transform.parent.Find("BrasDroit");
    }

    public virtual void GoToThenDisable(Vector3 pos)
    {
        GoTo(pos);
        // Set after GoTo so Update, on arrival, detaches the item instead of snapping it onto the
        // player.
        disableOnceReached = true;
    }

    /// <summary>
    /// Replaces the item with each getCooked prefab at the same pose and passes on the current
    /// velocity, which then needs a Rigidbody on each prefab. Clones are named name + "_cooked_" +
    /// index, for example "Meat_cooked_0" before the level suffix Awake adds.
    /// </summary>
    public virtual void GetCooked()
    {
        bool hasVel = false;
        Vector3 vel = default(Vector3);
        if(rigidB)
        {
            hasVel = true;
            vel = rigidB.velocity;
            Destroy(rigidB);
        }

        for (int p = 0; p < getCooked.Length; p++)
        {
            GameObject goCooked =
                Instantiate<GameObject>(getCooked[p], transform.position, transform.rotation);
            goCooked.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "_cooked"), "_"), (object)p);
            if (hasVel)
                ((Rigidbody)goCooked.GetComponent(typeof(Rigidbody))).velocity = vel;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns false when the item has no durability (maximum 0) or cannot break and is at 1 or
    /// less, so unbreakable items never fall below 1. Breakable items lose 1 per call with no lower
    /// bound, and the derived stats are updated.
    /// </summary>
    public virtual bool LoseDurability()
    {
        if(durability.y == 0)
            return false;
        if(!canBreak && durability.x <= 1)
            return false;

        durability.x = durability.x - 1;
        CalculePuissanceWithDurability();
        return true;
    }

    /// <summary>
    /// Fails when repair is not allowed, durability is full or there is no durability. Otherwise
    /// the amount is scaled and truncated, the bonus added, and the result capped. With multiplier
    /// 1.5, amount 10, bonus 2 and durability 90 of 100: 15 + 2 gives 107, capped to 100.
    /// </summary>
    public virtual bool Repair(int amount, int bonus)
    {
        if (!canBeRepair)
            return false;
        if (durability.x == durability.y || durability.y == 0)
            return false;

        amount = (int) (amount * StaticVariables.durabilityMultiply);
        
        durability.x = durability.x + (amount + bonus);
        if (durability.x > durability.y)
            durability.x = durability.y;
        
        CalculePuissanceWithDurability();
        return true;
    }

    /// <summary>
    /// Clears the tags on the item and its direct children, then breaks it apart: InstantiateItem
    /// takes priority, otherwise ExplodeInCubes must be present.
    /// </summary>
    public virtual void SplitAndDisable(bool destroy)
    {
        DisablePhysic();
        gameObject.tag = "Untagged";
        foreach (Transform child in transform)
        {
            child.tag = "Untagged";
        }
        if ((bool) GetComponent(typeof(InstantiateItem)))
            ((InstantiateItem) GetComponent(typeof(InstantiateItem))).DoThemAllAndDestroy();
        else
            ((ExplodeInCubes) GetComponent(typeof(ExplodeInCubes))).SplitMesh(destroy, 0f);
    }

    /// <summary>
    /// Disabled items and hits with the player produce nothing; otherwise a sound plays, and only a
    /// free, unparented item with craft recipes goes on to the crafting check.
    /// </summary>
    public virtual void OnCollisionEnter(Collision coli)
    {
        if (!enabled || coli.gameObject.CompareTag("Player"))
            return;

        float magnitude = coli.relativeVelocity.magnitude;
        PlayCollisionSound(magnitude);
        if(transform.parent)
            return;
        if (craftStationThenProduct.Length == 0)
            return;
        GameObject goCol = coli.gameObject;
        ManageCraft(goCol);
    }

    public virtual void PlayCollisionSound(float magnitude)
    {
        if (sonCollision != string.Empty && audioS)
            if(!audioS.isPlaying)
            {
            // Volume is the saved setting (0 to 10, default 7) divided by 10 and by 8, times the
            // impact speed capped at 4. With the default and speed 2 it is 0.7 / 8 * 2 = 0.175,
            // and at most 0.35.
            audioS.volume = PlayerPrefs.GetInt("VolumeSound", 7)/10f;
            audioS.volume = audioS.volume / 8;
            if (magnitude > 4)
                magnitude = 4;

            audioS.volume = audioS.volume * magnitude;

            // "default" picks a clip by material; a material with no entry keeps whatever clip was
            // last set. Any other value is loaded from Resources by that name.
            if (sonCollision == "default")
            {
                Matiere mat = matiere;
                if (mat == Matiere.Cuir)
                    audioS.clip = Resources.Load("res_leather") as AudioClip;
                else if (mat == Matiere.Bois)
                    audioS.clip = Resources.Load("res_wood") as AudioClip;
                else if (mat == Matiere.Metal)
                    audioS.clip = Resources.Load("res_metalbar") as AudioClip;
                else if (mat == Matiere.Ossements)
                    audioS.clip = Resources.Load("res_bones") as AudioClip;
                else if (mat == Matiere.Pierre)
                    audioS.clip = Resources.Load("res_stone") as AudioClip;
                else if (mat == Matiere.Tissu)
                    audioS.clip = Resources.Load("res_fabric") as AudioClip;
                else if (mat == Matiere.Verre)
                    audioS.clip = Resources.Load("res_glass") as AudioClip;
            }
            else
                audioS.clip = Resources.Load(sonCollision) as AudioClip;
            audioS.Play();
        }
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        // Trigger contacts follow the same crafting rule as collisions but play no sound.
        if(transform.parent)
            return;
        if (craftStationThenProduct.Length == 0)
            return;
        
        GameObject goCol = col.gameObject;
        ManageCraft(goCol);
    }

    /// <summary>
    /// craftStationThenProduct holds pairs: a station id at each even index and the product at the
    /// next one. With ["A", "B"], touching the station with id "A" loads the prefab "Stuff/B". The
    /// first matching pair wins.
    /// </summary>
    public virtual void ManageCraft(GameObject colTr)
    {
        CraftStation cs = (CraftStation)colTr.GetComponent(typeof(CraftStation));
        if (!cs)
            return;
        for (int p = 0; p < craftStationThenProduct.Length; p += 2)
            if (cs.idName == craftStationThenProduct[p])
            {
                // The "SpecialTorche" product keeps the item and just deactivates its first child.
                if (craftStationThenProduct[p+1] == "SpecialTorche")
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                    return;
                }
                bool hasVel = false;
                Vector3 vel = default(Vector3);
                if (rigidB)
                {
                    hasVel = true;
                    vel = rigidB.velocity;
                    Destroy(rigidB);
                }
                Vector3 pos = transform.position;
                Quaternion rot = transform.rotation;
                string name = transform.name;
                GameObject craftResPrefab =
                    (GameObject) Resources.Load(RuntimeServices.op_Addition("Stuff/", craftStationThenProduct[p + 1]),
                        typeof(GameObject));
                if (!craftResPrefab)
                {
                    print("Error");
                    return;
                }

                GameObject go = Instantiate<GameObject>(craftResPrefab);
                // The product takes the item's name plus "CraftedInto" plus its own clone name,
                // its pose and, when a Rigidbody existed, its velocity; the original is then
                // destroyed.
                go.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "CraftedInto"), go.name);
                if (hasVel)
                    ((Rigidbody)go.GetComponent(typeof(Rigidbody))).velocity = vel;
                go.transform.position = pos;
                go.transform.rotation = rot;
                Destroy(gameObject);
                return;
            }
    }

    [Serializable]
    public class Ammo
    {
        /// <summary>
        /// Ammo configuration for an item; icon is filled in from the projectile's image by Start,
        /// which Awake calls.
        /// </summary>
        public bool mustBeReloaded;
        public AudioClip reloadSound;
        public AudioClip emptySound;
        public string nameSystem;
        public int cur;
        public int tailleChargeur;
        public Vector3 positionProjectile;
        public Vector3 rotationProjectile;
        public GameObject projectile;
        public Texture2D icon;
        public virtual void Start()
        {
            icon = ((Objet) projectile.GetComponent(typeof(Objet))).image;
        }
    }

    [Serializable]
    public class Scrap
    {
        public ScrapType scrapType;
        public int quantity;
        public bool copeau;

        /// <summary>
        /// Each scrap entry counts as one unit unless set otherwise.
        /// </summary>
        public Scrap()
        {
            quantity = 1;
        }
    }

    [Serializable]
    public class Spell
    {
        public GameObject projectile;
        public int costMana;
        public float vitesseFwd;
        public float startingForceFwd;
    }

    [Serializable]
    public class StatImproved
    {
        public string nameStat;
        public int bonus;
        [TooltipAttribute("In seconds")]
        public int duration;

        /// <summary>
        /// Stat boosts default to 300 seconds.
        /// </summary>
        public StatImproved()
        {
            duration = 300;
        }
    }
}
