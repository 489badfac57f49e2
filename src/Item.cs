/*
 * Carries an item's name, numeric id, description, icon, model, count and category. The full
 * constructor loads the icon sprite from Resources, using the item name as the path.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public string m_itemName; 
	public int m_itemID;
	public string m_itemDescription;
	public Sprite m_itemIcon; 
	public GameObject m_model;
	public int m_itemCount;
	public ItemType m_itemType;

	/// <summary>
	/// Leaves m_itemName null, which ItemInventory treats as the mark of an empty slot.
	/// </summary>
	public Item()
    {

    }

	
	public enum ItemType
    {
        Artifact,
        Toy,
        Story
    }

    public Item (string name, int id, string desc, int count, ItemType type)
    {
        m_itemName = name;
        m_itemID = id;
        m_itemDescription = desc;
        m_itemCount = count;
        m_itemType = type;

        m_itemIcon = Resources.Load<Sprite>(name);
	}
}
