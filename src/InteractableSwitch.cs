/*
 * A switch that inherits the puzzle-interactable base but replaces its Interact. When working, a
 * puzzle switch plays its sound, disables its collider, locks the player and opens m_screen. It
 * also starts the puzzle controller found among its parents, unless it is a terminal. A plain
 * switch plays its sound and animates m_switchedItem; in one-shot mode it also disables itself and
 * runs InteractWait. When not working, the switch only plays the broken sound. It starts working
 * once the Static.Vars entry named by m_fixingVariable reads "True".
 */
using UnityEngine;
using System.Collections;

public class InteractableSwitch : PuzzleInteractable 
{
    public bool m_working = true;
    public GameObject m_switchedItem;
    public string m_inactiveText;
    public string m_activeText;
    public bool m_oneShot;
    public AudioClip m_soundEffect;
    public AudioClip m_brokenSound;
    public bool m_cutScene;
    public TriggerCutScene m_triggerCutScene;
    public bool m_animated;
    public bool m_animator;
    public bool m_puzzle;
    public bool m_terminal;

    private bool m_played;
    private bool m_interacting;
    public GameObject m_screen;
    
    public string m_fixingVariable; 

    public override void Start()
    {
        base.Start();
        // Resets the fix flag on each Start, so a switch with m_working false stays broken until
        // that entry is set to "True".
        DPek.Raconteur.Static.Vars[m_fixingVariable] = "False";
    }

    void Update()
    {
        // Only sets m_working to true; Update never sets it back to false.
        if (DPek.Raconteur.Static.Vars[m_fixingVariable] == "True")
        {
            m_working = true;
        }
    }
    //The interact function interacts with objects that the player can interactive with
    public override void Interact(PlayerController pc)
    {
       

        if (m_working)
        {
            if (m_puzzle)
            {
                AudioSource.PlayClipAtPoint(m_soundEffect, transform.position);
                GetComponent<Collider>().enabled = false;
                pc.Locked = true;

                // The terminal check comes first, then the parent name; a parent name containing
                // "Puzzle" is chosen over "Bridge".
                if (m_terminal)
                {
                    StartCoroutine(InteractWait(0, pc));
                }
                else if (transform.parent.name.Contains("Puzzle"))
                {
                    StartCoroutine(InteractWait(0, pc));
                    GetComponentInParent<TutorialPuzzleController>().StartPuzzle();
                }
                else if (transform.parent.name.Contains("Bridge"))
                {
                    StartCoroutine(InteractWait(0, pc));
                    GetComponentInParent<BridgePuzzleController>().StartPuzzle();
                }
            }
            else if (!m_played)
            {
                AudioSource.PlayClipAtPoint(m_soundEffect, transform.position);

                // m_animated wins when both flags are set: the legacy Animation plays and the
                // Animator stays disabled.
                if (m_animated)
                {
                    m_switchedItem.GetComponent<Animation>().Play();
                }
                else if (m_animator)
                {
                    m_switchedItem.GetComponent<Animator>().enabled = true;
                }

                // Without m_oneShot the switch can be used again and the player is not locked.
                // m_played stays false, so the hover text stays m_inactiveText.
                if (m_oneShot)
                {
                    pc.Locked = true;
                    m_interacting = true;
                    m_played = true;
                    GetComponent<Collider>().enabled = false;
                    StartCoroutine(InteractWait(0.25f, pc));
                }
            
               
            }
        }
        else
        {
           AudioSource.PlayClipAtPoint(m_brokenSound, transform.position);
        }
    }
  

    


    IEnumerator InteractWait(float waitTime, PlayerController pc)
    {
        // Every path that starts this coroutine opens m_screen, including a one-shot plain switch,
        // so m_screen must be assigned.
        m_screen.SetActive(true);

        yield return new WaitForSeconds(waitTime);
        if (m_cutScene)
        {
            m_triggerCutScene.StartCutScene();
            GetComponent<Renderer>().material.SetFloat("_Outline", 0);
        }

        m_interacting = false;

        // Puzzle and cut-scene switches leave the player locked here; a plain one-shot switch is
        // unlocked 0.25 seconds after use.
        if (!m_puzzle && !m_cutScene)
        {
            pc.Locked = false;
        }
            

      
    }

    public override string GetHoverText()
    {
        if (!m_interacting)
        { 
            if (!m_played)
            {
                return m_inactiveText;
            }
            else
            {
                return m_activeText;
            }
        }
        else
        {
            // Returns null during the InteractWait delay of a one-shot switch, between its use and
            // the unlock.
            return null;
        }
    }
}
