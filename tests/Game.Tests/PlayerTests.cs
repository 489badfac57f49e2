/*
 * Checks the player's movement and camera against fixed numbers. These cover top speeds per speed
 * mode, sprinting, stopping and locking, camera pitch limits and follow offset, and cursor
 * locking. They also cover the crosshair, focus states, the cinematic bars and the fade cover.
 * Each test starts a fresh Chapter001 and reads the live player through Play.Player. Speeds are
 * compared after rounding, to one decimal for walking and three for stopping.
 */
using System;
using System.Linq;
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Both helpers look the player up again on every read, so they always see the current run's
    /// player.
    /// </summary>
    static CameraController CameraController { get { return Play.Player.CameraController; } }
    static Vector3 Velocity { get { return Play.Player.GetComponent<Rigidbody>().velocity; } }

    [Fact]
    public void WalkingFollowsTheCameraUpToTheSpeedModesTopSpeed()
    {
        Play.Start("Chapter001");
        // Five seconds held with the camera untouched should bring the body to its walk top speed
        // of 1.7, straight along +z, having covered more than five units.
        Play.Hold("Vertical", 1, 300);
        Assert.Equal(1.7f, Velocity.magnitude, 1);
        Assert.True(Velocity.z > 0 && Mathf.Abs(Velocity.x) < 0.01f);
        Assert.True(Play.Player.transform.position.z > 5);

        // Sprint is half as fast again; friction stops the body once the keys are let go.
        Play.Frames(300, () => { Input.SetAxis("Vertical", 1); Input.SetButton("Sprint", true); }, () => { Input.SetAxis("Vertical", 0); Input.SetButton("Sprint", false); });
        // 2.55 is 1.7 times 1.5. The 30 frames after release must bring the speed to zero within
        // three decimals.
        Assert.Equal(2.55f, Velocity.magnitude, 1);
        Play.Frames(30);
        Assert.Equal(0, Velocity.magnitude, 3);

        // Facing right, forward is +x.
        Play.Hold("Camera X", 1, 30);
        Play.Hold("Vertical", 1, 60);
        Assert.True(Velocity.x > 1 && Mathf.Abs(Velocity.z) < 0.01f);

        Play.Player.Locked = true;
        // These 30 frames let the body stop first, so any speed measured after the locked walk
        // would come from input.
        Play.Frames(30);
        Play.Hold("Vertical", 1, 30);
        Assert.Equal(0, Velocity.magnitude, 3);
    }

    [Fact]
    public void SpeedModesCapTheSpeed()
    {
        Play.Start("Chapter001");
        Play.Player.TargetSpeedMode = PlayerController.SpeedMode.SLOW;
        // LeftShift is pressed here and released only after the debug-mode frame below, so all
        // three readings are taken with it held.
        Play.Frames(1, () => Input.SetKey(KeyCode.LeftShift, true));
        // SLOW caps at 1.5 even with shift held, while INJURED gives 2.4 and debug mode 18 under
        // the same key.
        Assert.Equal(1.5f, Play.Player.TargetMaxSpeed);
        Play.Player.TargetSpeedMode = PlayerController.SpeedMode.INJURED;
        Play.Frames(1);
        Assert.Equal(2.4f, Play.Player.TargetMaxSpeed, 3);
        Static.DebugMode = true;
        Play.Frames(1, null, () => Input.SetKey(KeyCode.LeftShift, false));
        Assert.Equal(18f, Play.Player.TargetMaxSpeed, 3);
        Static.DebugMode = false;

        // Healing switches to running once.
        PlayerSpeedUp speedUp = Play.Build("Healer", go => go.AddComponent<PlayerSpeedUp>().m_player = Play.Player).GetComponent<PlayerSpeedUp>();
        // Start cleared Static.Vars, so on this frame the healer finds no flag and INJURED stays.
        Play.Frames(1);
        Assert.Equal(PlayerController.SpeedMode.INJURED, Play.Player.TargetSpeedMode);
        Static.Vars["player_healed"] = "True";
        Play.Frames(1);
        // Setting player_healed to True switches to RUN, and the healer writes the flag back to
        // False. RUN without shift caps at 3.
        Assert.Equal(PlayerController.SpeedMode.RUN, Play.Player.TargetSpeedMode);
        Assert.Equal("False", Static.Vars["player_healed"]);
        Assert.Equal(3f, Play.Player.TargetMaxSpeed);
    }

    [Fact]
    public void TheCameraTurnsWithinItsLimitsAndFollowsThePlayer()
    {
        Play.Start("Chapter001");
        Transform camera = CameraController.transform;
        // The camera follows the player, and is expected half a unit above this point.
        Play.Player.transform.position = new Vector3(2, 1, 0);
        Play.Hold("Camera Y", -1, 60);
        // Held down for a second, the pitch stops at 89. Held up for two seconds, it stops at 271,
        // which is -89 wrapped, so pitch stays within 89 degrees of level.
        Assert.Equal(89, camera.localEulerAngles.x, 2);
        Play.Hold("Camera Y", 1, 120);
        Assert.Equal(271, camera.localEulerAngles.x, 2);
        Play.Hold("Camera X", -1, 10);
        // Ten frames left from the starting yaw end at 330, 30 degrees to the left.
        Assert.Equal(330, camera.localEulerAngles.y, 2);
        Assert.Equal(new Vector3(2, 1.5f, 0), camera.position);

        // While the player is free it keeps the cursor locked; locked, Escape frees it.
        Play.Player.Locked = true;
        // While locked, Escape frees the cursor and the Z key locks it again. Once unlocked with
        // CursorLocked cleared, the next frame leaves the cursor free.
        Play.Frames(1, () => Input.SetKey(KeyCode.Escape, true), () => Input.SetKey(KeyCode.Escape, false));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play.Frames(1, () => Input.SetKey(KeyCode.Z, true), () => Input.SetKey(KeyCode.Z, false));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play.Player.Locked = false;
        Play.Player.CursorLocked = false;
        Play.Frames(1);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        Assert.Contains(Engine.Drawn, d => d.Texture != null && d.Texture.name == "Crosshair");
        // A focus state hides the crosshair from the next frame, and SetState rejects null with
        // ArgumentNullException.
        CameraController.SetState(new CameraFocusState(new CameraNode()));
        Play.Frames(1);
        Assert.DoesNotContain(Engine.Drawn, d => d.Texture != null && d.Texture.name == "Crosshair");
        Assert.Throws<ArgumentNullException>(() => CameraController.SetState(null));
    }

    [Fact]
    public void FocusTurnsAndMovesTheCameraAndTheBarsAndFadeRunTheirTime()
    {
        Play.Start("Chapter001");
        Transform camera = CameraController.transform;
        // The camera should end at Move and look toward Focus, which lies (10, -1.5, 0) away from
        // Move. Speeds of 2 are expected to get it there within the 300 frames.
        var node = new CameraNode { Focus = new Vector3(10, 0.5f, 0), Move = new Vector3(0, 2, 0), FocusSpeed = 2, MoveSpeed = 2 };
        CameraController.SetState(new CameraFocusState(node));
        // The right glove is hidden as soon as the state is set, before any frame runs.
        Assert.True(Play.Player.GloveController.HideRight);
        Play.Frames(1);
        Assert.True(camera.position.y > 0.5f && camera.position.y < 1f);
        Play.Frames(300);
        Assert.True(Vector3.Distance(new Vector3(0, 2, 0), camera.position) < 0.01f);
        Assert.True(Quaternion.Angle(Quaternion.LookRotation(new Vector3(10, -1.5f, 0)), camera.rotation) < 0.5f);

        // A snapping first-person focus follows the player within the frame.
        CameraController.SetState(new CameraFocusState(new CameraNode { Focus = Vector3.zero, Snap = true }, true, Play.Player));
        Play.Player.transform.position = new Vector3(0, 0, 4);
        Play.Frames(1);
        // In the same frame, the camera sits half a unit above the player's new position.
        Assert.Equal(new Vector3(0, 0.5f, 4), camera.position);
        // It aims from where the frame began, so it faces the focus a frame later.
        Play.Frames(1);
        // From (0, 0.5, 4), the focus at the origin lies toward -z, which is a yaw of 180.
        Assert.Equal(180, camera.eulerAngles.y, 1);

        // Bars slide in over 0.75 s and out again; each is a quarter of the screen.
        CinematicBars bars = UnityEngine.Object.FindObjectOfType<CinematicBars>();
        // At 60 frames a second, 0.75 s is 45 frames. After 20 frames the top bar is partway in,
        // and after 50 it is 270 high, a quarter of 1080. Fifty frames after switching off, it is
        // gone.
        CameraController.CinematicBars = true;
        Play.Frames(20);
        // The first textured drawing is taken to be the top bar.
        Rect top = Engine.Drawn.First(d => d.Texture != null).Rect;
        Assert.True(top.yMax > 0 && top.yMax < 270);
        Play.Frames(30);
        Assert.Equal(270, Engine.Drawn.First(d => d.Texture != null).Rect.yMax);
        CameraController.CinematicBars = false;
        Play.Frames(50);
        Assert.Equal(0, Engine.Drawn.First(d => d.Texture != null).Rect.yMax);

        // The fade cover holds for its wait, then clears.
        CameraFadeIn fade = Play.Build("Fade", go => { CameraFadeIn f = go.AddComponent<CameraFadeIn>(); f.color = Color.black; f.waitTime = 1; f.transitionTime = 1; }).GetComponent<CameraFadeIn>();
        Play.Frames(50);
        Assert.Contains(Engine.Drawn, d => d.Rect.width == Screen.width && d.Rect.height == Screen.height);
        Play.Frames(80);
        Assert.DoesNotContain(Engine.Drawn, d => d.Rect.width == Screen.width && d.Rect.height == Screen.height);
    }
}
