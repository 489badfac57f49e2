/*
 * Plays three trigger-driven cutscenes in Chapter001 and checks where the camera points, whether
 * the player is locked and what happens once each one ends. The tests use two helpers. Aim
 * measures how far the player's camera is turned from a point. View attaches a subtitle view to an
 * object and gives it a Ren'Py-style script that sets the variables the cutscene waits on. Each
 * test builds its objects and moves the player into a trigger collider or relies on auto-start. It
 * then advances fixed numbers of frames and asserts the state reached by then.
 */
using System.Linq;
using DPek.Raconteur.RenPy.Display;
using UnityEngine;
using Xunit;

public class CutsceneTests
{
    /// <summary>
    /// Gives the angle in degrees between the camera's current rotation and one looking from the
    /// camera straight at the target, so 0 means dead on.
    /// </summary>
    static float Aim(Vector3 target)
    {
        Transform camera = Play.Player.CameraController.transform;
        return Quaternion.Angle(camera.rotation, Quaternion.LookRotation(target - camera.position));
    }

    /// <summary>
    /// The script is loaded under the object's own name, and the view is returned so callers can
    /// set it on a cutscene.
    /// </summary>
    static SubtitleRenPyView View(GameObject go, string script)
    {
        SubtitleRenPyView view = go.AddComponent<SubtitleRenPyView>();
        view.m_display = Play.Script(go, go.name, script);
        return view;
    }

    [Fact]
    public void ACutsceneFocusesEachCueInTurnThenGivesControlBack()
    {
        Play.Start("Chapter001");
        var marks = new[] { new Vector3(5, 3, 5), new Vector3(-5, 0, 5), new Vector3(0, 6, -5) };
        CinematicBars bars = Object.FindObjectOfType<CinematicBars>();
        Play.Build("Cutscene", go =>
        {
            go.transform.position = new Vector3(0, 0, 10);
            go.AddComponent<BoxCollider>().isTrigger = true;
            TriggerCutScene cut = go.AddComponent<TriggerCutScene>();
            // The script's pauses space the cues. cue_a is set after the first two-unit pause and
            // cue_b after the second, and the final pause ends it.
            cut.m_view = View(go, "\"Look.\"\npause 2\n$ cue_a = True\npause 2\n$ cue_b = True\npause 1\n");
            cut.m_player = Play.Player;
            cut.m_focusSpeed = 5;
            cut.m_startingFocus = new GameObject("Start");
            cut.m_startingFocus.transform.position = marks[0];
            cut.m_transitionCues = new[] { "cue_a", "cue_b" };
            cut.m_transitionSpeeds = new[] { 5f, 5f };
            // The focuses skip the starting mark, so focus i pairs with cue i. cue_a turns towards
            // (-5, 0, 5) and cue_b towards (0, 6, -5).
            cut.m_transitionFocuses = marks.Skip(1).Select(m => { var g = new GameObject("Focus"); g.transform.position = m; return g; }).ToArray();
        });
        // The player is moved into the trigger at z = 10, which starts the cutscene on the
        // following frames.
        Play.Player.transform.position = new Vector3(0, 0, 10);
        Play.Frames(90);
        Assert.True(Play.Player.Locked);
        Assert.True(bars.BarsOn);
        Assert.True(Aim(marks[0]) < 2);
        Play.Frames(120);
        // By now cue_a has been set and the camera has turned within 2 degrees of the first
        // transition focus.
        Assert.True(Aim(marks[1]) < 2);
        Play.Frames(120);
        Assert.False(Play.Player.Locked);
        Assert.False(bars.BarsOn);
    }

