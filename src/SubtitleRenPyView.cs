/*
 * Steps through a dialog script and draws the latest spoken line as a centred label across the
 * bottom 100 pixels of the screen. Update moves past statements: Say statements are stored for
 * OnGUI to draw and then passed, Pause statements hold progress through a coroutine, and any other
 * type is passed at once. OnGUI tints the text with the speaker's colour, or white when that
 * colour is fully transparent black.
 */
using DPek.Raconteur.RenPy.Display;
using DPek.Raconteur.RenPy.Script;
using System.Collections;
using UnityEngine;

/// <summary>
/// based on the class RenPyExample1
/// </summary>
public class SubtitleRenPyView : MonoBehaviour
{
    public bool m_autoStart;
    public RenPyController m_display;

    private FontManager m_fontSettings;
    private RenPySay m_lastSayStatement;
    private RenPyCharacterData m_currentSpeaker;
    private Color m_noColor = new Color(0, 0, 0, 0);
    /// <summary>
    /// Set while a pause coroutine is waiting; the pause stays current and is seen every frame, so
    /// this keeps it to one timer.
    /// </summary>
    private bool waiting = false;

    private void Awake()
    {
        m_fontSettings = GameObject.FindGameObjectWithTag("Settings").GetComponent<FontManager>();
    }

    private void Start()
    {
        if (m_autoStart)
        {
            m_display.StartDialog();
        }
    }

    private void Update()
    {
        //has the game ended
        if (!m_display.Running)
        {
            //Raconteur takes some time to end so this ensures that camera will not use the mouse input
            GameObject.Find("Camera").GetComponent<Interact>().enabled = true;

            m_display.StopDialog();
            // Clearing the stored line keeps an old subtitle from showing if the dialog runs again
            // before a new Say.
            m_lastSayStatement = null;
            return;
        }

        if (m_display.GetCurrentStatement() == null)
        {
            m_display.NextStatement();
        }

        //switch to manage speed of text
        switch (m_display.GetCurrentStatement().Type)
        {
            case RenPyStatementType.Say:
                RenPySay say = m_display.GetCurrentStatement() as RenPySay;
                m_currentSpeaker = m_display.GetSpeaker(say);
                m_lastSayStatement = m_display.GetCurrentStatement() as RenPySay;
                m_display.NextStatement();
                break;

            case RenPyStatementType.Pause:
                RenPyPause pause = m_display.GetCurrentStatement() as RenPyPause;
                StartCoroutine(WaitNextStatement(pause.WaitTime));
                break;

            default:
                m_display.NextStatement();
                // Recursing handles the new current statement in the same frame, so a run of other
                // statement types costs no frames but one call per statement.
                Update();
                break;
        }

       
    }

    private void OnGUI()
    {
        GUI.depth = 0;

        if (!m_display.Running || m_display.GetCurrentStatement() == null)
        {
            return;
        }

        if (m_lastSayStatement == null)
        {
            return;
        }

        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        // A speaker colour of (0,0,0,0) is treated as unset.
        style.normal.textColor = m_noColor != m_currentSpeaker.Color ? m_currentSpeaker.Color : Color.white;
        style.font = m_fontSettings.WrittenFont;
        style.fontSize = SettingsManager.FontSize;
        style.wordWrap = true; //don't render message off screen
        style.alignment = TextAnchor.MiddleCenter;

        float height = 100;
        float y = Screen.height - height;
        Rect rect = new Rect(0, y, Screen.width, height);
        GUI.Label(rect, m_lastSayStatement.Text, style);
    }

    /// <summary>
    /// wait some time until calling the next statement
    /// </summary>
    /// <param name="time">time for wait</param>
    private IEnumerator WaitNextStatement(float time)
    {
        // Calls made while a wait is in progress end at once without advancing.
        if (!waiting)
        {
            waiting = true;
            yield return new WaitForSeconds(time);
            m_display.NextStatement();
            waiting = false;
        }
    }
}
