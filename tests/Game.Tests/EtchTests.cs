/*
 * Plays the etch puzzle through the door that starts it. Using the door locks the player and moves
 * them to each etch's stand point in turn. Pointer strokes are cast onto the Etch layer, where the
 * laser burns a copy of the etch texture; a miss clears the copy, and a stroke that joins an
 * etch's marks moves on. After the last etch the player is freed and the door no longer locks
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EtchTests
{
    static Vector3 OnEtch(float x, float y)
    {
        RaycastHit hit;
        // The cast is limited to 10 units and to the Etch layer, and the test fails here if it
        // misses.
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(x, y, 0)), out hit, 10, 1 << LayerMask.NameToLayer("Etch")));
        return hit.point;
    }

    /// <summary>Holds the left button and drags the pointer from one screen point to another.</summary>
    static void Stroke(Vector2 from, Vector2 to)
    {
        // Eleven samples, from i 0 to 10, cover both ends and nine points between, one frame each
        // with the button held.
        for (int i = 0; i <= 10; i++)
        {
            Vector2 p = Vector2.Lerp(from, to, i / 10f);
            Play.Frames(1, () => { Input.mousePosition = p; Input.SetMouseButton(0, true); });
        }
        Play.Frames(1, () => Input.SetMouseButton(0, false));
    }

    static Color Pixel(GameObject etch, Vector3 world)
    {
        var texture = (Texture2D)etch.GetComponent<Renderer>().material.mainTexture;
        Vector3 local = etch.transform.InverseTransformPoint(world);
        // Maps the local point from the -0.5..0.5 square to pixels: local (0, 0) on the 64 by 64
        // texture is pixel (32, 32).
        return texture.GetPixel((int)((local.x + 0.5f) * texture.width), (int)((local.y + 0.5f) * texture.height));
    }

    /// <summary>The view is back at the player's eye and turns with "Camera X".</summary>
    static void LooksFromTheEye()
    {
        Transform view = UnityEngine.Object.FindObjectOfType<CameraController>().transform;
        Assert.Equal(Play.Player.transform.position + new Vector3(0, 0.5f, 0), view.position);
        float yaw = view.eulerAngles.y;
        Play.Hold("Camera X", 1, 10);
        // Adding 360 before the modulo keeps the turn positive across the wrap; from 350 to 20
        // gives (20 - 350 + 360) % 360 = 30.
        Assert.Equal(30, (view.eulerAngles.y - yaw + 360) % 360, 1);
        Play.Hold("Camera X", -1, 10);
        Assert.Equal(yaw, view.eulerAngles.y, 1);
    }

    [Fact]
    public void AMatchingStrokeMovesOnAndAMissStartsTheEtchAgain()
    {
        Play.Start("Chapter001");
        // Switched off, the metronome can't take the Fire1 meant for the door.
        GameObject.Find("Metronome").SetActive(false);
        var source = new Texture2D(64, 64) { name = "Sandstone" };
        var marks = new GameObject[4];
        for (int i = 0; i < 4; i++) marks[i] = new GameObject("Mark" + i);
        var etches = new EtchPuzzle[2];
        // Both etch puzzles share this plane's EtchMaterial: the first joins Mark0 to Mark1 from z
        // -1, and the second joins Mark2 to Mark3 from z -2.
        GameObject etch = Play.Build("Etch", go =>
        {
            go.layer = LayerMask.NameToLayer("Etch");
            go.transform.position = new Vector3(0, 0.5f, 3);
            go.transform.localScale = new Vector3(2, 2, 0.1f);
            go.AddComponent<MeshCollider>();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = source };
            go.AddComponent<EtchMaterial>();
            for (int i = 0; i < 2; i++)
            {
                etches[i] = new GameObject("Etch" + i).AddComponent<EtchPuzzle>();
                etches[i].etchMaterials = new[] { go.GetComponent<EtchMaterial>() };
                etches[i].start = marks[i * 2];
                etches[i].end = marks[i * 2 + 1];
                etches[i].accuracy = 0.1f;
                etches[i].focus = go;
                etches[i].positionToStand = new GameObject("Stand" + i);
                etches[i].positionToStand.transform.position = new Vector3(0, 0, -1 - i);
            }
        });
        Play.Build("Laser", go =>
        {
            go.AddComponent<LineRenderer>();
            Etch laser = go.AddComponent<Etch>();
            laser.lm = 1 << etch.layer;
            laser.burnColor = Color.black;
            laser.burnThickness = 1;
            laser.laserStart = go;
        });
        DoorPuzzle door = Play.Usable<DoorPuzzle>("Door", new Vector3(0, 0.5f, 2), d => { d.hoverText = "Etch the door"; d.etchPuzzle = etches; });
        Play.Frames(2);
        Play.Press("Fire1");
        Assert.True(Play.Player.Locked);
        Play.Frames(60);
        Assert.Equal(new Vector3(0, 0, -1), Play.Player.transform.position);

        // A miss burns the etch's own copy, then starts it again; the source stays clean.
        Vector3 burnt = OnEtch(1020, 700);
        Play.Frames(1, () => { Input.mousePosition = new Vector3(1000, 700, 0); Input.SetMouseButton(0, true); });
        Play.Frames(1, () => Input.mousePosition = new Vector3(1040, 700, 0));
        Assert.Equal(Color.black, Pixel(etch, burnt));
        // Held still, the laser burns nothing away from the pointer.
        Play.Frames(1);
        var copy = (Texture2D)etch.GetComponent<Renderer>().material.mainTexture;
        // The bottom row is far from the pointer.
        Assert.DoesNotContain(Color.black, Enumerable.Range(0, 64).Select(x => copy.GetPixel(x, 0)));
        Assert.Equal(Color.white, source.GetPixel(40, 55));
        Play.Frames(1, () => Input.SetMouseButton(0, false));
        Assert.Equal(Color.white, Pixel(etch, burnt));

        // Right click leaves; using the door again carries on.
        Play.Frames(1, () => Input.SetMouseButton(1, true), () => Input.SetMouseButton(1, false));
        Assert.False(Play.Player.Locked);
        LooksFromTheEye();
        door.Interact(Play.Player);
        // The marks lie where the strokes meet the etch, seen from the eye the door was used from.
        marks[0].transform.position = OnEtch(860, 540);
        marks[1].transform.position = OnEtch(1060, 540);
        marks[2].transform.position = OnEtch(960, 440);
        marks[3].transform.position = OnEtch(960, 640);

        // Drawn from the end mark back to the start mark, the first stroke still counts and sends
        // the player to the second stand.
        Stroke(new Vector2(1060, 540), new Vector2(860, 540));
        Play.Frames(70);
        Assert.Equal(new Vector3(0, 0, -2), Play.Player.transform.position);
        Stroke(new Vector2(960, 440), new Vector2(960, 640));
        Play.Frames(2);
        Assert.False(Play.Player.Locked);
        LooksFromTheEye();
        Assert.Equal("Etch the door", door.GetHoverText());
        door.Interact(Play.Player);
        Assert.False(Play.Player.Locked);
    }
}
