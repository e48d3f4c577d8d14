/*
 * Runs one character's inventory. For the player (tagged Player) that means a 70-slot bag whose
 * first 10 slots form the hotbar, eight equipment slots, crafting, books and the whole
 * immediate-mode GUI. For an NPC it is six slots filled from beginWith. Update reads input,
 * advances the use-item cooldown and runs drag-and-drop, acting on the slot hovered during the
 * previous OnGUI pass. Picking, using, dropping, equipping and wear all go through InvSlot
 * operations and end in InventoryUpdated or SelectSlot, which refresh craft availability, ammo
 * counts, weapon reach and the hand trail.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Collections;
using Boo.Lang;
using System;
using System.Collections.Generic;
using System.IO;
using UnityScript.Lang;

[System.Serializable]
public partial class Inventory : MonoBehaviour
{
    /// <summary>
    /// Named timers: "UseItem" gates item use for lastTimerCD seconds, and "RetourAttaque" adds a
    /// short gap after a swing ends.
    /// </summary>
    private Timer Timers;

    /// <summary>
    /// Found only when the owner is not the player, and stays null on the player; NPC-only paths
    /// read it to set attack reach, ranged mode, faction and targets.
    /// </summary>
    private NPC sNPC;

    /// <summary>
    /// Looked up by scene name only for the player; it drives the cursor and receives the book
    /// progress calls in GetLookAtInfos.
    /// </summary>
    private MainMenu sMainMenu;

    private Equipement sEquipement;

    private AnimatorManager animatorManager;

    private AudioPlayer sAudioPlayer;

    private Deplacement sDeplacement;

    private InstantiateItem sInstantiate;

    private Stats sStats;

    /// <summary>
    /// Object currently looked at, set by GetLookAtInfos; while it is set, OnGUI shows its tooltip
    /// in mode 1.
    /// </summary>
    private Objet lookAtObjet;

    private string lookAtName;

    private string lookAtDescription;

    /// <summary>
    /// Count of hotbar slots at the front of inventaire. Hotkeys 1-9 and 0 map to indexes 0-9, only
    /// these are drawn while the window is closed, and Autosort leaves them untouched.
    /// </summary>
    private int nombreSlotsHotbar = 10;

    /// <summary>
    /// While set, UseItem returns at once and the "Use item" key is ignored; Update clears it as
    /// soon as the "Grab items" key is no longer held.
    /// </summary>
    [HideInInspector]
    public bool grabedItem;

    /// <summary>
    /// Optional "Trail" child under "BrasDroit". Its local z always follows the melee reach, and it
    /// is shown during swings and hidden near the end of the cooldown.
    /// </summary>
    private Transform trailTr;

    /// <summary>
    /// After a respawn, dropped items fall to 1 durability with their maximum halved, and DropAll
    /// keeps each piece with one chance in three.
    /// </summary>
    [HideInInspector]
    public bool respawned;

    /// <summary>
    /// Filled lazily by GetStats on the first Update; CharSheet indexes skills and stats in the
    /// exact order pushed there.
    /// </summary>
    private Stats.Skill[] skills;

    private Stats.Stat[] stats;

    private int[] skillBaseValue;

    /// <summary>
    /// Mouse position with the origin at the bottom left, as Input reports it; OnGUI draws the
    /// dragged icon at sh - y because GUI coordinates start at the top.
    /// </summary>
    public Vector2 mousePosition;

    /// <summary>
    /// Cached screen height and width, refreshed each Update and again in OnGUI when equipment
    /// positions are rebuilt.
    /// </summary>
    private float sh;

    private float sw;

    /// <summary>
    /// Active hotbar slot. Its item is the one used by "Use item", is activated by SelectSlot and
    /// gets the layer change for the held view.
    /// </summary>
    public int caseSelected;

    /// <summary>
    /// Index of the slot being dragged, or -1. typeMain tells whether it lies in inventaire (0) or
    /// equipement (1).
    /// </summary>
    private int caseEnMain = -1;

    /// <summary>
    /// Slot under the mouse, set by DrawCase during OnGUI and reset to -1 at the end of Update, so
    /// Update acts on the previous GUI pass. typeSurvol gives its kind: 0 bag, 1 equipment, 3 quest
    /// log or map.
    /// </summary>
    private int caseSurvol = -1;

    /// <summary>
    /// Recipe or ingredient cell under the mouse, set by DrawCaseCraft and cleared by OnGUI right
    /// after its tooltip is drawn.
    /// </summary>
    private int craftSurvol = -1;

    private int craftNeededSurvol = -1;

    /// <summary>
    /// Chosen recipe; it starts at 0, so the first recipe's cost shows when the craft tab first
    /// opens.
    /// </summary>
    private int craftSelected;

    private int typeSurvol;

    private int typeMain;

    private Transform camTrans;

    private Camera camChar;

    /// <summary>
    /// Slot edge in pixels, the unit for all slot, hotbar and equipment layout maths.
    /// </summary>
    private int sizeCase = 64;

    /// <summary>
    /// Scratch loop bound written by many methods; loops bounded by it depend on any method they
    /// call leaving it at the same value.
    /// </summary>
    private int length;

    /// <summary>
    /// 0 selects English text and 1 French. It is reread from PlayerPrefs "Language" at Start, in
    /// OpenClose and in OnLanguageChanged. It also indexes two-entry arrays such as names and
    /// descriptions.
    /// </summary>
    private int language;

    /// <summary>
    /// Open state of the inventory window, shared by every Inventory. When the static value differs
    /// from this instance's localDisplayed, Update calls OpenClose with the local value, which
    /// writes it back.
    /// </summary>
    [NonSerialized]
    public static bool displayed;

    private bool localDisplayed;

    /// <summary>
    /// Shows the craft tab instead of the equipment tab inside the open window; turning it on
    /// refreshes recipe availability.
    /// </summary>
    private bool craftWindowOpened;

    /// <summary>
    /// Set when starting to drag a wearable item forced the equipment tab; the mouse-up handler
    /// reopens the craft tab, and clicking a tab cancels it.
    /// </summary>
    private bool hasToRevertToCraftwindow;

    [Header("=== Objets de départ ===")]
    public GameObject[] beginWith;

    public GameObject[] spellsAvailable;

    /// <summary>
    /// True when the owner is tagged Player; it selects between player and NPC behaviour
    /// throughout.
    /// </summary>
    private bool onPlayer;

    /// <summary>
    /// Armor range with x as minimum and y as maximum, rebuilt by CalculeArmorValue and copied into
    /// Stats.
    /// </summary>
    public Vector2 valeurArmure;

    /// <summary>
    /// Shown as current / max in the equipment panel; these values are not computed in this class.
    /// </summary>
    public float poidsEquipement;

    public float poidsEquipementMax;

    /// <summary>
    /// GUI scale for small screens, picked in Update: 1, or 0.9 or 0.8 below 1058x800.
    /// </summary>
    private float guiScale = 1f;

    [Header("=== GUI ===")]
    public GUISkin skinLookAt;

    public GUISkin skinStats;

    public GUISkin skinSlotsInventaire;

    /// <summary>
    /// Target of the CameraEquipement camera, drawn as the character preview; the camera renders
    /// only while the window is open.
    /// </summary>
    public RenderTexture cameraEquipementTexture;

    /// <summary>
    /// Page arrows drawn by Text: index 0 previous, 1 next.
    /// </summary>
    public Texture2D[] flechesLivre;

    /// <summary>
    /// Tab icons: index 0 for the equipment tab, 1 for the craft tab.
    /// </summary>
    public Texture2D[] diversesIcones;

    /// <summary>
    /// Book currently drawn by Text. DisplayBook sets it; opening or closing, looking elsewhere and
    /// scene loads clear it. While the window is open Update also clears it each frame, so a book
    /// shows only while its slot is hovered.
    /// </summary>
    private Text textToDisplay;

    /// <summary>
    /// 1-based page number; the Next and Previous item keys move it within the current language's
    /// pages and copy it into the book's pageEnCours.
    /// </summary>
    private int textPageNum = 1;

    private Text lastBook;

    /// <summary>
    /// Book fade-in alpha, eased toward 1 by SmoothStep each Update while a book is shown and reset
    /// to 0 when none is.
    /// </summary>
    private float textDisplayAlpha;

    /// <summary>
    /// Indexed by purpose: 0 window, 1 skill column headers, 2 stat panel, 3 and 4 tooltip titles
    /// (normal and on sale), 5 and 6 tab backgrounds, 7 quest log and map captions.
    /// </summary>
    public Texture2D[] backgroundImages;

    /// <summary>
    /// Panel backgrounds indexed by row count minus one: 7 rows use 6, 4 rows use 3, 2 rows use 1,
    /// 1 row uses 0.
    /// </summary>
    public Texture2D[] backgroundSkillPerArraySize;

    private float transparenceBackgrounds = 0.9f;

    /// <summary>
    /// Bag total of the selected item's first ammo type, set by RefreshAmmoCount and shown in the
    /// icon bar for magazines of size 1.
    /// </summary>
    private int ammoCount;

    /// <summary>
    /// Four parallel lists of extra icons drawn at the bottom left, kept aligned by
    /// ManageAmmoSpellIcons; entries at the same index describe one icon.
    /// </summary>
    public UnityScript.Lang.Array nameSorts;

    public UnityScript.Lang.Array iconSorts;

    public UnityScript.Lang.Array nombresSorts;

    public UnityScript.Lang.Array descriptionSorts;

    /// <summary>
    /// Use-item cooldown progress from 0 to 100, where 100 means ready. UseItem sets it to 0,
    /// Update raises it, and DrawCase shades hotbar slots by the part left.
    /// </summary>
    private int cooldownPercent = 100;

    /// <summary>
    /// Length in seconds of the cooldown last started; Update divides by it to get cooldownPercent.
    /// </summary>
    private float lastTimerCD;

    /// <summary>
    /// Screen positions of the eight equipment slots, indexed like equipement and built in OnGUI.
    /// </summary>
    private UnityScript.Lang.Array posSlotEquip;

    private int posEquipWindowX;

    /// <summary>
    /// Current recipe page and page count at nine recipes per page.
    /// </summary>
    private int pageCraft;

    private int nbPagesCraft;

    private int craftReceipesPerPage = 9;

    /// <summary>
    /// Plain textures: 0 durability bar background, 1 durability fill, 2 faint band behind
    /// icon-less tooltip rows.
    /// </summary>
    public Texture2D[] squares;

    public Texture2D[] squaresTransp;

    /// <summary>
    /// Sale textures: 0 and 1 tooltip backgrounds, 2 and 3 price box when gold is short.
    /// </summary>
    public Texture2D[] squaresVente;

    public Texture2D newItemTexture;

    public Texture2D autosortIcon;

    public Texture2D goldIcon;

    /// <summary>
    /// Silhouettes for empty equipment slots, indexed like equipement.
    /// </summary>
    public Texture2D[] imageEquip;

    public Texture2D[] imageMainSpell;

    private Rect rectCamChar;

    /// <summary>
    /// Tooltip row icons. Rows are later recognised by icon identity, so indexes 1, 8, 12 and 17
    /// also mark the durability, weight and damaged rows for colouring.
    /// </summary>
    public Texture2D[] infosIcon;

    public Texture2D[] infosIconStat;

    /// <summary>
    /// Bag slots: 70 for the player (10 hotbar plus 60) and 6 for an NPC. Every entry holds an
    /// InvSlot after Start, and emptiness is tested through objet or go.
    /// </summary>
    public InvSlot[] inventaire;

    /// <summary>
    /// Eight equipment slots whose keys are set in Start. Per EquipementTypeEstEnSurvol they accept
    /// Helmet, Torso, Shoes twice, Shield, Pauldron twice and Cape, in that order.
    /// </summary>
    public InvSlot[] equipement;

    /// <summary>
    /// Fixed player slots for the quest log and map. DrawCase recognises them by reference and
    /// gives them typeSurvol 3, which stops dragging.
    /// </summary>
    public InvSlot questLogCase;

    public InvSlot mapCase;

    /// <summary>
    /// Per-slot "new" markers drawn over bag slots past the hotbar. A slot is flagged only while
    /// the window is closed, and all flags are cleared when it closes.
    /// </summary>
    public bool[] isNewlyAdded;

    public CraftingReceipe[] craftReceipes;

    /// <summary>
    /// Wires the sibling components and sizes the slot arrays. On the player it also builds the
    /// quest log and map slots; on an NPC it picks up the starting items. It must run before Update
    /// or OnGUI, which index inventaire, equipement and craftReceipes directly.
    /// </summary>
    public virtual void Start()
    {
        // OnGUI only uses fixed-rectangle GUI calls, so Unity's layout pass is turned off.
        useGUILayout = false;
        language = PlayerPrefs.GetInt("Language", 0);
        if (gameObject.CompareTag("Player"))
            onPlayer = true;
        else
            sNPC = (NPC)GetComponent(typeof(NPC));
        Animator animator = (Animator)GetComponent(typeof(Animator));
        Timers = (Timer)GetComponent(typeof(Timer));
        sInstantiate = (InstantiateItem)GetComponent(typeof(InstantiateItem));
        animatorManager = (AnimatorManager)GetComponent(typeof(AnimatorManager));
        sEquipement = (Equipement)GetComponent(typeof(Equipement));
        sDeplacement = (Deplacement)GetComponent(typeof(Deplacement));
        sStats = (Stats)GetComponent(typeof(Stats));
        sAudioPlayer = (AudioPlayer)GetComponent(typeof(AudioPlayer));
        if (onPlayer)
            sMainMenu = (MainMenu)GameObject.Find("MainMenu").GetComponent(typeof(MainMenu));
        int i = 0;
        while (i < craftReceipes.Length)
        {
            // Each recipe instantiates its ingredient prefabs here, giving UpdateCraft and the
            // tooltips Objet data to read.
            craftReceipes[i].Init();
            i++;
        }
        // Rounds up: 10 recipes at 9 per page give 2 pages, and 9 give 1.
        nbPagesCraft = Mathf.CeilToInt(craftReceipes.Length / (float)craftReceipesPerPage);
        equipement = new InvSlot[8];
        i = 0;
        while (i < equipement.Length)
        {
            equipement[i] = new InvSlot();
            i++;
        }
        // These keys must match GetEquipmentPos and the slot names sEquipement understands; Equip
        // copies the key back into a replaced slot.
        equipement[0].equipement = "chapeau";
        equipement[1].equipement = "tenue";
        equipement[2].equipement = "botteG";
        equipement[3].equipement = "botteD";
        equipement[4].equipement = "bouclier";
        equipement[5].equipement = "epauliereG";
        equipement[6].equipement = "epauliereD";
        equipement[7].equipement = "cape";
        if (transform.Find("BrasDroit") && transform.Find("BrasDroit").Find("Trail"))
            trailTr = transform.Find("BrasDroit").Find("Trail");
        if (onPlayer)
        {
            camTrans = transform.Find("CameraPlayer");
            camChar = (Camera)transform.Find("CameraEquipement").GetComponent(typeof(Camera));
            camChar.enabled = false;
            // Ten hotbar slots followed by sixty bag slots.
            inventaire = new InvSlot[nombreSlotsHotbar + 60];
            i = 0;
            while (i < inventaire.Length)
            {
                inventaire[i] = new InvSlot();
                i++;
            }
            isNewlyAdded = new bool[inventaire.Length];
            questLogCase = new InvSlot();
            questLogCase.typeSlot = "questLog";
            // The quest log slot's Objet shares its text with InfoQuest's questLog, so hovering
            // that slot shows the quest log as a book.
            questLogCase.objet = (Objet)transform.Find("QuestLog").GetComponent(typeof(Objet));
            questLogCase.objet.text = ((InfoQuest)GetComponent(typeof(InfoQuest))).questLog;
            mapCase = new InvSlot();
            mapCase.objet = (Objet)transform.Find("Map").GetComponent(typeof(Objet));
            mapCase.typeSlot = "map";
        }
        else
        {
            inventaire = new InvSlot[6];
            i = 0;
            while (i < inventaire.Length)
            {
                inventaire[i] = new InvSlot();
                i++;
            }
            if (beginWith.Length > 0)
            {
                i = 0;
                while (i < beginWith.Length)
                {
                    // Each starting item is spawned at the NPC, ejected, then placed by PickItem
                    // into the first free slot.
                    Transform t = Instantiate(beginWith[i], transform.position, Quaternion.identity).transform;
                    ((Objet)t.GetComponent(typeof(Objet))).Eject(false);
                    PickItem(t, (Objet)t.GetComponent(typeof(Objet)));
                    i++;
                }
            }
        }
        // Applies the held item's reach, ammo and trail state. caseSelected already equals 0, so
        // no slot-change sound plays.
        SelectSlot(0);
    }

    /// <summary>
    /// Per-frame input and state. It syncs the window flag, picks the GUI scale and advances the
    /// use-item cooldown. It then handles hotkeys, book paging, reload, drop, use and drag start.
    /// Input is skipped while time is stopped or a dialogue runs, but a drag still ends on
    /// mouse-up.
    /// </summary>
    public virtual void Update()
    {
        if (onPlayer)
        {
            if (localDisplayed != displayed)
            {
                OpenClose(localDisplayed);
            }
            // GUI.matrix uses the guiScale picked on the previous frame, since guiScale is
            // recomputed below.
            if (sw < 1058f || !(sh >= 800f))
            {
                Vector3 v = new Vector3(guiScale, guiScale, 1f);
                GUI.matrix = Matrix4x4.TRS(new Vector3(v.x, v.y, 0f), Quaternion.identity, v);
            }
            mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (skills == null)
            GetStats();
        sw = Screen.width;
        sh = Screen.height;
        guiScale = 1f;
        // Example: 1024x768 fails the 1058x800 test and the 1180x720 test, giving 0.8. A 1200x760
        // screen fails only the first, giving 0.9.
        if (sw < 1058f || !(sh >= 800f))
        {
            if (sw < 1180f || !(sh >= 720f))
                guiScale = 0.8f;
            else
                guiScale = 0.9f;
        }
        if (!(Time.timeScale <= 0) && !StaticVariables.inDialogue)
        {
            // Runs only while a cooldown is in progress. Example: lastTimerCD 0.5 with 0.2 s left
            // gives 100 - 40 = 60 percent. A negative result is treated as finished and set to
            // 100.
            float cooldownAtStart = cooldownPercent;
            if (cooldownAtStart != 100)
            {
                float timeLeft = Timers.Countdown("UseItem", lastTimerCD);
                cooldownPercent = (int)(100f - timeLeft / lastTimerCD * 100f);
                if (cooldownPercent < 0)
                    cooldownPercent = 100;
                // In the last 0.2 s of a cooldown, the "RetourAttaque" timer restarts, the trail
                // hides and the animator receives cooldownOver.
                if (cooldownAtStart != 100 && !(timeLeft >= 0.2f))
                {
                    Timers.Reset("RetourAttaque");
                    if (trailTr)
                        trailTr.gameObject.SetActive(false);
                    animatorManager.SetBool("cooldownOver", true);
                }
            }
            if (onPlayer)
            {
                if (grabedItem && !cInput.GetKey("Grab items"))
                    grabedItem = false;
                int heldSlot = 0;
                // Fades a shown book in; once it is hidden, the alpha is reset so the next book
                // fades in from 0.
                if (textToDisplay != null && !(textDisplayAlpha >= 1f))
                {
                    textDisplayAlpha = Mathf.SmoothStep(textDisplayAlpha, 1f, 0.2f);
                }
                else if (textToDisplay == null && textDisplayAlpha != 0f)
                {
                    textDisplayAlpha = 0f;
                }
                int i = 0;
                // Hotkeys 1-9 select slots 0-8 in this loop; the else-chain below handles Hotkey0
                // for slot 9, then at most one other action per frame.
                while (i < 9)
                {
                    if (cInput.GetKeyDown("Hotkey" + (i + 1)))
                        SelectSlot(i);
                    i++;
                }
                if (cInput.GetKeyDown("Hotkey0"))
                    SelectSlot(9);
                else if (cInput.GetKeyDown("Inventory"))
                    OpenClose(!displayed);
                else if (cInput.GetKeyDown("Reload weapon"))
                    Reload();
                else if (cInput.GetKeyDown("Next item") && !UnityEngine.Input.GetKey(KeyCode.LeftShift))
                {
                    // With a book shown, Next item turns the page, up to the last page of the
                    // current language's text, instead of moving the hotbar selection.
                    if (!RuntimeServices.EqualityOperator(textToDisplay, null))
                    {
                        string[] pages = textToDisplay.textEn;
                        if (language == 1)
                            pages = textToDisplay.textFr;
                        if (textPageNum < pages.Length)
                        {
                            textPageNum++;
                            lastBook.pageEnCours = textPageNum;
                            sAudioPlayer.PlaySound("Paper1");
                        }
                    }
                    else if (caseSelected < nombreSlotsHotbar - 1)
                        SelectSlot(caseSelected + 1);
                }
                else if (cInput.GetKeyDown("Previous item") && !UnityEngine.Input.GetKey(KeyCode.LeftShift))
                {
                    if (!RuntimeServices.EqualityOperator(textToDisplay, null))
                    {
                        if (textPageNum > 1)
                        {
                            textPageNum--;
                            lastBook.pageEnCours = textPageNum;
                            sAudioPlayer.PlaySound("Paper1");
                        }
                    }
                    else if (caseSelected > 0)
                        SelectSlot(caseSelected - 1);
                }
                else
                {
                    // Dropping uses the selected slot when the window is closed. When it is open,
                    // the hovered bag slot is selected, dropped from, and the previous selection
                    // is restored.
                    if (cInput.GetKeyDown("Drop items") && typeSurvol == 0 && (!displayed || caseSurvol != -1))
                    {
                        heldSlot = caseSelected;
                        if (displayed)
                            SelectSlot(caseSurvol);
                        DropCurrentItem();
                        SelectSlot(heldSlot);
                    }
                    else if (cInput.GetKeyDown("Use") && displayed && typeSurvol == 0 && caseSurvol >= 0)
                    {
                        // From the open window, "Use" works only on hovered consumables.
                        if (inventaire[caseSurvol] != null && inventaire[caseSurvol].go != null && inventaire[caseSurvol].objet.objetType == ObjetType.Conso)
                            UseItem(caseSurvol);
                    }
                    else if (displayed)
                    {
                        // A left click on a filled slot starts a drag. When a wearable item is
                        // dragged while the craft tab is open, the view switches to the equipment
                        // tab and the release switches it back.
                        if (caseSurvol != -1 && Input.GetMouseButtonDown(0))
                        {
                            hasToRevertToCraftwindow = false;
                            if (typeSurvol == 0)
                            {
                                if (inventaire[caseSurvol].go)
                                {
                                    caseEnMain = caseSurvol;
                                    if (craftWindowOpened && IsEquipment(inventaire[caseSurvol].objet))
                                    {
                                        OpenCraftWindow(false);
                                        hasToRevertToCraftwindow = true;
                                    }
                                    typeMain = 0;
                                }
                            }
                            else if (typeSurvol != 3 && equipement[caseSurvol].go)
                            {
                                caseEnMain = caseSurvol;
                                typeMain = 1;
                            }
                        }
                        else if (caseSurvol != -1 && caseSurvol < nombreSlotsHotbar && Input.GetMouseButtonDown(1))
                        {
                            // A right click on a hovered hotbar slot selects it.
                            SelectSlot(caseSurvol);
                        }
                    }
                    else if (!grabedItem)
                    {
                        // useOnKeyUp is always false, so items are used on key-down, never on key-up.
                        bool useOnKeyUp = false;
                        // The selected slot's item is used with durability loss enabled.
                        if (!useOnKeyUp && cInput.GetKeyDown("Use item"))
                            UseItem(inventaire[caseSelected], true);
                        else if (useOnKeyUp && cInput.GetKeyUp("Use item"))
                            UseItem(inventaire[caseSelected], true);
                    }
                }
            }
        }
        // Mouse-up ends a drag. On a bag slot, equal items merge up to stackSize and other items
        // swap. An equipment item dropped on an empty bag slot is unequipped. A bag item dropped
        // on an equipment slot is equipped when sEquipement allows it. Releasing outside any slot
        // only cancels the drag.
        if (caseEnMain != -1 && Input.GetMouseButtonUp(0))
        {
            if (caseSurvol != -1)
            {
                // The held item is deactivated first; RefreshSlot below activates whatever now
                // sits in the selected slot.
                if ((bool)inventaire[caseSelected].objet)
                    inventaire[caseSelected].objet.Activer(false);
                InvSlot invSlot = null;
                if (typeSurvol == 0)
                {
                    if (typeMain == 0 && caseEnMain != caseSurvol)
                    {
                        Objet objet = inventaire[caseSurvol].objet;
                        bool sameItem = objet;
                        if (sameItem)
                        {
                            string nameSystem = objet.nameSystem;
                            if (inventaire[caseEnMain].objet != null)
                                sameItem = nameSystem == inventaire[caseEnMain].objet.nameSystem;
                            else
                                sameItem = false;
                        }
                        // Example: a target stack of 7 with stackSize 10 and a dragged stack of 5
                        // take three moves, leaving 10 and 2. Names move piece by piece through
                        // Add and Remove.
                        if (sameItem && objet.stackSize > 0)
                        {
                            while (inventaire[caseSurvol].quantity < objet.stackSize && inventaire[caseEnMain].quantity > 0)
                            {
                                inventaire[caseSurvol].Add(objet.nameSystem);
                                inventaire[caseEnMain].Remove();
                            }
                        }
                        else
                        {
                            // Whole InvSlot objects are swapped, so stackNames travel with their
                            // items. The key is cleared because bag slots must have an empty
                            // equipment key.
                            invSlot = inventaire[caseEnMain];
                            inventaire[caseEnMain] = inventaire[caseSurvol];
                            inventaire[caseSurvol] = invSlot;
                            inventaire[caseSurvol].equipement = string.Empty;
                            isNewlyAdded[caseSurvol] = false;
                            isNewlyAdded[caseEnMain] = false;
                        }
                    }
                    else if (inventaire[caseSurvol].go == null)
                    {
                        // Reached when an equipment slot is dragged onto an empty bag slot.
                        // Desequip places the item through PickItem into the first free slot,
                        // which may not be the hovered one.
                        Desequip(caseEnMain);
                    }
                }
                else if (typeSurvol == 1 && typeMain == 0 && sEquipement.CanEquip(equipement[caseSurvol].equipement, inventaire[caseEnMain].go.transform))
                {
                    // Equip removes one piece from the bag slot and clears its "new" marker.
                    Equip(caseSurvol, caseEnMain);
                    isNewlyAdded[caseEnMain] = false;
                }
                RefreshSlot();
            }
            caseEnMain = -1;
            if (hasToRevertToCraftwindow && !craftWindowOpened)
            {
                OpenCraftWindow(true);
                hasToRevertToCraftwindow = false;
            }
        }
        // Reset every frame so the next OnGUI must detect hover again; this is why Update always
        // reads the previous pass's hover.
        caseSurvol = -1;
        if (displayed)
        {
            // While the window is open, a book stays visible only as long as DrawCase sets it
            // again on hover.
            textToDisplay = null;
        }
    }

    public virtual void OnLanguageChanged()
    {
        language = PlayerPrefs.GetInt("Language", 0);
    }

    /// <summary>
    /// Resolves an equipment key to its slot index; an unknown key does nothing.
    /// </summary>
    public virtual void Equip(string nameSlotEq, int fromInvSlot)
    {
        int equipmentPos = GetEquipmentPos(nameSlotEq);
        if (equipmentPos != -1)
        {
            Equip(equipmentPos, fromInvSlot);
        }
    }

    /// <summary>
    /// Order matters. The current piece is unequipped back into the bag first, the model is
    /// attached, the bag slot is copied into the equipment slot with its key restored, and one
    /// piece leaves the bag slot. Armor is then recomputed.
    /// </summary>
    public virtual void Equip(int posEquip, int fromInvSlot)
    {
        string key = string.Empty;
        InvSlot invSlot = null;
        Desequip(posEquip);
        sEquipement.Equip(equipement[posEquip].equipement, inventaire[fromInvSlot].go.transform);
        invSlot = inventaire[fromInvSlot].Copy();
        key = equipement[posEquip].equipement;
        equipement[posEquip] = invSlot;
        equipement[posEquip].equipement = key;
        inventaire[fromInvSlot].Remove();
        CalculeArmorValue();
    }

    public virtual void Desequip(int pos)
    {
        Desequip(equipement[pos]);
    }

    /// <summary>
    /// An empty slot is ignored. The transform and Objet are captured before Remove clears the
    /// slot, then the model is detached, resized and picked back into the bag. If the bag is full,
    /// PickItem shows the full message and retags the object "PickUp".
    /// </summary>
    public virtual void Desequip(InvSlot slot)
    {
        if (!slot.go)
            return;
        Transform t = slot.go.transform;
        Objet o = slot.objet;
        slot.Remove();
        sEquipement.Desequip(slot.equipement, false, true);
        o.ResetSize();
        PickItem(t, o);
        CalculeArmorValue();
    }

    /// <summary>
    /// Returns the index of an equipment key in the same order as Start assigns them, or -1 when it
    /// is unknown.
    /// </summary>
    public virtual int GetEquipmentPos(string eqName)
    {
        string[] slotNames = new string[8]
        {
            "chapeau",
            "tenue",
            "botteG",
            "botteD",
            "bouclier",
            "epauliereG",
            "epauliereD",
            "cape"
        };
        length = slotNames.Length;
        for (int i = 0; i < length; i++)
        {
            if (slotNames[i] == eqName)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Player only: counts the bag total of the selected item's first ammo type. ammoCount is left
    /// unchanged when the slot is empty or the item uses no ammo.
    /// </summary>
    public virtual void RefreshAmmoCount()
    {
        if (onPlayer)
        {
            InvSlot invSlot = inventaire[caseSelected];
            if (invSlot.objet)
            {
                if (invSlot.objet.ammo.Length > 0)
                {
                    ammoCount = CountItems(invSlot.objet.ammo[0].nameSystem);
                }
            }
        }
    }

    public virtual void RefreshSlot()
    {
        SelectSlot(caseSelected);
    }

    /// <summary>
    /// Also serves as the general refresh after a change. It runs InventoryUpdated, deactivates the
    /// old item, activates the new one and pushes its reach, ammo and trail state into Stats, the
    /// NPC and trailTr. An empty slot gets reach 1 and no ammo.
    /// </summary>
    public virtual void SelectSlot(int slot)
    {
        InventoryUpdated();
        // The slot-change sound plays only for the player and only when the index actually
        // changes.
        if (onPlayer && slot != caseSelected)
            sAudioPlayer.PlaySound("ChangeSlot");
        if (inventaire[caseSelected].objet)
            inventaire[caseSelected].objet.Activer(false);
        caseSelected = slot;
        if ((bool)inventaire[slot].objet)
        {
            if (onPlayer)
                SetLayerEquiped(inventaire[slot].go);
            Objet objet = inventaire[slot].objet;
            float porteeCac = objet.porteeCac;
            objet.Activer(true);
            sStats.SetPortee(porteeCac);
            // NPC attack reach is half the weapon reach, with a floor of 0.7: reach 2 gives 1,
            // reach 1 gives 0.7.
            if ((bool)sNPC)
            {
                if (porteeCac / 2f < 0.7f)
                    sNPC.porteeAttaque = 0.7f;
                else
                    sNPC.porteeAttaque = porteeCac / 2f;
            }
            if (objet.objetType == ObjetType.Weapon)
            {
                if ((bool)trailTr)
                    trailTr.localPosition = objet.positionTrail;
            }
            else if ((bool)trailTr)
                trailTr.gameObject.SetActive(false);
            // Magazine weapons show current rounds and size in Stats.ammos; other ammo users show
            // zero there and rely on ammoCount in the icon bar.
            if (objet.ammo.Length > 0)
            {
                if (inventaire[slot].objet.ammo[0].mustBeReloaded)
                {
                    sStats.ammos.x = inventaire[slot].objet.ammo[0].cur;
                    sStats.ammos.y = inventaire[slot].objet.ammo[0].tailleChargeur;
                }
                else
                    sStats.ammos = Vector2.zero;
                RefreshAmmoCount();
            }
            else
                sStats.ammos = Vector2.zero;
        }
        else
        {
            sStats.SetPortee(1f);
            if ((bool)sNPC)
                sNPC.porteeAttaque = 0.7f;
            sStats.ammos = Vector2.zero;
            if ((bool)trailTr)
                trailTr.localPosition = new Vector3(-0.224f, -0.066f, sStats.porteeCac);
        }
        // An NPC counts any item with ammo or a spell as a ranged weapon.
        if (!onPlayer && (bool)inventaire[slot].objet)
        {
            if (inventaire[slot].objet.ammo.Length > 0 || inventaire[slot].objet.spell.Length > 0)
                sNPC.armeDistance = true;
            else
                sNPC.armeDistance = false;
        }
        // The trail's depth always ends at the current melee reach, overriding the z set by the
        // branches above.
        if ((bool)trailTr)
        {
            Vector3 localPosition = trailTr.localPosition;
            localPosition.z = sStats.porteeCac;
            trailTr.localPosition = localPosition;
        }
    }

    /// <summary>
    /// Sets the animator's weapon type. It writes -1 first, then 2 for bare hands, or the weapon's
    /// attackAnimation when set. Otherwise a weapon gets 1 for Lame, 3 for Arcane and 0 for the
    /// rest. Arc weapons and non-weapon items stay at -1.
    /// </summary>
    public virtual void SetTypeArme(Objet sObj)
    {
        animatorManager.SetInt("typeArme", -1);
        if (!sObj)
        {
            animatorManager.SetInt("typeArme", 2);
        }
        else if (sObj.objetType == ObjetType.Weapon)
        {
            if (sObj.attackAnimation == -1)
            {
                if (sObj.skillLinked == SkillEnum.Lame)
                    animatorManager.SetInt("typeArme", 1);
                else if (sObj.skillLinked == SkillEnum.Arcane)
                    animatorManager.SetInt("typeArme", 3);
                else
                {
                    if (sObj.skillLinked == SkillEnum.Arc)
                        return;
                    animatorManager.SetInt("typeArme", 0);
                }
            }
            else
                animatorManager.SetInt("typeArme", sObj.attackAnimation);
        }
    }

    /// <summary>
    /// Returns the first bag slot holding the same nameSystem with room below stackSize, or -1.
    /// Items with a stackSize of 0 or less never stack.
    /// </summary>
    public virtual int HasStackPlaceFor(Transform item, Objet sItem)
    {
        if (sItem.stackSize <= 0)
        {
            return -1;
        }
        else
        {
            length = inventaire.Length;
            for (int i = 0; i < length; i++)
            {
                if ((bool)inventaire[i].go && inventaire[i].objet.nameSystem == sItem.nameSystem && inventaire[i].quantity < sItem.stackSize)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public virtual int CountItems(string item)
    {
        return CountItems(item, false);
    }

    /// <summary>
    /// Sums the quantities of matching bag slots. With equipmentToo, each matching equipped slot
    /// adds one, whatever its quantity.
    /// </summary>
    public virtual int CountItems(string item, bool equipmentToo)
    {
        int count = 0;
        length = inventaire.Length;
        for (int i = 0; i < length; i++)
        {
            if ((bool)inventaire[i].objet && inventaire[i].objet.nameSystem == item)
            {
                count += inventaire[i].quantity;
            }
        }
        if (equipmentToo)
        {
            length = equipement.Length;
            for (int i = 0; i < length; i++)
            {
                if ((bool)equipement[i].objet && equipement[i].objet.nameSystem == item)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Gold is an ordinary stackable item named "gold", and the balance is its bag count.
    /// </summary>
    public virtual bool HasGold(int amount)
    {
        return CountItems("gold") >= amount;
    }

    /// <summary>
    /// Destroys one gold piece per step; when none are left, Remove returns false and the remaining
    /// steps do nothing.
    /// </summary>
    public virtual void LoseGold(int amount)
    {
        for (int i = 0; i < amount; i++)
            Remove("gold", true, false);
    }

    public virtual int HasItem(string item)
    {
        return HasItem(item, false);
    }

    /// <summary>
    /// Returns the first bag slot with a matching item, or -1. With inverseOrder the scan runs from
    /// the end and checks the selected slot last, so UseItem draws thrown ammo from other stacks
    /// before the one in hand.
    /// </summary>
    public virtual int HasItem(string item, bool inverseOrder)
    {
        length = inventaire.Length;
        if (!inverseOrder)
        {
            for (int i = 0; i < length; i++)
            {
                if ((bool)inventaire[i].go && inventaire[i].objet.nameSystem == item)
                {
                    return i;
                }
            }
        }
        else
        {
            for (int i = length - 1; i >= 0; i--)
            {
                if ((bool)inventaire[i].go && i != caseSelected && inventaire[i].objet.nameSystem == item)
                {
                    return i;
                }
            }
            if ((bool)inventaire[caseSelected].go && inventaire[caseSelected].objet.nameSystem == item)
            {
                return caseSelected;
            }
        }
        return -1;
    }

    /// <summary>
    /// For each recipe, stores the bag count of every ingredient for DrawCaseCraft. A recipe is
    /// marked craftable only when each count reaches its required quantity. Each recipe's Init must
    /// have run, since GetObjet is read here. A recipe with no ingredients is always craftable.
    /// </summary>
    public virtual void UpdateCraft()
    {
        for (int i = 0; i < craftReceipes.Length; i++)
        {
            bool canBeCrafted = true;
            for (int j = 0; j < craftReceipes[i].needed.Length; j++)
            {
                int owned = CountItems(craftReceipes[i].needed[j].GetObjet().nameSystem);
                craftReceipes[i].needed[j].quantityInInventory = owned;
                if (owned < craftReceipes[i].needed[j].quantity)
                {
                    canBeCrafted = false;
                }
            }
            craftReceipes[i].canBeCrafted = canBeCrafted;
        }
    }

    public virtual void OpenCraftWindow(bool state)
    {
        craftWindowOpened = state;
        if (state)
            UpdateCraft();
    }

    /// <summary>
    /// Called after slot contents change. Craft availability is recomputed only while the craft tab
    /// is visible, and the ammo count is always refreshed.
    /// </summary>
    public virtual void InventoryUpdated()
    {
        if (displayed && craftWindowOpened)
            UpdateCraft();
        RefreshAmmoCount();
    }

    /// <summary>
    /// Destroys up to amount pieces one at a time. Each step rescans from the first slot, so it
    /// moves to the next stack once one empties.
    /// </summary>
    public virtual void Remove(string item, int amount)
    {
        for (int i = 0; i < amount; i++)
            Remove(item, true, false);
    }

    /// <summary>
    /// breaks takes precedence over destroy. With neither set, the piece is only counted out and
    /// the GameObject is left alone. Returns false when no slot holds the item.
    /// </summary>
    public virtual bool Remove(string item, bool destroy, bool breaks)
    {
        int itemPos = HasItem(item);
        if (itemPos == -1)
        {
            return false;
        }
        else
        {
            if (breaks)
            {
                inventaire[itemPos].RemoveBreakAndDestroy(1);
            }
            else
            {
                if (destroy)
                {
                    inventaire[itemPos].RemoveAndDestroy(1);
                }
                else
                {
                    inventaire[itemPos].Remove();
                }
            }
            InventoryUpdated();
            return true;
        }
    }

    /// <summary>
    /// Same removal as above for a known slot index, without the existence check.
    /// </summary>
    public virtual void RemoveFromInventory(int itemPos, bool destroy, bool breaks)
    {
        if (breaks)
        {
            inventaire[itemPos].RemoveBreakAndDestroy(1);
        }
        else
        {
            if (destroy)
            {
                inventaire[itemPos].RemoveAndDestroy(1);
            }
            else
            {
                inventaire[itemPos].Remove();
            }
        }
        InventoryUpdated();
    }

    public virtual bool PickItem(Transform item, Objet sItem)
    {
        return PickItem(item, sItem, true);
    }

    public virtual bool PickItem(Transform item, Objet sItem, bool sound)
    {
        return PickItem(item, sItem, sound, -1);
    }

    /// <summary>
    /// Places a picked-up item in this order: an existing stack of the same item; the requested
    /// position; the first empty slot, skipping the player's selected slot; and finally the
    /// selected slot. The object is untagged at once and retagged "PickUp" only when everything is
    /// full, in which case false is returned.
    /// </summary>
    public virtual bool PickItem(Transform item, Objet sItem, bool sound, int position)
    {
        item.tag = "Untagged";
        int stackSlot = HasStackPlaceFor(item, sItem);
        length = inventaire.Length;
        // The loop only iterates while looking for an empty slot; the stack and fixed-position
        // branches return on its first pass.
        for (int i = 0; i < length; i++)
        {
            if (stackSlot != -1)
            {
                inventaire[stackSlot].Add(item.name);
                if (!sItem.quickMode)
                    AddToNewObjects(stackSlot);
                TakenByPlayer(true, item, sItem);
                if (onPlayer)
                {
                    if (sound)
                        sAudioPlayer.PlaySound("PickUp");
                }
                InventoryUpdated();
                return true;
            }
            else
            {
                if (position == -1)
                {
                    if (!inventaire[i].objet)
                    {
                        if (onPlayer)
                        {
                            // The player's selected slot is kept for last, so a pickup lands in
                            // the hand only when every other slot is taken.
                            if (i != caseSelected)
                            {
                                inventaire[i].objet = sItem;
                                inventaire[i].go = sItem.gameObject;
                                inventaire[i].Add(item.name);
                                if (!sItem.quickMode)
                                    AddToNewObjects(i);
                                TakenByPlayer(false, item, sItem);
                                if (onPlayer)
                                {
                                    if (sound)
                                        sAudioPlayer.PlaySound("PickUp");
                                }
                                InventoryUpdated();
                                return true;
                            }
                        }
                        else
                        {
                            inventaire[i].objet = sItem;
                            inventaire[i].go = sItem.gameObject;
                            inventaire[i].Add(item.name);
                            if (!sItem.quickMode)
                                AddToNewObjects(i);
                            TakenByPlayer(false, item, sItem);
                            if (onPlayer)
                            {
                                if (sound)
                                    sAudioPlayer.PlaySound("PickUp");
                            }
                            InventoryUpdated();
                            return true;
                        }
                    }
                }
                else
                {
                    // The given slot is taken whatever it holds, and each call appends another
                    // name. LoadInventory calls this repeatedly, and later pieces stack there
                    // through HasStackPlaceFor.
                    inventaire[position].objet = sItem;
                    inventaire[position].go = sItem.gameObject;
                    inventaire[position].Add(item.name);
                    if (!sItem.quickMode)
                        AddToNewObjects(position);
                    TakenByPlayer(false, item, sItem);
                    if (onPlayer)
                    {
                        if (sound)
                            sAudioPlayer.PlaySound("PickUp");
                    }
                    InventoryUpdated();
                    return true;
                }
            }
        }
        // Last resort for the player when every other slot is full. An NPC's loop has already
        // considered its selected slot, so it usually reaches the full message.
        if (position == -1 && !inventaire[caseSelected].objet)
        {
            inventaire[caseSelected].objet = sItem;
            inventaire[caseSelected].go = sItem.gameObject;
            inventaire[caseSelected].Add(item.name);
            if (!sItem.quickMode)
                AddToNewObjects(caseSelected);
            TakenByPlayer(false, item, sItem);
            if (onPlayer)
            {
                if (sound)
                    sAudioPlayer.PlaySound("PickUp");
            }
            InventoryUpdated();
            return true;
        }
        else
        {
            sAudioPlayer.PlaySound("Negative");
            if (language == 1)
                ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("Je n'ai plus de place");
            else
                ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("My inventory is full");
            item.tag = "PickUp";
            return false;
        }
    }

    /// <summary>
    /// Player only. pos -1 clears every marker; any other slot is flagged only while the window is
    /// closed.
    /// </summary>
    public virtual void AddToNewObjects(int pos)
    {
        if (!onPlayer)
            return;
        if (pos == -1)
        {
            isNewlyAdded = new bool[inventaire.Length];
        }
        else if (!displayed)
        {
            isNewlyAdded[pos] = true;
        }
    }

    /// <summary>
    /// Player only. Puts the held item, its direct children and the children of those named
    /// "default", "Modele" or "FeuTorche 1" on layer 9. Deeper descendants keep their layer.
    /// </summary>
    public virtual void SetLayerEquiped(GameObject go)
    {
        if (!onPlayer)
            return;
        go.layer = 9;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(go.transform);
        while (enumerator.MoveNext())
        {
            Transform child = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
            child.gameObject.layer = 9;
            UnityRuntimeServices.Update(enumerator, child);
            if (child.name == "default" || child.name == "Modele" || child.name == "FeuTorche 1")
            {
                IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(child);
                UnityRuntimeServices.Update(enumerator, child);
                while (enumerator2.MoveNext())
                {
                    Transform grandChild = (Transform)RuntimeServices.Coerce(enumerator2.Current, typeof(Transform));
                    grandChild.gameObject.layer = 9;
                    UnityRuntimeServices.Update(enumerator2, grandChild);
                }
            }
        }
    }

    /// <summary>
    /// Refills a magazine weapon from one bag piece of its ammo. It returns when nothing is held,
    /// the item has no ammo, its ammo is not reloaded, or the magazine is already full. One bag
    /// piece refills the whole magazine, however many rounds were missing.
    /// </summary>
    public virtual void Reload()
    {
        InvSlot invSlot = inventaire[caseSelected];
        if (!invSlot.objet)
            return;
        if (invSlot.objet.ammo.Length == 0)
            return;
        if (!invSlot.objet.ammo[0].mustBeReloaded || invSlot.objet.ammo[0].cur >= invSlot.objet.ammo[0].tailleChargeur)
            return;
        int ammoSlot = HasItem(invSlot.objet.ammo[0].nameSystem);
        if (ammoSlot != -1)
        {
            inventaire[ammoSlot].Remove();
            invSlot.objet.ammo[0].cur = invSlot.objet.ammo[0].tailleChargeur;
            if ((bool)invSlot.objet.anim)
                invSlot.objet.anim.SetTrigger("Reload");
            sStats.ammos.x = invSlot.objet.ammo[0].cur;
            if (onPlayer)
                sAudioPlayer.PlaySound(invSlot.objet.ammo[0].reloadSound);
        }
        else
        {
            sAudioPlayer.PlaySound("Negative");
        }
    }

    /// <summary>
    /// Player only: finds the first bag slot holding exactly this Objet and uses it with force,
    /// skipping the cooldown checks and the minimum-cooldown clamp.
    /// </summary>
    public virtual void UseItem(Objet objToUse, bool force)
    {
        if (onPlayer)
        {
            for (int i = 0; i < inventaire.Length; i++)
            {
                if (inventaire[i] != null && inventaire[i].objet == objToUse)
                {
                    StartCoroutine(UseItem(inventaire[i], true, true));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// -1 means no slot and is ignored.
    /// </summary>
    public virtual void UseItem(int numSlot)
    {
        if (numSlot != -1)
            UseItem(inventaire[numSlot], true);
    }

    public virtual void UseItem(InvSlot itemSlot, bool useDurability)
    {
        StartCoroutine(UseItem(itemSlot, useDurability, false));
    }

    /// <summary>
    /// Uses a slot's item; an empty slot means a bare-handed attack. It returns early when movement
    /// is disabled, the owner is stunned, an item is being grabbed, the item is not enPlace, or
    /// (unless forced) a timer is still running. Ammo items then fire, spell items cast, and
    /// consumables apply their effects. Everything else falls through to a melee swing resolved 0.3
    /// s later.
    /// </summary>
    public virtual IEnumerator UseItem(InvSlot itemSlot, bool useDurability, bool force)
    {
        if ((bool)sDeplacement && !sDeplacement.enabled || sStats.stunnedFor > 0 || grabedItem)
        {
            yield break;
        }
        // Bare hands use 0.5 s; an item's own cooldown replaces it.
        float cooldown = 0.5f;
        Objet objet = itemSlot.objet;
        if ((bool)objet)
        {
            if (!objet.enPlace)
            {
                sAudioPlayer.PlaySound("Negative");
                if ((bool)sNPC)
                    sNPC.targetOfCurrentAttackStats = null;
                yield break;
            }
            else if (cooldown != -1f)
            {
                cooldown = objet.cooldown;
            }
        }
        // Agility above 4 shortens the cooldown by 0.01 s per point: agility 14 turns 0.8 s into
        // 0.7 s, and agility 2 adds 0.02 s.
        float agilityBonus = (sStats.agi.cur - 4) / 100f;
        cooldown -= agilityBonus;
        // Unforced weapon use is clamped to at least 0.35 s, and the clamp is logged.
        if (!force && cooldown < 0.35f && (bool)itemSlot.objet && itemSlot.objet.objetType == ObjetType.Weapon)
        {
            UnityEngine.MonoBehaviour.print(name + " : Atk Cooldown inférieur à 0.35. Vérifier si tout s'est bien passé (c'est un CD très bas) -> Avec objet : " + itemSlot.objet.nameSystem);
            cooldown = 0.35f;
        }
        // NPCs add one second to the UseItem timer check.
        int npcDelay = 0;
        if (!onPlayer)
        {
            npcDelay = 1;
        }
        // Unless forced, both the UseItem timer and a 0.1 s "RetourAttaque" gap must pass. On
        // refusal an NPC drops its current attack target.
        if (!force && (!Timers.Cooldown("UseItem", lastTimerCD + npcDelay) || !Timers.Cooldown("RetourAttaque", 0.1f)))
        {
            if ((bool)sNPC)
                sNPC.targetOfCurrentAttackStats = null;
            yield break;
        }
        SetTypeArme(objet);
        AudioClip[] sounds = null;
        Vector3 aimPoint = default(Vector3);
        bool playSwingSound = default(bool);
        int reparation = 0;
        Transform spawned = null;
        Projectile projectile = null;
        // A bare-handed use starts the cooldown here, then goes straight to the melee swing below.
        if (!objet)
        {
            Timers.Reset("UseItem");
            lastTimerCD = cooldown;
            cooldownPercent = 0;
        }
        else
        {
            sounds = objet.sound;
            reparation = objet.reparation;
            if (objet.ammo.Length > 0)
            {
                // NPCs always fire. The player fires when the ammo needs no reload and a piece is
                // in the bag, or when the magazine still holds rounds.
                if (!onPlayer || ((!objet.ammo[0].mustBeReloaded && HasItem(objet.ammo[0].nameSystem) != -1) || objet.ammo[0].cur > 0))
                {
                    Timers.Reset("UseItem");
                    lastTimerCD = cooldown;
                    cooldownPercent = 0;
                    float distance = default(float);
                    AttackAnim(0);
                    if ((bool)objet.anim)
                        objet.anim.SetTrigger("Shoot");
                    if (sounds.Length > 0)
                        sAudioPlayer.PlaySound(sounds[UnityEngine.Random.Range(0, sounds.Length)]);
                    if (onPlayer)
                    {
                        // The player spawns the ammo's own prefab. An NPC loads a fresh copy from
                        // Resources under "Stuff/" by the ammo Objet's fileName.
                        spawned = Instantiate(objet.ammo[0].projectile, transform.position, Quaternion.identity).transform;
                    }
                    else
                    {
                        GameObject original = (GameObject)Resources.Load("Stuff/" + ((Objet)objet.ammo[0].projectile.GetComponent(typeof(Objet))).fileName, typeof(GameObject));
                        spawned = Instantiate(original, transform.position, Quaternion.identity).transform;
                    }
                    Vector3 localPosition = spawned.localPosition;
                    // The projectile starts 0.7 units above the owner's origin.
                    localPosition.y += 0.7f;
                    spawned.localPosition = localPosition;
                    Rigidbody rigidbody = (Rigidbody)spawned.GetComponent(typeof(Rigidbody));
                    if (!rigidbody)
                    {
                        rigidbody = (Rigidbody)spawned.gameObject.AddComponent(typeof(Rigidbody));
                    }
                    // "(Clone)" is replaced by a unique counter from StaticVariables, so each
                    // projectile's name differs.
                    spawned.name = spawned.name.Replace("(Clone)", "_P_" + StaticVariables.GetCompteurInstances() + "_");
                    ((Objet)spawned.GetComponent(typeof(Objet))).Eject(false);
                    if (!onPlayer)
                        spawned.gameObject.layer = 0;
                    projectile = (Projectile)spawned.GetComponent(typeof(Projectile));
                    // Without a Projectile component the shot ends here, after the cooldown,
                    // animation and sound were applied and before any ammo is spent.
                    if (!projectile)
                    {
                        Debug.Log(spawned.name + " ne possède pas de script Projectile !");
                        yield break;
                    }
                    projectile.sLanceur = sStats;
                    if (onPlayer)
                    {
                        projectile.faction = Faction.Player;
                        spawned.eulerAngles = camTrans.eulerAngles;
                    }
                    else
                    {
                        projectile.faction = sNPC.faction;
                        projectile.hatePlayer = sNPC.hatePlayer;
                        projectile.chanceDestroyOnImpact = 100;
                        // NPC aim is raised by a third of the distance: a target 9 units away is
                        // aimed 3 units higher. The projectile also ignores the thrower's own
                        // collider.
                        aimPoint = sNPC.aggro.position;
                        distance = Vector3.Distance(transform.position, aimPoint);
                        aimPoint.y += distance / 3f;
                        spawned.LookAt(aimPoint);
                        Physics.IgnoreCollision((Collider)spawned.GetComponent(typeof(Collider)), (Collider)GetComponent(typeof(Collider)));
                    }
                    projectile.lanceur = transform;
                    projectile.armeLanceur = objet;
                    projectile.lethal = true;
                    Explosif explosif = (Explosif)spawned.GetComponent(typeof(Explosif));
                    // A timed explosive starts its fuse at launch.
                    if ((bool)explosif && explosif.onTimer)
                    {
                        StartCoroutine(explosif.Explode(false));
                    }
                    if (onPlayer)
                    {
                        // Player launch force comes from the projectile. NPCs use 600, or 400 when
                        // the target is closer than 2 units.
                        rigidbody.AddRelativeForce(Vector3.forward * (float)projectile.forceLancer);
                        if (projectile.countForArcheryAchievement)
                            projectile.shootedAtPosition = transform.position;
                    }
                    else if (!(distance < 2f))
                        rigidbody.AddRelativeForce(Vector3.forward * 600f);
                    else
                        rigidbody.AddRelativeForce(Vector3.forward * 400f);
                    // A magazine weapon spends one round. Otherwise the player spends a bag piece,
                    // taken from other stacks before the selected slot. When that piece comes from
                    // the selected slot itself, the stack's GameObject is destroyed once it
                    // empties, and the slot is refreshed.
                    if (objet.ammo[0].mustBeReloaded)
                    {
                        objet.ammo[0].cur = objet.ammo[0].cur - 1;
                        sStats.ammos.x = objet.ammo[0].cur;
                    }
                    else if (onPlayer)
                    {
                        int ammoSlot = HasItem(objet.ammo[0].nameSystem, true);
                        if (ammoSlot != -1)
                        {
                            if (ammoSlot == caseSelected)
                            {
                                inventaire[ammoSlot].RemoveAndDestroy(1);
                                SelectSlot(caseSelected);
                            }
                            else
                            {
                                inventaire[ammoSlot].Remove();
                            }
                        }
                    }
                    if ((bool)sNPC)
                        sNPC.targetOfCurrentAttackStats = null;
                    if (onPlayer && (bool)objet)
                    {
                        if (useDurability)
                            LoseDurability(inventaire[caseSelected], true);
                        Objet.Ammo ammo = objet.ammo[0];
                        RefreshAmmoCount();
                        // When a non-magazine weapon still has ammo in the bag, its reload sound
                        // plays one cooldown later, so the coroutine stays alive that long.
                        if (!ammo.mustBeReloaded && (bool)objet.ammo[0].reloadSound && HasItem(ammo.nameSystem) != -1)
                        {
                            yield return new WaitForSeconds(objet.cooldown);
                            sAudioPlayer.PlaySound(ammo.reloadSound);
                        }
                    }
                }
                else
                {
                    // Out of ammo: only the empty sound plays and no cooldown starts.
                    sAudioPlayer.PlaySound(objet.ammo[0].emptySound);
                }
                yield break;
            }
            else if (objet.spell.Length > 0)
            {
                AttackAnim(0);
                // The player pays mana through Cost; NPCs cast for free. A failed cast plays the
                // refusal sound and still starts a 0.5 s cooldown.
                if (!onPlayer || sStats.mana.Cost(objet.spell[0].costMana))
                {
                    Timers.Reset("UseItem");
                    lastTimerCD = cooldown;
                    cooldownPercent = 0;
                    if (sounds.Length > 0)
                        sAudioPlayer.PlaySound(sounds[UnityEngine.Random.Range(0, sounds.Length)]);
                    // This spell reuses a single scene object named "BouclierCristal_Player" and
                    // creates it on first use. When Crystal(true) reports failure, the mana cost
                    // is refunded.
                    if (objet.spell[0].projectile.name == "Sort_BouclierCristal")
                    {
                        GameObject crystalShield = GameObject.Find("BouclierCristal_Player");
                        if (!crystalShield)
                        {
                            spawned = Instantiate(objet.spell[0].projectile).transform;
                            spawned.name = "BouclierCristal_Player";
                        }
                        else
                            spawned = crystalShield.transform;
                        Spells spells = (Spells)spawned.GetComponent(typeof(Spells));
                        if ((bool)spells)
                        {
                            spells.targetToFollow = transform;
                            spells.arme = objet;
                            StartCoroutine(spells.Start());
                            if (!spells.Crystal(true))
                                sStats.mana.Recup(objet.spell[0].costMana, objet.spell[0].costMana);
                        }
                    }
                    else
                    {
                        spawned = Instantiate(objet.spell[0].projectile, transform.position, Quaternion.identity).transform;
                        Vector3 localPosition = spawned.localPosition;
                        localPosition.y += 0.7f;
                        spawned.localPosition = localPosition;
                        if (onPlayer)
                            spawned.eulerAngles = camTrans.eulerAngles;
                    }
                    spawned.name = spawned.name.Replace("(Clone)", string.Empty);
                    if ((bool)(Objet)spawned.GetComponent(typeof(Objet)))
                        ((Objet)spawned.GetComponent(typeof(Objet))).Eject(false);
                    if (!onPlayer)
                        spawned.gameObject.layer = 0;
                    projectile = (Projectile)spawned.GetComponent(typeof(Projectile));
                    if ((bool)projectile)
                    {
                        projectile.sLanceur = sStats;
                        if (onPlayer)
                            projectile.faction = Faction.Player;
                        else
                        {
                            projectile.faction = sNPC.faction;
                            projectile.hatePlayer = sNPC.hatePlayer;
                            projectile.chanceDestroyOnImpact = 100;
                            aimPoint = sNPC.aggro.position;
                            float distance = Vector3.Distance(transform.position, aimPoint);
                            aimPoint.y += distance / 3f;
                            spawned.LookAt(aimPoint);
                            Physics.IgnoreCollision((Collider)spawned.GetComponent(typeof(Collider)), (Collider)GetComponent(typeof(Collider)));
                        }
                        projectile.lanceur = transform;
                        projectile.armeLanceur = objet;
                        projectile.lethal = true;
                        // Forward speed, and an optional launch force, come from the spell
                        // definition.
                        projectile.forwardVelcocityAndAcceleration.x = objet.spell[0].vitesseFwd;
                        if (objet.spell[0].startingForceFwd != 0)
                            projectile.AddForceFwd(objet.spell[0].startingForceFwd);
                    }
                    // Durability is charged to the selected slot's item.
                    if (useDurability)
                        LoseDurability(inventaire[caseSelected], true);
                }
                else
                {
                    sAudioPlayer.PlaySound("Negative");
                    Timers.Reset("UseItem");
                    lastTimerCD = 0.5f;
                    cooldownPercent = 0;
                }
                yield break;
            }
            else if (objet.objetType == ObjetType.Conso)
            {
                if (objet.nameSystem != "boiteFleches")
                    AttackAnim(0);
                // Items without an InstantiateItem start the cooldown and apply their effect 0.3 s
                // later; spawning items act at once.
                if (!objet.sInstantiate)
                {
                    Timers.Reset("UseItem");
                    lastTimerCD = cooldown;
                    cooldownPercent = 0;
                    yield return new WaitForSeconds(0.3f);
                }
                bool used = default(bool);
                // Healing runs over time, and only counts as use when health is below maximum, so
                // a potion at full health is kept.
                if (objet.heal.y > 0f)
                {
                    if (sStats.vie.cur < sStats.vie.max)
                    {
                        sStats.OverTimeHealing((int)objet.heal.y, false);
                        used = true;
                    }
                }
                if (objet.rendMana.y > 0f)
                {
                    // The float roll over x to y+1 is truncated, so (5, 10) yields 5 to 10, and 11
                    // only at the exact upper bound. Mana counts as used when Recup succeeds, or
                    // when a minimum of 0 rolls 0.
                    int manaRestored = (int)UnityEngine.Random.Range(objet.rendMana.x, objet.rendMana.y + 1f);
                    if ((objet.rendMana.x == 0f && manaRestored == 0) || sStats.mana.Recup(manaRestored))
                    {
                        used = true;
                    }
                }
                // Poison always counts as use, even when the roll is 0.
                if (objet.poison.x != 0 || objet.poison.y != 0)
                {
                    int poisonAmount = (int)UnityEngine.Random.Range(objet.poison.x, objet.poison.y + 1);
                    if (poisonAmount != 0)
                        sStats.GetPoisoned(poisonAmount);
                    used = true;
                }
                // Spawners not gated on use fire now. A one-shot spawner ejects the item, spawns
                // everything, destroys the Objet component, pops the slot, restarts the cooldown
                // and ends. Others spawn and continue to the checks below.
                if ((bool)objet.sInstantiate && !objet.instantiateOnlyIfUsed)
                {
                    if (objet.sInstantiate.workOneTime)
                    {
                        objet.Eject(true);
                        objet.sInstantiate.DoThemAllAndDestroy();
                        if (objet.drugFor > 0)
                            sStats.GetDruggedFor(objet.drugFor);
                        if (sounds.Length > 0)
                            sAudioPlayer.PlaySound(sounds[UnityEngine.Random.Range(0, sounds.Length)]);
                        UnityEngine.Object.Destroy(objet);
                        itemSlot.Remove();
                        SelectSlot(caseSelected);
                        Timers.Reset("UseItem");
                        lastTimerCD = cooldown;
                        cooldownPercent = 0;
                        yield break;
                    }
                    else
                    {
                        objet.sInstantiate.DoThemAll();
                    }
                }
                // Applied effects consume one piece; the stack's GameObject is destroyed when it
                // empties, and the selection is refreshed.
                if (used)
                {
                    if (objet.drugFor > 0)
                        sStats.GetDruggedFor(objet.drugFor);
                    if (sounds.Length > 0)
                        sAudioPlayer.PlaySound(sounds[UnityEngine.Random.Range(0, sounds.Length)]);
                    if ((bool)objet.sInstantiate && objet.instantiateOnlyIfUsed)
                    {
                        objet.sInstantiate.CreateAllNoWait(false);
                    }
                    itemSlot.RemoveAndDestroy(1);
                    SelectSlot(caseSelected);
                    Timers.Reset("UseItem");
                    lastTimerCD = cooldown;
                    cooldownPercent = 0;
                    yield break;
                }
                else
                {
                    // Nothing applied: the item is kept, the refusal sound plays, and execution
                    // continues into the melee swing below.
                    sAudioPlayer.PlaySound("Negative");
                }
            }
        }
        // Melee path, reached bare-handed, with items that neither shoot nor cast, and with
        // consumables that had no effect.
        Timers.Reset("UseItem");
        lastTimerCD = cooldown;
        cooldownPercent = 0;
        AttackAnim(0);
        RaycastHit raycastHit = default(RaycastHit);
        // The player and NPCs use different raycast layer masks.
        int layerMask = -167173;
        if (!onPlayer)
            layerMask = -166917;
        bool canHit = default(bool);
        // Only bare hands and weapons can damage creatures or break models; other items can still
        // repair or make impact sounds.
        if (!objet || objet.objetType == ObjetType.Weapon)
            canHit = true;
        if ((bool)trailTr)
            trailTr.gameObject.SetActive(true);
        // The hit is resolved 0.3 s after the swing starts.
        yield return new WaitForSeconds(0.3f);
        // The player hits whatever the camera ray meets within melee reach. An NPC attacks its
        // stored target directly, so raycastHit stays empty and only the swing-sound branch
        // follows.
        if (onPlayer)
            Physics.Raycast(camTrans.position, camTrans.TransformDirection(Vector3.forward), out raycastHit, sStats.porteeCac, layerMask);
        else if ((bool)sNPC.targetOfCurrentAttackStats)
        {
            sStats.Attack(sNPC.targetOfCurrentAttackStats, true, itemSlot.objet, string.Empty);
            sNPC.targetOfCurrentAttackStats = null;
        }
        Transform hitTransform = raycastHit.transform;
        if ((bool)hitTransform)
        {
            BreakModel breakModel = (BreakModel)hitTransform.GetComponent(typeof(BreakModel));
            // Items with zero power end the swing silently.
            if (hitTransform.CompareTag("Creature") && canHit)
            {
                if ((bool)objet && objet.puissance == Vector2.zero)
                    yield break;
                // Durability is lost only on a landed hit; a miss plays the swing sound.
                bool hit = sStats.Attack((Stats)hitTransform.GetComponent(typeof(Stats)), true, inventaire[caseSelected].objet, string.Empty, raycastHit.point);
                if (hit)
                {
                    if ((bool)objet && useDurability)
                    {
                        LoseDurability(inventaire[caseSelected], true);
                    }
                }
                else
                {
                    playSwingSound = true;
                }
            }
            else if ((bool)breakModel && breakModel.attacksBreaks && canHit)
            {
                if ((bool)objet && objet.puissance == Vector2.zero)
                    yield break;
                // A model with no weaponNeeded list breaks from any hit. Otherwise only a held
                // item listed there breaks it, and each non-matching entry checked before a match
                // plays the material hit effect.
                if (breakModel.weaponNeeded == null || breakModel.weaponNeeded.Length == 0)
                {
                    breakModel.Break();
                }
                else
                {
                    bool broken = false;
                    for (int i = 0; i < breakModel.weaponNeeded.Length; i++)
                    {
                        if (!broken && (bool)inventaire[caseSelected].objet && breakModel.weaponNeeded[i] == inventaire[caseSelected].objet.nameSystem)
                        {
                            breakModel.Break();
                            broken = true;
                            break;
                        }
                        else
                        {
                            MaterialBehavior materialBehavior = (MaterialBehavior)hitTransform.root.GetComponent(typeof(MaterialBehavior));
                            if ((bool)materialBehavior)
                                materialBehavior.Hit(raycastHit.point);
                        }
                    }
                }
            }
            else if (reparation > 0)
            {
                // Sewing tools ("outilsCouture") repair only Cuir and Tissu, other tools only the
                // remaining materials, and a mismatch shows a tip. On success the sound index
                // follows the material: 2 for Bois or Ossements, 3 for Cuir or Tissu, 1 otherwise.
                // The tool wears and Reparation trains.
                Objet repairedObjet = (Objet)hitTransform.GetComponent(typeof(Objet));
                if ((bool)repairedObjet)
                {
                    if ((repairedObjet.matiere == Matiere.Cuir || repairedObjet.matiere == Matiere.Tissu) && objet.nameSystem != "outilsCouture" || (repairedObjet.matiere != Matiere.Cuir && repairedObjet.matiere != Matiere.Tissu && objet.nameSystem == "outilsCouture"))
                    {
                        if (language == 1)
                            ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("Ce n'est pas le bon outil pour réparer ça");
                        else
                            ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("It's not the good tool to repair that");
                        playSwingSound = true;
                    }
                    else if (repairedObjet.Repair(reparation, sStats.reparation.total))
                    {
                        if (repairedObjet.matiere == Matiere.Bois || repairedObjet.matiere == Matiere.Ossements)
                            sAudioPlayer.PlaySound(objet.sound[2]);
                        else if (repairedObjet.matiere == Matiere.Cuir || repairedObjet.matiere == Matiere.Tissu)
                            sAudioPlayer.PlaySound(objet.sound[3]);
                        else
                            sAudioPlayer.PlaySound(objet.sound[1]);
                        if (useDurability)
                            LoseDurability(inventaire[caseSelected], false);
                        sStats.IncreaseSkill(SkillEnum.Reparation);
                    }
                }
            }
            else
            {
                if ((bool)objet && objet.puissance == Vector2.zero)
                    yield break;
                // A MaterialBehavior on the root handles the impact. Otherwise a clip is chosen
                // from the root's name ("pierre", "bois", or else leather) and played at the saved
                // volume, where the default 5 gives 0.5.
                MaterialBehavior materialBehavior2 = (MaterialBehavior)hitTransform.root.GetComponent(typeof(MaterialBehavior));
                if ((bool)materialBehavior2)
                    materialBehavior2.Hit(raycastHit.point);
                else
                {
                    float volume = PlayerPrefs.GetInt("VolumeSound", 5) / 10f;
                    AudioClip audioClip = null;
                    string rootName = hitTransform.root.name.ToLower();
                    if (rootName.Contains("pierre"))
                        audioClip = Resources.Load("res_stone") as AudioClip;
                    else if (rootName.Contains("bois"))
                        audioClip = Resources.Load("res_wood") as AudioClip;
                    else
                        audioClip = Resources.Load("res_leather") as AudioClip;
                    AudioSource.PlayClipAtPoint(audioClip, raycastHit.point, volume);
                }
            }
        }
        else if (canHit)
        {
            // A swing that meets nothing plays the swing sound, unless the item has zero power.
            playSwingSound = true;
            if ((bool)objet && objet.puissance == Vector2.zero)
                yield break;
        }
        if (playSwingSound)
        {
            if ((bool)objet && objet.soundAttackStr != string.Empty)
                sAudioPlayer.PlaySound(objet.soundAttackStr);
            else
                sAudioPlayer.PlaySound("SonAttaque0");
        }
    }

    /// <summary>
    /// Sums the armor of equipped pieces, skipping slots 4 and 7. For the player, y also gains a
    /// skill total minus 1 for each counted slot: the piece's linked skill, or SansArmure for an
    /// empty slot. Example: the six counted slots all empty with SansArmure 3 add 12 to y.
    /// </summary>
    public virtual void CalculeArmorValue()
    {
        valeurArmure = Vector2.zero;
        for (int i = 0; i < equipement.Length; i++)
        {
            switch (i)
            {
                case 4:
                    continue;
                case 7:
                    continue;
            }
            if ((bool)equipement[i].objet)
            {
                valeurArmure += equipement[i].objet.valeurArmureWithDurability;
                if (onPlayer)
                    valeurArmure.y += sStats.GetSkillFromEnum(equipement[i].objet.skillLinked).total - 1;
            }
            else if (onPlayer)
                valeurArmure.y += sStats.GetSkillFromEnum(SkillEnum.SansArmure).total - 1;
        }
        sStats.valeurArmure = valeurArmure;
    }

    /// <summary>
    /// Turns a percentage of current durability into whole points, truncated: 40 at 25 percent
    /// loses 10, while 3 at 25 percent loses 0. The loss always goes through LoseDurability with
    /// onFight false.
    /// </summary>
    public virtual void LoseDurabilityPercent(int i, bool equip, bool onFight, float percent)
    {
        if (inventaire.Length == 0)
            return;
        if (!equip && !inventaire[i].objet)
            return;
        if (equip && !equipement[i].objet)
            return;
        Objet objet = null;
        if (!equip)
            objet = inventaire[i].objet;
        else
            objet = equipement[i].objet;
        float amount = objet.durability.x * 1f;
        amount = amount / 100f * (percent * 1f);
        if (equip)
            LoseDurability(equipement[i], false, (int)amount);
        else
            LoseDurability(inventaire[i], false, (int)amount);
    }

    /// <summary>
    /// Restores every bag and equipped item by calling Repair with 999 and a skill of 0.
    /// </summary>
    public virtual void RepairAll()
    {
        for (int i = 0; i < inventaire.Length; i++)
        {
            if ((bool)inventaire[i].objet)
                inventaire[i].objet.Repair(999, 0);
        }
        for (int i = 0; i < equipement.Length; i++)
        {
            if ((bool)equipement[i].objet)
                equipement[i].objet.Repair(999, 0);
        }
    }

    public virtual void LoseDurability(InvSlot slot, bool onFight)
    {
        LoseDurability(slot, onFight, 1);
    }

    /// <summary>
    /// An item that breaks instantly in fights is destroyed by any fight hit. Otherwise nothing
    /// happens when fight wear is off during a fight, or when the item has no durability (y at 0 or
    /// less). The rest lose amount points one at a time. An equipped piece at 1 or less is
    /// unequipped; a breakable item at 0 is broken. Armor is recomputed either way.
    /// </summary>
    public virtual void LoseDurability(InvSlot slot, bool onFight, int amount)
    {
        if (!slot.objet)
            return;
        if (slot.objet.breakInstantlyOnFight && onFight)
        {
            slot.RemoveBreakAndDestroy(1);
            InventoryUpdated();
            CalculeArmorValue();
        }
        else
        {
            if (!slot.objet.loseDurabilityOnFight && onFight || slot.objet.durability.y <= 0)
                return;
            for (int i = 0; i < amount; i++)
                slot.objet.LoseDurability();
            if (slot.objet.durability.x <= 1 && slot.equipement != string.Empty)
                Desequip(slot);
            if ((bool)slot.objet && slot.objet.canBreak && slot.objet.durability.x <= 0)
            {
                slot.RemoveBreakAndDestroy(1);
                InventoryUpdated();
                CalculeArmorValue();
            }
            else
                CalculeArmorValue();
        }
    }

    public virtual void DropCurrentItem()
    {
        StartCoroutine(DropItem(caseSelected, false));
    }

    /// <summary>
    /// Drops one piece from slot num. It returns when the slot is empty, is being dragged, or (for
    /// the player) the item is not enPlace. A stack drops a clone of its shared GameObject; a
    /// single piece drops the slot's own object. The dropped object moves to layer 0 after 2 s for
    /// a clone or 0.1 s otherwise, if it still exists.
    /// </summary>
    public virtual IEnumerator DropItem(int num, bool changeName)
    {
        if (!inventaire[num].objet || typeMain == 0 && caseEnMain == num)
        {
            yield break;
        }
        if (onPlayer && !inventaire[num].objet.enPlace)
            yield break;
        if (!onPlayer)
            inventaire[num].objet.enPlace = true;
        if (onPlayer)
            isNewlyAdded[num] = false;
        GameObject nextItem = null;
        if (inventaire[num].quantity > 1)
        {
            // Clones copy the stack's object at its current position and rotation, with a fresh
            // Rigidbody and an enabled collider.
            nextItem = UnityEngine.Object.Instantiate(inventaire[num].go, inventaire[num].go.transform.position, inventaire[num].go.transform.rotation);
            nextItem.name = nextItem.name.Replace("(Clone)", string.Empty);
            Objet nextObj = (Objet)nextItem.GetComponent(typeof(Objet));
            if (changeName)
            {
                nextItem.name = nextItem.name + (name + "_DI_" + StaticVariables.GetCompteurInstances());
            }
            nextItem.AddComponent(typeof(Rigidbody));
            ((Collider)nextItem.GetComponent(typeof(Collider))).enabled = true;
            if (respawned)
            {
                nextObj.durability.x = 1;
                nextObj.durability.y = nextObj.durability.y / 2;
            }
            nextObj.Eject(true);
            // The clone takes the name popped from stackNames, so each piece keeps its own name.
            nextItem.name = inventaire[num].Remove();
            InventoryUpdated();
            yield return new WaitForSeconds(2f);
            if ((bool)nextItem)
                nextItem.layer = 0;
        }
        else
        {
            GameObject dropped = inventaire[num].go;
            if (respawned)
            {
                inventaire[num].objet.durability.x = 1;
                inventaire[num].objet.durability.y = inventaire[num].objet.durability.y / 2;
            }
            inventaire[num].objet.Eject(true);
            // Remove empties the slot and returns the last stacked name, which the dropped object
            // takes.
            dropped.name = inventaire[num].Remove();
            if (changeName)
            {
                dropped.name = dropped.name.Replace("(Clone)", string.Empty) + "_R_" + StaticVariables.GetCompteurInstances();
            }
            InventoryUpdated();
            RefreshSlot();
            yield return new WaitForSeconds(0.1f);
            if ((bool)dropped)
                dropped.layer = 0;
        }
    }

    /// <summary>
    /// Starts one DropItem per piece counted at the start. Each coroutine runs up to its first wait
    /// before the next starts, so pieces leave the slot one by one inside this loop. After a
    /// respawn each piece drops with one chance in three. loot gives dropped objects unique names.
    /// </summary>
    public virtual void DropAll(bool loot)
    {
        length = inventaire.Length;
        for (int i = 0; i < length; i++)
        {
            for (int j = 0, q = inventaire[i].quantity; j < q; j++)
            {
                if ((!respawned || UnityEngine.Random.Range(0, 3) == 2))
                {
                    StartCoroutine(DropItem(i, loot));
                }
            }
        }
    }

    /// <summary>
    /// Blocks with the item in slot 4. The chance is percentChanceBlock plus half the parry skill,
    /// truncated: 20 + 15 / 2 gives 27, and a roll from 0 to 100 at or below it parries. A zero
    /// chance never parries. Success plays the parry animation, wears the shield and trains Parade.
    /// </summary>
    public virtual bool TryToParry()
    {
        if (equipement.Length == 0)
        {
            UnityEngine.MonoBehaviour.print(name);
            return false;
        }
        Objet objet = equipement[4].objet;
        if ((bool)objet)
        {
            int chance = (int)(objet.percentChanceBlock + sStats.parade.total / 2f);
            int roll = UnityEngine.Random.Range(0, 101);
            if (roll <= chance && chance != 0)
            {
                AttackAnim(3);
                LoseDurability(equipement[4], true);
                sStats.IncreaseSkill(SkillEnum.Parade);
                return true;
            }
        }
        else
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// part 2 runs both halves: raise the flag, wait 0.2 s, lower it.
    /// </summary>
    public virtual void AttackAnim(int num)
    {
        StartCoroutine(AttackAnim(num, 2));
    }

    /// <summary>
    /// num 0 is attack, 1 the shooting trigger, 2 spell casting and 3 parry. part 0 only raises the
    /// bool, while part 1 waits and lowers it. cooldownOver is cleared on every call.
    /// </summary>
    public virtual IEnumerator AttackAnim(int num, int part)
    {
        animatorManager.SetBool("cooldownOver", false);
        if (num == 0)
        {
            if (part == 0 || part == 2)
            {
                animatorManager.SetBool("isAttacking", true);
            }
            if (part == 1 || part == 2)
            {
                yield return new WaitForSeconds(0.2f);
                animatorManager.SetBool("isAttacking", false);
            }
        }
        else if (num == 1)
        {
            animatorManager.SetTrigger("isShooting");
        }
        else
        {
            if (num == 2)
            {
                if (part == 0 || part == 2)
                {
                    animatorManager.SetBool("isSpellCasting", true);
                }
                if (part == 1 || part == 2)
                {
                    yield return new WaitForSeconds(0.2f);
                    animatorManager.SetBool("isSpellCasting", false);
                }
            }
            else if (num == 3)
            {
                if (part == 0 || part == 2)
                {
                    animatorManager.SetBool("Parade", true);
                }
                if (part == 1 || part == 2)
                {
                    yield return new WaitForSeconds(0.2f);
                    animatorManager.SetBool("Parade", false);
                }
            }
        }
    }

    /// <summary>
    /// Called with an armor damage range. One time in three the slot-1 piece takes the damage.
    /// Otherwise a random slot among 0, 2, 3, 5 and 6 does, if it has durability above 1. The
    /// trained skill is that piece's linked skill, or SansArmure for an empty or worn-out slot.
    /// </summary>
    public virtual void ImproveArmor(Vector2 damageArmor)
    {
        int roll = UnityEngine.Random.Range(0, 3);
        SkillEnum skillTrained = default(SkillEnum);
        if (roll == 0)
        {
            if ((bool)equipement[1].objet)
            {
                skillTrained = equipement[1].objet.skillLinked;
                LoseDurability(equipement[1], true, (int)UnityEngine.Random.Range(damageArmor.x, damageArmor.y + 1));
            }
            else
            {
                skillTrained = SkillEnum.SansArmure;
            }
        }
        else
        {
            UnityScript.Lang.Array pieces = new UnityScript.Lang.Array();
            length = equipement.Length;
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 1:
                        continue;
                    case 4:
                        continue;
                    case 7:
                        continue;
                }
                pieces.push(equipement[i]);
            }
            roll = UnityEngine.Random.Range(0, pieces.length);
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(pieces[roll], "objet")) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(pieces[roll], "objet"), "durability"), Vector2.zero) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(pieces[roll], "objet"), "durability"), "x"), 1)))
            {
                skillTrained = (SkillEnum)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(pieces[roll], "objet"), "skillLinked");
                LoseDurability((InvSlot)RuntimeServices.Coerce(pieces[roll], typeof(InvSlot)), true, (int)UnityEngine.Random.Range(damageArmor.x, damageArmor.y + 1));
            }
            else
            {
                skillTrained = SkillEnum.SansArmure;
            }
        }
        sStats.IncreaseSkill(skillTrained);
        CalculeArmorValue();
    }

    /// <summary>
    /// A scene change hides any book and resets the page to 1.
    /// </summary>
    public virtual void OnLevelWasLoaded(int level)
    {
        textToDisplay = null;
        textPageNum = 1;
    }

    /// <summary>
    /// Writes Saves/&lt;profile&gt;/inv.byd. For each slot it writes the index, a "QUANTITY: n"
    /// line when filled, what SaveLoad.SaveObjet writes and a blank line. LoadInventory reads the
    /// index two lines and the quantity one line above each "PREFAB: " line.
    /// </summary>
    public virtual void SaveInventory()
    {
        string path = null;
        object writer = null;
        string profileName = sStats.profileName;
        Directory.CreateDirectory("Saves/" + profileName + "/");
        path = "Saves/" + profileName + "/inv.byd";
        writer = File.CreateText(path);
        length = inventaire.Length;
        for (int i = 0; i < length; i++)
        {
            UnityRuntimeServices.Invoke(writer, "WriteLine", new object[1]
            {
                i
            }, typeof(MonoBehaviour));
            if (inventaire[i].quantity > 0)
                UnityRuntimeServices.Invoke(writer, "WriteLine", new object[1]
                {
                    "QUANTITY: " + inventaire[i].quantity
                }, typeof(MonoBehaviour));
            ((SaveLoad)GetComponent(typeof(SaveLoad))).SaveObjet(writer, inventaire[i].objet);
            UnityRuntimeServices.Invoke(writer, "WriteLine", new object[1]
            {
                string.Empty
            }, typeof(MonoBehaviour));
        }
        UnityRuntimeServices.Invoke(writer, "Close", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Rebuilds the bag from SaveInventory's file with sound muted, restoring the volume before
    /// returning. Every slot is emptied and its objects destroyed first. For each "PREFAB: " line
    /// the prefab loads from Resources "Stuff/" and is picked quantity times into the next slot in
    /// order. If the saved index differs, the two slots swap and the counter steps back. Example:
    /// the first item saved at 12 is built in slot 0, moved to 12, and the next item is built in
    /// slot 0 again.
    /// </summary>
    public virtual void LoadInventory()
    {
        int volumeSound = PlayerPrefs.GetInt("VolumeSound", 5);
        PlayerPrefs.SetInt("VolumeSound", 0);
        string profileName = sStats.profileName;
        string path = "Saves/" + profileName + "/inv.byd";
        string[] lines = null;
        int slot = -1;
        if (!File.Exists(path))
        {
            UnityEngine.MonoBehaviour.print(profileName + " ne possède pas de fichier de sauvegarde");
            PlayerPrefs.SetInt("VolumeSound", volumeSound);
            return;
        }
        length = inventaire.Length;
        int index = 0;
        while (index < length)
        {
            inventaire[index].RemoveAndDestroy(-1);
            index++;
        }
        lines = File.ReadAllLines(path);
        length = lines.Length;
        index = 0;
        // PickItem sets the length field to the slot count, so the lines bound the loop themselves.
        while (index < lines.Length)
        {
            if (lines[index].Contains("PREFAB: "))
            {
                slot++;
                int quantity = UnityBuiltins.parseInt(lines[index - 1].Replace("QUANTITY: ", string.Empty));
                for (int i = 0; i < quantity; i++)
                {
                    GameObject original = (GameObject)Resources.Load("Stuff/" + lines[index].Replace("PREFAB: ", string.Empty), typeof(GameObject));
                    GameObject item = (GameObject)Instantiate(original);
                    item.transform.position = transform.position;
                    PickItem(item.transform, (Objet)item.GetComponent(typeof(Objet)), true, slot);
                }
                int savedSlot = UnityBuiltins.parseInt(lines[index - 2]);
                if (savedSlot != slot)
                {
                    InvSlot invSlot = inventaire[slot];
                    inventaire[slot] = inventaire[savedSlot];
                    inventaire[savedSlot] = invSlot;
                    inventaire[savedSlot].equipement = string.Empty;
                    slot--;
                }
            }
            index++;
        }
        PlayerPrefs.SetInt("VolumeSound", volumeSound);
    }

    /// <summary>
    /// Captures Stats' stat and skill objects in the fixed order CharSheet relies on. Skills 0-6
    /// form its first column, 7-10 the second and 11-12 the third.
    /// </summary>
    public virtual void GetStats()
    {
        UnityScript.Lang.Array skillList = new UnityScript.Lang.Array();
        UnityScript.Lang.Array statList = new UnityScript.Lang.Array();
        statList.push(sStats.vitality);
        statList.push(sStats.force);
        statList.push(sStats.dex);
        statList.push(sStats.agi);
        statList.push(sStats.magie);
        stats = statList.ToBuiltin(typeof(Stats.Stat)) as Stats.Stat[];
        skillList.push(sStats.mainsNues);
        skillList.push(sStats.lame);
        skillList.push(sStats.contondant);
        skillList.push(sStats.piquant);
        skillList.push(sStats.arc);
        skillList.push(sStats.lancer);
        skillList.push(sStats.arcane);
        skillList.push(sStats.sansArmure);
        skillList.push(sStats.armureLegere);
        skillList.push(sStats.armureLourde);
        skillList.push(sStats.parade);
        skillList.push(sStats.reparation);
        skillList.push(sStats.esquive);
        skills = skillList.ToBuiltin(typeof(Stats.Skill)) as Stats.Skill[];
    }

    /// <summary>
    /// Draws the character sheet: level, five stats with + buttons while points remain, and
    /// thirteen skills in three columns showing base / cap, plus hover tooltips. The sheet starts
    /// at the screen centre minus 529 px, but never closer than 30 px to the left edge.
    /// </summary>
    public virtual void CharSheet()
    {
        Vector2 cellSize = new Vector2(160f, 30f);
        int left = (int)(sw / 2f - 529f);
        if (!((float)left >= cellSize.y))
        {
            left = (int)cellSize.y;
        }
        int margin = 15;
        int spacing = 5;
        int columnWidth = (int)(cellSize.x + 100f);
        Vector2 groupSize = new Vector2(sw, 500f);
        int points = sStats.ptsStats;
        // Each + button spends one point on a stat whose bBase is below 100, then notifies Stats.
        if (points > 0)
        {
            GUI.BeginGroup(new Rect(left - cellSize.y, 523f + (float)margin - (cellSize.y + (float)spacing) * 2f, groupSize.x, groupSize.y + 100f));
            for (int i = 0; i < 5; i++)
            {
                Vector2 buttonPos = new Vector2((float)(margin / 2), 88f + (cellSize.y + (float)spacing) * (float)i);
                if (stats[i].bBase < 100)
                {
                    SetGuiAlpha(0.4f);
                    GUI.DrawTexture(new Rect(buttonPos.x, buttonPos.y, cellSize.y, cellSize.y), squaresTransp[0]);
                    SetGuiAlpha(1f);
                    GUI.Label(new Rect(buttonPos.x + 11f, buttonPos.y, cellSize.y, cellSize.y), "+");
                    if (GUI.Button(new Rect(buttonPos.x, buttonPos.y, cellSize.y, cellSize.y), string.Empty))
                    {
                        stats[i].Increase(1);
                        sStats.ptsStats--;
                        sStats.StatsUpdated();
                    }
                }
            }
            GUI.EndGroup();
        }
        GUI.BeginGroup(new Rect(left, 490f, 1058f, groupSize.y));
        SetGuiAlpha(0.4f);
        SetGuiAlpha(transparenceBackgrounds);
        GUI.DrawTexture(new Rect(margin, margin, cellSize.x + 30f, (cellSize.y + (float)spacing) * 1f), backgroundSkillPerArraySize[0]);
        for (int i = 0; i < 3; i++)
        {
            GUI.DrawTexture(new Rect((float)(margin * 4) + cellSize.x + (float)i * ((float)columnWidth + (float)margin), margin + (cellSize.y + (float)spacing) * 0f, columnWidth, (cellSize.y + (float)spacing) * 1f), backgroundImages[1]);
        }
        GUI.DrawTexture(new Rect(margin, margin * 2 + (cellSize.y + (float)spacing), cellSize.x + 30f, (cellSize.y + (float)spacing) * 5f), backgroundImages[2]);
        GUI.DrawTexture(new Rect((float)(margin * 4) + cellSize.x + 0f * ((float)columnWidth + (float)margin), margin * 2 + (cellSize.y + (float)spacing), columnWidth, (cellSize.y + (float)spacing) * 7f), backgroundSkillPerArraySize[6]);
        GUI.DrawTexture(new Rect((float)(margin * 4) + cellSize.x + 1f * ((float)columnWidth + (float)margin), margin * 2 + (cellSize.y + (float)spacing), columnWidth, (cellSize.y + (float)spacing) * 4f), backgroundSkillPerArraySize[3]);
        GUI.DrawTexture(new Rect((float)(margin * 4) + cellSize.x + 2f * ((float)columnWidth + (float)margin), margin * 2 + (cellSize.y + (float)spacing), columnWidth, (cellSize.y + (float)spacing) * 2f), backgroundSkillPerArraySize[1]);
        SetGuiAlpha(1f);
        if (language == 1)
        {
            GUI.Label(new Rect((float)(margin * 2), (float)margin + (cellSize.y + (float)spacing) * 0f, cellSize.x, cellSize.y), "Niveau");
        }
        else
        {
            GUI.Label(new Rect((float)(margin * 2), (float)margin + (cellSize.y + (float)spacing) * 0f, cellSize.x, cellSize.y), "Level");
        }
        // English titles first, then French; index i + language * 3 picks the block.
        string[] columnTitles = new string[6]
        {
            "Weapons",
            "Armors",
            "Misc.",
            "Armes",
            "Armures",
            "Divers"
        };
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        for (int i = 0; i < 3; i++)
        {
            GUI.Label(new Rect((float)(margin * 4) + cellSize.x + (float)i * ((float)columnWidth + (float)margin), margin + (cellSize.y + (float)spacing) * 0f, columnWidth, cellSize.y), columnTitles[i + language * columnTitles.Length / 2]);
        }
        GUI.skin.label.alignment = TextAnchor.MiddleLeft;
        GUI.skin.label.fontSize = 16;
        int column = 0;
        int row = 0;
        length = skills.Length;
        for (int i = 0; i < length; i++)
        {
            if (i == 7 || i == 11)
            {
                column++;
                row = 0;
            }
            string name = skills[i].GetName();
            int cur = skills[i].statLinked.cur;
            // A skill whose base has reached its linked stat's current value is drawn in dark red.
            if (skills[i].@base >= cur)
                GUI.contentColor = new Color(0.4f, 0.1f, 0.1f);
            GUI.Label(new Rect((float)(margin * 5) + cellSize.x + (float)column * ((float)columnWidth + (float)margin), margin * 2 + (cellSize.y + (float)spacing) * (float)(row + 1), cellSize.x, cellSize.y), new GUIContent(name, "Skill" + i));
            GUI.Label(new Rect((float)(margin * 5) + cellSize.x + 185f + (float)column * ((float)columnWidth + (float)margin), margin * 2 + (cellSize.y + (float)spacing) * (float)(row + 1), cellSize.x, cellSize.y), skills[i].@base + " / " + cur);
            GUI.contentColor = Color.white;
            row++;
        }
        GUI.skin.label.fontSize = 17;
        int hoveredSkill = -1;
        // The hovered skill index is parsed from its "SkillN" tooltip, set by the labels drawn
        // above in this pass.
        string tooltip = GUI.tooltip;
        if (tooltip.Contains("Skill"))
            hoveredSkill = UnityBuiltins.parseInt(tooltip.Replace("Skill", string.Empty));
        if (points > 0)
        {
            GUI.DrawTexture(new Rect(margin, (float)(margin * 3) - 5f + (cellSize.y + (float)spacing) * 6f, cellSize.x + 30f, cellSize.y * 2f), backgroundSkillPerArraySize[7]);
            if (language == 1)
            {
                if (points > 1)
                {
                    GUI.Label(new Rect((float)(margin * 2), (float)(margin * 3) - 8f + (cellSize.y + (float)spacing) * 6f, cellSize.x / 2f, cellSize.y * 2f), "Points à dépenser");
                }
                else
                {
                    GUI.Label(new Rect((float)(margin * 2), (float)(margin * 3) - 8f + (cellSize.y + (float)spacing) * 6f, cellSize.x / 2f, cellSize.y * 2f), "Point à dépenser");
                }
            }
            else if (points > 1)
            {
                GUI.Label(new Rect((float)(margin * 2), (float)(margin * 3) - 8f + (cellSize.y + (float)spacing) * 6f, cellSize.x / 2f, cellSize.y * 2f), "Points to spend");
            }
            else
            {
                GUI.Label(new Rect((float)(margin * 2), (float)(margin * 3) - 8f + (cellSize.y + (float)spacing) * 6f, cellSize.x / 2f, cellSize.y * 2f), "Point to spend");
            }
            GUI.Label(new Rect((float)(margin * 2) + 120f, (float)(margin * 3) - 2f + (cellSize.y + (float)spacing) * 6f, cellSize.x, cellSize.y * 1.5f), string.Empty + points);
        }
        string[] statNames = new string[10]
        {
            "Vitality",
            "Strength",
            "Dexterity",
            "Agility",
            "Magic",
            "Vitalité",
            "Force",
            "Dexterité",
            "Agilité",
            "Magie"
        };
        for (int i = 0; i < 5; i++)
        {
            // The stat linked to the hovered skill is drawn larger and recoloured.
            if (hoveredSkill != -1 && RuntimeServices.EqualityOperator(skills[hoveredSkill].statLinked, stats[i]))
            {
                GUI.skin.label.fontSize = 20;
                GUI.color = new Color32(76, 54, 43, 255);
            }
            GUI.Label(new Rect((float)(margin * 2), (float)(margin * 2) + (cellSize.y + (float)spacing) * (float)(i + 1), cellSize.x, cellSize.y), new GUIContent(statNames[i + language * statNames.Length / 2], "Stat" + (i + 1)));
            GUI.color = new Color(1f, 1f, 1f);
            GUI.skin.label.fontSize = 17;
        }
        GUI.Label(new Rect((float)(margin * 2) + 120f, margin + (cellSize.y + (float)spacing) * 0f, cellSize.x, cellSize.y), string.Empty + sStats.level);
        length = stats.Length;
        for (int i = 0; i < length; i++)
        {
            if (stats[i].bEquip > 0)
            {
                GUI.Label(new Rect((float)(margin * 2) + 110f, (float)(margin * 2) + (cellSize.y + (float)spacing) * (float)(i + 1), cellSize.x, cellSize.y), stats[i].bBase + " (+" + stats[i].bEquip + ")");
            }
            else if (stats[i].bEquip < 0)
            {
                GUI.Label(new Rect((float)(margin * 2) + 110f, (float)(margin * 2) + (cellSize.y + (float)spacing) * (float)(i + 1), cellSize.x, cellSize.y), stats[i].bBase + " (" + stats[i].bEquip + ")");
            }
            else
            {
                GUI.Label(new Rect((float)(margin * 2) + 110f, (float)(margin * 2) + (cellSize.y + (float)spacing) * (float)(i + 1), cellSize.x, cellSize.y), stats[i].bBase + string.Empty);
            }
        }
        GUI.EndGroup();
        // Each "StatN" label has a fixed two-language tooltip; "SkillN" shows the skill's progress
        // bar.
        if (GUI.tooltip == "Stat1")
        {
            TooltipLanguage("Increase health's total.\nAdds a <color=#f3ba5e>very</color> slow life regen over time.", "Augmente la santé maximale.\n<color=#f3ba5e>Très</color> lente régénération de santé sur la durée.", new Vector2(0f, 0f));
        }
        else if (GUI.tooltip == "Stat2")
        {
            TooltipLanguage("Set the max weight you can equip and the max level of some skills", "Détermine le poids maximum de l'équipement et le niveau maximum de certains skills", new Vector2(0f, 5f));
        }
        else if (GUI.tooltip == "Stat3")
        {
            TooltipLanguage("Set the max level of some skills", "Détermine le niveau maximum de certains skills", new Vector2(0f, 5f));
        }
        else if (GUI.tooltip == "Stat4")
        {
            TooltipLanguage("Set your attack speed and the max level of some skills", "Détermine la vitesse d'attaque et le niveau maximum de certains skills");
        }
        else if (GUI.tooltip == "Stat5")
        {
            TooltipLanguage("Set mana's maximum, mana regen as well as the max level of some skills", "Détermine le maximum de mana et sa vitesse de régénération et le niveau maximum de certains skills", new Vector2(0f, 15f));
        }
        else if (GUI.tooltip.Contains("Skill"))
        {
            int skillIndex = UnityBuiltins.parseInt(GUI.tooltip.Replace("Skill", string.Empty));
            Tooltip(new UnityScript.Lang.Array(), skills[skillIndex].progress, skills[skillIndex].palierProgress, Vector2.zero);
        }
    }

    public virtual void ManageAmmoSpellIcons(string nameR, Texture2D icon, string txt, string action)
    {
        ManageAmmoSpellIcons(nameR, icon, txt, new string[2]
        {
            string.Empty,
            string.Empty
        }, action);
    }

    /// <summary>
    /// Action "Add" appends an entry to the four parallel lists, or only replaces the count text
    /// when the name exists. "Remove" deletes the first entry with that name. Any other action does
    /// nothing. The stored description is desc[language], so desc needs an entry per language.
    /// </summary>
    public virtual void ManageAmmoSpellIcons(string nameR, Texture2D icon, string txt, string[] desc, string action)
    {
        if (iconSorts == null)
        {
            nameSorts = new UnityScript.Lang.Array();
            iconSorts = new UnityScript.Lang.Array();
            nombresSorts = new UnityScript.Lang.Array();
            descriptionSorts = new UnityScript.Lang.Array();
        }
        if (action == "Add")
        {
            length = iconSorts.length;
            for (int i = 0; i < length; i++)
            {
                if (RuntimeServices.EqualityOperator(nameSorts[i], nameR))
                {
                    nombresSorts[i] = txt;
                    return;
                }
            }
            nameSorts.push(nameR);
            iconSorts.push(icon);
            nombresSorts.push(txt);
            descriptionSorts.push(desc[language]);
        }
        else if (action == "Remove")
        {
            length = iconSorts.length;
            for (int i = 0; i < length; i++)
            {
                if (RuntimeServices.EqualityOperator(nameSorts[i], nameR))
                {
                    nameSorts.RemoveAt(i);
                    iconSorts.RemoveAt(i);
                    nombresSorts.RemoveAt(i);
                    descriptionSorts.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Player only. Draws the look-at tooltip, character sheet, low-durability warning, bag slots
    /// (hotbar always, the rest only when open), and the open window with its equipment or craft
    /// tab. Then it draws the preview, quest log, map and autosort button, the dragged icon, hover
    /// tooltips, the bottom-left icon bar and any book. DrawCase calls here set the hover read by
    /// the next Update.
    /// </summary>
    public virtual void OnGUI()
    {
        if (!onPlayer)
        {
            return;
        }
        int padding = 12;
        int gap = 4;
        // Hotbar width: 10 slots of 64 px with 4 px gaps and 12 px padding on each side, so 68 ×
        // 10 − 4 + 24 = 700 px.
        int hotbarWidth = (sizeCase + gap) * nombreSlotsHotbar - gap + padding * 2;
        float durabilityPercent = default(float);
        Vector2 durability = default(Vector2);
        if ((bool)lookAtObjet)
        {
            GUI.skin = skinStats;
            Tooltip(lookAtObjet, 1);
        }
        if (displayed)
        {
            GUI.skin = skinStats;
            CharSheet();
        }
        Objet objet = inventaire[caseSelected].objet;
        if ((bool)objet)
        {
            durability = objet.durability;
            // The selected item's icon flashes red at the top left when it is worn below 10
            // percent, or down to 2 points or fewer.
            if (!(durability.y <= 0) && durability.x != durability.y)
            {
                GUI.color = new Color(1f, 0.3f, 0.3f);
                durabilityPercent = durability.x / durability.y * 100f;
                if (durabilityPercent < 10 || !(durability.x > 2))
                {
                    GUI.DrawTexture(new Rect(15f, 15f, 64f, 64f), objet.image);
                }
                GUI.color = new Color(1f, 1f, 1f);
            }
        }
        GUI.skin = skinSlotsInventaire;
        TextAnchor alignment = GUI.skin.label.alignment;
        int column = default(int);
        int row = default(int);
        length = inventaire.Length;
        // Slots flow in rows of ten: the hotbar is row 0, and bag slots 10-69 fill rows 1 to 6.
        for (int i = 0; i < length; i++)
        {
            Vector2 posSlot = new Vector2(sw / 2f - (float)hotbarWidth / 2f + (float)padding + ((float)gap + (float)sizeCase) * (float)column, gap + row * (sizeCase + gap));
            if (i < nombreSlotsHotbar || displayed)
            {
                DrawCase(i, posSlot, sizeCase, inventaire[i]);
            }
            column++;
            if (i == nombreSlotsHotbar - 1 || column % 10 == 0)
            {
                row++;
                column = 0;
            }
        }
        // Equipment slot positions are rebuilt from the hotbar's left edge when they are missing
        // or when slot 0's stored x differs from the expected anchor.
        if (posSlotEquip == null || !RuntimeServices.EqualityOperator(sw / 2f - (float)hotbarWidth / 2f + (float)padding - 3f * ((float)gap + (float)sizeCase) - 15f, UnityRuntimeServices.GetProperty(posSlotEquip[0], "x")))
        {
            sh = Screen.height;
            sw = Screen.width;
            posSlotEquip = new UnityScript.Lang.Array();
            int YPos = 15;
            // Layout: slot 1 sits one row below slot 0. Slots 2 and 3 are half a slot left and
            // right, one row lower. Slots 5 and 6 are a full slot left and right of slot 1, raised
            // half a slot. Slots 4 and 7 sit 4.5 rows below slot 0, under slots 2 and 3.
            posSlotEquip.push(new Vector2(sw / 2f - (float)hotbarWidth / 2f + (float)padding - 2f * ((float)gap + (float)sizeCase) - 15f, YPos + gap + 1f * ((float)sizeCase + (float)gap)));
            posSlotEquip.push(new Vector2(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(posSlotEquip[0], "x")), YPos + gap + 2f * ((float)sizeCase + (float)gap)));
            posSlotEquip.push(new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(posSlotEquip[1], "x"), (gap + sizeCase) / 2)), YPos + gap + 3f * ((float)sizeCase + (float)gap)));
            posSlotEquip.push(new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(posSlotEquip[1], "x"), (gap + sizeCase) / 2)), YPos + gap + 3f * ((float)sizeCase + (float)gap)));
            posSlotEquip.push(new Vector2(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(posSlotEquip[2], "x")), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(posSlotEquip[0], "y"), ((float)sizeCase + (float)gap) * 4.5f))));
            posSlotEquip.push(new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(posSlotEquip[1], "x"), gap + sizeCase)), YPos + gap + 2f * ((float)sizeCase + (float)gap) - (float)sizeCase / 2f));
            posSlotEquip.push(new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(posSlotEquip[1], "x"), gap + sizeCase)), YPos + gap + 2f * ((float)sizeCase + (float)gap) - (float)sizeCase / 2f));
            posSlotEquip.push(new Vector2(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(posSlotEquip[3], "x")), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(posSlotEquip[0], "y"), ((float)sizeCase + (float)gap) * 4.5f))));
        }
        if (displayed)
        {
            // The window starts 10 px left of slot 5 and 10 px above slot 0, and is 222 by 400 px.
            posEquipWindowX = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(posSlotEquip[5], "x"));
            Rect rect = new Rect(posEquipWindowX - 10, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(posSlotEquip[0], "y"), 10)), 222f, 400f);
            SetGuiAlpha(transparenceBackgrounds);
            GUI.DrawTexture(rect, backgroundImages[0]);
            SetGuiAlpha(1f);
            GUI.skin = skinStats;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            int activeTab = ((!craftWindowOpened) ? 0 : 1);
            for (int j = 0; j < 2; j++)
            {
                // Two 96x48 tabs sit above the window; the active one is drawn 5 px lower and more
                // opaque.
                Rect tabRect = new Rect(rect.x + (float)(96 * j), rect.y - 48f, 96f, 48f);
                if (j == activeTab)
                {
                    SetGuiAlpha(transparenceBackgrounds);
                    tabRect.y += 5f;
                }
                else
                {
                    SetGuiAlpha(0.5f);
                }
                // Clicking a tab switches to it and cancels any pending return to the craft tab.
                if (GUI.Button(tabRect, string.Empty))
                {
                    OpenCraftWindow(j == 1);
                    hasToRevertToCraftwindow = false;
                }
                GUI.DrawTexture(tabRect, backgroundImages[5 + j]);
                GUI.DrawTexture(tabRect, diversesIcones[j]);
            }
            SetGuiAlpha(1f);
            if (!craftWindowOpened)
            {
                length = equipement.Length;
                for (int j = 0; j < length; j++)
                {
                    if (j < nombreSlotsHotbar || displayed)
                    {
                        DrawCase(j, (Vector2)posSlotEquip[j], sizeCase, equipement[j]);
                    }
                }
                // Armor and weight panels sit just below slots 2 and 3.
                Vector2 armorPos = new Vector2((float)posEquipWindowX, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(posSlotEquip[2], "y"), sizeCase), padding)));
                Vector2 weightPos = new Vector2(armorPos.x + 10f, armorPos.y + 40f + (float)gap);
                GUI.Label(new Rect(armorPos.x, armorPos.y, sizeCase * 3 + gap, 40f), new GUIContent(string.Empty, "VASurvol"));
                SetGuiAlpha(0.5f);
                GUI.DrawTexture(new Rect(armorPos.x, armorPos.y, sizeCase * 3 + gap, 40f), squaresTransp[0]);
                GUI.DrawTexture(new Rect(weightPos.x, weightPos.y, sizeCase * 3 + gap - 20, 40f), squaresTransp[0]);
                SetGuiAlpha(1f);
                if (language == 1)
                {
                    GUI.Label(new Rect(armorPos.x + 7f, armorPos.y - 3f, sizeCase * 3 + gap - 70, 40f), "Valeur d'armure");
                    GUI.Label(new Rect(weightPos.x, weightPos.y - 3f, sizeCase * 3 + gap - 70, 40f), "Poids");
                }
                else
                {
                    GUI.Label(new Rect(armorPos.x, armorPos.y - 3f, sizeCase * 3 + gap - 70, 40f), "Armor value");
                    GUI.Label(new Rect(weightPos.x, weightPos.y - 3f, sizeCase * 3 + gap - 70 - 20, 40f), "Weight");
                }
                // Armor shows as "min-max", or as one number when both ends are equal.
                if (valeurArmure.x != valeurArmure.y)
                    GUI.Label(new Rect(armorPos.x + (float)sizeCase * 3f + (float)gap - 70f, armorPos.y - 3f, 70f, 40f), valeurArmure.x + "-" + valeurArmure.y);
                else
                    GUI.Label(new Rect(armorPos.x + (float)sizeCase * 3f + (float)gap - 70f, armorPos.y - 3f, 70f, 40f), valeurArmure.x + string.Empty);
                GUI.Label(new Rect(weightPos.x + (float)sizeCase * 3f + (float)gap - 70f - 20f, weightPos.y - 3f, 70f, 40f), poidsEquipement + "/" + poidsEquipementMax);
                if (GUI.tooltip == "VASurvol")
                    TooltipLanguage("Influenced by your skills with light, heavy or without armor and the equipment you're wearing", "Influencé par vos compétences en armures légère, lourde ou sans armure et par l'équipement porté");
            }
            else
            {
                int craftMargin = 11;
                // Spacing for a 3x3 grid of 64 px cells in the 222 px window: (222 − 22) / 3 − 64
                // = 2 px after truncation.
                int craftGap = (int)((rect.width - (float)craftMargin * 2f) / 3f - 64f);
                GUI.BeginGroup(rect);
                int craftColumn = default(int);
                int craftRow = default(int);
                for (int j = 0; j < craftReceipesPerPage; j++)
                {
                    int receipeIndex = pageCraft * craftReceipesPerPage + j;
                    if (receipeIndex >= craftReceipes.Length)
                    {
                        break;
                    }
                    DrawCaseCraft(receipeIndex, "gained", new Vector2((float)craftMargin + (float)(64 + craftGap) * (float)craftColumn, (float)craftMargin + (float)(64 + craftGap) * (float)craftRow), 64, craftReceipes[receipeIndex]);
                    craftColumn++;
                    if (craftColumn == 3)
                    {
                        craftColumn = 0;
                        craftRow++;
                    }
                }
                GUI.Label(new Rect(0f, rect.height - (float)craftMargin * 2f - 174f, rect.width, 40f), (pageCraft + 1) + "/" + nbPagesCraft);
                if (pageCraft < nbPagesCraft - 1 && GUI.Button(new Rect(rect.width - 40f - 30f, rect.height - (float)craftMargin * 2f - 172f, 40f, 40f), ">"))
                    pageCraft++;
                if (pageCraft > 0 && GUI.Button(new Rect(30f, rect.height - (float)craftMargin * 2f - 172f, 40f, 40f), "<"))
                    pageCraft--;
                SetGuiAlpha(0.4f);
                GUI.DrawTexture(new Rect(35f, rect.height - (float)craftMargin * 2f - 135f, rect.width - 70f, 3f), squaresTransp[7]);
                SetGuiAlpha(1f);
                if (craftSelected != -1)
                {
                    GUI.Label(new Rect(craftMargin, rect.height - (float)craftMargin * 2f - 133f, rect.width - (float)craftMargin * 2f, 32f), "Cost :");
                    for (int j = 0; j < craftReceipes[craftSelected].needed.Length; j++)
                    {
                        int neededX = default(int);
                        // Ingredient cells sit at x 11, 77 and 143 for ingredients 1, 0 and 2.
                        if (j == 1)
                            neededX = craftMargin;
                        else if (j == 0)
                            neededX = craftMargin + (64 + craftGap);
                        else if (j == 2)
                            neededX = craftMargin + (int)((float)j * (float)(64 + craftGap));
                        DrawCaseCraft(j, "needed", new Vector2((float)neededX, rect.height - (float)craftMargin * 2f - 96f - 5f), 64, craftReceipes[craftSelected]);
                    }
                    if (craftReceipes[craftSelected].canBeCrafted)
                    {
                        GUI.Label(new Rect(craftMargin, rect.height - (float)craftMargin - 32f, rect.width - (float)craftMargin * 2f, 32f), new GUIContent(string.Empty, "ttipCraft"));
                        if (GUI.tooltip != "ttipCraft")
                        {
                            SetGuiAlpha(0.8f);
                        }
                        else
                        {
                            SetGuiAlpha(0.9f);
                        }
                        GUI.DrawTexture(new Rect(craftMargin, rect.height - (float)craftMargin - 32f - 5f, rect.width - (float)craftMargin * 2f, 32f), squaresTransp[0]);
                        SetGuiAlpha(1f);
                        GUI.DrawTexture(new Rect(craftMargin, rect.height - (float)craftMargin - 5f, rect.width - (float)craftMargin * 2f, 5f), squaresTransp[0]);
                        string craftLabel = "Craft!";
                        if (language == 1)
                            craftLabel = "Fabriquer !";
                        // Crafting destroys each ingredient's required quantity by name, then
                        // spawns each gained prefab quantity times through
                        // InstantiateItem.CreateChoice. The removals call InventoryUpdated, which
                        // recomputes availability.
                        if (GUI.Button(new Rect(craftMargin, rect.height - (float)craftMargin - 32f - 5f, rect.width - (float)craftMargin * 2f, 32f), craftLabel))
                        {
                            for (int j = 0; j < craftReceipes[craftSelected].needed.Length; j++)
                                Remove(craftReceipes[craftSelected].needed[j].GetObjet().nameSystem, craftReceipes[craftSelected].needed[j].quantity);
                            for (int j = 0; j < craftReceipes[craftSelected].gained.Length; j++)
                            {
                                for (int k = 0; k < craftReceipes[craftSelected].gained[j].quantity; k++)
                                {
                                    sInstantiate.itemToInstChoice = new GameObject[1];
                                    sInstantiate.itemToInstChoice[0] = craftReceipes[craftSelected].gained[j].prefab;
                                    sInstantiate.CreateChoice(0);
                                }
                            }
                        }
                    }
                }
                GUI.EndGroup();
                SetGuiAlpha(1f);
            }
            // The character preview sits to the right of the hotbar, with the quest log and map
            // captions below it.
            rectCamChar = new Rect(sw / 2f - (float)hotbarWidth / 2f + (float)hotbarWidth + (float)gap, 79f, 222f, 222f);
            GUI.DrawTexture(new Rect(rectCamChar.x - 5f, rectCamChar.y - 5f, rectCamChar.width + 10f, rectCamChar.height + 10f), squaresTransp[0]);
            GUI.DrawTexture(rectCamChar, cameraEquipementTexture);
            Rect questRect = new Rect(rectCamChar.x, rectCamChar.y + rectCamChar.height + padding, rectCamChar.width / 2f, 30f);
            Rect mapRect = new Rect(questRect.x + 10f + questRect.width, questRect.y, questRect.width, questRect.height);
            GUI.DrawTexture(questRect, backgroundImages[7]);
            GUI.DrawTexture(mapRect, backgroundImages[7]);
            SetGuiAlpha(1f);
            if (language == 1)
            {
                GUI.Label(new Rect(questRect.x, questRect.y - 3f, questRect.width, questRect.height), "Quêtes");
                GUI.Label(new Rect(mapRect.x, mapRect.y - 3f, mapRect.width, mapRect.height), "Carte");
            }
            else
            {
                GUI.Label(new Rect(questRect.x, questRect.y - 3f, questRect.width, questRect.height), "Quest log");
                GUI.Label(new Rect(mapRect.x, mapRect.y - 3f, mapRect.width, mapRect.height), "Map");
            }
            GUI.skin.label.alignment = TextAnchor.MiddleLeft;
            GUI.skin = skinSlotsInventaire;
            // Ids 1000 and 1001 keep the quest log and map hover ids apart from bag indexes;
            // DrawCase skips the new-item marker for ids from 1000 up.
            DrawCase(1000, new Vector2(questRect.x + questRect.width / 2f - (float)sizeCase / 2f, questRect.y + questRect.height + (float)padding), sizeCase, questLogCase);
            DrawCase(1001, new Vector2(mapRect.x + mapRect.width / 2f - (float)sizeCase / 2f, mapRect.y + mapRect.height + (float)padding), sizeCase, mapCase);
            if (GUI.Button(new Rect(rectCamChar.x, questRect.y + (float)(sizeCase * 2) + (float)gap + 1f, sizeCase / 2, sizeCase / 2), new GUIContent(string.Empty, "autosort")))
            {
                Autosort();
            }
            GUI.DrawTexture(new Rect(rectCamChar.x, questRect.y + (float)(sizeCase * 2) + (float)gap + 1f, sizeCase / 2, sizeCase / 2), autosortIcon);
            if (GUI.tooltip == "autosort")
                TooltipLanguage("Sort inventory", "Trier l'inventaire", new Vector2(-30f, -18f));
        }
        GUI.skin.label.alignment = TextAnchor.LowerLeft;
        // The dragged item's icon follows the mouse; y is flipped from input to GUI coordinates.
        if (caseEnMain != -1)
        {
            Texture2D draggedImage = null;
            if (typeMain == 0)
            {
                draggedImage = inventaire[caseEnMain].objet.image;
            }
            else
            {
                draggedImage = equipement[caseEnMain].objet.image;
            }
            if ((bool)draggedImage)
            {
                GUI.DrawTexture(new Rect(mousePosition.x, sh - mousePosition.y, sizeCase, sizeCase), draggedImage);
            }
        }
        // Hover tooltips use mode 0 for bag slots and 2 for equipment; quest log and map slots get
        // none.
        if (caseSurvol != -1)
        {
            if (typeSurvol == 0)
            {
                if ((bool)inventaire[caseSurvol].objet)
                    Tooltip(inventaire[caseSurvol].objet, 0);
            }
            else if (typeSurvol != 3 && (bool)equipement[caseSurvol].objet)
            {
                Tooltip(equipement[caseSurvol].objet, 2);
            }
        }
        // Craft cells use mode 3, showing the recipe's first gained item or the hovered
        // ingredient.
        if (craftSurvol != -1)
        {
            Tooltip(craftReceipes[craftSurvol].gained[0].GetObjet(), 3);
            craftSurvol = -1;
        }
        else if (craftNeededSurvol != -1)
        {
            Tooltip(craftReceipes[craftSelected].needed[craftNeededSurvol].GetObjet(), 3);
            craftNeededSurvol = -1;
        }
        TextAnchor alignment2 = GUI.skin.label.alignment;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        int width = 64;
        UnityScript.Lang.Array icons = new UnityScript.Lang.Array();
        UnityScript.Lang.Array counts = new UnityScript.Lang.Array();
        UnityScript.Lang.Array descriptions = new UnityScript.Lang.Array();
        // The icon bar copies the registered entries, then appends the selected item's ammo with
        // ammoCount when its magazine size is 1.
        if (iconSorts != null)
        {
            length = iconSorts.length;
            for (int i = 0; i < length; i++)
            {
                icons.push(iconSorts[i]);
                counts.push(nombresSorts[i]);
                descriptions.push(descriptionSorts[i]);
            }
        }
        Objet heldObjet = inventaire[caseSelected].objet;
        if ((bool)heldObjet)
        {
            if (heldObjet.ammo.Length > 0 && inventaire[caseSelected].objet.ammo[0].tailleChargeur == 1)
            {
                icons.push(inventaire[caseSelected].objet.ammo[0].icon);
                counts.push(ammoCount);
                descriptions.push(string.Empty);
            }
        }
        // GUI.tooltip is cleared so only the bar's own labels set the tooltip shown below; an
        // empty tooltip draws nothing.
        GUI.tooltip = string.Empty;
        length = icons.length;
        for (int i = 0; i < length; i++)
        {
            GUI.DrawTexture(new Rect((float)(3 + (4 + width) * i), sh - 94f - (float)width - 10f, width, width), (Texture)RuntimeServices.Coerce(icons[i], typeof(Texture)));
            UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[2]
            {
                new Rect((float)(3 + (4 + width) * i), sh - 94f - (float)width + 25f, width, width),
                string.Empty + counts[i]
            }, typeof(MonoBehaviour));
            // descriptions may have fewer entries than the icons.
            if (descriptions != null && descriptions.length >= i - 1)
                GUI.Label(new Rect((float)(3 + (4 + width) * i), sh - 94f - (float)width - 10f, width, width + 35), new GUIContent(string.Empty, descriptions[i] as string));
        }
        GUI.skin.label.alignment = alignment2;
        TooltipLanguage(GUI.tooltip, GUI.tooltip);
        if (textToDisplay != null)
            Text();
    }

    /// <summary>
    /// Draws one recipe cell ("gained", i is the recipe) or one ingredient cell ("needed", i is the
    /// ingredient), and records hover in craftSurvol or craftNeededSurvol. Unavailable cells are
    /// dimmer and their icons tinted red. A recipe cell shows the recipe's first gained item, and
    /// clicking it selects the recipe.
    /// </summary>
    public virtual void DrawCaseCraft(int i, string type, Vector2 posSlot, int sizeCaseR, CraftingReceipe receipe)
    {
        // Red tint alpha as a byte: 76.5 truncates to 76, about 30 percent.
        float alpha = 76.5f;
        bool unavailable = default(bool);
        if (type == "gained" && !receipe.canBeCrafted || type == "needed" && receipe.needed[i].quantityInInventory < receipe.needed[i].quantity)
            unavailable = true;
        if (unavailable)
        {
            SetGuiAlpha(0.2f);
        }
        else
        {
            SetGuiAlpha(0.4f);
        }
        GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[0]);
        GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[1]);
        GUI.DrawTexture(new Rect(posSlot.x, posSlot.y + (float)sizeCaseR, sizeCaseR, 3f), squaresTransp[0]);
        GUI.DrawTexture(new Rect(posSlot.x + (float)sizeCaseR, posSlot.y, 3f, sizeCaseR + 3), squaresTransp[0]);
        GUI.tooltip = string.Empty;
        if (type == "gained")
        {
            if (GUI.Button(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), new GUIContent(string.Empty, "sv" + i)))
                craftSelected = i;
            if (GUI.tooltip == "sv" + i)
                craftSurvol = i;
            if (craftSelected == i || craftSurvol == i)
            {
                if (craftSelected == i)
                {
                    SetGuiAlpha(0.15f);
                    GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[2]);
                }
                if (craftSurvol == i)
                {
                    SetGuiAlpha(0.1f);
                    GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[2]);
                }
            }
        }
        else
        {
            GUI.Label(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), new GUIContent(string.Empty, "sv" + i));
            if (GUI.tooltip == "sv" + i)
                craftNeededSurvol = i;
        }
        SetGuiAlpha(1f);
        Objet objet = null;
        if (type == "gained")
            objet = receipe.gained[0].GetObjet();
        else
            objet = receipe.needed[i].GetObjet();
        if (!objet)
            return;
        Texture2D image = objet.image;
        if ((bool)image)
        {
            if (unavailable)
                GUI.color = new Color32(240, 100, 100, (byte)alpha);
            GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), image);
            GUI.color = Color.white;
        }
        GUI.skin.label.alignment = TextAnchor.UpperRight;
        // Counts are drawn only above 1.
        if (type == "gained" && receipe.gained[0].quantity > 1)
        {
            GUI.Label(new Rect(posSlot.x - 5f, posSlot.y - 5f, sizeCaseR, sizeCaseR), string.Empty + receipe.gained[0].quantity);
        }
        else if (type == "needed")
        {
            int quantity = receipe.needed[i].quantity;
            if (quantity > 1)
                GUI.Label(new Rect(posSlot.x - 5f, posSlot.y - 5f, sizeCaseR, sizeCaseR), string.Empty + quantity);
        }
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
    }

    /// <summary>
    /// Draws one slot: bag slots (ids below 1000, which also index isNewlyAdded), equipment slots
    /// (non-empty key) or the quest log and map (matched by reference). It paints the frame, hotbar
    /// cooldown shade, selection and hover highlights, the empty equipment silhouette, the
    /// wear-tinted icon, durability bar, stack count and hotkey number. Hovering sets caseSurvol
    /// and typeSurvol, and shows the item's book when it has one.
    /// </summary>
    public virtual void DrawCase(int i, Vector2 posSlot, int sizeCaseR, InvSlot caseRecue)
    {
        bool isEquipSlot = default(bool);
        if (caseRecue.equipement != string.Empty)
            isEquipSlot = true;
        if (caseRecue != null)
        {
            if (isEquipSlot || (!isEquipSlot && i < nombreSlotsHotbar))
            {
                SetGuiAlpha(0.4f);
                GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[0]);
            }
            SetGuiAlpha(0.4f);
            if (!RuntimeServices.EqualityOperator(caseRecue, questLogCase) && !RuntimeServices.EqualityOperator(caseRecue, mapCase))
                GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[1]);
            // The cooldown shade covers the part still running from the top: at 60 percent a 64 px
            // slot gets a 25.6 px band.
            if (cooldownPercent != 100 && !isEquipSlot && !RuntimeServices.EqualityOperator(caseRecue, questLogCase) && !RuntimeServices.EqualityOperator(caseRecue, mapCase))
            {
                SetGuiAlpha(0.5f);
                if (i < nombreSlotsHotbar)
                    GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, (float)sizeCaseR / 100f * (float)(100 - cooldownPercent)), squaresTransp[0]);
            }
        }
        if (!RuntimeServices.EqualityOperator(caseRecue, questLogCase) && !RuntimeServices.EqualityOperator(caseRecue, mapCase))
        {
            GUI.DrawTexture(new Rect(posSlot.x, posSlot.y + (float)sizeCaseR, sizeCaseR, 3f), squaresTransp[0]);
            GUI.DrawTexture(new Rect(posSlot.x + (float)sizeCaseR, posSlot.y, 3f, sizeCaseR + 3), squaresTransp[0]);
        }
        // Clearing GUI.tooltip first means the check below reads only this slot's label.
        GUI.tooltip = string.Empty;
        GUI.Label(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), new GUIContent(string.Empty, "sv" + i));
        if (GUI.tooltip == "sv" + i)
        {
            caseSurvol = i;
            if ((bool)caseRecue.objet && caseRecue.objet.text.enabled)
                DisplayBook(caseRecue.objet.text);
            else
                textToDisplay = null;
            if (RuntimeServices.EqualityOperator(caseRecue, questLogCase) || RuntimeServices.EqualityOperator(caseRecue, mapCase))
                typeSurvol = 3;
            else if (caseRecue.equipement == string.Empty)
                typeSurvol = 0;
            else
                typeSurvol = 1;
        }
        if (caseSelected == i || caseSurvol == i)
        {
            if (!isEquipSlot && caseSelected == i && !RuntimeServices.EqualityOperator(caseRecue, questLogCase) && !RuntimeServices.EqualityOperator(caseRecue, mapCase))
            {
                SetGuiAlpha(0.15f);
                GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[2]);
            }
            if (caseSurvol == i && ((!isEquipSlot && (typeSurvol == 0 || typeSurvol == 3)) || (isEquipSlot && typeSurvol == 1)))
            {
                SetGuiAlpha(0.1f);
                GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), squaresTransp[2]);
            }
        }
        SetGuiAlpha(1f);
        if (caseRecue != null)
        {
            SetGuiAlpha(0.5f);
            // An empty equipment slot shows its silhouette, enlarged and tinted when the hovered
            // bag item fits that slot.
            if (isEquipSlot && !equipement[i].go)
            {
                if (typeSurvol == 0 && caseSurvol != -1 && (bool)inventaire[caseSurvol].objet && EquipementTypeEstEnSurvol(inventaire[caseSurvol].objet.objetType, i))
                {
                    GUI.color = new Color(0.8f, 0.8f, 1f, 0.8f);
                    GUI.DrawTexture(new Rect(posSlot.x - 5f, posSlot.y - 5f, sizeCaseR + 10, sizeCaseR + 10), imageEquip[i]);
                    GUI.color = new Color(1f, 1f, 1f, 0.5f);
                }
                else
                    GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), imageEquip[i]);
            }
            SetGuiAlpha(1f);
            Objet objet = caseRecue.objet;
            if ((bool)objet)
            {
                float durabilityPercent = objet.durability.x / objet.durability.y * 100f;
                Texture2D image = objet.image;
                // The "new" marker is narrowed by a sixteenth when a durability bar is drawn
                // beside it.
                if (i < 1000 && isNewlyAdded[i] && i >= nombreSlotsHotbar)
                {
                    if (!(durabilityPercent >= 100) && !(objet.durability.y <= 0))
                        GUI.BeginGroup(new Rect(posSlot.x, posSlot.y, sizeCaseR - sizeCaseR / 16, sizeCaseR));
                    else
                        GUI.BeginGroup(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR));
                    GUI.DrawTexture(new Rect(0f, 0f, sizeCaseR, sizeCaseR), newItemTexture);
                    GUI.EndGroup();
                }
                if ((bool)image)
                {
                    // The icon is tinted red when worn below 10 percent, or down to 2 points or
                    // fewer.
                    if ((durabilityPercent <= 10 || !(objet.durability.x > 2)) && objet.durability.y != 0 && objet.durability.x != objet.durability.y)
                    {
                        GUI.color = new Color(1f, 0.3f, 0.3f);
                    }
                    if (caseEnMain == i && ((caseRecue.equipement != string.Empty && typeMain == 1) || (caseRecue.equipement == string.Empty && typeMain == 0)))
                    {
                        SetGuiAlpha(0.5f);
                    }
                    GUI.DrawTexture(new Rect(posSlot.x, posSlot.y, sizeCaseR, sizeCaseR), image);
                    GUI.color = new Color(1f, 1f, 1f);
                }
                if (!(objet.durability.y <= 0) && objet.durability.x != objet.durability.y)
                {
                    SetGuiAlpha(0.4f);
                    int width = 5;
                    // Durability bar on the right edge, filled from the top in proportion: 30 of
                    // 40 fills 48 of 64 px.
                    GUI.DrawTexture(new Rect(posSlot.x + (float)sizeCaseR - (float)width, posSlot.y, width, sizeCaseR), squares[0]);
                    SetGuiAlpha(0.7f);
                    GUI.DrawTexture(new Rect(posSlot.x + (float)sizeCaseR - (float)width, posSlot.y, width, (float)sizeCaseR / 100f * durabilityPercent), squares[1]);
                    SetGuiAlpha(1f);
                }
                if (caseRecue.quantity > 1)
                {
                    GUI.skin.label.alignment = TextAnchor.UpperRight;
                    GUI.Label(new Rect(posSlot.x - 5f, posSlot.y - 5f, sizeCaseR, sizeCaseR), string.Empty + caseRecue.quantity);
                    GUI.skin.label.alignment = TextAnchor.LowerLeft;
                }
            }
        }
        if (!isEquipSlot)
        {
            SetGuiAlpha(0.2f);
            if (i < nombreSlotsHotbar && !RuntimeServices.EqualityOperator(caseRecue, questLogCase) && !RuntimeServices.EqualityOperator(caseRecue, mapCase))
            {
                // Hotkey labels 1 to 9, then 0 for slot 9.
                if (i == 9)
                    GUI.Label(new Rect(posSlot.x + 4f, posSlot.y, sizeCaseR, sizeCaseR), "0");
                else
                    GUI.Label(new Rect(posSlot.x + 4f, posSlot.y, sizeCaseR, sizeCaseR), string.Empty + (i + 1));
            }
            SetGuiAlpha(1f);
        }
    }

    /// <summary>
    /// Sorts bag slots by type order, then groups identical items. The hotbar is left untouched,
    /// and gold goes to the last slots.
    /// </summary>
    public virtual void Autosort()
    {
        sAudioPlayer.PlaySound("PickUp");
        UnityScript.Lang.Array sorted = new UnityScript.Lang.Array();
        UnityScript.Lang.Array golds = new UnityScript.Lang.Array();
        // Each entry is an ObjetType value, and its position is the rank of that group. If
        // ObjetType's count no longer matches, an error is logged and the enum's own values are
        // used in order.
        int[] presetOrder = new int[10]
        {
            1,
            2,
            3,
            8,
            4,
            9,
            5,
            6,
            7,
            0
        };
        int typeCount = Enum.GetValues(typeof(ObjetType)).Length;
        if (presetOrder.Length != typeCount)
        {
            Debug.LogError("Autosort (Inventory) uses an outdated order list to sort inventory");
            presetOrder = (int[])Enum.GetValues(typeof(ObjetType));
        }
        // For each type in rank order, collects the bag slots of that type. Gold is set aside on
        // the first pass only and skipped on later ones.
        for (int i = 0; i < typeCount; i++)
        {
            UnityScript.Lang.Array ofType = new UnityScript.Lang.Array();
            for (int j = nombreSlotsHotbar; j < inventaire.Length; j++)
            {
                int itemType = -1;
                if ((bool)inventaire[j].objet)
                {
                    if (inventaire[j].objet.nameSystem == "gold")
                    {
                        if (i == 0)
                            golds.push(inventaire[j]);
                        continue;
                    }
                    itemType = (int)inventaire[j].objet.objetType;
                    if (itemType == presetOrder[i])
                        ofType.push(inventaire[j]);
                }
            }
            // Grouping by name runs three times in a row.
            for (int k = 0; k < 3; k++)
                ofType = SortArray(ofType, "ByName");
            sorted = sorted.Concat(ofType);
        }
        // Sorted slots are written back after the hotbar, the rest are replaced by empty slots,
        // and gold slots go into the last slots counting back from the end.
        for (int i = 0; i < sorted.length; i++)
        {
            inventaire[nombreSlotsHotbar + i] = (InvSlot)RuntimeServices.Coerce(sorted[i], typeof(InvSlot));
        }
        for (int i = nombreSlotsHotbar + sorted.length; i < inventaire.Length; i++)
        {
            inventaire[i] = new InvSlot();
        }
        for (int k = 0; k < golds.length; k++)
        {
            inventaire[inventaire.Length - 1 - k] = (InvSlot)golds[k];
        }
    }

    /// <summary>
    /// Builds a reordered list from arr. Each entry not yet placed is appended; then every unplaced
    /// entry whose nameSystem equals that of the output entry at position i is appended too. Each
    /// index is placed once, so the result holds every input entry.
    /// </summary>
    public virtual UnityScript.Lang.Array SortArray(UnityScript.Lang.Array arr, string by)
    {
        UnityScript.Lang.Array grouped = new UnityScript.Lang.Array();
        bool[] taken = new bool[arr.length];
        for (int i = 0; i < arr.length; i++)
        {
            if (!taken[i])
            {
                grouped.push(arr[i]);
                taken[i] = true;
                for (int j = 0; j < arr.length; j++)
                {
                    if (!taken[j] && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(grouped[i], "objet"), "nameSystem"), UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arr[j], "objet"), "nameSystem")))
                    {
                        grouped.push(arr[j]);
                        taken[j] = true;
                    }
                }
            }
        }
        return grouped;
    }

    /// <summary>
    /// True for the wearable types; shields are excluded, so dragging a shield keeps the craft tab
    /// open.
    /// </summary>
    public virtual bool IsEquipment(Objet obj)
    {
        return obj.objetType == ObjetType.Helmet || obj.objetType == ObjetType.Torso || obj.objetType == ObjetType.Shoes || obj.objetType == ObjetType.Pauldron || obj.objetType == ObjetType.Cape;
    }

    /// <summary>
    /// Used for the hover highlight: slot 0 takes Helmet, 1 Torso, 2 and 3 Shoes, 4 Shield, 5 and 6
    /// Pauldron, and 7 Cape.
    /// </summary>
    public virtual bool EquipementTypeEstEnSurvol(ObjetType typeSurvol, int equipementPosition)
    {
        if (equipementPosition == 0 && typeSurvol == ObjetType.Helmet)
            return true;
        if (equipementPosition == 1 && typeSurvol == ObjetType.Torso)
            return true;
        if (equipementPosition == 2 || equipementPosition == 3)
        {
            if (typeSurvol == ObjetType.Shoes)
            {
                return true;
            }
        }
        if (equipementPosition == 4 && typeSurvol == ObjetType.Shield)
            return true;
        if (equipementPosition == 5 || equipementPosition == 6)
        {
            if (typeSurvol == ObjetType.Pauldron)
            {
                return true;
            }
        }
        if (equipementPosition == 7 && typeSurvol == ObjetType.Cape)
            return true;
        return false;
    }

    /// <summary>
    /// Item tooltip. Mode 0 is a hovered bag slot and adds drop and use hints; 1 is the looked-at
    /// object; 2 an equipment slot; 3 a craft cell anchored beside the window. It builds parallel
    /// lists of values, icons and labels, one row per present property, and draws a label column
    /// beside a panel with title, rows and description. Items on sale also get a price box. GUI
    /// label state is saved and restored.
    /// </summary>
    public virtual void Tooltip(Objet sObj, int mode)
    {
        Color textColor = GUI.skin.label.normal.textColor;
        int fontSize = GUI.skin.label.fontSize;
        TextAnchor alignment = GUI.skin.label.alignment;
        Vector2 anchor = default(Vector2);
        if (mode == 3)
            anchor = new Vector2((float)(posEquipWindowX + 220), (float)Screen.height - 68f);
        else
            anchor = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Sale items use the sale textures and others the transparent set; index 2 also shades the
        // description area.
        Texture2D[] backgrounds = new Texture2D[3];
        if (sObj.enVente)
        {
            backgrounds[0] = squaresVente[0];
            backgrounds[1] = backgroundImages[4];
            backgrounds[2] = squaresVente[1];
        }
        else
        {
            backgrounds[0] = squaresTransp[6];
            backgrounds[1] = backgroundImages[3];
            backgrounds[2] = squaresTransp[8];
        }
        UnityScript.Lang.Array values = new UnityScript.Lang.Array();
        UnityScript.Lang.Array icons = new UnityScript.Lang.Array();
        UnityScript.Lang.Array labelsFr = new UnityScript.Lang.Array();
        UnityScript.Lang.Array labelsEn = new UnityScript.Lang.Array();
        // When wear lowers power, a "damaged" row comes first. A fixed base damage of 0 shows as
        // 1, multiplied by multiplicateurDamagesFromProjectile when it is set: 0 with multiplier 3
        // shows 3.
        if (sObj.puissance != sObj.puissanceWithDurability)
        {
            if (sObj.puissanceWithDurability.x == sObj.puissanceWithDurability.y)
                values.push(sObj.puissanceWithDurability.x + string.Empty);
            else
                values.push(sObj.puissanceWithDurability.x + " <> " + sObj.puissanceWithDurability.y);
            icons.push(infosIcon[12]);
            labelsFr.push("Dégâts (abîmée)");
            labelsEn.push("Damages (damaged)");
        }
        if (sObj.puissance.x != 0 || sObj.puissance.y != 0 || sObj.multiplicateurDamagesFromProjectile > 1)
        {
            if (sObj.puissance.x == sObj.puissance.y)
            {
                int damage = (int)sObj.puissance.x;
                if (damage == 0)
                    damage = 1;
                if (sObj.multiplicateurDamagesFromProjectile != 0)
                    values.push(damage * sObj.multiplicateurDamagesFromProjectile + string.Empty);
                else
                    values.push(damage + string.Empty);
            }
            else
                values.push(sObj.puissance.x + " <> " + sObj.puissance.y);
            icons.push(infosIcon[0]);
            if (sObj.puissance == sObj.puissanceWithDurability)
            {
                labelsFr.push("Dégâts");
                labelsEn.push("Damages");
            }
            else
            {
                labelsFr.push("Dégâts (base)");
                labelsEn.push("Damages (base)");
            }
            if (sObj.puissance.x != 0 || sObj.puissance.y != 0)
            {
                values.push(sObj.criticalChance + "% / x" + sObj.criticalBonus);
                icons.push(infosIcon[19]);
                labelsFr.push("Critique (chance / bonus)");
                labelsEn.push("Critical (chance / bonus)");
            }
        }
        if (sObj.valeurArmure != sObj.valeurArmureWithDurability)
        {
            if (sObj.valeurArmureWithDurability.x == sObj.valeurArmureWithDurability.y)
                values.push(sObj.valeurArmureWithDurability.x + string.Empty);
            else
                values.push(sObj.valeurArmureWithDurability.x + " <> " + sObj.valeurArmureWithDurability.y);
            icons.push(infosIcon[17]);
            labelsFr.push("Protection (abîmée)");
            labelsEn.push("Protection (damaged)");
        }
        if (sObj.stunChance > 0)
        {
            values.push(sObj.stunChance + "%");
            icons.push(infosIcon[20]);
            labelsFr.push("Chance d'étourdissement");
            labelsEn.push("Stun chance");
        }
        if (sObj.valeurArmure.x != 0 || sObj.valeurArmure.y != 0)
        {
            if (sObj.valeurArmure.x == sObj.valeurArmure.y)
                values.push(sObj.valeurArmure.x + string.Empty);
            else
                values.push(sObj.valeurArmure.x + " <> " + sObj.valeurArmure.y);
            icons.push(infosIcon[7]);
            if (sObj.valeurArmure == sObj.valeurArmureWithDurability)
            {
                labelsFr.push("Protection");
                labelsEn.push("Protection");
            }
            else
            {
                labelsFr.push("Protection (base)");
                labelsEn.push("Protection (base)");
            }
        }
        if (sObj.percentChanceBlock != 0)
        {
            values.push(sObj.percentChanceBlock + "%");
            icons.push(infosIcon[11]);
            labelsFr.push("Chance de parade");
            labelsEn.push("Parry chance");
        }
        if (sObj.ammo.Length > 0)
        {
            if (sObj.ammo[0].mustBeReloaded)
                values.push(sObj.ammo[0].cur + " / " + sObj.ammo[0].tailleChargeur);
            else
                values.push("1");
            icons.push(sObj.ammo[0].icon);
            labelsFr.push("Munitions");
            labelsEn.push("Ammunitions");
        }
        if (sObj.heal.y > 0)
        {
            if (sObj.heal.x == sObj.heal.y)
                values.push(sObj.heal.x + string.Empty);
            else
                values.push(sObj.heal.x + " <> " + sObj.heal.y);
            icons.push(infosIcon[3]);
            labelsFr.push("Vie récupérée");
            labelsEn.push("Health recovered");
        }
        if (sObj.damageArmor.y > 0)
        {
            if (sObj.damageArmor.x == sObj.damageArmor.y)
                values.push(sObj.damageArmor.x + string.Empty);
            else
                values.push(sObj.damageArmor.x + " <> " + sObj.damageArmor.y);
            icons.push(infosIcon[15]);
            labelsFr.push("Dégats d'armure");
            labelsEn.push("Armor damages");
        }
        if (sObj.armorPenetration.y > 0)
        {
            if (sObj.armorPenetration.x == sObj.armorPenetration.y)
                values.push(sObj.armorPenetration.x + string.Empty);
            else
                values.push(sObj.armorPenetration.x + " <> " + sObj.armorPenetration.y);
            icons.push(infosIcon[16]);
            labelsFr.push("Pénétration d'armure");
            labelsEn.push("Armor penetration");
        }
        if (sObj.rendMana.y > 0)
        {
            if (sObj.rendMana.x == sObj.rendMana.y)
                values.push(sObj.rendMana.x + string.Empty);
            else
                values.push(sObj.rendMana.x + " <> " + sObj.rendMana.y);
            icons.push(infosIcon[4]);
            labelsFr.push("Mana récupérée");
            labelsEn.push("Mana recovered");
        }
        if (sObj.poison.x != 0 || sObj.poison.y != 0)
        {
            if (sObj.poison.x == sObj.poison.y)
                values.push(sObj.poison.x + string.Empty);
            else
                values.push(sObj.poison.x + " <> " + sObj.poison.y);
            icons.push(infosIcon[18]);
            labelsFr.push("Poison");
            labelsEn.push("Poison");
        }
        if (sObj.spell.Length > 0)
        {
            values.push(sObj.spell[0].costMana + string.Empty);
            icons.push(infosIcon[6]);
            labelsFr.push("Mana consommée");
            labelsEn.push("Mana consumed");
        }
        // Reach shows as centimetres beyond 1 unit: 1.75 shows "+ 75cm". Non-weapons at exactly
        // 1.5 are left out.
        if (sObj.porteeCac > 0)
        {
            if (sObj.porteeCac != 1.5f || sObj.objetType == ObjetType.Weapon)
            {
                values.push("+ " + Mathf.RoundToInt((sObj.porteeCac - 1) * 100) + "cm");
                icons.push(infosIcon[9]);
                labelsFr.push("Portée de l'arme");
                labelsEn.push("Weapon range");
            }
        }
        if (sObj.objetType == ObjetType.Conso || sObj.objetType == ObjetType.Weapon)
        {
            values.push(sObj.cooldown + "s");
            icons.push(infosIcon[10]);
            labelsFr.push("Temps entre utilisations");
            labelsEn.push("Cooldown between uses");
        }
        if (sObj.poids > 0 && sObj.objetType != ObjetType.Weapon)
        {
            values.push(sObj.poids + " kg");
            icons.push(infosIcon[8]);
            labelsFr.push("Poids");
            labelsEn.push("Weight");
        }
        if (sObj.reparation > 0)
        {
            values.push(string.Empty + sObj.reparation);
            icons.push(infosIcon[13]);
            labelsFr.push("Capacité de réparation");
            labelsEn.push("Repair ability");
        }
        if (sObj.durability.y > 0)
        {
            values.push(sObj.durability.x + " / " + sObj.durability.y);
            icons.push(infosIcon[1]);
            labelsFr.push("Durabilité");
            labelsEn.push("Durability");
        }
        if (sObj.scrap.Length > 0)
        {
            if (language == 1)
                values.push(sObj.quantityScrap + " débris");
            else if (sObj.quantityScrap > 1)
                values.push(sObj.quantityScrap + " scraps");
            else
                values.push(sObj.quantityScrap + " scrap");
            icons.push(infosIcon[14]);
            labelsFr.push("Possibilité de récup'");
            labelsEn.push("Can be scrapped for :");
        }
        if (sObj.statImproved != null)
        {
            length = sObj.statImproved.Length;
            for (int i = 0; i < length; i++)
            {
                string bonusLabel = "Bonus";
                if (sObj.statImproved[i].bonus < 0)
                    bonusLabel = "Malus";
                values.push(string.Concat(string.Empty, sObj.statImproved[i].bonus));
                string nameStat = sObj.statImproved[i].nameStat;
                if (nameStat == "VIT")
                {
                    icons.push(infosIconStat[5]);
                    labelsFr.push(bonusLabel + ": vitalité");
                    labelsEn.push(bonusLabel + ": vitality");
                }
                else if (nameStat == "FOR")
                {
                    if (language == 1)
                        icons.push(infosIconStat[0]);
                    else
                        icons.push(infosIconStat[4]);
                    labelsFr.push(bonusLabel + ": force");
                    labelsEn.push(bonusLabel + ": strength");
                }
                else if (nameStat == "DEX")
                {
                    icons.push(infosIconStat[1]);
                    labelsFr.push(bonusLabel + ": dextérité");
                    labelsEn.push(bonusLabel + ": dexterity");
                }
                else if (nameStat == "AGI")
                {
                    icons.push(infosIconStat[2]);
                    labelsFr.push(bonusLabel + ": agilité");
                    labelsEn.push(bonusLabel + ": agility");
                }
                else if (nameStat == "MAGIC")
                {
                    icons.push(infosIconStat[3]);
                    labelsFr.push(bonusLabel + ": magie");
                    labelsEn.push(bonusLabel + ": magic");
                }
            }
        }
        // The linked-skill row has no icon, so it is drawn over a faint band.
        if (sObj.skillLinked != SkillEnum.MainsNues && sObj.skillLinkedName[language] != string.Empty)
        {
            values.push(sObj.skillLinkedName[language]);
            icons.push(null);
            labelsFr.push("Compétence liée");
            labelsEn.push("Linked skill");
        }
        // Warning level: 1 (bright red) below 5 percent or at 2 points or fewer, 0 below 10
        // percent, and -1 for items at full durability.
        float durabilityPercent = sObj.durability.x / sObj.durability.y * 100f;
        int durabilityWarning = -1;
        if (sObj.durability.x != sObj.durability.y)
        {
            if (durabilityPercent < 5 || !(sObj.durability.x > 2))
            {
                durabilityWarning = 1;
            }
            else if (!(durabilityPercent >= 10))
                durabilityWarning = 0;
        }
        // When sEquipement.CheckWeight fails, the weight row is drawn in red.
        bool tooHeavy = !sEquipement.CheckWeight(sObj);
        // Outside mode 3, an anchor left of 512 px is moved to 220 px whenever there are rows.
        if (mode != 3 && values.length > 0 && !(anchor.x >= 512))
            anchor.x = 220f;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        int titleHeight = 50;
        int descriptionHeight = 50;
        string description = sObj.description[language];
        // Key placeholders in the description are replaced by the bound key names, coloured.
        description = description.Replace("[CInput: Grab items]", "<color=#8ea926>" + cInput.GetText("Grab items") + "</color>");
        description = description.Replace("[CInput: Use item]", "<color=#8ea926>" + cInput.GetText("Use item") + "</color>");
        description = description.Replace("[CInput: Use]", "<color=#8ea926>" + cInput.GetText("Use") + "</color>");
        // Descriptions longer than 82 characters get a 65 px area instead of 50.
        if (description.Length > 82)
            descriptionHeight = 65;
        // Height is 50 for the title, 50 for the description and 32 per row; four rows give 228
        // px.
        Vector2 size = new Vector2(270f, titleHeight + descriptionHeight + 32 * values.length);
        // Mode 1 position: left of the screen centre, bottom right while the window is open, or
        // bottom centre while a book is shown, never left of 0.
        Vector2 lookAtPos = new Vector2(sw / 2f - size.x - 70f, sh / 2f - size.y / 2f);
        if (displayed)
            lookAtPos = new Vector2(sw - size.x, sh - size.y);
        else if (textToDisplay != null)
            lookAtPos = new Vector2(sw / 2f - size.x / 2f, sh - size.y - 15f);
        if (!(lookAtPos.x >= 0))
            lookAtPos.x = 0f;
        int shiftX = 0;
        Rect rect = new Rect(anchor.x, sh - anchor.y, size.x, size.y);
        // shiftX is the overflow past the right edge as a negative number, moving both groups
        // left.
        if (!(sw - (rect.x + rect.width) >= 0f))
            shiftX += (int)(sw - (rect.x + rect.width));
        if (mode == 1)
            GUI.BeginGroup(new Rect(lookAtPos.x - size.x + 15f, lookAtPos.y + (float)titleHeight, size.x, size.y));
        else if (mode == 3)
            GUI.BeginGroup(new Rect(shiftX + anchor.x + size.x - 15f, sh - anchor.y + (float)titleHeight, size.x, size.y));
        else
            GUI.BeginGroup(new Rect(shiftX + anchor.x - size.x + 15f, sh - anchor.y + (float)titleHeight, size.x, size.y));
        length = values.length;
        for (int i = 0; i < length; i++)
        {
            SetGuiAlpha(0.8f);
            GUI.DrawTexture(new Rect(37f, 2 + i * 32, size.x - 64f, 30f), backgrounds[0]);
            SetGuiAlpha(1f);
            GUI.skin.label.fontSize = 15;
            if (language == 1)
                UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[2]
                {
                    new Rect(37f, i * 32, size.x - 64f, 32f),
                    labelsFr[i]
                }, typeof(MonoBehaviour));
            else
                UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[2]
                {
                    new Rect(37f, i * 32, size.x - 64f, 32f),
                    labelsEn[i]
                }, typeof(MonoBehaviour));
        }
        GUI.skin.label.fontSize = 18;
        GUI.EndGroup();
        if (mode == 0 || mode == 2 || mode == 3)
            GUI.BeginGroup(new Rect(shiftX + anchor.x, sh - anchor.y, size.x, size.y));
        else
            GUI.BeginGroup(new Rect(lookAtPos.x, lookAtPos.y, size.x, size.y));
        SetGuiAlpha(0.8f);
        GUI.DrawTexture(new Rect(0f, 0f, size.x, size.y), backgrounds[0]);
        int lineCount = values.length;
        if (lineCount == 0)
            backgrounds[2] = backgrounds[0];
        SetGuiAlpha(0.7f);
        GUI.DrawTexture(new Rect(0f, 0f, size.x, titleHeight), backgrounds[1]);
        SetGuiAlpha(0.3f);
        GUI.DrawTexture(new Rect(0f, size.y - (float)descriptionHeight, size.x, descriptionHeight), backgrounds[2]);
        SetGuiAlpha(1f);
        GUI.Label(new Rect(5f, -3f, size.x - 10f, titleHeight), sObj.names[language]);
        GUI.skin.label.fontSize = 16;
        GUI.skin.label.normal.textColor = textColor;
        for (int i = 0; i < lineCount; i++)
        {
            GUI.skin.label.normal.textColor = new Color(0.8f, 0.8f, 0.8f);
            GUI.BeginGroup(new Rect(0f, (float)(i * 32 + titleHeight), size.x, 32f));
            // Rows without an icon get a faint full-width band instead.
            if (RuntimeServices.ToBool(icons[i]))
            {
                GUI.DrawTexture(new Rect(5f, 0f, 32f, 32f), (Texture)RuntimeServices.Coerce(icons[i], typeof(Texture)));
            }
            else
            {
                SetGuiAlpha(0.05f);
                GUI.DrawTexture(new Rect(0f, 0f, size.x, 32f), squares[2]);
                SetGuiAlpha(1f);
            }
            if (RuntimeServices.EqualityOperator(icons[i], infosIcon[1]))
            {
                if (durabilityWarning == 1)
                    GUI.skin.label.normal.textColor = new Color(1f, 0.1f, 0.1f);
                else if (durabilityWarning == 0)
                    GUI.skin.label.normal.textColor = new Color(1f, 0.3f, 0.3f);
            }
            // The weight row (when too heavy) and both "damaged" rows are drawn in red.
            if ((tooHeavy && RuntimeServices.EqualityOperator(icons[i], infosIcon[8])) || RuntimeServices.EqualityOperator(icons[i], infosIcon[12]) || RuntimeServices.EqualityOperator(icons[i], infosIcon[17]))
                GUI.skin.label.normal.textColor = new Color(1f, 0.15f, 0.15f);
            UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[2]
            {
                new Rect(37f, -3f, size.x - 64f, 32f),
                values[i]
            }, typeof(MonoBehaviour));
            GUI.EndGroup();
        }
        GUI.skin.label.fontSize = 15;
        GUI.skin.label.normal.textColor = textColor;
        GUI.Label(new Rect(5f, size.y - (float)descriptionHeight - 3f, size.x - 10f, descriptionHeight), description);
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        GUI.EndGroup();
        // Price box for items on sale, shown while the window is closed, no book is shown and
        // quantityGiven is positive. Affordability compares the bag's gold count with
        // valeurMarchande.
        if (sObj.enVente && !displayed && textToDisplay == null && sObj.quantityGiven > 0)
        {
            bool canAfford = CountItems("gold") >= sObj.valeurMarchande;
            int rowHeight = 30;
            Vector2 buySize = new Vector2(74f, 64f + 2f * (float)rowHeight);
            Vector2 buyPos = new Vector2(sw / 2f + buySize.x + 70f, sh / 2f - buySize.y / 2f);
            SetGuiAlpha(0.8f);
            if (canAfford)
                GUI.DrawTexture(new Rect(buyPos.x, buyPos.y, buySize.x, buySize.y), backgrounds[0]);
            else
                GUI.DrawTexture(new Rect(buyPos.x, buyPos.y, buySize.x, buySize.y), squaresVente[2]);
            GUI.DrawTexture(new Rect(buyPos.x + 5f, buyPos.y + (float)rowHeight, 64f, 64f), goldIcon);
            SetGuiAlpha(0.3f);
            if (canAfford)
            {
                GUI.DrawTexture(new Rect(buyPos.x, buyPos.y, buySize.x, rowHeight), backgrounds[2]);
                GUI.DrawTexture(new Rect(buyPos.x, buyPos.y + buySize.y - (float)rowHeight, buySize.x, rowHeight), backgrounds[2]);
            }
            else
            {
                GUI.DrawTexture(new Rect(buyPos.x, buyPos.y, buySize.x, rowHeight), squaresVente[3]);
                GUI.DrawTexture(new Rect(buyPos.x, buyPos.y + buySize.y - (float)rowHeight, buySize.x, rowHeight), squaresVente[3]);
            }
            SetGuiAlpha(1f);
            if (language == 1)
                GUI.Label(new Rect(buyPos.x, buyPos.y, buySize.x, rowHeight), "Achat");
            else
                GUI.Label(new Rect(buyPos.x, buyPos.y, buySize.x, rowHeight), "Buy");
            if (!canAfford)
                GUI.skin.label.normal.textColor = new Color(1f, 0.1f, 0.1f);
            GUI.Label(new Rect(buyPos.x, buyPos.y + buySize.y - (float)rowHeight, buySize.x, rowHeight), string.Empty + sObj.valeurMarchande);
            GUI.skin.label.normal.textColor = textColor;
        }
        // Mode 0 adds the drop key hint, plus the use key hint for consumables.
        if (mode == 0)
        {
            Vector2 hintPos = new Vector2(anchor.x + shiftX, sh - anchor.y + size.y);
            float hintWidth = size.x / 2f;
            SetGuiAlpha(0.7f);
            GUI.DrawTexture(new Rect(hintPos.x, hintPos.y, hintWidth, 30f), squaresTransp[7]);
            if (sObj.objetType == ObjetType.Conso)
            {
                GUI.DrawTexture(new Rect(hintPos.x + hintWidth - 2f, hintPos.y, 4f, 30f), squaresTransp[8]);
                GUI.DrawTexture(new Rect(hintPos.x + hintWidth, hintPos.y, hintWidth, 30f), squaresTransp[7]);
            }
            SetGuiAlpha(1f);
            if (language == 1)
            {
                GUI.Label(new Rect(hintPos.x, hintPos.y - 3f, hintWidth, 30f), cInput.GetText("Drop items") + " : Lâcher");
                if (sObj.objetType == ObjetType.Conso)
                    GUI.Label(new Rect(hintPos.x + hintWidth, hintPos.y - 3f, hintWidth, 32f), cInput.GetText("Use") + " : Utiliser");
            }
            else
            {
                GUI.Label(new Rect(hintPos.x, hintPos.y - 3f, hintWidth, 30f), cInput.GetText("Drop items") + " : Drop");
                if (sObj.objetType == ObjetType.Conso)
                    GUI.Label(new Rect(hintPos.x + hintWidth, hintPos.y - 3f, hintWidth, 32f), cInput.GetText("Use") + " : Use");
            }
        }
        GUI.skin.label.alignment = alignment;
        GUI.skin.label.fontSize = fontSize;
        GUI.skin.label.normal.textColor = textColor;
    }

    /// <summary>
    /// Draws the current book page at the left edge, centred vertically. It uses the page's own
    /// texture, or the cover (the French one when available and chosen), and adds a page counter. A
    /// "[Title] " line becomes a heading in the top fifth, and "[Center] " centres the body. Paging
    /// hints follow. Alpha comes from textDisplayAlpha.
    /// </summary>
    public virtual void Text()
    {
        SetGuiAlpha(textDisplayAlpha);
        GUISkin skin = GUI.skin;
        if ((bool)textToDisplay.skin)
            GUI.skin = textToDisplay.skin;
        int fontSize = GUI.skin.label.fontSize;
        GUI.skin.label.fontSize = textToDisplay.fontSize;
        string[] pages = textToDisplay.textEn;
        if (language == 1)
            pages = textToDisplay.textFr;
        if (pages == null)
            return;
        Vector2 pageSize = textToDisplay.sizePages;
        // A zero page size falls back to 600x600.
        if (pageSize == Vector2.zero)
            pageSize = new Vector2(600f, 600f);
        Vector2 padding = textToDisplay.padding;
        Vector2 bookPos = new Vector2(15f, sh / 2f - pageSize.y / 2f);
        Vector2 textSize = new Vector2(pageSize.x - 2f * padding.x, pageSize.y - 2f * padding.y);
        bool hasTitle = default(bool);
        length = pages.Length;
        GUI.BeginGroup(new Rect(bookPos.x, bookPos.y, pageSize.x, pageSize.y));
        // A per-page texture is used when one exists for this page number; otherwise the cover is
        // drawn.
        if (textToDisplay.texturesPages.Length >= textPageNum && (bool)textToDisplay.texturesPages[textPageNum - 1])
            GUI.DrawTexture(new Rect(0f, 0f, pageSize.x, pageSize.y), textToDisplay.texturesPages[textPageNum - 1]);
        else if ((bool)textToDisplay.texture)
            if (language == 1 && (bool)textToDisplay.textureFr)
                GUI.DrawTexture(new Rect(0f, 0f, pageSize.x, pageSize.y), textToDisplay.textureFr);
            else
                GUI.DrawTexture(new Rect(0f, 0f, pageSize.x, pageSize.y), textToDisplay.texture);
        if ((length > 2 && hasTitle) || (length > 1 && !hasTitle))
            GUI.Label(new Rect(padding.x, 6f, textSize.x, 40f), string.Empty + textPageNum + " / " + length, new GUIStyle("NbPage"));
        int pageIndex = 0;
        while (pageIndex < length)
        {
            TextAnchor alignment;
            if (textPageNum == pageIndex + 1)
            {
                hasTitle = false;
                alignment = GUI.skin.label.alignment;
                Color normal = GUI.skin.label.normal.textColor;
                string pageText = pages[pageIndex];
                // Lines are split on newline. A "[Title] " line is drawn as the heading and
                // removed from the body text.
                string[] lines = pageText.Split("\n"[0]);
                pageText = string.Empty;
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Contains("[Title] "))
                    {
                        hasTitle = true;
                        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                        GUI.Label(new Rect(padding.x, padding.y, textSize.x, textSize.y / 5f), lines[i].Replace("[Title] ", string.Empty));
                        GUI.skin.label.alignment = alignment;
                        GUI.skin.label.normal.textColor = normal;
                    }
                    else if (i < lines.Length - 1)
                        pageText = pageText + lines[i] + "\n";
                    else
                        pageText += lines[i];
                }
                if (pageText.Contains("[Center] "))
                {
                    pageText = pageText.Replace("[Center] ", string.Empty);
                    GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                }
                // With a title, the body starts a fifth of the text area lower.
                if (hasTitle)
                    GUI.Label(new Rect(padding.x, padding.y + textSize.y / 5f, textSize.x, textSize.y - textSize.y / 5f), pageText);
                else
                    GUI.Label(new Rect(padding.x, padding.y, textSize.x, textSize.y), pageText);
                GUI.skin.label.alignment = alignment;
                GUI.skin.label.normal.textColor = normal;
            }
            pageIndex++;
        }
        GUI.EndGroup();
        SetGuiAlpha(0.5f);
        GUI.skin.label.fontSize = fontSize;
        GUI.skin = skinStats;
        bookPos.x += 15f;
        Vector2 hintSize = new Vector2(pageSize.x / 2f - 15f, 45f);
        int hintY = (int)(bookPos.y + pageSize.y);
        // Paging hints and arrows appear only for books with more than one page, and only in the
        // directions still open.
        if (length > 1)
        {
            string nextHint = cInput.GetText("Next item");
            string previousHint = cInput.GetText("Previous item");
            int arrowSize = 32;
            if (language == 1)
            {
                nextHint += " : Page suivante";
                previousHint += " : Page précédente";
            }
            else
            {
                nextHint += " : Next page";
                previousHint += " : Previous page";
            }
            if (textPageNum > 1)
            {
                GUI.Label(new Rect(bookPos.x, (float)hintY, hintSize.x, hintSize.y), previousHint);
                GUI.DrawTexture(new Rect(bookPos.x + 15f, hintY - arrowSize - 25, arrowSize, arrowSize), flechesLivre[0]);
            }
            if (textPageNum < length)
            {
                GUI.skin.label.alignment = TextAnchor.MiddleRight;
                GUI.Label(new Rect(bookPos.x + hintSize.x, (float)hintY, hintSize.x, hintSize.y), nextHint);
                GUI.DrawTexture(new Rect(bookPos.x + pageSize.x - (float)arrowSize - 48f, hintY - arrowSize - 25, arrowSize, arrowSize), flechesLivre[1]);
            }
            GUI.skin.label.alignment = TextAnchor.MiddleLeft;
        }
        GUI.skin = skin;
    }

    public virtual void TooltipLanguage(string txtEng, string txtFr)
    {
        TooltipLanguage(txtEng, txtFr, Vector2.zero);
    }

    public virtual void TooltipLanguage(string txtEng, string txtFr, Vector2 sizeAdded)
    {
        if (language == 1)
            Tooltip(txtFr, sizeAdded);
        else
            Tooltip(txtEng, sizeAdded);
    }

    /// <summary>
    /// Empty text draws nothing, and multi-line text gets 14 px more height.
    /// </summary>
    public virtual void Tooltip(string text, Vector2 sizeAdded)
    {
        if (string.IsNullOrEmpty(text))
            return;
        if (text.Contains("\n"))
            sizeAdded.y += 14f;
        UnityScript.Lang.Array lines = new UnityScript.Lang.Array();
        lines.push(text);
        Tooltip(lines, -1, -1, sizeAdded);
    }

    /// <summary>
    /// Generic tooltip beside the mouse, shifted left to stay on screen. Each entry gets a 70 px
    /// row plus its share of sizeAdded.y. With progressionStats of 0 or more, a progress bar is
    /// added: in a 250 px box, 30 of 60 fills 115 px.
    /// </summary>
    public virtual void Tooltip(UnityScript.Lang.Array text, int progressionStats, int maxStat, Vector2 sizeAdded)
    {
        Vector2 mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        int fontSize = GUI.skin.label.fontSize;
        int length = text.length;
        int lineHeight = (int)(70f + sizeAdded.y / (float)length);
        Color textColor = GUI.skin.label.normal.textColor;
        TextAnchor alignment = GUI.skin.label.alignment;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        Vector2 size = new Vector2(250f + sizeAdded.x, (float)(lineHeight * text.length));
        if (progressionStats > -1)
            size.y += 50f;
        Rect rect = new Rect(mouse.x + 32f, sh - mouse.y, size.x, size.y);
        if (!(rect.x + rect.width <= (float)Screen.width))
            rect.x = Screen.width - rect.width;
        GUI.DrawTexture(new Rect(rect.x - 5f, rect.y - 5f, rect.width + 10f, rect.height + 10f), squaresTransp[11]);
        GUI.BeginGroup(rect);
        GUI.DrawTexture(new Rect(0f, 0f, size.x, size.y), squaresTransp[12]);
        GUI.skin.label.fontSize = 16;
        GUI.skin.label.normal.textColor = textColor;
        int line;
        for (line = 0; line < length; line++)
        {
            GUI.skin.label.normal.textColor = new Color(0.8f, 0.8f, 0.8f);
            GUI.BeginGroup(new Rect(0f, (float)(line * lineHeight), size.x, (float)lineHeight));
            UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[2]
            {
                new Rect(5f, -3f, size.x - 10f, lineHeight),
                text[line]
            }, typeof(MonoBehaviour));
            GUI.EndGroup();
        }
        if (progressionStats > -1)
        {
            GUI.DrawTexture(new Rect(10f, line * lineHeight + 15, size.x - 20f, 25f), squaresTransp[7]);
            GUI.DrawTexture(new Rect(10f, line * lineHeight + 15, (size.x - 20f) / (float)maxStat * (float)progressionStats, 25f), squaresTransp[9]);
            GUI.Label(new Rect(5f, line * lineHeight, size.x - 10f, 50f), string.Empty + progressionStats + " / " + maxStat);
        }
        GUI.EndGroup();
        GUI.skin.label.alignment = alignment;
        GUI.skin.label.fontSize = fontSize;
        GUI.skin.label.normal.textColor = textColor;
    }

    /// <summary>
    /// Opens or closes the player's window. It syncs both open flags, renders the preview camera
    /// only while open, and hides any book. Closing cancels drag and hover and clears the new-item
    /// markers. Opening calls Exit on the Crochetage component and refreshes craft availability.
    /// The cursor follows the open state.
    /// </summary>
    public virtual void OpenClose(bool state)
    {
        language = PlayerPrefs.GetInt("Language", 0);
        displayed = state;
        localDisplayed = state;
        camChar.enabled = state;
        textToDisplay = null;
        sAudioPlayer.PlaySound("ChangeSlot");
        if (!state)
        {
            caseEnMain = -1;
            caseSurvol = -1;
            AddToNewObjects(-1);
            typeSurvol = 0;
        }
        else
        {
            ((Crochetage)GetComponent(typeof(Crochetage))).Exit();
            UpdateCraft();
        }
        sMainMenu.ShowCursor(displayed);
        if (PlayerPrefs.GetInt("ForceCursorDisplay", 0) == 1)
            sMainMenu.cursorIsDisplayed = displayed;
    }

    /// <summary>
    /// Records what is looked at. A readable object's book is shown at once while the window is
    /// closed; otherwise any book is hidden. Some specific book names report progress to MainMenu
    /// with indexes 0 to 6.
    /// </summary>
    public virtual void GetLookAtInfos(Objet lookAtObjetR, string lookAtNameR, string lookAtDescR)
    {
        lookAtObjet = lookAtObjetR;
        lookAtName = lookAtNameR;
        lookAtDescription = lookAtDescR;
        textToDisplay = null;
        lastBook = null;
        if (!lookAtObjet)
            return;
        if (!displayed && lookAtObjet.text.enabled)
            DisplayBook(lookAtObjet.text);
        else
        {
            textToDisplay = null;
            textDisplayAlpha = 0f;
        }
        string nameSystem = lookAtObjet.nameSystem;
        if (nameSystem == "Book_Calandrier")
            sMainMenu.ProgressHF(1, 0);
        else if (nameSystem == "Book_DonjonsEtSanglions")
            sMainMenu.ProgressHF(1, 1);
        else if (nameSystem == "Book_LireDontVousEtesHero")
            sMainMenu.ProgressHF(1, 2);
        else if (nameSystem == "Book_MagesEtHommes")
            sMainMenu.ProgressHF(1, 3);
        else if (nameSystem == "Book_MightyLance")
            sMainMenu.ProgressHF(1, 4);
        else if (nameSystem == "Book_PetitBonhomme")
            sMainMenu.ProgressHF(1, 5);
        else if (nameSystem == "Book_PhilosophieVol1")
            sMainMenu.ProgressHF(1, 6);
    }

    /// <summary>
    /// Shows a book from its saved page, replacing "[PlayerName]" with the profile name in both
    /// languages. The replacement is written into the book's arrays, so later calls find nothing to
    /// replace.
    /// </summary>
    public virtual void DisplayBook(Text book)
    {
        textToDisplay = book;
        int pageCount = textToDisplay.textFr.Length;
        for (int i = 0; i < pageCount; i++)
        {
            textToDisplay.textFr[i] = textToDisplay.textFr[i].Replace("[PlayerName]", sStats.profileName);
        }
        pageCount = textToDisplay.textEn.Length;
        for (int i = 0; i < pageCount; i++)
        {
            textToDisplay.textEn[i] = textToDisplay.textEn[i].Replace("[PlayerName]", sStats.profileName);
        }
        textPageNum = textToDisplay.pageEnCours;
        lastBook = textToDisplay;
    }

    /// <summary>
    /// Destroys the persistent ingredient copies that each recipe's Init created.
    /// </summary>
    public virtual void OnGameExit()
    {
        for (int i = 0; i < craftReceipes.Length; i++)
        {
            for (int j = 0; j < craftReceipes[i].needed.Length; j++)
                UnityEngine.Object.Destroy(craftReceipes[i].needed[j].inst);
            for (int j = 0; j < craftReceipes[i].gained.Length; j++)
                UnityEngine.Object.Destroy(craftReceipes[i].gained[j].inst);
        }
    }

    /// <summary>
    /// Changes only the alpha of GUI.color, keeping its tint.
    /// </summary>
    private static void SetGuiAlpha(float alpha)
    {
        Color color = GUI.color;
        color.a = alpha;
        GUI.color = color;
    }
}
