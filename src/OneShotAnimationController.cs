/*
 * Enables this object's Animator m_delay seconds after any value in Static.Vars equals
 * m_animationCue. While that stays true, Update starts another waiting coroutine every frame.
 */
using UnityEngine;
using System.Collections;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Script;
using DPek.Raconteur.RenPy.Display;
public class OneShotAnimationController : MonoBehaviour 
{
	Animator anim;
	public string m_animationCue;
	public float m_delay;
	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator>();	

	}

	void Update()
	{
		if(Static.Vars.ContainsValue(m_animationCue))
		{
			StartCoroutine(AnimateWait());
		}
	}
	

	//Enables the animator after the delay
	IEnumerator AnimateWait()
	{

		yield return new WaitForSeconds(m_delay);
		anim.enabled = true;

	}
	



}
