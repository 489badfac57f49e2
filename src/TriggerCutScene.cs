using UnityEngine;
using System.Collections;
using System.Globalization;
using DPek.Raconteur;

/// <summary>
/// Runs a camera cutscene, either when the player enters the trigger or when interacted with while
/// m_interact is set. StartCutScene locks the player, shows cinematic bars, focuses the camera on
/// the start object and begins the dialog. CameraAction then waits for each cue variable in
/// m_transitionCues to turn away from "False" and moves the focus to the matching entry of
/// m_transitionFocuses at the matching speed. After the last cue it restores the first-person
/// camera and unlocks the player, so the three transition arrays must share one length.
/// </summary>
public class TriggerCutScene : Interactable {
	public string m_hoverText;

	public SubtitleRenPyView m_view;
	public bool m_audible;

	public PlayerController m_player;
	public float m_focusSpeed;
	public Vector3 m_focusOffset;
	public GameObject m_startingFocus;
	public GameObject[] m_transitionFocuses;
	public string[] m_transitionCues;
	public float[] m_transitionSpeeds;
	public bool showGlove;

	/// <summary>
	/// Index of the cue being handled; -1 means none yet, and the loop increments it before use.
	/// </summary>
	private int transitionCount = -1;
	private int transitionMax;

	public bool m_interact;

	void Awake() {
		// Index of the last cue; with no cues it is -1, so CameraAction skips straight to the
		// first-person restore.
		transitionMax = m_transitionCues.Length - 1;

		for (int i = 0; i < m_transitionCues.Length; i++) {
			// Every cue is set to "False" so that CameraAction's wait holds until the dialog
			// changes it.
			Static.Vars[m_transitionCues[i]] = "False";
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag.Equals("Player")) {
			StartCutScene();
		}
	}

	public override void Interact(PlayerController pc) {
		// Clearing m_interact makes the interaction one-shot and makes GetHoverText return null
		// from then on.
		if (m_interact) {
			StartCutScene();
			m_interact = false;
		}
	}

	public void StartCutScene() {
		m_player.CameraController.CinematicBars = true;

		if (m_audible) {
			GetComponent<AudioSource>().Play();
		}

		GetComponent<Collider>().enabled = false;

		m_player.Locked = true;

		CameraNode node = new CameraNode();
		node.Focus = m_startingFocus.transform.position;
		node.FocusSpeed = m_focusSpeed;
		m_player.CameraController.SetState(new CameraFocusState(
			node, false, null));

		if (showGlove) {
			m_player.GloveController.HideRight = false;
		}

		m_view.m_display.StartDialog();

		StartCoroutine(CameraAction());
	}

	IEnumerator CameraAction() {
		while (transitionCount < transitionMax) {
			transitionCount++;

			// Polls once a frame; any value other than "False" counts as the cue firing.
			while (Static.Vars[m_transitionCues[transitionCount]] == "False") {
				yield return null;
			}

			CameraNode node = new CameraNode();
			node.Focus = m_transitionFocuses[transitionCount].transform.position;
			node.FocusSpeed = m_transitionSpeeds[transitionCount];
			m_player.CameraController.SetState(new CameraFocusState(
				node, false, null));

			if (showGlove) {
				m_player.GloveController.HideRight = false;
			}

			yield return null;
		}

		m_player.CameraController.SetState(new CameraFirstPersonState());

		m_player.Locked = false;
		m_player.CameraController.CinematicBars = false;
	}

	public override string GetHoverText() {
		if (m_interact) {
			// Title-cases the hover text with en-US rules, so "open door" is shown as "Open Door".
			TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
			return textInfo.ToTitleCase(m_hoverText);
		}
		else {
			return null;
		}
	}
}
