using UnityEngine;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Script;
using DPek.Raconteur.RenPy.Display;

public class EcstasyScriptController : MonoBehaviour 
{
	//The key
	public string[] m_keys;
	//Its controller
	public DialogRenPyView m_view;
	public RenPyController[] m_controllers;
	int m_ecstasyIndex = 1;
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Switches the view to the first controller once the first key appears; the counter makes
		// it fire only one time.
		if(Static.Vars.ContainsKey(m_keys[0]) && m_ecstasyIndex < 2 )
		{
			m_view.m_controller = m_controllers[0];
			m_ecstasyIndex++;
		}
	}
}
