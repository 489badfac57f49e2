/*
 * Builds a fountain puzzle with four keyholes and four keys and plays it out. Using the fountain
 * with a hole left empty sparks at each spout and plays the fail sound once, and a dropped key
 * goes back to its respawn point. A carried key sockets only into the hole of its own shape, which
 * destroys it and shows the hole. With all four in place the fountain plays its success sound,
 * locks the player, opens the door and frees them.
 */
using System.Linq;
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class FountainTests
{
    [Fact]
    public void FourSocketedKeysOpenTheDoorAndFewerSpark()
    {
        Play.Start("Chapter001");
        GameObject.Find("Metronome").SetActive(false);
        FountainPuzzle fountain = null;
        var holes = new FountainPuzzleKeyhole[4];
        Animator door = new GameObject("Door").AddComponent<Animator>();
        door.enabled = false;
        Play.Usable<PuzzleInteractable>("Fountain", new Vector3(0, 0.5f, 2), use =>
        {
            use.hoverText = "Touch the fountain";
            use.gameObject.AddComponent<AudioSource>();
            fountain = use.gameObject.AddComponent<FountainPuzzle>();
            fountain.door = door.gameObject;
            fountain.sparks = new GameObject("Sparks");
            fountain.sparkLocation = new[] { new GameObject("Spout0"), new GameObject("Spout1") };
            fountain.failSound = Scenes.Clip("Fizzle");
            fountain.succeedSound = Scenes.Clip("Rush");
            fountain.delay = 1;
            use.puzzle = fountain;
            for (int i = 0; i < 4; i++)
            {
                var hole = new GameObject("Hole" + i);
                hole.transform.parent = use.transform;
                // The holes stand at x 10, 13, 16 and 19, apart from the fountain, and each hidden
                // renderer is shown once a key is socketed there.
                hole.transform.position = new Vector3(10 + i * 3, 0.5f, 5);
                MeshRenderer shown = hole.AddComponent<MeshRenderer>();
                shown.sharedMaterial = Scenes.Material("Hole");
                shown.enabled = false;
                hole.AddComponent<SphereCollider>().isTrigger = true;
                hole.AddComponent<AudioSource>();
                holes[i] = hole.AddComponent<FountainPuzzleKeyhole>();
                // Hole i and key i get the same number cast to their own KeyHole enums, which is
                // what pairs them.
                holes[i].keyHoleType = (FountainPuzzleKeyhole.KeyHole)i;
                holes[i].socketSound = Scenes.Clip("Socket");
            }
        });
        var keys = new FountainPuzzleKey[4];
        for (int i = 0; i < 4; i++)
        {
            // A copy per pass gives each lambda its own shape instead of the shared loop variable.
            int shape = i;
            keys[i] = Play.Usable<FountainPuzzleKey>("Key" + i, new Vector3(30 + i * 3, 0.5f, -5), k =>
            {
                // Without gravity a key stays where it is left, so the return check measures the
                // reset alone.
                k.gameObject.AddComponent<Rigidbody>().useGravity = false;
                k.name = "key";
                k.keyType = (FountainPuzzleKey.KeyHole)shape;
                k.resetTime = 1;
                k.respawn = new GameObject("Respawn" + shape);
                k.respawn.transform.position = k.transform.position;
            });
        }
        Play.Frames(60);

        // Fewer than four keys: sparks from every spout and the fail sound; again at once, nothing.
        Play.Press("Fire1");
        Assert.Equal(2, Play.Count("Sparks(Clone)"));
        Play.Press("Fire1");
        Assert.Equal(2, Play.Count("Sparks(Clone)"));
        Assert.Equal(new[] { "Fizzle" }, fountain.GetComponent<AudioSource>().Played.Select(p => p.Key.name));

        // A dropped key goes back to its place after its reset time.
        keys[1].Interact(Play.Player, null);
        Play.Frames(40);
        Play.Press("Fire1");
        Assert.NotEqual(keys[1].respawn.transform.position, keys[1].transform.position);
        Play.Frames(65);
        Assert.True(Vector3.Distance(keys[1].respawn.transform.position, keys[1].transform.position) < 0.1f);

        // A key carried past a hole of another shape stays; into its own it sockets.
        keys[0].Interact(Play.Player, null);
        // Hole 1, which has key 1's shape, is nearby at x 13, so key 0 stays held.
        Play.Player.transform.position = new Vector3(13, 0, 4.4f);
        Play.Frames(40);
        Assert.True(keys[0]);
        // Walked, not jumped: a key pulled 1.3 from the hand drops.
        for (int i = 0; i < 30 && keys[0]; i++)
        {
            Play.Player.transform.position -= new Vector3(0.1f, 0, 0);
            Play.Frames(1);
        }
        Assert.False(keys[0]);
        Assert.True(holes[0].GetComponent<MeshRenderer>().enabled);

        // The other three keys are set straight on their holes, and the player goes back to face
        // the fountain.
        for (int i = 1; i < 4; i++) keys[i].transform.position = holes[i].transform.position;
        Play.Player.transform.position = Vector3.zero;
        Play.Frames(60);
        Play.Press("Fire1");
        Assert.Equal("Rush", fountain.GetComponent<AudioSource>().Played.Last().Key.name);
        Assert.True(Play.Player.Locked);
        Play.Frames(125);
        Assert.True(door.enabled);
        Play.Frames(35);
        Assert.False(Play.Player.Locked);
    }
}
