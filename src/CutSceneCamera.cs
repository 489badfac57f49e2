using UnityEngine;
using System.Collections;

/// <summary>
/// Locks the player for a cutscene, drives the narrative camera from the dialogue view, and
/// optionally fades and changes scene when the dialogue ends.
/// </summary>
public class CutSceneCamera : MonoBehaviour {

	//various variables for camera control initilization.
	public SubtitleRenPyView m_view;
	public bool m_delayed;
	public float startDelay;
	public CameraController m_camera;
	public Animator m_animator;
	public GameObject m_focus;
	public CameraNodeCollection m_cameraNodes;


	//fade variables
	public bool envokeLevelLoader;
	public bool fadeOut;
	public Color fadeOutColor;
	public float finishDelay; // time it takes for the screen to fade
	Texture2D m_tex;
	float m_time;
	bool fading =false;

	void Start () 
	{


		StartCoroutine(StartUp ());

	}
	

	// Update is called once per frame
	void Update () 
	{
		// m_delayed doubles as a once-only guard: it stays true after finishing, so Finish starts
		// a single time.
		if (!m_view.m_display.Running && !m_delayed)
		{
			if (GetComponent<TitleDrop>() != null)
			{
				GetComponent<TitleDrop>().ActivateTitleDrop();
			}
			m_delayed=true;
			StartCoroutine(Finish());
		}
	}

	IEnumerator Finish()
	{
		yield return new WaitForSeconds(finishDelay);

		if(envokeLevelLoader)
		{
			if(fadeOut)
			{
				Debug.Log("bool check pass");
				fading = true;
				// The scene change waits for the fade coroutine to complete.
				yield return StartCoroutine(FadeOut());

			}
			FindObjectOfType<BackgroundLevelLoader>().changeScenes();
		}
	}

	IEnumerator FadeOut()
	{
		Debug.Log("started fadeout");

		m_tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);

		// The first frame is drawn at the alpha the fade stands at, not the colour's own.
		fadeOutColor.a = Mathf.Clamp(m_time / finishDelay * 1.05f, 0f, 1f);
		m_tex.SetPixel(0, 0, fadeOutColor);
		m_tex.Apply();

		// m_time is never reset, so the fade only plays correctly the first time.
		while(m_time <= finishDelay)
		{
			Debug.Log("we are in the fade loop");
			yield return new WaitForEndOfFrame();
			m_time+= Time.deltaTime;


			float ratio = m_time / finishDelay;
			// Scaling by 1.05 reaches full opacity slightly before finishDelay elapses, e.g. at
			// about 95% of it.
			fadeOutColor.a = Mathf.Clamp(ratio*1.05f, 0f, 1f);

			Debug.Log("Alpha value is : " + fadeOutColor.a);

			m_tex.SetPixel(0, 0, fadeOutColor);
			m_tex.Apply();
		}
	}

	void OnGUI()
	{
		if(fading)
		{
			// this will draw the fade texture over the whole screen
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_tex);
			Debug.Log("are we being called");	

		}

	}

	IEnumerator StartUp()
	{
		GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().Locked = true;
		if(startDelay>0)
		{
			// Holding m_delayed true stops Update from treating the not-yet-started dialogue as
			// finished.
			m_delayed = true;
			if(m_view.m_autoStart==true)
			{
				// Auto start is turned off so the dialogue begins only after the delay below.
				m_view.m_autoStart = false;
			}
			yield return new WaitForSeconds(startDelay);

			m_delayed = false;
			m_view.m_display.StartDialog();

		}

		CameraNode node = new CameraNode();


		// The camera state is set with or without a start delay, after any delay has passed.
		m_camera.SetState(new CameraNarrativeState(node, m_cameraNodes, m_animator, m_view.m_display));
	}
}
