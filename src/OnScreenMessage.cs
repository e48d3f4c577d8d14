/*
 * Shows fading on-screen text through immediate-mode GUI: three fixed quest lines and a stack of
 * tips near the bottom of the screen. DisplayText and DisplayTips set an entry and restart a timer
 * on the Timer component named after the entry's index. Update sets an entry's alpha target to
 * zero once Timers.Cooldown returns true for that timer, eases the current alpha toward the
 * target, and drops or blanks faded entries. OnGUI draws every entry each pass, with a black
 * outline, at its current alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class OnScreenMessage : MonoBehaviour
{
	private Timer Timers;

	private AudioPlayer sAudioPlayer;

	private string[] texteDisplayed;

	private float[] texteAlpha;

	private float[] texteAlphaToBe;

	/// <summary>
	/// These three lists and tipsIds are parallel: every add or removal touches all four at the
	/// same index.
	/// </summary>
	private UnityScript.Lang.Array tipsDisplayed;

	private UnityScript.Lang.Array tipsAlpha;

	private UnityScript.Lang.Array tipsAlphaToBe;

	/// <summary>
	/// Holds a fresh object per tip, kept only as an identity so a typing coroutine can find its
	/// tip after indices shift.
	/// </summary>
	private System.Collections.Generic.List<object> tipsIds;

	public GUISkin skinQuete;

	public Texture2D[] squares;

	public string[] boxTexte;

	public virtual void Start()
	{
		Timers = (Timer)GetComponent(typeof(Timer));
		sAudioPlayer = (AudioPlayer)GetComponent(typeof(AudioPlayer));
		texteDisplayed = new string[3];
		texteAlpha = new float[3];
		texteAlphaToBe = new float[3];
		boxTexte = new string[2];
	}

	public virtual void Update()
	{
		// The tip lists are made here rather than in Start, so they are never null once Update has
		// run. DisplayTips also makes them if it is called before the first Update.
		MakeTipLists();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			HideAllTips();
		}
		int tipIndex = 0;
		while (tipIndex < tipsDisplayed.length)
		{
			if (!RuntimeServices.EqualityOperator(tipsDisplayed[tipIndex], string.Empty) && !RuntimeServices.EqualityOperator(tipsDisplayed[tipIndex], null) && Timers.Cooldown(RuntimeServices.op_Addition("TipText", tipIndex), 3.5f))
			{
				tipsAlphaToBe[tipIndex] = 0;
			}
			if (!RuntimeServices.EqualityOperator(tipsAlpha[tipIndex], tipsAlphaToBe[tipIndex]))
			{
				// Alpha moves 10% of the remaining gap each frame. Fading from 1, it falls to 0.05
				// or below after 29 frames (0.9^29 ≈ 0.047), and the tip is then removed.
				tipsAlpha[tipIndex] = Mathf.Lerp(RuntimeServices.UnboxSingle(tipsAlpha[tipIndex]), RuntimeServices.UnboxSingle(tipsAlphaToBe[tipIndex]), 0.1f);
			}
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", tipsAlpha[tipIndex], 0.05f)))
			{
				tipsDisplayed.RemoveAt(tipIndex);
				tipsAlpha.RemoveAt(tipIndex);
				tipsAlphaToBe.RemoveAt(tipIndex);
				tipsIds.RemoveAt(tipIndex);
				// Timers are named by index, so each remaining slot i takes the running time of
				// slot i+1, moving elapsed times down along with the entries.
				for (int i = 0; i < tipsDisplayed.length; i++)
				{
					Timers.ChangeTimerValue(RuntimeServices.op_Addition("TipText", i), Timers.RunningFor(RuntimeServices.op_Addition("TipText", i + 1)));
				}
			}
			tipIndex++;
		}
		int lineIndex = 0;
		while (lineIndex < 3)
		{
			// Quest lines wait 4 on their "QuestText" timer, against 3.5 for tips, and are blanked
			// rather than removed.
			if (texteDisplayed[lineIndex] != string.Empty && texteDisplayed[lineIndex] != null && Timers.Cooldown(RuntimeServices.op_Addition("QuestText", lineIndex), 4))
			{
				texteAlphaToBe[lineIndex] = 0;
			}
			if (texteAlpha[lineIndex] != texteAlphaToBe[lineIndex])
			{
				texteAlpha[lineIndex] = Mathf.Lerp(texteAlpha[lineIndex], texteAlphaToBe[lineIndex], 0.1f);
			}
			else if (!(texteAlpha[lineIndex] > 0))
			{
				texteDisplayed[lineIndex] = string.Empty;
			}
			lineIndex++;
		}
	}

	public virtual void DisplayText(string textEn, string textFr, int line)
	{
		// "Language" 1 picks the French text; any other value, including the default 0 for an
		// unset key, picks the English.
		if (PlayerPrefs.GetInt("Language", 0) == 1)
		{
			StartCoroutine(DisplayText(textFr, line));
		}
		else
		{
			StartCoroutine(DisplayText(textEn, line));
		}
	}

	public virtual IEnumerator DisplayText(string texte, int line)
	{
		if (line == 1)
		{
			if (!(Time.timeScale <= 0f))
			{
				yield return new WaitForSeconds(1f);
			}
		}
		texteDisplayed[line] = texte;
		texteAlphaToBe[line] = 1;
		Timers.InitializeTimer(RuntimeServices.op_Addition("QuestText", line));
	}

	/// <summary>
	/// Types out the tip at index line. Its entry is blanked, then rebuilt one character at a time,
	/// with a frame wait before every (VitesseDialogue + 1)th character; a setting of 0 adds one
	/// character per frame and 2 adds three.
	/// </summary>
	public virtual IEnumerator DefileTexte(string texteUsed, int line)
	{
		object tipId = tipsIds[line];
		object currentText = tipsDisplayed[line];
		if (!(currentText is string))
		{
			currentText = RuntimeServices.Coerce(currentText, typeof(string));
		}
		string fullText = (string)currentText;
		tipsDisplayed[line] = string.Empty;
		int dialogueSpeed = PlayerPrefs.GetInt("VitesseDialogue", 0);
		for (int i = 0; i < fullText.Length; i++)
		{
			if (i % (dialogueSpeed + 1) == 0)
			{
				yield return new WaitForEndOfFrame();
				// Earlier tips may have been removed during the wait, so the index is found again
				// from the tip's id; if the tip itself is gone, the coroutine stops.
				line = tipsIds.IndexOf(tipId);
				if (line < 0)
				{
					yield break;
				}
				if ((bool)sAudioPlayer)
				{
					sAudioPlayer.PlaySound("Speech");
				}
			}
			tipsDisplayed[line] = RuntimeServices.InvokeBinaryOperator("op_Addition", tipsDisplayed[line], fullText[i]);
		}
		tipsDisplayed[line] = fullText;
	}

	public virtual void DisplayTips(string[] texte)
	{
		for (int i = 0; i < texte.Length; i++)
		{
			DisplayTips(texte[i], 0);
		}
	}

	public virtual void DisplayTips(string texte)
	{
		DisplayTips(texte, 0);
	}

	void MakeTipLists()
	{
		if (tipsDisplayed == null)
		{
			tipsDisplayed = new UnityScript.Lang.Array();
			tipsAlpha = new UnityScript.Lang.Array();
			tipsAlphaToBe = new UnityScript.Lang.Array();
			tipsIds = new System.Collections.Generic.List<object>();
		}
	}

	/// <summary>
	/// Does nothing if a listed tip has equal text. Otherwise the tip is pushed at full alpha,
	/// typed out by DefileTexte and given a "TipText" timer. Then linesToPass " " entries follow
	/// it, each taking a row of its own and fading on its own timer.
	/// </summary>
	public virtual void DisplayTips(string texte, int linesToPass)
	{
		MakeTipLists();
		for (int i = 0; i < tipsDisplayed.length; i++)
		{
			if (RuntimeServices.EqualityOperator(tipsDisplayed[i], texte))
			{
				return;
			}
		}
		tipsDisplayed.push(texte);
		tipsAlphaToBe.push(1);
		tipsAlpha.push(1);
		tipsIds.Add(new object());
		StartCoroutine(DefileTexte("tips", tipsDisplayed.length - 1));
		Timers.InitializeTimer(RuntimeServices.op_Addition("TipText", tipsDisplayed.length - 1));
		for (int j = 0; j < linesToPass; j++)
		{
			tipsDisplayed.push(" ");
			tipsAlphaToBe.push(1);
			tipsAlpha.push(1);
			tipsIds.Add(new object());
			Timers.InitializeTimer(RuntimeServices.op_Addition("TipText", tipsDisplayed.length - 1));
		}
	}

	/// <summary>
	/// Also run when Update sees Escape; each non-empty tip fades out, and Update then removes it.
	/// </summary>
	public virtual void HideAllTips()
	{
		for (int i = 0; i < tipsDisplayed.length; i++)
		{
			if (!RuntimeServices.EqualityOperator(tipsDisplayed[i], string.Empty) && !RuntimeServices.EqualityOperator(tipsDisplayed[i], null))
			{
				tipsAlphaToBe[i] = 0;
			}
		}
	}

	public virtual void OnGUI()
	{
		GUI.depth = 0;
		GUI.skin = skinQuete;
		float baseFontSize = 50;
		Vector2 line0Size = new Vector2(Screen.width, 90);
		Vector2 line1Size = new Vector2(Screen.width, 80);
		Vector2 line2Size = new Vector2(Screen.width, 90);
		Rect line0Rect = new Rect(Screen.width / 2 - line0Size.x / 2 - 50, Screen.height / 6, line0Size.x, line0Size.y);
		Rect line1Rect = new Rect(Screen.width / 2 - line1Size.x / 2 + 50, Screen.height / 6 + line0Size.y, line1Size.x, line1Size.y);
		Rect line2Rect = new Rect(Screen.width / 2 - line2Size.x / 2, line1Rect.y + line1Rect.height, line2Size.x, line2Size.y);
		if (texteDisplayed[0] != string.Empty && texteDisplayed[0] != null)
		{
			GUI.BeginGroup(line0Rect);
			float alpha = texteAlpha[0];
			Color color = GUI.color;
			color.a = alpha;
			GUI.color = color;
			DrawOutline(new Rect(0f, 0f, line0Size.x, line0Size.y), texteDisplayed[0], Color.black, 3f, GUI.color.a);
			GUI.Label(new Rect(0f, 0f, line0Size.x, line0Size.y), texteDisplayed[0]);
			GUI.EndGroup();
		}
		if (texteDisplayed[2] != string.Empty && texteDisplayed[2] != null)
		{
			float alpha = texteAlpha[2];
			Color color = GUI.color;
			color.a = alpha;
			GUI.color = color;
			GUI.BeginGroup(line2Rect);
			DrawOutline(new Rect(0f, 0f, line2Size.x, line2Size.y), texteDisplayed[2], Color.black, 3f, GUI.color.a);
			GUI.Label(new Rect(0f, 0f, line2Size.x, line2Size.y), texteDisplayed[2]);
			GUI.EndGroup();
		}
		GUI.skin.label.fontSize = (int)(baseFontSize / 3 * 2);
		if (texteDisplayed[1] != string.Empty && texteDisplayed[1] != null)
		{
			GUI.BeginGroup(line1Rect);
			float alpha = texteAlpha[1];
			Color color = GUI.color;
			color.a = alpha;
			GUI.color = color;
			DrawOutline(new Rect(0f, 0f, line1Size.x, line1Size.y), texteDisplayed[1], Color.black, 3f, GUI.color.a);
			GUI.Label(new Rect(0f, 0f, line1Size.x, line1Size.y), texteDisplayed[1]);
			GUI.EndGroup();
		}
		GUI.skin.label.fontSize = 20;
		if (tipsDisplayed != null && tipsDisplayed.length > 0)
		{
			int tipIndex = 0;
			while (tipIndex < tipsDisplayed.length)
			{
				object tipAlpha = tipsAlpha[tipIndex];
				Color color = GUI.color;
				color.a = RuntimeServices.UnboxSingle(tipAlpha);
				GUI.color = color;
				// Tip 0 sits 200 px above the bottom and each later tip 80 px higher; on a 1080 px
				// screen, tip 0 is at y 880 and tip 1 at 800.
				Rect tipRect = new Rect(0f, Screen.height - 200 - tipIndex * 80, Screen.width, 80f);
				object tipText = tipsDisplayed[tipIndex];
				if (!(tipText is string))
				{
					tipText = RuntimeServices.Coerce(tipText, typeof(string));
				}
				DrawOutline(tipRect, (string)tipText, Color.black, 3f, GUI.color.a);
				UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[] { new Rect(0f, Screen.height - 200 - tipIndex * 80, Screen.width, 80f), tipsDisplayed[tipIndex] }, typeof(MonoBehaviour));
				tipIndex++;
			}
		}
		GUI.skin.label.fontSize = (int)baseFontSize;
	}

	/// <summary>
	/// Draws text four times in outColor at alpha, shifted half of size left, right, up and down,
	/// so the caller's label covers the middle; size 3 gives 1.5 px each way. The shifts net to
	/// zero and GUI.color is restored.
	/// </summary>
	public virtual void DrawOutline(Rect rect, string text, Color outColor, float size, float alpha)
	{
		float halfSize = size * 0.5f;
		Color savedColor = GUI.color;
		GUI.color = outColor;
		Color fadedColor = GUI.color;
		fadedColor.a = alpha;
		GUI.color = fadedColor;
		rect.x -= halfSize;
		GUI.Label(rect, text);
		rect.x += size;
		GUI.Label(rect, text);
		rect.x -= halfSize;
		rect.y -= halfSize;
		GUI.Label(rect, text);
		rect.y += size;
		GUI.Label(rect, text);
		rect.y -= halfSize;
		GUI.color = savedColor;
	}

	public virtual void DrawShadow(Rect rect, string text, Color shadowColor, Vector2 direction, float alpha)
	{
		Color savedColor = GUI.color;
		GUI.color = shadowColor;
		Color fadedColor = GUI.color;
		fadedColor.a = alpha;
		GUI.color = fadedColor;
		rect.x += direction.x;
		rect.y += direction.y;
		GUI.Label(rect, text);
		GUI.color = savedColor;
	}

	public virtual void Main()
	{
	}
}
