/*
 * Each frame, casts a ray from this object along the player camera's forward direction and tracks
 * the Interactable it hits within that object's raycastDistance. It sends OnHoverExit and
 * OnHoverEnter when the target changes. On Fire1 it calls Interact, passing a random drop sound to
 * Inspectable types. OnGUI draws the hovered object's hover text along the bottom of the screen.
 */
using UnityEngine;

public class Interact : MonoBehaviour
{
    // UI
    public Font m_font;
    /// <summary>
    /// The ray has no length limit, so reach is decided only by each Interactable's
    /// raycastDistance.
    /// </summary>
    public LayerMask layerMask; // interactables only
    /// <summary>
    /// One clip is picked at random for each pickup; an empty array passes a null sound.
    /// </summary>
    public AudioClip[] dropSounds;
    // convenient properties
    private PlayerController m_playerController;
    /// <summary>
    /// Changed only in Update, and left as it is while the player is locked.
    /// </summary>
    private Interactable m_hoveredInteractable;
    /// <summary>
    /// Read by Inspectable on pickup: its dummy target is parented to floatLocation, placed at
    /// offset, and the item moves in over positionTime seconds.
    /// </summary>
    public GameObject floatLocation;
    public Vector3 offset;
    public float positionTime = 0.5f;

    void Awake()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        m_playerController = player.GetComponent<PlayerController>();
    }

    void Update()
    {
        // No functionality if locked.
        if (m_playerController.Locked)
        {
            // Returning before the reset step keeps the current hover and highlight while locked;
            // OnGUI hides the text meanwhile.
            return;
        }
        Vector3 direction = m_playerController.CameraController.transform.
            forward;
        RaycastHit rch;

        bool leftClicked = Input.GetButtonDown("Fire1");

        // The ray starts at this transform but uses the camera's forward direction, so
        // rch.distance is measured from this object.
        bool rayCastHit = 
            Physics.Raycast(transform.position, direction, 
            out rch, float.PositiveInfinity, 
            layerMask);
        bool resetInteractable = false;

        if (rayCastHit)
        {
            Debug.DrawLine(m_playerController.CameraController
                .transform.position, rch.point);

            GameObject gObject = rch.collider.gameObject;

            Interactable hitInteractable;

            // For cylindrical objects, they may require the hitbox to be 
            // referenced.
            if (gObject.name.Equals("InteractableHitbox"))
            {
                // A collider named InteractableHitbox stands in for its parent;
                // GetComponentInParent checks the hitbox itself first, then its ancestors.
                hitInteractable = gObject
                    .GetComponentInParent<Interactable>();
            }
            else
            {
                hitInteractable = gObject.GetComponent<Interactable>();
            }

            // Check anyway 
            if (hitInteractable != null)
            {
                // With raycastDistance 3, a hit at 3.5 counts as looking at nothing and resets the
                // hover.
                if (rch.distance <= hitInteractable.raycastDistance)
                {
                    // They are looking at something different.
                    if (m_hoveredInteractable != hitInteractable)
                    {
                        // Turn off highlight.
                        if (m_hoveredInteractable != null)
                        {
                            // The old object is exited before the new one is entered, so at most
                            // one object is highlighted.
                            m_hoveredInteractable.OnHoverExit();
                        }

                        // Switch
                        m_hoveredInteractable = hitInteractable;

                        // start
                        m_hoveredInteractable.OnHoverEnter();
                    }

                    // While they ARE looking at this particular object.
                    if (leftClicked)
                    {
                        // Handle pickup objects separately, as they may need
                        // a different sound.
                        if(m_hoveredInteractable.GetType() == 
                            typeof(Inspectable) || 
                            m_hoveredInteractable.GetType().IsSubclassOf
                            (typeof(Inspectable)))
                        {
                            // This test matches Inspectable and any type derived from it; those
                            // get the two-argument Interact with a drop sound.
                            AudioClip dropSound = null;

                            // if dropSound found, else default to none.
                            if (dropSounds.Length > 0)
                            {
                                // Random.Range with int bounds excludes the maximum, so the index
                                // runs from 0 to Length - 1.
                                dropSound = dropSounds[Random.
                                    Range(0, dropSounds.Length)];
                            }

                            m_hoveredInteractable.Interact(m_playerController, 
                                dropSound);

                        } else
                        {
                            m_hoveredInteractable.Interact(m_playerController);
                        }
                    } else
                    {
                        // OnHover is sent on every frame the object is looked at without a click;
                        // a click frame sends Interact instead.
                        m_hoveredInteractable.OnHover();
                    }
                }
                else
                {
                    resetInteractable = true;
                }
            } else
            {
                resetInteractable = true;
            }
        }
        else
        {
            resetInteractable = true;
        }
        // Any of the three misses (no hit, no Interactable, too far) sends one OnHoverExit and
        // clears the hover.
        if (resetInteractable)
        {
            if (m_hoveredInteractable != null)
            {
                m_hoveredInteractable.OnHoverExit();
            }
            m_hoveredInteractable = null;
        }
    }


    void OnGUI()
    {
        // If there's no item, or are locked, don't proceed.
        if (m_hoveredInteractable == null || m_playerController.Locked) {
            return;
        }
        
        
        // A null or empty hover text draws nothing; InteractAnimate relies on this after it clears
        // its text.
        if(string.IsNullOrEmpty(m_hoveredInteractable.GetHoverText()))
        {
            return;
        }

        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.normal.textColor = Color.white;
        style.font = m_font;
        style.fontSize = 20;

        // styling
        style.wordWrap = true;
        style.alignment = TextAnchor.MiddleCenter;

        // layout
        float height = 200;
        // The label box is 200 pixels tall, spans the full width and sits at the bottom; on a
        // 1080-pixel screen it starts at y 880.
        float yPos = Screen.height - height;

        Rect range = new Rect(0, yPos,
            Screen.width, height);

        // invoke draws the text.
        GUI.Label(range, m_hoveredInteractable.GetHoverText(), style);
    }
}
