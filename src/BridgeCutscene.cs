/*
 * One-shot trigger that collapses a bridge when the player enters. It hides the first floor and
 * turns each bridge piece into a free-falling rigidbody. It also points the camera at a panic
 * focus while following the player, blocks retreat and plays a panic sound. After panicDuration,
 * fall locks the player, hides the second floor, plays the break noise and turns the camera to the
 * fall focus. The triggered flag keeps the sequence from running twice.
 */
using UnityEngine;
using System.Collections;

public class BridgeCutscene : MonoBehaviour {



    public GameObject floor;
    public GameObject floor2;
    public GameObject backwardsBlocker;
    public GameObject[] bridgePieces;

    public GameObject panicFocus;
    public float focusSpeed;
    public float panicDuration;
    public GameObject fallFocus;

    public AudioClip panicSound;
    public AudioClip breakNoise;

    private CameraController m_camera;
    private AudioSource audioSource;
    public bool triggered = false;


	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !triggered)
        {
            floor.SetActive(false);
            foreach (GameObject piece in bridgePieces)
            {
                BridgePiece pieceScript = piece.GetComponent<BridgePiece>();
                if(pieceScript != null)
                {
                    // Removing the BridgePiece script stops it from acting on the piece, which
                    // leaves the piece to physics alone.
                    Destroy(pieceScript);
                }
                piece.GetComponent<Collider>().enabled = true;
                Rigidbody rb = piece.GetComponent<Rigidbody>();
                rb.useGravity = true;
                // Gravity plus cleared constraints let the piece fall and tumble; every piece
                // needs both a Collider and a Rigidbody.
                rb.constraints = RigidbodyConstraints.None;
            }

            PlayerController pc = other.GetComponent<PlayerController>();
            m_camera = pc.CameraController;
            CameraNode node = new CameraNode();
            node.Focus = panicFocus.transform.position;
            node.FocusSpeed = focusSpeed;
            // True with pc makes the focus state lerp the camera to the player's head while it
            // turns toward the focus.
            m_camera.SetState(new CameraFocusState(node, true, pc));
            backwardsBlocker.SetActive(true);
            audioSource = GetComponent<AudioSource>();
            audioSource.clip = panicSound;
            audioSource.Play();

            StartCoroutine(fall(pc, panicDuration));
            // Any later entry sees this flag and is ignored.
            triggered = true;
            
        }
    }

    IEnumerator fall(PlayerController pc, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The player can still move during the panic and is locked only when the second floor
        // goes.
        pc.Locked = true;
        floor2.SetActive(false);
        audioSource.clip = breakNoise;
        audioSource.Play();
        m_camera = pc.CameraController;
        CameraNode node = new CameraNode();
        node.Focus = fallFocus.transform.position;
        node.FocusSpeed = focusSpeed;
        m_camera.SetState(new CameraFocusState(node, true, pc));

    }
}
