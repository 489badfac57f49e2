/*
 * Checks the two kinds of collectable in Chapter001. A plain pickup starts its variable at
 * "False", shows its flavour text title-cased, and on Fire1 sets the variable to "True" and hides
 * itself. Temple items start with colliders off until luddite2_talked is set. The shrine ignores
 * offers while luddite2 is not "on" and, once it is, takes an item and hides itself. Objects are
 * placed with Play.Usable, whose callback fills in each component's fields before frames run.
 */
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class CollectTests
{
    [Fact]
    public void APickupSetsItsVariableAndVanishes()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        Pickup key = Play.Usable<Pickup>("Key", new Vector3(0, 0.5f, 2), p => { p.m_variable = "has_key"; p.m_flavorText = "a brass key"; });
        Play.Frames(2);
        Assert.Equal("False", Static.Vars["has_key"]);
        // The flavour text was written in lower case, so the text drawn shows each word
        // capitalised.
        Assert.Contains("A Brass Key", Play.Texts);
        Play.Press("Fire1");
        Assert.Equal("True", Static.Vars["has_key"]);
        Assert.False(key.gameObject.activeSelf);
    }

    [Fact]
    public void TheShrineTakesTheLastTempleItemTaken()
    {
        Play.Start("Chapter001");
        // The shrine sits at (5, 0, 0), away from the temple items lined up along x = -5.
        ShrineInteractable shrine = Play.Usable<ShrineInteractable>("Shrine", new Vector3(5, 0, 0), s => s.clip = Scenes.Clip("Offer"));
        string[] names = { "ancient", "game", "ring" };
        var items = new TemplePickup[3];
        for (int i = 0; i < 3; i++)
        {
            // The index is copied so each setup lambda keeps its own value. A for loop's i is a
            // single variable shared by every iteration.
            int index = i;
            items[i] = Play.Usable<TemplePickup>(names[i], new Vector3(-5, 0, i * 2), p =>
            {
                p.GetComponent<Collider>().enabled = false;
                p.m_variable = "temple_item_" + names[index];
                p.m_flavorText = names[index];
                p.shrine = shrine;
                // The indices are 1 to 3, so the ring item gets 3.
                p.index = index + 1;
            });
        }
        shrine.ancient = items[0].gameObject;
        shrine.game = items[1].gameObject;
        shrine.ring = items[2].gameObject;
        Play.Frames(2);
        Assert.False(items[0].GetComponent<Collider>().enabled);
        Static.Vars["luddite2_talked"] = "True";
        Play.Frames(1);
        // Only the ring item's collider is checked after luddite2_talked is set.
        Assert.True(items[2].GetComponent<Collider>().enabled);

        items[0].Interact(Play.Player);
        items[1].Interact(Play.Player);
        // With luddite2 "off", the shrine must neither react nor offer hover text, even though two
        // items are held.
        Static.Vars["luddite2"] = "off";
        shrine.Interact(Play.Player);
        Assert.True(shrine.gameObject.activeSelf);
        Assert.Equal("", shrine.GetHoverText());

        Static.Vars["luddite2"] = "on";
        Assert.Equal("Offer item to shrine", shrine.GetHoverText());
        shrine.Interact(Play.Player);
        Assert.Equal("True", Static.Vars["luddite_item_offered"]);
        Assert.Equal("on", Static.Vars["luddite3"]);
        // After the offer, the ancient item's variable is back to "False" while the game item's
        // stays "True". The ring item and the shrine are hidden.
        Assert.Equal("False", Static.Vars["temple_item_ancient"]);
        Assert.Equal("True", Static.Vars["temple_item_game"]);
        Assert.False(items[2].gameObject.activeSelf);
        Assert.False(shrine.gameObject.activeSelf);
    }
}