    [Fact]
    public void ACameraCutsceneRunsItsDialogueThenTitleFadeAndTheWaitingLevel()
    {
        Play.Start("Chapter001");
        Play.Build("Loader", go => go.AddComponent<BackgroundLevelLoader>().level = "MainMenu");
        CutSceneCamera cut = null;
        Play.Build("Opening", go =>
        {
            cut = go.AddComponent<CutSceneCamera>();
            // The script's first line sets opening_camera to "High", the name of the camera node
            // built below, which has m_snap set.
            cut.m_view = View(go, "$ opening_camera = \"High\"\n\"Long ago.\"\npause 1\n");
            cut.m_view.m_autoStart = true;
            cut.startDelay = 0.5f;
            cut.m_camera = Play.Player.CameraController;
            var high = new GameObject("High");
            high.transform.parent = go.transform;
            high.transform.position = new Vector3(0, 10, 0);
            high.AddComponent<CameraNodeObject>().m_target = go.transform;
            high.GetComponent<CameraNodeObject>().m_snap = true;
            cut.m_cameraNodes = go.AddComponent<CameraNodeCollection>();
            go.AddComponent<TitleDrop>().m_text = "Chapter One";
            cut.envokeLevelLoader = cut.fadeOut = true;
            cut.fadeOutColor = Color.black;
            cut.finishDelay = 0.5f;
        });
        Play.Frames(20);
        Assert.True(Play.Player.Locked);
        // With a 0.5 start delay, the dialogue has not started by frame 20, yet the player is
        // already locked.
        Assert.False(cut.m_view.m_display.Running);
        Play.Frames(20);
        // The camera is at the node's position exactly, not near it, because the node snaps.
        Assert.Equal(new Vector3(0, 10, 0), Play.Player.CameraController.transform.position);
        Play.Frames(60);
        // The title text was set as "Chapter One" and is drawn in upper case. The waiting level is
        // not loaded yet.
        Assert.Contains("CHAPTER ONE", Play.Texts);
        Assert.Equal("Chapter001", Application.loadedLevelName);
        Play.Frames(70);
        // After the fade and the 0.5 finish delay, the loader's MainMenu level has been loaded.
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheBridgeGivesWayUnderThePlayer()
    {
        Play.Start("Chapter001");
        GameObject floor = new GameObject("Floor"), floor2 = new GameObject("Floor2"), blocker = new GameObject("Blocker");
        blocker.SetActive(false);
        var plank = GameObject.CreatePrimitive(PrimitiveType.Cube);
        plank.transform.position = new Vector3(0, -1, 20);
        // The plank is held in place with gravity off, all constraints frozen and its collider
        // disabled until the collapse releases it.
        plank.AddComponent<Rigidbody>().useGravity = false;
        plank.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        plank.GetComponent<Collider>().enabled = false;
        plank.AddComponent<BridgePiece>();
        BridgeCutscene collapse = null;
        Play.Build("Collapse", go =>
        {
            go.transform.position = new Vector3(0, 0, 20);
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<AudioSource>();
            collapse = go.AddComponent<BridgeCutscene>();
            collapse.floor = floor;
            collapse.floor2 = floor2;
            collapse.backwardsBlocker = blocker;
            collapse.bridgePieces = new[] { plank };
            collapse.panicFocus = new GameObject("Panic");
            collapse.fallFocus = new GameObject("Below");
            collapse.fallFocus.transform.position = new Vector3(0, -30, 25);
            collapse.focusSpeed = 5;
            collapse.panicDuration = 1;
            collapse.panicSound = Scenes.Clip("Panic", 3);
            collapse.breakNoise = Scenes.Clip("Crack", 3);
        });
        Play.Player.transform.position = new Vector3(0, 0, 20);
        Play.Frames(3);
        Assert.False(floor.activeSelf);
        Assert.True(blocker.activeSelf);
        // A missing component tests false through UnityEngine.Object's bool conversion, so this
        // checks that the BridgePiece was removed.
        Assert.False(plank.GetComponent<BridgePiece>());
        Assert.True(plank.GetComponent<Rigidbody>().useGravity);
        Assert.Equal("Panic", collapse.GetComponent<AudioSource>().clip.name);
        // The panic phase plays its sound but leaves the player free. Locking comes later, with
        // the crack.
        Assert.False(Play.Player.Locked);
        Play.Frames(60);

        // The plank started at y = -1, so being below -2 shows it has fallen under gravity despite
        // the FreezeAll set earlier.
        Assert.True(plank.transform.position.y < -2);
        Assert.True(Play.Player.Locked);
        Assert.False(floor2.activeSelf);
        Assert.Equal("Crack", collapse.GetComponent<AudioSource>().clip.name);
        Play.Frames(60);
        // A looser 5 degree tolerance is used for the camera turning towards the fall focus far
        // below.
        Assert.True(Aim(collapse.fallFocus.transform.position) < 5);
    }
}
