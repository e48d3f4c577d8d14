/*
 * Holds a flag and an integer defaulting to 10; Start and Update are empty.
 */
using UnityEngine;

public class ConditionalTest : MonoBehaviour {
	public bool test;
	public int sousTest = 10;

	public void Start () {
	
	}
	
	public void Update () {
	
	}
}
