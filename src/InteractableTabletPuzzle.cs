/*
 * Using the tablet marks it open, stores the player and locks them. The hover text is fixed, and
 * Update checks the open flag before anything else.
 */
using UnityEngine;

public class InteractableTabletPuzzle : Interactable 
{
	public EtchMaterial m_etchMaterial;
	private bool m_open;
	private PlayerController m_pc;


	public override void Interact (PlayerController pc) 
	{
		m_open = true;
		m_pc = pc;
		m_pc.Locked = true;
	}
	
	public override string GetHoverText ()
	{
		return "Complete the glyphs";
	}
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		m_open = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!m_open) { return; }


	}
	
	void FinishPuzzle()
	{

	}
}
