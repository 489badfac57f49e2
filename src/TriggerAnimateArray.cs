/*
 * On any trigger entry, enables every Animator in the array and then disables this collider so it
 * fires once.
 */
using UnityEngine;

public class TriggerAnimateArray : MonoBehaviour {
	public Animator[] m_animators;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter () {
		foreach (Animator animator in m_animators) {
			animator.enabled = true;
		}
		GetComponent<Collider>().enabled = false;
	}
}
