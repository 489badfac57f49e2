/*
 * Once the dialog variable "luddite_started" is "True", interacting locks the player, plays a
 * sound, enables the animator and moves the camera to m_focusAngle, looking at m_focus. WaitStart
 * starts the puzzle after 3 seconds, stops the animator and disables the collider, so the switch
 * works only once.
 */
using System.Collections;
using UnityEngine;

public class TemplePuzzleSwitch : PuzzleInteractable {

	public Animator m_animator;
	public AudioClip m_soundEffect;

	public GameObject m_focus;
	public GameObject m_focusAngle;
	public float m_focusSpeed;

	CameraController m_camera;

	public override void Interact( PlayerController pc ) {
		// Any other value leaves the interaction doing nothing.
		if( DPek.Raconteur.Static.Vars["luddite_started"] == "True" ) {
			m_camera = pc.CameraController;
			pc.Locked = true;
			AudioSource.PlayClipAtPoint( m_soundEffect, transform.position );
			m_animator.enabled = true;
			CameraNode focusNode = new CameraNode();
			focusNode.Focus = m_focus.transform.position;
			focusNode.Move = m_focusAngle.transform.position;
			focusNode.FocusSpeed = m_focusSpeed;
			m_camera.SetState( new CameraFocusState( focusNode ) );
			StartCoroutine( WaitStart() );
		}

	}

	IEnumerator WaitStart() {
		yield return new WaitForSeconds( 3.0f );
		puzzle.StartPuzzle();
		m_animator.enabled = false;
		GetComponent<Collider>().enabled = false;
	}

}
