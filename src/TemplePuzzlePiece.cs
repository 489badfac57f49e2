/*
 * Controls one movable piece. While it is active and unsolved, Update slides it in the X/Y plane
 * at up to 2 units per second per axis, using raw input and zeroing any direction whose limit flag
 * is set. Those flags are set by triggers whose names contain Right, Left, Top or Bottom, and by
 * TemplePuzzlePieceHelper on a child. Touching m_desiredTransform solves the piece: its mesh and
 * colliders are hidden, the target animates, m_block is hidden and the controller is told.
 * ActivatePiece and DeactivatePiece swap the highlight colour and the audio volume.
 */
using UnityEngine;

public class TemplePuzzlePiece : MonoBehaviour {

	public Transform m_startTransform;
	Vector3 m_startPosition;
	public Transform m_desiredTransform;
	[HideInInspector] public bool m_active = false;
	bool m_solved = false;
	public GameObject m_block;
	/// <summary>
	/// Each of these four flags blocks movement in one direction while it is set.
	/// </summary>
	[HideInInspector] public bool m_rightMax;
	[HideInInspector] public bool m_leftMax;
	[HideInInspector] public bool m_bottomMax;
	[HideInInspector] public bool m_topMax;
	[HideInInspector] public bool m_collidingPiece;
	Vector3 m_move;
	float m_moveX;
	float m_moveY;
	public TemplePuzzleController m_controller;
	public Color m_oldColor;

	Color m_activeColor = Color.cyan;

	// Use this for initialization
	void Start() {
		m_startPosition = m_startTransform.position;
	}

	// Update is called once per frame
	void Update() {
		if(m_active && !m_solved) {
			// When we're active and need to move
			if(Input.GetAxisRaw( "Horizontal" ) != 0 || Input.GetAxisRaw( "Vertical" ) != 0) {

				m_moveX = Input.GetAxisRaw( "Horizontal" );
				m_moveY = Input.GetAxisRaw( "Vertical" );

				// Example: with m_rightMax set and input (1, 1), the X move becomes 0, so the
				// piece moves only up.
				if(m_rightMax && m_moveX > 0 || m_leftMax && m_moveX < 0) {
					m_moveX = 0;
				}
				if(m_topMax && m_moveY > 0 || m_bottomMax && m_moveY < 0) {
					m_moveY = 0;
				}

				m_move = new Vector3( m_moveX, m_moveY, 0 );

				transform.position += m_move * 2 * Time.deltaTime;

			}
		}
	}

	public void ActivatePiece() {
		// Changes color.
		m_oldColor = GetComponent<Renderer>().material.color;
		GetComponent<Renderer>().material.color = m_activeColor;
		GetComponent<AudioSource>().volume = .3f;
		// A solved piece is still highlighted but never becomes movable again.
		if(!m_solved) {
			m_active = true;
		}
	}

	public void DeactivatePiece() {
		// Reverts color change.
		GetComponent<Renderer>().material.color = m_oldColor;
		// Solved pieces keep their 0.6 volume, because only unsolved pieces are muted here.
		if( !m_solved ){
			GetComponent<AudioSource>().volume = 0;
		}
		m_active = false;
	}

	void OnTriggerEnter( Collider trigger ) {
		if( trigger.gameObject == m_desiredTransform.gameObject ) {
			m_active = false;
			gameObject.GetComponent<MeshRenderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
			gameObject.GetComponentInChildren<Collider>().enabled = false;

			GetComponent<AudioSource>().volume = .6f;

			m_desiredTransform.gameObject.GetComponent<Animation>().Play();

			m_block.SetActive( false );

			m_solved = true;
			m_desiredTransform.gameObject.GetComponent<MeshRenderer>().enabled =true;
			// Runs last, after m_solved is set, so the controller's DeactivatePiece leaves the
			// solved volume at 0.6.
			m_controller.SolvedPiece();
		} else if( trigger.gameObject.name.Contains( "Right" ) ) {
			m_rightMax = true;
		} else if( trigger.gameObject.name.Contains( "Left" ) ) {
			m_leftMax = true;
		} else if( trigger.gameObject.name.Contains( "Top" ) ) {
			m_topMax = true;
		} else if( trigger.gameObject.name.Contains( "Bottom" ) ) {
			m_bottomMax = true;
		}
	}

	/// <summary>
	/// Exit clears only the flag whose name matches; leaving the desired target is not handled.
	/// </summary>
	void OnTriggerExit( Collider trigger ) {
		if( trigger.gameObject.name.Contains( "Right" ) ) {
			m_rightMax = false;
		} else if( trigger.gameObject.name.Contains( "Left" ) ) {
			m_leftMax = false;
		} else if( trigger.gameObject.name.Contains( "Top" ) ) {
			m_topMax = false;
		} else if( trigger.gameObject.name.Contains( "Bottom" ) ) {
			m_bottomMax = false;
		}
	}

	void OnHover() {

	}

}
