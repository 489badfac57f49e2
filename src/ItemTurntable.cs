using UnityEngine;

public class ItemTurntable : MonoBehaviour {

  	[HideInInspector]
  	public GameObject m_viewingModel;

    // Use this for initialization
    void Start()
    {
        // Starts with "Metronome". InventorySlot replaces it through m_viewingModel.
        m_viewingModel = Instantiate(Resources.Load("Metronome"), this.transform.position, this.transform.rotation) as GameObject;
        m_viewingModel.transform.parent = this.transform;
        m_viewingModel.name = "ViewingModel";
    }
	
	// Update is called once per frame
	void FixedUpdate()
    {
        // One degree per physics step about local z, so speed follows the fixed timestep. At 0.02
        // s that is 50 degrees a second.
        transform.Rotate(new Vector3(0, 0, 1));
	}
}
