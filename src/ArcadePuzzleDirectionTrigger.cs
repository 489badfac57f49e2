/*
 * Trigger volume that, on entry, copies its two flags onto its piece's fixed-axis flags and, on
 * exit, writes their inverses.
 */
using UnityEngine;

public class ArcadePuzzleDirectionTrigger : MonoBehaviour 
{
	public ArcadePuzzlePiece m_mainPiece;
	public bool m_enableX;
	public bool m_enableY;

	// Use this for initialization
	void Start () {
		
	}

	void OnTriggerEnter()
	{
		m_mainPiece.m_fixedX = m_enableX;
		m_mainPiece.m_fixedY = m_enableY; 
	}

	void OnTriggerExit()
	{
		m_mainPiece.m_fixedX = !m_enableX;
		m_mainPiece.m_fixedY = !m_enableY; 
	}
	

}
