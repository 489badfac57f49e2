/*
 * Plays the ring and bridge puzzles through player input. A switch on the puzzle starts it, then
 * axes and Fire1 choose and turn rings or push planks. The tests check selection colours, solved
 * states, dialogue order, player locking and speed mode. Nudge gives one short axis press followed
 * by a wait for the move to finish, and HoldUntil keeps an axis held until a condition is met.
 * Displays supplies numbered dialogues that each run one line and then pause three seconds.
 * Puzzles are built with Play.Build, so their fields are set before they wake.
 */
using System.Linq;
using DPek.Raconteur.RenPy.Display;
using UnityEngine;
using Xunit;

public class RingAndBridgeTests
{
    static void Nudge(string axis, float value, int wait)
    {
        // Two frames held make one press; the wait lets the turn or move complete before the next
        // input.
        Play.Hold(axis, value, 2);
        Play.Frames(wait);
    }

    /// <summary>Holds the axis as a player would, letting go once the condition is met.</summary>
    static void HoldUntil(string axis, float value, System.Func<bool> done)
    {
        // The condition is checked before each frame, so the hold stops on the frame it is met. It
        // is capped at 300 frames, 5 s, after which the axis is released and the test fails if the
        // condition never held.
        for (int i = 0; i < 300 && !done(); i++) Play.Frames(1, () => Input.SetAxis(axis, value));
        Input.SetAxis(axis, 0);
        Assert.True(done());
    }

    static RenPyController[] Displays(int count)
    {
        // Each dialogue gets its own object and a 3-second pause after its line, so Running stays
        // true for a while after it starts.
        return Enumerable.Range(0, count).Select(i => Play.Script(new GameObject("Talk" + i), "Talk" + i, "\"Line " + i + ".\"\npause 3")).ToArray();
    }

    /// <summary>The switch the player uses, on a child of the puzzle object.</summary>
    static InteractableSwitch Switch(GameObject puzzle)
    {
        // The switch is a usable box half a unit up and two units ahead on z, set up as a puzzle
        // switch with a fixing variable name, a click sound and a screen object.
        InteractableSwitch lever = Play.Usable<InteractableSwitch>("Switch", new Vector3(0, 0.5f, 2), s =>
        {
            s.m_puzzle = true;
            s.m_fixingVariable = "switch_fixed";
            s.m_soundEffect = Scenes.Clip("Click");
            s.m_screen = new GameObject("Screen");
        });
        // Parented after Usable's Build has activated it, so the switch is already awake when it
        // joins the puzzle.
        lever.transform.parent = puzzle.transform;
        return lever;
    }

    [Fact]
    public void TheRingsAreSolvedOnlyAtZeroOrEightSteps()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        TutorialPuzzleController rings = null;
        Play.Build("TutorialPuzzle", go =>
        {
            go.AddComponent<AudioSource>().clip = Scenes.Clip("Crank", 2);
            go.GetComponent<AudioSource>().playOnAwake = false;
            rings = go.AddComponent<TutorialPuzzleController>();
            rings.m_topPiece = Play.Cube("Top", new Vector3(0, 3, 6), go.transform);
            rings.m_middlePiece = Play.Cube("Middle", new Vector3(0, 2, 6), go.transform);
            rings.m_bottomPiece = Play.Cube("Bottom", new Vector3(0, 1, 6), go.transform);
            rings.m_correctPieceSound = Scenes.Clip("Correct");
            rings.m_successSound = Scenes.Clip("Success");
            rings.m_doorAnimator = new GameObject("Door").AddComponent<Animator>();
            rings.m_doorAnimator.enabled = false;
            rings.m_displays = Displays(3);
            rings.focus = rings.m_middlePiece;
            rings.focusSpeed = 2;
            rings.m_optionalDialog = new GameObject("Hint");
            rings.m_view = go.AddComponent<SubtitleRenPyView>();
            // The subtitle view starts on the first dialogue, so its line is drawn.
            rings.m_view.m_display = rings.m_displays[0];
        });
        Switch(rings.gameObject);
        Play.Frames(2);
        // Using the switch locks the player, activates the puzzle and starts the first dialogue at
        // once. After 320 more frames the top ring is selected and shown yellow.
        Play.Press("Fire1");
        Assert.True(Play.Player.Locked);
        Assert.True(rings.Active);
        Assert.True(rings.m_displays[0].Running);
        Play.Frames(320);
        Assert.Equal(Color.yellow, rings.m_topPiece.GetComponent<Renderer>().material.color);

