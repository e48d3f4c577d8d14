/*
 * Breaks an object into small coloured physics cubes and hides its own meshes. SplitMesh either
 * splits at once or, given a wait time, stores it in timed so that Update asks a Timer component
 * and splits later with destroy set. A separate collision path adds a Rigidbody when the object is
 * stepped on and later sets broke. With slowlyDisapearAfter set, that makes Update shrink and
 * destroy the object. The shared broke flag stops any second split.
 */
using UnityEngine;

[System.Serializable]
public class ExplodeInCubes : MonoBehaviour {
	
	private Rigidbody rigdb;
	public bool broke;
	private float timed;
	public bool onPlayerStep;
	
	/// <summary>
	/// Without a MeshRenderer, spawned cubes use the legacy diffuse shader found here. With one,
	/// they copy its shader.
	/// </summary>
	public void Start () {

		mr = GetComponent<MeshRenderer>();
		if(! mr)
			legacyDiffuse = Shader.Find("Legacy Shaders/Diffuse");
	}
	
	public void Update () {
		if(broke && slowlyDisapearAfter) {
			// Each frame closes 10% of the remaining scale: from 1 it goes 0.9, then 0.81, and
			// falls to 0.2 or below after 16 frames, so the speed follows the frame rate.
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.1f);
			if(transform.localScale.x <= 0.2f)
				Destroy(gameObject);
		}
		else {
			if(timed > 0) {
				if(! transform.GetComponent<Timer>())
					gameObject.AddComponent<Timer>();
				
				if(transform.GetComponent<Timer>().AutomaticCooldown("Explode", timed, false))
					SplitMesh(true, 0);
			}
		}
	}
	
	
	public bool slowlyDisapearAfter;
	private float timeCollapsed;
	
	public void OnCollisionEnter(Collision col) {
		if(onPlayerStep == true && ! rigdb) {
			if(col.transform.CompareTag("Player") || col.transform.name.Contains("BlocsPiege")) {
				rigdb = gameObject.AddComponent<Rigidbody>();
				timeCollapsed = Time.timeSinceLevelLoad;
			}
		}
		
		// Breaking needs a Rigidbody added by a step, then a hit more than a second later from
		// something that is neither the player nor a BlocsPiege.
		if(Time.timeSinceLevelLoad - timeCollapsed > 1 && rigdb && col.transform.tag != "Player" && !col.transform.name.Contains("BlocsPiege")) {
			broke = true;
		}
	}
	
	
	
	public Color[] couleurCube;
	public int[] nombreCubes;
	
	private MeshRenderer mr;
	private Shader legacyDiffuse;
	
	public void SplitMesh () { SplitMesh(false, 0); }
	public void SplitMesh (bool destroy, float waitTime) {
		if(broke)
			return;
		
		// Play sound if has one
		if(playSound) playSound.PlaySound();
		
		// A positive wait only arms the delayed split in Update and leaves broke false, so this
		// method runs again when the timer fires.
		if(waitTime > 0)
			timed = waitTime;
		else 
		{
			broke = true;
		
			// Only a null or empty colour array gets defaults; nombreCubes must then be at least as long as
			// couleurCube, or the loop reads out of range.
			if(couleurCube == null || couleurCube.Length == 0) {
				couleurCube = new Color[] { Color.gray };
				nombreCubes = new int[] { 10 };
			}
			
			for(int i = 0; i < nombreCubes.Length; i++)
				for(int j = 0; j < nombreCubes[i]; j++)
					SpawnCube(couleurCube[i]);
			
			//Disparaition du Mesh normal
			if(mr) mr.enabled = false;
				
			foreach (Transform child in transform) 
			{
				foreach (Transform childS in child) 
				{
					MeshRenderer childSRenderer = childS.GetComponent<MeshRenderer>();
					if(childSRenderer)
						childSRenderer.enabled = false;
				}
				 
				if (child.GetComponent(typeof(MeshRenderer))) 
				{
			  		((MeshRenderer) child.GetComponent(typeof(MeshRenderer))).enabled = false;
			  	}
			}
			
			if(destroy && ! transform.parent)
				Destroy(gameObject);
		}
	}
	public Vector2 sizeCubes = new Vector2(4, 8);
	
	
	public AudioPlayer playSound;
	
	
	
	public void SpawnCube (Color couleur) {
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		Transform cubeTrans = cube.transform;
		
		cubeTrans.position = transform.position;
		cubeTrans.position += new Vector3(Random.Range(-0.2f, 0.1f), 0, Random.Range(-0.2f, 0.1f));
		Vector3 cubeEuler = cubeTrans.eulerAngles;
		cubeEuler.x += Random.Range(0, 360);
		cubeTrans.eulerAngles = cubeEuler;
		Vector3 cubePos = cubeTrans.position;
		cubePos.y += Random.Range(0f, 0.6f);
		cubeTrans.position = cubePos;
		
		// With the default sizeCubes of (4, 8), each cube gets an edge between 0.04 and 0.08.
		float size = Random.Range(sizeCubes.x / 100, sizeCubes.y / 100);
		cubeTrans.localScale = new Vector3(size, size, size);
		
		cube.layer = 11;
		
		// Couleur du cube
		Renderer ren = cubeTrans.GetComponent<Renderer>();
		
		if(mr)
			ren.material.shader = mr.material.shader;
		else
			ren.material.shader = legacyDiffuse;
					
		ren.material.color = couleur;
		Shader.SetGlobalFloat ("_Glossiness", 0);
		
		Vector3 forcePos = cubeTrans.position;
		forcePos += new Vector3(Random.Range(-0.2f, 0.3f), Random.Range(0f, 0.3f), Random.Range(-0.2f, 0.3f));
		 
		Rigidbody rb = cube.AddComponent<Rigidbody>();
		rb.AddExplosionForce(200, forcePos, 1, 3.0f);
		Destroy(cube, Random.Range(10f, 29.99f));
	}
}
