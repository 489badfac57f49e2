/*
 * Builds a 6-by-5 grid of 30 slot objects from a prefab in Start and pairs each slot with a
 * placeholder Item. It then places items from the ItemDatabase-tagged object into the first empty
 * placeholders, matching them by id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemInventory : MonoBehaviour {

    public GameObject slots; 

	public List<GameObject> Slots = new List<GameObject>();

	public List<Item> Items = new List<Item>();

	int x = -275;
	int y = 150;

    public Text m_itemTitle;

	ItemDatabase m_database;

	// Use this for initialization
	void Start () {

		m_database = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();

		// Rows i run 1..6 and columns j run 1..5. Each slot sits 55 units right of the last, and
		// after column 5 x resets to -275 and y drops 55, so row 1 sits at y 150 and row 6 at y
		// -125.
		for (int i = 1; i < 7; i++)
        {
			for (int j = 1; j < 6; j++)
            {
				GameObject slot = Instantiate(slots) as GameObject;

				Slots.Add(slot);
				Items.Add(new Item());

				slot.transform.parent = this.gameObject.transform;
                slot.name = "Slot" + i + "." + j;

                RectTransform slotRect = slot.GetComponent<RectTransform>();

				slotRect.localPosition = new Vector3(x, y, 0);

				x = x + 55;

				if (j == 5)
                {
					x = -275;
					y = y - 55;
				}
			}

		}

        // addItem finds nothing if the database's Start has not filled its list yet.
        addItem(0);
        addItem(1);

	}

	/// <summary>
	/// Linear search by m_itemID: only the first match is placed, and an unknown id adds nothing.
	/// </summary>
	void addItem(int id)
    {
		for (int j = 0; j < m_database.items.Count; j++)
        {
			if (m_database.items[j].m_itemID == id)
            {
				Item item = m_database.items[j];

                addItemAtEmptySlot(item);
                break;
			}	
		}
	}

	void addItemAtEmptySlot(Item item)
    {
		for (int i = 0; i < Items.Count; i++)
        {
			// A slot is empty while its Item's name is null; when no slot is empty, the item is
			// dropped without notice.
			if(Items[i].m_itemName == null)
            {
				Items[i] = item;
                break;
			}
		}
	}
}
