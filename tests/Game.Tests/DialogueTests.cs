/*
 * Drives scripted talks through simulated input and checks what they change in the scene. The
 * first test walks the guide's own conversation: the lock, the glove, the theme, which half of the
 * screen each speaker's line takes, how choices are picked and how lines fade once control
 * returns. The second swaps in an inline script whose variables move the camera, start an
 * animation and size the dialog box. The third checks controllers that replace a view's script
 * when values in the shared Static.Vars dictionary match.
 */
using System.Linq;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Display;
using DPek.Raconteur.RenPy.Script;
using UnityEngine;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// Single throws unless exactly one drawn label has this text, so a duplicated line fails here.
    /// </summary>
    static Engine.Drawing Label(string text) { return Play.Labels.Single(l => l.Text == text); }

    [Fact]
    public void TalkingToTheGuideRunsItsScriptAndGivesControlBack()
    {
        Play.Start("Chapter001");
        // Turn round to face the guide behind the start.
        Play.Hold("Camera X", 1, 60);
        Play.Frames(1);
        Assert.Contains("Talk to Guide", Play.Texts);

        Play.Press("Fire1");
        Assert.True(Play.Player.Locked);
        // The narrative camera lowers the right glove; first person raises it again.
        Assert.True(Play.Player.GloveController.HideRight);
        // Any is used because the guide may carry several sources, and only the one playing
        // GuideTheme matters.
        Assert.True(GameObject.Find("Guide").GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == "GuideTheme"));
        Assert.Contains("You made it through the gate.", Play.Texts);

        Play.Press("Fire1");
        Play.Frames(30);
        // The guide's line sits left of the middle and the player's reply at or right of it; on a
        // 1920 wide screen the split is at 960.
        Assert.True(Label("You made it through the gate.").Rect.x < Screen.width / 2);
        Assert.True(Label("Where am I?").Rect.x >= Screen.width / 2);

        Play.Press("Fire1");
        Assert.Contains("Say goodbye", Play.Texts);
        // The press that ended the line can't pick a choice; the axis moves one step a push.
        Play.Hold("Vertical", -1, 3);
        Play.Press("Fire1");
        Assert.Contains("Say goodbye", Play.Texts);
        Play.Frames(30);
        // A click counts only over a choice.
        Play.Frames(1, () => Input.SetMouseButton(0, true), () => Input.SetMouseButton(0, false));
        Play.Frames(1);
        Assert.Contains("Say goodbye", Play.Texts);
        Play.Press("Fire1");
        Assert.Contains("Safe travels.", Play.Texts);
        Assert.False(Static.Vars.ContainsKey("guide_topic"));

        Play.Press("Fire1");
        Play.Frames(1);
        Assert.False(Play.Player.Locked);
        Assert.False(Play.Player.GloveController.HideRight);
        // Script values are kept as strings, so the flag reads "True" rather than a boolean.
        Assert.Equal("True", Static.Vars["guide_talked"]);
        // Each line finishes its second of fading in, then fades out for a second and goes.
        Play.Frames(150);
        Assert.DoesNotContain("Safe travels.", Play.Texts);
        // Counting DialogGameObject objects checks that the lines left the scene, not only the
        // shown texts.
        Assert.Equal(0, Play.Count("DialogGameObject"));
    }

    [Fact]
    public void ScriptVariablesMoveTheNarrativeCameraAnimationAndDialogBox()
    {
        Play.Start("Chapter001");
        InteractableNarrative guide = Scenes.Guide(new Vector3(5, 0.5f, 0));
        // The script sets guide_camera to the node built below and guide_anim to Point right after
        // its first line, then runs five more lines.
        guide.GetComponent<RenPyController>().m_script = new TextAsset(@"
define g = Character(""Guide"")
g ""Look over there.""
$ guide_camera = ""Ledge""
$ guide_anim = ""Point""
g ""The ledge.""
g ""The river.""
g ""The bridge.""
g ""The gate.""
g ""The road.""
") { name = "Guide" };
        guide.m_animator = guide.gameObject.AddComponent<Animator>();
        // Ledge carries both the dialog placement and the camera node aimed at the guide; the
        // collection goes on the parent once the child exists.
        GameObject nodes = Play.Build("Nodes", go =>
        {
            var ledge = new GameObject("Ledge");
            ledge.transform.parent = go.transform;
            ledge.transform.position = new Vector3(5, 3, 3);
            ledge.AddComponent<DialogPlacement>().m_width = 0.5f;
            ledge.GetComponent<DialogPlacement>().m_height = 0.1f;
            CameraNodeObject node = ledge.AddComponent<CameraNodeObject>();
            node.m_target = guide.transform;
            // Snapping puts the camera on the node at once, which the exact position check below
            // depends on.
            node.m_snap = true;
            go.AddComponent<CameraNodeCollection>();
        });
        guide.m_cameraNodes = nodes.GetComponent<CameraNodeCollection>();
        Play.Frames(1);

        // Calling Interact directly skips hover, so facing does not matter; the press after two
        // frames passes the first line and runs both assignments.
        guide.Interact(Play.Player);
        Play.Frames(2);
        Play.Press("Fire1");
        Play.Frames(1);
        Assert.Equal(new Vector3(5, 3, 3), Play.Player.CameraController.transform.position);
        Assert.Equal(new[] { "play:Point" }, guide.m_animator.Calls);
        // An m_width of 0.5 makes the box half the screen, 960 on a 1920 wide one.
        Assert.Equal(Screen.width / 2, guide.m_view.m_drawRect.width);

        // Lines that rose above a short view go too when the talk ends.
        for (int i = 0; i < 5; i++) { Play.Press("Fire1"); Play.Frames(60); }
        Assert.False(Play.Player.Locked);
        Play.Frames(150);
        Assert.Equal(0, Play.Count("DialogGameObject"));
    }

    [Fact]
    public void ScriptControllersSwitchTheViewWhenTheirVariablesSaySo()
    {
        Play.Start("Chapter001");
        InteractableNarrative guide = Scenes.Guide(Vector3.zero);
        RenPyController second = Play.Script(new GameObject("Second"), "Second", "\"Later.\"");
        RenPyController third = Play.Script(new GameObject("Third"), "Third", "\"Much later.\"");
        LudditeScriptController luddite = guide.gameObject.AddComponent<LudditeScriptController>();
        luddite.m_view = guide.m_view;
        luddite.m_key = "guide_talked";
        luddite.m_value = "True";
        luddite.m_controller = second;
        luddite.m_key2 = "guide_done";
        luddite.m_value2 = "True";
        luddite.m_controller2 = third;
        Play.Frames(1);
        Assert.NotEqual(second, guide.m_view.m_controller);

        Static.Vars["guide_talked"] = "True";
        Play.Frames(1);
        Assert.Equal(second, guide.m_view.m_controller);
        Assert.Null(guide.m_song);
        Static.Vars["guide_done"] = "True";
        Play.Frames(1);
        // With both pairs matching, the second pair wins.
        Assert.Equal(third, guide.m_view.m_controller);

        EcstasyScriptController ecstasy = guide.gameObject.AddComponent<EcstasyScriptController>();
        ecstasy.m_view = guide.m_view;
        ecstasy.m_keys = new[] { "ecstasy_met" };
        ecstasy.m_controllers = new[] { second };
        // Clearing both Luddite keys and setting third by hand means only the ecstasy controller
        // can bring second back.
        Static.Vars.Remove("guide_done");
        Static.Vars.Remove("guide_talked");
        guide.m_view.m_controller = third;
        Static.Vars["ecstasy_met"] = "True";
        Play.Frames(1);
        Assert.Equal(second, guide.m_view.m_controller);
        // Only once: a later switch by hand stays.
        guide.m_view.m_controller = third;
        Play.Frames(1);
        Assert.Equal(third, guide.m_view.m_controller);
    }
}
