using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Child trigger that blocks movement against objects whose name contains "Block", using the input
/// direction at contact time.
/// </summary>
public class TemplePuzzlePieceHelper : MonoBehaviour {

	float m_moveX;
	float m_moveY;
	// The direction each touched block was met in, so leaving one keeps the others blocking.
	Dictionary<Collider, Vector2> m_blocks = new Dictionary<Collider, Vector2>();

	void FixedUpdate() {
		// Sampled in FixedUpdate so the direction matches the physics step that raises the
		// trigger.
		m_moveX = Input.GetAxisRaw( "Horizontal" );
		m_moveY = Input.GetAxisRaw( "Vertical" );
	}

	void OnTriggerEnter( Collider trigger ) {
		if( trigger.gameObject.name.Contains( "Block" ) ) {
			m_blocks[trigger] = new Vector2( m_moveX, m_moveY );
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
			// Leaving a block clears all four flags, including any set by edge triggers on the
			// parent, then the blocks still touched set theirs again.
			m_blocks.Remove( trigger );
			GetComponentInParent<TemplePuzzlePiece>().m_rightMax = false;
			GetComponentInParent<TemplePuzzlePiece>().m_leftMax = false;
			GetComponentInParent<TemplePuzzlePiece>().m_topMax = false;
			GetComponentInParent<TemplePuzzlePiece>().m_bottomMax = false;
			foreach( KeyValuePair<Collider, Vector2> block in m_blocks ) {
				// A block taken away by a solved piece sends no exit; only blocks still there count.
				Vector2 move = block.Key.gameObject.activeInHierarchy ? block.Value : Vector2.zero;
				GetComponentInParent<TemplePuzzlePiece>().m_rightMax |= move.x > 0;
				GetComponentInParent<TemplePuzzlePiece>().m_leftMax |= move.x < 0;
				GetComponentInParent<TemplePuzzlePiece>().m_topMax |= move.y > 0;
				GetComponentInParent<TemplePuzzlePiece>().m_bottomMax |= move.y < 0;
			}
		}
	}

}
