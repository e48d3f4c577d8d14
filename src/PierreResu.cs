/*
 * Acts as a respawn point, either a bed or a stone with "CentreN", "CentreB" and "PicsRotation"
 * children. A stone activates when the player comes within 8 units: it swaps its centre pieces,
 * toggles lights, eases the "PicsRotation" child out and its rotation speed up, then records the
 * respawn point on the player's Stats. A bed does nothing in Update and sets the point only when
 * SetRespawnPoint is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PierreResu : MonoBehaviour
{
	private RandomPosRot sRandomPosRot;

	private Transform player;

	private Stats playerStats;

	private AudioSource audioS;

	private GameObject[] centre;

	private Transform pics;

	public bool bed;

	public bool actif;

	public bool useLights;

	[Range(0f, 1f)]
	public float respawnAmbient;

	public int respawnRotY;

	public PierreResu()
	{
		respawnAmbient = 0.99f;
		respawnRotY = -1;
	}

	public virtual IEnumerator Start()
	{
		audioS = (AudioSource)GetComponent(typeof(AudioSource));
		if (!bed)
		{
			centre = new GameObject[2];
			centre[0] = base.transform.Find("CentreN").gameObject;
			centre[1] = base.transform.Find("CentreB").gameObject;
			pics = base.transform.Find("PicsRotation");
			sRandomPosRot = (RandomPosRot)pics.GetComponent(typeof(RandomPosRot));
		}
		// The player is looked up after 0.3 s; until then player is null, and Update does not
		// activate the stone.
		yield return new WaitForSeconds(0.3f);
		player = GameObject.FindGameObjectWithTag("Player").transform;
		playerStats = (Stats)player.GetComponent(typeof(Stats));
	}

	public virtual void Update()
	{
		if (bed)
		{
			return;
		}
		if (!actif && (bool)player)
		{
			if (!(Vector3.Distance(base.transform.position, player.position) > 8f))
			{
				GetActive(true);
			}
		}
		if (actif)
		{
			// Each frame the child's local z moves 0.7% of the way toward 2 and the z rotation
			// speed 3% toward 0.3; inactive stones ease both back to 0.
			if (pics.localPosition.z != 2f)
			{
				float targetZ = Mathf.Lerp(pics.localPosition.z, 2f, 0.007f);
				Vector3 localPosition = pics.localPosition;
				localPosition.z = targetZ;
				pics.localPosition = localPosition;
			}
			if (sRandomPosRot.speedRot.z != 0.3f)
			{
				sRandomPosRot.speedRot.z = Mathf.Lerp(sRandomPosRot.speedRot.z, 0.3f, 0.03f);
			}
			return;
		}
		if (pics.localPosition.z != 0f)
		{
			float targetZ2 = Mathf.Lerp(pics.localPosition.z, 0f, 0.007f);
			Vector3 localPosition2 = pics.localPosition;
			localPosition2.z = targetZ2;
			pics.localPosition = localPosition2;
		}
		if (sRandomPosRot.speedRot.z != 0f)
		{
			sRandomPosRot.speedRot.z = Mathf.Lerp(sRandomPosRot.speedRot.z, 0f, 0.03f);
		}
	}

	public virtual void GetActive(bool state)
	{
		actif = state;
		centre[0].SetActive(!state);
		centre[1].SetActive(state);
		if (useLights)
		{
			Component[] componentsInChildren = pics.GetComponentsInChildren(typeof(Light));
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Light light = (Light)componentsInChildren[i];
				light.enabled = state;
			}
		}
		if (state)
		{
			if ((bool)audioS)
			{
				audioS.Play();
			}
			SetRespawnPoint();
		}
	}

	public virtual void SetRespawnPoint()
	{
		Vector3 position = base.transform.position;
		if (bed)
		{
			position.y += 0.6f;
			if ((bool)audioS)
			{
				audioS.Play();
			}
		}
		else
		{
			position.x++;
		}
		// Stones place the player 1 unit along world x from the stone, and beds 0.6 above;
		// respawnRotY (default -1) and the current ambient intensity are passed with it.
		playerStats.SetRespawnPoint(position, respawnRotY, RenderSettings.ambientIntensity, bed);
	}

	public virtual void Main()
	{
	}
}
