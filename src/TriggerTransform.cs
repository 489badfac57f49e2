/*
 * Records the object's position at Start, and on the first trigger entry moves the object back
 * there and disables this collider.
 */
using UnityEngine;

public class TriggerTransform : MonoBehaviour {
	public GameObject m_object;
	private Vector3 m_startingPosition;

	void Start () {
		m_startingPosition = m_object.transform.position;
	}
	
	void OnTriggerEnter () {
		m_object.transform.position = m_startingPosition;
		GetComponent<Collider>().enabled = false;
	}
}
