/*
 * On any trigger entry, locks the player, moves them to the destination's position half a second
 * later, then unlocks them. The collider stays enabled, so each entry teleports again.
 */
using UnityEngine;
using System.Collections;

public class TriggerTeleport : MonoBehaviour {
	public PlayerController m_player;
	public GameObject m_destination;

	private AudioSource m_source;
	private FontManager m_fontManager;

	void Awake() {
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		m_fontManager = settings.GetComponent<FontManager>();
	}

	void OnTriggerEnter () {
		m_player.Locked = true;

		StartCoroutine(ExitSequence());
	}

	IEnumerator ExitSequence() {
		yield return new WaitForSeconds(0.5f);

		// Only the position is set; the player's rotation is kept.
		m_player.transform.position = m_destination.transform.position;
	
		m_player.Locked = false;

		yield return new WaitForSeconds(0.5f);
	}
}
