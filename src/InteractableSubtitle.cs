/*
 * Starts the RenPyController dialog on this object and locks the player when used. The hover text
 * is m_hoverText, title-cased.
 */
using UnityEngine;
using System.Globalization;
using DPek.Raconteur.RenPy.Display;


public class InteractableSubtitle : Interactable
{
    public string m_hoverText;
    private bool m_played;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    public override void Interact(PlayerController pc)
    {
        if (!m_played)
        {
            pc.Locked = true;
            GetComponent<RenPyController>().StartDialog();
        }
    }

    public override string GetHoverText()
    {
        TextInfo info = new CultureInfo("en-US", false).TextInfo;
        // ToTitleCase leaves fully upper-case words as they are, e.g. "read NOTE" becomes "Read
        // NOTE".
        return info.ToTitleCase(m_hoverText);

    }

}
