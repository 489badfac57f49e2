/*
 * Tests that each trigger zone type in Chapter001, entered by moving the player onto it, has its
 * effect: enabling animators, toggling objects, restoring a transform, teleporting the player,
 * showing a fading title or reloading the scene. The helpers build a zone with one component, move
 * the player onto it and step two frames. Animators start disabled, so their enabled flag shows
 * whether a zone fired.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZoneTests
{
    /// <summary>
    /// Play.Zone gets the component type's name and a callback that adds T and then runs setup,
    /// which may be null.
    /// </summary>
    static GameObject Zone<T>(Vector3 position, System.Action<T> setup = null) where T : Component
    {
        return Play.Zone(typeof(T).Name, position, go =>
        {
            T zone = go.AddComponent<T>();
            if (setup != null) setup(zone);
        });
    }

    static void Enter(GameObject zone)
    {
        Play.Player.transform.position = zone.transform.position;
        Play.Frames(2);
    }

    static Animator Idle(string name)
    {
        var animator = new GameObject(name).AddComponent<Animator>();
        // Starting disabled means enabled can only turn true through the zone.
        animator.enabled = false;
        return animator;
    }

    [Fact]
    public void EnteringAZoneDoesItsOneThing()
    {
        Play.Start("Chapter001");
        Animator gate = Idle("Gate"), left = Idle("Left"), right = Idle("Right");
        GameObject animate = Zone<TriggerAnimate>(new Vector3(10, 0, 0), z => z.m_animator = gate);
        Enter(animate);
        Assert.True(gate.enabled);
        // After it fires, the zone's own collider must be off.
        Assert.False(animate.GetComponent<Collider>().enabled);
        GameObject array = Zone<TriggerAnimateArray>(new Vector3(20, 0, 0), z => z.m_animators = new[] { left, right });
        Enter(array);
        Assert.True(left.enabled && right.enabled);

        var rubble = new GameObject("Rubble");
        var path = new GameObject("Path");
        path.SetActive(false);
        Enter(Zone<TriggerDisableZone>(new Vector3(30, 0, 0), z => z.m_disabledItems = new[] { rubble }));
        Assert.False(rubble.activeSelf);
        Enter(Zone<TriggerEnableZone>(new Vector3(40, 0, 0), z => { z.m_enabledItem = path; z.m_disabledItem = rubble; }));
        Assert.True(path.activeSelf);

        var boulder = new GameObject("Boulder");
        boulder.transform.position = new Vector3(0, 9, 0);
        GameObject reset = Zone<TriggerTransform>(new Vector3(50, 0, 0), z => z.m_object = boulder);
        // A frame runs with the zone present before the boulder moves, and entering must then put
        // it back at (0, 9, 0).
        Play.Frames(1);
        boulder.transform.position = new Vector3(3, 0, 0);
        Enter(reset);
        Assert.Equal(new Vector3(0, 9, 0), boulder.transform.position);
        Assert.False(reset.GetComponent<Collider>().enabled);

        var far = new GameObject("Far");
        far.transform.position = new Vector3(100, 0, 0);
        Enter(Zone<TriggerTeleport>(new Vector3(60, 0, 0), z => { z.m_player = Play.Player; z.m_destination = far; }));
        // The player is locked right after entry, then after 30 more frames must stand at Far's
        // (100, 0, 0) and be unlocked.
        Assert.True(Play.Player.Locked);
        Play.Frames(30);
        Assert.Equal(far.transform.position, Play.Player.transform.position);
        Assert.False(Play.Player.Locked);
    }

    [Fact]
    public void TheTitleDropsOnceAndTheResetZoneReloads()
    {
        Play.Start("Chapter001");
        GameObject title = Zone<TitleDrop>(new Vector3(10, 0, 0), t => { t.m_text = "The Gate"; t.m_clip = Scenes.Clip("Gong"); });
        title.AddComponent<TriggerTitleDrop>();
        Enter(title);
        // The text set as "The Gate" is expected on screen in upper case.
        Engine.Drawing drop = Play.Labels.Single(l => l.Text == "THE GATE");
        Assert.Equal(1, drop.Color.a);
        Assert.False(title.GetComponent<Collider>().enabled);
        // Alpha stays 1 after 232 frames in all, is partly faded after 30 more, and the label is
        // gone after 50 more.
        Play.Frames(230);
        Assert.Equal(1, Play.Labels.Single(l => l.Text == "THE GATE").Color.a);
        Play.Frames(30);
        Assert.InRange(Play.Labels.Single(l => l.Text == "THE GATE").Color.a, 0.01f, 0.9f);
        Play.Frames(50);
        Assert.DoesNotContain("THE GATE", Play.Texts);

        GameObject artifact = GameObject.Find("Metronome");
        Enter(Zone<TriggerSceneReset>(new Vector3(20, 0, 0)));
        Assert.Equal("Chapter001", Application.loadedLevelName);
        // Unity's bool check on the Metronome found before the reload must be false, and the
        // player must be at the origin.
        Assert.False(artifact);
        Assert.Equal(Vector3.zero, Play.Player.transform.position);
    }
}
