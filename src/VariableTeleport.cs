/*
 * When a named story variable becomes "True", locks the player, waits two seconds, moves the
 * player to the destination object's position and then unlocks them.
 */
using UnityEngine;
using System.Collections;
using Raconteur = DPek.Raconteur;

public class VariableTeleport : MonoBehaviour {

	public PlayerController m_player;
	public GameObject m_destination;
	public string m_variable;

	private AudioSource m_source;
	
	private FontManager m_fontManager;
	
	void Awake ()
	{
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		m_fontManager = settings.GetComponent<FontManager>();
	}

	// Use this for initialization
	void Start () {
		Raconteur.Static.Vars[m_variable] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		if (Raconteur.Static.Vars[m_variable] == "True")
		{
			m_player.Locked = true;
			
			StartCoroutine(ExitSequence());		
			
			// Reset in the same frame, so only one teleport coroutine starts per trigger.
			Raconteur.Static.Vars[m_variable] = "False";
		}
	}
	
	IEnumerator ExitSequence()
	{
		yield return new WaitForSeconds(2);
		
		// Only the position is copied; the player's rotation is left unchanged.
		m_player.transform.position = m_destination.transform.position;
		
		m_player.Locked = false;
		
		yield return new WaitForSeconds(1);
	}
}
