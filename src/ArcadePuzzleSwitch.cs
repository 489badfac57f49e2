/*
 * Interactable that does something only once the shared variable "ecstasy_talked" reads "True". It
 * then locks the player, plays a sound and turns the camera toward a focus node. After three
 * seconds it starts its puzzle and switches off its own collider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static DPek.Raconteur.Static;

public class ArcadePuzzleSwitch : PuzzleInteractable
{
	public AudioClip m_soundEffect;

	public GameObject m_focus;
	
	public GameObject m_focusAngle;

	public float m_focusSpeed;
	

	private CameraController m_camera;
	
	
	public override void Interact (PlayerController pc)
	{
		if(Vars["ecstasy_talked"] == "True")
		{
			m_camera = pc.CameraController;
			pc.Locked = true;
			AudioSource.PlayClipAtPoint(m_soundEffect, transform.position);
			CameraNode node = new CameraNode();
			node.Focus = m_focus.transform.position;
			node.Move = m_focusAngle.transform.position;
			node.FocusSpeed = m_focusSpeed;
			// Passing false means the camera heads for the node's Move point instead of following
			// the player.
			m_camera.SetState(new CameraFocusState(node, false));
			StartCoroutine(WaitStart());
		}
	}


	IEnumerator WaitStart()
	{
		yield return new WaitForSeconds(3f);
		puzzle.StartPuzzle();
		this.gameObject.GetComponent<Collider>().enabled = false;
	}


}
