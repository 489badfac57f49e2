/*
 * Waits two seconds after Start and then disables the assigned component.
 */
using UnityEngine;
using System.Collections;

public class TimerDisable : MonoBehaviour {
	public MonoBehaviour m_script;

	// Use this for initialization
	void Start () {
		StartCoroutine(WaitAndDisable());
	}

	IEnumerator WaitAndDisable() {
		yield return new WaitForSeconds(2);
		m_script.enabled = false;
	}
}
