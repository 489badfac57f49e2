/*
 * Works like a plain pickup: it sets its Static.Vars flag to "True" and deactivates itself. It
 * then writes its index into the shrine's lastCheckedItem, so the shrine considers only the most
 * recently picked item.
 */
using UnityEngine;
using System.Globalization;

public class TemplePickup : Interactable
{
    public string m_flavorText;
    public string m_variable;
    public ShrineInteractable shrine;
    public int index;
// Use this for initialization
    public override void Start () 
    {
        base.Start();
        DPek.Raconteur.Static.Vars[m_variable] = "False";

    }

    public override void Interact(PlayerController pc)
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (null != audioSource)
        { 
            audioSource.Play();
        }
        
        DPek.Raconteur.Static.Vars[m_variable] = "True";
        this.gameObject.SetActive(false);
        shrine.lastCheckedItem = index;
        
    }

    public override string GetHoverText()
    {    

        TextInfo info = new CultureInfo("en-US", false).TextInfo;
        return info.ToTitleCase(m_flavorText);
    }

    
}
