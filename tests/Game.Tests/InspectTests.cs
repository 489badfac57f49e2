/*
 * Checks the things the player can hold or examine. The start scene's metronome floats to the
 * hand, records a glove animation in Static.Vars and joins the inventory once with a caption. It
 * drops under gravity when pressed again or pushed away, and the inventory survives a level load.
 * A held sound source gets louder, and an Observable titles its text, counts as an artifact and,
 * as a one-shot, plays its animation and sound only once.
 */
using System.Linq;
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class InspectTests
{
    [Fact]
    public void AnArtifactFloatsToTheHandJoinsTheInventoryOnceAndDrops()
    {
        Play.Start("Chapter001");
        GameObject metronome = GameObject.Find("Metronome");
        Transform hand = GameObject.Find("FloatLocation").transform;
        Inventory inventory = Object.FindObjectOfType<Inventory>();
        Play.Frames(2);
        Assert.Contains("Old Metronome", Play.Texts);

        Play.Press("Fire1");
        // Holding moves the artifact to the Inspectables layer, and dropping puts it back on
        // Interact.
        Assert.Equal("glove_flipover", Static.Vars["glove_animation"]);
        Assert.Equal(LayerMask.NameToLayer("Inspectables"), metronome.layer);
        Play.Frames(40);
        Assert.True(Vector3.Distance(hand.position, metronome.transform.position) < 0.05f);
        Assert.Contains("Artifact discovered! 1/29", Play.Texts);
        // The inventory keeps the name lower-cased, as "old metronome".
        Assert.Equal(new[] { "old metronome" }, inventory.m_inventory);

        // The caption shows for four seconds at most.
        Play.Frames(240);
        Assert.DoesNotContain("Artifact discovered! 1/29", Play.Texts);

        Play.Press("Fire1");
        Assert.Equal("glove_flipback", Static.Vars["glove_animation"]);
        Assert.Equal(LayerMask.NameToLayer("Interact"), metronome.layer);
        Assert.True(metronome.GetComponent<Rigidbody>().useGravity);
        // "One shot audio" is the object Unity creates for AudioSource.PlayClipAtPoint, here
        // playing the Drop clip.
        Assert.Equal("Drop", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);

        // Taken up again it is not counted twice, and a push away drops it.
        metronome.GetComponent<Rigidbody>().useGravity = false;
        metronome.GetComponent<Rigidbody>().velocity = Vector3.zero;
        metronome.transform.position = new Vector3(0, 0.5f, 2);
        Play.Frames(2);
        Play.Press("Fire1");
        Play.Frames(40);
        Assert.Single(inventory.m_inventory);
        Assert.DoesNotContain(Play.Texts, t => t.StartsWith("Artifact"));
        // Moved five up, away from the hand, it drops within two frames.
        metronome.transform.position += new Vector3(0, 5, 0);
        Play.Frames(2);
        Assert.True(metronome.GetComponent<Rigidbody>().useGravity);

        // The inventory outlives the level.
        Application.LoadLevel("MainMenu");
        Play.Frames(2);
        Assert.Equal(new[] { "old metronome" }, Object.FindObjectOfType<Inventory>().m_inventory);
    }

    [Fact]
    public void AnArtifactWithASoundIsLouderWhileHeld()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        InspectableAudio radio = Play.Usable<InspectableAudio>("Radio", new Vector3(0, 0.5f, 2), r =>
        {
            r.gameObject.AddComponent<Rigidbody>().useGravity = false;
            r.name = "radio";
        });
        Play.Frames(2);
        Assert.Equal(0.3f, radio.GetComponent<AudioSource>().volume);
        Play.Press("Fire1");
        Assert.Equal(0.5f, radio.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void ExaminingAThingRecordsItPlaysItAndChangesItsText()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        Observable clock = Play.Usable<Observable>("Clock", new Vector3(0, 0.5f, 2), o =>
        {
            o.gameObject.AddComponent<Animation>();
            o.gameObject.AddComponent<AudioSource>().clip = Scenes.Clip("Tick", 1);
            o.GetComponent<AudioSource>().playOnAwake = false;
            // Flavor text is shown title-cased: "a clock" becomes "A Clock" and "it still ticks"
            // becomes "It Still Ticks".
            o.m_animated = o.m_makesNoise = o.m_oneShot = o.m_extraFlavor = true;
            o.m_flavorText = "a clock";
            o.m_optionalFlavorText = "it still ticks";
        });
        Play.Frames(2);
        Assert.Contains("A Clock", Play.Texts);
        Play.Press("Fire1");
        Assert.Equal("glove_left", Static.Vars["glove_animation"]);
        Assert.Contains("Artifact discovered! 1/29", Play.Texts);
        Assert.Contains("It Still Ticks", Play.Texts);
        Assert.True(clock.GetComponent<AudioSource>().isPlaying);
        Play.Frames(90);
        Assert.DoesNotContain("Artifact discovered! 1/29", Play.Texts);

        Play.Press("Fire1");
        // As a one-shot, the second use plays neither the animation nor the sound again.
        Assert.Single(clock.GetComponent<Animation>().Played);
        Assert.Single(clock.GetComponent<AudioSource>().Played);

        // At z 1.5 the vase is nearer than the clock and takes the hover; as non-inventory it adds
        // no caption and no entry, leaving the clock's one.
        Observable vase = Play.Usable<Observable>("Vase", new Vector3(0, 0.5f, 1.5f), o => { o.m_nonInventory = true; o.m_flavorText = "a vase"; });
        Play.Frames(2);
        Play.Press("Fire1");
        Assert.DoesNotContain(Play.Texts, t => t.StartsWith("Artifact"));
        Assert.Single(Object.FindObjectOfType<Inventory>().m_inventory);
    }
}
