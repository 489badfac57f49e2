/*
 * Checks glyph tracing in the temple. The camera's Trace is enabled only while the player stands
 * inside the glyph object's trigger. There a drag leaves a segment tagged target from press to
 * release on the wall, right click clears the segments, drawing mode builds a line instead, and
 * the eleventh use of the glyph turns tracing off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GlyphTests
{
    /// <summary>
    /// Presses at from, holds three frames at to, then releases: five frames in all.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        Play.Frames(1, () => { Input.mousePosition = from; Input.SetMouseButton(0, true); });
        Play.Frames(3, () => Input.mousePosition = to);
        Play.Frames(1, () => Input.SetMouseButton(0, false));
    }

    [Fact]
    public void InsideTheTempleTheCameraTracesGlyphsUntilElevenStrokes()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        var wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.transform.position = new Vector3(0, 0.5f, -7);
        wall.transform.localScale = new Vector3(4, 4, 0.1f);
        var segment = new GameObject("Segment");
        segment.transform.position = new Vector3(0, -50, 0);
        Trace trace = Camera.main.gameObject.AddComponent<Trace>();
        trace.m_traceLine = segment;
        trace.enabled = false;
        InteractableTemplePuzzle glyphs = Play.Usable<InteractableTemplePuzzle>("Glyphs", new Vector3(0, 0.5f, -10), g =>
        {
            g.GetComponent<Collider>().isTrigger = true;
            g.transform.localScale = new Vector3(3, 3, 3);
        });

        // Trace starts disabled, so outside the trigger a drag leaves nothing.
        Drag(new Vector2(900, 540), new Vector2(1000, 540));
        Assert.Empty(GameObject.FindGameObjectsWithTag("target"));

        // Inside the glyph's trigger a drag leaves a segment from press to release.
        Play.Player.transform.position = new Vector3(0, 0, -10);
        Play.Frames(2);
        // Tracing follows the trigger both ways within two frames.
        Assert.True(trace.enabled);
        Play.Player.transform.position = Vector3.zero;
        Play.Frames(2);
        Assert.False(trace.enabled);
        Play.Player.transform.position = new Vector3(0, 0, -10);
        Play.Frames(2);
        Drag(new Vector2(960, 540), new Vector2(960, 740));
        Assert.Single(GameObject.FindGameObjectsWithTag("target"));
        RaycastHit a, b;
        Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(960, 540, 0)), out a);
        Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(960, 740, 0)), out b);
        Transform piece = Object.FindObjectsOfType<Transform>().Single(t => t.CompareTag("target"));
        // The segment sits midway between the two wall hits and is stretched along its y axis to
        // their distance.
        Assert.True(Vector3.Distance((a.point + b.point) / 2, piece.position) < 0.01f);
        Assert.Equal(Vector3.Distance(a.point, b.point), piece.localScale.y, 3);

        // Right click clears the glyph.
        Play.Frames(1, () => Input.SetMouseButton(1, true), () => Input.SetMouseButton(1, false));
        Play.Frames(1);
        Assert.Empty(GameObject.FindGameObjectsWithTag("target"));

        // Drawing mode makes a line through the points the pointer passed.
        trace.m_dragOrDraw = 1;
        Drag(new Vector2(900, 500), new Vector2(1000, 600));
        LineRenderer line = trace.GetComponent<LineRenderer>();
        // The drag becomes a two-point line whose end lies on the wall at b's depth.
        Assert.Equal(2, line.positionCount);
        Assert.Equal(b.point.z, line.GetPosition(1).z, 2);

        // Ten uses leave tracing on, and the eleventh turns it off.
        for (int i = 0; i < 10; i++) glyphs.Interact(Play.Player);
        Play.Frames(1);
        Assert.True(trace.enabled);
        glyphs.Interact(Play.Player);
        Play.Frames(1);
        Assert.False(trace.enabled);

        InteractableTabletPuzzle tablet = Play.Usable<InteractableTabletPuzzle>("Tablet", new Vector3(5, 0, 5));
        tablet.Interact(Play.Player);
        Assert.True(Play.Player.Locked);
    }
}
