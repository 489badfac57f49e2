/*
 * Runs a puzzle made of ArcadePuzzlePiece objects. StartPuzzle enables every piece, locks the
 * player and highlights one piece. FixedUpdate then moves the highlight with Fire1/E or vertical
 * input, and m_busy plus BasicWait add a short cooldown between steps. Pieces report back through
 * SolvedPiece and UnsolvedPiece. Once the count equals the number of pieces, the controller
 * disables all pieces and runs SolvedPuzzle, which after six seconds returns the camera to first
 * person and unlocks the player.
 */
using UnityEngine;
using System.Collections;

public class ArcadePuzzleController : Puzzle {

	public Animator m_animator;
	public AudioClip m_successSound;
	public ArcadePuzzlePiece[] m_puzzlePieces;

	/// <summary>
	/// Index of the highlighted piece; it wraps around within m_puzzlePieces in both directions.
	/// </summary>
	private int puzzleIndex = 0;
	[HideInInspector]
	public int m_successPieces = 0;
	[HideInInspector]
	public bool m_busy = true;

	private CameraController m_camController;

	// Use this for initialization
	void Start () {
	
	}

	public override void StartPuzzle()
	{
		DPek.Raconteur.Static.Vars["ecstasy3"] = "on";
		// The camera controller is found here, and SolvedPuzzle uses it later, so StartPuzzle must
		// run first.
		m_camController = FindObjectOfType<CameraController>();
		for (int i = 0; i < m_puzzlePieces.Length; i++) 
		{
			m_puzzlePieces[i].enabled = true;
		}
		m_camController.PlayerController.Locked = true;
		m_active = true;
		m_busy = false;
		// Needs at least one piece; an empty array throws here.
		m_puzzlePieces[puzzleIndex].ActivatePiece();
	}

	public void SolvedPiece()
	{
		m_busy = true;
		m_successPieces++;
		// Only the call that brings the count exactly to the piece count ends the puzzle.
		if (m_successPieces == m_puzzlePieces.Length) 
		{
			for (int i = 0; i < m_puzzlePieces.Length; i++) 
			{
				m_puzzlePieces[i].DeactivatePiece();
				m_puzzlePieces[i].enabled = false;
			}
			StartCoroutine(SolvedPuzzle());
		}
		m_busy = false;
	}

	public void UnsolvedPiece()
	{
		m_busy = true;
		m_successPieces--;
		m_busy = false;
	}

	void FixedUpdate () {
		if (m_active) {
			// Fire1 or E steps forward with a 0.2 s cooldown; vertical input steps with 0.5 s.
			// Example with 3 pieces: at index 2, a forward step wraps to 0.
			if (Input.GetAxis ("Fire1") > 0f || Input.GetKey(KeyCode.E)) {
				if (!m_busy) {
					m_busy = true;
					m_puzzlePieces[puzzleIndex].DeactivatePiece ();
					puzzleIndex++;
					if (puzzleIndex >= m_puzzlePieces.Length) {
						puzzleIndex = 0;
					}
					m_puzzlePieces [puzzleIndex].ActivatePiece ();
					StartCoroutine (BasicWait (0.2f));
				}

			}
			else if (Input.GetAxisRaw ("Vertical") < -0.2f && !m_busy) {
				m_busy = true;
				m_puzzlePieces [puzzleIndex].DeactivatePiece ();
				puzzleIndex++;
				if (puzzleIndex >= m_puzzlePieces.Length)
				{
					puzzleIndex = 0;
				}
				m_puzzlePieces [puzzleIndex].ActivatePiece ();
				StartCoroutine (BasicWait (0.5f));
			} else if (Input.GetAxisRaw ("Vertical") > 0.2f && !m_busy) {
				m_busy = true;
				m_puzzlePieces [puzzleIndex].DeactivatePiece ();
				puzzleIndex--;
				if (puzzleIndex <0 )
				{
					puzzleIndex = m_puzzlePieces.Length-1;
				}
				m_puzzlePieces [puzzleIndex].ActivatePiece ();
				StartCoroutine (BasicWait (0.5f));
			}
		}
	}

	IEnumerator SolvedPuzzle()
	{
		// Clearing the inherited m_active stops FixedUpdate from changing the selection during the
		// ending.
		m_active = false;
		m_animator.enabled = true;
		AudioSource.PlayClipAtPoint(m_successSound, transform.position);
		yield return new WaitForSeconds(6f);
		m_camController.SetState(new CameraFirstPersonState());
		// Unlocks the player found by the object name "Player", not through the camera
		// controller's reference.
		GameObject.Find("Player").GetComponent<PlayerController>().Locked = false;
		m_busy = false;
	}

	IEnumerator BasicWait(float waitTime)
	{
		// Sets busy itself, so the cooldown holds even if the caller did not.
		m_busy = true;
		yield return new WaitForSeconds (waitTime);
		m_busy = false;
	}

}
