/*
 * Watches a named story variable. Each time it reads "True", it resets the variable to "False" and
 * shrinks the target's BoxCollider to zero size.
 */
using UnityEngine;
using System.Collections;
using Raconteur = DPek.Raconteur;

public class VariableDelayDisable : MonoBehaviour {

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
			Raconteur.Static.Vars[m_variable] = "False";
			// The object and collider stay active, but the collider has no volume left to touch.
			m_enableItem.GetComponent<BoxCollider>().size = Vector3.zero;
		}
		
	}
	
	IEnumerator DisableItem()
	{
		yield return new WaitForSeconds(0.1f);
	}
}
