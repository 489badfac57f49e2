/*
 * One of a pair of switches that share a single activation. The first use of either switch enables
 * its animator, spawns sparks, plays the sound and sets both its m_variable and m_switchSong
 * entries in Static.Vars to "True". It also shows the result particle and hides the light. It then
 * clears the hover text of both switches and marks both as pressed, so neither responds again.
 */
using UnityEngine;
using System.Globalization;

public class PowerlineSwitch : Interactable
{
    private Animator anim;
    public string m_hoverText;
    public string m_variable;
    public string m_switchSong;
    public AudioClip m_sound;
	public bool m_onSwitch;
	public GameObject m_sparks;
	public GameObject m_resultParticle;
	public GameObject m_light;
    public Animator m_animator;

	[HideInInspector]
	public bool m_pressed;
	public PowerlineSwitch m_opposite;
	
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        anim = GetComponent<Animator>();
        DPek.Raconteur.Static.Vars[m_variable] = "False";
    
    }

    public override void Interact(PlayerController pc)
    {
		// This will happen only the first time the powerline switch is activated
		if (!m_pressed)
		{
			anim.enabled = true;
			Instantiate(this.m_sparks, this.transform.position, this.transform.rotation);
			GetComponent<AudioSource>().PlayOneShot(m_sound);

			DPek.Raconteur.Static.Vars[m_variable] = "True";
			DPek.Raconteur.Static.Vars[m_switchSong] = "True";

			m_resultParticle.SetActive(true);
			m_light.SetActive(false);

			// Removes Hovering Text
			m_opposite.m_hoverText = string.Empty;
			// This separate m_animator is switched off, while the Animator on this object was
			// enabled above.
			m_animator.enabled = false;
			m_hoverText = string.Empty;
			m_opposite.m_pressed = true;
			m_pressed = true;
		}
    }

    public override string GetHoverText()
    {
        TextInfo info = new CultureInfo("en-US", false).TextInfo;
        return info.ToTitleCase(m_hoverText);
    }
    
}
