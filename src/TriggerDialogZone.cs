/*
 * On any trigger entry, asks the manager to start either this zone's own dialog (m_scripted) or a
 * random unused one, then deactivates this object so it fires once.
 */
using UnityEngine;
using DPek.Raconteur.RenPy.Display;

public class TriggerDialogZone : MonoBehaviour {
	public TriggerDialogManager m_triggerDialogManager;
	public RenPyController m_display;
	public bool m_scripted;

	void OnTriggerEnter() {
		if (m_scripted) {
			m_triggerDialogManager.Triggered(m_display);
		}
		else {
			m_triggerDialogManager.Triggered();
		}
		
		gameObject.SetActive(false);
	}
}
