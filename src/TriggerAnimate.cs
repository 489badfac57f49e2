/*
 * On any trigger entry, enables the assigned Animator and disables this collider so it fires once.
 */
using UnityEngine;

public class TriggerAnimate : MonoBehaviour {
	public Animator m_animator;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter () {
		m_animator.enabled = true;
		GetComponent<Collider>().enabled = false;
	}
}
