/*
 * Shows one cell of a texture grid on a four-vertex mesh by rewriting its UVs. Start picks the
 * starting cell and may schedule a timed stepper; every step goes through SetTexture, which turns
 * column and row into an offset for ChangeUV.
 */
using UnityEngine;
using System.Collections;
 
[AddComponentMenu("Scripts Triés/Decor/ChangeUV")]
public class UVChanger : MonoBehaviour {
	
    private Renderer rend;
    public Vector2 nombreCases; //les grilles peuvent être des quadrillages X and Y differents
    public Vector2 posColRang; //representent la colonne et la ligne
    public bool aleatoire;
    public float speedAnimation;
    public bool animeTouteLaFeuille;
    public float decalageDebutAnimation;
    public bool clamped;		//definit si la liste des uvs contient une game boundary ou non
    public int positionEditor = -1; //set dans l'editeur
    public bool destroyWhenFinished;

    public IEnumerator Start () {
		rend = GetComponent<Renderer>();
        // Clamped grids hold n usable cells in 2n-1 slots, so 4 becomes 7; NombreReel undoes this.
        if (clamped) {
	        nombreCases *= 2;
	        nombreCases -= new Vector2(1,1);
		}
        // With a RandomDecor on the object, waits one frame before touching the material.
        if (GetComponent<RandomDecor>()) yield return new WaitForEndOfFrame();
        // Resets the shared material, for every renderer using it, to the full texture; cells are
        // chosen by UVs instead.
        rend.sharedMaterial.mainTextureScale = new Vector2(1, rend.sharedMaterial.mainTextureScale.y);
        rend.sharedMaterial.mainTextureScale = new Vector2(rend.sharedMaterial.mainTextureScale.x, 1);
        rend.sharedMaterial.mainTextureOffset = new Vector2(0, rend.sharedMaterial.mainTextureOffset.y);
        rend.sharedMaterial.mainTextureOffset = new Vector2(rend.sharedMaterial.mainTextureOffset.x, 0);
        if (aleatoire) {
	        // Integer Random.Range excludes the maximum.
	        int[] tempInt = new int[2] { (int)NombreReel().x, (int)NombreReel().y };
	        posColRang = (new Vector2(Random.Range(0,tempInt[0]),Random.Range(0,tempInt[1])));
	        }
        else {
			posColRang.x -= 1;
			posColRang.y -= 1;
	    }
        SetTexture(posColRang);
        if (speedAnimation > 0){
			if (!animeTouteLaFeuille) InvokeRepeating("CycleThrough", decalageDebutAnimation, speedAnimation);
			else InvokeRepeating("CycleThroughWhole", decalageDebutAnimation, speedAnimation);
			}
    }

    public void SetTexture(int x , int y) {
        SetTexture(new Vector2(x,y));
    }

    public void SetTexture(Vector2 colRang) {
        // -1 keeps the current column or row.
        if (colRang.x == -1) colRang.x = posColRang.x;
    	if (colRang.y == -1) colRang.y = posColRang.y;
        posColRang = colRang;
        // Doubling skips the in-between slots: usable column 2 lands on slot 4.
        if (clamped){
	        if (colRang.x > 0){
	        	colRang.x += colRang.x;
	        	}
	        colRang.y += colRang.y;
        	}
        // Rows count from the top: with 4x4 cells, column 1 row 2 gives offset (0.25, 0.5).
        colRang.x /= nombreCases.x;
        colRang.y = 1 - (colRang.y / nombreCases.y);
        ChangeUV(colRang);
    }

    public void ChangeUV(Vector2 offset) {
        // Offset (0.25, 0.5) on a 4x4 grid spans x 0.25-0.5, y 0.25-0.5; the mesh needs four
        // vertices in this corner order.
        Vector2[] uvs = new Vector2[4];
        uvs[0].x = offset.x;
        uvs[1].x = offset.x+(1.0f/(nombreCases.x+0));
        uvs[2].x = offset.x+(1.0f/(nombreCases.x+0));
        uvs[3].x = offset.x;
        uvs[0].y = offset.y-(1.0f/(nombreCases.y+0));
        uvs[1].y = offset.y;
        uvs[2].y = offset.y-(1.0f/(nombreCases.y+0));
        uvs[3].y = offset.y;
        GetComponent<MeshFilter>().mesh.uv = uvs;
    }
 
    private Vector2 NombreReel(){
        return clamped ? (nombreCases + Vector2.one) / 2 : nombreCases;
    }

    public void CycleThrough(){
        CycleThrough(true, false);
    }
    public void CycleThrough(bool x, bool y){
    	if (x){
	    	if(posColRang.x < NombreReel().x-1){
	    		posColRang.x += 1;}
	    	else {
		    	// Destroy is deferred to the end of the frame, so the wrap and SetTexture still
		    	// run.
		    	if (destroyWhenFinished) Destroy(gameObject);
	    		posColRang.x = 0;
	    		}
    		}
    	if (y){
    		if(posColRang.y < NombreReel().y-1){
        		posColRang.y += 1;}
	    	else 
	    	{
	    		if (destroyWhenFinished) Destroy(gameObject);
	    		posColRang.y = 0;
	    	}
    	}
        SetTexture(posColRang);
    }

    /// <summary>
    /// Past the last column, returns to column 0 and moves down a row, wrapping after the last row.
    /// </summary>
    public void CycleThroughWhole(){
        if(posColRang.x < NombreReel().x-1){
		    posColRang.x += 1;}
	    else
	    {posColRang.x = 0;
	    	 if(posColRang.y < NombreReel().y-1){
		    	posColRang.y += 1;}
			else posColRang.y = 0;}
        SetTexture(posColRang);
    }
    
    /// <summary>
    /// In the editor, restores a one-cell scale and offset on the shared material from
    /// positionEditor, since Start reset it.
    /// </summary>
    public void OnDestroy () { //remet la position dans l'editeur
	    if (Application.isEditor && positionEditor != -1)
	    {
		    if (clamped) rend.sharedMaterial.mainTextureOffset = new Vector2(1/nombreCases.x*(positionEditor*2), 1-1/nombreCases.y);
			else rend.sharedMaterial.mainTextureOffset = new Vector2(1/nombreCases.x*(positionEditor-1), 1-1/nombreCases.y);
			rend.sharedMaterial.mainTextureScale = new Vector2(1/nombreCases.x, 1/nombreCases.y);
	    }
    }
}
