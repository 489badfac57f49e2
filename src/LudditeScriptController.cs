/*
 * Each frame, swaps the view's controller when Static.Vars maps m_key to m_value, or m_key2 to
 * m_value2, and clears m_song on this object's InteractableNarrative. When both pairs match, the
 * second check runs later and wins.
 */
using UnityEngine;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Script;
using DPek.Raconteur.RenPy.Display;


public class LudditeScriptController : MonoBehaviour 
{
	public DialogRenPyView m_view;

	public string m_key;
	public string m_value;
	public RenPyController m_controller;

	public string m_key2;
	public string m_value2;
	public RenPyController m_controller2;

	// Update is called once per frame
	void Update ()
	{
		if(Static.Vars.ContainsKey(m_key) && Static.Vars[m_key] == m_value)
		{
			m_view.m_controller = m_controller;
			GetComponent<InteractableNarrative>().m_song = null;
		}

		if(Static.Vars.ContainsKey(m_key2) && Static.Vars[m_key2] == m_value2)
		{
			m_view.m_controller = m_controller2;
			GetComponent<InteractableNarrative>().m_song = null;
		}
	}
}