        // Fire1 held moves down one ring only.
        Play.Frames(10, () => Input.SetButton("Fire1", true), () => Input.SetButton("Fire1", false));
        Play.Frames(5);
        Assert.Equal(Color.yellow, rings.m_middlePiece.GetComponent<Renderer>().material.color);
        Assert.NotEqual(Color.yellow, rings.m_bottomPiece.GetComponent<Renderer>().material.color);
        // Vertical up returns the selection to the top ring before it is turned.
        Nudge("Vertical", 1, 5);

        // Top starts two steps right: two turns left solve it; the second dialogue starts.
        Nudge("Horizontal", -1, 45);
        // The first left turn starts the second dialogue and leaves the top ring at 45 degrees
        // about z, not yet solved.
        Assert.True(rings.m_displays[1].Running);
        Assert.Equal(45, rings.m_topPiece.transform.eulerAngles.z, 1);
        Assert.NotEqual(Color.cyan, rings.m_topPiece.GetComponent<Renderer>().material.color);
        Play.Frames(7 * 60);
        Nudge("Horizontal", -1, 45);
        // The solving turn colours the ring cyan and plays the Correct clip through a one-shot
        // audio object.
        Assert.Equal(Color.cyan, rings.m_topPiece.GetComponent<Renderer>().material.color);
        Assert.Equal("Correct", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);

        // Middle starts four steps left: four more right make -8, which counts too.
        Nudge("Vertical", -1, 5);
        Assert.Equal(Color.yellow, rings.m_middlePiece.GetComponent<Renderer>().material.color);
        // The Triggers nudges leave the middle ring unsolved; the five right turns that follow
        // solve it.
        for (int i = 0; i < 3; i++) Nudge("Triggers", -1, 45);
        Assert.NotEqual(Color.cyan, rings.m_middlePiece.GetComponent<Renderer>().material.color);
        for (int i = 0; i < 5; i++) Nudge("Horizontal", 1, 45);
        Assert.Equal(Color.cyan, rings.m_middlePiece.GetComponent<Renderer>().material.color);

