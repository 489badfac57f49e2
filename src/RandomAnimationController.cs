/*
 * Every so often writes a random entry of m_animationCues into the story variable named by
 * m_animationIndex, then resets the timer. The first write comes after 25 s and later ones after
 * 30 to 60 s.
 */
using UnityEngine;
using DPek.Raconteur;

public class RandomAnimationController : MonoBehaviour {
	public string m_animationIndex; 
	public string[] m_animationCues;

	private float timer;
	private float threshold = 25f;

	// Use this for initialization
	void Start () {
		timer = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		if (timer >= threshold) {
			Static.Vars[m_animationIndex] = m_animationCues[UnityEngine.Random.Range(0, m_animationCues.Length)];
			timer = 0f;
			// The float overload of Random.Range is used, so any wait between 30 and 60 s can be
			// drawn.
			threshold = UnityEngine.Random.Range(30f, 60f);
		}
	}
}
