using UnityEngine;

/// <summary>
/// This inspectable plays an audio.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class InspectableAudio : Inspectable
{
    /// <summary>
    /// Louder while held, 0.5, than while lying around, 0.3.
    /// </summary>
    void Update()
    {
        if(m_playerInteract)
        {
            GetComponent<AudioSource>().volume = 0.5f;
        }else
        {
            GetComponent<AudioSource>().volume = 0.3f;
        }
    }
}
