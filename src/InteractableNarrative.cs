/*
 * Runs a conversation when the object is used. Interact locks the player, puts the camera into a
 * narrative state aimed at m_focus and starts the dialog controller of m_view, while a looping
 * theme fades in. Update watches that controller; once it stops running, Update fades the theme
 * out, unlocks the player and returns the camera to first person. While a conversation is active,
 * the "volume" parameter of the m_duckChannel mixer is set to -80 each frame; otherwise it is set
 * to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using System.Globalization;
using System.Text.RegularExpressions;
using DPek.Raconteur.RenPy.Display;

public class InteractableNarrative : Interactable
{
    public DialogRenPyView m_view;
    public Animator m_animator;
    public GameObject m_focus;
    public CameraNodeCollection m_cameraNodes;

    private CameraController m_camera;
    private bool m_active;

    public string m_name;
    public AudioClip m_song;
    public AudioMixerGroup m_duckChannel;
    private AudioSource m_source;
    private bool m_played;

    public override void Interact(PlayerController pc)
    {
        m_active = true;
        pc.Locked = true;
        m_camera = pc.CameraController;
        m_camera.SetState(new CameraNarrativeState(
            new CameraNode { Focus = m_focus.transform.position, FocusSpeed = 0.7f },
            m_cameraNodes,
            m_animator,
            m_view.m_controller));
        m_camera.PlayerController.Locked = true;

        // m_played is true only between a start and the end seen in Update, so a repeat Interact
        // during the same conversation does not restart the theme.
        if (!m_played)
        {
            StartCoroutine(FadeInTheme());
        }

        m_view.m_controller.StartDialog();
        m_played = true;
    }

    void Awake()
    {
        if (m_view == null) m_view = GetComponent<DialogRenPyView>();
        if (m_focus == null) m_focus = gameObject;
        // Added in Awake, before Start and any use, so the fades have a source; it loops and waits
        // for FadeInTheme to assign the clip.
        m_source = gameObject.AddComponent<AudioSource>();
        m_source.loop = true;
        m_source.playOnAwake = false;
    }

    public override void Start()
    {
        base.Start();
        m_active = false;
        if (string.IsNullOrEmpty(m_name))
        {
            // The default name is the script title with its digits removed, e.g. a title of guard2
            // gives guard.
            m_name = RemoveDigits(m_view.m_controller.Script.Title);
        }
    }

    string RemoveDigits(string key)
    {
        return Regex.Replace(key, @"\d", string.Empty);
    }

    void Update()
    {
        if (m_active)
        {
            if (!m_view.m_controller.Running)
            {
                m_active = false;
                StartCoroutine(FadeOutTheme());
                m_camera.PlayerController.Locked = false;
                m_camera.SetState(new CameraFirstPersonState());
                m_played = false;
            }

            if (null != m_duckChannel)
            {
                m_duckChannel.audioMixer.SetFloat("volume", -80.0f);
            }
        }
        else if (null != m_duckChannel)
        {
            m_duckChannel.audioMixer.SetFloat("volume", 0.0f);
        }
    }

    IEnumerator FadeOutTheme()
    {
        if (m_song != null)
        {
            for (float time = 0.0f; time < 1.0f; time += Time.deltaTime)
            {
                // Starts at the full theme volume of 1/3: at time 0 the volume is 0.333, falling
                // to 0 after one second.
                m_source.volume = Mathf.Clamp((1.0f - time), 0.0f, 3.0f) / 3.0f;
                yield return new WaitForEndOfFrame();
            }
            m_source.volume = 0.0f;
        }
        else
        {
            yield return null;
        }
    }

    IEnumerator FadeInTheme()
    {
        if (m_song != null)
        {
            m_source.clip = m_song;
            m_source.Play();
            // The time counts down from 1, so 1 - time rises from 0 and the volume climbs from 0
            // toward 1/3 over about one second. The final assignment then fixes the volume at
            // 0.333.
            for (float time = 1.0f; time > 0.0f; time -= Time.deltaTime)
            {
                m_source.volume = Mathf.Clamp((1.0f - time), 0.0f, 3.0f) / 3.0f;
                yield return new WaitForEndOfFrame();
            }
            m_source.volume = 0.333f;
        }
        else
        {
            yield return null;
        }
    }

    public override string GetHoverText()
    {
        // A fixed en-US culture keeps the casing independent of the device culture, e.g. "Talk to
        // Old Man".
        TextInfo info = new CultureInfo("en-US", false).TextInfo;
        return "Talk to " + info.ToTitleCase(m_name);
    }
}
