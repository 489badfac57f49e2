/*
 * When the player enters, fades a full-screen color in, saves the chosen camera index and loads
 * m_levelName. The trigger's collider is disabled first, and an attached dialog controller is
 * started if one exists. OnGUI draws the one-pixel texture every GUI pass, so its alpha at the end
 * of Awake sets what shows before the fade.
 */
using UnityEngine;
using System.Collections;
using DPek.Raconteur.RenPy.Display;

public class TriggerSceneSwitch : MonoBehaviour {
	public string m_levelName;
	public float m_transitionTime;
	public Color color;
	public int cameraToUse;
	private Texture2D tex;
	private float m_time;
	
	void Awake() {
		tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		tex.SetPixel(0, 0, color);
		tex.Apply();
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag.Equals("Player")) {
			// The zone goes once it is entered, so the fade and the load run once.
			GetComponent<Collider>().enabled = false;
			if (GetComponent<RenPyController>() != null) {
				GetComponent<RenPyController>().StartDialog();
			}
			StartCoroutine(GoToLevel());
		}
	}

	void OnGUI() {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
	}

	IEnumerator GoToLevel() {
		while (m_time <= m_transitionTime) {
			yield return new WaitForEndOfFrame();
			m_time += Time.deltaTime;
			float ratio = m_time / m_transitionTime;
			// The 1.05 factor makes the screen fully covered a little early: with a 2 s
			// transition, alpha is 0.525 at 1 s and reaches 1 at about 1.9 s.
			color.a = Mathf.Clamp(ratio * 1.05f, 0, 1);
			tex.SetPixel(0, 0, color);
			tex.Apply();
		}

		// The camera index is stored in PlayerPrefs and saved before the load, so the next scene
		// can read it.
		PlayerPrefs.SetInt("Camera", cameraToUse);
		PlayerPrefs.Save();

		Application.LoadLevel(m_levelName);
	}
}
