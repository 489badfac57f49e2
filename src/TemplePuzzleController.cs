/*
 * Runs the temple puzzle. At Start it copies the pieces into a working list. StartPuzzle sets a
 * dialog variable, enables the pieces and their audio, locks the player and activates the first
 * piece. Fire1 or E cycles the active piece through the remaining pieces, with a 0.2 s cooldown
 * between steps. Each call to SolvedPiece removes a piece from the list, and SwitchWait activates
 * the piece now at that index after 0.8 s. When every piece is solved, SolvedPuzzle restores the
 * first-person camera and player control. Entering the trigger fades out the pieces' audio and
 * disables them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TemplePuzzleController : Puzzle {

	public AudioClip m_successSound;
	public TemplePuzzlePiece[] m_puzzlePieces;

	/// <summary>
	/// This index points into m_templePieces, not into m_puzzlePieces.
	/// </summary>
	int puzzleIndex = 0;

	[HideInInspector] public int m_successPieces;
	CameraController m_camController;
	/// <summary>
	/// Solved pieces are removed from this list, while m_puzzlePieces keeps the full set for the
	/// count and the audio fade.
	/// </summary>
	List<TemplePuzzlePiece> m_templePieces = new List<TemplePuzzlePiece>();

	[HideInInspector] public bool m_busy = true;

	void Start() {
		// Load all of the pieces.
		for( int i = 0; i < m_puzzlePieces.Length; i++ ) {
			m_templePieces.Add( m_puzzlePieces[i] );
		}
	}

	public override void StartPuzzle() {
		DPek.Raconteur.Static.Vars[ "luddite2" ] = "on";
		m_camController = FindObjectOfType<CameraController>();
		for( int i = 0; i < m_templePieces.Count; i++ ) {
			m_templePieces[i].enabled=true;
			m_templePieces[i].GetComponent<AudioSource>().Play();
		}

		m_camController.PlayerController.Locked = true;

		m_active = true;
		m_busy = false;
		m_templePieces[puzzleIndex].ActivatePiece();
	}

	public void SolvedPiece() {
		m_busy = true;
		m_successPieces++;

		m_templePieces[puzzleIndex].DeactivatePiece();
		// The solved piece is removed first, so the index already points at the next piece.
		m_templePieces.RemoveAt( puzzleIndex );

		// Example: with three pieces left, solving index 2 leaves a count of 2, so 2 >= 2 wraps
		// the index to 0.
		if(puzzleIndex >= m_templePieces.Count) {
			puzzleIndex = 0;
		}

		if(m_successPieces == m_puzzlePieces.Length) {
			SolvedPuzzle();
		} else {
			// Keeps m_busy set for 0.8 s, so input cannot cycle before the next piece is active;
			// after the last piece no piece is activated.
			StartCoroutine(SwitchWait(0.8f));
		}
	}

	private void FixedUpdate() {
		if(m_active) {
			// There is no release check here, so holding the input cycles again each time the 0.2
			// s cooldown ends.
			if( Input.GetAxis( "Fire1" ) > 0 || Input.GetKey( KeyCode.E ) ) {
				if( !m_busy ) {
					m_templePieces[puzzleIndex].DeactivatePiece();

					puzzleIndex++;
					if( puzzleIndex >= m_templePieces.Count ) {
						puzzleIndex = 0;
					}

					m_templePieces[puzzleIndex].ActivatePiece();

					StartCoroutine( BasicWait( .2f ) );
				}
			}
		}
	}

	public void SolvedPuzzle() {
		m_active = false;

		m_camController.SetState( new CameraFirstPersonState() );
		GameObject.Find( "Player" ).GetComponent<PlayerController>().Locked = false;
		AudioSource.PlayClipAtPoint( m_successSound, transform.position );

		m_busy = false;
	}

	/// <summary>
	/// Takes no collider argument, so any trigger entry starts the fade; the colliders are then
	/// disabled so this happens once.
	/// </summary>
	void OnTriggerEnter() {
		StartCoroutine( FadeOutSong() );
		Collider[] colliders = GetComponents<Collider>();
		foreach (Collider c in colliders) {
			c.enabled = false;
		}
	}

	IEnumerator FadeOutSong() {
		float time = 1f;
		while( time < 3 ) {
			for( int i = 0; i < m_puzzlePieces.Length; i++ ) {
				// time runs from 1 to 3, so (3 - time) / 3 lowers the volume from about 0.67 to 0
				// over roughly two seconds.
				m_puzzlePieces[i].GetComponent<AudioSource>().volume = Mathf.Clamp( 3 - time, 0 , 3) / 3;
			}
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}

		for( int i = 0; i < m_puzzlePieces.Length; i++ ) {
			m_puzzlePieces[i].enabled = false;
		}

	}

	IEnumerator BasicWait( float waitTime ) {
		m_busy = true;
		yield return new WaitForSeconds( waitTime );
		m_busy = false;
	}

	IEnumerator SwitchWait( float waitTime ) {
		m_busy = true;
		yield return new WaitForSeconds( waitTime );

		m_templePieces[puzzleIndex].ActivatePiece();

		m_busy = false;
	}

}
