/*
 * Draws black letterbox bars at the top and bottom of the screen with IMGUI, using a 1×1 texture.
 * Setting BarsOn restarts TrackBars, which slides the visible offset between 0 and the bar height
 * over barFadeInSpeed seconds and then sets the exact end value. Bar height is cinemaBarSize
 * percent of the screen height, read once at Start.
 */
using UnityEngine;
using System.Collections;

public class CinematicBars : MonoBehaviour
{
	
	public float cinemaBarSize = 25.0f;
	private Texture2D m_cinemaBarTexture;
	private float m_cinemaBarHeight;
	private float m_cinemaBarVertOffset;
	/// <summary>
	/// Starts true, but the offset starts at 0, so the bars stay hidden until BarsOn is first set.
	/// </summary>
	private bool m_barsOn = true;
	public float barFadeInSpeed = 0.75f;

	public bool BarsOn
	{
		get { return m_barsOn; }
		set 
		{ 
			m_barsOn = value;
			// Each set stops a slide still running, so only the newest one writes the offset.
			StopAllCoroutines();
			StartCoroutine(TrackBars());
		}
	}


	private void Awake()
	{
		m_cinemaBarTexture = new Texture2D(1,1);
		m_cinemaBarTexture.SetPixel(0, 0, Color.black);
		m_cinemaBarTexture.Apply();		
	}

	private void Start()
	{
		// Example: a 1080 px screen at 25 gives 270 px; the value is not updated on resize.
		m_cinemaBarHeight = (Screen.height*(cinemaBarSize/100.0f));	
	}
	
	private void Update()
	{}

	private void OnGUI()
	{
		//Draw top bar
		GUI.depth = 1;
		// The top bar starts at offset minus height, so offset 0 puts it just above the screen and
		// offset equal to height shows it fully; the bottom bar mirrors this.
		GUI.DrawTexture(new Rect(0, m_cinemaBarVertOffset-m_cinemaBarHeight, Screen.width, m_cinemaBarHeight), m_cinemaBarTexture, ScaleMode.StretchToFill);
		//Draw bottom bar
		GUI.DrawTexture(new Rect(0, Screen.height-m_cinemaBarVertOffset, Screen.width, m_cinemaBarHeight), m_cinemaBarTexture, ScaleMode.StretchToFill);
	}

	private IEnumerator TrackBars()
	{
		float time = 0f;
		while(time < barFadeInSpeed)
		{
			if(m_barsOn)
			{
				// Example: with barFadeInSpeed 0.75 and time 0.375, the bars show half their
				// height.
				m_cinemaBarVertOffset = (time/barFadeInSpeed)*m_cinemaBarHeight;
			}
			else
			{
				m_cinemaBarVertOffset = (1-(time/barFadeInSpeed))*m_cinemaBarHeight;
			}
			time += Time.deltaTime;
			yield return null;
		}
		// The loop can stop short of the end value, so the final offset is set exactly here.
		if(m_barsOn)
		{
			m_cinemaBarVertOffset = m_cinemaBarHeight;
		}
		else
		{
			m_cinemaBarVertOffset = 0f;
		}
	} 
}
