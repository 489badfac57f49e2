/*
 * One sliding piece of the arcade puzzle. While it is active and unsolved, strong horizontal input
 * moves it along local x, and it stops at whichever end trigger it is touching. Entering a trigger
 * whose name contains "Right" or "Left" turns that side's switch items green and resets the other
 * side. If the reached side matches m_rightComplete, the piece tells the controller it is solved.
 * Leaving a trigger reverses the colour and, for the matching side, calls UnsolvedPiece.
 * ActivatePiece and DeactivatePiece swap the highlight colour and the active flag.
 */
using UnityEngine;

public class ArcadePuzzlePiece : MonoBehaviour 
{
	[HideInInspector]
	public bool m_active = false;

	private bool m_solved = false;

	[HideInInspector]
	public bool m_rightMax = false;
	[HideInInspector]
	public bool m_leftMax = false;

	public GameObject[] m_leftSwitchItems;
	public GameObject[] m_rightSwitchItems;


	private Color m_activeColor = Color.yellow;
	/// <summary>
	/// Picks the solved end: true means the right trigger counts, false means the left one does.
	/// </summary>
	public bool m_rightComplete = false;

	/// <summary>
	/// DeactivatePiece restores this colour, which holds whatever was current at the last
	/// ActivatePiece call.
	/// </summary>
	public Color m_oldColor;
	private Color m_oldChildColor;

	
	Vector3 m_move;
	float m_moveX;
	float m_moveY;
	[HideInInspector]
	public bool m_fixedX = false;
	[HideInInspector]
	public bool m_fixedY = false;

	public ArcadePuzzleController m_controller;

	// Use this for initialization
	void Start () {
		// Takes the idle colour from the first left switch item, so m_leftSwitchItems needs at
		// least one entry; items on both sides revert to this colour.
		m_oldChildColor = m_leftSwitchItems[0].GetComponent<Renderer>().material.color;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_active && !m_solved) {
			// Dead zone: only input with magnitude 0.7 or more moves the piece.
			if (Input.GetAxisRaw("Horizontal") >= 0.7f || Input.GetAxisRaw("Horizontal") <= -0.7f)
			{
				// Negated, so input 1 gives m_moveX -1, and the piece moves 0.8 units per second
				// toward negative local x.
				m_moveX = -Input.GetAxisRaw("Horizontal");
				if((m_leftMax && m_moveX < 0f) || (m_rightMax && m_moveX > 0f))
				{
					m_moveX = 0f;
				}
				m_move = new Vector3(m_moveX, 0f,0f);
				transform.localPosition += m_move* 0.8f *Time.deltaTime;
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

	public void OnTriggerEnter(Collider trigger)
	{
		// Matches by substring of the trigger object's name, and "Right" is tested first, so a
		// name containing both counts as right.
		if(trigger.gameObject.name.Contains("Right"))
		{
			m_active = false;
			m_rightMax = true;
			if(m_rightComplete)
			{
				m_controller.SolvedPiece();
			}
			for (int i = 0; i < m_rightSwitchItems.Length ; i++) 
			{
				m_rightSwitchItems[i].GetComponent<Renderer>().material.color = Color.green;
			}
			for (int i = 0; i < m_leftSwitchItems.Length ; i++) 
			{
				m_leftSwitchItems[i].GetComponent<Renderer>().material.color = m_oldChildColor;
			}
			// Leaves m_active true on return, whatever it was before the trigger.
			m_active = true;
		}
		else if(trigger.gameObject.name.Contains("Left"))
		{
			// The left end counts as solved only when m_rightComplete is false.
			if(!m_rightComplete)
			{
				m_controller.SolvedPiece();
			}
			m_active = false;

			for (int i = 0; i < m_leftSwitchItems.Length ; i++) 
			{
				m_leftSwitchItems[i].GetComponent<Renderer>().material.color = Color.green;
			}
			for (int i = 0; i < m_rightSwitchItems.Length ; i++) 
			{
				m_rightSwitchItems[i].GetComponent<Renderer>().material.color = m_oldChildColor;
			}
			m_leftMax = true;
			m_active = true;
		}
	}

	public void OnTriggerExit(Collider trigger)
	{
		if(trigger.gameObject.name.Contains("Right"))
		{
			// Undoes the solved count only for the end that counts as solved.
			if(m_rightComplete)
			{
				m_controller.UnsolvedPiece();
			}
			for (int i = 0; i < m_rightSwitchItems.Length ; i++) 
			{
				m_rightSwitchItems[i].GetComponent<Renderer>().material.color = m_oldChildColor;
			}
			m_rightMax = false;
		}
		else if(trigger.gameObject.name.Contains("Left"))
		{
			if(!m_rightComplete)
			{
				m_controller.UnsolvedPiece();
			}
			for (int i = 0; i < m_leftSwitchItems.Length ; i++) 
			{
				m_leftSwitchItems[i].GetComponent<Renderer>().material.color = m_oldChildColor;
			}
			m_leftMax = false;
		}
	}

	public void DeactivatePiece()
	{
		GetComponent<Renderer>().material.color = m_oldColor;
		m_active = false;
	}

}
