/*
 * One movable piece of the bridge puzzle. While it is active and unsolved, horizontal input pushes
 * its rigidbody along z and marks the controller busy. Touching a "target" trigger snaps it to
 * m_desiredTransform, disables its collider and reports it solved. Touching "bounds" zeroes its
 * velocity and, one frame later, moves it back to m_startTransform, reactivates it and clears the
 * controller's busy flag.
 */
using UnityEngine;
using System.Collections;

public class BridgePiece : MonoBehaviour 
{
	public Transform m_startTransform;
	
	public Transform m_desiredTransform;

	[HideInInspector]
	public bool m_active = false;

	private bool m_solved = false;

	private Color m_activeColor = Color.red;

	public Color m_oldColor;

	public BridgePuzzleController m_controller;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_active && !m_solved) 
		{
			// There is no dead zone: any non-zero input adds a force of 10 along z every frame.
			if(Input.GetAxisRaw("Horizontal") > 0.0f)
			{
				m_controller.m_busy = true;
				GetComponent<Rigidbody>().AddForce(new Vector3(0,0,10));
			}
			else if(Input.GetAxisRaw("Horizontal") < 0.0f)
			{
				m_controller.m_busy = true;
				GetComponent<Rigidbody>().AddForce(new Vector3(0,0,-10));
			}

			
		}
	}

	public void ActivatePiece()
	{
		m_oldColor = GetComponent<Renderer> ().material.color;
		GetComponent<Renderer> ().material.color = m_activeColor;
		if (!m_solved) 
		{
			m_active = true;
		}
	}


	public void DeactivatePiece()
	{
		GetComponent<Renderer>().material.color = m_oldColor;
		m_active = false;
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "target") 
		{
			// Disabling the collider keeps the piece from triggering again, so it reports solved
			// once.
			GetComponent<Collider>().enabled = false;
			m_active = false;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().MovePosition(m_desiredTransform.position);
			m_solved = true;
			m_controller.SolvedPiece();
		}
		else if (collider.tag == "bounds") 
		{
			m_active = false;
			StartCoroutine(DissolveReset());
		}
	}

	IEnumerator DissolveReset()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Waits one frame between stopping the body and moving it back.
		yield return null;
		GetComponent<Rigidbody>().MovePosition(m_startTransform.position);
		m_active = true;
		m_controller.m_busy = false;
	}



}
