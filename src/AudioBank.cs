/*
 * Plays a random clip from the bank, with optional random volume and pitch ranges. It plays
 * through a given AudioSource or, if none is given, as a one-shot at this object's position.
 */
using UnityEngine;

public class AudioBank : AssetBank<AudioClip>
{

    public void PlayRandom(Range volumeRange = null, Range pitchRange = null, AudioSource audioSource = null)
    {
        AudioClip clip = GetRandom();

        // Without a range, volume and pitch stay at 1.
        float volume = 1;
        if (volumeRange != null)
        {
            volume = Random.Range(volumeRange.Min, volumeRange.Max);
        }

        float pitch = 1;
        if (pitchRange != null)
        {
            pitch = Random.Range(pitchRange.Min, pitchRange.Max);
        }

        if (audioSource != null)
        {
            // The pitch stays on the passed source after the clip ends.
            audioSource.pitch = pitch;
            audioSource.PlayOneShot(clip, volume);
        }
        else
        {
            // PlayClipAtPoint takes no pitch, so the computed pitch is not used on this path.
            AudioSource.PlayClipAtPoint(clip, transform.position, volume);
        }
    }
}
