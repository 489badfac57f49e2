/*
 * Drives Chapter001 frame by frame to check two behaviours. Walking makes the main camera and a
 * hand bob, locking the player freezes both, and unlocking resets the head. Glove hands drop while
 * hidden and rise and glow when shown, and the pieces that show follow the glove_level variable.
 * Each test starts the scene, adds its objects through a Play.Build callback, then alternates
 * Play.Frames with assertions. So the checks depend on how many frames pass between them.
 */
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class BobbingTests
{
    [Fact]
    public void HeadAndHandBobWhileMovingAndRestOtherwise()
    {
        Play.Start("Chapter001");
        Transform head = Camera.main.transform;
        HandBobbingController hand = null;
        Play.Build("Hand", go =>
        {
            go.transform.localPosition = new Vector3(0.3f, -0.2f, 0);
            hand = go.AddComponent<HandBobbingController>();
            // The controller is built disabled. The next assertion then shows that the running
            // scene switches it on within two frames.
            hand.enabled = false;
        });
        Play.Frames(2);
        Assert.True(hand.enabled);

        // Ten frames with the vertical axis at 1, so the player walks forward and both head and
        // hand should move off their rest positions.
        Play.Frames(10, () => Input.SetAxis("Vertical", 1));
        Assert.NotEqual(0, head.localPosition.y);
        Assert.NotEqual(new Vector3(0.3f, -0.2f, 0), hand.transform.localPosition);
        // The hand may bob, but it never dips below its built height of -0.2.
        Assert.True(hand.transform.localPosition.y >= -0.2f);

        // Freeze point: both positions are taken right after locking, and they must survive ten
        // frames even though the axis is also set back to 0.
        Play.Player.Locked = true;
        Vector3 lockedHand = hand.transform.localPosition;
        float lockedHead = head.localPosition.y;
        Play.Frames(10, null, () => Input.SetAxis("Vertical", 0));
        Assert.Equal(lockedHand, hand.transform.localPosition);
        Assert.Equal(lockedHead, head.localPosition.y);

        // One frame after unlocking, with no input, the head height must be exactly 0. So the bob
        // is reset at once rather than eased back.
        Play.Player.Locked = false;
        Play.Frames(1);
        Assert.Equal(0, head.localPosition.y);
    }

    [Fact]
    public void GlovesLowerWhenHiddenAndShowTheirLevel()
    {
        Play.Start("Chapter001");
        // Four renderers on the right hand, paired by the level controller below. The third level
        // is a separate object that is switched on and off rather than a renderer.
        SkinnedMeshRenderer[] pieces = new SkinnedMeshRenderer[4];
        GameObject third = new GameObject("Third");
        GloveController gloves = null;
        Play.Build("Gloves", go =>
        {
            var right = new GameObject("Right");
            right.transform.parent = go.transform;
            right.transform.localPosition = new Vector3(0.3f, -0.2f, 0.5f);
            for (int i = 0; i < 4; i++) pieces[i] = right.AddComponent<SkinnedMeshRenderer>();
            var glow = new GameObject("Glow");
            glow.transform.parent = right.transform;
            // The glow's renderer starts on a shared material. The _Inner check later reads it
            // through material, which in the stub makes the renderer's own copy.
            glow.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            glow.AddComponent<GlovePulse>();
            GlovePieceController level = go.AddComponent<GlovePieceController>();
            level.m_pieceOne = new[] { pieces[0], pieces[1] };
            level.m_pieceTwo = new[] { pieces[2], pieces[3] };
            level.m_pieceThree = third;
            gloves = go.AddComponent<GloveController>();
            gloves.m_rightHand = right;
        });
        Transform hand = gloves.m_rightHand.transform;
        Play.Frames(1);
        // Hidden on the first frame, the hand sits 0.5 below and 0.2 behind where it was built, at
        // (0.3, -0.2, 0.5).
        Assert.Equal(new Vector3(0.3f, -0.7f, 0.3f), hand.localPosition);

        gloves.HideRight = false;
        // Three hundred frames give the hand time to travel back within 0.01 of its built position
        // once shown.
        Play.Frames(300);
        Assert.True(Vector3.Distance(new Vector3(0.3f, -0.2f, 0.5f), hand.localPosition) < 0.01f);
        Assert.Equal(1f, GameObject.Find("Glow").GetComponent<MeshRenderer>().material.GetFloat("_Inner"));

        // Level 1 shows only the first pair. Level 3 adds the second pair and the third object.
        // Level 2, set last, checks that the third object is switched off again.
        Static.Vars["glove_level"] = "GloveLevel1";
        Play.Frames(1);
        Assert.True(pieces[0].enabled && !pieces[2].enabled && !third.activeSelf);
        Static.Vars["glove_level"] = "GloveLevel3";
        Play.Frames(1);
        Assert.True(pieces[0].enabled && pieces[3].enabled && third.activeSelf);
        Static.Vars["glove_level"] = "GloveLevel2";
        Play.Frames(1);
        Assert.True(pieces[1].enabled && pieces[2].enabled && !third.activeSelf);
    }
}
