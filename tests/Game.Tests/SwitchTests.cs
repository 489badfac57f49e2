/*
 * Builds interactable switches in the first chapter and uses them as the player would. A broken
 * lever plays its broken sound until its fixing variable reads True. After that it animates the
 * gate once, shows a screen, locks the player briefly and turns its own collider off. A button
 * with m_animator set enables the switched object's Animator. Two powerline switches, linked to
 * each other as opposites, set story variables and spawn sparks. Once one of them is used, the
 * other no longer acts.
 */
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class SwitchTests
{
    [Fact]
    public void ABrokenSwitchWorksOnceFixedAndAOneShotAnimatesOnce()
    {
        Play.Start("Chapter001");
        // With the metronome inactive, the switches built below are the only things in front of
        // the player.
        GameObject.Find("Metronome").SetActive(false);
        var gate = new GameObject("Gate");
        gate.AddComponent<Animation>();
        var screen = new GameObject("Screen");
        screen.SetActive(false);
        InteractableSwitch lever = Play.Usable<InteractableSwitch>("Lever", new Vector3(0, 0.5f, 2), s =>
        {
            s.m_working = false;
            s.m_fixingVariable = "lever_fixed";
            s.m_brokenSound = Scenes.Clip("Clunk");
            s.m_soundEffect = Scenes.Clip("Click");
            s.m_switchedItem = gate;
            s.m_animated = s.m_oneShot = true;
            s.m_inactiveText = "Pull the lever";
            s.m_screen = screen;
        });
        Play.Frames(2);
        Play.Press("Fire1");
        Assert.Equal("Clunk", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
        // While broken, Fire1 only plays the Clunk clip as a one-shot and leaves the gate's
        // animation unplayed.
        Assert.Empty(gate.GetComponent<Animation>().Played);

        Static.Vars["lever_fixed"] = "True";
        Play.Frames(40);
        Play.Press("Fire1");
        Assert.Single(gate.GetComponent<Animation>().Played);
        Assert.True(Play.Player.Locked);
        // Once fixed, the press animates the gate a single time and locks the player. The inactive
        // text is not drawn, and the hidden screen is shown.
        Assert.DoesNotContain("Pull the lever", Play.Texts);
        Assert.True(screen.activeSelf);
        Play.Frames(20);
        Assert.False(Play.Player.Locked);
        // Twenty frames later the player is free. The one-shot lever's collider is off, so it
        // cannot be used again.
        Assert.False(lever.GetComponent<Collider>().enabled);

        // A switch with an animator turns it on.
        var door = new GameObject("Door").AddComponent<Animator>();
        door.enabled = false;
        InteractableSwitch button = Play.Usable<InteractableSwitch>("Button", new Vector3(0, 0.5f, 1.5f), s =>
        {
            s.m_fixingVariable = "button_fixed";
            s.m_soundEffect = Scenes.Clip("Click");
            s.m_switchedItem = door.gameObject;
            // Here m_animator is a flag: the switched object's Animator is enabled on use.
            s.m_animator = true;
        });
        button.Interact(Play.Player);
        Assert.True(door.enabled);
    }

    [Fact]
    public void PowerlineSwitchesSetTheirVariablesAndDisableEachOther()
    {
        Play.Start("Chapter001");
        var sparks = new GameObject("Sparks");
        var pair = new PowerlineSwitch[2];
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            pair[i] = Play.Usable<PowerlineSwitch>("Powerline" + i, new Vector3(i * 3, 0, 5), p =>
            {
                p.gameObject.AddComponent<Animator>().enabled = false;
                p.gameObject.AddComponent<AudioSource>();
                p.m_hoverText = "flip the switch";
                p.m_variable = "powerline" + index;
                p.m_switchSong = "powerline_song";
                p.m_sound = Scenes.Clip("Zap");
                p.m_sparks = sparks;
                p.m_resultParticle = new GameObject("Glow" + index);
                p.m_resultParticle.SetActive(false);
                p.m_light = new GameObject("Light" + index);
                p.m_animator = p.m_light.AddComponent<Animator>();
            });
        }
        pair[0].m_opposite = pair[1];
        pair[1].m_opposite = pair[0];
        Play.Frames(1);
        // After one frame each watched variable has been set to "False" before any use.
        Assert.Equal("False", Static.Vars["powerline0"]);

        pair[0].Interact(Play.Player);
        Assert.Equal("True", Static.Vars["powerline0"]);
        Assert.Equal("True", Static.Vars["powerline_song"]);
        Assert.True(pair[0].GetComponent<Animator>().enabled);
        Assert.True(pair[0].m_resultParticle.activeSelf);
        Assert.False(pair[0].m_light.activeSelf);
        Assert.Equal(1, Play.Count("Sparks(Clone)"));
        // Using the first switch sets its variable and the song variable True, and starts its own
        // animator. It shows its result particle, hides its light and spawns one sparks clone. The
        // opposite switch's hover text becomes empty.
        Assert.Equal("", pair[1].GetHoverText());

        pair[1].Interact(Play.Player);
        Assert.Equal("False", Static.Vars["powerline1"]);
        // Using the opposite switch afterwards leaves its variable False and adds no sparks.
        Assert.Equal(1, Play.Count("Sparks(Clone)"));
    }
}
