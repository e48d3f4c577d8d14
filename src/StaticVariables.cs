/*
 * Global game state lives in static fields: the player transform, menu, dialogue and loading
 * flags, a creature registry and cached managers. Several helpers push state onto components of
 * playerTr. Dialogue, end-of-game and loading helpers expect it to be set, and post-processing
 * helpers only touch the camera when it is. Display options are saved in PlayerPrefs and applied
 * by late-bound property access on the player camera's post-processing profile. Init reapplies the
 * saved options.
 */
using UnityEngine;
using UnityScript.Lang;

public static class StaticVariables{

[System.NonSerialized] public static object steamManager;
[System.NonSerialized] public static MainMenu mainMenu;
[System.NonSerialized] public static bool demo;
[System.NonSerialized] public static int[] questionsReplies;
[System.NonSerialized] public static int nombreQuetes;
[System.NonSerialized] public static int compteurInstances;
[System.NonSerialized] public static bool isInLoadingScreen;
[System.NonSerialized] static string msgLoadingFr;
[System.NonSerialized] static string msgLoadingEn;
[System.NonSerialized] public static bool inDialogue;
[System.NonSerialized] public static bool inMenu;
[System.NonSerialized] public static bool gameEnded;
[System.NonSerialized] public static bool generiqueFin;
[System.NonSerialized] public static bool saving;
[System.NonSerialized] public static Transform playerTr;
[System.NonSerialized] public static Music sMusic;
[System.NonSerialized] public static Arena sArena;

/// <summary>
/// Created on first use by AddCreature or GetCreatures, and holds each registered transform once.
/// </summary>
[System.NonSerialized] static Array creatures;

[System.NonSerialized] public static float combatCooldownMultiply = 1;
[System.NonSerialized] public static float durabilityMultiply = 3;

[System.NonSerialized] public static string playerName = "Default";
[System.NonSerialized] public static string loadingProgress = "";

[System.NonSerialized] public static string townNameFr = "Bourg-Le-Pif";
[System.NonSerialized] public static string townNameEn = "Hassle-Town";

public static void Init() {
	ApplyPostProcessingOptions();
}

public static int GetGenericMask() {
return -66116373; // Specific raycast mask
}

/// <summary>
/// A linear scan by reference drops duplicates, so a transform added twice stays a single entry.
/// </summary>
public static void AddCreature(Transform creature) {
	if (creatures == null) {
	creatures = new Array();
	}
	for (int i = 0; i < creatures.length ; i ++) {
	if (creatures[i] == creature) {
	return ;
	}
	}
	creatures.push(creature);
}

/// <summary>
/// Returns the stored list object itself, so changes made by a caller change the registry.
/// </summary>
public static Array GetCreatures() {
	if (creatures == null) {
	creatures = new Array();
	}
return creatures;
}

/// <summary>
/// After this call, the next AddCreature or GetCreatures starts a new empty list.
/// </summary>
public static void WipeCreatures() {
	creatures = null;
}

/// <summary>
/// Does nothing if the list was never created or was wiped. Only the first match is removed, which
/// is enough since AddCreature keeps entries unique.
/// </summary>
public static void RemoveFromCreatures(Transform creature) {
	if (creatures == null) {
	return ;
	}
	for (int i = 0; i < creatures.length ; i ++) {
	if (creatures[i] == creature) {
	creatures.RemoveAt(i);
	break;
	}
	}
}

/// <summary>
/// Needs a scene object named "MainMenu" and a set playerTr. It starts the credits first, then
/// turns off the player's cb script, closes and disables the inventory, and hides the stats UI.
/// </summary>
public static void EndOfGame(int id) { //Effectue toutes les opérations pour le passage au générique de fin
	generiqueFin = true;
	MainMenu sMainMenu = GameObject.Find("MainMenu").GetComponent(typeof(MainMenu)) as MainMenu;
	sMainMenu.StartGenerique();

	cb cbScript = playerTr.GetComponent(typeof(cb)) as cb; //Désactivation des scripts et autres
	cbScript.enabled = false;
	Inventory sInve = playerTr.GetComponent(typeof(Inventory)) as Inventory;
	sInve.OpenClose(false);
	sInve.enabled = false;
	Deplacement sDeplacement = playerTr.GetComponent(typeof(Deplacement)) as Deplacement;
	sDeplacement.DisableCamAlwaysDrawn();
	Stats sStats = playerTr.GetComponent(typeof(Stats)) as Stats;
	sStats.dontDisplayUI = true;
}

/// <summary>
/// When loading ends, a queued message is shown once and then cleared. If the game has ended, the
/// end sequence starts only after that.
/// </summary>
public static void Loading(bool state) {
	isInLoadingScreen = state;
	if (!state) {
	// Only the French text is checked; the English text is passed on as stored, even if null.
	if (!string.IsNullOrEmpty(msgLoadingFr)) {
	OnScreenMessage osm = playerTr.GetComponent(typeof(OnScreenMessage)) as OnScreenMessage;
	osm.DisplayText(msgLoadingEn, msgLoadingFr, 0);
	msgLoadingFr = null;
	msgLoadingEn = null;
	}
	}
	if (!state && gameEnded) {
	EndOfGame(0);
	}
}

/// <summary>
/// Only stores the texts, and a later call replaces them. Nothing is shown until Loading(false) is
/// called.
/// </summary>
public static void GetMessageForEndOfLoading(string fr, string en) {
	msgLoadingFr = fr;
	msgLoadingEn = en;
}

public static string[] GetSkillName(SkillEnum skill) {
	return GetSkillName(skill, "Unknown source");
}

/// <summary>
/// Returns English, French, then the internal key. For example, SkillEnum.Arc gives
/// {"Archery","Archerie","Arc"}. An unlisted skill leaves two empty strings and "Error", and in the
/// editor it is logged along with calledBy.
/// </summary>
public static string[] GetSkillName(SkillEnum skill, string calledBy) {
	string[] text = new string[3];
	text[0] = ""; // Anglais
	text[1] = ""; // Français
	text[2] = "Error"; // Valeur par défaut
	if (skill == SkillEnum.MainsNues) {
	text[0] = "Unarmed combat";
	text[1] = "Combat sans arme";
	text[2] = "MainsNues";
	} else if (skill == SkillEnum.Lame) {
	text[0] = "Cutting weapon";
	text[1] = "Armes tranchantes";
	text[2] = "Lame";
	} else if (skill == SkillEnum.Contondant) {
	text[0] = "Blunt weapons";
	text[1] = "Armes contondantes";
	text[2] = "Contondant";
	} else if (skill == SkillEnum.Piquant) {
	text[0] = "Piercing weapons";
	text[1] = "Armes perforantes";
	text[2] = "Piquant";
	} else if (skill == SkillEnum.Arc) {
	text[0] = "Archery";
	text[1] = "Archerie";
	text[2] = "Arc";
	} else if (skill == SkillEnum.Lancer) {
	text[0] = "Throwing weapons";
	text[1] = "Armes de jet";
	text[2] = "Lancer";
	} else if (skill == SkillEnum.Arcane) {
	text[0] = "Magical weapons";
	text[1] = "Armes magiques";
	text[2] = "Arcane";
	} else if (skill == SkillEnum.SansArmure) {
	text[0] = "Unarmored combat";
	text[1] = "Combat sans armure";
	text[2] = "SansArmure";
	} else if (skill == SkillEnum.ArmureLegere) {
	text[0] = "Light armor";
	text[1] = "Armure légère";
	text[2] = "ArmureLegere";
	} else if (skill == SkillEnum.ArmureIntermediaire) {
	text[0] = "Medium armor";
	text[1] = "Armure intermédiaire";
	text[2] = "ArmureIntermediaire";
	} else if (skill == SkillEnum.ArmureLourde) {
	text[0] = "Heavy armor";
	text[1] = "Armure lourde";
	text[2] = "ArmureLourde";
	} else if (skill == SkillEnum.Parade) {
	text[0] = "Shield handling";
	text[1] = "Maniement du bouclier";
	text[2] = "Parade";
	} else if (skill == SkillEnum.Reparation) {
	text[0] = "Repair";
	text[1] = "Réparation";
	text[2] = "Reparation";
	} else if (skill == SkillEnum.Esquive) {
	text[0] = "Dodge";
	text[1] = "Esquive";
	text[2] = "Esquive";
	}
	if (Application.isEditor && text[2]=="Error") {
	Debug.Log("Le skill demandé n'existe pas : " + skill + " | Log Source: " + calledBy);
	}
	return text;
}

/// <summary>
/// The global flag is always set. The copies on the player's Stats, cb and Deplacement are updated
/// only when a player exists.
/// </summary>
public static void SetInDialogue(bool state) {
	inDialogue = state;
	if (playerTr) {
	Stats pStats = playerTr.GetComponent(typeof(Stats)) as Stats;
	pStats.inDialogue = state;
	cb playerScript = playerTr.GetComponent(typeof(cb)) as cb;
	playerScript.inDialogue = state;
	Deplacement pDepla = playerTr.GetComponent(typeof(Deplacement)) as Deplacement;
	pDepla.inDialogue = state;
	}
}

/// <summary>
/// Increments before returning, so the first call gives 1, then 2, and so on. Nothing here resets
/// the counter.
/// </summary>
public static int GetCompteurInstances() {
	compteurInstances += 1;
	return compteurInstances;
}

/// <summary>
/// Defaults are on for the three effects and 5 for contrast and luminosity. Each value goes through
/// its setter, which saves it again and applies it only when a player exists.
/// </summary>
public static void ApplyPostProcessingOptions() {
	int bloom = PlayerPrefs.GetInt("Bloom", 1);
	int vignette = PlayerPrefs.GetInt("Vignette", 1);
	int ambientOcclusion = PlayerPrefs.GetInt("AmbientOcclusion", 1);
	float Contrast = PlayerPrefs.GetInt("Contrast", 5);
	float Luminosity = PlayerPrefs.GetInt("Luminosity", 5);
	
	Bloom(bloom == 1);
	Vignette(vignette == 1);
	AmbientOcclusion(ambientOcclusion == 1);
	SetContrast((int)Contrast);
	SetLuminosity((int)Luminosity);
}

public static void Bloom(bool state) {
	PlayerPrefs.SetInt("Bloom", (state) ? 1:0);
	if (playerTr) {
	SetEffectEnabled("bloom", state);
	}	
}

public static void AmbientOcclusion(bool state) {
	PlayerPrefs.SetInt("AmbientOcclusion", (state) ? 1:0);
	if (playerTr) {
	SetEffectEnabled("ambientOcclusion", state);
	}
}

public static void Vignette(bool state) {
	PlayerPrefs.SetInt("Vignette", (state) ? 1:0);
	if (playerTr) {
	SetEffectEnabled("vignette", state);
	}
}

public static void SetContrast(int val) {
	PlayerPrefs.SetInt("Contrast", val);
	if (playerTr) {
	// The stored 0–10 style value is scaled down, so 5 becomes 1.0 and 10 becomes 2.0.
	SetColorGradingBasic("contrast", val/5f);
	}
}
public static void SetLuminosity(int val) {
	PlayerPrefs.SetInt("Luminosity", val);
	if (playerTr) {
	// The value is offset around 5, so 5 gives exposure 0 and 7 gives 2.
	SetColorGradingBasic("postExposure", val-5);
	}
}

/// <summary>
/// Reads the profile from the PostProcessingBehaviour on the player's "CameraPlayer" child, found
/// by name and accessed late-bound.
/// </summary>
static object GetPostProcessingProfile() {
	Component behaviour = playerTr.Find("CameraPlayer").GetComponent("PostProcessingBehaviour");
	return UnityRuntimeServices.GetProperty(behaviour, "profile");
}

static void SetEffectEnabled(string effect, bool state) {
	object profile = GetPostProcessingProfile();
	object model = UnityRuntimeServices.GetProperty(profile, effect);
	Boo.Lang.Runtime.RuntimeServices.SetProperty(model, "enabled", state);
	// Writes the changed model back into the profile, so the change is kept even if the model is a
	// copied value type.
	UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
		new UnityRuntimeServices.MemberValueTypeChange(profile, effect, model) });
}

