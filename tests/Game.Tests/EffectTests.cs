/*
 * Builds objects that each carry one effect component and reads back their material, transform or
 * enabled state after set numbers of frames. The checks cover the hologram fade and its keyboard
 * picture, the noise slice scale, an orbit, a pulsing scale, a sprite sheet, and two timers that
 * switch other components.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
    /// <summary>
    /// Renderer.material returns the renderer's own material instance, which is the one the
    /// components change.
    /// </summary>
    static Material MaterialOf(GameObject go) { return go.GetComponent<Renderer>().material; }

    static GameObject Shown(string name, System.Action<GameObject> setup)
    {
        return Play.Build(name, go =>
        {
            // Each object gets a renderer and a shaderless material before its effect is added, so
            // the effect has a material to work on.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            setup(go);
        });
    }

    [Fact]
    public void HologramNoiseOrbitScaleAndSpriteSheetAnimate()
    {
        Play.Start("Chapter001");
        // A fixed seed makes the random values the same on every run.
        Random.InitState(4);
        Texture keyboard = Scenes.Texture("Keyboard");
        GameObject hologram = Shown("Hologram", go => go.AddComponent<HologramAppear>().KeyboardTex = keyboard);
        Assert.Equal(keyboard, MaterialOf(hologram).mainTexture);
        Assert.Equal(0.05f, MaterialOf(hologram).color.a, 3);
        Play.Frames(30);
        Assert.True(MaterialOf(hologram).color.a >= 1);

        // With a controller the keyboard picture is not used.
        SettingsManager.UsingController = true;
        // UsingController is static and stays true for the rest of this test.
        Assert.Null(MaterialOf(Shown("PadHologram", go => go.AddComponent<HologramAppear>().KeyboardTex = keyboard)).mainTexture);

        GameObject noise = Shown("Noise", go => go.AddComponent<Noise>());
        Play.Frames(32);
        Vector2 guide = MaterialOf(noise).GetTextureScale("_SliceGuide");
        Assert.InRange(guide.x, 3.5f, 4.5f);
        Assert.InRange(guide.y, 3.5f, 4.5f);

        GameObject orbit = Play.Build("Orbit", go => { go.transform.position = new Vector3(5, 5, 5); go.AddComponent<OrbitBehaviour>(); });
        for (int i = 0; i < 5; i++)
        {
            Play.Frames(20);
            Vector3 offset = orbit.transform.position - new Vector3(5, 5, 5);
            // The offset stays on a unit circle in x and y with z equal to x, for example (0.6,
            // 0.8, 0.6).
            Assert.Equal(1, offset.x * offset.x + offset.y * offset.y, 3);
            Assert.Equal(offset.x, offset.z, 5);
        }

        GameObject pulse = Play.Build("Pulse", go => go.AddComponent<OscillateScale>());
        // The starting values lie outside any real scale, so the first sample replaces both.
        float smallest = 2, largest = 0;
        for (int i = 0; i < 200; i++)
        {
            Play.Frames(1);
            smallest = Mathf.Min(smallest, pulse.transform.localScale.x);
            largest = Mathf.Max(largest, pulse.transform.localScale.x);
        }
        Assert.InRange(smallest, 0.89f, 0.91f);
        Assert.InRange(largest, 1.15f, 1.16f);

        Texture[] frames = { Scenes.Texture("F0"), Scenes.Texture("F1") };
        GameObject screen = Shown("Screen", go => { UIScreenSprite sprite = go.AddComponent<UIScreenSprite>(); sprite.m_spriteSheet = frames; sprite.m_speed = 2; });
        // With m_speed 2 the picture changes every two frames: F1 after 2 and F0 after 4, then F0
        // is held through frame 11 and F1 is back by frame 13.
        Play.Frames(2);
        Assert.Equal(frames[1], MaterialOf(screen).mainTexture);
        Play.Frames(2);
        Assert.Equal(frames[0], MaterialOf(screen).mainTexture);
        // After the last frame the sheet rests for three turns.
        Play.Frames(7);
        Assert.Equal(frames[0], MaterialOf(screen).mainTexture);
        Play.Frames(2);
        Assert.Equal(frames[1], MaterialOf(screen).mainTexture);
    }

    [Fact]
    public void TimedDisableAndAnimateFireAfterTheirWaits()
    {
        Play.Start("Chapter001");
        var door = new GameObject("Door").AddComponent<Animator>();
        door.enabled = false;
        var spin = new GameObject("Spinner").AddComponent<OrbitBehaviour>();
        Play.Build("Timers", go =>
        {
            go.AddComponent<TimerDisable>().m_script = spin;
            WaitAnimate wait = go.AddComponent<WaitAnimate>();
            wait.m_animator = door;
            wait.m_waitTime = 1;
        });
        // The one-unit wait ends between frames 55 and 65, and the spinner is switched off between
        // frames 65 and 125.
        Play.Frames(55);
        Assert.False(door.enabled);
        Play.Frames(10);
        Assert.True(door.enabled);
        Assert.True(spin.enabled);
        Play.Frames(60);
        Assert.False(spin.enabled);
    }
}
