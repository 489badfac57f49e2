using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public enum SpeedMode
    {
        SLOW,
        INJURED,
        WALK,
        RUN,
        DEBUG
    }
	
	const float				FRICTION = 15.0f;
	const float				ACCELERATION = 45.0f;
	
	CameraController		m_cameraController;
	GloveController			m_gloveController;
	
	bool					m_locked;
	bool					m_cursorLocked;
	
	Vector2					m_motion;
	
	Directional				m_dir;
	int						m_xdir = 0;
	int						m_zdir = 0;
	
	float					m_maxSpeed = 5.0f;
	float					m_sprint = 1.0f;

    SpeedMode m_targetSpeedMode = SpeedMode.WALK;

    public CameraController CameraController { get { return m_cameraController; } }
	public GloveController GloveController { get { return m_gloveController; } }
	
	public bool Locked
	{
		get { return m_locked; }
		set { m_locked = value; }
	}
	
	public bool CursorLocked
	{
		get { return m_cursorLocked; }
		// OnGUI keeps the cursor as the setter last left it.
		set { m_cursorLocked = value;
				if (value)
				{
					Cursor.lockState = CursorLockMode.Locked;
					Cursor.visible = false;
				}
				else
				{
					Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
				}
			}
	}

    public SpeedMode TargetSpeedMode {
        get {
            // Debug mode overrides any requested speed mode.
            if (DPek.Raconteur.Static.DebugMode)
                return SpeedMode.DEBUG;
            return m_targetSpeedMode;
        }
        set { m_targetSpeedMode = value; }
    }

    public float TargetMaxSpeed {
		get {
			switch (TargetSpeedMode)
			{
			case SpeedMode.DEBUG:
                    return 12.0f * m_sprint;

                case SpeedMode.RUN:
                    return 3.0f * m_sprint; 

                case SpeedMode.SLOW:
                    // SLOW is the only mode that ignores sprinting.
                    return 1.5f;

                case SpeedMode.INJURED:
                    return 1.6f * m_sprint;

                default:
                   // WALK and any unlisted mode share this speed: 1.7 normally, or 2.55 when
                   // sprinting at 1.5 times.
                   return 1.7f * m_sprint;

			}
		}
	}
	
	private void Awake()
	{
        // Looks for the CameraController on the main camera, then its children, then its parents;
        // Awake fails if none is found, because the next line uses it.
        m_cameraController = Camera.main.GetComponent<CameraController>();
        if (m_cameraController == null) m_cameraController = Camera.main.GetComponentInChildren<CameraController>();
        if (m_cameraController == null) m_cameraController = Camera.main.GetComponentInParent<CameraController>();
		m_gloveController = m_cameraController.GetComponentInChildren<GloveController>();
		m_cursorLocked = true;
		
		// Friction will be (inacurately) calculated with these equations.
		// Might be useful if you want a consistent movement:
		//    v = v0 + a t = 0
		//    v0 = acc / friciton
		//    x = x0 + v0 t + 1/2 a t t = 0
		//    t = sqrt( 2 * v0 / acc)
	}
	
	private void OnGUI()
	{
		// While locked, input is not read and motion stays zero, so FixedUpdate only applies
		// friction.
		if (m_locked)
		{
			ResetMovement();
			return;
		}
		
		if (m_cursorLocked)
		{
			if (Cursor.lockState != CursorLockMode.Locked)
			{
				Cursor.lockState = CursorLockMode.Locked;
			}
			if (Cursor.visible)
			{
				Cursor.visible = false;
			}
		}
		
		m_motion = new Vector2();
		
		Vector2 direction = new Vector2();
		
		direction.x = Input.GetAxisRaw("Horizontal");
		direction.y = Input.GetAxisRaw("Vertical");
		// Sprinting multiplies the target speed by 1.5, and the actual limit follows it gradually
		// in FixedUpdate.
		m_sprint = (Input.GetAxisRaw("Sprint") > 0) || Input.GetKey(KeyCode.LeftShift) ? 1.5f :  1.0f; //sprint
		
		if (direction.x != 0 || direction.y != 0)
		{
			// Normalising keeps diagonal input as strong as straight input rather than about 1.41
			// times as much.
			direction.Normalize();

			m_motion.x = direction.x;
			m_motion.y = direction.y;
		}
	}
	
	private void FixedUpdate()
	{
		// Forward and right will be 2 orthonormal vectors in the forward direction
        Vector3 forward = CameraController.transform.forward;
		
		// The camera's pitch is flattened so looking up or down never pushes the player off the
		// ground plane.
		forward.y = 0.0f;
		forward.Normalize();
		
		// These 2 defines our world
		Vector3 right = CameraController.transform.right;
		
		right.y = 0.0f;
		right.Normalize();
		
		// Basic velocity (no acceleration)
        Vector3 velocity = GetComponent<Rigidbody>().velocity;

        velocity += forward * m_motion.y * ACCELERATION * Time.deltaTime;
        velocity += right * m_motion.x * ACCELERATION * Time.deltaTime;

        // Friction resistance
        Vector3 dir = velocity;
        
        dir.y = 0.0f;
        
        float ratioX = 0;
        float ratioZ = 0;
        
        // Friction is split by the direction of horizontal travel, so it acts along the velocity
        // rather than on each axis equally.
        if (dir.magnitude > 0)
        {
            ratioX = Mathf.Abs(velocity.x / dir.magnitude);
            ratioZ = Mathf.Abs(velocity.z / dir.magnitude);
        }
        
        // Clamped at zero, so friction stops the player but never reverses the movement.
        velocity.x = Mathf.Sign(velocity.x) * Mathf.Max(0,
            Mathf.Abs(velocity.x) - FRICTION * ratioX * Time.fixedDeltaTime);
        velocity.z = Mathf.Sign(velocity.z) * Mathf.Max(0,
            Mathf.Abs(velocity.z) - FRICTION * ratioZ * Time.fixedDeltaTime);

        // Make m_maxSpeed change slowly over time
        float diff = TargetMaxSpeed - m_maxSpeed;
        // Each physics step closes the gap to the target by the time step; at 50 Hz, going from
        // 1.7 to 2.55 closes 2% of the gap per step.
        m_maxSpeed = m_maxSpeed + diff * Time.fixedDeltaTime; //creates feeling of speeding up

        // Apply this new velocity!
        GetComponent<Rigidbody>().velocity = velocity;
        
        // Handling maximum walk speed
        // v.y is not taken into account for this, so you will fly downwards like crazy
        // but will not be able to move faster horizontally
        Vector3 horizontalVelocity = GetComponent<Rigidbody>().velocity;
        
        // Only horizontal speed is capped, so falling and jumping keep their vertical speed.
        horizontalVelocity.y = 0;

        if (horizontalVelocity.magnitude > m_maxSpeed)
        {
            horizontalVelocity = horizontalVelocity.normalized * m_maxSpeed;
            horizontalVelocity.y = GetComponent<Rigidbody>().velocity.y;

            // Re-apply the new capped velocity
            GetComponent<Rigidbody>().velocity = horizontalVelocity;
        }
       
    }
	
	private void ResetMovement()
	{
		m_dir.left = 0;
		m_dir.right = 0;
		m_dir.forward = 0;
		m_dir.backwards = 0;
		
		m_zdir = 0;
		m_xdir = 0;

        // Update physics
        m_motion = new Vector2();
    }
}
