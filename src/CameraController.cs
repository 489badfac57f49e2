/*
 * Owns the camera's current CameraState and drives it. Awake finds the player-tagged object and
 * the cinematic bars, then starts in the first-person state. LateUpdate handles the cursor keys
 * and then updates the state. SetState exits the old state and then inits and enters the new one.
 * OnGUI draws a centred crosshair only in the first-person state.
 */
using UnityEngine;
using System;

public class CameraController : MonoBehaviour {

   
	public Texture2D crosshair;
	public float crosshairSize;
	private PlayerController m_player;
    private CameraState m_state;
	private CinematicBars m_cinematicBars;
	public bool showCrosshair = true;

	public PlayerController PlayerController 
	{
		get { return m_player; }
	}

	public bool CinematicBars 
	{
		set 
		{
			// Setter only; it needs a CinematicBars object in the scene, found at Awake.
			m_cinematicBars.BarsOn = value;
		}
	}

	private void Awake() 
	{
		// Needs an object tagged "Player" that carries a PlayerController.
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		m_player = playerObject.GetComponent<PlayerController>();
		m_cinematicBars = FindObjectOfType<CinematicBars>();
        m_state = new CameraFirstPersonState();
        m_state.Init(this);
		m_state.OnEnter();
	}

    private void LateUpdate() 
    {
		// Z hides and locks the cursor; Escape shows and frees it.
		if(Input.GetKeyDown(KeyCode.Z))
		{
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
		}

        // Runs in LateUpdate, after all Update calls, so the state sees this frame's player
        // movement.
        m_state.OnUpdate();
    }

	void OnGUI()
	{
		// Compares the runtime type's name as a string, so a subclass of CameraFirstPersonState
		// does not show the crosshair.
		if (crosshair != null && m_state.GetType().ToString().Equals("CameraFirstPersonState") && showCrosshair) 
		{
			// Offsets by half the size, so the texture is centred on the screen.
			GUI.DrawTexture(new Rect(Screen.width/2 - (crosshairSize/2), Screen.height/2 - (crosshairSize/2), crosshairSize, crosshairSize), crosshair);
		}
    }

    public void SetState(CameraState state)
    {
        // Null is rejected before OnExit runs, so the current state stays in place.
        if (state == null)
        {
            throw new ArgumentNullException("state");
        }
        m_state.OnExit();

        m_state = state;
        m_state.Init(this);
        m_state.OnEnter();
    }
}
