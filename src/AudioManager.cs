using System;
using UnityEngine;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public AudioSource source;
    public AudioClip[] clips = new AudioClip[0];

    /// <summary>Plays the clip of that name once; an unknown name plays nothing.</summary>
    public void Shot(string name)
    {
        AudioClip clip = Array.Find(clips, c => c != null && c.name == name);
        if (clip != null)
        {
            source.PlayOneShot(clip);
        }
    }
}
