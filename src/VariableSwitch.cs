using UnityEngine;
using Raconteur = DPek.Raconteur;

/**
* When variable is true, turn off switch graphic and turn on door
* */
public class VariableSwitch : MonoBehaviour {

	//refs:
	public string m_variable;//turn off the switch and enable the door when this variable is true.
	public GameObject m_enableItem;//unlock door

	// Use this for initialization
	void Start () {
		Raconteur.Static.Vars[m_variable] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		if (Raconteur.Static.Vars[m_variable] == "True")
		{
			// The variable is never reset, so this block repeats every frame while it is "True".
			m_enableItem.SetActive(true);

			//turn off the switch:
			this.gameObject.GetComponentInChildren<Renderer>().enabled = false;
			// Only the first Renderer and first Light found in the children are turned off.
			this.gameObject.GetComponentInChildren<Light>().enabled = false;
		}
	}
}
