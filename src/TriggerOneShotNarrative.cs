/*
 * When an object tagged "Player" enters, starts this object's dialog and disables its collider so
 * it plays once.
 */
using UnityEngine;
using DPek.Raconteur.RenPy.Display;

public class TriggerOneShotNarrative : MonoBehaviour {
	void Start () {
	
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			GetComponent<RenPyController>().StartDialog();
			GetComponent<Collider>().enabled = false;
		}
	}
}
