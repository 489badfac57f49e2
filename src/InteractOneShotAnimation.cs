/*
 * Plays a one-shot animation once a cue value is present in Static.Vars. After m_delay seconds it
 * disables the collider, plays m_successSound and enables the Animator. It can also start a scene
 * switch right away.
 */
using UnityEngine;
using DPek.Raconteur;
using System.Collections;

public class InteractOneShotAnimation : Interactable
{
    private Animator anim;

    public string m_animationCue;

    public string m_hoverText;
    public AudioClip m_successSound;
    public float m_delay;

    public bool m_flashback;
    public GameObject m_flashbackObject;

    public override void Start()
    {
        base.Start();
        anim = GetComponent<Animator>();
    }

    public override void Interact(PlayerController pc)
    {
        // ContainsValue searches the values under every key; with no match, the interaction does
        // nothing.
        if(Static.Vars.ContainsValue(m_animationCue))
        {
            StartCoroutine(AnimateWait());
            if(m_flashback)
            {
                // The scene switch starts immediately and does not wait for m_delay.
                StartCoroutine(m_flashbackObject.GetComponent<SceneSwitch>()
                    .GoToLevel());
            }
            
        }
        
    }

    IEnumerator AnimateWait()
    {
        yield return new WaitForSeconds(m_delay);

        //Turn off hover text

        gameObject.GetComponent<Collider>().enabled = false;


        AudioSource.PlayClipAtPoint(m_successSound, transform.position);
        anim.enabled = true;
    }

    public override string GetHoverText()
    {
        return m_hoverText;
    }
    
}
