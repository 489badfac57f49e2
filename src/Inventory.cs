/*
 * Survives scene loads and keeps the names of collected items. It counts a name and plays the
 * discovery sound only the first time that name is added, and HasItem checks whether a name is
 * held.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

	[HideInInspector] public List<string> m_inventory = new List<string>();
	public Font m_font;
	public AudioClip m_discoverySound;
	/// <summary>
	/// Rises once per distinct name, so it stays equal to the list length.
	/// </summary>
	int m_itemCount = 0;
	int m_totalItems = 29;                  // Number of total unique items.

	void Awake() {
		DontDestroyOnLoad( transform.gameObject );
	}

	void Start () {
	
	}
	
	void Update () {

	}

	/// <summary>
	/// The name does not change the text, so UpdateInventory must run first for the count to
	/// include the new item.
	/// </summary>
	public string DiscoverItem(string ItemName) {
		return "Artifact discovered! " + m_itemCount + "/" + m_totalItems;
	}

	public void UpdateInventory(string ItemName) {
		if(!m_inventory.Contains(ItemName)) {
			m_itemCount++;
			m_inventory.Add(ItemName);
			AudioSource.PlayClipAtPoint( m_discoverySound,transform.position);
		}
		
	}

	public bool HasItem( string ItemName ) {
		return m_inventory.Contains( ItemName );
	}

}
