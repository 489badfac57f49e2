/*
 * Covers the screen with a one-pixel texture of the chosen color, drawn full-screen in OnGUI while
 * fading is set. After waitTime seconds, the alpha falls to zero over about transitionTime
 * seconds. The texture is then destroyed and the overlay stops.
 */
using UnityEngine;
using System.Collections;

public class CameraFadeIn : MonoBehaviour
{
    public Color color;
    public float transitionTime;
    public float waitTime;

    private Texture2D m_tex;

    private float m_time;
    bool fading = true;

    void Awake()
    {
        m_tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        m_tex.SetPixel(0, 0, color);
        m_tex.Apply();
        

        Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_tex);
        StartCoroutine(FadeIn());
    }

    void OnGUI()
    {
        if (fading)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_tex);
        }
        
    }

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(waitTime);
        while (m_time <= transitionTime)
        {
            yield return new WaitForEndOfFrame();

            m_time += Time.deltaTime;
            float ratio = m_time / transitionTime;

            // The 1.05 factor reaches zero alpha slightly early: with transitionTime 2, alpha hits
            // 0 once m_time is about 1.905, before the loop ends at 2.
            color.a = Mathf.Clamp(1.0f - ratio * 1.05f, 0.0f, 1.0f);
            m_tex.SetPixel(0, 0, color);
            m_tex.Apply();
        }

        Destroy(m_tex);
        fading = false;
    }
}
