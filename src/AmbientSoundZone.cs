/*
 * Fades a set of looping sources up while the zone is active and down to silence while it is not.
 * The zone turns active either when the player's collider is inside the trigger (COLLISION) or
 * when the ray from the player's camera hits this object's collider (RAYCAST). SetActive records
 * each source's current volume and resets the timer, and Update then lerps from that snapshot
 * toward the target over m_transitionTime seconds. The index of each source must match its entries
 * in m_maxVolumes and m_lastVolumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmbientSoundZone : MonoBehaviour {
	public enum Mode { COLLISION, RAYCAST };
	public Mode m_mode;
	public List<AudioSource> m_sources;
	public float m_raycastDistance = 10f;
	public float m_transitionTime = 1.3f;

	private bool m_active;

	private float m_elapsedTime;
	/// <summary>
	/// Each source's volume as set in the scene, kept as the fade-in target because Awake then
	/// zeroes the live volume.
	/// </summary>
	private List<float> m_maxVolumes;
	/// <summary>
	/// The volumes at the last SetActive call, the start point of the current fade; Start fills it
	/// before the first Update reads it.
	/// </summary>
	private List<float> m_lastVolumes;
	private PlayerController m_player;

	void Awake () {
		m_maxVolumes = new List<float>();

		for (int i = 0; i < m_sources.Count; i++) {
			m_maxVolumes.Add(m_sources[i].volume);
			m_sources[i].volume = 0;
			m_sources[i].loop = true;
			m_sources[i].playOnAwake = true;
		}
	}

	void Start() {
		// Starts inactive, which also builds m_lastVolumes from the volumes Awake just set to
		// zero.
		SetActive(false);

		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
		m_player = playerObj.GetComponent<PlayerController>();
	}
	
	void Update () {
		if (m_mode == Mode.RAYCAST) {
			// CheckRaycast calls SetActive on every frame, so in this mode each frame's fade
			// starts again from the current volume and moves one frame's share of the way toward
			// the target.
			CheckRaycast();
		}

		// UPDATE VOLUMES ==========
		m_elapsedTime += Time.deltaTime;

		// Turns elapsed time into a 0-to-1 fraction: with a 1.3 s transition and 0.65 s gone,
		// easedTime is 0.5 and each volume sits halfway between its snapshot and its target.
		float easedTime = Mathf.Clamp(m_elapsedTime, 0f, m_transitionTime);
		easedTime /= m_transitionTime;

		if (m_active) {
			for (int i = 0; i < m_sources.Count; i++) {
				float lastVolume = m_lastVolumes[i];
				float maxVolume = m_maxVolumes[i];
				m_sources[i].volume = Mathf.Lerp(lastVolume, maxVolume, easedTime);
			}
		}
		else {
			for (int i = 0; i < m_sources.Count; i++) {
				float lastVolume = m_lastVolumes[i];
				m_sources[i].volume = Mathf.Lerp(lastVolume, 0f, easedTime);
			}
		}
	}

	void OnTriggerEnter (Collider collider) {
		if (m_mode != Mode.COLLISION) {
			return;
		}

		if (collider.gameObject.tag != "Player") {
			return;
		}

		SetActive(true);
	}

	void OnTriggerStay (Collider collider) {
		if (m_mode != Mode.COLLISION) {
			return;
		}

		if (collider.gameObject.tag != "Player") {
			return;
		}

		if (!m_active) {
			SetActive(true);
		}
	}

	void OnTriggerExit (Collider collider) {
		if (m_mode != Mode.COLLISION) {
			return;
		}

		if (collider.gameObject.tag != "Player") {
			return;
		}

		SetActive(false);
	}

	void CheckRaycast() {
		Vector3 cameraPosition = m_player.CameraController.transform.position;
		Vector3 cameraDirection = m_player.CameraController.transform.forward;

		float maxDistance = m_raycastDistance;

		RaycastHit hit;
		bool hitSomething = Physics.Raycast(cameraPosition, cameraDirection, out hit, maxDistance);

		// Only a hit on this object's own collider counts; a nearer object in the way, or nothing
		// within m_raycastDistance, fades the zone out.
		if (hitSomething && hit.collider == GetComponent<Collider>()) {
			SetActive(true);
		}
		else {
			SetActive(false);
		}
	}

	void SetActive(bool active) {
		m_active = active;
		m_elapsedTime = 0;

		m_lastVolumes = new List<float>();
		for (int i = 0; i < m_sources.Count; i++) {
			m_lastVolumes.Add(m_sources[i].volume);
		}
	}
}
