using UnityEngine;

/// <summary>
/// Sets the "_Inner" shader value to 1 each frame on the renderer's own material instance.
/// </summary>
public class GlovePulse : MonoBehaviour {
	Renderer m_renderer;
	float m_glow;

	// Use this for initialization
	void Start () {
		m_renderer = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		m_renderer.material.SetFloat("_Inner", 1f);
	}
}
