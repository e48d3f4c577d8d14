/*
 * Runs a lock-picking minigame, with one instance on each lock and one on the player. A lock's
 * SendInfosToPlayer copies its difficulty, trigger and padlock transform to the player's instance.
 * If the player has a lockpick, it then enables that instance and builds a random five-slot layout
 * in PrepareSerrure. While enabled, Update sweeps the pick sideways, PickDown resolves each press
 * against the slot under the pick, and activated pins rise. Once every lock pin is fully up, the
 * trigger unlocks and the padlock is knocked loose. OnGUI draws the lock, the pick, the lockpick
 * count and the key hints.
 */
using System;
using UnityEngine;

[Serializable]
public class Crochetage : MonoBehaviour
{
	private Inventory Inventaire;

	private Stats sStats;

	private AudioPlayer sAudioPlayer;

	private int language;

	[HideInInspector]
	public Trigger triggerLinked;

	public Trigger messageFromTrigger;

	[HideInInspector]
	public Transform cadenasTr;

	private bool onPlayer;

	[Header("Difficulté")]
	public int nombreLocks = 3;

	/// <summary>
	/// Counts lock pins hit since the layout was built or retried. The lock opens only when this
	/// equals nombreLocks.
	/// </summary>
	private int nombreLocksActivated;

	public int nombreSpikes = 2;

	public float vitesse = 1f;

	/// <summary>
	/// Skill-based reduction subtracted from the pick's sweep speed.
	/// </summary>
	private float vitesseReducSkill;

	private int difficultyCalc;

	/// <summary>
	/// Hits the current pick can take: a miss or an empty slot costs 1, a spike costs 2. At 0 a
	/// lockpick is consumed.
	/// </summary>
	private int pickLife = 2;

	private int pickRestants;

	/// <summary>
	/// One code per slot: 0 is empty, 1 is a lock pin, 2 is a spike. The code also indexes
	/// tAirPistonPiques.
	/// </summary>
	private int[] airLockSpike;

	private bool[] alsActivated;

	/// <summary>
	/// Per-slot pin offset in pixels, from 0 (rest) to 32 (fully raised).
	/// </summary>
	private int[] alsPosition;

	[Header("GUI")]
	public GUISkin crochetageSkin;

	public Texture2D tSerrure;

	public Texture2D tSerrureOmbre;

	public Texture2D tPick;

	public Texture2D tPlateauBas;

	public Texture2D[] tAirPistonPiques;

	public Texture2D[] squares;

	public Texture2D tCrochets;

	/// <summary>
	/// x sweeps from 0 to 288, and y dips from 0 to 20 when the pick is lowered.
	/// </summary>
	private Vector2 posPick;

	private bool pickMovesToRight = true;

	/// <summary>
	/// 0 means sweeping sideways, 1 lowering, 2 lifting back.
	/// </summary>
	private int pickYDirection;

	public virtual void Start()
	{
		useGUILayout = false;
		if (gameObject.CompareTag("Player"))
		{
			onPlayer = true;
			sStats = (Stats)GetComponent(typeof(Stats));
			Inventaire = (Inventory)GetComponent(typeof(Inventory));
			sAudioPlayer = (AudioPlayer)GetComponent(typeof(AudioPlayer));
		}
		else
		{
			triggerLinked = (Trigger)GetComponent(typeof(Trigger));
			difficultyCalc = (int)((float)nombreSpikes + vitesse);
		}
		// Every instance starts disabled. The player's instance is enabled only by
		// SendInfosToPlayer after a successful TryToPick.
		enabled = false;
	}

