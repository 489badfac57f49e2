using UnityEngine;
using System.Collections;
using System.Globalization;
using DPek.Raconteur;
using System;


/// <summary>
/// Things that go in the inventory.
/// </summary>
public class Inspectable : Interactable
{
    [HideInInspector]
    public enum Status
    {
        Unknown,
        Discovering,
        Discovered
    }

    public string name;

    protected Rigidbody m_rigidbody;
    private GameObject m_player, m_camera;
    private GameObject target;
    public string m_flavorText;

    protected bool m_playerInteract;
    private Inventory m_inventory;
    private float m_time;
    private Status m_status;
    private CameraController m_camController;
    private AudioClip m_dropSound;
    private Collider m_collider;
    private LayerMask m_oldLayer;
    private float m_positionTime;

    public override void Start()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_player = GameObject.FindGameObjectWithTag("Player");
        m_camera = GameObject.Find("Camera");
        m_inventory = GameObject.Find("Inventory").GetComponent<Inventory>();
        m_collider = GetComponent<Collider>();
        base.Start();
    }

    /// <summary>
    /// A second call while already held only updates the camera controller and drop sound.
    /// </summary>
    public override void Interact(PlayerController pc, AudioClip ac)
    {
        m_camController = pc.CameraController;
        m_dropSound = ac;
        if (!m_playerInteract)
        {
            Static.Vars["glove_animation"] = "glove_flipover"; // This has to happen before the other script is destroyed.
            m_playerInteract = true; // Inspecting!
            m_rigidbody.useGravity = false;

            // Create a dummy linked to the player camera.
            target = new GameObject();
            target.transform.parent = m_camController
                .GetComponent<Interact>().floatLocation.transform;
            // The float target sits under the camera's float location, moved by the Interact
            // offset.
            target.transform.localPosition = Vector3.zero + m_camController
                .GetComponent<Interact>().offset;

            m_oldLayer = this.gameObject.layer;

            m_positionTime = m_camController
                .GetComponent<Interact>().positionTime;
            // Uses the Inspectables layer while held and restores the old layer on drop.
            this.gameObject.layer = LayerMask.NameToLayer("Inspectables");

            // Prevent some sketchy movements, like phasing through the wall.
            m_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
            m_rigidbody.collisionDetectionMode = 
                CollisionDetectionMode.Continuous;
            StartCoroutine(MoveToHand());
        }
    }

    /// <summary>
    /// If the inspect method is to be overriden, this method isn't required.
    /// </summary>
    /// <param name="pc"></param>
    public override void Interact(PlayerController pc)
    {}

    /// <summary>
    /// For the first few frames, move it to front of camera.
    /// </summary>
    IEnumerator MoveToHand()
    {
        float t = 0;
        Vector3 startingPosition = this.transform.position;

        // Lerps from the start to the target over positionTime seconds; a zero or negative time
        // skips straight to inspecting.
        while (t < m_positionTime)
        {
            this.transform.position = 
                Vector3.Lerp(startingPosition, target.transform.position,
                t / (m_positionTime));
            this.transform.rotation = 
                Quaternion.Lerp(this.transform.rotation, target.transform.rotation, 
                    t / (m_positionTime));
            t += Time.deltaTime;
            yield return null;
        }

        StartCoroutine(Inspect());
    }


    /// <summary>
    /// Waits for the end, while rotating about.
    /// </summary>
    IEnumerator Inspect()
    {
        // First time to see the object.
        if (m_status == Status.Unknown)
        {
            this.m_status = Status.Discovering;

            // Player already did, so don't do much other than display it.
            if (m_inventory.HasItem(name))
            {
                this.m_status = Status.Discovered;
            }

            // Automatically adds
            else
            {
                m_inventory.UpdateInventory(this.name);
            }
        }

        glowEnabled = false;
        OnHoverExit(); // doesn't go hand in hand.

        // Drops on a click or when the object ends up more than 1.3 units from its target, for
        // example when blocked by a wall.
        while (m_playerInteract)
        {
            target.transform.Rotate(new Vector3(10, 20, 30) * Time.deltaTime);
            this.transform.position = Vector3.Lerp(this.transform.position, 
                target.transform.position, 0.85f);
            this.transform.rotation = target.transform.rotation;

            yield return null;
            if (Input.GetButtonDown("Fire1") || 
                (target.transform.position - this.transform.position)
                .magnitude > 1.3f)
            {
                Static.Vars["glove_animation"] = "glove_flipback"; // This has to happen before the other script is destroyed.
                m_playerInteract = false;
                this.gameObject.layer = m_oldLayer;
                m_status = Status.Discovered;
                if (m_dropSound != null) {
                    AudioSource.PlayClipAtPoint(m_dropSound, transform.position); 
                }
            }
        }

        m_rigidbody.useGravity = true;
        m_rigidbody.freezeRotation = false;

        Destroy(target);
        glowEnabled = true;
    }


    /// <summary>
    /// Returns the formatted name.
    /// </summary>
    /// <returns></returns>
    public override string GetHoverText()
    {
        // Title-cases the name with en-US rules, so it does not depend on the machine culture.
        TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;

        if (!m_playerInteract)
        {
            return textInfo.ToTitleCase(this.name);
        } else
        {
            return String.Empty;
        }
    }


    void OnGUI()
    {
        if(!m_playerInteract)
        {
            return;
        }
        // The discovery text shows for at most four seconds per object, because m_time is never
        // reset.
        if (m_status == Status.Discovering && m_time < 4.0f)
        {
            // OnGUI runs for layout and for repaint; the time counts once a frame.
            if (Event.current.type == EventType.Repaint)
            {
                m_time += Time.deltaTime;
            }
            GUIStyle style = new GUIStyle();
            style.alignment = TextAnchor.MiddleCenter;
            style.normal.textColor = Color.yellow;
            style.font = m_inventory.m_font;
            style.fontSize = 20;

            // styling
            style.wordWrap = true;
            style.alignment = TextAnchor.MiddleCenter;

            // layout
            float height = 200;
            float yPos = Screen.height - height;

            Rect range = new Rect(0, yPos,
                Screen.width, height);

            // invoke draws the text.
            GUI.Label(range, m_inventory.DiscoverItem(this.name), style);
        }
    }

}
