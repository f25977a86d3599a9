/*
 * A persistent singleton that indexes the AudioSources under it by GameObject name and plays,
 * stops, retunes or returns them by that name. Awake keeps the first instance and destroys later
 * copies. Lookups of unknown names print a message instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;



public class SoundsController : MonoBehaviour {


    public static SoundsController instance;
    /// <summary>
    /// Keyed by GameObject name, so two child sources with the same name make Add throw in Awake.
    /// </summary>
    private Dictionary<string, AudioSource> hash = new Dictionary<string,AudioSource>();

    void Awake()
    {
        // A later copy destroys its whole GameObject and returns before indexing anything, so only
        // the first instance holds sounds.
        if( instance != null )
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);

        foreach (AudioSource sound in GetComponentsInChildren<AudioSource>())
        {
            hash.Add(sound.name, sound);
          
        }
    }

    public void ResetPitch(string soundName)
    {
        if (hash.ContainsKey(soundName))
            hash[soundName].pitch = 1;
        else
            print("Sound " + soundName + " not Found");
    }
    public void Play(string soundName,bool increasePitch = false)
    {
        if (hash.ContainsKey(soundName))
        {
            if (increasePitch)
            {
                // The raised pitch persists between calls: three calls take it from 1.0 to 1.03
                // until ResetPitch sets it back to 1.
                hash[soundName].pitch += 0.01f;
            }
            hash[soundName].Play();
        }
        else
            print("Sound " + soundName + " not Found");
    }

    public void Stop(string soundName)
    {
        if (hash.ContainsKey(soundName))
            hash[soundName].Stop();
        else
            print("Sound " + soundName + " not Found");
    }

    public AudioSource GetSound(string soundName)
    {
        if (hash.ContainsKey(soundName))
            return hash[soundName];
        else
            print("Sound " + soundName + " not Found");

        // Unknown names return null, so callers must check the result.
        return null;
    }



}
