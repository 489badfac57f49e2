using UnityEngine;
using Raconteur = DPek.Raconteur;

/**
* Enables an animator object when a variable is true
* */
public class VariableAnimate : MonoBehaviour {

	//refs:
	public Animator m_animator;
	public string m_variable;//animate when this variable is true

	// Use this for initialization
	void Start () {
		//initialize the variable to false.
		Raconteur.Static.Vars[m_variable] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		// The variable is reset after enabling, so each time the dialogue sets it "True" this
		// fires once.
		if (Raconteur.Static.Vars[m_variable] == "True") {
			m_animator.enabled = true;
			Raconteur.Static.Vars[m_variable] = "False";
		}
	}


}
