/*
 * Plays one clip again and again at random times, each play at a random pitch. Awake draws the
 * first wait, and Update counts it down, plays the clip once and draws the next wait from the same
 * range.
 */
using UnityEngine;

public class AmbientAudioSource : MonoBehaviour {
	public AudioClip m_clips;
	public float m_minDelay;
	public float m_maxDelay;
	public float m_minPitch;
	public float m_maxPitch;

	private AudioSource m_source;
	private float m_timeLeft;

	// Use this for initialization
	void Awake () {
		m_source = this.gameObject.GetComponent<AudioSource>();
		m_timeLeft = Random.Range(m_minDelay, m_maxDelay);
	}
	
	// Update is called once per frame
	void Update () {
		m_timeLeft -= Time.deltaTime;

		// Once the wait runs out, the frame's overshoot is dropped, since the next wait is drawn
		// fresh rather than added to what is left.
		if(m_timeLeft < 0f) {
			m_source.pitch = Random.Range(m_minPitch, m_maxPitch);
			m_source.PlayOneShot(m_clips);
			m_timeLeft = Random.Range(m_minDelay, m_maxDelay);
		}
	}
}
