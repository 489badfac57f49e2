/*
 * Runs an ending sequence when something enters this object's trigger. It slows the player, fades
 * music in over three seconds, fades the screen to black, shows a thank-you message and then loads
 * the MainMenu scene. OnGUI stretches a 1x1 texture over the whole screen every frame, so the
 * sequence darkens the view by rewriting that texture's single pixel.
 */
using UnityEngine;
using System.Collections;

public class TutorialOutroScript : MonoBehaviour {

	public PlayerController m_player;

	public AudioClip m_music;

	private AudioSource m_source;
	
	Texture2D m_fadeTexture;
	
	FontManager m_fontManager;

	bool m_thankyou;
	
	void Awake ()
	{
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		m_fontManager = settings.GetComponent<FontManager>();
		
		// The AudioSource is added at runtime and stays idle until ExitSequence assigns m_music.
		m_source = gameObject.AddComponent<AudioSource>();
		
		m_source.loop = false;
		m_source.playOnAwake = false;

		Color color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();
	}

	// Use this for initialization
	void Start () {
		m_thankyou = false;
	}
	
	void OnTriggerEnter(Collider col)
	{
		// The trigger goes once entered, so the sequence runs once.
		GetComponent<Collider>().enabled = false;
		StartExit();
	}
	
	private void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_fadeTexture);
		if (m_thankyou)
		{
			GUIStyle style = new GUIStyle();
			
			style.font = m_fontManager.WrittenFont;
			
			style.normal.textColor = new Color(1.0f,1.0f,1.0f,1.0f);
			
			style.fontSize = SettingsManager.TitleSize;
			style.alignment = TextAnchor.MiddleCenter;
			
			Rect textRect = new Rect(0, 0, Screen.width, Screen.height*2/3);
			
			GUI.Label(textRect, "Thank you for playing!",style);
		}
	}
	
	public void StartExit()
	{
		m_player.TargetSpeedMode = PlayerController.SpeedMode.SLOW;
		StartCoroutine(ExitSequence());
	}
	
	IEnumerator ExitSequence()
	{
		// The texture is rebuilt fully transparent, so the fade starts from alpha 0.
		Color color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		Destroy(m_fadeTexture);
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();
		
		m_source.clip = m_music;
		m_source.Play();
		
		float time = 3.0f;
		for (; time > 0.0f; time -= Time.deltaTime)
		{
			// Volume ramps in a straight line: at time 1.5 it is (3 - 1.5) / 3 = 0.5.
			m_source.volume = Mathf.Clamp(3 - time, 0, 3) / 3;
			yield return new WaitForEndOfFrame();
		}
		
		m_source.volume = 1.0f;
		
		// 21 seconds in, start fade out
		yield return new WaitForSeconds(21);
		
		// The screen alpha goes from 0 to 1 over one second, and the texture is re-uploaded each
		// frame.
		time = 1.0f;
		for (; time > 0.0f; time -= Time.deltaTime)
		{
			color.a = Mathf.Clamp(1.0f - time, 0, 1);
			m_fadeTexture.SetPixel(0, 0, color);
			m_fadeTexture.Apply();
			yield return new WaitForEndOfFrame();
		}
		
		// The loop can end just short of 1, so full black is set here.
		color.a = 1.0f;
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();
		
		// Wait until end of audio
		yield return new WaitForSeconds(7);
		
		m_player.Locked = true;
		m_thankyou = true;
		
		yield return new WaitForSeconds(8.0f);
		
		// From StartExit to this load takes about 3 + 21 + 1 + 7 + 8 = 40 seconds.
		Application.LoadLevel("MainMenu");
	}
}
