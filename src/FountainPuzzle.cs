/*
 * Counts keys socketed into its child keyholes and, when the player triggers it, either opens the
 * door or plays a failure effect. Each FountainPuzzleKeyhole calls AddKey when a key lands in it.
 * StartPuzzle succeeds only while active with exactly four keys. SolvedPuzzle then locks the
 * player, and OpenDoor pans the camera to the door, starts its animation and hands control back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Push batteries into the holes.
/// </summary>
public class FountainPuzzle : Puzzle
{
    public GameObject door;
    public GameObject sparks;
    public GameObject[] sparkLocation;
    public AudioClip failSound;
    public AudioClip succeedSound;
    /// <summary>
    /// Minimum seconds between accepted StartPuzzle calls; with delay 1, a call at 3.0 s blocks one
    /// at 3.5 s but accepts one at 4.0 s.
    /// </summary>
    public float delay;
    private float lastInteraction;
    private int m_numKeys;
    private CameraController m_cameraController;


    /// <summary>
    /// Adds a socketed key.
    /// </summary>
    public void AddKey()
    {
        m_numKeys++;
        m_active = true;
    }

    private void Start()
    {
        // Needs an object named Camera carrying a CameraController, which OpenDoor uses to focus
        // on the door.
        m_cameraController =
                    GameObject.Find("Camera").GetComponent<CameraController>();
    }

    public override void StartPuzzle()
    {
        // delay to prevent spamming.
        if (Time.time - lastInteraction < delay)
        {
            return;
        }

        // The count must be exactly four. After solving, m_active is false, so later calls take
        // the failure branch unless another key is added.
        if (m_active && m_numKeys == 4)
        {
            GetComponent<AudioSource>().PlayOneShot(succeedSound);
            SolvedPuzzle();
        } else
        {
            // Each failure spawns one spark object at every entry of sparkLocation.
            for (int i = 0; i < sparkLocation.Length; i++)
            {
                Instantiate(sparks, sparkLocation[i].transform.position,
                sparkLocation[i].transform.rotation);
            }
            GetComponent<AudioSource>().PlayOneShot(failSound);
        }

        // Stamped for both outcomes, so failures are rate-limited too.
        lastInteraction = Time.time;
    }

    void Update()
    {
        
    }

    public void SolvedPuzzle()
    {
        this.m_active = false;
        GameObject.FindGameObjectWithTag("Player")
            .GetComponent<PlayerController>().Locked = true;
        StartCoroutine(OpenDoor());
    }

    IEnumerator OpenDoor()
    {
        CameraNode node = new CameraNode
        {
            Focus = door.transform.position,
            FocusSpeed = 1.0f
        };

        m_cameraController.SetState(new CameraFocusState(node));

        // The door animation starts two seconds after the camera begins focusing; the player is
        // locked for about 2.5 seconds in all.
        yield return new WaitForSeconds(2.0f);
        door.GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(0.5f);
        m_cameraController.SetState(new CameraFirstPersonState());
        GameObject.FindGameObjectWithTag("Player")
            .GetComponent<PlayerController>().Locked = false;

    }
}
