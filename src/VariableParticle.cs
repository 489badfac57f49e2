using UnityEngine;
using Raconteur = DPek.Raconteur;

public class VariableParticle : MonoBehaviour {

	public string m_variable;
	public GameObject m_particle;
	
	// Use this for initialization
	void Start () {
		Raconteur.Static.Vars[m_variable] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		if (Raconteur.Static.Vars[m_variable] == "True")
		{
			// Spawns at this object's position and rotation, then resets the variable so each
			// trigger gives one instance.
			Instantiate(m_particle, this.transform.position, this.transform.rotation);
			Raconteur.Static.Vars[m_variable] = "False";
		}
	}
}
