/*
 * Chooses which dialog controller the subtitle view shows and starts it. Start copies the
 * controllers into a working list and preselects one at random. Triggered with no argument draws a
 * controller not used before, and the overload with an argument starts a given one without
 * touching the random pool.
 */
using UnityEngine;
using System.Collections.Generic;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Display;

public class TriggerDialogManager : MonoBehaviour {
	public RenPyController[] m_displays;
	public SubtitleRenPyView m_view;

	private RenPyController m_randomDisplay;
	/// <summary>
	/// The pool still open for random picks; a picked controller leaves it.
	/// </summary>
	private List<RenPyController> displays = new List<RenPyController>();
	/// <summary>
	/// Every controller handed out by PickRandomDialog.
	/// </summary>
	private List<RenPyController> usedDisplays = new List<RenPyController>();

	// Use this for initialization
	void Start () {
		if (m_displays.Length > 0) {
			for (int i = 0; i < m_displays.Length; i++) {
				displays.Add(m_displays[i]);
			}

			// The view gets a random controller up front, even before anything triggers; this pick
			// is not taken out of the pool.
			m_randomDisplay = displays[UnityEngine.Random.Range(0, displays.Count)];
			m_view.m_display = m_randomDisplay;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Triggered() {
		m_view.m_display = PickRandomDialog();
		m_view.m_display.StartDialog();
	}

	public void Triggered(RenPyController Display) {
		m_view.m_display = Display;
		Display.StartDialog();
	}

	RenPyController PickRandomDialog() {
		// Since each pick is removed from displays, a controller is returned at most once across
		// calls.
		do {
			m_randomDisplay = displays[UnityEngine.Random.Range(0, displays.Count)];
		} while (usedDisplays.Contains(m_randomDisplay));

		usedDisplays.Add(m_randomDisplay);
		displays.Remove(m_randomDisplay);

		return m_randomDisplay;
	}
}
