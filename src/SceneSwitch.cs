using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen colour overlay that fades in and then loads m_levelName.
/// </summary>
public class SceneSwitch : MonoBehaviour {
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

	void OnGUI() {
		// Draws every GUI pass, so the inspector colour's alpha is visible from the start.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);

		// OnGUI can run several times per frame, and a press may come again: each one restarts
		// the single fade, which goes on from m_time.
		if (Input.GetKeyDown(KeyCode.U)) {
			StopAllCoroutines();
			StartCoroutine(GoToLevel());
		}
	}

	public IEnumerator GoToLevel() {
		while (m_time <= m_transitionTime) {
			yield return new WaitForEndOfFrame();
			m_time += Time.deltaTime;
			float ratio = m_time / m_transitionTime;
			// The 1.05 factor makes the overlay fully opaque slightly before the loop ends.
			color.a = Mathf.Clamp(ratio * 1.05f, 0, 1);
			tex.SetPixel(0, 0, color);
			tex.Apply();
		}

		// The "Camera" preference is saved before the load so the next scene can read it.
		PlayerPrefs.SetInt("Camera", cameraToUse);
		PlayerPrefs.Save();

		Application.LoadLevel(m_levelName);
	}
}
