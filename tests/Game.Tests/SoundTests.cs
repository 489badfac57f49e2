/*
 * Exercises the audio behaviours in the first chapter. Footstep banks are chosen by the surface
 * zone the player walks in, and ambient sources play clips at random delays and pitches. Sound
 * zones fade their sources in and out by the player's presence or by the camera's gaze. The arcade
 * trigger drives a mixer's lowpass and pitch, and one-shot trigger zones play their clip once. The
 * tests that draw random numbers seed Unity's Random first, so their counts and ranges repeat from
 * run to run.
 */
using System.Collections.Generic;
using System.Linq;
using DPek.Raconteur;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SoundTests
{
    [Fact]
    public void FootstepsPlayTheSurfacesClipsWhileWalking()
    {
        Play.Start("Chapter001");
        Random.InitState(1);
        Footsteps steps = Play.Player.gameObject.AddComponent<Footsteps>();
        AudioSource source = Play.Player.GetComponents<AudioSource>().Single();
        AudioClip[] gravel = { Scenes.Clip("Gravel1", 0.3f), Scenes.Clip("Gravel2", 0.3f) };
        Play.Zone("Gravel", Vector3.zero, go => Scenes.Set(go.AddComponent<FootstepBank>(), "m_items", gravel));
        // Standing still for 40 frames plays no step.
        Play.Frames(40);
        Assert.Empty(source.Played);

        Play.Hold("Vertical", 1, 75);
        // Walking for 75 frames on gravel plays two steps. Each step is one of the zone's two
        // clips, at a volume from 0.7 to 0.9, and the source pitch stays within 0.1 of 1.
        Assert.Equal(2, source.Played.Count);
        Assert.All(source.Played, p => Assert.Contains(p.Key, gravel));
        Assert.All(source.Played, p => Assert.InRange(p.Value, 0.7f, 0.9f));
        Assert.InRange(source.pitch, 0.9f, 1.1f);

        Play.Player.Locked = true;
        Play.Hold("Vertical", 1, 75);
        // While the player is locked, holding the axis for the same time adds no steps.
        Assert.Equal(2, source.Played.Count);

        // Without a source, the bank plays at its own place.
        GameObject.Find("Gravel").GetComponent<FootstepBank>().PlayRandom();
        GameObject shot = GameObject.Find("One shot audio");
        // The one-shot object stands at the bank's own origin, where the zone was placed, and
        // plays one of the gravel clips.
        Assert.Equal(Vector3.zero, shot.transform.position);
        Assert.Contains(shot.GetComponent<AudioSource>().clip, gravel);
    }

    [Fact]
    public void AmbientSourcesPlayAtRandomAndZonesFadeWithThePlayer()
    {
        Play.Start("Chapter001");
        Random.InitState(2);
        AudioSource birds = null;
        Play.Build("Birds", go =>
        {
            birds = go.AddComponent<AudioSource>();
            AmbientAudioSource ambient = go.AddComponent<AmbientAudioSource>();
            ambient.m_clips = Scenes.Clip("Chirp", 0.2f);
            ambient.m_minDelay = 0.5f;
            ambient.m_maxDelay = 1f;
            ambient.m_minPitch = 0.5f;
            ambient.m_maxPitch = 0.6f;
        });
        var wind = new GameObject("Wind").AddComponent<AudioSource>();
        wind.clip = Scenes.Clip("Wind", 10);
        wind.volume = 0.8f;
        Play.Zone("Cave", new Vector3(0, 0, 20), go =>
        {
            go.transform.localScale = new Vector3(4, 4, 4);
            go.AddComponent<AmbientSoundZone>().m_sources = new List<AudioSource> { wind };
        });
        Play.Frames(70);
        // With delays of 0.5 to 1 there is room for one or two chirps in 70 frames, each pitched
        // within the 0.5 to 0.6 range.
        Assert.InRange(birds.Played.Count, 1, 2);
        Assert.InRange(birds.pitch, 0.5f, 0.6f);
        // Outside the cave the zone has silenced the wind and set it looping. The 0.8 it was given
        // comes back later as the level it fades up to.
        Assert.Equal(0, wind.volume);
        Assert.True(wind.loop);

        Play.Player.transform.position = new Vector3(0, 0, 20);
        Play.Frames(40);
        // Forty frames inside, the wind is partway up. Sixty more bring it to the full 0.8, and
        // 100 frames after leaving it is back at 0.
        Assert.InRange(wind.volume, 0.1f, 0.79f);
        Play.Frames(60);
        Assert.Equal(0.8f, wind.volume, 3);
        Play.Player.transform.position = Vector3.zero;
        Play.Frames(100);
        Assert.Equal(0, wind.volume, 3);

        // A looked-at zone: the camera faces down +z, within its 10 m, past the artifact.
        GameObject.Find("Metronome").SetActive(false);
        var hum = new GameObject("Hum").AddComponent<AudioSource>();
        Play.Zone("Machine", new Vector3(0, 0.5f, 6), go =>
        {
            AmbientSoundZone zone = go.AddComponent<AmbientSoundZone>();
            zone.m_mode = AmbientSoundZone.Mode.RAYCAST;
            zone.m_sources = new List<AudioSource> { hum };
        });
        // Each frame of looking starts the fade again from where it is, so it eases in and out.
        Play.Frames(400);
        // Facing the machine for 400 frames brings the hum near 1. Turning with Camera X for 30
        // frames looks away, and after another 400 frames it has faded to near 0.
        Assert.InRange(hum.volume, 0.98f, 1f);
        Play.Hold("Camera X", 1, 30);
        Play.Frames(400);
        Assert.InRange(hum.volume, 0f, 0.02f);
    }

    [Fact]
    public void TheArcadeMixerAndOneShotZonesFollowThePlayer()
    {
        Play.Start("Chapter001");
        var mixer = new AudioMixer();
        GameObject arcade = Play.Zone("Arcade", new Vector3(0, 0, 30), go => go.AddComponent<ArcadeTrigger>().m_arcadeMixer = mixer);
        float lowpass, pitch;
        Play.Frames(1);
        mixer.GetFloat("lowpass", out lowpass);
        // Before the player enters, the lowpass stands at 22000. After 120 frames inside it has
        // dropped into the range of 500 to 21000.
        Assert.Equal(22000, lowpass);

        Play.Player.transform.position = arcade.transform.position;
        Play.Frames(120);
        mixer.GetFloat("lowpass", out lowpass);
        Assert.InRange(lowpass, 500, 21000);
        // With turndown True the mixer pitch falls below 1. With turndown False and turnup True it
        // rises above 1.
        Static.Vars["turndown"] = "True";
        Play.Frames(120);
        mixer.GetFloat("pitch", out pitch);
        Assert.InRange(pitch, 0.7f, 0.99f);
        Static.Vars["turndown"] = "False";
        Static.Vars["turnup"] = "True";
        Play.Frames(120);
        mixer.GetFloat("pitch", out pitch);
        Assert.True(pitch > 1);

        // Both zone kinds go through the same checks. Nothing plays while the player is away, and
        // entering plays the clip and turns the collider off. Leaving and entering again does not
        // play it again, so Played holds a single entry.
        foreach (string name in new[] { "Vista", "Echo" })
        {
            GameObject zone = Play.Zone(name, new Vector3(0, 0, 40), go =>
            {
                AudioSource source = go.AddComponent<AudioSource>();
                source.clip = Scenes.Clip(name, 3);
                source.playOnAwake = false;
                if (name == "Vista") go.AddComponent<TriggerVista>();
                else go.AddComponent<TriggerSoundZone>();
            });
            Play.Player.transform.position = Vector3.zero;
            Play.Frames(2);
            Assert.False(zone.GetComponent<AudioSource>().isPlaying);
            Play.Player.transform.position = zone.transform.position;
            Play.Frames(2);
            Assert.True(zone.GetComponent<AudioSource>().isPlaying);
            Assert.False(zone.GetComponent<Collider>().enabled);
            Play.Player.transform.position = Vector3.zero;
            Play.Frames(2);
            Play.Player.transform.position = zone.transform.position;
            Play.Frames(2);
            Assert.Single(zone.GetComponent<AudioSource>().Played);
        }
    }
}
