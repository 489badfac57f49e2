/*
 * An object the player can examine. Using it sets glove_animation in Static.Vars and plays its
 * animation or sound, once or on every use depending on m_oneShot. On the first use, an inventory
 * item already held is marked discovered; otherwise it is added to the Inventory. In the second
 * case a 1.5-second Discovering phase starts, during which OnGUI shows the inventory's discovery
 * text along the bottom of the screen.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class Observable : Interactable 
{
    [HideInInspector]
    public enum Status
    {
        Unknown,
        Discovering,
        Discovered,
    }

    public bool m_oneShot;
    public bool m_animated;
    public bool m_makesNoise;
    public bool m_extraFlavor;
    public string m_flavorText;
    public string m_optionalFlavorText;
    private bool played;
	public bool m_nonInventory;

	protected bool m_playerInteract;
	private Inventory m_inventory;
	private Status m_status;

	public override void Start()
	{
		base.Start();
		m_inventory = GameObject.Find("Inventory").GetComponent<Inventory>();
	}

    public override void Interact(PlayerController pc)
	{
		
        DPek.Raconteur.Static.Vars["glove_animation"] = "glove_left";

		// Runs only while the status is Unknown; once the item is held or Observe has run, later
		// uses skip this step.
		if (Status.Unknown == m_status && !m_nonInventory)
		{
			if (m_inventory.HasItem(name))
			{
				m_status = Status.Discovered;
			}
			else
			{
				m_inventory.UpdateInventory(name);
			}
		}

		if (!played || !m_oneShot)
		{
			if (m_animated)
			{
				GetComponent<Animation>().Play();
			}
			if(m_makesNoise)
			{
				GetComponent<AudioSource>().Play();
			}
			
			played = true;            
		}

		// m_playerInteract is not reset in this class, so Observe starts only on the first use of
		// each object.
		if (!m_playerInteract)
		{
			m_playerInteract = true;
			StartCoroutine(Observe());
		}
    }

    public override string GetHoverText()
	{
		TextInfo info = new CultureInfo("en-US", false).TextInfo;
        // The optional text takes over after the first use when m_extraFlavor is set, even during
        // Discovering. Without it, Discovering gives an empty hover text.
        if (played && m_extraFlavor)
		{
			return info.ToTitleCase(m_optionalFlavorText);
		}
		else if (Status.Discovering != m_status)
		{
			return info.ToTitleCase(m_flavorText);
		}
		else
		{
			return string.Empty;
		}
	}


	IEnumerator Observe()
	{
		if (Status.Discovered != m_status && !m_nonInventory)
		{
            m_status = Status.Discovering;
			yield return new WaitForSeconds(1.5f);
			m_status = Status.Discovered;
		}
	}

	void OnGUI()
	{
		if (Status.Discovering == m_status)
		{
			
			GUIStyle style = new GUIStyle();
			style.alignment = TextAnchor.MiddleCenter;
			style.normal.textColor = Color.yellow;
			style.font = m_inventory.m_font;
			style.fontSize = 20;
			style.wordWrap = true;
			style.alignment = TextAnchor.MiddleCenter;

			// A full-width band, 200 pixels tall, along the bottom of the screen, e.g. y = 880 on
			// a 1080-pixel screen.
			float height = 200f;
			float y = Screen.height - height;

			Rect rect = new Rect(0, y, Screen.width, height);
			GUI.Label(rect, m_inventory.DiscoverItem(this.name), style);
		}
		else
		{
			return;
		}
	}
}
