/*
 * When a named story variable becomes "True", fades the screen to black over one second and shows
 * "To be continued...". It then clears every story variable and loads the Credits scene seven
 * seconds later. The fade rewrites the single pixel of a 1x1 texture that OnGUI stretches over the
 * screen each frame.
 */
using UnityEngine;
using System.Collections;
using Raconteur = DPek.Raconteur;

public class VariableOutro : MonoBehaviour {

	public string m_variable;

	private Texture2D m_fadeTexture;

	private FontManager m_fontManager;

	private bool m_thankyou;
	
	void Awake ()
	{
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		m_fontManager = settings.GetComponent<FontManager>();

		Color color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();
	}

	// Use this for initialization
	void Start () {
		Raconteur.Static.Vars[m_variable] = "False";
	}
	
	// Update is called once per frame
	void Update () {
		string value;
		// TryGetValue allows for the key being absent, as it is after ExitSequence clears all
		// variables.
		if (Raconteur.Static.Vars.TryGetValue(m_variable, out value) && value == "True")
		{
			// Reset at once, so StartExit runs only one time per trigger.
			Raconteur.Static.Vars[m_variable] = "False";
			StartExit();
		}
	}
	
	private void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_fadeTexture);
		if (m_thankyou)
		{
			GUIStyle style = new GUIStyle();
			
			style.font = m_fontManager.WrittenFont;
			
			style.normal.textColor = new Color(1.0f,1.0f,1.0f,1.0f);
			
			// The font is 200 smaller than the title size, and word wrap lets the line break
			// within the screen width.
			style.fontSize = SettingsManager.TitleSize - 200;
			style.alignment = TextAnchor.MiddleCenter;
			style.wordWrap = true;
			
			Rect textRect = new Rect(0, 0, Screen.width, Screen.height*2/3);
			
			GUI.Label(textRect, "To be continued...",style);
		}
	}
	
	public void StartExit()
	{
		StartCoroutine(ExitSequence());
	}
	
	IEnumerator ExitSequence()
	{
		Color color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		Destroy(m_fadeTexture);
		m_fadeTexture = new Texture2D(1, 1);
		m_fadeTexture.SetPixel(0, 0, color);
		m_fadeTexture.Apply();
		
		float time = 1.0f;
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
		
		m_thankyou = true;
		// This also removes this object's own key, which the TryGetValue check in Update handles.
		Raconteur.Static.Vars.Clear();
		yield return new WaitForSeconds(7);
		
		Application.LoadLevel("Credits");
	}
}
