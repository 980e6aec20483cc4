using UnityEngine;


public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Picks a clip uniformly with Random.Range, and a pitch between the bounds. An empty array
    /// throws.
    /// </summary>
    public static void PlayRandomSound(AudioSource audioSource,  AudioClip[] audioclips, float minPitch=1f, float maxPitch=1f)
    {
        int index = Random.Range(0, audioclips.Length);
        audioSource.clip = audioclips[index];
        audioSource.pitch = Random.Range(minPitch, maxPitch);
        audioSource.Play();
    }
}
