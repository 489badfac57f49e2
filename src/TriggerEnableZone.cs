using UnityEngine;

public class TriggerEnableZone : MonoBehaviour {
	public GameObject m_enabledItem;
	public GameObject m_disabledItem;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// m_enabledItem is required; m_disabledItem may be left unset.
	/// </summary>
	void OnTriggerEnter () {
		m_enabledItem.SetActive(true);

		if (null != m_disabledItem) {
			m_disabledItem.SetActive(false);
		}
	}
}
