/*
 * Reads the saved language setting into a field shared by all instances.
 */
using System;
using UnityEngine;

[Serializable]
public class Language : MonoBehaviour
{
    [NonSerialized]
    public static int language;

    public virtual void Start()
    {
        // When the key has not been saved, 0 is used.
        language = PlayerPrefs.GetInt("Language", 0);
    }
}
