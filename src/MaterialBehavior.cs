/*
 * Plays an impact sound at a world position and can spawn a wood-splinter effect there. The sound
 * is the component's custom clip, or else a clip loaded from Resources according to the material
 * enum. The static helper reports a material name for any object, checking components first and
 * the object's name last.
 */
using UnityEngine;

[System.Serializable]
public class MaterialBehavior : MonoBehaviour
{
    public Matiere nameMat;
    public AudioClip customSound;

    public virtual void Hit(Vector3 pos)
    {
        HitSound(pos);
    }

    public virtual void HitSplat(Vector3 pos)
    {
	    // The prefab is looked up by name in a Resources folder on every call.
	    GameObject splinter = Resources.Load("Effect_WoodSplinter") as GameObject;
	    GameObject effect = Instantiate(splinter, pos, Quaternion.identity);
	    // The rotation is set after spawning and replaces the identity rotation given to
	    // Instantiate.
	    effect.transform.eulerAngles = new Vector3(-90, 0, 0);
    }

    public virtual void HitSound(Vector3 pos)
    {
	    // The stored setting is divided by ten, so the default 5 gives a volume of 0.5 and a
	    // stored 7 gives 0.7.
	    float vs = PlayerPrefs.GetInt("VolumeSound", 5)/10f;
	    AudioClip s = customSound;
	    if (!s)
	    {
		    // Any enum value not listed below falls back to the leather clip.
		    if (nameMat == Matiere.Cuir) s = Resources.Load("res_leather") as AudioClip;
		    else if (nameMat == Matiere.Bois) s = Resources.Load("res_wood") as AudioClip;
		    else if (nameMat == Matiere.Metal) s = Resources.Load("res_metalbar") as AudioClip;
		    else if (nameMat == Matiere.Ossements) s = Resources.Load("res_bones") as AudioClip;
		    else if (nameMat == Matiere.Pierre) s = Resources.Load("res_stone") as AudioClip;
		    else if (nameMat == Matiere.Tissu) s = Resources.Load("res_fabric") as AudioClip;
		    else if (nameMat == Matiere.Verre) s = Resources.Load("res_glass") as AudioClip;
		    else s = Resources.Load("res_leather") as AudioClip;
	    }

	    // If no clip could be loaded, the object's name is printed and nothing plays.
	    if (s) AudioSource.PlayClipAtPoint(s, pos, vs);
	    else print("Soucis de chargement de resources -> "+transform.name);
    }

    public static string GetMaterialBehaviorOf(GameObject goR)
    {
	    // The MaterialBehavior component takes precedence over Objet, and the name test is used
	    // only when neither component is present.
	    if (goR.GetComponent(typeof(MaterialBehavior)) as MaterialBehavior)
	    {
		    return (goR.GetComponent(typeof(MaterialBehavior)) as MaterialBehavior).nameMat.ToString();
	    }
	    else if (goR.GetComponent(typeof(Objet)) as Objet)
	    {
		    return (goR.GetComponent(typeof(Objet)) as Objet).matiere.ToString();
	    }
	    else if(goR.name.ToLower().Contains("bois"))
	    {
		    return "Bois";
	    }

	    return null;
    }
}
