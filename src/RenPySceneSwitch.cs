using UnityEngine;
using DPek.Raconteur;
using System.Collections;

public class RenPySceneSwitch : MonoBehaviour 
{
	public PlayerController m_player;
	public string m_key;

	Texture2D m_fadeTexture;

	FontManager m_fontManager;
	bool m_thankyou;

	bool m_played;

	// Awake
	void Awake()
	{	
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		m_fontManager = settings.GetComponent<FontManager>();

		//This is the color that the screen fades from.
		Color startColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		m_fadeTexture = new Texture2D(1,1);
		m_fadeTexture.SetPixel(0, 0, startColor);
		m_fadeTexture.Apply();
	}

	void Start ()
	{	
		// The key is reset on start so the exit sequence needs the story to set it to "True"
		// again.
		Static.Vars[m_key] = "False";
		m_thankyou = false;


	}





	// Update is called once per frame
	void Update () 
	{
		// m_played keeps the sequence from starting more than once.
		if(Static.Vars[m_key] == "True" && !m_played)
		{
			m_played = true;
			StartCoroutine(ExitSequence());
		}

	}

	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	void OnGUI()
	{
		// this will draw the fade texture over the whole screen
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_fadeTexture);

		if (m_thankyou)
		{
			GUIStyle style = new GUIStyle();
			style.font = m_fontManager.WrittenFont;
			style.normal.textColor = new Color (1, 1, 1, 1);
			style.fontSize = SettingsManager.TitleSize;

			style.alignment = TextAnchor.MiddleCenter;
			
			Rect page = new Rect(0, 0, Screen.width, Screen.height * 2/3);
			
			GUI.Label(page, "Thank you for playing!", style);
		}



	}

	/// <summary>
	/// Start the exit (or maybe entrance) sequence.
	/// </summary>
	/// <returns>The sequence.</returns>
	IEnumerator ExitSequence()
	{
		Color currentColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		Destroy(m_fadeTexture);
		m_fadeTexture = new Texture2D(1,1);
		m_fadeTexture.SetPixel(0, 0, currentColor);
		m_fadeTexture.Apply();
		
		
		
		//Fading
		yield return new WaitForSeconds(1f);
		
		float time = 1f;
		
		
		
		while(time > 0)
		{
			// Fades in over one second: at 0.25 seconds remaining alpha is 0.75.
			currentColor.a = Mathf.Clamp(1f - time, 0f, 1f);
			m_fadeTexture.SetPixel(0, 0, currentColor);
			m_fadeTexture.Apply();
			
			yield return new WaitForEndOfFrame();
			
			time -= Time.deltaTime;



		}
		
		//Fully fade
		currentColor.a = 1f;
		// Forces full black in case the loop ended with alpha just under 1.
		m_fadeTexture.SetPixel(0, 0, currentColor);
		m_fadeTexture.Apply();

		yield return new WaitForSeconds(7.0f);


		// Player is locked only after seven seconds of black, just before the thank-you text
		// appears.
		m_player.Locked = true;
		
		m_thankyou = true;
		
		yield return new WaitForSeconds(8.0f);
		
		// Text shows for eight seconds before returning to the menu.
		Application.LoadLevel("MainMenu");
				
				
				
				
	}
}
