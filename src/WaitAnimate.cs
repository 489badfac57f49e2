/*
 * Turns on an Animator m_waitTime seconds after Start, through a coroutine, so the animation
 * begins after a delay.
 */
using UnityEngine;
using System.Collections;

public class WaitAnimate : MonoBehaviour {

	public Animator m_animator;
	public float m_waitTime;
	// Use this for initialization
	void Start () {
		StartCoroutine(WaitAndAnimate(m_waitTime));
	}
	
	IEnumerator WaitAndAnimate(float WaitSeconds)
	{
		yield return new WaitForSeconds(WaitSeconds);
		
		m_animator.enabled = true;
		
	}
}
