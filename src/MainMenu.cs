/*
 * Draws an IMGUI title menu whose options are label and delegate pairs. PrepareMainMenu or
 * PrepareOptionsMenu rebuilds the list, and two methods share it: Update handles keys, axis and
 * clicks, and OnGUI lays the options out from the bottom up and checks where the mouse is.
 * Choosing an option invokes its delegate, and the handlers play a submit sound, toggle
 * SettingsManager flags, swap option lists or start FadeOut. FadeOut sets m_transitioning, which
 * stops menu input and makes OnGUI draw a tinted overlay. It then waits for m_readyToStart before
 * fading to black and running its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DPek.Raconteur;
using DPek.Raconteur.Util;

public class MainMenu : MonoBehaviour {
    const string m_firstLevel = "Chapter001";

    /// <summary>
    /// Every option uses this parameterless delegate type, so Update can call each one the same way
    /// through Method.Invoke(this, null).
    /// </summary>
    delegate void AnonymousDelegate();

    public AudioSource[] m_audioSources;

    public Texture m_selectionTexture;
    public AudioClip m_selectionSound;
    public AudioClip m_submitSound;
	
	public Texture mouseKeyboardTex;
	public Texture controllerTex;

    /// <summary>
    /// Index 0 is drawn lowest on screen, and m_selection indexes into this list.
    /// </summary>
    List<Duple<string, System.Delegate>> m_options;
    FontManager m_fontManager;

	private Color m_guiColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
    int m_selection;
	
	/// <summary>
	/// Holds the option the pointer last hovered. It is used to play the selection sound only on a
	/// change and to accept clicks only on the hovered item.
	/// </summary>
	int m_hoveredHitbox;

    /// <summary>
    /// Re-armed only when the vertical axis is back at exactly 0, so a held stick moves the
    /// selection one step.
    /// </summary>
    bool m_axisReady;
	
	bool m_usingMouse;

    bool m_hovering;

    /// <summary>
    /// Set by Fire1 during a transition, or at once on Exit; FadeOut holds at the overlay until it
    /// becomes true.
    /// </summary>
    bool m_readyToStart;

    bool m_transitioning;

    void Awake()
    {
        GameObject settings = GameObject.FindGameObjectWithTag("Settings");
        m_fontManager = settings.GetComponent<FontManager>();
		
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

		// Any connected joystick puts the game in controller mode, which decides which controls
		// image FadeOut shows.
		if (Input.GetJoystickNames().Length > 0)
		{
			SettingsManager.UsingController = true;
		}
    }

	// Use this for initialization
	void Start () {
        m_options = new List<Duple<string, System.Delegate>>();

        m_transitioning = false;
	
		// m_options must exist before PrepareMainMenu clears and refills it.
		PrepareMainMenu();
		
		// Both are 1x1 black textures stretched to fill the screen; FadeOut may replace
		// m_fadeTexture with a controls image.
		m_backdrop = new Texture2D(1, 1);
		
		m_backdrop.SetPixel(0, 0, Color.black);
		m_backdrop.Apply();
		
		m_fadeTexture = new Texture2D(1, 1);
		
		m_fadeTexture.SetPixel(0, 0, Color.black);
		m_fadeTexture.Apply();
	}

	// Update is called once per frame
	void Update () {
        // Set again each frame, so the cursor stays locked and hidden even if other code changes
        // it.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // During a transition, Fire1 only releases FadeOut's wait, and all menu navigation is
        // skipped.
        if (m_transitioning)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                m_readyToStart = true;
            }

            return;
        }
		
        // Moving the mouse hands the selection to the pointer, which OnGUI then hover-checks.
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            m_usingMouse = true;
        }

        if (Input.GetButtonDown("Fire1"))
        {
            // Fire1 from a key or controller always activates; a left click activates only while
            // the pointer is over the selected option.
            if (Input.GetMouseButtonDown(0)==false || (m_hovering && m_hoveredHitbox == m_selection))
			{
				// The call goes through reflection with this as the target, so each handler must
				// be a parameterless instance method of MainMenu.
				m_options[m_selection].Second.Method.Invoke (this, null);
			}
        }

        int prevSelection = m_selection;

        // Dead zone 0.1: a positive Vertical value adds 1, which moves the selection up, because
        // higher indices are drawn higher.
        if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f)
        {
            if (m_axisReady)
            {
                m_axisReady = false;
                m_selection += Input.GetAxis("Vertical") > 0 ? 1 : -1;
            }
        }
        else if (Input.GetAxis("Vertical") == 0)
        {
            // Only an exact 0 re-arms; values between 0 and 0.1 neither move the selection nor
            // re-arm.
            m_axisReady = true;
        }

        // Clamps and does not wrap: with three options, pushing up on index 2 stays at 2.
        m_selection = Mathf.Clamp(m_selection, 0, m_options.Count - 1);

        if (prevSelection != m_selection)
        {
            AudioSource.PlayClipAtPoint(m_selectionSound, Vector3.zero);
        }
	}

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();

        style.font = m_fontManager.TitleFont;
        style.fontSize = SettingsManager.TitleSize;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        style.alignment = TextAnchor.UpperCenter;

		Rect textRect = new Rect(0, Screen.height / 20, Screen.width, style.lineHeight);

        // The title
        GUI.Label(textRect, "Asunder", style);

        GUIStyle optionStyle = new GUIStyle();
		
        optionStyle.font = m_fontManager.WrittenFont;
		
        optionStyle.fontSize = SettingsManager.FontSize;
		
        optionStyle.alignment = TextAnchor.MiddleRight;
		
		// Selection and padding.
		float pad = 20.0f;
		
        float lineHeight = optionStyle.lineHeight;

		m_hovering = false;

        // Options buttons
        for (int i = 0; i < m_options.Count; ++i)
        {
            if (m_selection == i)
            {
                optionStyle.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                optionStyle.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }

            string label = m_options[i].First;

            Rect wordRect = new Rect(0, 0, 0, lineHeight);

            Vector2 wordSize = optionStyle.CalcSize(new GUIContent(label));
            wordRect.width = wordSize.x;
            wordRect.x = Screen.width - pad - wordRect.width;

            // Options stack upward from the bottom right: with pad 20 and lineHeight 30, option
            // 0's top is 50 px above the bottom edge and option 1's top is 100 px above it.
            wordRect.y = Screen.height - (pad + lineHeight) * (i + 1);

            GUI.Label(wordRect, label, optionStyle);
			
			if (m_transitioning == false)
			{
				Vector2 mousePos = Input.mousePosition;
				// Input.mousePosition counts y from the bottom and GUI rects count from the top,
				// so y is flipped before the hit test.
				mousePos.y = Screen.height - mousePos.y;
				
				// The mouse takes over the selection only after it has moved, as recorded in
				// m_usingMouse.
				if (m_usingMouse && wordRect.Contains(mousePos))
				{
					m_hovering = true; // if i set it every itteration, it always gets over written by the last loop
					m_selection = i;
					
					// The sound plays only when the hovered option changes, not on every frame the
					// pointer rests on it.
					if (m_selection != m_hoveredHitbox)
					{
						m_hoveredHitbox = m_selection;
						AudioSource.PlayClipAtPoint(m_selectionSound, Vector3.zero);
					}
				}

			}
			
            // Selection box drawing.
            if (m_selection == i)
            {
                // The marker is a lineHeight-sized square whose right edge sits one pad left of
                // the label.
                wordRect.x -= pad + lineHeight;
                wordRect.width = wordRect.height = lineHeight;

                GUI.DrawTexture(wordRect, m_selectionTexture);
            }
        }
		
		// The overlay is drawn last, so it covers the menu, tinted by m_guiColor's alpha.
		if (m_transitioning)
        {
			GUI.color = m_guiColor;
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_backdrop);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_fadeTexture, ScaleMode.ScaleAndCrop);
        }
    }
	
	Texture2D m_fadeTexture;
	Texture2D m_backdrop;
	
	/// <summary>
	/// With showControls, the first loop runs for one second and leaves the controls image fully
	/// shown. Without it, time starts at 0, so that loop is skipped and the overlay stays clear
	/// until the final fade.
	/// </summary>
	IEnumerator FadeOut(System.Delegate OnFinish, bool showControls)
    {
        m_transitioning = true;
		

        float time = (showControls) ? 1.0f : 0.0f;
		
		if (showControls == true)
		{
			if (SettingsManager.UsingController == false)
			{
				m_fadeTexture = Instantiate(mouseKeyboardTex) as Texture2D;
			}
			
			else
			{
				m_fadeTexture = Instantiate(controllerTex) as Texture2D;
			}
		}

		// Volume drops by deltaTime each frame, so a source at 1 reaches about 0 after one second,
		// while alpha follows 1 - time.
		for (; time > 0.0f; time -= Time.deltaTime)
		{
			foreach (AudioSource source in m_audioSources)
			{
				source.volume -= Time.deltaTime;
			}
			
			m_guiColor.a = Mathf.Clamp(1.0f - time, 0, 1);
			
			yield return new WaitForEndOfFrame();
		}
		
		if (showControls == true)
		{
			// The last loop pass sets alpha from a time still above 0, so it is pinned to exactly
			// 1 here.
			m_guiColor.a = 1.0f;
		}

       foreach (AudioSource source in m_audioSources)
        {
            source.volume = 0.0f;
        }

        // Holds until Fire1 in Update or OnExitPressed sets m_readyToStart.
        while (m_readyToStart == false)
        {
            yield return 0;
        }
		
        // time carries over from the first loop, and Lerp works from the last frame's color, so
        // the tint reaches black faster than a straight line would.
        for (; time < 1.0f; time += Time.deltaTime)
		{
			m_guiColor = Color.Lerp(m_guiColor, Color.black, time);
			yield return new WaitForEndOfFrame();
        }
		
		m_guiColor = Color.black;

        OnFinish.DynamicInvoke();
    }
	
	
	
	void AddOption(string name, AnonymousDelegate del)
    {
        m_options.Add(new Duple<string, System.Delegate>(name, del));
    }

    // Menu Control Functions
    void OnExitPressed()
    {
        AudioSource.PlayClipAtPoint(m_submitSound, Vector3.zero);

        m_readyToStart = true;
        // m_readyToStart is set first, so FadeOut skips its wait and fades straight to black
        // before quitting.
        StartCoroutine(FadeOut(new AnonymousDelegate(() => { Application.Quit(); }), false));
    }

    void OnOptionsPressed()
    {
        AudioSource.PlayClipAtPoint(m_submitSound, Vector3.zero);

        PrepareOptionsMenu(false);
    }

    void OnOptionsExit()
    {
        AudioSource.PlayClipAtPoint(m_submitSound, Vector3.zero);

        PrepareMainMenu();
    }

    void OnStartPressed()
    {
        AudioSource.PlayClipAtPoint(m_submitSound, Vector3.zero);

        // Unlike Exit, this waits for a Fire1 press on the controls image before the level loads.
        StartCoroutine(FadeOut(new AnonymousDelegate(() => { Application.LoadLevel(m_firstLevel); }), true));
    }

    void OnDyslexicToggled()
    {
        AudioSource.PlayClipAtPoint(m_submitSound, Vector3.zero);

        SettingsManager.Dyslexic = !SettingsManager.Dyslexic;

		// Passing true keeps the cursor on the toggled row after the list is rebuilt.
		PrepareOptionsMenu(true);
    }

    void OnInvertToggled()
    {
        AudioSource.PlayClipAtPoint(m_submitSound, Vector3.zero);

        SettingsManager.Inverted = !SettingsManager.Inverted;

		PrepareOptionsMenu(true);
    }

    // Preparing the Menus
    void PrepareMainMenu()
    {
        m_options.Clear();
		
        AddOption("Exit", new AnonymousDelegate(OnExitPressed));
		AddOption("Options",new AnonymousDelegate(OnOptionsPressed));
        AddOption("New Game",new AnonymousDelegate(OnStartPressed));

        // Starts on the last option added, New Game, which is drawn at the top.
        m_selection = m_options.Count - 1;
    }
    void PrepareOptionsMenu(bool rememberIndex)
    {
        const string defaultBox = "☐";
        const string checkedBox = "☑";

        m_options.Clear();
		
		
        // Back is index 0, which is the bottom row.
        AddOption("Back", new AnonymousDelegate(OnOptionsExit));
        
		string opt = "Invert Mouse " + (SettingsManager.Inverted ? checkedBox : defaultBox);
        AddOption(opt, new AnonymousDelegate(OnInvertToggled));

		opt = "Dyslexic Font " + (SettingsManager.Dyslexic ? checkedBox : defaultBox);
        AddOption(opt, new AnonymousDelegate(OnDyslexicToggled));
		
		
        // Coming from the main menu selects the top row, Dyslexic Font (index 2).
        if (!rememberIndex)
            m_selection = m_options.Count - 1;
    }
}
