/*
 * Plays one music track per scene. A scene-name table gives an index into musicLevels, and tavern
 * mode instead picks a random clip from musiquesAuberge. Each frame, Update applies the user
 * volume and calls StartSong whenever nothing is playing. Only the menu instance survives scene
 * loads, and it removes itself when the new scene already has a Music-tagged object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Music : MonoBehaviour
{
    private AudioSource audioS;

    public bool onMenu;
    public AudioClip musicMenu;
    public AudioClip[] musicLevels;
    public AudioClip[] musiquesAuberge;

    /// <summary>
    /// The keys are scene names. A value of -1 means the scene has no music.
    /// </summary>
    private Dictionary<string, int> levelToMusic;

    [HideInInspector]
    public int volumeUserInt;
    private float volumeUser;
    private int lastPlayed;
    private bool modeTaverne;
    private bool adjustVolume = true;
    /// <summary>
    /// This counts StartSong calls that found the same clip as before.
    /// </summary>
    private int nbTry;

    public virtual void Awake()
    {
	    if (onMenu)
	    {
		    gameObject.hideFlags = HideFlags.DontUnloadUnusedAsset;
		    DontDestroyOnLoad(gameObject);
	    }
    }

    public virtual void Start()
    {
	    audioS = GetComponent(typeof(AudioSource)) as AudioSource;
        StaticVariables.sMusic = this;

	    levelToMusic = new Dictionary<string, int>();
	    levelToMusic.Add("MainMenu", 0);
	    levelToMusic.Add("Sorcerer_SalleBossWLB", 3);
	    levelToMusic.Add("Sorcerer_Auberge", 1);
	    levelToMusic.Add("Sorcerer_Donjon_Puit", 5);
	    levelToMusic.Add("Sorcerer_Donjon_Egouts", 5);
	    levelToMusic.Add("Sorcerer_Campement", 8);
	    levelToMusic.Add("Sorcerer_Lac", 1);
	    levelToMusic.Add("Sorcerer_Plage", -1);
	    levelToMusic.Add("Sorcerer_Donjon_CavePirates", 9);
	    levelToMusic.Add("Sorcerer_Crypte", 4);
	    levelToMusic.Add("Sorcerer_Donjon_GrotteMage", 5);
	    levelToMusic.Add("Sorcerer_Village", 6);
	    levelToMusic.Add("Sorcerer_PetiteTombe", 4);
	    levelToMusic.Add("Sorcerer_CabaneHantee", 7);
	    levelToMusic.Add("Sorcerer_Vilebois", 10);
	    levelToMusic.Add("Sorcerer_SpiderWood", 10);
	    levelToMusic.Add("Sorcerer_Donjon_Mine", 11);
	    levelToMusic.Add("Sorcerer_BossOeil", 5);
	    levelToMusic.Add("Sorcerer_DonjonTempleOeil", 2);
	    levelToMusic.Add("arena_base", 11);

	    UpdateVolume();
    }

    public virtual void UpdateVolume()
    {
	    volumeUserInt = PlayerPrefs.GetInt("VolumeMusic", 5);
	    volumeUser = volumeUserInt;
    }

    public virtual void Update()
    {
	    // The fades turn this flag off so that this per-frame write does not override them.
	    if (adjustVolume)
	    {
		    volumeUser = volumeUserInt;
		    audioS.volume = volumeUser/10.0f;
	    }

	    if (!audioS.isPlaying) StartSong();
    }

    public virtual void StartSong()
    {
	    AudioClip _c = null;
	    if (audioS) _c = audioS.clip;

	    // This covers StartSong being reached, through OnLevelWasLoaded, before Start has built
	    // the table.
	    if (levelToMusic == null) Start();

	    if (!modeTaverne)
	    {
		    if (levelToMusic != null && levelToMusic.ContainsKey(Application.loadedLevelName))
		    {
			    int index = levelToMusic[Application.loadedLevelName];
			    
			    // With the clip cleared and an early return, nothing plays, and Update keeps
			    // calling StartSong every frame.
			    if (index == -1)
			    {
				    audioS.clip = null;
				    return;
			    }
			    audioS.clip = musicLevels[index];
		    }
		    else if (Application.isEditor && audioS.clip != null)
		    {
			    Debug.LogWarning(Application.loadedLevelName + " ! Pas de musique !");
			    audioS.clip = null;
		    }
	    }
	    else audioS.clip = musiquesAuberge[Random.Range(0,musiquesAuberge.Length)];

	    // A clip that is unchanged after it ends restarts only on the seventh consecutive call:
	    // nbTry goes from 0 to 6, and then 6 > 5 plays it.
	    if (_c != audioS.clip || nbTry > 5)
	    {
		    nbTry = 0;
		    audioS.volume = 0.0f;
		    audioS.Play();
		    FadeIn();
	    }
	    else nbTry++;
    }

    public virtual void OnLevelWasLoaded(int level)
    {
	    GameObject[] objs = GameObject.FindGameObjectsWithTag("Music");
	    // Destroy takes effect at the end of the frame, so StartSong still runs for this instance.
	    if (onMenu && objs.Length > 0) Destroy(gameObject);
	    StartSong();
    }

    /// <summary>
    /// This must run through StartCoroutine. It makes eight 0.1 steps, one every half second,
    /// taking about four seconds, and then stops the clip so that Update starts the next one.
    /// </summary>
    public virtual IEnumerator FadeOut()
    {
	    adjustVolume = false;
	    for (int i = 1;i<9;i++)
	    {
		    yield return new WaitForSeconds(0.5f);
		    audioS.volume -= 0.1f;
	    }
	    audioS.volume = 0.0f;
	    audioS.Stop();
	    adjustVolume = true;
    }

    public virtual void FadeIn()
    {
	    UpdateVolume();

	    adjustVolume = false;
	    audioS.volume = 0.0f;
	    for (int i = 0; i < volumeUser; i++)
	    {
		    audioS.volume += 0.001f;
	    }

	    // The volume is set directly, so a setting of 5 gives 0.5.
	    audioS.volume = volumeUser / 10;
	    adjustVolume = true;
    }

    public virtual void Taverne(bool taverne)
    {
	    if (modeTaverne)
	    {
		    // A repeated request to enter tavern mode is ignored, so the current tavern track
		    // keeps playing.
		    if (taverne) return;
	    }
	    modeTaverne = taverne;
	    // Stopping lets Update's StartSong choose a clip for the new mode on the next frame.
	    audioS.Stop();
    }
}
