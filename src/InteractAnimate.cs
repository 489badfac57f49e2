/*
 * Interacting enables the Animator so its animation plays, then nulls the hover text so that
 * Interact.OnGUI draws nothing for this object afterwards.
 */
using UnityEngine;

/// <summary>
/// Interactable that animates something.
/// </summary>
public class InteractAnimate : Interactable
{
    private Animator anim;

    public string m_hoverText;
    public AudioClip m_successSound;

    public override void Start()
    {
        base.Start();
        anim = GetComponent<Animator>();
    }

    public override void Interact(PlayerController pc)
    {
        anim.enabled = true;
        m_hoverText = null;
       
    }

    public override string GetHoverText()
    {
        return m_hoverText;
    }
    
}
