/*
 * Collects an item. Start sets the Static.Vars entry named by m_variable to "False". Using the
 * object plays its AudioSource if one is present, sets that entry to "True" and deactivates the
 * object.
 */
using UnityEngine;
using System.Globalization;

public class Pickup : Interactable
{
    public string m_flavorText;
    public string m_variable;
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
        
    }

    public override string GetHoverText()
    {    

        TextInfo info = new CultureInfo("en-US", false).TextInfo;
        return info.ToTitleCase(m_flavorText);
    }

    
}
