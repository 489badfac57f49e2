/*
 * Runs the intro: the screen starts black, music starts, and after 5 s the black fades out over 4
 * s while the blur effect eases away near the end. Done turns true once under 1 s of the fade is
 * left, and 4 s after the fade ends the title drop starts. Awake builds the audio source and the
 * black texture, and Start launches the sequence.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

public class TutorialIntroScript : MonoBehaviour {
	public BlurEffect m_blur;

	public AudioClip m_music;

	public TitleDrop m_titleDrop;

	// Audio Management
	public AudioMixerGroup m_output;

	// Player
	public PlayerController playerController;

	// Fading
	private AudioSource m_source;
	private Texture2D m_fadeTexture;

	private bool m_done;
	public bool Done { get { return m_done; } }

	void Awake () {
		// Set in Awake so the player moves at the injured speed from the first frame.
		playerController.TargetSpeedMode = PlayerController.SpeedMode.INJURED;

		// AUDIO STUFF
		m_source = gameObject.AddComponent<AudioSource>();
		m_source.loop = false;
		m_source.playOnAwake = false;
		m_source.outputAudioMixerGroup = m_output;

		// BLACK FADE GUI 
		Color color = new Color(0f, 0f, 0f, 1f);
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();
	}

	void Start() {
		m_done = false;

		StartCoroutine(ExitSequence());
	}

	void OnGUI() {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_fadeTexture);
	}

	IEnumerator ExitSequence() {
		// BLACK FADE GUI
		Color color = new Color(0f, 0f, 0f, 1f);
		Destroy(m_fadeTexture);
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();

		m_source.clip = m_music;
		m_source.Play();

		yield return new WaitForSeconds(5f);

		float time = 4f;
		while (time > 0f) {
			// Alpha follows time / 4, so the black is half gone at time 2 and fully gone at 0.
			color.a = Mathf.Clamp(time / 4, 0, 1);
			m_fadeTexture.SetPixel(0, 0, color);
			m_fadeTexture.Apply();

			yield return new WaitForEndOfFrame();

			time -= Time.deltaTime;

			if (time < 1.2) {
				// The blur shrinks along a square curve in the last 1.2 s: at time 0.6 the spread
				// is (0.5)² × 0.6 = 0.15.
				m_blur.blurSpread = Mathf.Pow(time / 1.2f, 2) * 0.6f;
			}

			// Done is raised a second before the fade ends, so other code can react while the
			// screen is still clearing.
			if (time < 1) {
				m_done = true;
			}
		}

		m_blur.blurSpread = 0f;
		m_blur.enabled = false;

		m_done = true;

		// BLACK FADE GUI
		color.a = 0f;
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();

		// The title drop comes 4 s after the screen is fully clear, about 13 s after Start.
		yield return new WaitForSeconds(4f);

		m_titleDrop.ActivateTitleDrop();
	}
}
