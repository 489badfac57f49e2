/*
 * Fades the screen to black and returns to the main menu, either when Fire1 is held after 8 s or
 * as soon as this object's audio source stops playing. OnGUI draws the one-pixel fade texture over
 * the whole screen every GUI pass. ExitSequence replaces that texture and raises its alpha while
 * lowering the volume, then clears all story variables before the level load.
 */
using UnityEngine;
using System.Collections;
using DPek.Raconteur;

public class TimerSceneSwitch : MonoBehaviour {
	private Texture2D m_fadeTexture;

	private float m_timer;
	private bool m_started;

	void Awake() {
		Color color = new Color(0, 0, 0, 0);
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();
	}

	void OnGUI() {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_fadeTexture);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// && binds tighter than ||, so the 8-second limit applies only to the button; a finished
		// clip starts the exit at any time.
		if (Input.GetButton("Fire1") && m_timer > 8f ||
			!GetComponent<AudioSource>().isPlaying) {

			// Without this flag the condition stays true on later frames and would start a new
			// fade each frame.
			if (!m_started) {
				StartCoroutine(ExitSequence());
				m_started = true;
			}
		}

		m_timer += Time.deltaTime;
	}

	IEnumerator ExitSequence() {
		Color color = new Color(0, 0, 0, 0);
		Destroy(m_fadeTexture);
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();

		float time = 2f;
		// Over 2 s the alpha stays 0 while time is above 1 and then rises to 1 in the last second,
		// so at time 0.4 it is 0.6; the volume falls by half of deltaTime each frame.
		while (time > 0f) {
			GetComponent<AudioSource>().volume -= Time.deltaTime / 2;
			color.a = Mathf.Clamp(1f - time, 0, 1);
			m_fadeTexture.SetPixel(0, 0, color);
			m_fadeTexture.Apply();
			yield return new WaitForEndOfFrame();
			time -= Time.deltaTime;
		}

		color.a = 1f;
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();

		// The story variables are emptied so the next run starts without values left over from
		// this one.
		Static.Vars.Clear();

		Application.LoadLevel("MainMenu");
	}
}
