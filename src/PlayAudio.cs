using UnityEngine;

/// <summary>
/// Plays the game's sound effects by index on one AudioSource.
/// </summary>
public class PlayAudio : MonoBehaviour
{
    public static PlayAudio Instance;
    public AudioClip[] clips;
    public AudioSource audioSource;

    void Awake()
    {
        Instance = this;
    }

    public void playAudioInstance(int clipIndex)
    {
        audioSource.PlayOneShot(clips[clipIndex]);
    }
}
