/*
 * On any trigger entry, plays this object's audio source and disables its collider so it plays
 * once.
 */
using UnityEngine;

public class TriggerVista : MonoBehaviour { 
	void Start () {
	}
	
	void OnTriggerEnter () {
		GetComponent<AudioSource>().Play();
		GetComponent<Collider>().enabled = false;
	}
}
