/*
 * Drives two exposed parameters of an audio mixer each frame, a lowpass cutoff and a pitch. A
 * "turndown" story variable set to "True" wins first, then "turnup", and otherwise the cutoff
 * drops only while something is inside this trigger. Both values ease toward their targets rather
 * than jumping.
 */
using UnityEngine;
using UnityEngine.Audio;
using DPek.Raconteur;

public class ArcadeTrigger : MonoBehaviour {
	public AudioMixer m_arcadeMixer;

	private bool inTrigger;

	int m_lowpass = 22000;
	int m_targetLowpass = 22000;

	float m_pitch = 1f;
	float m_targetPitch = 1f;
	
	void Update () {
		string turndownKey = "turndown";
		string turnupKey = "turnup";

		if (Static.Vars.ContainsKey(turndownKey) && Static.Vars[turndownKey] == "True") {
			m_targetLowpass = 0;
			m_targetPitch = 0.7f;
		}
		else if (Static.Vars.ContainsKey(turnupKey) && Static.Vars[turnupKey] == "True") {
			m_targetLowpass = 22000;
			m_targetPitch = 1.3f;
		}
		else {
			m_targetLowpass = inTrigger ? 500 : 22000;
			m_targetPitch = 1f;
		}

		// Moves half a second's share of the gap per second: at 0.02 s per frame the step is 1%,
		// so 22000 toward 500 gives 21785; the int cast drops the fraction.
		m_lowpass = (int)Mathf.Lerp(m_lowpass, m_targetLowpass, 0.5f * Time.deltaTime);
		m_pitch = Mathf.Lerp(m_pitch, m_targetPitch, 0.5f * Time.deltaTime);

		m_arcadeMixer.SetFloat("lowpass", m_lowpass);
		m_arcadeMixer.SetFloat("pitch", m_pitch);
	}

	void OnTriggerEnter(Collider col) {
		inTrigger = true;
	}

	void OnTriggerExit(Collider col) {
		inTrigger = false;
	}
}
