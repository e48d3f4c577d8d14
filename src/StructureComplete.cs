/*
 * Picks, for one tile of a modular structure, which cell of a grid-packed texture atlas its
 * four-vertex mesh shows, from which matching pieces sit around it. Start runs as a coroutine: it
 * sizes the grid, applies the window or bomb texture, then raycasts along ±x and ±z for pieces
 * with the same name or a name in otherNames, storing them in voisins and setting the direction
 * flags. Diagonal flags are then read from those neighbours' own direction flags. SetFacade,
 * SimpleSet or AnalyseVoisins turn the flag set into a column/row pair, which SetTexture converts
 * to UVs through ChangeUV. Reparation, ResetVoisins and ActiveByLever change state or clear flags
 * and restart Start on this piece and its neighbours.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Scripts Triés/Decor/Structure")]
public class StructureComplete : MonoBehaviour {

	/// <summary>
	/// Fetched in Start; Explosed and DetectionAuto make it a trigger, Reparation makes it solid
	/// again, and roof triggers are disabled two seconds into Start.
	/// </summary>
	private Collider cCollider;
	/// <summary>
	/// material gives this renderer its own copy for texture swaps, while sharedMaterial changes
	/// reach every renderer using the same material.
	/// </summary>
	private Renderer rend;

	/// <summary>
	/// Atlas columns (x) and rows (y); each cell is 1/x wide and 1/y tall in UV space. Zero means
	/// unset, and Start substitutes 15×15 when clamped or 8×8 otherwise.
	/// </summary>
	public Vector2 nombreCases;
	/// <summary>
	/// When set, SetTexture maps logical cell n to atlas cell 2n−1, so logical cells sit on every
	/// other column and row: 8 logical cells span 15, and 9 span 17, matching the 9×9 to 17×17 swap
	/// in Start.
	/// </summary>
	public bool clamped;

	/// <summary>
	/// Set when a matching neighbour is found along −x (gauche), +x (droite), +z (haut) or −z
	/// (bas); they stay true until Reset clears them.
	/// </summary>
	public bool gauche;
	public bool droite;
	public bool haut;
	public bool bas;

	/// <summary>
	/// Slots 0 = +x, 1 = −x, 2 = +z, 3 = −z, filled by CheckDirection; a slot is only overwritten,
	/// never cleared, so an earlier transform stays after its direction is no longer found.
	/// </summary>
	private Transform[] voisins;
	/// <summary>
	/// SetFacade tests index 3 (bottom), then 0 (right), then 1 (left); other pieces read index 3
	/// through CheckPortes.
	/// </summary>
	public bool[] porte;
	/// <summary>
	/// Set by CheckPortes when the −x neighbour has porte[3], and porteBasDroite likewise for the
	/// +x neighbour; neither is set back to false here.
	/// </summary>
	public bool porteBasGauche;
	public bool porteBasDroite;
	public bool detectionPorte = true;

	/// <summary>
	/// Takes precedence over bombe when Start chooses the texture, so the explosion branch is only
	/// reached when fenetre is false.
	/// </summary>
	public bool fenetre;
	public Texture2D fenetreTexture;

	public bool bombe;
	public bool resetAfterBomb = true;
	public Texture2D bombeTexture;
	/// <summary>
	/// When true, Start applies Explosed and skips neighbour detection, and other pieces' raycasts
	/// pass over this piece if its name matches theirs.
	/// </summary>
	public bool explosed;
	public GameObject reveal;

	/// <summary>
	/// Only ever set to true, by CheckDiagonales; Reset does not clear them.
	/// </summary>
	public bool diagonaleHautGauche;
	public bool diagonaleHautDroite;
	public bool diagonaleBasGauche;
	public bool diagonaleBasDroite;

	/// <summary>
	/// Chooses between the raycast-driven path in Start and the manual one; it also makes
	/// CheckDiagonales rerun AnalyseVoisins.
	/// </summary>
	public bool detectionAuto = true;
	/// <summary>
	/// With detectionAuto off, offsetMan goes straight to ChangeUV as a UV offset, not as a
	/// column/row pair.
	/// </summary>
	public bool offsetManuel;
	public Vector2 offsetMan;

	/// <summary>
	/// posColRang is applied through SetTexture in Start; posManualClamped lets that position still
	/// be doubled when clamped.
	/// </summary>
	public bool posManual;
	public bool posManualClamped;
	public Vector2 posColRang;

	/// <summary>
	/// toit or noBoxUp pieces with nothing at +z become untagged triggers in DetectionAuto.
	/// </summary>
	public bool toit;
	public bool mur;
	public bool facade;
	/// <summary>
	/// A special piece keeps the UV offset (0,0) and, unless toit or facade, gets "_Spec" appended
	/// to its name, so same-name raycasts from other pieces no longer match it.
	/// </summary>
	public bool special;
	public bool noBoxUp;

	public bool debug;
	/// <summary>
	/// Names accepted as neighbours in addition to this object's own name.
	/// </summary>
	public string[] otherNames;
	/// <summary>
	/// Routes cell choice to SimpleSet, which ignores diagonals, instead of AnalyseVoisins.
	/// </summary>
	public bool simple;

	/// <summary>
	/// Unity runs this once, and Reparation, ResetVoisins and ActiveByLever restart it; each run
	/// redoes setup and detection from the current flags.
	/// </summary>
	public IEnumerator Start () {

		cCollider = GetComponent(typeof(Collider)) as Collider;
		rend = GetComponent(typeof(Renderer)) as Renderer;

		if(nombreCases == Vector2.zero)	{
			if(clamped)	{nombreCases = new Vector2(15,15);}
			else	{nombreCases = new Vector2(8,8);}
		}
	
		if(clamped && nombreCases == new Vector2(9,9))	{nombreCases = new Vector2(17,17);}

		// Allocated only once, so neighbours found in earlier runs survive a restart.
		if(voisins == null)	{voisins = new Transform[4];}

		// An array of the wrong length is replaced by four false entries and its values are lost,
		// so indices 0–3 are valid wherever they are read.
		if(porte.Length != 4)	{porte = new bool[4];}
		if(fenetre)	{rend.material.mainTexture = fenetreTexture;}
		else if(bombe)	{
			rend.material.mainTexture = bombeTexture;
			if(explosed)	{Explosed();}
		}

		// Resets tiling to scale 1 and offset 0, so the mesh UVs written by ChangeUV alone select
		// the cell.
		rend.sharedMaterial.mainTextureScale = new Vector2(1, rend.sharedMaterial.mainTextureScale.y);
		rend.sharedMaterial.mainTextureScale = new Vector2(rend.sharedMaterial.mainTextureScale.x, 1);
		rend.sharedMaterial.mainTextureOffset = new Vector2(0, rend.sharedMaterial.mainTextureOffset.y);
		rend.sharedMaterial.mainTextureOffset = new Vector2(rend.sharedMaterial.mainTextureOffset.x, 0);
		// Skipped for exploded pieces so the cell set by Explosed is kept.
		if(posManual && !explosed)	{SetTexture(posColRang);}

		if(special)	{
			ChangeUV(new Vector2(0,0));
			if(!toit && !facade) {
				transform.name = transform.name + "_Spec";
			}
			yield break;
		}

		// Resumes at the end of the frame, after other pieces started in this frame have run up to
		// their own first yield.
		yield return new WaitForEndOfFrame ();

		if(!explosed)	{
			// On a first run voisins is still empty here, so no diagonal is set. The later pass
			// runs after CheckDirections and another frame wait, when neighbours have filled in
			// their own direction flags.
			CheckDiagonales ();
			CheckDirections ();
		}

		if(detectionAuto && !explosed)	{
			// DetectionAuto already picks a cell; the SimpleSet or AnalyseVoisins call below
			// overwrites it.
			DetectionAuto ();
			if(facade)	{
				if(detectionPorte)	{StartCoroutine (CheckPortes ());}
				yield return new WaitForEndOfFrame ();
				// Runs after this frame wait, so CheckPortes, whose own wait began earlier, has
				// had its chance to set the neighbour door flags.
				SetFacade();
				yield break;
			}
			yield return new WaitForEndOfFrame ();
			if(simple)	{SimpleSet();}
			else	{
				CheckDiagonales ();
				yield return new WaitForEndOfFrame ();
				AnalyseVoisins ();
			}
		}
		else	{
			if(offsetManuel)	{ChangeUV(offsetMan);}
			else if(!posManual && !explosed)	{if(simple){SimpleSet();}else AnalyseVoisins();}
		}
		yield return new WaitForSeconds(2.0f);

		// After the two-second wait, a roof collider already made a trigger is switched off
		// entirely.
		if(cCollider && cCollider.isTrigger && toit)	{
			cCollider.enabled = false;
		}
	}

	/// <summary>
	/// Shows logical cell (7,1), which is atlas cell (13,1) when clamped, and makes the collider a
	/// trigger; cCollider must already have been fetched by Start.
	/// </summary>
	public void Explosed () {

		SetTexture(new Vector2(7,1));
		cCollider.isTrigger = true;
	}

	/// <summary>
	/// Converts a 1-based column/row, with row 1 at the top, into the UV offset of that cell's
	/// top-left corner. Example, unclamped 8×8 grid, (7,1): (6,0) after subtracting 1, then
	/// (0.75,0) after dividing, then y = 1 − 0 = 1, so ChangeUV spans u 0.75–0.875 and v 0.875–1.
	/// </summary>
	public void SetTexture (Vector2 colRang) {

		// Doubling maps n to 2n−1: clamped (3,2) becomes (5,3), then (4,2)/15 gives u ≈ 0.267 and
		// v top ≈ 0.867.
		if(clamped && (!posManual || posManualClamped))	{
			if(colRang.x != 1)	{colRang.x = colRang.x + (colRang.x - 1);}
			if(colRang.y != 1)	{colRang.y = colRang.y + (colRang.y - 1);}
		}

		colRang.x = colRang.x - 1;
		colRang.y = colRang.y - 1 ;
		// A 0 input falls back to posColRang's raw value, which is neither shifted nor doubled. On
		// the doubling path, 0 becomes −1 and then −2, so the fallback does not apply there.
		if(colRang.x == -1) {
			colRang.x = posColRang.x;
		}
		if(colRang.y == -1) {
			colRang.y = posColRang.y;
		}
		colRang.x /= nombreCases.x;
		colRang.y /= nombreCases.y;
		// V runs bottom to top, so the row fraction is flipped to give the cell's top edge;
		// ChangeUV subtracts one row height for the bottom.
		colRang.y = 1 - colRang.y;

		ChangeUV(colRang);

	}

	/// <summary>
	/// Waits one frame so neighbours' porte arrays are in place, then reads their bottom-door flag.
	/// It assumes each stored neighbour carries this component.
	/// </summary>
	public IEnumerator CheckPortes () {
		yield return new WaitForEndOfFrame ();
		if(voisins[0] != null && (voisins[0].GetComponent(typeof(StructureComplete)) as StructureComplete).porte[3])	{porteBasDroite = true;}
		if(voisins[1] != null && (voisins[1].GetComponent(typeof(StructureComplete)) as StructureComplete).porte[3])	{porteBasGauche = true;}
	}

	/// <summary>
	/// A +x neighbour with its own −z or +z link means the lower-right or upper-right corner is
	/// filled, and likewise for the other three sides. Because it reads the neighbours' flags, the
	/// result depends on them having run CheckDirections.
	/// </summary>
	public void  CheckDiagonales () {

		if(voisins[0] != null && voisins[0].GetComponent(typeof(StructureComplete)))	{
			if((voisins[0].GetComponent(typeof(StructureComplete)) as StructureComplete).bas)	{diagonaleBasDroite = true;}
			if((voisins[0].GetComponent(typeof(StructureComplete)) as StructureComplete).haut)	{diagonaleHautDroite = true;}
		}
		if(voisins[1] != null && voisins[1].GetComponent(typeof(StructureComplete)))	{
			if((voisins[1].GetComponent(typeof(StructureComplete)) as StructureComplete).bas)	{diagonaleBasGauche = true;}
			if((voisins[1].GetComponent(typeof(StructureComplete)) as StructureComplete).haut)	{diagonaleHautGauche = true;}
		}
		if(voisins[2] != null && voisins[2].GetComponent(typeof(StructureComplete)))	{
			if((voisins[2].GetComponent(typeof(StructureComplete)) as StructureComplete).droite)	{diagonaleHautDroite = true;}
			if((voisins[2].GetComponent(typeof(StructureComplete)) as StructureComplete).gauche)	{diagonaleHautGauche = true;}
		}
		if(voisins[3] != null && voisins[3].GetComponent(typeof(StructureComplete)))	{
			if((voisins[3].GetComponent(typeof(StructureComplete)) as StructureComplete).droite)	{diagonaleBasDroite = true;}
			if((voisins[3].GetComponent(typeof(StructureComplete)) as StructureComplete).gauche)	{diagonaleBasGauche = true;}
		}
	
		if(detectionAuto)	{AnalyseVoisins();}
	}

	public void DetectionAuto () {

		if(!haut)	{
			if(toit || noBoxUp)	{
				// An exact float comparison, so only a y of precisely 1.2 is lifted to 1.3.
				if(transform.position.y == 1.2f) {
					Vector3 position = transform.position;
					position.y = 1.3f;
					transform.position = position;
				}
				cCollider.isTrigger = true;
				transform.tag = "Untagged";
			}
		}

		if(simple)	{SimpleSet();}
		else {AnalyseVoisins();}
	}

	/// <summary>
	/// Only directions still false are tested, so a true flag survives until Reset clears it.
	/// </summary>
	public void  CheckDirections () {

		//Check Branchements
		if(!droite)	{droite = CheckDirection ("Droite");}
		if(!gauche)	{gauche = CheckDirection ("Gauche");}
		if(!haut)	{haut = CheckDirection ("Haut");}
		if(!bas)	{bas = CheckDirection ("Bas");}

	}

	/// <summary>
	/// Haut and Bas use world +z and −z, so the grid lies in the XZ plane. An unrecognised string
	/// leaves the direction at zero.
	/// </summary>
	public bool CheckDirection (string dir) {

		RaycastHit[] hits2 = null;
		Vector3 direction = new Vector3();

		if(dir == "Droite")	{direction = Vector3.right;}
		else if(dir == "Gauche")	{direction = Vector3.left;}
		else if(dir == "Haut")	{direction = Vector3.forward;}
		else if(dir == "Bas")	{direction = Vector3.back;}

		// The range is ten times the x scale; for example, a scale of 0.2 reaches 2 units. A ray
		// starting inside a collider does not report that collider, so the piece itself is not a
		// hit.
		hits2 = Physics.RaycastAll(transform.position, direction, Mathf.Abs(transform.localScale.x * 10)); 
		// RaycastAll returns hits in no set order; sorting makes the nearest acceptable piece win.
		System.Array.Sort(hits2, (a, b) => a.distance.CompareTo(b.distance));

		for(var i = 0; i < hits2.Length; i++) {
			if(debug)	{print(dir + " | " + hits2[i].transform.name + " | " + transform.name);}
			// Hits that match neither test are skipped, not treated as blockers. An exploded
			// same-name piece is passed over unless its name is also in otherNames.
			if(hits2[i].transform.name == transform.name && !(hits2[i].transform.GetComponent(typeof(StructureComplete)) as StructureComplete).explosed)	{
				if(dir == "Droite")	{voisins[0] = hits2[i].transform;}
				else if(dir == "Gauche")	{voisins[1] = hits2[i].transform;}
				else if(dir == "Haut")	{voisins[2] = hits2[i].transform;}
				else if(dir == "Bas")	{voisins[3] = hits2[i].transform;}

				return true;
			}
			else if(otherNames.Length > 0)	{
				for(var j = 0; j < otherNames.Length; j++) {
					if(hits2[i].transform.name == otherNames[j]) {
						if(dir == "Droite")	{voisins[0] = hits2[i].transform;}
						else if(dir == "Gauche")	{voisins[1] = hits2[i].transform;}
						else if(dir == "Haut")	{voisins[2] = hits2[i].transform;}
						else if(dir == "Bas")	{voisins[3] = hits2[i].transform;}

						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks run in a fixed priority order: bottom door, right door, left door, the door
	/// below-left, the door below-right, then plain link combinations. Within a door branch, if no
	/// inner test matches, SetTexture is not called and the previous UVs stay.
	/// </summary>
	public void SetFacade () {

		if(porte[3])	{
			//Bottom
			if(haut)	{SetTexture(new Vector2(5,2));	}else	{SetTexture(new Vector2(5,1));	}
		}
		
		else if(porte[0])	{
			//Right
			if(!bas && haut && gauche)	{SetTexture(new Vector2(2,6));}
			else if(!gauche && haut)	{SetTexture(new Vector2(4,3));	}
			else if(gauche && haut)	{SetTexture(new Vector2(2,6));	}
			
		}
		
		else if(porte[1])	{
			//Left
			if(porteBasDroite && !bas && droite && haut)	{SetTexture(new Vector2(7,6));}
			else if(!droite && haut)	{SetTexture(new Vector2(6,3));	}
			else if(droite && haut)	{SetTexture(new Vector2(4,6));	}
			
		}
		
		else if(porteBasGauche)	{
			//Top & Left
			if(porteBasDroite && bas && droite && haut && gauche)	{SetTexture(new Vector2(7,5));	}

			else if(!haut && droite)	{SetTexture(new Vector2(4,4));	}
			else if(!haut && !droite)	{SetTexture(new Vector2(6,1));	}
			else if(haut && !droite)	{SetTexture(new Vector2(6,2));	}
			else if(droite)	{SetTexture(new Vector2(4,5));	}
			
		}
		
		else if(porteBasDroite)	{
			//Top & Right
			if(bas && droite && haut && gauche)	{SetTexture(new Vector2(2,5));	}

			else if(gauche && haut)	{SetTexture(new Vector2(2,5));	}
			else if(!gauche && haut)	{SetTexture(new Vector2(4,2));	}
			else if(gauche && !haut)	{SetTexture(new Vector2(2,4));	}
			else if(!gauche && !haut)	{SetTexture(new Vector2(4,1));	}
			
		}

		else if(bas && droite && haut && gauche)	{SetTexture(new Vector2(2,2));	}

		else if(bas && droite && haut && !gauche)	{SetTexture(new Vector2(1,2));	}
		else if(bas && !droite && !haut && gauche)	{SetTexture(new Vector2(3,1));	}
		else if(!bas && droite && haut && !gauche)	{SetTexture(new Vector2(1,3));	}

		else if(bas && droite && !haut && !gauche)	{SetTexture(new Vector2(1,1));	}
		else if(bas && droite && !haut && gauche)	{SetTexture(new Vector2(2,1));	}
		else if(bas && !droite && haut && gauche)	{SetTexture(new Vector2(3,2));	}
		else if(bas && !droite && haut && !gauche)	{SetTexture(new Vector2(1,2));	}
		else if(bas && !droite && !haut && !gauche)	{SetTexture(new Vector2(4,1));	}
		else if(!bas && droite && haut && gauche)	{SetTexture(new Vector2(2,3));	}
		else if(!bas && droite && !haut && !gauche)	{SetTexture(new Vector2(3,4));	}
		else if(!bas && droite && !haut && gauche)	{SetTexture(new Vector2(2,3));	}
		else if(!bas && !droite && !haut && gauche)	{SetTexture(new Vector2(4,4));	}
		else if(!bas && !droite && haut && !gauche)	{SetTexture(new Vector2(5,1));	}
		else if(!bas && !droite && haut && gauche)	{SetTexture(new Vector2(3,3));	}
		else if(!bas && !droite && !haut && !gauche)	{SetTexture(new Vector2(2,2));	}

		else	{SetTexture(new Vector2(1,4));	}
	}

	/// <summary>
	/// Picks a cell from the four links and mur, without diagonals. Isolated pieces get (2,7), and
	/// unmatched combinations fall to (7,1), the same cell Explosed uses.
	/// </summary>
	public void SimpleSet () {
		
		if(!bas && !droite && !haut && !gauche)	{SetTexture(new Vector2(2,7));}

		//Si Mur
		else if(bas && droite && haut && !gauche && mur)	{SetTexture(new Vector2(1,2));}
		else if(bas && droite && !haut && gauche && mur)	{SetTexture(new Vector2(2,1));}
		else if(bas && droite && !haut && !gauche && mur)	{SetTexture(new Vector2(1,1));}
		else if(bas && !droite && !haut && gauche && mur)	{SetTexture(new Vector2(3,1));	}
		else if(bas && !droite && haut && gauche && mur)	{SetTexture(new Vector2(3,2));	}
		else if(!bas && !droite && haut && gauche && mur)	{SetTexture(new Vector2(3,3));	}
		else if(!bas && droite && haut && !gauche && mur)	{SetTexture(new Vector2(1,3));	}
		else if(!bas && droite && haut && gauche && mur)	{SetTexture(new Vector2(2,3));	}

		//Si Sol
		else if(!bas && droite && haut && !gauche && !mur)	{SetTexture(new Vector2(1,2));	}
		else if(bas && !droite && !haut && gauche && !mur)	{SetTexture(new Vector2(2,1));	}
		else if(!bas && !droite && haut && gauche && !mur)	{SetTexture(new Vector2(2,2));	}
		else if(bas && droite && !haut && !gauche && !mur)	{SetTexture(new Vector2(1,1));	}

		//Si Coin
		else if(!bas && droite && !haut && !gauche)	{SetTexture(new Vector2(1,5));	}
		else if(!bas && !droite && !haut && gauche)	{SetTexture(new Vector2(2,5));	}
		else if(bas && !droite && !haut && !gauche)	{SetTexture(new Vector2(4,4));	}
		else if(!bas && !droite && haut && !gauche)	{SetTexture(new Vector2(4,5));	}
		else	{SetTexture(new Vector2(7,1));	}
	}
	
	/// <summary>
	/// Branches on the four links first, then on diagonals and mur, and the first match wins.
	/// Example: bas, droite and haut set, gauche clear, diagonaleBasDroite set, diagonaleHautDroite
	/// clear, mur set gives (6,2).
	/// </summary>
	public void AnalyseVoisins () {
		
		if(bas && droite && haut && gauche) {

			if(!diagonaleBasGauche && diagonaleBasDroite && diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(3,5));	}
			else if(!diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(8,1));	}
			
			else if(diagonaleBasGauche && diagonaleBasDroite && diagonaleHautGauche && diagonaleHautDroite && mur)	{
				SetTexture(new Vector2(7,7));
			}else if(diagonaleBasGauche && !diagonaleBasDroite && diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(2,5));	}
			else if(diagonaleBasGauche && diagonaleBasDroite && !diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(3,6));	}
			else if(diagonaleBasGauche && diagonaleBasDroite && diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(2,6));	}

			else if(!diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(4,5));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && !diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(5,3));	}
			else if(diagonaleBasGauche && !diagonaleBasDroite && diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(5,4));	}
			
			
			else if(diagonaleBasGauche && diagonaleBasDroite && !diagonaleHautGauche && !diagonaleHautDroite && mur)	{	SetTexture(new Vector2(7,4));	}
			else if(diagonaleBasGauche && diagonaleBasDroite && !diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(4,7));	}
			else if(diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(2,8));	}
			else if(diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche && !diagonaleHautDroite && mur)	{SetTexture(new Vector2(8,2));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && !diagonaleHautGauche && !diagonaleHautDroite && mur)	{SetTexture(new Vector2(8,3));	}
			else if(!diagonaleBasGauche && !diagonaleBasDroite && diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(1,6));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(3,9));	}
			
			else {SetTexture(new Vector2(2,2));	}
		}

		else if(bas && droite && haut && !gauche)	{
			if(diagonaleBasDroite && diagonaleHautDroite)	{SetTexture(new Vector2(6,7));	}
			else if(diagonaleBasDroite && !diagonaleHautDroite && mur)	{SetTexture(new Vector2(6,2));	}
			else if(diagonaleBasDroite && !diagonaleHautDroite && !mur)	{SetTexture(new Vector2(7,4));	}
			else if(!diagonaleBasDroite && diagonaleHautDroite && mur)	{SetTexture(new Vector2(6,3));	}
			else if(!diagonaleBasDroite && diagonaleHautDroite)	{SetTexture(new Vector2(7,3));	}
			else {SetTexture(new Vector2(4,2));	}
		}

		else if(bas && droite && !haut && gauche)	{
			if(diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche)	{SetTexture(new Vector2(5,5));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && !diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(4,8));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(4,8));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(4,8));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && !diagonaleHautGauche)	{SetTexture(new Vector2(4,8));	}
			else if(diagonaleBasDroite && diagonaleBasGauche)	{SetTexture(new Vector2(7,6));	}
			else if(diagonaleBasGauche && diagonaleHautGauche)	{SetTexture(new Vector2(5,5));	}
			else {SetTexture(new Vector2(2,4));	}
		}

		else if(bas && droite && !haut && !gauche)	{
			if(diagonaleBasDroite)	{SetTexture(new Vector2(6,6));	}
			else {SetTexture(new Vector2(1,1));	}
		}

		else if(bas && !droite && !haut && gauche)	{
			if(diagonaleBasGauche)	{SetTexture(new Vector2(8,6));	}
			else {SetTexture(new Vector2(3,1));	}
		}

		else if(bas && !droite && haut && gauche)	{
			if(diagonaleHautGauche && diagonaleBasGauche)	{SetTexture(new Vector2(8,7));	}
			else if(diagonaleBasGauche && !diagonaleHautGauche && mur)	{SetTexture(new Vector2(7,2));	}
			else if(diagonaleBasGauche && !diagonaleHautGauche && !mur)	{SetTexture(new Vector2(8,4));	}
			else if(!diagonaleBasGauche && diagonaleHautGauche && mur)	{SetTexture(new Vector2(7,3));	}
			else if(!diagonaleBasGauche && diagonaleHautGauche && !mur)	{SetTexture(new Vector2(8,3));	}
			else {SetTexture(new Vector2(5,2));	}
		}

		else if(bas && !droite && haut && !gauche)	{SetTexture(new Vector2(1,2));	}

		else if(bas && !droite && !haut && !gauche)	{SetTexture(new Vector2(4,1));	}

		else if(!bas && droite && haut && gauche)	{
			if(!diagonaleBasGauche && !diagonaleBasDroite && diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(5,6));	}
			else if(diagonaleBasGauche && !diagonaleBasDroite && diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(5,6));	}
			else if(!diagonaleBasGauche && diagonaleBasDroite && diagonaleHautGauche && !diagonaleHautDroite)	{SetTexture(new Vector2(5,6));	}
			else if(diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche && diagonaleHautDroite && mur)	{SetTexture(new Vector2(6,5));	}
			else if(diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(5,7));	}
			else if(!diagonaleBasGauche && !diagonaleBasDroite && !diagonaleHautGauche && diagonaleHautDroite)	{SetTexture(new Vector2(6,5));	}
			else if(diagonaleHautDroite && diagonaleHautGauche && diagonaleBasGauche && diagonaleBasDroite)	{SetTexture(new Vector2(7,5));	}
			else if(diagonaleHautDroite && !diagonaleHautGauche && !diagonaleBasGauche && diagonaleBasDroite)	{SetTexture(new Vector2(6,5));	}
			else if(diagonaleHautDroite && diagonaleHautGauche)	{SetTexture(new Vector2(7,8));	}
			else {SetTexture(new Vector2(4,3));	}
		}

		else if(!bas && droite && !haut && !gauche)	{SetTexture(new Vector2(3,4));	}
		

		else if(!bas && droite && haut && !gauche)	{
			if(diagonaleHautDroite)	{SetTexture(new Vector2(6,8));	}
			else {SetTexture(new Vector2(1,3));	}
		}

		else if(!bas && droite && !haut && gauche)	{SetTexture(new Vector2(2,3));	}

		else if(!bas && !droite && !haut && gauche)	{SetTexture(new Vector2(4,4));	}


		else if(!bas && !droite && haut && !gauche)	{SetTexture(new Vector2(5,1));	}

		else if(!bas && !droite && haut && gauche)	{
			if(diagonaleHautGauche)	{SetTexture(new Vector2(8,8));	}
			else {SetTexture(new Vector2(3,3));	}
		}

		else if(!bas && !droite && !haut && !gauche && mur)	{SetTexture(new Vector2(2,2));	}

		else if(!bas && !droite && !haut && !gauche)	{SetTexture(new Vector2(2,7));	}

		else {SetTexture(new Vector2(1,4));	}
	}

	/// <summary>
	/// Writes the four UVs of a quad whose cell's top-left corner is at offset; the mesh must have
	/// exactly four vertices for the assignment to take.
	/// </summary>
	public void  ChangeUV (Vector2 offset) {
	
		var tUV = new Vector2[4];  //4 = Quad Mesh 
	 	
	 	// Vertices 0 and 3 take the left edge and 1 and 2 the right edge, one cell width
	 	// (1/nombreCases.x) apart.
	 	tUV[0].x = offset.x;
	 	tUV[1].x = offset.x + 1.0f / (nombreCases.x + 0);
		tUV[2].x = offset.x + 1.0f / (nombreCases.x + 0);
		tUV[3].x = offset.x;
	 	
	 	// Vertices 1 and 3 take the top edge and 0 and 2 the bottom edge, one cell height lower.
	 	tUV[0].y = offset.y - 1.0f / (nombreCases.y + 0);
	 	tUV[1].y = offset.y  - 0;
		tUV[2].y = offset.y - 1.0f / (nombreCases.y + 0);
		tUV[3].y = offset.y - 0;
	 	
 		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.uv = tUV; //4 = Quad Mesh 
	}

	/// <summary>
	/// In the editor only, this puts tiling back on the shared material so it shows a single cell.
	/// Unclamped 8×8 example: offset (0.75, 0.875), scale (0.125, 0.125).
	/// </summary>
	public void  OnDestroy () {

		if(Application.isEditor)	{
			if(nombreCases == new Vector2(0,0))	{nombreCases = new Vector2(8,8);}
			if(clamped)
				rend.sharedMaterial.mainTextureOffset = new Vector2((1 / nombreCases.x) * 12,(1 - 1/nombreCases.x));
			else
				rend.sharedMaterial.mainTextureOffset = new Vector2((1 / nombreCases.x) * 6,(1 - 1/nombreCases.x));

			rend.sharedMaterial.mainTextureScale = new Vector2((1/nombreCases.x),(1/nombreCases.y));
		}
	}

	/// <summary>
	/// Clears the explosion and restores a solid collider. For each non-exploded neighbour, it
	/// copies that neighbour's texture, clears its links and restarts its Start, then restarts this
	/// piece's Start without clearing its own links.
	/// </summary>
	public void  Reparation () {
		explosed = false;
		cCollider.isTrigger = false;
		for (var i = 0; i < voisins.Length; i++) {
			if(voisins[i] && voisins[i].GetComponent(typeof(StructureComplete)) && !(voisins[i].GetComponent(typeof(StructureComplete)) as StructureComplete).explosed)	{
				rend.material.mainTexture = ((voisins[i].GetComponent (typeof(Renderer)) as Renderer).material.mainTexture);
				(voisins[i].GetComponent(typeof(StructureComplete)) as StructureComplete).Reset();
				StartCoroutine ((voisins[i].GetComponent(typeof(StructureComplete)) as StructureComplete).Start());
			}
		}
		StartCoroutine (Start());
	}

	/// <summary>
	/// Makes each non-exploded neighbour redetect its links from scratch; this piece is not
	/// restarted.
	/// </summary>
	public void ResetVoisins () {
		for (var i = 0; i < voisins.Length; i++) {
			if(voisins[i] && voisins[i].GetComponent(typeof(StructureComplete)) && !(voisins[i].GetComponent(typeof(StructureComplete)) as StructureComplete).explosed)	{
				(voisins[i].GetComponent(typeof(StructureComplete)) as StructureComplete).Reset();
				StartCoroutine ((voisins[i].GetComponent(typeof(StructureComplete)) as StructureComplete).Start());
			}
		}
	}

	/// <summary>
	/// Only the four link flags are cleared; diagonals, door flags and voisins keep their values.
	/// </summary>
	public void  Reset () {
		gauche = false;
		droite = false;
		haut = false;
		bas = false;
	}

	/// <summary>
	/// Only acts on objects tagged StructureAbimee. The first call arms the bomb texture, and any
	/// later call sets explosed, so the restarted Start runs Explosed.
	/// </summary>
	public void  ActiveByLever () {
		if(gameObject.CompareTag("StructureAbimee")) {
			if(!bombe)	{bombe = true;}
			else	{explosed = true;}
			StartCoroutine(Start());
		}
	}

}
