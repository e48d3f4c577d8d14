/*
 * Once armed by Deploiment(true), sticks to the first collider entering its trigger by becoming
 * that collider's child; later colliders are ignored while target is set.
 */
using System;
using UnityEngine;

[Serializable]
public class PiegeLoup : MonoBehaviour
{
	private Objet sObjet;

	private Transform target;

	private bool ready;

	public float duration;

	public virtual void Start()
	{
		sObjet = (Objet)GetComponent(typeof(Objet));
	}

	public virtual void Deploiment(bool state)
	{
		ready = state;
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (!target && ready)
		{
			target = col.transform;
			base.transform.parent = target;
		}
	}

	public virtual void Main()
	{
	}
}
