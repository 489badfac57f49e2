/*
 * One shape slot of the fountain. socketKey is called by a matching key: it shows the socketed
 * mesh, turns off the sphere trigger so no further key can socket here, reports the key to the
 * parent FountainPuzzle and plays a sound. The hover text changes from emptyText to filledText.
 */
using UnityEngine;

/// <summary>
/// Interactable for each fountain keyhole.
/// </summary>
public class FountainPuzzleKeyhole : Interactable
{
    public string emptyText, filledText;

    public KeyHole keyHoleType;

    public AudioClip socketSound;

    private bool socketed = false;

    public enum KeyHole { Triangle, Square, Hexagon, Circle }

    public void socketKey()
    {
        this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        this.gameObject.GetComponent<SphereCollider>().enabled = false;
        GetComponentInParent<FountainPuzzle>().AddKey();
        GetComponent<AudioSource>().PlayOneShot(socketSound);
        socketed = true;
    }

    public override void Interact(PlayerController pc)
    {
        // Nothing happens.
    }

    public override string GetHoverText()
    {
        if (!socketed)
        {
            return emptyText;
        } else
        {
            return filledText;
        }
    }
}
