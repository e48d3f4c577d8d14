/*
 * Carries a single public idName string on a GameObject and defines no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class CraftStation : MonoBehaviour
{
	public string idName;

	public virtual void Main()
	{
	}
}
