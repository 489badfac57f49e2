/*
 * A key the player can carry. When it enters a keyhole trigger whose shape matches its own, it
 * sockets into that hole and destroys itself. If it is left lying elsewhere, it returns to a
 * respawn point after resetTime seconds.
 */
using UnityEngine;
using DPek.Raconteur;
using System;

/// <summary>
/// Triggers in collider.
/// </summary>
public class FountainPuzzleKey : Inspectable
{
    public KeyHole keyType;

    public enum KeyHole { Triangle, Square, Hexagon, Circle }

    public float resetTime;

    public GameObject respawn;
    private FountainPuzzleKeyhole keyhole;

    private bool m_activeTimer;
    private float m_timeRemaining;

    /// <summary>
    /// Trigger Logic
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        keyhole = other.GetComponent<FountainPuzzleKeyhole>();
        if (keyhole != null)
        {
            // The key and the keyhole each declare their own enum, so shapes are matched by name:
            // Square fits only Square.
            if (keyhole.keyHoleType.ToString().Equals(this.keyType.ToString()))
            {
                Static.Vars["glove_animation"] = "glove_flipback"; // This has to happen before the other script is destroyed.
                keyhole.socketKey();
                Destroy(gameObject);
            }
        }
    }

    public override void Interact(PlayerController pc, AudioClip ac)
    {
        base.Interact(pc, ac);
        m_activeTimer = true;
        // Each pickup restarts the full countdown. Update counts only while the key is not held,
        // so with resetTime 10 the key returns 10 seconds after it is dropped.
        m_timeRemaining = resetTime;
    }

    void Update()
    {
        if (m_activeTimer && !m_playerInteract)
        {
            m_timeRemaining -= Time.deltaTime;
            if(m_timeRemaining <= 0)
            {
                // Clearing the velocity stops the key carrying its old motion after it is moved to
                // the respawn point.
                m_rigidbody.velocity = Vector3.zero;
                this.transform.position = respawn.transform.position;
                m_activeTimer = false;
            }
            
        }

    }

    void OnGUI()
    {

    }
}
