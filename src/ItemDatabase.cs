/*
 * Fills a public item list in Start with three Artifact entries, ids 0 to 2, each with count 2;
 * ItemInventory looks items up here by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour {

	public List<Item> items = new List<Item>(); 
	 
	// Use this for initialization
	void Start () {
		items.Add(new Item("A_Armor04", 0, "Nice Armor", 2, Item.ItemType.Artifact));
		items.Add(new Item("A_Armor05", 1, "Nicey Armor", 2, Item.ItemType.Artifact));
		items.Add(new Item("A_Armor05", 2, "Niceu Armor", 2, Item.ItemType.Artifact));
	}

}
