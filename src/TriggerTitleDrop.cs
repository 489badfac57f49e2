/*
 * On any trigger entry, starts the title drop on this object and disables its collider so it fires
 * once.
 */
using UnityEngine;

public class TriggerTitleDrop : MonoBehaviour {
	void OnTriggerEnter() {
		GetComponent<TitleDrop>().ActivateTitleDrop();
		GetComponent<Collider>().enabled = false;
	}
}
