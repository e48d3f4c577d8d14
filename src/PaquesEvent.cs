/*
 * Counts the objects still left in play in an Easter level. Each object carrying this component
 * registers with the instance on the "LevelManager" GameObject in Start and unregisters in
 * OnDisable. That instance, given a thing of -1 or less, draws the counts, and a closing message
 * once both reach zero.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PaquesEvent : MonoBehaviour
{
	/// <summary>
	/// A value of 0 counts toward nombreOeuf and 1 toward nombreCultistes; any other value, such as
	/// the manager's own, changes neither.
	/// </summary>
	public int thing;

	private int nombreOeufMax;

	private int nombreCultistesMax;

	private int nombreOeuf;

	private int nombreCultistes;

	public GUISkin skin;

	public Texture2D[] textures;

	private int language;

	private PaquesEvent levelManager;

	public virtual void Start()
	{
		levelManager = (PaquesEvent)GameObject.Find("LevelManager").GetComponent(typeof(PaquesEvent));
		levelManager.AddCompteur(thing);
		language = PlayerPrefs.GetInt("Language", 0);
	}

	public virtual void Update()
	{
		if (!(base.transform.position.y >= 1.6f))
		{
			print(base.transform.name);
		}
	}

	// A counted object leaves play when it is disabled: picked up (hidden in the hand once there,
	// or destroyed onto a stack) or killed and destroyed. It reports once; a counter already
	// unloaded with the level is not told.
	public virtual void OnDisable()
	{
		if (levelManager) levelManager.RemoveThing(thing);
		levelManager = null;
	}

	public virtual void AddCompteur(int num)
	{
		if (num == 0)
		{
			nombreOeuf++;
		}
		else if (num == 1)
		{
			nombreCultistes++;
		}
		// The maxima follow each registration, so after five objects with thing 0 register,
		// nombreOeufMax is 5. A removal made before later registrations lowers the next maximum.
		nombreOeufMax = nombreOeuf;
		nombreCultistesMax = nombreCultistes;
	}

	public virtual void RemoveThing(int num)
	{
		if (num == 0)
		{
			nombreOeuf--;
		}
		else if (num == 1)
		{
			nombreCultistes--;
		}
	}

	public virtual void OnGUI()
	{
		if (thing <= -1)
		{
			GUI.skin = skin;
			GUI.DrawTexture(new Rect((float)(Screen.width - 64 - 32 - 80), 15f, 64f, 64f), textures[0]);
			GUI.DrawTexture(new Rect((float)(Screen.width - 64 - 32 - 80), 85f, 64f, 64f), textures[1]);
			// Shows found over total as the maximum minus the remaining count; with 5 eggs and 3
			// left it reads "2/5".
			GUI.Label(new Rect((float)(Screen.width - 32 - 80), 15f, 80f, 64f), RuntimeServices.op_Addition(RuntimeServices.op_Addition(nombreOeufMax - nombreOeuf, "/"), nombreOeufMax));
			GUI.Label(new Rect((float)(Screen.width - 32 - 80), 85f, 80f, 64f), RuntimeServices.op_Addition(RuntimeServices.op_Addition(nombreCultistesMax - nombreCultistes, "/"), nombreCultistesMax));
			float fontSize = GUI.skin.label.fontSize;
			GUI.skin.label.fontSize = 20;
			if (nombreCultistes == 0 && nombreOeuf == 0)
			{
				if (language == 1)
				{
					GUI.Label(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 - 32, 200f, 64f), "Vous avez sauvé Paques! Bonnes vacances!");
				}
				else
				{
					GUI.Label(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 - 32, 200f, 64f), "You saved Easter! Happy holidays!");
				}
			}
			GUI.skin.label.fontSize = (int)fontSize;
		}
	}

	public virtual void Main()
	{
	}
}
