/*
 * Holds the attributes, skills, life, mana and status effects of the player or of a creature, and
 * runs combat, death, respawn and the player's HUD. Awake builds the skills and default attribute
 * bases, then StatsUpdated derives mana, life caps, regen intervals and carry weight from the
 * attributes. Start borrows the player's blood, XP and effect prefabs for non-player creatures.
 * Attack rolls power from weapon and skill, applies the target's resistances and criticals, then
 * calls the target's TakeDamage, which applies dodge, parry, armor and poison before lowering life
 * and starting Death at zero. Update ticks poison, stun, healing and regen against named Timer
 * cooldowns, and OnGUI draws only for the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Stats : MonoBehaviour
{
  /// <summary>
  /// Copied from StaticVariables.sArena when Death runs; while true, enemies drop no gear, the
  /// player is not respawned automatically, and OnGUI shows the death banner.
  /// </summary>
  private bool inArena;
  private Emotions sEmotions;
  private AnimatorManager animatorManager;
  private SaveLoad sSaveLoad;
  private Deplacement sDeplacement;
  /// <summary>
  /// Camera component found by its type name; it is only read and written through GetVignetteValue
  /// and SetVignetteValue, which reach its members by string.
  /// </summary>
  private Component sVignetteChromatic;
  private Collider cCollider;
  private Rigidbody rigidB;
  private Timer Timers;
  private Switches sSwitches;
  private AudioPlayer sAudioPlayer;
  private NPC sNPC;
  private Equipement sEquip;
  private Inventory Inventaire;
  /// <summary>
  /// Reusable blood cubes; destroyed entries leave null slots, which CreateBloodCube fills before
  /// it grows the list.
  /// </summary>
  private List<GameObject> bloodPool;
  /// <summary>
  /// XP cubes built once in Start for non-player creatures; DropXP throws them all and then drops
  /// the list.
  /// </summary>
  private List<GameObject> xpPool;
  /// <summary>
  /// Tint last applied to the meshes by TakeDamage: green for poison ticks, red for other hits.
  /// Update fades the renderers back toward white whenever this is not white.
  /// </summary>
  private Color32 colorMesh = new Color32(255, 255, 255, 255);
  public Vector3 initPos;
  public int respawnRotY = -1;
  [HideInInspector]
  public string mapRespawn;
  [HideInInspector]
  public float respawnAmbient;
  /// <summary>
  /// Guards Death so that each death branch runs once; Respawn clears it.
  /// </summary>
  private bool dead;
  /// <summary>
  /// When false, TakeDamage ignores every hit.
  /// </summary>
  public bool actif = true;
  public bool registerInCreaturesList = true;
  [HeaderAttribute("=== Effets ===")]
  public GameObject poisonEffect;
  public GameObject stunEffect;
  public Vector3 stunPositionAdjustment;
  [HideInInspector]
  public GameObject poisonEffectInst;
  [HideInInspector]
  public GameObject stunEffectInst;
  [SpaceAttribute(10)]
  public GUISkin skinNomEnemy;
  private int language;
  /// <summary>
  /// Set by Blink with hasToSave; ManageBlink consumes it once the eyes are fully closed and starts
  /// the save.
  /// </summary>
  private bool hasToSaveDuringBlink;
  private int sh;
  private int sw;
  /// <summary>
  /// Eyelid opening used by OnGUI: 0 draws both black halves over the whole screen, 1 pushes them
  /// fully off screen.
  /// </summary>
  private float ouvertureOeil = 0.01f;
  /// <summary>
  /// Starts true, so the first ManageBlink calls close the eyes from 0.01 to 0 and then reopen
  /// them.
  /// </summary>
  private bool blink = true;
  private float blinkVel1 = 0.2f;
  private float blinkVel2 = 0.2f;
  private float blinkSpeed = 0.05f;
  [HideInInspector]
  public float fogDensity;
  public Texture2D[] squares;
  /// <summary>
  /// Indexed by the language value, so index 1 goes with the French strings used elsewhere when
  /// language is 1.
  /// </summary>
  public string[] enemyName;
  private bool onPlayer;
  /// <summary>
  /// On the player, the Stats last attacked, whose life bar OnGUI draws; Update clears it after the
  /// "DisplayEnemyLife" cooldown or once a killing hit's animation ends.
  /// </summary>
  public Stats lastEnemy;
  /// <summary>
  /// x holds the enemy's current life and y its maximum, copied each frame in Update.
  /// </summary>
  private Vector2 lastEnemyLife;
  private int lastEnemyDamages;
  public Texture2D deathMessageBackgroundTexture;
  public Texture2D[] lifeManaTextures;
  public Texture2D healingOTTexture;
  public Color bloodColor = new Color(1f, 0f, 0f, 1);
  private Material bloodMaterial;
  public GameObject bloodCube;
  public GameObject xpCube;
  private bool notHumanoid;
  private Shader legacyDiffuse;
  /// <summary>
  /// Mirrors the vignette intensity after a hit; TakeDamage sets it to 6 and Update eases the
  /// intensity back to 0, copying it here until it reaches 0.
  /// </summary>
  private float hurtEffect;
  /// <summary>
  /// Seconds of drug effect left, capped at 20 by GetDruggedFor.
  /// </summary>
  private int druggedFor;
  /// <summary>
  /// Poison points left; each second Update deals 1 damage and removes 1 point, and GetPoisoned
  /// caps it at vie.max.
  /// </summary>
  public int poison;
  /// <summary>
  /// Seconds of stun left, counted down once per second in Update.
  /// </summary>
  public int stunnedFor;
  /// <summary>
  /// Heal ticks left; each second Update restores 1 life, if below max, and uses one tick.
  /// </summary>
  public int overTimeHealing;
  [HideInInspector]
  public bool dontDisplayUI;
  [HideInInspector]
  public bool inDialogue;
  [HeaderAttribute("=== Infos generales ===")]
  public int level = 1;
  /// <summary>
  /// With the two fields below, drives the sliding level-up box in Update: the direction flag
  /// chooses between sliding to 100 and back to 0.
  /// </summary>
  private bool displayLevelUp;
  private bool displayLevelUpSens;
  private float displayLevelUpPosY;
  public bool cantDie;
  [HideInInspector]
  public Faction faction;
  /// <summary>
  /// Only read by IncreaseSkill, whose second returned flag is whether this is 0.
  /// </summary>
  public int levelProgression;
  public int ptsStats;
  [HideInInspector]
  public Vector2 valeurArmure;
  [HeaderAttribute("=== On death ===")]
  public Vector2 weaponDurabilityLoss = new Vector2(20, 60);
  public Vector2 equipementDurabilityLoss = new Vector2(20, 99);
  [HeaderAttribute("=== Stats ===")]
  public Stat vie = new Stat();
  public Stat mana = new Stat();
  /// <summary>
  /// Seconds between regen ticks: x for mana, y for life. Both are set by StatsUpdated from magie
  /// and vitality.
  /// </summary>
  public Vector2 manaLifeRegenCD = new Vector2(0, 0);
  [HideInInspector]
  public Vector2 xp = new Vector2(0, 40);
  public Stat vitality = new Stat();
  public Stat force = new Stat();
  public Stat dex = new Stat();
  public Stat agi = new Stat();
  public Stat magie = new Stat();
  public Stat resPoison = new Stat();
  public Resistance[] resistances;
  [HeaderAttribute("=== Skills equipement ===")]
  public Skill sansArmure = new Skill();
  public Skill armureLegere = new Skill();
  public Skill armureIntermediaire = new Skill();
  public Skill armureLourde = new Skill();
  public Skill parade = new Skill();
  public Skill mainsNues = new Skill();
  public Skill lame = new Skill();
  public Skill baton = new Skill();
  public Skill contondant = new Skill();
  public Skill piquant = new Skill();
  public Skill arc = new Skill();
  public Skill gun = new Skill();
  public Skill lancer = new Skill();
  [HeaderAttribute("=== Skills magie ===")]
  public Skill arcane = new Skill();
  public Skill guerison = new Skill();
  [HeaderAttribute("=== Skills divers ===")]
  public Skill reparation = new Skill();
  public Skill acrobatie = new Skill();
  public Skill esquive = new Skill();
  public Skill crochetage = new Skill();
  [HeaderAttribute("=== Divers ===")]
  public float porteeCac = 1;
  [TooltipAttribute("Pour tout ce qui est arraignées, scorpions,...")]
  public bool poisonInMelee;
  /// <summary>
  /// x is the ammo left and y the capacity; OnGUI draws the ammo bar only when y is above 0.
  /// </summary>
  public Vector2 ammos;
  public string switchToAddOnDeath;
  [HideInInspector]
  public bool immuneToLastAttack;
  [HeaderAttribute("=== On death ===")]
  public Trigger[] triggersToEnableOnDeath;
  /// <summary>
  /// Progress from 0 to 100 of the damage-number animation under the enemy bar; -1 means no
  /// animation is running.
  /// </summary>
  private float pourcentAnimEnemyLife = -1;
  [HideInInspector]
  public int lastDamagesRFromPlayer;
  public string profileName = "Default";
  /// <summary>
  /// Damage multiplier for one weapon type; Attack compares typeArme with the third name string
  /// StaticVariables.GetSkillName returns for the weapon's skill.
  /// </summary>
  [System.Serializable]
  public class Resistance
  {
    public string typeArme;
    public float multiplicateurDegats;
    /// <summary>
    /// Only a matching type is scaled. Example: 10 damage with multiplier 0.5 gives 5. With 0.04 it
    /// gives 0.4, which rounds to 0 and is raised to 1. Only a multiplier of exactly 0 yields 0.
    /// </summary>
    public virtual int CalculeDamages(int damages, string typeArmeR)
    {
      float damagesAfterResistance = damages;
      int resistedDamages;
      if (typeArme == typeArmeR)
      {
        if (multiplicateurDegats == 0)
        {
          resistedDamages = 0;
        }
        else
        {
          damagesAfterResistance = damagesAfterResistance * multiplicateurDegats;
          damagesAfterResistance = Mathf.RoundToInt(damagesAfterResistance);
          // Keeps a scaled hit at 1 or more, so only a zero multiplier can make the attack do
          // nothing.
          resistedDamages = damagesAfterResistance > 1 ? (int)damagesAfterResistance : 1;
        }
      }
      else
      {
        resistedDamages = damages;
      }

      return resistedDamages;
    }
  }
  
  /// <summary>
  /// A value with a current amount cur and a cap max, where max is rebuilt by Calcule as bBase plus
  /// bEquip plus the sum of unexpired timed bonuses.
  /// </summary>
  [System.Serializable]
  public class Stat
  {
    public int cur;
    public int max;
    public int bBase = 1;
    public int bEquip;
    public int bProvisoire;
    /// <summary>
    /// Timed bonuses, created lazily; CalculeBonusProv drops expired ones and sums the rest into
    /// bProvisoire.
    /// </summary>
    private List<BonusProvisoire> bProvisoireElement;
    [System.Serializable]
    public class BonusProvisoire
    {
      public int bonus;
      public float startedTime;
      public int duration;
      /// <summary>
      /// Stamps the real time since startup, so durations are real seconds and keep running while
      /// Time.timeScale is 0.
      /// </summary>
      public BonusProvisoire(int b, int dur)
      {
        bonus = b;
        duration = dur;
        startedTime = Time.realtimeSinceStartup;
      }
    }

    public virtual void AddBonusProvisoire(int bonus, int duration)
    {
      if (bProvisoireElement == null)
      {
        bProvisoireElement = new List<BonusProvisoire>();
      }

      bProvisoireElement.Add(new BonusProvisoire(bonus, duration));
    }

    /// <summary>
    /// Rebuilds bProvisoire from scratch on every call, so a bonus stops counting as soon as its
    /// duration has elapsed.
    /// </summary>
    public virtual void CalculeBonusProv()
    {
      bProvisoire = 0;
      if (bProvisoireElement == null)
      {
        bProvisoireElement = new List<BonusProvisoire>();
      }
      else
      {
        for (int i = 0; i < bProvisoireElement.Count; i++)
        {
          if (Time.realtimeSinceStartup - bProvisoireElement[i].startedTime >= bProvisoireElement[i].duration)
          {
            bProvisoireElement.RemoveAt(i);
            // After RemoveAt the next element moves into index i, so i is stepped back so that
            // element is not skipped.
            i--;
          }
          else
          {
            bProvisoire = bProvisoire + bProvisoireElement[i].bonus;
          }
        }
      }
    }

    /// <summary>
    /// Example: bBase 5, bEquip 2 and bProvisoire 1 give max 8; a cur of 10 is cut to 8, and a
    /// negative cur becomes 0.
    /// </summary>
    public virtual void Calcule()
    {
      CalculeBonusProv();
      max = bBase + bEquip + bProvisoire;
      if (cur > max)
      {
        cur = max;
      }

      if (cur < 0)
      {
        cur = 0;
      }
    }

    /// <summary>
    /// Raises the base and the current value by the same amount, then reclamps, so a full stat
    /// stays full.
    /// </summary>
    public virtual void Increase(int amount)
    {
      bBase = bBase + amount;
      cur = cur + amount;
      Calcule();
    }

    public virtual void Max()
    {
      Max(true);
    }

    /// <summary>
    /// With false, the recompute is skipped and cur takes whatever max holds now, including a max
    /// written directly, as StatsUpdated does for vie.
    /// </summary>
    public virtual void Max(bool calcule)
    {
      if (calcule)
      {
        Calcule();
      }

      cur = max;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so Recup(2, 5) adds 2 to 4. Returns false
    /// without change when already full or when rMax is 0.
    /// </summary>
    public virtual bool Recup(int rMin, int rMax)
    {
      Calcule();
      if (cur == max || rMax == 0)
      {
        return false;
      }
      else
      {
        cur = cur + Random.Range(rMin, rMax);
        if (cur > max)
        {
          cur = max;
        }

        return true;
      }
    }

    /// <summary>
    /// Returns false when full or when amount is 0; otherwise adds amount capped at max, so a
    /// negative amount lowers cur and still returns true.
    /// </summary>
    public virtual bool Recup(int amount)
    {
      Calcule();
      if (cur == max || amount == 0)
      {
        return false;
      }
      else
      {
        cur = cur + amount;
        if (cur > max)
        {
          cur = max;
        }

        return true;
      }
    }

    /// <summary>
    /// All or nothing: with cur 3, Cost(5) returns false and takes nothing.
    /// </summary>
    public virtual bool Cost(int amount)
    {
      Calcule();
      if (cur >= amount)
      {
        cur = cur - amount;
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Sets the base, then fills cur to the recomputed max.
    /// </summary>
    public virtual void Init(int rBase)
    {
      bBase = rBase;
      Max();
    }
  }

  /// <summary>
  /// A trained ability: total is base plus bonusMalus plus bmProvisoire, and base can only rise
  /// past the linked Stat's bBase through a forced GainPoint.
  /// </summary>
  [System.Serializable]
  public class Skill
  {
    public string nameEn;
    public string nameFr;
    public Stat statLinked;
    public int @base = 1;
    public int bonusMalus;
    public int bmProvisoire;
    public int total = 1;
    public int progress;
    public int palierProgress;
    public int palierBase;
    public int palierIncreasePerLevel;
    /// <summary>
    /// Links the skill to the attribute that caps it and sets its progress step, then computes
    /// total and palierProgress.
    /// </summary>
    public virtual void Create(string en, string fr, Stat link, int palBase, int palIncr)
    {
      nameEn = en;
      nameFr = fr;
      statLinked = link;
      palierBase = palBase;
      palierIncreasePerLevel = palIncr;
      Calcule();
    }

    /// <summary>
    /// Language 1 in PlayerPrefs selects nameFr; any other value, including the default 0, selects
    /// nameEn.
    /// </summary>
    public virtual string GetName()
    {
      var language = PlayerPrefs.GetInt("Language", 0);
      return language != 1 ? nameEn : nameFr;
    }

    /// <summary>
    /// The uses needed per point grow with base. Example: palierBase 20 and increase 5 with base 1
    /// give 25, and base 2 gives 30.
    /// </summary>
    public virtual void Calcule()
    {
      total = @base + bonusMalus + bmProvisoire;
      palierProgress = palierBase + @base * palierIncreasePerLevel;
    }

    /// <summary>
    /// Each use adds one progress. When progress reaches palierProgress and GainPoint succeeds,
    /// progress restarts at 0; if the stat cap blocks the gain, progress keeps growing past the
    /// step.
    /// </summary>
    public virtual bool Increase()
    {
      Calcule();
      progress++;
      if (progress >= palierProgress && GainPoint(false))
      {
        progress = 0;
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Clamps stored progress to the step first. Without force, base only rises while below
    /// statLinked.bBase: with dex bBase 4, lame stops at base 4.
    /// </summary>
    public virtual bool GainPoint(bool force)
    {
      if (progress > palierProgress)
      {
        progress = palierProgress;
      }

      if (force || @base < statLinked.bBase)
      {
        @base++;
        Calcule();
        return true;
      }
      else
      {
        return false;
      }
    }
  }

  /// <summary>
  /// Draws a half-transparent yellow line from this object to each trigger that will fire on death;
  /// null slots are skipped.
  /// </summary>
  public virtual void OnDrawGizmos()
  {
    if (triggersToEnableOnDeath != null)
    {
      for (var i = 0; i < triggersToEnableOnDeath.Length; i++)
      {
        Gizmos.color = Color.yellow;
        float fadeLineValue = 0.5f;
        Color colorLine = Gizmos.color;
        colorLine.a = fadeLineValue;
        Gizmos.color = colorLine;
        if (triggersToEnableOnDeath[i])
        {
          Gizmos.DrawLine(transform.position, triggersToEnableOnDeath[i].transform.position);
        }
      }
    }
  }

  /// <summary>
  /// Each skill is linked to the attribute that caps it, with its step base and per-level increase;
  /// skills not listed here keep their serialized values.
  /// </summary>
  public virtual void SetSkills()
  {
    sansArmure.Create(StaticVariables.GetSkillName(SkillEnum.SansArmure)[0], StaticVariables.GetSkillName(SkillEnum.SansArmure)[1], agi, 15, 5);
    armureLegere.Create(StaticVariables.GetSkillName(SkillEnum.ArmureLegere)[0], StaticVariables.GetSkillName(SkillEnum.ArmureLegere)[1], agi, 15, 5);
    armureIntermediaire.Create(StaticVariables.GetSkillName(SkillEnum.ArmureIntermediaire)[0], StaticVariables.GetSkillName(SkillEnum.ArmureIntermediaire)[1], force, 15, 5);
    armureLourde.Create(StaticVariables.GetSkillName(SkillEnum.ArmureLourde)[0], StaticVariables.GetSkillName(SkillEnum.ArmureLourde)[1], force, 15, 5);
    parade.Create(StaticVariables.GetSkillName(SkillEnum.Parade)[0], StaticVariables.GetSkillName(SkillEnum.Parade)[1], force, 5, 5);
    mainsNues.Create(StaticVariables.GetSkillName(SkillEnum.MainsNues)[0], StaticVariables.GetSkillName(SkillEnum.MainsNues)[1], agi, 10, 4);
    lame.Create(StaticVariables.GetSkillName(SkillEnum.Lame)[0], StaticVariables.GetSkillName(SkillEnum.Lame)[1], dex, 20, 5);
    contondant.Create(StaticVariables.GetSkillName(SkillEnum.Contondant)[0], StaticVariables.GetSkillName(SkillEnum.Contondant)[1], force, 20, 5);
    piquant.Create(StaticVariables.GetSkillName(SkillEnum.Piquant)[0], StaticVariables.GetSkillName(SkillEnum.Piquant)[1], agi, 20, 5);
    arc.Create(StaticVariables.GetSkillName(SkillEnum.Arc)[0], StaticVariables.GetSkillName(SkillEnum.Arc)[1], dex, 20, 5);
    lancer.Create(StaticVariables.GetSkillName(SkillEnum.Lancer)[0], StaticVariables.GetSkillName(SkillEnum.Lancer)[1], dex, 20, 5);
    arcane.Create(StaticVariables.GetSkillName(SkillEnum.Arcane)[0], StaticVariables.GetSkillName(SkillEnum.Arcane)[1], magie, 20, 5);
    reparation.Create(StaticVariables.GetSkillName(SkillEnum.Reparation)[0], StaticVariables.GetSkillName(SkillEnum.Reparation)[1], dex, 10, 5);
    esquive.Create(StaticVariables.GetSkillName(SkillEnum.Esquive)[0], StaticVariables.GetSkillName(SkillEnum.Esquive)[1], agi, 20, 5);
  }

  /// <summary>
  /// The attribute is chosen by a code string from equipment. An "add" changes bEquip only for
  /// duration -1, while "remove" subtracts regardless of duration. Either way the stat is then
  /// refilled and StatsUpdated runs.
  /// </summary>
  public virtual void ManageBonusStat(string action, string nameStat, int bonus, int duration)
  {
    Stat stat = null;
    // global variables, avec les equipements, j'ai choisi de passer par des strings !!!
    switch (nameStat){
      case "VIT": stat = vitality; break;
      case "FOR": stat = force; break;
      case "DEX": stat = dex; break;
      case "AGI": stat = agi; break;
      case "MAGIC": stat = magie; break;
      default: print("(" + name + ") " + nameStat + " n'existe pas"); break;
    }

    if (action == "add")
    {
      if (duration == -1)
      {
        stat.bEquip = stat.bEquip + bonus;
      }
    }
    else if (action == "remove")
    {
      stat.bEquip = stat.bEquip - bonus;
    }
    else
    {
      print("Error: a bonus action can either be \"add\" or \"remove\", not \"" + action + "\"");
    }

    stat.Calcule();
    stat.cur = stat.max;
    StatsUpdated();
  }

  /// <summary>
  /// Order matters here: components are fetched and attribute bases defaulted before the Max calls
  /// and StatsUpdated, which read them.
  /// </summary>
  public virtual void Awake()
  {
    useGUILayout = false;
    if (registerInCreaturesList)
    {
      StaticVariables.AddCreature(transform);
    }

    // Logs unnamed non-player creatures; the player is allowed to have no name.
    if (enemyName.Length == 0 || enemyName[0] == string.Empty)
    {
      if (tag != "Player")
      {
        print(name + " n'a pas de nom");
      }
    }

    legacyDiffuse = Shader.Find("Legacy Shaders/Diffuse");
    sh = Screen.height;
    sw = Screen.width;
    sEquip = (Equipement)GetComponent(typeof(Equipement));
    Inventaire = (Inventory)GetComponent(typeof(Inventory));
    sEmotions = (Emotions)GetComponent(typeof(Emotions));
    // An attribute base left at 0 in the inspector defaults to 4; vitality has no such default.
    if (force.bBase == 0)
    {
      force.bBase = 4;
    }

    if (dex.bBase == 0)
    {
      dex.bBase = 4;
    }

    if (agi.bBase == 0)
    {
      agi.bBase = 4;
    }

    if (magie.bBase == 0)
    {
      magie.bBase = 4;
    }

    SetSkills();
    sDeplacement = (Deplacement)GetComponent(typeof(Deplacement));
    sSaveLoad = (SaveLoad)GetComponent(typeof(SaveLoad));
    Animator anim = (Animator)GetComponent(typeof(Animator));
    animatorManager = (AnimatorManager)GetComponent(typeof(AnimatorManager));
    if (!animatorManager)
    {
      animatorManager = (AnimatorManager)gameObject.AddComponent(typeof(AnimatorManager));
    }

    cCollider = (Collider)GetComponent(typeof(Collider));
    sAudioPlayer = (AudioPlayer)GetComponent(typeof(AudioPlayer));
    rigidB = (Rigidbody)GetComponent(typeof(Rigidbody));
    language = PlayerPrefs.GetInt("Language", 0);
    // Only the player gets a life base of 30, a Timer, the camera vignette and Switches; other
    // creatures leave Timers null, which turns off their regen in Update.
    if (gameObject.CompareTag("Player"))
    {
      vie.Init(30);
      onPlayer = true;
      faction = Faction.Player;
      Timers = (Timer)GetComponent(typeof(Timer));
      sVignetteChromatic = Camera.main.GetComponent("VignetteAndChromaticAberration");
      sSwitches = (Switches)GetComponent(typeof(Switches));
    }
    else
    {
      // NPCs take their faction and humanoid flag from the NPC component.
      if (GetComponent(typeof(NPC)))
      {
        sNPC = (NPC)GetComponent(typeof(NPC));
        notHumanoid = sNPC.notHumanoid;
        faction = (Faction)sNPC.faction;
      }
    }

    // The starting position is the respawn point until SetRespawnPoint changes it.
    initPos = transform.position;
    vitality.Max();
    force.Max();
    dex.Max();
    agi.Max();
    magie.Max();
    vie.Max();
    mana.Max();
    StatsUpdated();
  }

  /// <summary>
  /// Runs after every Awake. Non-player creatures copy prefabs from the player's Stats, so they
  /// wait 0.1 s when the level has only just loaded.
  /// </summary>
  public virtual IEnumerator Start()
  {
    if (onPlayer)
    {
      SetMaxWeight();
      CreateStatusEffects();
    }
    else
    {
      // parfois ils apparaissent 1er et = pb
      if (Time.timeSinceLevelLoad < 0.1f)
      {
        yield return new WaitForSeconds(0.1f);
      }

      Stats playerStats = (Stats)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats));
      bloodCube = playerStats.bloodCube;
      xpCube = playerStats.xpCube;
      // Must follow the xpCube copy above, because the pool instantiates that prefab.
      CreateXPCubes();
      poisonEffect = playerStats.poisonEffect;
      stunEffect = playerStats.stunEffect;
      CreateStatusEffects();
    }

    // A copy of the prefab's shared material, so setting bloodColor tints only this creature's
    // blood.
    bloodMaterial = new Material(((Renderer)bloodCube.GetComponent(typeof(Renderer))).sharedMaterial);
    bloodMaterial.color = bloodColor;
  }

  // effets de statut
  public virtual void CreateStatusEffects()
  {
    // poison
    poisonEffectInst = (GameObject)MonoBehaviour.Instantiate(poisonEffect);
    // Both effect instances sit at the local origin under this object and stay hidden until a
    // poison or stun turns them on.
    poisonEffectInst.transform.parent = transform;
    poisonEffectInst.transform.localPosition = Vector3.zero;
    poisonEffectInst.SetActive(false);
    // stun
    stunEffectInst = (GameObject)MonoBehaviour.Instantiate(stunEffect);
    stunEffectInst.transform.parent = transform;
    stunEffectInst.transform.localPosition = Vector3.zero;
    // Humanoids with no custom adjustment get the stun effect raised 0.2 units; the adjustment is
    // then added in every case.
    if (!notHumanoid && stunPositionAdjustment == Vector3.zero)
    {
      stunEffectInst.transform.localPosition = new Vector3(stunEffectInst.transform.localPosition.x, stunEffectInst.transform.localPosition.y + 0.2f, stunEffectInst.transform.localPosition.z);
    }

    stunEffectInst.transform.localPosition = stunEffectInst.transform.localPosition + stunPositionAdjustment;
    stunEffectInst.SetActive(false);
  }

  /// <summary>
  /// Tries a public field of that name first, then a property, so the vignette works whichever way
  /// the component exposes the member.
  /// </summary>
  private float GetVignetteValue(string member)
  {
    System.Type vignetteType = sVignetteChromatic.GetType();
    System.Reflection.FieldInfo field = vignetteType.GetField(member);
    if (field != null)
    {
      return System.Convert.ToSingle(field.GetValue(sVignetteChromatic));
    }

    return System.Convert.ToSingle(vignetteType.GetProperty(member).GetValue(sVignetteChromatic, null));
  }

  /// <summary>
  /// Same field-then-property lookup as GetVignetteValue, writing instead of reading.
  /// </summary>
  private void SetVignetteValue(string member, float value)
  {
    System.Type vignetteType = sVignetteChromatic.GetType();
    System.Reflection.FieldInfo field = vignetteType.GetField(member);
    if (field != null)
    {
      field.SetValue(sVignetteChromatic, value);
    }
    else
    {
      vignetteType.GetProperty(member).SetValue(sVignetteChromatic, value, null);
    }
  }

  /// <summary>
  /// Screen size is re-read every frame for OnGUI. The player part drives the HUD animations and
  /// screen effects; the tint fade, poison, stun, heal and regen parts run for every creature.
  /// </summary>
  public virtual void Update()
  {
    sh = Screen.height;
    sw = Screen.width;
    if (onPlayer)
    {
      if (displayLevelUp)
      {
        if (displayLevelUpSens)
        {
          // The box eases toward 100 by 10% of the gap per frame, snaps there when within 1, and
          // after the "LevelUpBox" cooldown of 2 reverses and eases back to 0, where it hides.
          var levelUpDownPos = 100;
          displayLevelUpPosY = Mathf.Lerp(displayLevelUpPosY, levelUpDownPos, 0.1f);
          if (displayLevelUpPosY > levelUpDownPos - 1)
          {
            displayLevelUpPosY = levelUpDownPos;
            if (Timers.Cooldown("LevelUpBox", 2))
            {
              displayLevelUpSens = !displayLevelUpSens;
              Timers.Reset("LevelUpBox");
            }
          }
        }
        else
        {
          displayLevelUpPosY = Mathf.Lerp(displayLevelUpPosY, 0, 0.1f);
          if (displayLevelUpPosY < 1)
          {
            displayLevelUpPosY = 0;
            if (Timers.Cooldown("LevelUpBox", 2))
            {
              displayLevelUpSens = !displayLevelUpSens;
              displayLevelUp = false;
            }
          }
        }
      }

      // Eases toward 101 so it passes 100 and stops; at that point an enemy left with no life is
      // dropped from the bar.
      if (pourcentAnimEnemyLife > -1)
      {
        pourcentAnimEnemyLife = Mathf.Lerp(pourcentAnimEnemyLife, 101, 0.05f);
        if (pourcentAnimEnemyLife > 100)
        {
          pourcentAnimEnemyLife = -1;
          if (lastEnemyLife.x <= 0)
          {
            lastEnemy = null;
          }
        }
      }

      // Skipped once the density equals the target exactly, which stops the per-frame write.
      if (fogDensity != RenderSettings.fogDensity)
      {
        RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, fogDensity, 0.01f);
      }

      // A new ManageBlink coroutine is started every player frame; each one advances the eyelid a
      // step.
      StartCoroutine(ManageBlink());
      // drug
      if (druggedFor > 0)
      {
        // Ticks one second off the drug, and at 0 GetDruggedFor(-1) clears every vignette setting.
        if (Timers.AutomaticCooldown("Drug", 1))
        {
          druggedFor--;
          if (druggedFor <= 0)
          {
            GetDruggedFor(-1);
          }
        }
        // diminution du bazar
        if (druggedFor < 2)
        {
          // During the last second the chromatic aberration fades toward 0 by 5% per frame.
          SetVignetteValue("chromaticAberration", Mathf.Lerp(GetVignetteValue("chromaticAberration"), 0, 0.05f));
        }
      }

      // coup pris
      if (hurtEffect > 0)
      {
        // Fades the hit vignette by 1% per frame and copies the value back, so this stops once the
        // intensity reaches 0.
        SetVignetteValue("intensity", Mathf.Lerp(GetVignetteValue("intensity"), 0, 0.01f));
        hurtEffect = GetVignetteValue("intensity");
      }

      // life bar
      if (lastEnemy && lastEnemy != this)
      {
        // The enemy bar stays up while the "DisplayEnemyLife" cooldown of 7 has not passed;
        // otherwise the enemy's life, damage and name are refreshed every frame.
        if (Timers.Cooldown("DisplayEnemyLife", 7, false) && Timers.Cooldown("LookAtMob", 0.2f))
        {
          lastEnemy = null;
        }
        else
        {
          lastEnemyLife.x = lastEnemy.vie.cur;
          lastEnemyDamages = lastEnemy.lastDamagesRFromPlayer;
          lastEnemyLife.y = lastEnemy.vie.max;
          enemyName = lastEnemy.enemyName;
        }
      }
    }

    // rendre les vues normales au bout d'un certain temps pr les mesh
    if ((Color)colorMesh != new Color(1, 1, 1))
    {
      // Once any hit has set colorMesh, this runs every frame, easing each textured renderer's
      // color back to white at 3 times deltaTime.
      var plopModel = (gameObject.GetComponentsInChildren(typeof(Transform)));
      foreach (Transform child in plopModel)
      {
        var rendererC = child.GetComponent<Renderer>();
        if (rendererC && rendererC.material.HasProperty("_Color") && rendererC.material.mainTexture)
        {
          rendererC.material.color = Color.Lerp(rendererC.material.color, new Color(1, 1, 1), 3 * Time.deltaTime);
        }

        foreach (Transform child1 in child)
        {
          rendererC = child1.GetComponent<Renderer>();
          if (rendererC && rendererC.material.HasProperty("_Color") && rendererC.material.mainTexture)
          {
            rendererC.material.color = Color.Lerp(rendererC.material.color, new Color(1, 1, 1), 3 * Time.deltaTime);
          }
        }
      }
    }

    // poison damages each 1 s
    if (poison > 0)
    {
      // Poison is cleared once life is at 1 or less, so ticks never kill.
      if (vie.cur <= 1)
      {
        Unpoisoned();
      }
      else if (Timers.Cooldown("PoisonDamage", 1))
      {
        TakeDamage(1, "Poison", string.Empty, transform, Vector2.zero, Vector2.zero);
        poison--;
        Timers.Reset("PoisonDamage");
        // Effect
        if (poison <= 0)
        {
          poisonEffectInst.SetActive(false);
        }
      }
    }

    // stun
    if (stunnedFor > 0 && Timers.Cooldown("Stun", 1))
    {
      // One second off the stun per "Stun" cooldown; reaching 0 calls GetStunned(0), which frees
      // the movement scripts and hides the effect.
      stunnedFor--;
      Timers.Reset("Stun");
      if (stunnedFor <= 0)
      {
        GetStunned(0);
      }
    }

    // overTimeHeal
    if (overTimeHealing > 0 && vie.cur > 0 && Timers.Cooldown("Healing", 1))
    {
      // A tick is used even at full life; it only skips the +1.
      if (vie.cur < vie.max)
      {
        vie.cur = vie.cur + 1;
      }

      overTimeHealing--;
      Timers.Reset("Healing");
      // Effect
      if (overTimeHealing <= 0)
      {
        // The HUD icon is removed when the last tick is used, and otherwise shows the seconds
        // left.
        Inventaire.ManageAmmoSpellIcons("healingOT", null, string.Empty, "Remove");
      }
      else
      {
        Inventaire.ManageAmmoSpellIcons("healingOT", healingOTTexture, overTimeHealing + "s", "Add");
      }
    }

    // Regen
    if (mana != null)
    {
      // Only creatures with a Timer (the player) regenerate, and only while alive, not full and
      // not paused.
      if (Timers && vie.cur > 0 && mana.cur != mana.max)
      {
        if (manaLifeRegenCD.x > 0 && Time.timeScale > 0)
        {
          if (Timers.Cooldown("ManaRegen", manaLifeRegenCD.x))
          {
            mana.Recup(1);
            Timers.Reset("ManaRegen");
          }
        }
      }
    }

    // Vie
    if (vitality != null && vitality.cur > 0 && vie != null && Timers && vie.cur > 0 && vie.cur != vie.max)
    {
      // Needs vitality above 0 as well; one life point per "LifeRegen" cooldown, capped at
      // vie.max.
      if (manaLifeRegenCD.y > 0 && Time.timeScale > 0)
      {
        if (Timers.Cooldown("LifeRegen", manaLifeRegenCD.y))
        {
          // Soigne de 1 PV
          vie.cur = Mathf.Min(vie.cur + 1, vie.max);
          Timers.Reset("LifeRegen");
        }
      }
    }
  }

  public virtual void OnLevelWasLoaded(int lvl)
  {
    // Takes the new scene's fog as the target, so Update does not fade it toward the previous
    // scene's value.
    fogDensity = RenderSettings.fogDensity;
  }

  /// <summary>
  /// Recomputes total and step for the listed skills so that changed attributes and bonuses show
  /// up.
  /// </summary>
  public virtual void SkillsUpdated()
  {
    // competences d'armures
    sansArmure.Calcule();
    armureLegere.Calcule();
    armureIntermediaire.Calcule();
    armureLourde.Calcule();
    parade.Calcule();
    // armes melees
    mainsNues.Calcule();
    lame.Calcule();
    contondant.Calcule();
    piquant.Calcule();
    // armes distance
    arc.Calcule();
    lancer.Calcule();
    // magies
    arcane.Calcule();
    // jobs
    reparation.Calcule();
    // divers
    esquive.Calcule();
  }

  /// <summary>
  /// Refills every attribute to its recomputed max, then derives mana, regen intervals, weight and
  /// the life cap from them, and starts Death if life is now 0.
  /// </summary>
  public virtual void StatsUpdated()
  {
    // STATS
    Stat[] stats = new Stat[] { vitality, force, dex, agi, magie };
    int i;
    for (i = 0; i < stats.Length; i++)
    {
      stats[i].Calcule();
      stats[i].Max();
    }

    // Example: magie 4 gives a mana base of 15; magie 1 gives 0.
    mana.bBase = magie.cur * 5 - 5;
    mana.Calcule();
    var tempsCooldown = default(float);
    if (magie.cur > 0)
    {
      // The interval is 90 divided by magie: magie 4 gives 30 / 1.33 = 22.5 s between mana points.
      tempsCooldown = magie.cur / 3f;
      manaLifeRegenCD.x = 30 / tempsCooldown;
    }
    else
    {
      manaLifeRegenCD.x = 30;
    }

    SetMaxWeight();
    if (onPlayer && Timers)
    {
      // Restarting both regen timers stops a recomputed interval from firing at once.
      Timers.Reset("LifeRegen");
      Timers.Reset("ManaRegen");
    }

    // Written directly rather than through Calcule. Example: life base 30 plus vitality 5 gives a
    // vie.max of 35.
    vie.max = vie.bBase + vitality.cur;
    if (vie.max < 0)
    {
      vie.max = 0;
    }

    if (vie.cur > vie.max)
    {
      vie.cur = vie.max;
    }

    // The interval is 360 divided by vitality: vitality 6 gives 120 / 2 = 60 s per life point.
    // Only the player gets this value.
    if (onPlayer && vitality.cur > 0 && vie.cur > 0 && vie.max > 0)
    {
      tempsCooldown = vitality.cur / 3f;
      manaLifeRegenCD.y = 120 / tempsCooldown;
    }

    if (vie.cur <= 0)
    {
      // mort si vie en dessous de 0
      StartCoroutine(Death());
    }

    SkillsUpdated();
  }

  public virtual void MaxLife()
  {
    vie.cur = vie.max;
  }

  /// <summary>
  /// Any positive reach gets 0.1 added; zero or a negative value gives no melee reach.
  /// </summary>
  public virtual void SetPortee(float np)
  {
    if (np > 0)
    {
      porteeCac = np + 0.1f;
    } // 0.1 car sinon box ephemere qui tremble
    else
    {
      porteeCac = 0;
    }
  }

  public virtual void SetMaxWeight()
  {
    // force + 4
    if (Inventaire)
    {
      // Example: force 4 gives a carry limit of 12.
      Inventaire.poidsEquipementMax = (int)(4 + force.cur * 2);
    }
  }

  public virtual void TryToGetStunned(int chance, int duration)
  {
    // Random.Range(0, 100) gives 0 to 99, so a chance of 30 succeeds 30 times in 100, and 100 or
    // more always does. A duration of 0 or less uses the default of 6 s.
    var tryChance = Random.Range(0, 100);
    if (chance >= 100 || tryChance < chance)
    {
      if (duration > 0)
      {
        GetStunned(duration);
      }
      else
      {
        GetStunned();
      }
    }
  }

  public virtual void GetStunned()
  {
    GetStunned(6);
  }

  /// <summary>
  /// A creature whose effect instance is not yet built cannot be stunned. A positive duration only
  /// replaces a longer remaining stun, and a duration of 0 or less ends the stun.
  /// </summary>
  public virtual void GetStunned(int duration)
  {
    if (!stunEffectInst)
    {
      return;
    }

    // Example: with 5 s of stun left, a new 3 s stun is ignored, but a new 8 s stun replaces it.
    if (duration > 0 && duration < stunnedFor)
    {
      return;
    }

    stunnedFor = duration;
    if (stunnedFor <= 0)
    {
      stunnedFor = 0;
      if (sNPC)
      {
        sNPC.stunned = false;
      }

      if (sDeplacement)
      {
        sDeplacement.stunned = false;
      }

      stunEffectInst.SetActive(false);
    }
    else
    {
      if (sNPC)
      {
        sNPC.stunned = true;
      }

      if (sDeplacement)
      {
        sDeplacement.stunned = true;
      }

      stunEffectInst.SetActive(true);
      sAudioPlayer.PlaySound("Stun");
    }
  }

  public virtual void Unpoisoned()
  {
    poison = 0;
    poisonEffectInst.SetActive(false);
  }

  /// <summary>
  /// Restarting the timer puts the first tick a full second later. The total is kept between 0 and
  /// vie.max, so a negative poisonR can reduce or cure it.
  /// </summary>
  public virtual void GetPoisoned(int poisonR)
  {
    Timers.Reset("PoisonDamage");
    poison = (int)(poison + poisonR);
    if (poison < 0)
    {
      poison = 0;
    }
    else if (poison > vie.max)
    {
      poison = vie.max;
    }

    if (poison > 0)
    {
      poisonEffectInst.SetActive(true);
    }
  }

  /// <summary>
  /// The first block only hides a poison effect that is still showing with no poison left; it does
  /// not stop the healing.
  /// </summary>
  public virtual void OverTimeHealing(int healR, bool strict)
  {
    // pas si poison
    if (poison <= 0)
    {
      if (poisonEffectInst.activeSelf)
      {
        poisonEffectInst.SetActive(false);
      }
    }

    // use strict = pas soigner si on a assez de vie
    if (strict)
    {
      // In strict mode nothing is added when life is full, or when the pending ticks already
      // exactly reach the cap: with 30 of 35 life and 5 ticks pending, the call is ignored.
      if (vie.cur >= vie.max)
      {
        return;
      }

      if (vie.cur + overTimeHealing == vie.max)
      {
        return;
      }
    }

    // Restarts the heal timer, then adds healR, keeping the total between 0 and vie.max; the icon
    // shows the ticks left.
    Timers.Reset("Healing");
    overTimeHealing = (int)(overTimeHealing + healR);
    if (overTimeHealing < 0)
    {
      overTimeHealing = 0;
      Inventaire.ManageAmmoSpellIcons("healingOT", healingOTTexture, string.Empty, "Remove");
    }
    else if (overTimeHealing > vie.max)
    {
      overTimeHealing = vie.max;
    }

    if (overTimeHealing > 0)
    {
      Inventaire.ManageAmmoSpellIcons("healingOT", healingOTTexture, overTimeHealing + "s", "Add");
    }
  }

  public virtual void GetDruggedFor(float time)
  {
    // Only the player can be drugged; any creature with an NPC component returns at once.
    if (sNPC)
    {
      return;
    }

    // ducoup moin long à démarrer
    if (druggedFor > 7)
    {
      // With more than 7 s left, an added dose counts half, so stacking fills the 20 s cap more
      // slowly.
      time = time / 2;
    }

    if (!sVignetteChromatic)
    {
      sVignetteChromatic = Camera.main.GetComponent("VignetteAndChromaticAberration");
    }

    // A positive time sets the full vignette and adds time to the counter, capped at 20. Only
    // exactly -1 ends the effect; 0 or other negatives do nothing.
    if (time > 0)
    {
      // VFX
      SetVignetteValue("intensity", 3.95f);
      SetVignetteValue("blur", 1.5f);
      SetVignetteValue("blurSpread", 0.5f);
      SetVignetteValue("chromaticAberration", -500);

      druggedFor = (int)(druggedFor + time);
      if (druggedFor > 20)
      {
        druggedFor = 20;
      }
    }
    else if (time == -1)
    {
      // Endeffect
      SetVignetteValue("intensity", 0);
      SetVignetteValue("blur", 0);
      SetVignetteValue("blurSpread", 0);
      SetVignetteValue("chromaticAberration", 0);
      druggedFor = 0;
    }
  }

  /// <summary>
  /// Without a hit position, blood spawns at this object's position.
  /// </summary>
  public virtual bool TakeDamage(int amount, string type, string son, Transform lanceur, Vector2 damageArmor, Vector2 armorPenetration)
  {
    return TakeDamage(amount, type, son, lanceur, damageArmor, armorPenetration, transform.position);
  }

  /// <summary>
  /// Returns true only when this hit brought life to 0. A dead target, an inactive one, or a zero
  /// hit without the immunity flag returns false straight away.
  /// </summary>
  public virtual bool TakeDamage(int amount, string type, string son, Transform lanceur, Vector2 damageArmor, Vector2 armorPenetration, Vector3 hitPosition)
  {
    if (vie.cur <= 0 || (amount == 0 && !immuneToLastAttack) || !actif)
    {
      return false;
    }
    else
    {
      // cooldown pour pas se faire 2 coups en meme temps en arc, avec 2 prefabs differents (compliqué pour explications)
      if (!Timers)
      {
        Timers = (Timer)GetComponent(typeof(Timer));
      }

      // A hit within 0.2 s after the last counted one is dropped and returns false.
      if (Timers.Cooldown("DamagesTaken", 0.2f))
      {
        var dead = false;
        if (type == "Poison")
        {
          colorMesh = new Color32(50, 255, 50, 255);
        }
        else
        {
          // Poison ticks skip dodge, parry and armor. Only the player dodges, and whether a parry
          // happens is up to the Inventory.
          if (onPlayer && TryToDodge())
          {
            return false;
          }
          else if (Inventaire && Inventaire.TryToParry())
          {
            return false;
          }
          else
          {
            // Example: 10 damage, armor rolled 7 and penetration rolled 2 give armor 5; 10 - 5/4 =
            // 8.75, which rounds to 9. Armor never goes below 0.
            var armor = (int)Random.Range(valeurArmure.x, valeurArmure.y + 1);
            // calcule de penetration d'armure
            armor = (int)(armor - Random.Range(armorPenetration.x, armorPenetration.y + 1));
            if (armor < 0)
            {
              armor = 0;
            }
            var preDamages = amount;
            // armor / 4
            float divdiver = (float)(armor);
            divdiver = divdiver / 4;
            float resultDamage = amount;
            resultDamage = resultDamage - divdiver;
            resultDamage = Mathf.RoundToInt(resultDamage);
            amount = (int)resultDamage;
            if (amount > preDamages)
            {
              Debug.Log("Erreur");
            }

            // A type such as "Poison%30" turns that percent of the post-armor damage into poison:
            // 9 damage gives 2 poison (2.7 truncated) and 7 direct.
            if (type.Contains("Poison%"))
            {
              var inta = int.Parse(type.Replace("Poison%", ""));
              var minusPercentDamageBlocked = (int)(amount / 100f * inta);
              amount = amount - minusPercentDamageBlocked;
              GetPoisoned(minusPercentDamageBlocked);
            }

            colorMesh = new Color32(255, 0, 0, 255);
          }
        } // tous sauf poison
        if (sEmotions)
        {
          sEmotions.SetEmotion("pain", false, 0.4f);
        }
        // Every non-immune hit deals at least 1; an immune hit deals 0, and the flag is spent
        // either way.
        if (amount < 1 && !immuneToLastAttack)
        {
          amount = 1;
        }
        else if (immuneToLastAttack)
        {
          amount = 0;
        }

        immuneToLastAttack = false;
        // Both percents use the life before this hit: 7 damage against a vie.max of 35 is 20%.
        float pourcentDamage = amount * 1f / (vie.max * 1f) * 100f;
        float pourcentVieRestante = vie.cur * 1f / (vie.max * 1f) * 100f;
        if (sAudioPlayer)
        {
          if (son == "Cut")
          {
            sAudioPlayer.PlaySound("Hurt_Cut");
          }
          else if (son == "Crushed")
          {
            sAudioPlayer.PlaySound("Hurt_Crushed");
          }
          else
          {
            sAudioPlayer.PlaySound("Hurt");
          }
        }

        // A target with BossOeil loses exactly 1 life per hit, whatever the computed damage.
        if (GetComponent(typeof(BossOeil)))
        {
          amount = 1;
          vie.cur = vie.cur - amount;
          if (vie.cur == 0)
          {
            ((BossOeil)GetComponent(typeof(BossOeil))).Death();
          }

          ((BossOeil)GetComponent(typeof(BossOeil))).OpenEye(false, true);
        }
        else
        {
          // enemy
          if (!cantDie)
          {
            // A cantDie creature keeps its life but still gets the hurt feedback below.
            vie.cur = vie.cur - amount;
            if (sDeplacement)
            {
              sDeplacement.SetSpeedDivisionMulti(0.75f);
            }
          }
        }

        if (lanceur && lanceur.CompareTag("Player"))
        {
          lastDamagesRFromPlayer = amount;
        }

        // Feeds the vignette fade in Update; the player also gets intensity 6 below.
        hurtEffect = 6;
        Timers.Reset("DamagesTaken");
        if (vie.cur <= 0)
        {
          vie.cur = 0;
          StartCoroutine(Death());
          dead = true;
        }
        else
        {
          // Survivors get knocked back by an amount scaled with the percent of life lost. NPCs
          // also react and add a thrower that has Stats to their aggro.
          if (!onPlayer)
          {
            if (!sNPC)
            {
              sNPC = (NPC)GetComponent(typeof(NPC));
            }

            if (sNPC)
            {
              sNPC.DamageReceived(lanceur, pourcentDamage, pourcentVieRestante, type);
              sNPC.SetBack(1, pourcentDamage / 50f);
            }
          }
          else
          {
            sDeplacement.SetBack(25, pourcentDamage);
          }

          if (sNPC && lanceur)
          {
            if (lanceur.GetComponent(typeof(Stats)))
            {
              sNPC.AddToAggro(lanceur);
            }
          }
          else if (onPlayer)
          {
            if (!sVignetteChromatic)
            {
              sVignetteChromatic = Camera.main.GetComponent("VignetteAndChromaticAberration");
            }

            SetVignetteValue("intensity", 6);
          }

          // equipement se casse
          if (type == string.Empty)
          {
            // Only hits of the empty type wear armor; a zero damageArmor becomes (1, 1). Creatures
            // without an Inventory train SansArmure instead.
            if (damageArmor == Vector2.zero)
            {
              damageArmor = new Vector2(1, 1);
            }

            if (Inventaire)
            {
              Inventaire.ImproveArmor(damageArmor);
            }
            else
            {
              IncreaseSkill(SkillEnum.SansArmure);
            }
          }

          // blood !
          if (type != "Poison" && type != "Feu" && type != "NoBlood")
          {
            // Poison, "Feu" and "NoBlood" hits spill no blood; others spill 3 or 4 cubes at the
            // hit point.
            LoseBlood(Random.Range(3, 5), 50, hitPosition);
          }
        }

        // Colored model
        var childs = (gameObject.GetComponentsInChildren(typeof(Transform)));
        // Tints the textured renderers with colorMesh, which Update then fades back to white.
        foreach (Transform child in childs)
        {
          var renderer = child.GetComponent<Renderer>();
          if (renderer && renderer.material.HasProperty("_Color") && renderer.material.mainTexture)
          {
            renderer.material.color = colorMesh;
          }

          foreach (Transform child1 in child)
          {
            renderer = child.GetComponent<Renderer>();
            if (renderer && renderer.material.HasProperty("_Color") && renderer.material.mainTexture)
            {
              renderer.material.color = colorMesh;
            }
          }
        }

        // The inner variable shadows the dead field; Death sets the field itself.
        return dead;
      }
    }

    return false;
  }

  /// <summary>
  /// Random.Range(0, 101) gives 0 to 100, so an esquive total of 10 dodges on 11 rolls out of 101.
  /// A total of 0 never dodges. Each failed dodge trains esquive.
  /// </summary>
  public virtual bool TryToDodge()
  {
    var esquiveChance = esquive.total;
    var totalChance = Random.Range(0, 101);
    if (totalChance <= esquiveChance && esquiveChance != 0)
    {
      if (onPlayer)
      {
        sDeplacement.Dodge();
      }

      return true;
    }
    else
    {
      IncreaseSkill(SkillEnum.Esquive);
      return false;
    }
  }

  /// <summary>
  /// An attacker that hates the player treats the player as an enemy. Same faction, or a Passive
  /// self, means ally, while a Passive target is never an ally otherwise. The player and HumanNice
  /// or Passive are allies when the player is not hated.
  /// </summary>
  public virtual bool IsAlly(Faction f, bool hatePlayer)
  {
    if (f == Faction.Player && hatePlayer != false)
    {
      return false;
    }
    else
    {
      if (f == faction || faction == Faction.Passive)
      {
        return true;
      }
      else
      {
        if (f == Faction.Passive)
        {
          return false;
        }
        else
        {
          if (faction == Faction.HumanNice || faction == Faction.Passive)
          {
            if (f == Faction.Player && !hatePlayer)
            {
              return true;
            }
          }

          if (faction == Faction.Player && !hatePlayer)
          {
            if (f == Faction.HumanNice || f == Faction.Passive)
            {
              return true;
            }
          }

          return false;
        }
      }
    }
  }

  public virtual bool Attack(Stats targetStats, bool wait, Objet arme, string type)
  {
    return Attack(targetStats, wait, arme, type, 1, transform.position);
  }

  public virtual bool Attack(Stats targetStats, bool wait, Objet arme, string type, Vector3 hitPosition)
  {
    return Attack(targetStats, wait, arme, type, 1, hitPosition);
  }

  public virtual bool Attack(Stats targetStats, bool wait, Objet arme, string type, float multiplicateurDegats)
  {
    return Attack(targetStats, wait, arme, type, multiplicateurDegats, transform.position);
  }

  /// <summary>
  /// Returns false when the target is an ally or the attack on oneself is refused, and true once
  /// damage has been attempted, even if TakeDamage blocked it.
  /// </summary>
  public virtual bool Attack(Stats targetStats, bool wait, Objet arme, string type, float multiplicateurDegats, Vector3 hitPosition)
  {
    if (multiplicateurDegats <= 0)
    {
      multiplicateurDegats = 1;
    }

    var noDamage = false;
    // Hitting oneself is allowed only with a Lancer or Arcane weapon, and then deals no skill
    // training, resistance or critical effect.
    if (targetStats == this)
    {
      if (!arme)
      {
        return false;
      }
      else if (arme.skillLinked != SkillEnum.Lancer && arme.skillLinked != SkillEnum.Arcane)
      {
        return false;
      }
      else if (targetStats == this)
      {
        noDamage = true;
      }
    }

    bool ally;
    if (onPlayer)
    {
      // Player attack
      if (noDamage)
      {
        ally = false;
      }
      else
      {
        // For the player, IsAlly gets hatePlayer false.
        ally = IsAlly(targetStats.faction, false);
      }
    }
    else
    {
      // Creatures fetch their NPC and faction lazily, so the NPC's hatePlayer flag can be read.
      if (!sNPC)
      {
        sNPC = (NPC)GetComponent(typeof(NPC));
        faction = (Faction)sNPC.faction;
      }

      ally = IsAlly(targetStats.faction, sNPC.hatePlayer);
    }

    if (ally)
    {
      return false;
    }
    else
    {
      var typeWeapon = string.Empty;
      var puissance = default(int);
      var armorPenetrationV2 = default(Vector2);
      var damageArmorV2 = default(Vector2);
      if (arme)
      {
        // Lame and Piquant weapons play the cut sound on the target; all others play the crushed
        // sound.
        damageArmorV2 = arme.damageArmor;
        armorPenetrationV2 = arme.armorPenetration;
        typeWeapon = "Crushed";
        if (arme.skillLinked == SkillEnum.Lame || arme.skillLinked == SkillEnum.Piquant)
        {
          typeWeapon = "Cut";
        }

        // Armor pieces used as weapons train MainsNues rather than their own skill.
        puissance = (int)(CalculPuissance(arme.puissance, arme) * multiplicateurDegats);
        if (!noDamage)
        {
          if (!arme.armure)
          {
            IncreaseSkill(arme.skillLinked);
          }
          else
          {
            IncreaseSkill(SkillEnum.MainsNues);
          }
        }
      }
      else
      {
        // attaque poing
        puissance = CalculPuissance(Vector2.zero, arme);
        if (!noDamage)
        {
          IncreaseSkill(SkillEnum.MainsNues);
        }

        // if monster in melee
        if (poisonInMelee)
        {
          // The punch's power goes into poison instead: power 4 gives 3 poison, and the hit itself
          // deals 1.
          var poisonDamagesInMelee = puissance - 1;
          if (poisonDamagesInMelee <= 0)
          {
            poisonDamagesInMelee = 1;
          }

          targetStats.GetPoisoned(poisonDamagesInMelee);
          puissance = 1;
        }
      }

      if (!noDamage && arme)
      {
        // Resistances
        for (var i = 0; i < targetStats.resistances.Length; i++)
        {
          // Resistances are applied in turn, each on the result of the previous one. The immunity
          // flag reflects the result after the last resistance, so it is set only if that result
          // is 0.
          puissance = targetStats.resistances[i].CalculeDamages(puissance, StaticVariables.GetSkillName(arme.skillLinked)[2]);
          if (puissance == 0)
          {
            targetStats.immuneToLastAttack = true;
          }
          else
          {
            targetStats.immuneToLastAttack = false;
          }
        }

        // critiques
        if (Random.value <= arme.criticalChance / 100f)
        {
          // Example: criticalChance 10 crits on 10% of attacks, and criticalBonus 2 doubles the
          // power.
          puissance = puissance * arme.criticalBonus;
        }
      }

      if (puissance > 0 && arme && arme.stunChance > 0)
      {
        // Any positive hit from a weapon with a stun chance may stun the target for the default 6
        // s.
        targetStats.TryToGetStunned(arme.stunChance, -1);
      }

      if (targetStats.TakeDamage(puissance, type, typeWeapon, transform, damageArmorV2, armorPenetrationV2, hitPosition))
      {
        if (arme)
        {
          arme.HasKilled(targetStats.gameObject);
        }
      }

      // surui de "l'attaque"
      lastEnemy = targetStats;
      // The player restarts the enemy-bar timer and the damage-number animation. Creatures instead
      // play an attack animation and sound.
      if (onPlayer)
      {
        Timers.Reset("DisplayEnemyLife");
        pourcentAnimEnemyLife = 0;
      }
      else
      {
        if (notHumanoid)
        {
          animatorManager.SetTrigger("isAttacking");
          sAudioPlayer.PlaySound("SonAttaque-1");
        }
        else
        {
          if (Inventaire)
          {
            // attack anim
            Inventaire.AttackAnim(0);
          }
        }
      }

      return true;
    }
  }

  /// <summary>
  /// Returns null for values not listed (acrobatie has no entry), and IncreaseSkill then returns
  /// null.
  /// </summary>
  public virtual Skill GetSkillFromEnum(SkillEnum skill)
  {
    switch (skill){
      // combat
      case SkillEnum.MainsNues: return mainsNues;
      case SkillEnum.Lame: return lame;
      case SkillEnum.Baton: return baton;
      case SkillEnum.Contondant: return contondant;
      case SkillEnum.Piquant: return piquant;
      case SkillEnum.Arc: return arc;
      case SkillEnum.Gun: return gun;
      case SkillEnum.Lancer: return lancer;
      case SkillEnum.Arcane: return arcane;
      case SkillEnum.Guerison: return guerison;
      // armor
      case SkillEnum.SansArmure: return sansArmure;
      case SkillEnum.ArmureLegere: return armureLegere;
      case SkillEnum.ArmureIntermediaire: return armureIntermediaire;
      case SkillEnum.ArmureLourde: return armureLourde;
      case SkillEnum.Parade: return parade;
      // divers
      case SkillEnum.Esquive: return esquive;
      case SkillEnum.Reparation: return reparation;
      case SkillEnum.Crochetage: return crochetage;
      default: print("Erreur, le skill " + skill + " n'est pas renseigné ici"); break;
    }

    return null;
  }

  /// <summary>
  /// Returns whether a point was gained and whether levelProgression is 0. Only the player gets the
  /// sound and the on-screen message.
  /// </summary>
  public virtual bool[] IncreaseSkill(SkillEnum skill)
  {
    var skillup = false;
    Skill Skill = GetSkillFromEnum(skill);
    if (Skill == null)
    {
      return null;
    }

    skillup = Skill.Increase();
    if (skillup)
    {
      if (onPlayer)
      {
        sAudioPlayer.PlaySound("SkillIncreased");
        if (language == 1)
        {
          StartCoroutine(((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayText("Compétence améliorée", 0));
          StartCoroutine(((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayText(Skill.nameFr, 1));
        }
        else
        {
          StartCoroutine(((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayText("Skill improved", 0));
          StartCoroutine(((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayText(Skill.nameEn, 1));
        }
      }
    }

    return new bool[] { skillup, levelProgression == 0 };
  }

  /// <summary>
  /// Example: a weapon roll of 6 and a skill total of 3 give round(6 + (3 + 3) / 2) = 9. Bare hands
  /// have no weapon roll and give at least 1. The weapon range comes from puissanceWithDurability
  /// rather than the argument.
  /// </summary>
  public virtual int CalculPuissance(Vector2 puissanceArmeV2, Objet arme)
  {
    var valeurAleaArme = 0;
    if (arme && arme.puissance != Vector2.zero)
    {
      puissanceArmeV2 = arme.puissanceWithDurability;
      valeurAleaArme = (int)Random.Range(puissanceArmeV2.x, puissanceArmeV2.y + 1);
    }

    Vector2 getPuissance = default(Vector2);
    if (arme)
    {
      if (arme.skillLinked == SkillEnum.MainsNues)
      {
        getPuissance = GetPuissanceFromSkill(mainsNues);
      }
      else if (arme.skillLinked == SkillEnum.Lame)
      {
        getPuissance = GetPuissanceFromSkill(lame);
      }
      else if (arme.skillLinked == SkillEnum.Baton)
      {
        getPuissance = GetPuissanceFromSkill(baton);
      }
      else if (arme.skillLinked == SkillEnum.Contondant)
      {
        getPuissance = GetPuissanceFromSkill(contondant);
      }
      else if (arme.skillLinked == SkillEnum.Arc)
      {
        getPuissance = GetPuissanceFromSkill(arc);
      }
      else if (arme.skillLinked == SkillEnum.Gun)
      {
        getPuissance = GetPuissanceFromSkill(gun);
      }
      else if (arme.skillLinked == SkillEnum.Lancer)
      {
        getPuissance = GetPuissanceFromSkill(lancer);
      }
      else if (arme.skillLinked == SkillEnum.Arcane)
      {
        getPuissance = GetPuissanceFromSkill(arcane);
      }
      else if (arme.skillLinked == SkillEnum.Guerison)
      {
        getPuissance = GetPuissanceFromSkill(guerison);
      }
      else if (arme.skillLinked == SkillEnum.Piquant)
      {
        getPuissance = GetPuissanceFromSkill(piquant);
      }
      else
      {
        print("Problème ici: " + arme.skillLinked + " pas repris dans cette liste");
      }
    }
    else
    {
      getPuissance = GetPuissanceFromSkill(mainsNues);
    }

    var valeurSkillMin = (int)(getPuissance.x);
    var valeurSkillMax = (int)(getPuissance.y);
    var somme = Mathf.RoundToInt(valeurAleaArme + (valeurSkillMin + 3) / 2f);
    if (somme < 1)
    {
      somme = 1;
    }

    return somme;
  }

  /// <summary>
  /// Refreshes the skill and its stat first. x is the skill total and y the stat's current value.
  /// </summary>
  public virtual Vector2 GetPuissanceFromSkill(Skill skill)
  {
    skill.Calcule();
    skill.statLinked.Calcule();
    var skillTotal = skill.total;
    var skillStatTotal = skill.statLinked.cur;
    return new Vector2(skillTotal, skillStatTotal);
  }

  public virtual void OnLanguageChanged()
  {
    language = PlayerPrefs.GetInt("Language", 0);
  }

  // XP
  public virtual void GetXP(int amount)
  {
    // Only a single LevelUp is tried here, and LevelUp returns at once for non-player creatures.
    xp.x = xp.x + amount;
    sAudioPlayer.PlaySound("XP");
    if (xp.x >= xp.y)
    {
      LevelUp();
    }
  }

  public virtual void CalculeXP()
  {
    // Example: level 2 needs 50 XP, and level 3 needs 65.
    xp.y = 20 + level * 15;
  }

  public virtual void CreateXPCubes()
  {
    CreateXPCubes(level * 2);
  }

  /// <summary>
  /// Example: a level 3 creature builds 6 cubes. They start hidden and ignore this creature's
  /// collider so they can burst out of its body.
  /// </summary>
  public virtual void CreateXPCubes(int amount)
  {
    if (xpPool == null)
    {
      xpPool = new List<GameObject>();
    }

    for (var i = 0; i < amount; i++)
    {
      var instance = (GameObject)MonoBehaviour.Instantiate(xpCube);
      instance.SetActive(false);
      Physics.IgnoreCollision(cCollider, (Collider)instance.GetComponent(typeof(Collider)));
      var instanceTransform = instance.transform;
      instance.name = "xp_cube";
      xpPool.Add(instance);
    }
  }

  /// <summary>
  /// Every pooled cube is scattered within 0.5 units, given a random pitch and a size between 0.08
  /// and 0.12, then pushed forward along its own axis. The pool is then dropped, so a second call
  /// would find no list.
  /// </summary>
  public virtual void DropXP(int addForce, Vector3 position)
  {
    for (int i = 0; i < xpPool.Count; i++)
    {
      var xpCubeTr = xpPool[i].transform;
      xpCubeTr.position = position;

      var valueBtw = 0.5f;
      var x = Random.Range(-valueBtw, valueBtw);

      var z = Random.Range(-valueBtw, valueBtw);

      // getting random direction
      float[] posBtw = new float[] { x, z };
      xpCubeTr.position = xpCubeTr.position + new Vector3(posBtw[0], 0, posBtw[1]);
      Vector3 xpEulerAngles = xpCubeTr.eulerAngles;
      xpEulerAngles.x = xpEulerAngles.x + Random.Range(0, 360);
      xpCubeTr.eulerAngles = xpEulerAngles;
      Vector3 xpPosition = xpCubeTr.position;
      xpPosition.y = xpPosition.y + Random.Range(-0.11f, 0.11f);
      xpCubeTr.position = xpPosition;
      // get resize OK
      var sizeBts = Random.Range(0.08f, 0.12f);
      xpCubeTr.localScale = new Vector3(sizeBts, sizeBts, sizeBts);
      xpPool[i].SetActive(true);
      var rigidbody = (Rigidbody)xpCubeTr.GetComponent(typeof(Rigidbody));
      ((Rigidbody)rigidbody.GetComponent(typeof(Rigidbody))).AddRelativeForce(Vector3.forward * addForce);
    }

    xpPool = null;
  }

  /// <summary>
  /// Carries the surplus XP over. Example: 45 of 40 at level 1 leaves 5 of 50 at level 2. A surplus
  /// at or above the new need is cut to one below it, so one call raises one level.
  /// </summary>
  public virtual void LevelUp()
  {
    if (!onPlayer)
    {
      return;
    }

    level++;
    xp.x = xp.x - xp.y;
    CalculeXP();
    if (xp.x >= xp.y)
    {
      xp.x = xp.y - 1;
    }

    ptsStats++;
    language = PlayerPrefs.GetInt("Language", 0);
    sAudioPlayer.PlaySound("LevelUp");
    if (language == 1)
    {
      StartCoroutine(((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayText("Montée de niveau !", 0));
      ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("Nouveau point de caractéristique à assigner");
    }
    else
    {
      StartCoroutine(((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayText("Level up!", 0));
      ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("New attribute point to spend");
    }
  }

  // DEATH
  public virtual IEnumerator Death()
  {
    // A cantDie creature never dies, even at 0 life.
    if (cantDie)
    {
      yield break;
    }

    // Clears poison and stun first, so neither outlives the death.
    inArena = StaticVariables.sArena;
    poison = 0;
    GetStunned(0);
    vie.cur = 0;
    // Enemy branch, run once: outside an arena it wears and drops gear, then spills blood and XP,
    // fires switches and triggers, and removes the body through Depop.
    if (!onPlayer && !dead)
    {
      dead = true;
      // ennemy killed
      if (!inArena && Inventaire)
      {
        Inventaire.LoseDurabilityPercent(0, false, true, Random.Range(
          weaponDurabilityLoss.x, weaponDurabilityLoss.y));
        // A respawned enemy's surviving gear drops to 1 durability and half its maximum; otherwise
        // each slot loses a random percent.
        if (Inventaire.respawned)
        {
          for (
            var i = 0; i < Inventaire.equipement.Length; i++
          )
          {
            if (Inventaire.equipement[i].objet && Inventaire.equipement[i].objet.durability.x > 0)
            {
              Inventaire.equipement[i].objet.durability.x = 1;
              Inventaire.equipement[i].objet.durability.y = Inventaire.equipement[i].objet.durability.y / 2;
            }
          }
        }
        else
        {
          for (
            var i = 0; i < Inventaire.equipement.Length; i++
          )
          {
            Inventaire.LoseDurabilityPercent(i, true, true, Random.Range(
              equipementDurabilityLoss.x, equipementDurabilityLoss.y));
          }
        }

        ((Inventory)GetComponent(typeof(Inventory))).DropAll(true);
      }

      if (!inArena)
      {
        if (GetComponent(typeof(Equipement)))
        {
          ((Equipement)GetComponent(typeof(Equipement))).DropAll(true);
        }
      }

      if (GetComponent(typeof(InstantiateItem)))
      {
        ((InstantiateItem)GetComponent(typeof(InstantiateItem))).DropLoot();
      }

      // The quantity of 70 is within LoseBlood's cap of 100.
      LoseBlood(70, 200, transform.position);
      DropXP(200, transform.position);
      // Switch next scene
      if (switchToAddOnDeath != null)
      {
        if (switchToAddOnDeath != string.Empty)
        {
          ((Switches)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Switches))).AddSwitch(switchToAddOnDeath);
        }
      }

      // Triggers
      for (var i = 0; i < triggersToEnableOnDeath.Length; i++)
      {
        // Each trigger is used with false; unlike OnDrawGizmos, this loop has no null check.
        triggersToEnableOnDeath[i].Use(false);
      }

      // arene
      if (inArena)
      {
        StaticVariables.sArena.MonsterDeath();
      }

      if (transform.root.GetComponent(typeof(Spitter)))
      {
        ((Spitter)transform.root.GetComponent(typeof(Spitter))).Death();
      }

      // Depop removes the creature from the creature list and frees its leftover blood cubes.
      Depop();
    }
    else if (onPlayer && !dead)
    {
      // Player branch: each equipment slot loses 5% durability and input is blocked. Outside an
      // arena the player respawns after 4 s; inside one, the death banner stays up.
      dead = true;
      for (
        var i = 0; i < Inventaire.equipement.Length; i++
      )
      {
        Inventaire.LoseDurabilityPercent(i, true, true, 5);
      }

      sDeplacement.DeathAnimation(true);
      sAudioPlayer.PlaySound("Death");
      Inventaire.enabled = false;
      if (!inArena)
      {
        yield return new WaitForSeconds(4);
        Respawn();
      }
    }
  }

  // BLOODS
  public virtual Transform GetBloodCube()
  {
    // Reuses the first hidden cube. Past 20 pooled cubes new ones are not pooled; DestroyBloodCube
    // later destroys them, because they are not in the list.
    if (bloodPool == null)
    {
      bloodPool = new List<GameObject>();
    }

    for (int i = 0; i < bloodPool.Count; i++)
    {
      if (bloodPool[i] && !bloodPool[i].activeInHierarchy)
      {
        bloodPool[i].SetActive(true);
        return bloodPool[i].transform;
      }
    }
    if (bloodPool.Count > 20)
    {
      return CreateBloodCubeWithoutPooling();
    }
    else
    {
      return CreateBloodCube();
    }
  }

  /// <summary>
  /// Only hidden cubes are destroyed; cubes still flying are handled by their own DestroyBloodCube
  /// coroutine.
  /// </summary>
  public virtual void ClearBlood()
  {
    if (bloodPool == null)
    {
      return;
    }

    for (int i = 0; i < bloodPool.Count; i++)
    {
      if (bloodPool[i] && !bloodPool[i].activeInHierarchy)
      {
        MonoBehaviour.Destroy(bloodPool[i]);
      }
    }
  }

  /// <summary>
  /// Fills a null slot left by a destroyed cube before growing the list. The cube starts hidden and
  /// GetBloodCube activates it only when reusing; the first use stays inactive.
  /// </summary>
  public virtual Transform CreateBloodCube()
  {
    if (bloodPool == null)
    {
      bloodPool = new List<GameObject>();
    }

    var instance = (GameObject)MonoBehaviour.Instantiate(bloodCube);
    instance.SetActive(false);
    var instanceTransform = instance.transform;
    instance.name = "blood_cube" + " by " + name;
    for (int i = 0; i < bloodPool.Count; i++)
    {
      if (!bloodPool[i])
      {
        bloodPool[i] = instance;
        return instanceTransform;
      }
    }

    bloodPool.Add(instance);
    return instanceTransform;
  }

  /// <summary>
  /// Made active at this object's position and never added to the pool.
  /// </summary>
  public virtual Transform CreateBloodCubeWithoutPooling()
  {
    var instance = (GameObject)MonoBehaviour.Instantiate(bloodCube);
    var instanceTransform = instance.transform;
    instanceTransform.position = transform.position;
    instance.name = "blood_cube";
    return instanceTransform;
  }

  /// <summary>
  /// After the wait, a pooled cube is hidden for reuse, or destroyed when this creature is dead. A
  /// cube not found in the pool is destroyed outright.
  /// </summary>
  public virtual IEnumerator DestroyBloodCube(Transform cubeTr, float wait)
  {
    // settings
    yield return new WaitForSeconds(wait);
    if (bloodPool == null)
    {
      bloodPool = new List<GameObject>();
      // instant destroy if error to not suffer the game
      MonoBehaviour.Destroy(cubeTr);
    }
    else
    {
      for (int i = 0; i < bloodPool.Count; i++)
      {
        if (bloodPool[i] && bloodPool[i].transform == cubeTr)
        {
          if (vie.cur <= 0)
          {
            MonoBehaviour.Destroy(bloodPool[i]);
          }
          else
          {
            bloodPool[i].SetActive(false);
          }

          yield break;
        }
      }
      if (cubeTr)
      {
        MonoBehaviour.Destroy(cubeTr.gameObject);
      }
    }
  }

  /// <summary>
  /// Places the cube at the hit point with a random pitch, a spread of up to 0.1 units and a size
  /// of 0.04 to 0.08, then gives it the shared blood material, which already carries bloodColor.
  /// </summary>
  public virtual void TreatbloodCube(Transform cubeTr, Vector3 position)
  {
    cubeTr.position = position;
    // flying effect
    Vector3 cubeEulerAngles = cubeTr.eulerAngles;
    cubeEulerAngles.x = cubeEulerAngles.x + Random.Range(0, 360);
    cubeTr.eulerAngles = cubeEulerAngles;
    var valueBtw = 0.1f;
    var x = Random.Range(-valueBtw, valueBtw);

    var z = Random.Range(-valueBtw, valueBtw);
    // getting random direction
    float[] posBtw = new float[] { x, z };
    cubeTr.position = cubeTr.position + new Vector3(posBtw[0], 0, posBtw[1]);
    Vector3 cubePosition = cubeTr.position;
    cubePosition.y = cubePosition.y + Random.Range(-0.11f, 0.11f);
    cubeTr.position = cubePosition;
    // get resize OK
    var sizeBts = Random.Range(0.04f, 0.08f);
    cubeTr.localScale = new Vector3(sizeBts, sizeBts, sizeBts);
    Renderer ren;
    ren = (Renderer)cubeTr.GetComponent(typeof(Renderer));
    ren.material.color = bloodColor;
    ren.material = bloodMaterial;
  }

  /// <summary>
  /// At most 100 cubes per call; each one is pushed forward along its own axis and recycled after
  /// 10 to 30 s.
  /// </summary>
  public virtual void LoseBlood(int quantity, int addForce, Vector3 position)
  {
    // limite ?
    if (quantity > 100)
    {
      quantity = 100;
    }

    for (int i = 0; i < quantity; i++)
    {
      var cubeTr = GetBloodCube();
      if (cubeTr)
      {
        TreatbloodCube(cubeTr, position);
        var rigidbody = (Rigidbody)cubeTr.GetComponent(typeof(Rigidbody));
        ((Rigidbody)rigidbody.GetComponent(typeof(Rigidbody))).AddRelativeForce(Vector3.forward * addForce);
        StartCoroutine(DestroyBloodCube(cubeTr, Random.Range(10f, 29.99f)));
      }
    }
  }

  /// <summary>
  /// Turns the body into scenery: no collision, no AI and no physics. The body then either
  /// dissolves through DestroyInStyle or has its children hidden.
  /// </summary>
  public virtual void Depop()
  {
    // pas collisionable
    if (cCollider)
    {
      cCollider.enabled = false;
    }

    // inactif
    if (sNPC)
    {
      sNPC.enabled = false;
    }

    // nonphysique
    if (GetComponent(typeof(Rigidbody)))
    {
      MonoBehaviour.Destroy(GetComponent(typeof(Rigidbody)));
    }

    // disolve
    if (GetComponent(typeof(DestroyInStyle)))
    {
      ((DestroyInStyle)GetComponent(typeof(DestroyInStyle))).DoDestroy();
      if (GetComponent(typeof(Animator)))
      {
        ((Animator)GetComponent(typeof(Animator))).enabled = false;
      }
    }
    else
    {
      Transform child;
      foreach (Transform child1 in transform)
      {
        child = child1;
        child.gameObject.SetActiveRecursively(false);
      }
    }
    // nolongerexist
    StaticVariables.RemoveFromCreatures(transform);
    // supprime meche blood
    ClearBlood();
  }

  /// <summary>
  /// A rotation of -1 keeps the current heading. The blink flag also saves the game while the eyes
  /// are closed.
  /// </summary>
  public virtual void SetRespawnPoint(Vector3 newPos, int rotToBeY, string levelName, float respawnAmbientR, bool blinkR)
  {
    initPos = newPos;
    if (rotToBeY != -1)
    {
      respawnRotY = rotToBeY;
    }
    else
    {
      respawnRotY = (int)(transform.eulerAngles.y);
    }

    respawnAmbient = respawnAmbientR;
    mapRespawn = levelName;
    if (blinkR)
    {
      StartCoroutine(Blink("Respawn point set.", "Point de respawn changé.", true));
    }
  }

  /// <summary>
  /// Same as the overload above, but the respawn map is the level loaded now.
  /// </summary>
  public virtual void SetRespawnPoint(Vector3 newPos, int rotToBeY, float respawnAmbientR, bool blinkR)
  {
    initPos = newPos;
    if (rotToBeY != -1)
    {
      respawnRotY = rotToBeY;
    }
    else
    {
      respawnRotY = (int)(transform.eulerAngles.y);
    }

    respawnAmbient = respawnAmbientR;
    mapRespawn = Application.loadedLevelName;
    if (blinkR)
    {
      StartCoroutine(Blink("Respawn point set.", "Point de respawn changé.", true));
    }
  }

  /// <summary>
  /// Creatures get their child renderers, colliders and AI back. The player leaves water effects
  /// and gets input back, then a blink and, when the respawn map differs, a level load.
  /// </summary>
  public virtual void Respawn()
  {
    if (!onPlayer)
    {
      dead = false;
      foreach (Transform child in transform)
      {
        var renderer = child.GetComponent(typeof(Renderer)) as Renderer;
        if (renderer)
        {
          renderer.enabled = true;
        }

        if (child.GetComponent(typeof(Collider)))
        {
          ((Collider)child.GetComponent(typeof(Collider))).enabled = true;
        }
      }

      ((NPC)GetComponent(typeof(NPC))).enabled = true;
    }
    else
    {
      sDeplacement.UnderWater(0, Color.blue);
      sDeplacement.InWater(false);
      Inventaire.enabled = true;
    }

    if (cCollider)
    {
      cCollider.enabled = true;
    }

    // The body is made kinematic during the teleport and turned back to physics at the end, so the
    // old velocity does not carry over.
    rigidB.velocity = Vector3.zero;
    rigidB.isKinematic = true;
    sDeplacement.derniereHauteur = initPos.y;
    transform.position = initPos;
    if (onPlayer)
    {
      sDeplacement.DeathAnimation(false);
      StartCoroutine(Blink("Phew! Just a dream...", "Ouf ! Ce n'était qu'un mauvais rêve...", false));
      if (mapRespawn != string.Empty)
      {
        if (mapRespawn != Application.loadedLevelName)
        {
          sSaveLoad.LoadLevel(mapRespawn, true, false);
        }
      }

      GameObject[] lights = new GameObject[] { GameObject.Find("Sun_Light"), GameObject.Find("Moon_Light") };
      RenderSettings.ambientIntensity = respawnAmbient;
      // Only an ambient of exactly 1 switches the sun and moon lights on; any other value switches
      // both off.
      if (respawnAmbient == 1)
      {
        if (lights[0])
        {
          ((Light)lights[0].GetComponent(typeof(Light))).enabled = true;
        }

        if (lights[1])
        {
          ((Light)lights[1].GetComponent(typeof(Light))).enabled = true;
        }
      }
      else
      {
        if (lights[0])
        {
          ((Light)lights[0].GetComponent(typeof(Light))).enabled = false;
        }

        if (lights[1])
        {
          ((Light)lights[1].GetComponent(typeof(Light))).enabled = false;
        }
      }
    }

    // Refills life without recomputing, so the cap set by StatsUpdated is kept.
    Unpoisoned();
    vie.Max(false);
    dead = false;
    rigidB.isKinematic = false;
  }

  // EFFECT BLINK
  public virtual IEnumerator WaitAndBlink(float wait)
  {
    // Calls the plain Blink after the delay, with no message.
    yield return new WaitForSeconds(wait);
    Blink();
  }

  /// <summary>
  /// Runs the blink coroutine with no message and no save.
  /// </summary>
  public virtual void Blink()
  {
    Blink(string.Empty, string.Empty);
  }

  public virtual void Blink(string messageEn, string messageFr)
  {
    StartCoroutine(Blink(messageEn, messageFr, false));
  }

  /// <summary>
  /// Marks the eyes to close and restarts the "BlinkGardeFou" timer. After 0.3 s it shows the
  /// message for the current language, and when saving it shows a saving notice in the same
  /// language.
  /// </summary>
  public virtual IEnumerator Blink(string messageEn, string messageFr, bool hasToSave)
  {
    blink = true;
    Timers.Reset("BlinkGardeFou");
    if (hasToSave)
    {
      hasToSaveDuringBlink = true;
    }

    yield return new WaitForSeconds(0.3f);
    if (messageFr != string.Empty && language == 1)
    {
      ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips(messageFr);
    }
    else if (messageEn != string.Empty)
    {
      ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips(messageEn);
    }

    if (hasToSave)
    {
      if (messageFr != string.Empty && language == 1)
      {
        ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("Sauvegarde...");
      }
      else if (messageEn != string.Empty)
      {
        ((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("Saving game...");
      }
    }
  }

  /// <summary>
  /// Closes the eyes by SmoothDamp toward 0; once fully closed it waits for the save to end, if one
  /// was asked for, or 0.2 s, then opens them toward 1. The "BlinkGardeFou" cooldown of 2 forces
  /// the opening.
  /// </summary>
  public virtual IEnumerator ManageBlink()
  {
    if (blink && Timers.Cooldown("BlinkGardeFou", 2))
    {
      blink = false;
    }
    // ferme
    if (blink && ouvertureOeil != 0)
    {
      ouvertureOeil = Mathf.SmoothDamp(ouvertureOeil, 0, ref blinkVel1, blinkSpeed);
      if (ouvertureOeil < 0.005f)
      {
        ouvertureOeil = 0;
        // StaticVariables.saving is set before the save starts, so the loop waits until it is
        // cleared again.
        if (hasToSaveDuringBlink)
        {
          hasToSaveDuringBlink = false;
          StaticVariables.saving = true;
          StartCoroutine(WaitAndSave(0.2f));
          // wait to be saved
          while (StaticVariables.saving)
          {
            yield return new WaitForEndOfFrame();
          }
        }
        else
        {
          yield return new WaitForSeconds(0.2f);
        }

        blink = false;
      }
    } // ouvre
    else if (!blink && ouvertureOeil != 1)
    {
      ouvertureOeil = Mathf.SmoothDamp(ouvertureOeil, 1, ref blinkVel2, blinkSpeed);
    }
  }

  /// <summary>
  /// Saving starts 0.2 s after the eyes close.
  /// </summary>
  public virtual IEnumerator WaitAndSave(float wait)
  {
    yield return new WaitForSeconds(wait);
    ((SaveLoad)GetComponent(typeof(SaveLoad))).SaveLevel();
  }

  /// <summary>
  /// Only the player draws UI, and dontDisplayUI hides all of it, the eyelids included.
  /// </summary>
  public virtual void OnGUI()
  {
    if (!onPlayer)
    {
      return;
    }

    if (dontDisplayUI)
    {
      return;
    }

    // [ BARRES EN HAUT A GAUCHE ]
    GUI.skin = skinNomEnemy;
    // All sizes are multiples of this scale of 4: the panel is 280 by 80 px and the life bar 232
    // by 24 px.
    var pourcentBarres = 4;
    var pourcentLifeMana = new Vector2(70 * pourcentBarres, 20 * pourcentBarres);
    var pourcentInBarre = new Vector2(58 * pourcentBarres, 6 * pourcentBarres);
    var pourcentInBarreXp = new Vector2(53 * pourcentBarres, 5 * pourcentBarres);
    var myGroup = new Rect(0, sh - pourcentLifeMana.y, pourcentLifeMana.x, pourcentLifeMana.y);
    // Begin the group. Everything drawn in this group will be affected by the Group's position.
    GUI.BeginGroup(myGroup);
    // the background
    GUI.DrawTexture(new Rect(0, 0, myGroup.width, myGroup.height), lifeManaTextures[0]);
    // la barre de vie
    GUI.BeginGroup(new Rect(6 * pourcentBarres, 7 * pourcentBarres, pourcentInBarre.x / vie.max * vie.cur, pourcentInBarre.y));
    // The group's width clips the full texture to the life ratio: 20 of 40 life shows 116 px.
    GUI.DrawTexture(new Rect(0, 0, pourcentInBarre.x, pourcentInBarre.y), lifeManaTextures[1]);
    // la barre de poison
    if (poison > 0)
    {
      // The poison overlay starts where life minus poison ends: with 20 life and 5 poison it
      // covers the last quarter of the filled bar, and all of it when poison is at least life.
      GUI.BeginGroup(new Rect(0, 0, pourcentInBarre.x / vie.max * vie.cur, pourcentInBarre.y));
      if (poison < vie.cur)
      {
        GUI.DrawTexture(new Rect(pourcentInBarre.x / vie.max * (vie.cur - poison), 0, pourcentInBarre.x, pourcentInBarre.y), lifeManaTextures[7]);
      }
      else
      {
        GUI.DrawTexture(new Rect(0, 0, pourcentInBarre.x, pourcentInBarre.y), lifeManaTextures[7]);
      }

      GUI.EndGroup();
    }

    GUI.EndGroup();
    // la barre de mana
    GUI.BeginGroup(new Rect(6 * pourcentBarres, 14 * pourcentBarres, pourcentInBarre.x / mana.max * mana.cur, pourcentInBarre.y - 1 * pourcentBarres));
    GUI.DrawTexture(new Rect(0, 0, pourcentInBarre.x, pourcentInBarre.y - 1 * pourcentBarres), lifeManaTextures[2]);
    GUI.EndGroup();
    // xp
    GUI.BeginGroup(new Rect(6 * pourcentBarres, 1 * pourcentBarres, pourcentInBarreXp.x / xp.y * xp.x, pourcentInBarreXp.y));
    // Same clipping as the life bar, sized by the share of XP gathered toward the next level.
    GUI.DrawTexture(new Rect(0, 0, pourcentInBarreXp.x, pourcentInBarreXp.y), lifeManaTextures[8]);
    GUI.EndGroup();
    // GUI pour l'inventaire
    string label;
    // With the inventory open, the numbers are written over the bars; otherwise unspent attribute
    // points are written over the XP bar.
    if (Inventory.displayed)
    {
      GUI.contentColor = Color.black;
      GUI.Label(new Rect(0, -1 * pourcentBarres, myGroup.width, pourcentInBarreXp.y + 3 * pourcentBarres), xp.x + " / " + xp.y, "labelXpLifeMana");
      GUI.contentColor = Color.white;
      GUI.Label(new Rect(0, 6 * pourcentBarres, myGroup.width, pourcentInBarre.y + 1 * pourcentBarres), vie.cur + " / " + vie.max, "labelXpLifeMana");
      GUI.Label(new Rect(0, 13 * pourcentBarres, myGroup.width, pourcentInBarre.y + 1 * pourcentBarres), mana.cur + " / " + mana.max, "labelXpLifeMana");
    }// ecrit en petit sur la barre d'xp
    else
    {
      if (ptsStats > 0)
      {
        GUI.BeginGroup(new Rect(6 * pourcentBarres, 1 * pourcentBarres, pourcentInBarreXp.x, pourcentInBarreXp.y));
        if (ptsStats > 1)
        {
          label = "points";
        }
        else
        {
          label = "point";
        }

        if (language == 1)
        {
          GUI.Label(new Rect(0, 0, pourcentInBarreXp.x, pourcentInBarreXp.y), ptsStats + " " + label + " à dépenser", "labelXpPointsToSpend");
        }
        else
        {
          GUI.Label(new Rect(0, 0, pourcentInBarreXp.x, pourcentInBarreXp.y), ptsStats + " " + label + " to spend", "labelXpPointsToSpend");
        }

        GUI.EndGroup();
      }
    }

    GUI.EndGroup();
    int i;
    // The ammo bar sits just above the panel and is clipped to the ammo ratio.
    if (ammos.y > 0)
    {
      // [ MUNITIONS ]
      GUI.BeginGroup(new Rect(myGroup.x, myGroup.y - 8 * pourcentBarres, 53 * pourcentBarres, 10 * pourcentBarres));
      GUI.DrawTexture(new Rect(0, 0, 53 * pourcentBarres, 10 * pourcentBarres), lifeManaTextures[5]);
      GUI.BeginGroup(new Rect(6 * pourcentBarres, 2 * pourcentBarres, 38 * pourcentBarres / ammos.y * ammos.x, 6 * pourcentBarres));
      GUI.DrawTexture(new Rect(0, 0, 38 * pourcentBarres, 6 * pourcentBarres), lifeManaTextures[6]);
      GUI.EndGroup();
      // case vides
      var alphaOlder = 0.25f;
      Color colorC = GUI.color;
      colorC.a = alphaOlder;
      GUI.color = colorC;
      for (i = 1; i < ammos.y; i++)
      {
        GUI.DrawTexture(new Rect(6 * pourcentBarres + i * (38 * pourcentBarres / ammos.y), 2 * pourcentBarres, 3, 5 * pourcentBarres), squares[0]);
      }

      var alphaOldRenewed = 1;
      Color colorCC = GUI.color;
      colorCC.a = alphaOldRenewed;
      GUI.color = colorCC;
      GUI.EndGroup();
    }

    // display Enemy life
    if (lastEnemy && lastEnemy != this && !inDialogue)
    {
      // The bar is 280 px wide and centred near the bottom edge, with the name and level above it.
      float[] enemyLifeVector = new float[] { 70 * pourcentBarres, 10 * pourcentBarres };
      float[] enemyLifePositionVector = new float[] { sw / 2 - enemyLifeVector[0] / 2, sh - 8 * pourcentBarres - 25 };
      var level = "Level ";
      if (language == 1)
      {
        level = "Niveau ";
      }

      // The name is drawn only when the array has an entry for the current language.
      if (enemyName.Length > language)
      {
        GUI.Label(new Rect(0, sh - enemyLifeVector[1] - 5 - 50 - 30, sw, 50), enemyName[language]);
      }
      GUI.Label(new Rect(0, sh - enemyLifeVector[1] - 43, sw, 40), level + lastEnemy.level, new GUIStyle("level"));
      // barres de vie, le cube derrière
      GUI.DrawTexture(new Rect(enemyLifePositionVector[0], enemyLifePositionVector[1], enemyLifeVector[0], 8 * pourcentBarres), lifeManaTextures[3]);
      // Clipped to the enemy's remaining life ratio over 200 px, and offset by 40 px from the left
      // of its frame.
      GUI.BeginGroup(new Rect(enemyLifePositionVector[0] + enemyLifeVector[1], enemyLifePositionVector[1] + 1 * pourcentBarres, 50 * pourcentBarres / lastEnemyLife.y * lastEnemyLife.x, 6 * pourcentBarres));
      GUI.DrawTexture(new Rect(0, 0, 50 * pourcentBarres, 6 * pourcentBarres), lifeManaTextures[4]);
      GUI.EndGroup();
      // The damage section just after the remaining life fades out as the animation runs: at 50
      // its alpha is 0.5. The damage number slides left along the bar at the same time.
      if (pourcentAnimEnemyLife != -1)
      {
        var alphaColor = 1 - 1 * (pourcentAnimEnemyLife / 100);
        Color colorC = GUI.color;
        colorC.a = alphaColor;
        GUI.color = colorC;
        GUI.BeginGroup(new Rect(enemyLifePositionVector[0] + enemyLifeVector[1] + 50 * pourcentBarres / lastEnemyLife.y * lastEnemyLife.x, enemyLifePositionVector[1] + 1 * pourcentBarres, 50 * pourcentBarres / lastEnemyLife.y * lastEnemyDamages, 6 * pourcentBarres));
        GUI.DrawTexture(new Rect(0 - 50 * pourcentBarres / lastEnemyLife.y * lastEnemyLife.x, 0, 50 * pourcentBarres, 6 * pourcentBarres), lifeManaTextures[4]);
        GUI.EndGroup();
        // label
        GUI.Label(new Rect(enemyLifePositionVector[0] + enemyLifeVector[0] - enemyLifeVector[1] - (enemyLifeVector[0] - enemyLifeVector[1]) / 100f * pourcentAnimEnemyLife, enemyLifePositionVector[1] - 5, enemyLifeVector[1], enemyLifeVector[1]), "" + lastEnemyDamages);
        var alphaColorr = 1;
        Color colorCC = GUI.color;
        colorCC.a = alphaColorr;
        GUI.color = colorCC;
      }
    }

    // [ EFFET YEUX ]
    GUI.DrawTexture(new Rect(0, 0 - sh / 2 * ouvertureOeil, sw, sh / 2), squares[1]);
    // Two black halves are pushed apart by ouvertureOeil: at 0 they meet in the middle and cover
    // the screen, and at 1 each sits fully off its edge.
    GUI.DrawTexture(new Rect(0, sh / 2 + sh / 2 * ouvertureOeil, sw, sh / 2), squares[1]);
    // Only in an arena, where Death does not respawn the player, a dead player sees the
    // translucent band and the game-over label.
    if (onPlayer && inArena && vie.cur <= 0)
    {
      Color colorDeath = GUI.color;
      colorDeath.a = 0.5f;
      GUI.color = colorDeath;
      GUI.DrawTexture(new Rect(0, Screen.height / 2 - 70, Screen.width, 140), deathMessageBackgroundTexture);
      Color colorDeathRenewed = GUI.color;
      colorDeathRenewed.a = 1;
      GUI.color = colorDeathRenewed;
      GUI.Label(new Rect(0, 0, Screen.width, Screen.height), language == 1 ? "T'ES MORT" : "YOU DIED", "gameOver");
    }
  }
}
