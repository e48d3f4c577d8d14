using UnityEngine;

// Permet de faire des liens entre des objets en inserant l'objet où l'on se trouve pour le coder (inspector)

public class References : MonoBehaviour { public GameObject[] refs; }
