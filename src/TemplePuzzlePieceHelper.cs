using UnityEngine;

/// <summary>
/// Child trigger that blocks movement against objects whose name contains "Block", using the input
/// direction at contact time.
/// </summary>
public class TemplePuzzlePieceHelper : MonoBehaviour {

	float m_moveX;
	float m_moveY;

	void FixedUpdate() {
		// Sampled in FixedUpdate so the direction matches the physics step that raises the
		// trigger.
		m_moveX = Input.GetAxisRaw( "Horizontal" );
		m_moveY = Input.GetAxisRaw( "Vertical" );
	}

	void OnTriggerEnter( Collider trigger ) {
		if( trigger.gameObject.name.Contains( "Block" ) ) {
			// Every axis with nonzero input at contact gets blocked, so a diagonal hit locks both
			// directions.
			if( m_moveX > 0 ) {
				GetComponentInParent<TemplePuzzlePiece>().m_rightMax = true;

				// Diagonal restrictions
				if(m_moveY > 0) {
					GetComponentInParent<TemplePuzzlePiece>().m_topMax = true;
				} else if(m_moveY < 0){
					GetComponentInParent<TemplePuzzlePiece>().m_bottomMax = true;
				}

			} else if(m_moveX < 0) {
				GetComponentInParent<TemplePuzzlePiece>().m_leftMax = true;

				// Diagonal restrictions
				if( m_moveY > 0 ) {
					GetComponentInParent<TemplePuzzlePiece>().m_topMax = true;
				} else if(m_moveY < 0) {
					GetComponentInParent<TemplePuzzlePiece>().m_bottomMax = true;
				}
			} else if( m_moveY > 0  ) {
				GetComponentInParent<TemplePuzzlePiece>().m_topMax = true;

				// Diagonal restrictions
				if( m_moveX > 0 ) {
					GetComponentInParent<TemplePuzzlePiece>().m_rightMax = true;
				} else if( m_moveX < 0 ) {
					GetComponentInParent<TemplePuzzlePiece>().m_leftMax = true;
				}
			} else if( m_moveY < 0 ) {
				GetComponentInParent<TemplePuzzlePiece>().m_bottomMax = true;

				// Diagonal restrictions
				if( m_moveX > 0 ) {
					GetComponentInParent<TemplePuzzlePiece>().m_rightMax = true;
				} else if( m_moveX < 0 ) {
					GetComponentInParent<TemplePuzzlePiece>().m_leftMax = true;
				}
			}
		}
	}

	void OnTriggerExit( Collider trigger ) {
		if( trigger.gameObject.name.Contains( "Block" ) ) {
			// Leaving any block clears all four flags, including any set by edge triggers on the
			// parent.
			GetComponentInParent<TemplePuzzlePiece>().m_rightMax = false;
			GetComponentInParent<TemplePuzzlePiece>().m_leftMax = false;
			GetComponentInParent<TemplePuzzlePiece>().m_topMax = false;
			GetComponentInParent<TemplePuzzlePiece>().m_bottomMax = false;
		}
	}

}
