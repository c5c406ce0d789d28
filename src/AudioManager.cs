using UnityEngine;

/// <summary>
/// Plays the game's sound effects; scripts reach it through Instance.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; } // The scene's audio manager
    public AudioSource sfxSource; // Source for sound effects

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySFX(AudioClip clip)
    {
        sfxSource.PlayOneShot(clip);
    }
}
