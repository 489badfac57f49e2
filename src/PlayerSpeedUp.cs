using UnityEngine;
using DPek.Raconteur;

/// <summary>
/// Switches the player to RUN once dialogue sets "player_healed" to "True", then clears the flag so
/// it fires once per set.
/// </summary>
public class PlayerSpeedUp : MonoBehaviour {
	public PlayerController m_player;

	// Use this for initialization
	void Start () {
		// Seeds the key, because Update indexes it without checking whether it exists.
		Static.Vars["player_healed"] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		if (Static.Vars["player_healed"] == "True") {
			m_player.TargetSpeedMode = PlayerController.SpeedMode.RUN;
			Static.Vars["player_healed"] = "False";
		}
	}
}
