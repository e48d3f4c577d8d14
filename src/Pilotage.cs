/*
 * Provides a seat the player can enter and leave, plus a warp sequence. Triggered alternates
 * between Enter and Exit. Enter stores the player's position, makes its Rigidbody kinematic and
 * parents it here at local (0, 1, 0); Exit puts it back and frees it. Start waits for the end of a
 * frame before finding the player and screens, so these calls need it to have finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Pilotage : MonoBehaviour
{
	private AudioPlayer sAudioPlayer;

	private Transform player;

	private ParticleSystem spaceEffect;

	private Vector3 posExit;

	private bool occupied;

	public Transform[] tpScreens;

	private Light[] tpLum;

	private UnityEngine.UI.Text[] tpText;

	private bool canWarp;

	public Pilotage()
	{
		canWarp = true;
	}

	public virtual IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		player = GameObject.FindGameObjectWithTag("Player").transform;
		sAudioPlayer = (AudioPlayer)player.GetComponent(typeof(AudioPlayer));
		spaceEffect = (ParticleSystem)GameObject.Find("SpaceWarp").GetComponent(typeof(ParticleSystem));
		tpLum = new Light[tpScreens.Length];
		tpText = new UnityEngine.UI.Text[tpScreens.Length];
		for (int i = 0; i < tpScreens.Length; i++)
		{
			tpLum[i] = (Light)tpScreens[i].Find("LumEcranTP").GetComponent(typeof(Light));
			tpText[i] = (UnityEngine.UI.Text)tpScreens[i].Find("Ecran_UI TP").GetChild(0).GetComponent(typeof(UnityEngine.UI.Text));
		}
	}

	public virtual void Triggered()
	{
		if (occupied)
		{
			Exit();
		}
		else
		{
			Enter();
		}
		// The flag flips after the call, so the first Triggered enters.
		occupied = !occupied;
	}

	public virtual void Enter()
	{
		posExit = player.position;
		((Rigidbody)player.GetComponent(typeof(Rigidbody))).isKinematic = true;
		player.parent = base.transform;
		player.localPosition = new Vector3(0f, 1f, 0f);
	}

	public virtual void Exit()
	{
		player.position = posExit;
		player.parent = null;
		((Rigidbody)player.GetComponent(typeof(Rigidbody))).isKinematic = false;
	}

	public virtual IEnumerator Warp(string levelName)
	{
		// canWarp blocks overlapping warps for the 3 s the sequence takes. The screens go dark and
		// the particles burst at emission 500 and speed 10 for 2 s, then drop to 5 and 1 for 1 s
		// before the screens come back.
		if (canWarp)
		{
			canWarp = false;
			for (int i = 0; i < tpScreens.Length; i++)
			{
				tpLum[i].enabled = false;
				tpText[i].enabled = false;
			}
			sAudioPlayer.PlaySound("Warp");
			spaceEffect.emissionRate = 500f;
			spaceEffect.startSpeed = 10f;
			yield return new WaitForSeconds(2f);
			spaceEffect.emissionRate = 5f;
			spaceEffect.startSpeed = 1f;
			yield return new WaitForSeconds(1f);
			sAudioPlayer.PlaySound("TeleporterReady");
			for (int j = 0; j < tpScreens.Length; j++)
			{
				tpLum[j].enabled = true;
				tpText[j].enabled = true;
			}
			canWarp = true;
			// The "Ecran_UI FinDemo" text is shown at the end of each warp.
			UnityEngine.UI.Text text = (UnityEngine.UI.Text)GameObject.Find("Ecran_UI FinDemo").transform.GetChild(0).GetComponent(typeof(UnityEngine.UI.Text));
			text.enabled = true;
		}
	}

	public virtual void Main()
	{
	}
}
