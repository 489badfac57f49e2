using UnityEngine;
using UnityEngine.Audio;

public class Footsteps : MonoBehaviour
{
    public AudioMixerGroup output;

    private AudioSource source;
    private FootstepBank bank;
    private PlayerController m_controller;

    public void Awake()
    {
        // Adds its own AudioSource, so footsteps can be routed to the mixer group without
        // affecting any other source on the object.
        source = gameObject.AddComponent<AudioSource>();
        source.loop = false;
        source.playOnAwake = false;
        source.outputAudioMixerGroup = output;

        m_controller = GameObject.Find("Player").GetComponent<PlayerController>();
    }

    void Start()
    {
        // Steps are checked every 0.6 seconds, whatever the frame rate, starting at once.
        InvokeRepeating("PlaySound", 0, 0.6f);
    }

    //main player walk sound function
    //this is called over and over like an update function
    private void PlaySound()
    {
        if (m_controller.Locked)
        {
            return;
        }
        // Uses the buttons rather than the velocity, so a step still plays while holding a key
        // against a wall.
        if ((Input.GetButton("Vertical") || Input.GetButton("Horizontal")))
        {
            if (bank != null)
            {
                // Each step gets a volume between 0.7 and 0.9 and a pitch between 0.9 and 1.1, so
                // repeated clips vary.
                Range volume = new Range(0.7f, 0.9f);
                Range pitch = new Range(0.9f, 1.1f);
                
                //play a sound, with a range of pitch n volume
                bank.PlayRandom(volume, pitch, source);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Objects without a FootstepBank leave the current surface in place, so walking over plain
        // colliders keeps the last sound.
        FootstepBank surface = col.gameObject.GetComponent<FootstepBank>();
        if (surface != null) bank = surface; //sets bank to the new bank object
        //walking audio linked in player prefab
        //choose the surface that you walk on,,sets bank
    }

    void OnCollisionEnter(Collision col)
    {
        FootstepBank surface = col.gameObject.GetComponent<FootstepBank>();
        if (surface != null) bank = surface;
    }
}
