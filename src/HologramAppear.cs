/*
 * Fades an object's material in from fully transparent white over a run of frames. Before that, it
 * swaps in the keyboard texture when no controller is in use.
 */
using UnityEngine;
using System.Collections;


public class HologramAppear : MonoBehaviour {

	private float m_transparency = 0f;
	private float m_fadeFactor = 0.05f;

	public Texture KeyboardTex;

	// Use this for initialization
	void Awake () {
		if (!SettingsManager.UsingController)
		{
			GetComponent<Renderer>().material.SetTexture("_MainTex", KeyboardTex);
		}

		StartCoroutine(Appear());
	}

	IEnumerator Appear()
	{
		float slice = GetComponent<Renderer>().material.GetFloat("_Cutoff");

		GetComponent<Renderer>().material.SetColor("_Color", new Color(1f,1f,1f,0f));

		while(m_transparency < 1)
		{
			// Alpha rises by 0.05 each frame, so the fade takes about 20 frames no matter how long
			// each frame lasts.
			m_transparency += m_fadeFactor;
			GetComponent<Renderer>().material.SetColor("_Color", new Color(1f,1f,1f,m_transparency));
			yield return null;
		}
	}
}
