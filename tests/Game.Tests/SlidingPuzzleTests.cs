/*
 * Builds an arcade puzzle and a temple puzzle out of cubes in the first chapter and plays each one
 * through the Play harness. Each puzzle gets pieces, trigger boxes that act as ends, edges or
 * blocks, and a usable switch that focuses the camera on the puzzle. The switch starts its puzzle
 * and locks the player only once a story variable reads True. The tests then move the piece under
 * control with the Horizontal and Vertical axes and hand control to the other piece. They check
 * success counts, colours, sounds, blocks and animations, and that the player is unlocked when the
 * puzzle is solved.
 */
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class SlidingPuzzleTests
{
    /// <summary>
    /// Wraps Play.Cube and sets whether the cube's collider is a trigger. The same call makes both
    /// the solid pieces and the trigger volumes that stop or score them.
    /// </summary>
    static GameObject Box(string name, Vector3 position, bool trigger, Transform parent = null)
    {
        GameObject box = Play.Cube(name, position, parent);
        box.GetComponent<Collider>().isTrigger = trigger;
        return box;
    }

    [Fact]
    public void ArcadePiecesCountAtTheirGoalEndAndUncountWhenTheyLeave()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        ArcadePuzzleController arcade = null;
        Play.Build("Arcade", go =>
        {
            arcade = go.AddComponent<ArcadePuzzleController>();
            arcade.m_animator = go.AddComponent<Animator>();
            // The animator starts disabled, so its being enabled later can be checked as the sign
            // of a solved puzzle.
            arcade.m_animator.enabled = false;
            arcade.m_successSound = Scenes.Clip("Win");
            arcade.m_puzzlePieces = new ArcadePuzzlePiece[2];
            for (int i = 0; i < 2; i++)
            {
                // Sliders stand 3 units apart in height and 20 units ahead. Each has end triggers
                // 2 units to either side and lights 5 units to either side and 5 further back.
                GameObject slider = Box("Slider" + i, new Vector3(0, i * 3, 20), false, go.transform);
                // In Unity, trigger events need a rigidbody on one of the two colliders. A
                // kinematic one lets the slider be moved by script without physics pushing it.
                slider.AddComponent<Rigidbody>().isKinematic = true;
                ArcadePuzzlePiece piece = slider.AddComponent<ArcadePuzzlePiece>();
                piece.m_controller = arcade;
                // Only piece 0 scores at its right end. In the holds below, -1 on Horizontal
                // carries piece 0 to its right end, and +1 carries piece 1 to the end that solves
                // the puzzle.
                piece.m_rightComplete = i == 0;
                piece.m_leftSwitchItems = new[] { Box("LeftLight" + i, new Vector3(-5, i * 3, 25), false) };
                piece.m_rightSwitchItems = new[] { Box("RightLight" + i, new Vector3(5, i * 3, 25), false) };
                Box("RightEnd" + i, new Vector3(2, i * 3, 20), true);
                Box("LeftEnd" + i, new Vector3(-2, i * 3, 20), true);
                arcade.m_puzzlePieces[i] = piece;
            }
        });
        ArcadePuzzleSwitch cabinet = Play.Usable<ArcadePuzzleSwitch>("Cabinet", new Vector3(0, 0.5f, 2), s =>
        {
            s.puzzle = arcade;
            s.m_soundEffect = Scenes.Clip("Coin");
            s.m_focus = arcade.gameObject;
            s.m_focusAngle = new GameObject("Angle");
            s.m_focusSpeed = 2;
        });
        ArcadePuzzlePiece first = arcade.m_puzzlePieces[0], second = arcade.m_puzzlePieces[1];
        // While the talk variable is False, Fire1 at the cabinet leaves the player free. After it
        // is set True, the next press locks the player and starts the puzzle.
        Static.Vars["ecstasy_talked"] = "False";
        // As after a start before the level was loaded again.
        Static.Vars["ecstasy3"] = "off";
        Play.Frames(2);
        Play.Press("Fire1");
        Assert.False(Play.Player.Locked);

        Static.Vars["ecstasy_talked"] = "True";
        Play.Press("Fire1");
        Assert.True(Play.Player.Locked);
        Play.Frames(185);
        // After the start the puzzle is active, its state variable reads on and the first piece is
        // tinted yellow.
        Assert.True(arcade.Active);
        Assert.Equal("on", Static.Vars["ecstasy3"]);
        Assert.Equal(Color.yellow, first.GetComponent<Renderer>().material.color);

        // Right is the first piece's goal end: there it counts, and leaving uncounts it.
        Play.Hold("Horizontal", -1, 90);
        // Reaching the goal end counts one success, sets m_rightMax and turns the right light
        // green.
        Assert.Equal(1, arcade.m_successPieces);
        Assert.True(first.m_rightMax);
        Assert.Equal(Color.green, first.m_rightSwitchItems[0].GetComponent<Renderer>().material.color);
        // Thirty frames the other way take the piece off its end trigger and drop the count to 0.
        // Sixty frames back raise it to 1 again, so the count follows the piece in and out rather
        // than latching.
        Play.Hold("Horizontal", 1, 30);
        Assert.Equal(0, arcade.m_successPieces);
        Play.Hold("Horizontal", -1, 60);
        Assert.Equal(1, arcade.m_successPieces);

        // The two actions run on the two frames: E goes down, then up, making one press that moves
        // control from piece 0 to piece 1.
        Play.Frames(2, () => Input.SetKey(KeyCode.E, true), () => Input.SetKey(KeyCode.E, false));
        Play.Frames(20);
        Assert.True(second.m_active);
        Assert.False(first.m_active);
        Play.Hold("Horizontal", 1, 90);
        // Piece 1 reaching its end with piece 0 still counted enables the animator and ends the
        // puzzle. The player is unlocked only some 370 frames later.
        Assert.True(arcade.m_animator.enabled);
        Assert.False(arcade.Active);
        Play.Frames(370);
        Assert.False(Play.Player.Locked);
    }

    [Fact]
    public void TemplePiecesStopAtEdgesAndBlocksAndLeaveWhenSolved()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        TemplePuzzleController temple = null;
        var blocks = new GameObject[2];
        Play.Build("Temple", go =>
        {
            // The temple sits 10 units behind the start with a trigger collider. Moving the player
            // into it at the end fades the song.
            go.transform.position = new Vector3(0, 0, -10);
            go.AddComponent<BoxCollider>().isTrigger = true;
            temple = go.AddComponent<TemplePuzzleController>();
            temple.m_successSound = Scenes.Clip("Chime");
            temple.m_puzzlePieces = new TemplePuzzlePiece[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject tile = Box("Tile" + i, new Vector3(0, i * 4, 20), false);
                tile.AddComponent<Rigidbody>().isKinematic = true;
                tile.AddComponent<AudioSource>().clip = Scenes.Clip("Song", 60);
                GameObject helper = new GameObject("Helper" + i);
                helper.transform.parent = tile.transform;
                helper.transform.localPosition = Vector3.zero;
                // If the cubes are of unit size, this 0.6 sphere meets a neighbouring cube 1.1
                // units from the tile's centre. The right edge at 2.5 then stops the tile near
                // 1.4, and the block at -2.5 near -1.4, which fits the ranges checked below.
                helper.AddComponent<SphereCollider>().radius = 0.6f;
                helper.GetComponent<Collider>().isTrigger = true;
                helper.AddComponent<TemplePuzzlePieceHelper>();
                TemplePuzzlePiece piece = tile.AddComponent<TemplePuzzlePiece>();
                piece.m_controller = temple;
                piece.m_startTransform = tile.transform;
                // Each slot is an invisible trigger 2.5 units above its tile. Reaching it solves
                // that tile and plays the slot's animation.
                GameObject slot = Box("Slot" + i, new Vector3(0, i * 4 + 2.5f, 20), true);
                slot.AddComponent<Animation>();
                slot.GetComponent<MeshRenderer>().enabled = false;
                piece.m_desiredTransform = slot.transform;
                // Each tile's block sits 2.5 to its left. Block 1 is switched off once tile 1 is
                // solved.
                blocks[i] = Box("Block" + i, new Vector3(-2.5f, i * 4, 20), true);
                piece.m_block = blocks[i];
                // This extra block is for tile 0 only, up and to the left. Moving up from its left
                // stop, the tile meets it and sets m_topMax. After the tile steps back down, the
                // block at its left must still hold it in place.
                if (i == 0) Box("BlockAbove", new Vector3(-1.4f, 1.4f, 20), true);
                Box("RightEdge" + i, new Vector3(2.5f, i * 4, 20), true);
                temple.m_puzzlePieces[i] = piece;
            }
        });
        TemplePuzzleSwitch altar = Play.Usable<TemplePuzzleSwitch>("Altar", new Vector3(0, 0.5f, 2), s =>
        {
            s.puzzle = temple;
            s.m_animator = s.gameObject.AddComponent<Animator>();
            s.m_soundEffect = Scenes.Clip("Stone");
            s.m_focus = temple.gameObject;
            s.m_focusAngle = new GameObject("Angle");
            s.m_focusSpeed = 2;
        });
        TemplePuzzlePiece first = temple.m_puzzlePieces[0], second = temple.m_puzzlePieces[1];
        // As with the arcade, the altar acts only once luddite_started is True. The luddite2
        // variable starts off and reads on once the puzzle has begun.
        Static.Vars["luddite_started"] = "False";
        Static.Vars["luddite2"] = "off";
        Play.Frames(2);
        Play.Press("Fire1");
        Assert.False(Play.Player.Locked);
        Static.Vars["luddite_started"] = "True";
        Play.Press("Fire1");
        Play.Frames(185);
        Assert.True(temple.Active);
        Assert.Equal("on", Static.Vars["luddite2"]);
        // The active tile's song is already playing when the puzzle starts.
        Assert.True(first.GetComponent<AudioSource>().isPlaying);

        // The edge on the right and the block on the left stop the tile.
        Play.Hold("Horizontal", 1, 90);
        Assert.True(first.m_rightMax);
        Assert.InRange(first.transform.position.x, 1.4f, 1.6f);
        Play.Hold("Horizontal", -1, 120);
        Assert.True(first.m_leftMax);
        Assert.InRange(first.transform.position.x, -1.5f, -1.3f);
        // Leaving a second block that it touched, the block on the left still stops it.
        Play.Hold("Vertical", 1, 30);
        Assert.True(first.m_topMax);
        Play.Hold("Vertical", -1, 10);
        Play.Hold("Horizontal", -1, 30);
        Assert.InRange(first.transform.position.x, -1.5f, -1.3f);

        // Fire1 hands the axes to the other tile; on its slot a tile is solved and leaves.
        Play.Frames(2, () => Input.SetButton("Fire1", true), () => Input.SetButton("Fire1", false));
        Play.Frames(20);
        Assert.True(second.m_active);
        Play.Hold("Vertical", 1, 60);
        Assert.False(blocks[1].activeSelf);
        // Solving tile 1 disables its block and plays its slot animation exactly once. Sixty
        // frames later control is back on tile 0.
        Assert.Single(second.m_desiredTransform.GetComponent<Animation>().Played);
        Play.Frames(60);
        Assert.True(first.m_active);
        // Holding right and then up brings tile 0 onto its slot, which ends the puzzle and unlocks
        // the player.
        Play.Hold("Horizontal", 1, 60);
        Play.Hold("Vertical", 1, 60);
        Assert.False(temple.Active);
        Assert.False(Play.Player.Locked);

        // Walking out through the temple's trigger fades the song.
        Play.Player.transform.position = temple.transform.position;
        Play.Frames(200);
        Assert.Equal(0, first.GetComponent<AudioSource>().volume, 2);
        // After 200 frames in the temple's trigger, the song is silent and the piece component is
        // disabled.
        Assert.False(first.enabled);
    }
}
