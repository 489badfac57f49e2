/*
 * Runs a timed opening on a full-screen overlay drawn each OnGUI from a 1x1 texture: Start puts
 * the player in injured speed mode, if one is set, and launches ExitSequence. The coroutine plays
 * the music and shows 5 s of black. It then starts m_controller's dialog and fades the overlay
 * while easing the blur out, then runs a second, shorter fade. After 10 s it raises m_doneDone,
 * and 3 s later it starts m_lastController. Update watches m_doneDone and, once m_controller has
 * stopped, hands control back to the player. Done reports m_done, which is true only in the last
 * second of each fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DPek.Raconteur;
using DPek.Raconteur.RenPy.Script;
using DPek.Raconteur.RenPy.Display;


/// <summary>
/// Script for controlling the start of chapter 2.
/// </summary>
public class Chapter02IntroScript : MonoBehaviour
{
    public BlurEffect m_blur;
    public AudioClip m_music;
    public TitleDrop m_titleDrop;
    public RenPyController m_controller;
    public RenPyController m_lastController;
    public PlayerController playerController;

    private AudioSource m_source;

    private Texture2D m_fadeTexture;
    private bool m_done;
    private bool m_doneDone;

    /// <summary>
    /// Gets a value indicating whether this <see cref="Chapter02IntroScript"/> done.
    /// </summary>
    public bool Done
    {
        get
        {
            return m_done;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // The source is created here with loop and playOnAwake off, so the clip plays once, when
        // ExitSequence calls Play.
        m_source = gameObject.AddComponent<AudioSource>();
        m_source.loop = false;
        m_source.playOnAwake = false;

        //This is the color that the screen fades from.
        Color startColor = new Color(0.0f, 0.0f, 0.0f, 1f);
        // Opaque black from the first frame, so the scene stays hidden until the coroutine starts
        // fading.
        m_fadeTexture = new Texture2D(1, 1);
        m_fadeTexture.SetPixel(0, 0, startColor);
        m_fadeTexture.Apply();

    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        if (playerController != null)
        {
            playerController.TargetSpeedMode = PlayerController.SpeedMode.INJURED;
        }

        m_done = false;
        StartCoroutine(ExitSequence());
    }

    /// <summary>
    /// Raises the GUI event.
    /// </summary>
    void OnGUI()
    {
        // this will draw the fade texture over the whole screen
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_fadeTexture);
    }

    /// <summary>
    /// Exits the sequence.
    /// </summary>
    /// <returns>The sequence.</returns>
    IEnumerator ExitSequence()
    {
        Color currentColor = new Color(0.0f, 0.0f, 0.0f, 1f);
        // Frees the texture made in Awake before a new one replaces it.
        Destroy(m_fadeTexture);
        m_fadeTexture = new Texture2D(1, 1);
        m_fadeTexture.SetPixel(0, 0, currentColor);
        m_fadeTexture.Apply();

        m_source.clip = m_music;
        m_source.Play();

        yield return new WaitForSeconds(5.0f);

        m_controller.StartDialog();


        float time = 4f;

        while (time > 0)
        {
            // Alpha follows the remaining time: at time 2 the overlay is 2 / 4 = 0.5 opaque.
            currentColor.a = Mathf.Clamp(time / 4f, 0f, 1f);
            m_fadeTexture.SetPixel(0, 0, currentColor);
            m_fadeTexture.Apply();

            yield return new WaitForEndOfFrame();


            // The frame's delta is taken after the wait, so the loop runs about 4 s whatever the
            // frame rate.
            time -= Time.deltaTime;
            if (time < 1.2f)
            {
                // Blur shrinks quadratically over the last 1.2 s: at time 0.6 it is (0.5)^2 * 0.6
                // = 0.15.
                m_blur.blurSpread = Mathf.Pow(time / 1.2f, 2f) * 0.6f;
            }

            if (time < 1f)
            {
                m_done = true;
            }
        }

        //Tumble out
        m_blur.blurSpread = 0.0f;
        m_blur.enabled = false;
        currentColor.a = 0.0f;

        m_fadeTexture.SetPixel(0, 0, currentColor);
        m_fadeTexture.Apply();

        // Cleared so Done reads false again until the second fade is under 1 s from its end.
        m_done = false;

        time = 2f;

        while (time > 0.0f)
        {
            // Dividing by 3 while counting from 2 makes this fade start at 2/3 alpha: at time 1.5
            // alpha is 0.5.
            currentColor.a = Mathf.Clamp(time / 3f, 0f, 1f);
            m_fadeTexture.SetPixel(0, 0, currentColor);
            m_fadeTexture.Apply();
            yield return new WaitForEndOfFrame();

            time -= Time.deltaTime;
            if (time < 1.2f)
            {
                m_blur.blurSpread = Mathf.Pow(time * 1.2f, 2f) * 0.6f;
            }

            if (time < 1.0f)
            {
                m_done = true;
            }
        }

        yield return new WaitForSeconds(10.0f);

        m_doneDone = true;

        yield return new WaitForSeconds(3.0f);

        m_lastController.StartDialog();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // Waits for both the flag and the first dialog to stop; the flag is cleared so the
        // handover happens once.
        if (m_doneDone == true && !m_controller.Running)
        {
            FindObjectOfType<CameraController>().SetState(new CameraFirstPersonState());
            // Looks the player up by object name, so a GameObject named "Player" must exist.
            GameObject.Find("Player").GetComponent<PlayerController>().Locked = false;
            m_doneDone = false;
        }
        


    }
}
