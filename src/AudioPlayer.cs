/*
 * Keeps one looping AudioSource, added in Awake on its own object and reached through the static
 * Instance, to start and stop a looped clip.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public static AudioPlayer Instance;

    AudioSource loopSource;

    void Awake()
    {
        Instance = this;
        loopSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayLoopSound(AudioClip clip)
    {
        loopSource.clip = clip;
        loopSource.loop = true;
        loopSource.Play();
    }

    public void StopLoopSound()
    {
        loopSource.Stop();
    }
}
