/*
 * Checks that RenPy scripts reach the screen through the subtitle view, with each line drawn as a
 * single label in a strip at the bottom, in its speaker's colour, and held through pauses. It also
 * checks how dialogue is started: by zones that ask a manager for a dialogue not yet played, by
 * zones with their own script, by one-shot and obstacle triggers, and by a usable sign. A helper
 * builds a zone whose script is a single quoted line.
 */
using System.Linq;
using DPek.Raconteur.RenPy.Display;
using UnityEngine;
using Xunit;

public class SubtitleTests
{
    [Fact]
    public void SubtitlesShowEachLineInItsSpeakersColourAndWaitOnPauses()
    {
        Play.Start("Chapter001");
        Interact interact = Play.Player.CameraController.GetComponent<Interact>();
        // Interact is turned off here and is expected to be on again once the script has finished.
        interact.enabled = false;
        RenPyController display = null;
        Play.Build("Subtitles", go =>
        {
            // The script defines a speaker in red and speaks one line as that speaker. It pauses
            // for 1, speaks a line with no speaker, then pauses for 0.5.
            display = Play.Script(go, "Intro", "define n = Character(\"Nia\", color=\"#ff0000\")\nn \"Red words.\"\npause 1\n\"White words.\"\npause 0.5\n");
            SubtitleRenPyView view = go.AddComponent<SubtitleRenPyView>();
            view.m_display = display;
            view.m_autoStart = true;
        });
        Play.Frames(2);
        Engine.Drawing line = Play.Labels.Single();
        Assert.Equal("Red words.", line.Text);
        Assert.Equal(Color.red, line.Color);
        // The label fills a 100-pixel strip across the full width of the screen's bottom.
        Assert.Equal(new Rect(0, Screen.height - 100, Screen.width, 100), line.Rect);

        Play.Frames(55);
        Assert.Equal("Red words.", Play.Labels.Single().Text);
        Play.Frames(10);
        // The red line still shows 55 frames in and has been replaced by 65. The line without a
        // speaker is drawn in white.
        Assert.Equal("White words.", Play.Labels.Single().Text);
        Assert.Equal(Color.white, Play.Labels.Single().Color);
        Assert.True(display.Running);

        Play.Frames(35);
        Assert.False(display.Running);
        Assert.True(interact.enabled);
        // Once the last pause ends, the display stops, interaction is back on and only the text
        // Old Metronome is drawn.
        Assert.Equal(new[] { "Old Metronome" }, Play.Texts);
    }

    /// <summary>
    /// Makes a zone at the origin whose script is the given text wrapped in quotes, so it is read
    /// as one narration line; an empty string gives "". It adds a trigger of type T, lets the
    /// caller set it up and returns the zone's controller.
    /// </summary>
    static RenPyController Zone<T>(string name, string line, System.Action<T> setup = null) where T : Component
    {
        RenPyController display = null;
        Play.Zone(name, Vector3.zero, go =>
        {
            display = Play.Script(go, name, "\"" + line + "\"");
            T trigger = go.AddComponent<T>();
            if (setup != null) setup(trigger);
        });
        return display;
    }

    [Fact]
    public void ZonesStartTheirDialogueOnceWhenThePlayerEnters()
    {
        Play.Start("Chapter001");
        RenPyController first = Play.Script(new GameObject("First"), "First", "\"One.\"\npause 1");
        RenPyController second = Play.Script(new GameObject("Second"), "Second", "\"Two.\"\npause 1");
        TriggerDialogManager manager = null;
        Play.Build("Manager", go =>
        {
            SubtitleRenPyView view = go.AddComponent<SubtitleRenPyView>();
            view.m_display = first;
            manager = go.AddComponent<TriggerDialogManager>();
            manager.m_displays = new[] { first, second };
            manager.m_view = view;
        });
        Play.Frames(1);

        // Two random zones: each starts a dialogue not played before, then goes away.
        Zone<TriggerDialogZone>("ZoneA", "", z => z.m_triggerDialogManager = manager);
        Play.Frames(1);
        // After firing, the zone is gone, so Find returns null and its bool conversion is false.
        Assert.False(GameObject.Find("ZoneA"));
        RenPyController picked = manager.m_view.m_display;
        Assert.True(picked.Running);
        Play.Frames(5);
        Zone<TriggerDialogZone>("ZoneB", "", z => z.m_triggerDialogManager = manager);
        Play.Frames(1);
        // With only two dialogues and the first already played, the second zone has to start the
        // other one.
        Assert.NotEqual(picked, manager.m_view.m_display);
        Assert.True(manager.m_view.m_display.Running);

        // A scripted zone starts its own.
        RenPyController own = Play.Script(new GameObject("Own"), "Own", "\"Mine.\"\npause 1");
        // A scripted zone starts its own controller in the manager's view instead of a pick.
        Zone<TriggerDialogZone>("ZoneC", "", z => { z.m_triggerDialogManager = manager; z.m_scripted = true; z.m_display = own; });
        Play.Frames(1);
        Assert.Equal(own, manager.m_view.m_display);
        Assert.True(own.Running);

        // One-shot: starts once and turns its collider off.
        RenPyController oneShot = Zone<TriggerOneShotNarrative>("OneShot", "Once.");
        Play.Frames(1);
        Assert.True(oneShot.Running);
        // The one-shot starts its line within a frame and turns its collider off so it cannot fire
        // again.
        Assert.False(GameObject.Find("OneShot").GetComponent<Collider>().enabled);

        // Obstacle: colliders off, the obstacle animates and sounds, the dialogue half a second on.
        var obstacle = new GameObject("Rocks");
        obstacle.AddComponent<Animator>().enabled = false;
        obstacle.AddComponent<AudioSource>().clip = Scenes.Clip("Rumble", 2);
        RenPyController blocked = Zone<TriggerObstacle>("Obstacle", "Blocked.", t => t.m_obstacle = obstacle);
        Play.Frames(2);
        Assert.True(obstacle.GetComponent<Animator>().enabled);
        Assert.True(obstacle.GetComponent<AudioSource>().isPlaying);
        Assert.False(blocked.Running);
        Play.Frames(25);
        Assert.False(blocked.Running);
        Play.Frames(10);
        // The obstacle's animator and sound start at once, but the dialogue starts somewhere
        // between 27 and 37 frames after the player enters.
        Assert.True(blocked.Running);
    }

    [Fact]
    public void UsingASubtitleObjectLocksThePlayerAndStartsItsDialogue()
    {
        Play.Start("Chapter001");
        InteractableSubtitle sign = null;
        RenPyController display = null;
        Play.Build("Sign", go =>
        {
            display = Play.Script(go, "Sign", "\"Keep out.\"");
            sign = go.AddComponent<InteractableSubtitle>();
            sign.m_hoverText = "read the sign";
        });
        // The hover text comes back with each word capitalised.
        Assert.Equal("Read The Sign", sign.GetHoverText());
        sign.Interact(Play.Player);
        Assert.True(Play.Player.Locked);
        Assert.True(display.Running);
    }
}
