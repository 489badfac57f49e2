using UnityEngine;
using Raconteur = DPek.Raconteur;

public class VariableDisableGameObject : MonoBehaviour {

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
			// The variable is never reset here, so this runs every frame while it stays "True".
			m_enableItem.SetActive(false);
		}
	}
}
