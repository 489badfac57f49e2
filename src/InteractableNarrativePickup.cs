/*
 * Using this object does nothing; its hover text is m_hoverText, title-cased with en-US rules.
 */
using UnityEngine;
using System.Globalization;

public class InteractableNarrativePickup : Interactable
{
	public string m_hoverText;

	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}

	public override void Interact(PlayerController pc)
	{
	}

	public override string GetHoverText()
	{
		TextInfo info = new CultureInfo("en-US", false).TextInfo;
		return info.ToTitleCase(m_hoverText);
	}
}
