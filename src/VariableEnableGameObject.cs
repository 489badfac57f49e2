/*
 * Activates a target GameObject m_delay seconds after a named story variable becomes "True".
 */
using UnityEngine;
using System.Collections;
using Raconteur = DPek.Raconteur;

public class VariableEnableGameObject : MonoBehaviour {

	public string m_variable;
	public GameObject m_enableItem;
	public float m_delay;
	
	// Use this for initialization
	void Start () {
		Raconteur.Static.Vars[m_variable] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		if (Raconteur.Static.Vars[m_variable] == "True")
		{
			// Reset before the coroutine starts, so the next Update does not start a second
			// delayed enable.
			Raconteur.Static.Vars[m_variable] = "False";
			StartCoroutine(WaitEnable());
		}
	}
	
	IEnumerator WaitEnable()
	{
		yield return new WaitForSeconds(m_delay);
		m_enableItem.SetActive(true);
	}
}
