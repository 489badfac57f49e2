using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// A drab GUI title object. Nothing too important, simply a class designed to waver
/// a screen in a translucent text leaving little to the imagination if the player missed the
/// title of the level while kind of blanking out.
/// </summary>
public class TitleDrop : MonoBehaviour
{
    public AudioClip m_clip;
    public AudioMixerGroup m_output;
    
    public string m_text;
    
    private float m_alpha;
    private AudioSource m_source;
    
    private FontManager m_fontManager;
    
    public void Awake()
    {
        // Requires an object tagged Settings that carries a FontManager when this wakes.
        GameObject settings = GameObject.FindGameObjectWithTag("Settings");
        m_fontManager = settings.GetComponent<FontManager>();
        
        // Convert string to uppercase.
        m_text = m_text.ToUpper();
    }
    
    /// <summary>
    /// Stopping first restarts a running drop at full opacity instead of running two fades.
    /// </summary>
    public void ActivateTitleDrop()
    {
        StopAllCoroutines();
        
        StartCoroutine(DoTitleDrop());
    }
    
    private IEnumerator DoTitleDrop()
    {
        // The first call adds an AudioSource to this object; later calls reuse it.
        if (m_source == null)
        {
            m_source = gameObject.AddComponent<AudioSource>();
        }
        AudioSource source = m_source;
        source.outputAudioMixerGroup = m_output;
        
        source.PlayOneShot(m_clip);
        
        m_alpha = 1.0f;
        
        // The title is held fully visible for 4 seconds, then fades over about one second.
        yield return new WaitForSeconds(4);
        
        while(m_alpha > 0.0f)
        {
            yield return new WaitForEndOfFrame();
            
            m_alpha -= Time.deltaTime;
        }
        
        // Clamps any overshoot so OnGUI stops drawing.
        m_alpha = 0.0f;
    }
    
    /// <summary>
    /// Draw the text with GUI.
    /// </summary>
    private void OnGUI()
    {
        // Skips building the style while the title is invisible.
        if(m_alpha <= 0.0f)
        {
            return;
        }
        
        // Covers the top two thirds of the screen, so the centred text sits above the middle.
        Rect nameRect = new Rect(0, 0, Screen.width, Screen.height * 0.66f);
        GUIStyle nameStyle = new GUIStyle();
        nameStyle.alignment = TextAnchor.MiddleCenter;
        nameStyle.normal.textColor = new Color(1.0f, 1.0f, 1.0f, m_alpha);
        nameStyle.font = m_fontManager.TitleFont;
        nameStyle.fontSize = SettingsManager.TitleSize;
        
        GUI.Label(nameRect, m_text, nameStyle);
    }
}
