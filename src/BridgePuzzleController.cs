/*
 * Runs a selection cycle over an array of bridge pieces. StartPuzzle locks the player, points the
 * camera at a focus object and starts DialogWait, which activates the first piece after 13
 * seconds. FixedUpdate then moves the active piece up or down the array, wrapping at both ends,
 * gated by two flags: m_busy is held for 0.2 s after each move, and m_controllerBusy is held until
 * the input is released or reversed. Pieces report through SolvedPiece, and when the count reaches
 * the array length SolvedPuzzle shuts the puzzle down, shows the cutscene and hands control back
 * through EndDialogWait.
 */
using DPek.Raconteur.RenPy.Display;
using System.Collections;
using UnityEngine;

public class BridgePuzzleController : MonoBehaviour {
	public GameObject bridgeCutscene;
	public BridgePiece[] m_puzzlePieces;
	int puzzleIndex = 0;
	[HideInInspector] public int m_successPieces;
	/// <summary>
	/// Starts true so FixedUpdate ignores input until DialogWait clears it.
	/// </summary>
	[HideInInspector] public bool m_busy = true;
	/// <summary>
	/// Set on every move and cleared in FixedUpdate, so holding one direction moves only one step.
	/// </summary>
	bool m_controllerBusy = true;
	/// <summary>
	/// True from StartPuzzle until SolvedPuzzle; it also keeps StartPuzzle from starting twice.
	/// </summary>
	bool m_active = false;
	/// <summary>
	/// Holds +1 after an up move and -1 after a down or Fire1 move, so a reversal can be detected.
	/// </summary>
	int previousAxis;

	public RenPyController[] m_displays;
	public SubtitleRenPyView m_view;
	CameraController m_camController;
	public GameObject focus;
	public Transform focusPosition;
	public float focusSpeed;
	public void StartPuzzle() {
		// Begin the actual puzzle if the puzzle hasn't started
		if(!m_active) {
			// To avoid this puzzle being softlocked, the player's controls are disabled
			GameObject.Find( "Player" ).GetComponent<PlayerController>().Locked = true;
			m_busy = true;
			// Cached for EndDialogWait, so StartPuzzle has to run before SolvedPuzzle.
			m_camController = FindObjectOfType<CameraController>();

			m_active = true;
			m_controllerBusy = false;
			StartCoroutine( DialogWait() );

			CameraNode focusNode = new CameraNode();
			focusNode.Focus = focus.transform.position;
			focusNode.FocusSpeed = focusSpeed;

			focusNode.Move = focusPosition.position;
			m_camController.SetState( new CameraFocusState( focusNode ) );

		}
	}

	private void FixedUpdate() {
		// If we stop receiving input, we stop the busy wait.
		if( Input.GetAxisRaw("Vertical") == 0 && Input.GetAxis("Fire1") == 0 || -Input.GetAxisRaw("Vertical") == previousAxis) {
			m_controllerBusy = false;
		}
		if(m_active && !m_busy && !m_controllerBusy) {
			// Up steps forward with wraparound: with four pieces the index goes 3 → 4 → 0.
			if( Input.GetAxisRaw( "Vertical" ) > 0 ) {
				m_controllerBusy = true;
				previousAxis = 1;

				m_puzzlePieces[puzzleIndex].DeactivatePiece();

				puzzleIndex++;
				if(puzzleIndex >= m_puzzlePieces.Length) {
					puzzleIndex = 0;
				}

				m_puzzlePieces[puzzleIndex].ActivatePiece();

				StartCoroutine(BasicWait(0.2f));

			} else if( Input.GetAxisRaw( "Vertical" ) < 0 || Input.GetAxis( "Fire1" ) > 0) {
				m_controllerBusy = true;
				previousAxis = -1;

				m_puzzlePieces[puzzleIndex].DeactivatePiece();

				puzzleIndex--;
				if(puzzleIndex < 0) {
					puzzleIndex = m_puzzlePieces.Length - 1;
				}
				m_puzzlePieces[puzzleIndex].ActivatePiece();
				StartCoroutine( BasicWait( 0.2f ));
			}
		}
	}

	IEnumerator BasicWait(float waitTime) {
		m_busy = true;
		yield return new WaitForSeconds( waitTime );
		m_busy = false;
	}

	IEnumerator DialogWait() {
		m_busy = true;
		// Display introductory text concerning Ivan to the player and fade them in.
		m_view.m_display.StartDialog();
		yield return new WaitForSeconds( 13 );
		m_puzzlePieces[puzzleIndex].ActivatePiece();
		// Waits one extra frame after activating the piece before any input is accepted.
		yield return null;
		m_busy = false;
		m_controllerBusy = false;
	}

	public void SolvedPiece() {
		m_busy = true;
		m_successPieces++;
		// The puzzle completes only when the count equals the array length exactly; m_busy is
		// cleared afterwards either way.
		if(m_successPieces == m_puzzlePieces.Length) {
			SolvedPuzzle(); 
		} 
		m_busy = false;
	}

	public void SolvedPuzzle() {
		m_active = false;

		for(int i = 0; i < m_puzzlePieces.Length; i++) {
			m_puzzlePieces[i].DeactivatePiece();
		}

		StartCoroutine( EndDialogWait() );
		m_busy = false;
		// Disabling this component stops FixedUpdate, but the EndDialogWait coroutine started
		// above keeps running, because disabling a MonoBehaviour does not stop its coroutines.
		GetComponent<Collider>().enabled = false;
		bridgeCutscene.SetActive( true );
		this.enabled = false;
	}

	IEnumerator EndDialogWait() {
		// Needs at least two displays; the view is left pointing at m_displays[1] afterwards.
		m_view.m_display = m_displays[0];
		m_view.m_display.StartDialog();
		yield return new WaitForSeconds(4.5f);

		m_camController.SetState(new CameraFirstPersonState() );
		PlayerController player = GameObject.Find( "Player" ).GetComponent<PlayerController>();
		player.Locked = false;

		m_view.m_display = m_displays[1];

		// Give the player brief slow control over the character.
		PlayerController.SpeedMode previousSpeedMode = player.TargetSpeedMode;
		player.TargetSpeedMode = PlayerController.SpeedMode.SLOW;
		yield return new WaitForSeconds( 5f );
		player.TargetSpeedMode = previousSpeedMode;
	}
}
