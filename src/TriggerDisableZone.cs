/*
 * On any trigger entry, deactivates each listed object; the zone itself stays active and can fire
 * again.
 */
using UnityEngine;

public class TriggerDisableZone : MonoBehaviour {
	public GameObject[] m_disabledItems;

	void OnTriggerEnter() {
		for (int i = 0; i < m_disabledItems.Length; i++) {
			m_disabledItems[i].SetActive(false);
		}
	}
}
