/*
 * On any trigger entry, disables all colliders on this object so it fires once, starts the
 * obstacle's animation and sound, and half a second later starts this object's dialog.
 */
using UnityEngine;
using System.Collections;
using DPek.Raconteur.RenPy.Display;

public class TriggerObstacle : MonoBehaviour {
	public GameObject m_obstacle;
	
	void OnTriggerEnter () {
		// All colliders are turned off, not only the first, so no second trigger on the object can
		// run this again.
		foreach (Collider collider in GetComponents<Collider>()) {
			collider.enabled = false;
		}

		m_obstacle.GetComponent<Animator>().enabled = true;
		m_obstacle.GetComponent<AudioSource>().Play();

		StartCoroutine(DialogWait());
	}

	IEnumerator DialogWait() {
		yield return new WaitForSeconds(0.5f);
		GetComponent<RenPyController>().StartDialog();
	}
}