static void SetColorGradingBasic(string setting, object value) {
	object profile = GetPostProcessingProfile();
	object colorGrading = UnityRuntimeServices.GetProperty(profile, "colorGrading");
	object settings = UnityRuntimeServices.GetProperty(colorGrading, "settings");
	object basic = UnityRuntimeServices.GetProperty(settings, "basic");
	Boo.Lang.Runtime.RuntimeServices.SetProperty(basic, setting, value);
	// The write-back goes from the innermost member outward: basic into settings, settings into
	// colorGrading, and colorGrading into the profile.
	UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
		new UnityRuntimeServices.MemberValueTypeChange(settings, "basic", basic),
		new UnityRuntimeServices.MemberValueTypeChange(colorGrading, "settings", settings),
		new UnityRuntimeServices.MemberValueTypeChange(profile, "colorGrading", colorGrading) });
}

[Boo.Lang.DuckTypedAttribute()]
public static object GetSteamManager() {
	// Once found, the component is cached. Until then every call searches again, logs the miss and
	// returns null.
	if (!Boo.Lang.Runtime.RuntimeServices.ToBool(steamManager) && GameObject.Find("STEAM API")) {
	steamManager = GameObject.Find("STEAM API").GetComponent("SteamManager");
	}
	object result;
	if (Boo.Lang.Runtime.RuntimeServices.ToBool(steamManager)) {
	result = steamManager;
	} else {
	Debug.Log("No SteamManager found");
	result = null;
	}
	return result;
}
}
