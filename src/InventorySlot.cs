/*
 * Handles pointer input on one inventory grid slot. Hovering shows the slot's first child image,
 * and pressing writes the slot's object name into the inventory's shared title text and replaces
 * the model shown on the turntable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {

  	public Item m_item; 
	
	Image m_itemImage;

    ItemInventory m_inventory;

    ItemTurntable m_turntable;

    Text m_itemTitle;
    // Use this for initialization
    void Start()
    {
       // Start assumes the slot is parented under an ItemInventory and that a scene object named
       // Turntable exists; the title Text is borrowed from the inventory, not owned here.
       m_inventory = transform.parent.GetComponent<ItemInventory>();
        m_turntable = GameObject.Find("Turntable").GetComponent<ItemTurntable>();

		m_itemImage = this.gameObject.transform.GetChild(0).GetComponent<Image>();

        m_itemTitle = m_inventory.m_itemTitle;
    }
	
	// Update is called once per frame
	void Update () {

	}

    public void OnPointerDown(PointerEventData data)
    {
        // The text is the GameObject name, such as Slot1.1 as set by ItemInventory.
        m_itemTitle.text = transform.name;

        // The old model is destroyed before the new one is spawned at the turntable's pose and
        // parented to it, so the new model turns with the turntable.
        Destroy(m_turntable.m_viewingModel);

        m_turntable.m_viewingModel = Instantiate(Resources.Load("AdvRadio"), m_turntable.transform.position, m_turntable.transform.rotation) as GameObject;
        m_turntable.m_viewingModel.transform.parent = m_turntable.transform;
        m_turntable.m_viewingModel.name = "ViewingModel";
    }

	public void OnPointerEnter(PointerEventData data)
	{
		m_itemImage.enabled = true;
	}

	public void OnPointerExit(PointerEventData data)
	{
		m_itemImage.enabled = false;
	}
}