	public virtual void Update()
	{
		// Lock-side instances hold settings only. Just the player's instance runs the game.
		if (!onPlayer)
		{
			return;
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) || cInput.GetKeyDown("Use"))
		{
			Exit();
			return;
		}
		// Checked before the lowering branch, which shares the same key, so a broken pick retries
		// instead of being lowered.
		if (cInput.GetKeyDown("Use item") && pickLife <= 0 && pickRestants > 0)
		{
			Retry();
			return;
		}
		if (pickRestants > 0 && pickLife > 0 && pickYDirection == 0 && cInput.GetKeyDown("Use item"))
		{
			pickYDirection = 1;
			PickDown();
		}
		if (pickYDirection == 0)
		{
			// Default vitesse 1 with no skill reduction gives 6 px per frame. A reduction of 3
			// gives 3 px per frame, and the result never drops below 1.5.
			float pickSpeed = 4f + 2f * vitesse - vitesseReducSkill;
			if (!(pickSpeed >= 1.5f))
			{
				pickSpeed = 1.5f;
			}
			if (pickMovesToRight)
			{
				posPick.x = Mathf.MoveTowards(posPick.x, 288f, pickSpeed);
				if (!(posPick.x < 288f))
				{
					pickMovesToRight = false;
				}
			}
			else
			{
				posPick.x = Mathf.MoveTowards(posPick.x, 0f, pickSpeed);
				if (!(posPick.x > 0f))
				{
					pickMovesToRight = true;
				}
			}
		}
		else if (pickYDirection == 1)
		{
			posPick.y = Mathf.MoveTowards(posPick.y, 20f, 3f);
			if (!(posPick.y < 20f))
			{
				pickYDirection = 2;
			}
		}
		else if (pickYDirection == 2)
		{
			posPick.y = Mathf.MoveTowards(posPick.y, 0f, 3f);
			if (!(posPick.y > 0f))
			{
				posPick.y = 0f;
				pickYDirection = 0;
			}
		}
		// Builds a layout if none exists yet, so the slot loop below has arrays to read.
		if (alsPosition == null)
		{
			PrepareSerrure();
		}
		for (int i = 0; i < alsPosition.Length; i++)
		{
			if (alsActivated[i] && (float)alsPosition[i] < 32f)
			{
				alsPosition[i] = (int)Mathf.MoveTowards((float)alsPosition[i], 32f, 1f);
				// The game ends on the frame the last activated pin reaches 32, provided every
				// lock pin has been hit.
				if (alsPosition[i] == 32 && nombreLocksActivated == nombreLocks)
				{
					for (int j = 0; j < 5; j++)
					{
						sStats.IncreaseSkill(SkillEnum.Crochetage);
					}
					triggerLinked.Unlock(false);
					// Detaches the padlock and gives it physics so the explosion force throws it
					// off the lock.
					cadenasTr.parent = null;
					((Collider)cadenasTr.GetComponent(typeof(Collider))).enabled = true;
					Rigidbody rigidbody = (Rigidbody)cadenasTr.gameObject.AddComponent(typeof(Rigidbody));
					Vector3 position = cadenasTr.position;
					position += new Vector3(UnityEngine.Random.Range(-0.2f, 0.3f), UnityEngine.Random.Range(0f, 0.3f), UnityEngine.Random.Range(-0.2f, 0.3f));
					rigidbody.AddExplosionForce(200f, position, 1f, 3f);
					Exit();
					break;
				}
			}
			else if (!alsActivated[i])
			{
				// Slots that are not activated sink back toward 0 one pixel per frame, for example
				// after Retry or Exit.
				alsPosition[i] = (int)Mathf.MoveTowards((float)alsPosition[i], 0f, 1f);
			}
		}
	}

	public virtual void Exit()
	{
		// Only acts when running, which makes repeated calls harmless. It re-enables the
		// components PrepareSerrure turned off.
		if (enabled)
		{
			((cb)GetComponent(typeof(cb))).enabled = true;
			((Deplacement)GetComponent(typeof(Deplacement))).enabled = true;
			for (int i = 0; i < alsActivated.Length; i++)
			{
				alsActivated[i] = false;
			}
			enabled = false;
		}
	}

	public virtual void SendInfosToPlayer()
	{
		Crochetage crochetage = (Crochetage)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Crochetage));
		if ((bool)messageFromTrigger)
		{
			crochetage.messageFromTrigger = messageFromTrigger;
		}
		else
		{
			crochetage.messageFromTrigger = null;
		}
		// When the player has no lockpick, TryToPick shows a tip and nothing is copied or enabled.
		if (!crochetage.TryToPick())
		{
			return;
		}
		crochetage.nombreLocks = nombreLocks;
		crochetage.nombreSpikes = nombreSpikes;
		crochetage.vitesse = vitesse;
		// Prints a notice but still continues, passing the missing trigger along.
		if (!triggerLinked)
		{
			UnityEngine.MonoBehaviour.print("Erreur");
		}
		crochetage.triggerLinked = triggerLinked;
		crochetage.cadenasTr = transform.Find("Cadenas");
		crochetage.enabled = true;
		crochetage.PrepareSerrure();
	}

	public virtual void CalculeSkillReduc()
	{
		// For example, a skill total of 10 gives (10 - 1) / 3 = 3.
		vitesseReducSkill = (float)(sStats.crochetage.total - 1) / 3f;
	}

	public virtual bool TryToPick()
	{
		int result;
		if (!onPlayer)
		{
			result = 0;
		}
		else
		{
			// Language 1 picks the French texts, and any other value picks the English ones. The
			// same field also chooses the hint labels in OnGUI.
			language = PlayerPrefs.GetInt("Language", 0);
			pickRestants = Inventaire.CountItems("lockpick");
			if (pickRestants <= 0)
			{
				switch (language)
				{
				case 1:
					((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("J'ai besoin d'outils de crochetage pour ouvrir ça");
					if ((bool)messageFromTrigger)
					{
						((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips(messageFromTrigger.textIfLockedFr);
					}
					break;
				default:
					((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips("I need some lockpicks to open this");
					if ((bool)messageFromTrigger)
					{
						((OnScreenMessage)GetComponent(typeof(OnScreenMessage))).DisplayTips(messageFromTrigger.textIfLockedEn);
					}
					break;
				}
				result = 0;
			}
			else
			{
				result = 1;
			}
		}
		return result != 0;
	}

	public virtual void PrepareSerrure()
	{
		pickRestants = Inventaire.CountItems("lockpick");
		((cb)GetComponent(typeof(cb))).enabled = false;
		((Deplacement)GetComponent(typeof(Deplacement))).enabled = false;
		CalculeSkillReduc();
		nombreLocksActivated = 0;
		airLockSpike = new int[5];
		alsActivated = new bool[airLockSpike.Length];
		alsPosition = new int[airLockSpike.Length];
		// Seven or more pins cannot fit in five slots. In that case the method returns with every
		// slot left empty.
		if (nombreLocks + nombreSpikes > airLockSpike.Length)
		{
			UnityEngine.MonoBehaviour.print("Erreur: trop de spikes ou de locks dans la serrure");
			return;
		}
		int locksToPlace = nombreLocks;
		int spikesToPlace = nombreSpikes;
		int slot;
		// Picks random slots until a free one turns up. This always ends, because the guard above
		// leaves enough free slots.
		while (locksToPlace > 0)
		{
			slot = UnityEngine.Random.Range(0, airLockSpike.Length);
			if (airLockSpike[slot] == 0)
			{
				locksToPlace--;
				airLockSpike[slot] = 1;
			}
		}
		while (spikesToPlace > 0)
		{
			slot = UnityEngine.Random.Range(0, airLockSpike.Length);
			if (airLockSpike[slot] == 0)
			{
				spikesToPlace--;
				airLockSpike[slot] = 2;
			}
		}
	}

	public virtual void PickDown()
	{
		int pickX = (int)posPick.x;
		for (int i = 0; i < alsActivated.Length; i++)
		{
			// Slot i accepts pick x values strictly between 8 + 56i and 56(i + 1). For x = 100,
			// slot 1 matches (64 < 100 < 112), while x = 60 lands in a gap and falls through to
			// BreakPick(1).
			if (!alsActivated[i] && pickX > 8 + i * 56 && pickX < (i + 1) * 56)
			{
				switch (airLockSpike[i])
				{
				// An empty slot costs one hit and stays unactivated.
				case 0:
					BreakPick(1);
					return;
				// A spike costs the whole pick, but the slot is still marked activated, so its pin
				// rises.
				case 2:
					BreakPick(2);
					break;
				default:
				{
					nombreLocksActivated++;
					sAudioPlayer.PlaySound("Crochetage0");
					var skillResult = sStats.IncreaseSkill(SkillEnum.Crochetage);
					if (skillResult[0])
					{
						CalculeSkillReduc();
					}
					break;
				}
				}
				// Only reached for lock pins and spikes. Since only unactivated slots match, this
				// always sets the flag to true.
				alsActivated[i] = !alsActivated[i];
				return;
			}
		}
		// A press outside every open slot window counts as a miss.
		BreakPick(1);
	}

	public virtual void BreakPick(int lost)
	{
		pickLife -= lost;
		if (pickLife <= 0)
		{
			sAudioPlayer.PlaySound("Crochetage1");
			pickRestants--;
			// Removes one lockpick from the inventory slot that HasItem reports.
			int lockpickIndex = Inventaire.HasItem("lockpick");
			Inventaire.inventaire[lockpickIndex].RemoveBreakAndDestroy(1);
		}
		else
		{
			sAudioPlayer.PlaySound("Crochetage2");
		}
	}

	public virtual void Retry()
	{
		// Resets activation, pick life and the lock count, but keeps the same layout.
		for (int i = 0; i < alsActivated.Length; i++)
		{
			alsActivated[i] = false;
		}
		pickLife = 2;
		nombreLocksActivated = 0;
	}

	public virtual void OnGUI()
	{
		if (!onPlayer)
		{
			return;
		}
		GUI.skin = crochetageSkin;
		Vector2 lockSize = new Vector2(320f, 168f);
		// A 320x168 lock centred on screen. Every other element is placed relative to this rect.
		Rect rect = new Rect(Screen.width / 2 - lockSize.x / 2f, Screen.height / 2 - lockSize.y / 2f, lockSize.x, lockSize.y);
		Vector2 pickSize = new Vector2(387f, 45f);
		Vector2 pinSize = new Vector2(40f, 80f);
		GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width, rect.height), tSerrure);
		if (pickLife > 0 && pickRestants > 0)
		{
			if (pickLife < 2)
			{
				GUI.color = new Color(1f, 0.5f, 0.5f);
			}
			// Drawn at the same x offset of 8 used by PickDown's hit windows. The pick is tinted
			// red after it has taken one hit.
			GUI.DrawTexture(new Rect(rect.x + 8f + posPick.x, rect.y + 20f + posPick.y, pickSize.x, pickSize.y), tPick);
		}
		GUI.color = new Color(1f, 1f, 1f);
		for (int i = 0; i < airLockSpike.Length; i++)
		{
			// Each pin is drawn inside a group as tall as the pin, so changing alsPosition slides
			// the pin within that clipped band. Slots are 56 px apart, which is the pin width plus
			// a 16 px gap.
			int pinGroupY = (int)(rect.y + lockSize.y - pinSize.y - 16f);
			GUI.BeginGroup(new Rect(0f, pinGroupY, Screen.width, pinSize.y));
			GUI.DrawTexture(new Rect(rect.x + 24f + (float)i * (16f + pinSize.x), alsPosition[i], pinSize.x, pinSize.y), tAirPistonPiques[airLockSpike[i]]);
			GUI.EndGroup();
			GUI.DrawTexture(new Rect(rect.x + 24f + (float)i * (16f + pinSize.x), rect.y + lockSize.y - 16f, pinSize.x, 8f), tPlateauBas);
		}
		// GUI.color persists between draws, so each block sets its own alpha before drawing.
		Color color = GUI.color;
		color.a = 0.3f;
		GUI.color = color;
		GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width, rect.height), tSerrureOmbre);
		Vector2 lockpicksPos = new Vector2(rect.x - 64f - 15f, rect.y + 32f);
		Color color2 = GUI.color;
		color2.a = 0.8f;
		GUI.color = color2;
		GUI.DrawTexture(new Rect(lockpicksPos.x, lockpicksPos.y, 64f, 64f), squares[1]);
		GUI.DrawTexture(new Rect(lockpicksPos.x, lockpicksPos.y + 64f, 64f, 32f), squares[0]);
		Color color3 = GUI.color;
		color3.a = 1f;
		GUI.color = color3;
		GUI.DrawTexture(new Rect(lockpicksPos.x, lockpicksPos.y, 64f, 64f), tCrochets);
		// Shows the lockpicks left, as counted at the start and reduced by each broken pick.
		GUI.Label(new Rect(lockpicksPos.x, lockpicksPos.y + 64f, 64f, 32f), string.Empty + pickRestants);
		Vector2 hintSize = new Vector2(rect.width, 40f);
		Color color4 = GUI.color;
		color4.a = 0.8f;
		GUI.color = color4;
		GUI.DrawTexture(new Rect(rect.x, rect.y + rect.height + 15f, hintSize.x, hintSize.y), squares[2]);
		GUI.DrawTexture(new Rect(rect.x, rect.y + rect.height + 20f + hintSize.y, hintSize.x, hintSize.y), squares[0]);
		Color color5 = GUI.color;
		color5.a = 1f;
		GUI.color = color5;
		Rect[] hintRects = new Rect[2];
		hintRects[0] = new Rect(rect.x, rect.y + rect.height + 12f, hintSize.x, hintSize.y);
		hintRects[1] = new Rect(rect.x, rect.y + rect.height + 20f + hintSize.y, hintSize.x, hintSize.y);
		if (language == 1)
		{
			GUI.Label(hintRects[1], cInput.GetText("Use", 1) + ": Annuler");
			if (pickLife <= 0 && pickRestants > 0)
			{
				GUI.Label(hintRects[0], cInput.GetText("Use item", 1) + ": Re-tenter");
			}
			else
			{
				GUI.Label(hintRects[0], cInput.GetText("Use item", 1) + ": Baisser l'outil");
			}
		}
		else
		{
			GUI.Label(hintRects[1], cInput.GetText("Use", 1) + ": Cancel");
			if (pickLife <= 0 && pickRestants > 0)
			{
				GUI.Label(hintRects[0], cInput.GetText("Use item", 1) + ": Retry");
			}
			else
			{
				GUI.Label(hintRects[0], cInput.GetText("Use item", 1) + ": Lower the pick");
			}
		}
	}

	public virtual void Main()
	{
	}
}
