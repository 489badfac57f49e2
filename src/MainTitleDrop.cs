/*
 * Runs the title sequence when something enters the trigger or StartExit is called. It slows the
 * player, disables the trigger so the sequence runs once, starts this object's dialog, and then
 * TitlePad times the title drop, the music and the return to the injured speed. TitleDrop fades
 * the music in, holds it, fades it out and stops it.
 */
using UnityEngine;
using System.Collections;
using DPek.Raconteur.RenPy.Display;

public class MainTitleDrop : MonoBehaviour {
	public PlayerController m_player;
	public AudioClip m_music;

	// Title Management
	public TitleDrop m_titleDrop;

	// Audio Management
	private AudioSource m_source;

	void Awake () {
		m_source = gameObject.AddComponent<AudioSource>();
		m_source.loop = false;
		m_source.playOnAwake = false;
	}
	
	void OnTriggerEnter (Collider col) {
		StartExit();
	}

	public void StartExit() {
		m_player.TargetSpeedMode = PlayerController.SpeedMode.SLOW;

		// DISABLE COLLIDER
		gameObject.GetComponent<Collider>().enabled = false;
		
		// DIALOG
		GetComponent<RenPyController>().StartDialog();

		// START SCENE
		StartCoroutine(TitlePad());
	}

	/// <summary>
	/// Counted from StartExit, the title drop comes at 1.5 s, the music at 2.5 s and the injured
	/// speed at 4.5 s; TitleDrop runs on as its own coroutine after this one ends.
	/// </summary>
	IEnumerator TitlePad() {
		yield return new WaitForSeconds(1.5f);

		m_titleDrop.ActivateTitleDrop();

		yield return new WaitForSeconds(1f);

		StartCoroutine(TitleDrop());
		yield return new WaitForSeconds(2f);

		m_player.TargetSpeedMode = PlayerController.SpeedMode.INJURED;
	}

	IEnumerator TitleDrop() {
		m_source.clip = m_music;
		m_source.Play();

		// START THE TIMER
		float time = 3f;
		while (time > 0f) {
			// time falls by half of deltaTime, so the fade-in from 3 to 0 takes about 6 s; at time
			// 1.5 the volume is (3 - 1.5) / 3 = 0.5.
			m_source.volume = Mathf.Clamp(3f - time, 0, 3f) / 3f;
			yield return new WaitForEndOfFrame();
			time -= Time.deltaTime / 2f;
		}

		m_source.volume = 1f;

		// KEEP MUSIC PLAYING
		yield return new WaitForSeconds(8f);

		// time starts at or just below zero and climbs back to 3 at the same half rate, so volume
		// falls from 1 to 0 over about 6 s before Stop.
		while (time < 3f) {
			m_source.volume = Mathf.Clamp(3f - time, 0, 3f) / 3f;
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime / 2f;
		}

		m_source.Stop();
	}
}
