using UnityEngine;
using Raconteur = DPek.Raconteur;

public class VariableEnable : MonoBehaviour {

	public string m_variable;
	public GameObject m_enableItem;
	
	// Use this for initialization
	void Start () {
		Raconteur.Static.Vars[m_variable] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		if (Raconteur.Static.Vars[m_variable] == "True")
		{
			// The variable stays "True", so SetActive(true) repeats every frame.
			m_enableItem.SetActive(true);
		}
	}
}
