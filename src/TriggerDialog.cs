using UnityEngine;

public class TriggerDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Starts dialogue on every trigger entry by any collider.
	/// </summary>
	void OnTriggerEnter () {
		GetComponent<SubtitleRenPyView>().m_display.StartDialog();
	}
}
