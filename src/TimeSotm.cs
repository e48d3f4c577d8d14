/*
 * Drives the scene's ambient light from an hour counter. AddHour advances heure through 1 to 24,
 * DayCycle maps the hour to a target colour, and Update eases RenderSettings.ambientLight toward
 * whichever target applies. Dark areas use a fixed dim grey, blind fades to black, and
 * couleurAmbianteFixe pins the light to the colour read at start. Hourly colours apply only when
 * the main camera's CameraPlayer reports dayNightCycle true.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class TimeSotm : MonoBehaviour
{
	public int heure = 10;
	private int i;
	private bool changeLum;
	public bool inDark;
	[HideInInspector()]
	public bool blind;
	/// <summary>
	/// Target colour as 0–255 channel values in x, y and z; DayCycle leaves it unchanged for an
	/// hour outside 1 to 24.
	/// </summary>
	private Vector3 colors;
	private Color32 colorAtStart;
	public bool couleurAmbianteFixe;

	public virtual void Start ()
	{
		colorAtStart = RenderSettings.ambientLight;
		// dayNightCycle is read by name at runtime, so the camera tagged MainCamera must carry a
		// CameraPlayer component.
		if ((RuntimeServices.ToBool (UnityRuntimeServices.GetProperty (GameObject.FindGameObjectWithTag ("MainCamera").GetComponent ("CameraPlayer"), "dayNightCycle"))) && (!inDark)) {
			changeLum = true;
			DayCycle ();
		} else if (inDark) {
			changeLum = false;
			RenderSettings.ambientLight = new Color32 (51, 51, 51, 255);
		} else
			changeLum = false;
	}

	public virtual void Update ()
	{
		// Checks run in priority order: blind, fixed colour, day cycle, dark, then back toward the
		// start colour. A lerp factor of 3 * deltaTime closes about 5% of the gap per frame at 60
		// fps.
		if (blind)
			RenderSettings.ambientLight = Color.Lerp (RenderSettings.ambientLight, new Color32 (0, 0, 0, 255), 3 * Time.deltaTime);
		else if (couleurAmbianteFixe)
			RenderSettings.ambientLight = colorAtStart;
		else if ((changeLum) && (!inDark))
			RenderSettings.ambientLight = Color.Lerp (RenderSettings.ambientLight, new Color32 ((byte)colors.x, (byte)colors.y, (byte)colors.z, 255), 3 * Time.deltaTime);
		else if (inDark)
			RenderSettings.ambientLight = Color.Lerp (RenderSettings.ambientLight, new Color32 (51, 51, 51, 255), 3 * Time.deltaTime);
		else
			RenderSettings.ambientLight = Color.Lerp (RenderSettings.ambientLight, colorAtStart, 3 * Time.deltaTime);
	}

	public virtual void OnLevelWasLoaded ()
	{
		// A newly loaded level may set its own ambient colour, so the start colour is captured
		// again.
		colorAtStart = RenderSettings.ambientLight;
		if ((RuntimeServices.ToBool (UnityRuntimeServices.GetProperty (GameObject.FindGameObjectWithTag ("MainCamera").GetComponent ("CameraPlayer"), "dayNightCycle"))) && (!inDark)) {
			changeLum = true;
			DayCycle ();
		} else
			changeLum = false;
		if (inDark)
			RenderSettings.ambientLight = new Color32 (51, 51, 51, 255);
	}

	public virtual void AddHour ()
	{
		heure++;
		// Wraps from 24 to 1, so hour 24 is followed by 1 rather than 0.
		if (heure > 24)
			heure = 1;
		if ((changeLum) && (!inDark))
			DayCycle ();
	}

	public virtual void EnterDark ()
	{
		inDark = true;
		RenderSettings.ambientLight = new Color32 (51, 51, 51, 255);
	}

	public virtual void ExitDark ()
	{
		inDark = false;
		DayCycle ();
	}

	public virtual void SwitchDark ()
	{
		if (inDark) {
			inDark = false;
			DayCycle ();
		} else {
			inDark = true;
			RenderSettings.ambientLight = new Color32 (51, 51, 51, 255);
		}
	}

	public virtual void DayCycle ()
	{
		if (heure == 1)
			colors = new Vector3 (51, 51, 61);
		else if (heure == 2)
			colors = new Vector3 (51, 51, 61);
		else if (heure == 3)
			colors = new Vector3 (51, 51, 61);
		else if (heure == 4)
			colors = new Vector3 (51, 51, 61);
		else if (heure == 5)
			colors = new Vector3 (60, 55, 55);
		else if (heure == 6)
			colors = new Vector3 (70, 60, 60);
		else if (heure == 7)
			colors = new Vector3 (75, 65, 65);
		else if (heure == 8)
			colors = new Vector3 (70, 70, 70);
		else if (heure == 9)
			colors = new Vector3 (90, 90, 90);
		else if (heure == 10)
			colors = new Vector3 (120, 120, 120);
		else if (heure == 11)
			colors = new Vector3 (140, 140, 140);
		else if (heure == 12)
			colors = new Vector3 (155, 155, 155);
		else if (heure == 13)
			colors = new Vector3 (155, 155, 155);
		else if (heure == 14)
			colors = new Vector3 (155, 155, 155);
		else if (heure == 15)
			colors = new Vector3 (150, 150, 150);
		else if (heure == 16)
			colors = new Vector3 (145, 145, 145);
		else if (heure == 17)
			colors = new Vector3 (140, 140, 140);
		else if (heure == 18)
			colors = new Vector3 (135, 135, 135);
		else if (heure == 19)
			colors = new Vector3 (125, 125, 125);
		else if (heure == 20)
			colors = new Vector3 (110, 110, 110);
		else if (heure == 21)
			colors = new Vector3 (90, 90, 110);
		else if (heure == 22)
			colors = new Vector3 (80, 80, 100);
		else if (heure == 23)
			colors = new Vector3 (60, 60, 80);
		else if (heure == 24)
			colors = new Vector3 (51, 51, 71);
	}

	public virtual void OnGUI ()
	{

	}

	public virtual void Main ()
	{
		// Calls AddHour at once and then every 90 seconds, so a full 24-hour day lasts 36 minutes.
		InvokeRepeating ("AddHour", 0, 90);
	}
}
