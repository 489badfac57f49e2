/*
 * Checks hovering and using interactables from the start view. Looking at one fades its outline in
 * and shows its title-cased hover text. Turning away fades the outline out, a short ray distance
 * or a locked player stops the hover, and Fire1 runs the use, here starting an animator. A child
 * hitbox stands for its parent, and a one-shot animation waits for its cue in Static.Vars before
 * it plays and starts a flashback scene switch.
 */
using System.Linq;
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class InteractTests
{
    /// <summary>
    /// Reads the outline alpha from the renderer's instanced material.
    /// </summary>
    static float Outline(Component c) { return c.GetComponent<Renderer>().material.GetColor("_OutlineColor").a; }

    [Fact]
    public void LookingAtAThingOutlinesItShowsItsTextAndFire1UsesIt()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        Animator lever = null;
        InteractAnimate crank = Play.Usable<InteractAnimate>("Crank", new Vector3(0, 0.5f, 3), c =>
        {
            c.m_hoverText = "Turn the crank";
            lever = c.gameObject.AddComponent<Animator>();
            lever.enabled = false;
        });
        // The outline fades in by 0.02 a frame, once, however long it is looked at.
        Play.Frames(9);
        Assert.InRange(Outline(crank), 0.17f, 0.19f);
        Play.Frames(21);
        Assert.Contains("Turn the crank", Play.Texts);
        Assert.InRange(Outline(crank), 0.35f, 0.37f);

        // Turned away the outline fades; too far away it is not hovered at all.
        Play.Hold("Camera X", 2, 15);
        Play.Frames(30);
        Assert.Empty(Play.Texts);
        Assert.True(Outline(crank) <= 0);
        Play.Hold("Camera X", -2, 15);
        // A ray of 2 falls short of the crank at z 3, and 3.75 reaches it again.
        crank.raycastDistance = 2;
        Play.Frames(1);
        Assert.Empty(Play.Texts);
        crank.raycastDistance = 3.75f;

        // Locked, nothing is hovered or used.
        Play.Player.Locked = true;
        Play.Press("Fire1");
        Assert.Empty(Play.Texts);
        Assert.False(lever.enabled);
        Play.Player.Locked = false;
        Play.Press("Fire1");
        Assert.True(lever.enabled);
        Assert.DoesNotContain("Turn the crank", Play.Texts);
    }

    [Fact]
    public void AHitboxStandsForItsParentAndEachKindHasItsText()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        InteractableOutline statue = Play.Usable<InteractableOutline>("old statue", new Vector3(0, 0.5f, 3), s =>
        {
            // With the statue's own collider off, only the child hitbox one unit nearer can be
            // hit, yet the outline and text are the statue's.
            s.GetComponent<Collider>().enabled = false;
            var hitbox = new GameObject("InteractableHitbox");
            hitbox.layer = s.gameObject.layer;
            hitbox.transform.parent = s.transform;
            hitbox.transform.localPosition = new Vector3(0, 0, -1);
            hitbox.AddComponent<BoxCollider>();
        });
        // Turned away before the fade-in ends, the outline fades out all the same.
        Play.Frames(5);
        Play.Hold("Camera X", 2, 15);
        Play.Frames(30);
        Assert.True(Outline(statue) <= 0);
        Play.Hold("Camera X", -2, 15);
        Play.Frames(30);
        Assert.Contains("Old Statue", Play.Texts);
        Assert.InRange(Outline(statue), 0.35f, 0.37f);
        // Hiding the statue leaves the letter in the same spot to be hovered.
        statue.gameObject.SetActive(false);

        Play.Usable<InteractableNarrativePickup>("Letter", new Vector3(0, 0.5f, 3), p => p.m_hoverText = "a torn letter");
        Play.Frames(2);
        Assert.Contains("A Torn Letter", Play.Texts);
    }

    [Fact]
    public void OneShotAnimationsWaitForTheirCueAndMayStartAFlashback()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        SceneSwitch flashback = Play.Build("Flashback", go => { SceneSwitch s = go.AddComponent<SceneSwitch>(); s.m_levelName = "MainMenu"; s.m_transitionTime = 1; }).GetComponent<SceneSwitch>();
        InteractOneShotAnimation mural = Play.Usable<InteractOneShotAnimation>("Mural", new Vector3(0, 0.5f, 3), m =>
        {
            m.gameObject.AddComponent<Animator>().enabled = false;
            m.m_animationCue = "mural_glow";
            m.m_successSound = Scenes.Clip("Glow");
            m.m_delay = 0.5f;
            m.m_flashback = true;
            m.m_flashbackObject = flashback.gameObject;
        });
        Play.Frames(2);
        Play.Press("Fire1");
        Play.Frames(40);
        // Without its cue, the use changes nothing.
        Assert.False(mural.GetComponent<Animator>().enabled);

        // With the cue set, the use plays after the half-second delay and disables the collider,
        // and the flashback then loads MainMenu.
        Static.Vars["sophie_anim"] = "mural_glow";
        Play.Press("Fire1");
        Play.Frames(30);
        Assert.True(mural.GetComponent<Animator>().enabled);
        Assert.False(mural.GetComponent<Collider>().enabled);
        Play.Frames(40);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