        // Bottom: Fire1 moves down too; three right turns solve the last ring.
        Play.Frames(2, () => Input.SetButton("Fire1", true), () => Input.SetButton("Fire1", false));
        Play.Frames(5);
        for (int i = 0; i < 3; i++) Nudge("Horizontal", 1, 45);
        // Solving the last ring ends the puzzle: the player is unlocked, the door animator enabled
        // and the hint object hidden. The third dialogue is running 130 frames later.
        Assert.False(rings.Active);
        Assert.False(Play.Player.Locked);
        Assert.True(rings.m_doorAnimator.enabled);
        Assert.False(rings.m_optionalDialog.activeSelf);
        Play.Frames(130);
        Assert.True(rings.m_displays[2].Running);
    }

    [Fact]
    public void BridgePiecesSnapOnTheirTargetAndResetOnTheBounds()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        BridgePuzzleController bridge = null;
        // The collapse cutscene starts inactive; its activation is what the final hold waits for.
        var cutscene = new GameObject("Collapse");
        cutscene.SetActive(false);
        Play.Build("Bridge", go =>
        {
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.transform.position = new Vector3(0, -20, 0);
            bridge = go.AddComponent<BridgePuzzleController>();
            bridge.bridgeCutscene = cutscene;
            bridge.m_displays = Displays(2);
            bridge.m_view = go.AddComponent<SubtitleRenPyView>();
            bridge.m_view.m_display = Play.Script(new GameObject("Intro"), "Intro", "\"Push the planks.\"\npause 13");
            bridge.focusPosition = new GameObject("Overlook").transform;
            bridge.focusPosition.position = new Vector3(11, 5, -5);
            bridge.focus = go;
            bridge.focusSpeed = 2;
            bridge.m_puzzlePieces = new BridgePiece[2];
            for (int i = 0; i < 2; i++)
            {
                // Planks sit at x 10 and 13. Each has its start at its own position, its goal four
                // units ahead on z, a target trigger 3.5 units ahead and a bounds trigger three
                // units behind.
                GameObject plank = Play.Cube("Plank" + i, new Vector3(i * 3 + 10, 0, 0), go.transform);
                // With gravity off, the plank keeps its height and moves only when pushed.
                plank.AddComponent<Rigidbody>().useGravity = false;
                BridgePiece piece = plank.AddComponent<BridgePiece>();
                piece.m_controller = bridge;
                piece.m_startTransform = new GameObject("Start" + i).transform;
                piece.m_startTransform.position = plank.transform.position;
                piece.m_desiredTransform = new GameObject("Goal" + i).transform;
                piece.m_desiredTransform.position = plank.transform.position + new Vector3(0, 0, 4);
                GameObject target = Play.Cube("Target" + i, plank.transform.position + new Vector3(0, 0, 3.5f));
                target.tag = "target";
                target.GetComponent<Collider>().isTrigger = true;
                GameObject bounds = Play.Cube("Bounds" + i, plank.transform.position + new Vector3(0, 0, -3));
                bounds.tag = "bounds";
                bounds.GetComponent<Collider>().isTrigger = true;
                bridge.m_puzzlePieces[i] = piece;
            }
        });
        Switch(bridge.gameObject);
        Play.Frames(2);
        Play.Press("Fire1");
        Assert.True(Play.Player.Locked);
        // The intro dialogue pauses for 13 s, and five frames after that the first plank is
        // expected to be active.
        Play.Frames(13 * 60 + 5);
        BridgePiece first = bridge.m_puzzlePieces[0], second = bridge.m_puzzlePieces[1];
        Assert.True(first.m_active);

        // Pushed back onto the bounds, the plank returns to its start.
        HoldUntil("Horizontal", -1, () => !first.m_active);
        Play.Frames(5);
        // Five frames after the release, the plank is exactly at its start position.
        Assert.Equal(first.m_startTransform.position, first.transform.position);

        // Pushed onto its target it snaps to its place and counts.
        HoldUntil("Horizontal", 1, () => bridge.m_successPieces == 1);
        Play.Frames(5);
        // The snap is exact: the plank sits on its goal, not on the target cube half a unit short
        // of it.
        Assert.Equal(first.m_desiredTransform.position, first.transform.position);
        Assert.Equal(1, bridge.m_successPieces);

        // Fire1 held steps back once; the vertical axis steps up.
        Play.Frames(20, () => Input.SetButton("Fire1", true), () => Input.SetButton("Fire1", false));
        Play.Frames(20);
        Assert.True(second.m_active);
        Nudge("Vertical", 1, 20);
        Nudge("Vertical", 1, 20);
        Assert.True(second.m_active);
        // Pushing the second plank home activates the cutscene and starts the first dialogue.
        HoldUntil("Horizontal", 1, () => cutscene.activeSelf);
        Assert.True(bridge.m_displays[0].Running);
        // About 4.7 s later the player is free at SLOW speed, and 5 s after that the speed mode is
        // WALK.
        Play.Frames(280);
        Assert.False(Play.Player.Locked);
        Assert.Equal(PlayerController.SpeedMode.SLOW, Play.Player.TargetSpeedMode);
        Play.Frames(300);
        Assert.Equal(PlayerController.SpeedMode.WALK, Play.Player.TargetSpeedMode);
    }
}
