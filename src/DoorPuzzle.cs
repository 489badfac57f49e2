using UnityEngine;

/// <summary>
/// Etching door: the player walks to each etch's stand point, then draws strokes until every entry
/// in etchPuzzle is matched in order.
/// </summary>
public class DoorPuzzle : Interactable {

	public string hoverText;
	public EtchPuzzle[] etchPuzzle;

	bool interacting;
	PlayerController playerController;
	bool solved;
	int currentEtchPuzzle = 0;

	private float m_TimeUtil;
	private Vector3 m_Position;
	private float m_Distance;
	private bool m_inPlace;

	private Vector3[] Positions = new Vector3[2];
	private Etch m_etch;


	private void Update() {
		if( interacting ) {
			// First, we see if the player's already in position; once solved there is no next
			// stand point, and Draw lets the player go.
			if( !m_inPlace && !solved ) {
				// Only x and z are compared, so a height difference never keeps the player from
				// counting as in place.
				if( playerController.transform.position.x != etchPuzzle[currentEtchPuzzle].positionToStand.transform.position.x ||
				playerController.transform.position.z != etchPuzzle[currentEtchPuzzle].positionToStand.transform.position.z ) {
					// The fraction grows with elapsed time times speed over distance. For example,
					// speed 2 and distance 4 reach the target after 2 seconds. A zero m_Distance
					// divides to infinity or NaN, so the player must not already stand on the
					// target.
					float fracDistance = Mathf.Clamp( ( Time.time - m_TimeUtil ) * ( playerController.TargetMaxSpeed / m_Distance ), 0, 1 );
					m_Position = Vector3.Lerp( playerController.transform.position, etchPuzzle[currentEtchPuzzle].positionToStand.transform.position, fracDistance );
					m_Position.y = playerController.transform.position.y;
					playerController.transform.position = m_Position;

					// In theory, we'll be able to stop all of this without using an animator.
					// Reset
					if( fracDistance == 1 ) {
						m_inPlace = true;
					}
					return;
				}
			}
			Draw();
		}
	}

	private void Draw() {
		// Cancel drawing mode.
		if( Input.GetMouseButton( 1 ) || solved ) {
			playerController.Locked = false;
			playerController.CameraController.SetState( new CameraFirstPersonState() );
			interacting = false;
			return;
		}

		// Drawing Mode
		m_etch.Laser();
		if( Input.GetMouseButtonUp( 0 ) ) {
			Positions = m_etch.StopAndStartPoints();
			// The stroke may be drawn in either direction. Both endpoints must fall within
			// accuracy of start and end, in either pairing.
			if( Vector3.Distance( etchPuzzle[currentEtchPuzzle].start.transform.position, Positions[0] ) <= etchPuzzle[currentEtchPuzzle].accuracy &&
				Vector3.Distance( etchPuzzle[currentEtchPuzzle].end.transform.position, Positions[1] ) <= etchPuzzle[currentEtchPuzzle].accuracy ||
				Vector3.Distance( etchPuzzle[currentEtchPuzzle].start.transform.position, Positions[1] ) <= etchPuzzle[currentEtchPuzzle].accuracy &&
				Vector3.Distance( etchPuzzle[currentEtchPuzzle].end.transform.position, Positions[0] ) <= etchPuzzle[currentEtchPuzzle].accuracy ) {

				currentEtchPuzzle++;

				// If we're out of puzzle pieces to solve, we leave drawing mode
				if( currentEtchPuzzle == etchPuzzle.Length ) {
					solved = true;
				} else {
					UtilSetup();
				}
			} else {
				// On a failed stroke, the etch surface is reset for another try.
				etchPuzzle[currentEtchPuzzle].RefreshMaterials();
			}
			return;
		}
		if( Input.GetMouseButtonDown( 0 ) ) {

		}

	}

	public override void Interact( PlayerController pc ) {
		if( solved || interacting ) {
			return;
		}

		// The first controller passed in is kept for all later interactions.
		playerController = playerController ?? pc;
		playerController.Locked = true;
		interacting = true;
		UtilSetup();
	}

	public override string GetHoverText() {
		if( !interacting ) {
			return hoverText;
		}
		return string.Empty;
	}

	/// <summary> 
	/// Convenience function for setting up all utilities for the current puzzle.
	/// </summary>
	private void UtilSetup() {
		// Setting up all of our utility variables.
		m_TimeUtil = Time.time;
		m_etch = m_etch ?? FindObjectOfType<Etch>();

		// Y is zeroed on both points so m_Distance is horizontal only, matching the x/z check in
		// Update.
		m_Position = playerController.transform.position;
		m_Position.y = 0;

		Vector3 targetPosition = etchPuzzle[currentEtchPuzzle].positionToStand.transform.position;
		targetPosition.y = 0;

		m_Distance = Vector3.Distance( m_Position, targetPosition );

		Debug.Log( "Setting up util things. The distance to our target is : " + m_Distance );

		CameraNode focusNode = new CameraNode();
		focusNode.Focus = etchPuzzle[currentEtchPuzzle].focus.transform.position;
		focusNode.FocusSpeed = .7f;

		CameraFocusState focusCommand = new CameraFocusState( focusNode );
		playerController.CameraController.SetState( focusCommand );

		m_inPlace = false;
	}

}
