/*
 * Builds an item database, a turntable and an inventory given a single slot template. It then
 * checks the grid layout, the first items, hover highlighting, and what a click on a slot does. A
 * click is expected to replace the turntable's model and put the slot's name in the item title.
 * Although the inventory receives one template with a disabled highlight child, the test expects
 * thirty slots after two frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ItemScreenTests
{
    [Fact]
    public void TheGridShowsItsItemsAndAClickedSlotTurnsOnTheTurntable()
    {
        Play.Start("MainMenu");
        Play.Build("Database", go => { go.tag = "ItemDatabase"; go.AddComponent<ItemDatabase>(); });
        ItemTurntable turntable = Play.Build("Turntable", go => go.AddComponent<ItemTurntable>()).GetComponent<ItemTurntable>();
        ItemInventory inventory = null;
        Play.Build("Inventory", go =>
        {
            inventory = go.AddComponent<ItemInventory>();
            inventory.m_itemTitle = new GameObject("Title").AddComponent<Text>();
            // The template's first child holds the highlight Image, which the hover checks read
            // through GetChild(0).
            var slot = new GameObject("SlotTemplate");
            slot.AddComponent<RectTransform>();
            slot.transform.parent = go.transform;
            var highlight = new GameObject("Highlight");
            highlight.transform.parent = slot.transform;
            highlight.AddComponent<Image>().enabled = false;
            slot.AddComponent<InventorySlot>();
            inventory.slots = slot;
        });
        Play.Frames(2);
        Assert.Equal("ViewingModel", turntable.m_viewingModel.name);
        Assert.Equal(turntable.transform, turntable.m_viewingModel.transform.parent);
        // The expected values fit a five-column grid 55 units apart. Index 6 is row 2, column 2
        // counted from one, hence Slot2.2 at (-220, 95). Index 29 is row 6, column 5, at (-55,
        // -125).
        Assert.Equal(30, inventory.Slots.Count);
        Assert.Equal("Slot2.2", inventory.Slots[6].name);
        Assert.Equal(new Vector3(-220, 95, 0), inventory.Slots[6].transform.localPosition);
        Assert.Equal(new Vector3(-55, -125, 0), inventory.Slots[29].transform.localPosition);
        // The third item exists but its name is null; a null item itself would throw inside the
        // Select.
        Assert.Equal(new[] { "A_Armor04", "A_Armor05", null }, inventory.Items.Take(3).Select(i => i.m_itemName));

        InventorySlot slot = inventory.Slots[6].GetComponent<InventorySlot>();
        Image highlight = slot.transform.GetChild(0).GetComponent<Image>();
        slot.OnPointerEnter(new PointerEventData());
        Assert.True(highlight.enabled);
        slot.OnPointerExit(new PointerEventData());
        Assert.False(highlight.enabled);

        GameObject before = turntable.m_viewingModel;
        // A frame after the press, the title shows the slot's name, and the old model has been
        // destroyed (a destroyed Unity object compares false). A new ViewingModel sits under the
        // turntable.
        slot.OnPointerDown(new PointerEventData());
        Play.Frames(1);
        Assert.Equal("Slot2.2", inventory.m_itemTitle.text);
        Assert.False(before);
        Assert.Equal("ViewingModel", turntable.m_viewingModel.name);
        Assert.Equal(turntable.transform, turntable.m_viewingModel.transform.parent);

        // Thirty frames are half a second, over which the turntable is expected to gain 25 degrees
        // about z, compared after rounding to whole degrees.
        float angle = turntable.transform.eulerAngles.z;
        Play.Frames(30);
        Assert.Equal(angle + 25, turntable.transform.eulerAngles.z, 0);
    }
}
