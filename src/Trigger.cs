/*
 * Makes a scene object act as a switch, lever, button or zone that, once its conditions are met,
 * drives doors, spawned items, NPCs, fog, lights and quest or switch state elsewhere in the game.
 * Start sets up the lock visuals and waits for the object tagged Player, then Init caches the
 * player's Inventory, Stats, Switches and OnScreenMessage components, which CheckConditions,
 * Quests and AddSwitches rely on. Activation comes through Use, the trigger and collision
 * callbacks, or the player-distance check in Update, and every path leads into the Use overloads.
 * Lock keeps the locked flag, the button material and the light colours in step, and the Add
 * methods grow the target arrays at runtime.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class Trigger : MonoBehaviour
{
    [Serializable]
    private class Damage
    {
        public string type;

        public Vector2 amount;

        public float delay;
    }

    [Serializable]
    private enum OnOffSwitch
    {
        DontChange,
        On,
        Off
    }

    [Serializable]
    private enum OpenClose
    {
        Both,
        Open,
        Close
    }

    /// <summary>
    /// Holds where one NPC should be sent and how far it may wander from there once it arrives.
    /// </summary>
    [Serializable]
    private class SendNPCTo
    {
        public NPC npcToSend;

        public int positionId;

        public float distanceMaxWandering;

        public virtual void Send()
        {
            // A negative positionId sends the NPC back to its own posStartReal. Any other value
            // indexes positionSaved, so it must be below that collection's size.
            if (positionId < 0)
            {
                npcToSend.SetPosStart(npcToSend.posStartReal, distanceMaxWandering);
            }
            else
            {
                npcToSend.SetPosStart(npcToSend.positionSaved[positionId], distanceMaxWandering);
            }
        }
    }

    [Serializable]
    private class Fog
    {
        public bool enabled;

        public float density;

        public bool immediat;

        public bool applyColor;

        public Color colorFog;
    }

    [Serializable]
    private class GoToElement
    {
        public GoTo sGoTo;

        public Vector3 targetPos;
    }

    [Serializable]
    private class MoveToElement
    {
        public Transform trans;

        public Vector3 addPosition;
    }

    [Serializable]
    private class OpenCloseDoor
    {
        public Door door;

        public OpenClose openClose;
    }

    [Serializable]
    private class AttributeTest
    {
        public string nameStat;

        public int amountNeeded;

        /// <summary>
        /// Returns "Success" when the current value is at least amountNeeded, otherwise the
        /// localised stat name for the message. An unknown nameStat leaves statValue at 0, so it passes
        /// only when amountNeeded &lt;= 0, and otherwise returns null.
        /// </summary>
        public virtual string Test(Stats sStatsTested, int language)
        {
            int statValue = 0;
            string statName = null;
            if (nameStat == "FOR")
            {
                statValue = sStatsTested.force.cur;
                // Language 1 selects the French stat name. Every other value, including the
                // default 0, gives the English one.
                if (language == 1)
                {
                    statName = "Force";
                }
                else
                {
                    statName = "Strength";
                }
            }
            else if (nameStat == "DEX")
            {
                statValue = sStatsTested.dex.cur;
                if (language == 1)
                {
                    statName = "Dextérité";
                }
                else
                {
                    statName = "Dexterity";
                }
            }
            else if (nameStat == "AGI")
            {
                statValue = sStatsTested.agi.cur;
                if (language == 1)
                {
                    statName = "Agilité";
                }
                else
                {
                    statName = "Agility";
                }
            }
            else if (nameStat == "MAGIC")
            {
                statValue = sStatsTested.magie.cur;
                if (language == 1)
                {
                    statName = "Magie";
                }
                else
                {
                    statName = "Magic";
                }
            }
            if (statValue >= amountNeeded)
            {
                return "Success";
            }
            return statName;
        }
    }

    private Shop sShop;

    /// <summary>
    /// Explosif on this same object, fetched in Awake and null when absent.
    /// </summary>
    public Explosif sExplosif;

    /// <summary>
    /// Taken from this object in Awake. Init replaces it with the player's AudioSource when
    /// soundFromPlayer is set.
    /// </summary>
    private AudioSource audioS;

    public bool isSaved;

    public Animator anim;

    public AnimatorManager animManager;

    public string special;

    /// <summary>
    /// Found by tag in Init, or taken from StaticVariables.playerTr in Update when distance
    /// triggering is on.
    /// </summary>
    private GameObject player;

    /// <summary>
    /// Player components cached by Init. They stay null until an object tagged Player exists.
    /// </summary>
    private Inventory Inventaire;

    private Stats pStats;

    private Switches Switches;

    private OnScreenMessage OSMessage;

    /// <summary>
    /// Grown one entry at a time by AddSequenceur and null until the first call.
    /// </summary>
    private Sequenceur[] sequenceurs;

    [Header("=== Effects ===")]
    [Tooltip("Pour les armoires etc... Gère juste de l'animation")]
    public bool openCloseFurniture;

    public bool applyOnRoot;

    public bool addRootNameToName;

    [HideInInspector]
    public bool opened;

    /// <summary>
    /// -1 means leave the ambient intensity alone. SetAmbient skips all intensity and light changes
    /// for that value.
    /// </summary>
    [Range(-1f, 1f)]
    public float newAmbientIntensity;

    public bool blink;

    /// <summary>
    /// When triggerAll is set and this object has its own Door, Start replaces this array with only
    /// that Door. AddDoor appends more later.
    /// </summary>
    public Door[] doors;

    public Trigger[] triggers;

    public Trigger[] triggersToUnlock;

    public InstantiateItem[] instantiateItem;

    public BreakModel[] breakModel;

    public bool triggerAll;

    private Renderer butRend;

    /// <summary>
    /// The child Trigger_handle, or this transform itself when isHandle is set. Its starting local
    /// rotation is kept in handleRot.
    /// </summary>
    private Transform handleTrans;

    /// <summary>
    /// The child Trigger_but. Its rest position is butPos, and its renderer shows the lock state.
    /// </summary>
    private Transform butTrans;

    private Vector3 butPos;

    private Quaternion handleRot;

    /// <summary>
    /// materials[0] is the unlocked button material and materials[1] the locked one, as applied in
    /// Lock.
    /// </summary>
    public Material[] materials;

    public Vector2 health;

    public Vector2 mana;

    public string[] questToAdd;

    public bool addQuestOnlyIfLocked;

    public string[] questToSucceed;

    public string[] switchToAdd;

    /// <summary>
    /// Seconds that WaitAndAddSwitches waits before calling AddSwitches.
    /// </summary>
    public float waitBeforeAddingSwitches;

    public bool addSwitchesEvenIfLocked;

    public int achievementToProgress;

    public NPC[] npcNeedingAttention;

    public NPCDialog openDialog;

    public bool endDemo;

    [Header("=== Conditions ===")]
    public bool bypassConditions;

    public bool onStart;

    /// <summary>
    /// Values recognised here are Projectile, Player and Any. Projectile also works with trigger
    /// colliders through OnTriggerEnter.
    /// </summary>
    [Tooltip("Type \"Any\" for this to work withh all tags")]
    public string onCollisionTrigger;

    public string onTriggerEnterTag;

    public string onTriggerStayTag;

    /// <summary>
    /// Values above 0 make Update fire Use once the player comes closer than this. The value is
    /// then reset to 0.
    /// </summary>
    public float triggeredByPlayerDistance;

    public bool ignoreObstacles;

    /// <summary>
    /// Start inverts this value and re-applies it through Lock, so the inspector value takes visual
    /// effect.
    /// </summary>
    public bool locked;

    public bool useWhenUnlocked;

    public string animTrigger;

    public string animTriggerIfNotOpen;

    /// <summary>
    /// Item name that CheckConditions looks for in the inventory while the trigger is locked. An
    /// empty name means no key can open it.
    /// </summary>
    public string keySystemName;

    /// <summary>
    /// Every one of these switches must be set.
    /// </summary>
    public string[] switchesNecessaires;

    /// <summary>
    /// Any one of these switches being set blocks use.
    /// </summary>
    public string[] switchesInterdits;

    /// <summary>
    /// These block use only when all of them are set at the same time.
    /// </summary>
    public string[] switchesInterditsAND;

    [Tooltip("Play a sound if it's not locked but didn't met switches restrictions")]
    public bool playSoundIfSwitchesNotMet;

    public string[] textIfLockedEn;

    public string[] textIfLockedFr;

    public int textOSPosition;

    public bool textEvenIfNotLocked;

    public bool noTextIfAtStart;

    public bool destroyKey;

    public bool lockAfterUse;

    public bool destroyAfterUse;

    [Tooltip("Si les conditions ne sont pas respectées, on désactive l'objet")]
    public bool disableAtStart;

    /// <summary>
    /// Used with disableAtStart: switches off the renderer and collider and makes the rigidbody
    /// kinematic instead of deactivating the whole object.
    /// </summary>
    public bool disableComponentNotObject;

    /// <summary>
    /// Destroys the object in Awake before any other setup.
    /// </summary>
    public bool destroyAtAwakeWithoutCheckingCondition;

    public bool disableRendererAtStart;

    [Header("=== Misc. ===")]
    public bool canBeInterractedWith;

    public Light[] lum;

    public bool isHandle;

    [Tooltip("open, locked, unlocked")]
    public AudioClip[] sons;

    public bool soundFromPlayer;

    public Color[] lumColor;

    /// <summary>
    /// Range for a random wait before Use() fires. Zero fires at once.
    /// </summary>
    public Vector2 randomDelay;

    public MouseIcon cursor;

    [Header("=== Effetcs 2 ===")]
    [Tooltip("Permet d'activer le levier d'un truc cassé qu'on répare par exemple")]
    public bool setActiveWhenUnlocked;

    public GameObject[] setActive;

    public GameObject[] setInactive;

    public bool canBeUsedByNpc;

    /// <summary>
    /// Sets defaults that differ from the type defaults. A newAmbientIntensity of -1 is the value
    /// SetAmbient treats as no change.
    /// </summary>
    public Trigger()
    {
        isSaved = true;
        newAmbientIntensity = -1f;
        triggerAll = true;
        achievementToProgress = -1;
        animTrigger = string.Empty;
        animTriggerIfNotOpen = string.Empty;
        textOSPosition = -1;
        canBeInterractedWith = true;
    }

    /// <summary>
    /// Draws translucent editor lines from this object to what it affects: yellow to triggers and
    /// triggersToUnlock, grey to moveTo targets, red to setInactive and blue to setActive. Null
    /// entries are skipped.
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        if (triggers != null)
        {
            for (int i = 0; i < triggers.Length; i++)
            {
                if ((bool)triggers[i])
                {
                    Gizmos.color = Color.yellow;
                    Color col = Gizmos.color;
                    col.a = 0.5f;
                    Gizmos.color = col;
                    Gizmos.DrawLine(base.transform.position, triggers[i].transform.position);
                }
            }
        }
        if (moveTo != null && moveTo.Length > 0)
        {
            for (int j = 0; j < moveTo.Length; j++)
            {
                if ((bool)moveTo[j].trans)
                {
                    Gizmos.color = Color.grey;
                    Color col = Gizmos.color;
                    col.a = 0.5f;
                    Gizmos.color = col;
                    Gizmos.DrawLine(base.transform.position, moveTo[j].trans.position);
                }
            }
        }
        if (triggersToUnlock != null)
        {
            for (int k = 0; k < triggersToUnlock.Length; k++)
            {
                if ((bool)triggersToUnlock[k])
                {
                    Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
                    Gizmos.DrawLine(base.transform.position, triggersToUnlock[k].transform.position);
                }
            }
            for (int l = 0; l < setInactive.Length; l++)
            {
                if ((bool)setInactive[l])
                {
                    Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
                    Gizmos.DrawLine(base.transform.position, setInactive[l].transform.position);
                }
            }
            for (int m = 0; m < setActive.Length; m++)
            {
                if ((bool)setActive[m])
                {
                    Gizmos.color = new Color(0f, 0f, 0.8f, 0.5f);
                    Gizmos.DrawLine(base.transform.position, setActive[m].transform.position);
                }
            }
        }
    }

    public virtual void Awake()
    {
        if (addRootNameToName)
        {
            // For example, a Trigger named Lever under the root House_A becomes Lever_House_A.
            base.name += "_" + base.transform.root.name;
        }
        if (destroyAtAwakeWithoutCheckingCondition)
        {
            // Unity destroys the object at the end of the frame, so the component lookups below
            // still run.
            UnityEngine.Object.Destroy(base.gameObject);
        }
        // Components on this same object, each null where absent.
        audioS = (AudioSource)GetComponent(typeof(AudioSource));
        sShop = (Shop)GetComponent(typeof(Shop));
        sExplosif = (Explosif)GetComponent(typeof(Explosif));
    }

    public virtual IEnumerator Start()
    {
        // In the scene named TestZone, disableAtStart is ignored.
        if (Application.loadedLevelName == "TestZone")
        {
            disableAtStart = false;
        }
        // With bypassConditions, a disable flag hides the object right away without checking
        // anything. The rest of Start, including Init and onStart, is then skipped.
        if (bypassConditions && (disableAtStart || disableRendererAtStart))
        {
            if (disableAtStart)
            {
                base.gameObject.SetActive(false);
            }
            else if (disableRendererAtStart)
            {
                ((Renderer)base.transform.GetComponent(typeof(Renderer))).enabled = false;
            }
        }
        else
        {
            // Editor-only reminder for interactable triggers that may be hidden at start and carry
            // none of the listed interaction components.
            if (Application.isEditor && disableAtStart && canBeInterractedWith && !(Shop)GetComponent(typeof(Shop)) && !(NPCDialog)GetComponent(typeof(NPCDialog)) && !(BreakModel)GetComponent(typeof(BreakModel)) && !(InstantiateItem)GetComponent(typeof(InstantiateItem)) && !(Objet)GetComponent(typeof(Objet)))
            {
                print(base.name + " (Trigger) est il bien censé etre interractible sachant qu'il peut etre despawn lors du Start()\n C'est tout à fait possible que oui donc bien vérifier");
            }
            // Falls back to the Animator and AnimatorManager on this object only when no Animator
            // was assigned.
            if (!anim)
            {
                anim = (Animator)GetComponent(typeof(Animator));
                animManager = (AnimatorManager)GetComponent(typeof(AnimatorManager));
            }
            butTrans = base.transform.Find("Trigger_but");
            handleTrans = base.transform.Find("Trigger_handle");
            // isHandle makes this object its own handle and overrides any Trigger_handle child.
            if (isHandle)
            {
                handleTrans = base.transform;
            }
            if ((bool)handleTrans)
            {
                // These are the rest rotation and position that Update eases the handle and button
                // back to.
                handleRot = handleTrans.localRotation;
            }
            if ((bool)butTrans)
            {
                butRend = (Renderer)butTrans.GetComponent(typeof(Renderer));
                butPos = butTrans.localPosition;
            }
            // triggerAll overwrites the arrays with this object's own Door and InstantiateItem,
            // which drops any entries set in the inspector.
            if (triggerAll)
            {
                if ((bool)(Door)GetComponent(typeof(Door)))
                {
                    doors = new Door[1] { (Door)GetComponent(typeof(Door)) };
                }
                if ((bool)(InstantiateItem)GetComponent(typeof(InstantiateItem)))
                {
                    instantiateItem = new InstantiateItem[1] { (InstantiateItem)GetComponent(typeof(InstantiateItem)) };
                }
            }
            // Lock returns early when the state already matches, so locked is flipped first to
            // force it to apply. For example, locked true in the inspector is flipped to false,
            // then Lock(true) applies materials[1] and the locked light colours and sets locked
            // back to true.
            locked = !locked;
            Lock(!locked);
            // Waits 0.3 s, then checks once per frame until an object tagged Player exists, so
            // Init can find the player's components.
            yield return new WaitForSeconds(0.3f);
            while (!GameObject.FindGameObjectWithTag("Player"))
            {
                yield return null;
            }
            Init();
            if (onStart)
            {
                // onStart fires at once through the two-argument Use, with false for byNpc and
                // true as the second argument.
                Use(false, true);
            }
        }
    }

    /// <summary>
    /// Caches the player's components. For triggers meant to start hidden, it hides them when
    /// CheckConditions fails.
    /// </summary>
    public virtual void Init()
    {
        // Looks up the object tagged "Player" once. If none exists yet, Init returns without
        // setting anything up.
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        if ((bool)player)
        {
            Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
            pStats = (Stats)player.GetComponent(typeof(Stats));
            Switches = (Switches)player.GetComponent("Switches");
            OSMessage = (OnScreenMessage)player.GetComponent(typeof(OnScreenMessage));
        }
        else
        {
            return;
        }
        // Sounds then come from the player's AudioSource instead of this object's.
        if (soundFromPlayer)
        {
            audioS = (AudioSource)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(AudioSource));
        }
        // Only triggers that have a disable flag and whose conditions fail go on to be hidden.
        // CheckConditions may also show a tip, or call Unlock when a key is carried, as it runs.
        if (!disableAtStart && !disableRendererAtStart || CheckConditions(byNpc: false))
        {
            return;
        }
        if (disableAtStart)
        {
            if (disableComponentNotObject)
            {
                // The UnityScript Array holds both component types so one loop can turn enabled
                // off. ToBool skips entries whose component is missing.
                global::UnityScript.Lang.Array components = new global::UnityScript.Lang.Array();
                components.push((Renderer)GetComponent(typeof(Renderer)));
                components.push((Collider)GetComponent(typeof(Collider)));
                if ((bool)(Rigidbody)GetComponent(typeof(Rigidbody)))
                {
                    ((Rigidbody)GetComponent(typeof(Rigidbody))).isKinematic = true;
                }
                for (int i = 0; i < components.length; i++)
                {
                    if (global::Boo.Lang.Runtime.RuntimeServices.ToBool(components[i]))
                    {
                        global::Boo.Lang.Runtime.RuntimeServices.SetProperty(components[i], "enabled", false);
                    }
                }
            }
            else
            {
                base.gameObject.SetActive(false);
            }
        }
        else if (disableRendererAtStart)
        {
            ((Renderer)base.transform.GetComponent(typeof(Renderer))).enabled = false;
        }
    }

    public virtual void Update()
    {
        if ((bool)butTrans)
        {
            if (butTrans.localPosition != butPos)
            {
                // Each frame closes 10% of the remaining gap, so a pressed button or turned handle
                // eases back to rest. Only the button is eased when both exist.
                butTrans.localPosition = Vector3.Lerp(butTrans.localPosition, butPos, 0.1f);
            }
        }
        else if ((bool)handleTrans && handleTrans.localRotation != handleRot)
        {
            handleTrans.localRotation = Quaternion.Lerp(handleTrans.localRotation, handleRot, 0.1f);
        }
        // Distance triggering runs only while triggeredByPlayerDistance is positive.
        if (!(triggeredByPlayerDistance <= 0f))
        {
            if (!player)
            {
                // Takes the player from StaticVariables and leaves measuring to the next frame.
                player = StaticVariables.playerTr.gameObject;
                return;
            }
            Vector3[] ends = new Vector3[2]
            {
            base.transform.position,
            player.transform.position
            };
            // Both ends are raised 0.5 units before the distance is measured and the line is cast.
            ends[0].y += 0.5f;
            ends[1].y += 0.5f;
            if (!(Vector3.Distance(ends[0], ends[1]) >= triggeredByPlayerDistance))
            {
                RaycastHit hitInfo = default(RaycastHit);
                int layerMask = -39173;
                // The linecast uses a fixed layer mask, and ignoreObstacles skips it. For example,
                // with a distance of 3 and the player 2.5 away on a clear line, Use runs and the
                // distance becomes 0, so this check never fires again unless the value is set
                // anew.
                if (ignoreObstacles || !Physics.Linecast(ends[0], ends[1], out hitInfo, layerMask))
                {
                    Use(byNpc: false);
                    triggeredByPlayerDistance = 0f;
                }
            }
        }
    }

    [ContextMenu("Set ambient")]
    public virtual void SetAmbient()
    {
        // pStats must already be cached by Init, because the fog density is handed to the player's
        // Stats. RenderSettings.fogDensity changes right away only when immediat is set.
        if (fog.enabled)
        {
            RenderSettings.fog = true;
            pStats.fogDensity = fog.density;
            if (fog.applyColor)
            {
                RenderSettings.fogColor = fog.colorFog;
            }
            if (fog.immediat)
            {
                RenderSettings.fogDensity = fog.density;
            }
        }
        // -1 means no change, and the intensity and light changes run only in play mode. The fog
        // part above also runs from the context menu in the editor.
        if (!(newAmbientIntensity != -1f) || !Application.isPlaying)
        {
            return;
        }
        GameObject[] sunAndMoon = new GameObject[2]
        {
            GameObject.Find("Sun_Light"),
            GameObject.Find("Moon_Light")
        };
        RenderSettings.ambientIntensity = newAmbientIntensity;
        // An intensity of exactly 1 turns Sun_Light and Moon_Light on. Any other value, for
        // example 0.5, turns both off. Lights that are not found are skipped.
        if (newAmbientIntensity == 1f)
        {
            if ((bool)sunAndMoon[0])
            {
                ((Light)sunAndMoon[0].GetComponent(typeof(Light))).enabled = true;
            }
            if ((bool)sunAndMoon[1])
            {
                ((Light)sunAndMoon[1].GetComponent(typeof(Light))).enabled = true;
            }
        }
        else
        {
            if ((bool)sunAndMoon[0])
            {
                ((Light)sunAndMoon[0].GetComponent(typeof(Light))).enabled = false;
            }
            if ((bool)sunAndMoon[1])
            {
                ((Light)sunAndMoon[1].GetComponent(typeof(Light))).enabled = false;
            }
        }
    }

    /// <summary>
    /// Checks run in a fixed order: demo, NPC rules, lock, required switches, forbidden switches,
    /// the combined forbidden set, then attribute tests. The first failure returns false.
    /// </summary>
    public virtual bool CheckConditions(bool byNpc)
    {
        // In demo builds, triggers marked endDemo are blocked before any other check.
        if (endDemo && StaticVariables.demo)
        {
            return false;
        }
        // NPCs may use a trigger only when it is unlocked and has no required or forbidden switch
        // lists. switchesInterditsAND and the attribute tests are not checked for them.
        if (byNpc)
        {
            if (locked || switchesNecessaires.Length > 0 || switchesInterdits.Length > 0)
            {
                return false;
            }
            return true;
        }
        // 1 selects French messages and anything else English. The value is 0 when never set.
        int language = PlayerPrefs.GetInt("Language", 0);
        if (!Inventaire)
        {
            // Caches the player's components on demand if Start has not done so yet.
            Init();
        }
        if (locked)
        {
            // While locked, this call always returns false. A matching key found in the inventory
            // calls Unlock(true), but the result for this call is still false.
            int keySlot = -1;
            if (keySystemName != string.Empty)
            {
                keySlot = Inventaire.HasItem(keySystemName);
            }
            if (keySlot != -1)
            {
                Unlock(true);
                return false;
            }
            return false;
        }
        for (int i = 0; i < switchesNecessaires.Length; i++)
        {
            if (!Switches.HasSwitch(switchesNecessaires[i]))
            {
                return false;
            }
        }
        for (int j = 0; j < switchesInterdits.Length; j++)
        {
            if (Switches.HasSwitch(switchesInterdits[j]))
            {
                return false;
            }
        }
        // For example, with a and b listed, having only a set passes, while having both set fails.
        if (switchesInterditsAND != null && switchesInterditsAND.Length > 0)
        {
            bool allForbiddenSet = true;
            for (int k = 0; k < switchesInterditsAND.Length; k++)
            {
                if (!Switches.HasSwitch(switchesInterditsAND[k]))
                {
                    allForbiddenSet = false;
                }
            }
            if (allForbiddenSet)
            {
                return false;
            }
        }
        // The first failing test shows a tip with the needed amount and the stat name, such as
        // "Requires 12 in Strength", and ends the check.
        if (attributeTests != null)
        {
            for (int l = 0; l < attributeTests.Length; l++)
            {
                string testResult = attributeTests[l].Test(pStats, language);
                if (testResult != "Success")
                {
                    if (language == 1)
                    {
                        OSMessage.DisplayTips("Necessite " + attributeTests[l].amountNeeded + " de " + testResult);
                    }
                    else
                    {
                        OSMessage.DisplayTips("Requires " + attributeTests[l].amountNeeded + " in " + testResult);
                    }
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Removes only the child padlock named Cadenas. The locked flag is left untouched.
    /// </summary>
    public virtual void UnlockFromSave()
    {
        Transform padlock = base.transform.Find("Cadenas");
        if ((bool)padlock)
        {
            UnityEngine.Object.Destroy(padlock.gameObject);
        }
    }

    /// <summary>
    /// Waits a random time between randomDelay.x and randomDelay.y, then uses the trigger as a
    /// player would.
    /// </summary>
    public virtual IEnumerator WaitAndUse(bool byNpc)
    {
        if (randomDelay != Vector2.zero)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(randomDelay.x, randomDelay.y));
        }
        Use(byNpc);
    }

    [ContextMenu("Use")]
    public virtual void Use()
    {
        if (randomDelay == Vector2.zero)
        {
            Use(byNpc: false);
        }
        else
        {
            StartCoroutine(WaitAndUse(byNpc: false));
        }
    }

    /// <summary>
    /// Shorthand that passes false as the second argument of the two-argument Use.
    /// </summary>
    public virtual void Use(bool byNpc)
    {
        Use(byNpc, false);
    }

    public virtual IEnumerator WaitAndAddSwitches()
    {
        yield return new WaitForSeconds(waitBeforeAddingSwitches);
        AddSwitches();
    }

    /// <summary>
    /// Only the Add and Succeed modes do anything, walking questToAdd or questToSucceed. player
    /// must already be set.
    /// </summary>
    public virtual void Quests(string mode)
    {
        Switches switches = (Switches)player.GetComponent("Switches");
        if (mode == "Add")
        {
            for (int i = 0; i < questToAdd.Length; i++)
            {
                switches.Quest(mode, questToAdd[i], true);
            }
        }
        else if (mode == "Succeed")
        {
            for (int j = 0; j < questToSucceed.Length; j++)
            {
                switches.Quest(mode, questToSucceed[j], true);
            }
        }
    }

    /// <summary>
    /// Requires player to be set. Each name in switchToAdd is added in array order.
    /// </summary>
    public virtual void AddSwitches()
    {
        Switches switches = (Switches)player.GetComponent("Switches");
        for (int i = 0; i < switchToAdd.Length; i++)
        {
            switches.AddSwitch(switchToAdd[i]);
        }
    }

    public virtual void Lock(bool state)
    {
        Lock(state, string.Empty);
    }

    /// <summary>
    /// Nothing happens when the state already matches, including the key change. newKey replaces
    /// keySystemName only when locking with a non-empty key.
    /// </summary>
    public virtual void Lock(bool state, string newKey)
    {
        if (locked == state)
        {
            return;
        }
        if (state && (bool)butRend && materials.Length > 1)
        {
            butRend.material = materials[1];
        }
        else if (!state && (bool)butRend && materials.Length > 0)
        {
            butRend.material = materials[0];
        }
        for (int i = 0; i < lum.Length; i++)
        {
            // lumColor needs lum.Length + 1 entries: light i takes lumColor[i] when unlocked and
            // lumColor[i + 1] when locked.
            lum[i].color = ((!state) ? lumColor[i + 0] : lumColor[i + 1]);
        }
        locked = state;
        if (locked && newKey != string.Empty)
        {
            keySystemName = newKey;
        }
    }

    /// <summary>
    /// Grows doors by one and copies the old entries over. A null door is ignored, and doors must
    /// already be an array.
    /// </summary>
    public virtual void AddDoor(Door newDoor)
    {
        if ((bool)newDoor)
        {
            Door[] oldDoors = doors;
            doors = new Door[oldDoors.Length + 1];
            for (int i = 0; i < oldDoors.Length; i++)
            {
                doors[i] = oldDoors[i];
            }
            doors[oldDoors.Length] = newDoor;
        }
    }

    /// <summary>
    /// Same growth as AddDoor, applied to instantiateItem. A null item is ignored.
    /// </summary>
    public virtual void AddInstantiateItem(InstantiateItem newInst)
    {
        if ((bool)newInst)
        {
            InstantiateItem[] oldItems = instantiateItem;
            instantiateItem = new InstantiateItem[oldItems.Length + 1];
            for (int i = 0; i < oldItems.Length; i++)
            {
                instantiateItem[i] = oldItems[i];
            }
            instantiateItem[oldItems.Length] = newInst;
        }
    }

    /// <summary>
    /// Fires animTrigger on the Animator. It does nothing without an Animator or with an empty
    /// trigger name.
    /// </summary>
    public virtual void PlayAnimation()
    {
        if ((bool)anim && animTrigger != string.Empty)
        {
            anim.SetTrigger(animTrigger);
        }
    }

    /// <summary>
    /// The Projectile setting of onCollisionTrigger also applies to trigger colliders. Otherwise
    /// the collider's tag must equal onTriggerEnterTag.
    /// </summary>
    public virtual void OnTriggerEnter(Collider col)
    {
        if (onCollisionTrigger == "Projectile" && (bool)(Projectile)col.transform.GetComponent(typeof(Projectile)))
        {
            Use();
        }
        else if (onTriggerEnterTag != string.Empty && onTriggerEnterTag == col.transform.tag)
        {
            Use();
        }
    }

    /// <summary>
    /// Runs on every physics step while a matching collider stays inside, calling Use each time.
    /// </summary>
    public virtual void OnTriggerStay(Collider col)
    {
        if (onTriggerStayTag != string.Empty && onTriggerStayTag == col.transform.tag)
        {
            Use();
        }
    }

    public virtual void OnCollisionEnter(Collision colli)
    {
        Collider collider = colli.collider;
        if (onCollisionTrigger == "Projectile" && (bool)(Projectile)collider.transform.GetComponent(typeof(Projectile)))
        {
            Use();
        }
        else if ((onCollisionTrigger == "Player" && collider.transform.CompareTag("Player")) || onCollisionTrigger == "Any")
        {
            Use();
        }
    }

    /// <summary>
    /// Creates the array on the first call and otherwise grows it by one, keeping the existing
    /// order.
    /// </summary>
    public virtual void AddSequenceur(Sequenceur sequenceur)
    {
        Sequenceur[] oldSequenceurs = sequenceurs;
        if (sequenceurs == null)
        {
            sequenceurs = new Sequenceur[1] { sequenceur };
            return;
        }
        sequenceurs = new Sequenceur[sequenceurs.Length + 1];
        for (int i = 0; i < oldSequenceurs.Length; i++)
        {
            sequenceurs[i] = oldSequenceurs[i];
        }
        sequenceurs[sequenceurs.Length - 1] = sequenceur;
    }
}
