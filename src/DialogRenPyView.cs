/*
 * Steps a RenPy controller each frame and draws it. Say lines become DialogGameObject entries,
 * Menu statements take a choice from the vertical axis, Fire1 or the mouse, Pause waits in a
 * coroutine, and anything else is skipped at once. OnGUI draws the backdrop, the centre divider, a
 * blinking arrow and the menu choices. The choices' total height is stored as BottomOffset, which
 * pushes the history lines upward. m_history keeps the newest entry first, is capped at 100, and
 * is faded out entirely when the controller stops running.
 */
using UnityEngine;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Script;
using DPek.Raconteur.RenPy.Display;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Dialog ren py view.
/// </summary>
public class DialogRenPyView : MonoBehaviour
{
    public bool m_autoStart;
    public RenPyController m_controller;

    FontManager m_fontSettings;

    GUIStyle m_style;
    int m_guiDepth = 2;

    Vector2 m_padding = new Vector2(10, 10);

    Texture2D m_background;
    public Texture2D m_middleTexture;
    public Texture2D m_bottomTexture;

    public Texture2D m_downArrowTexture;

    public Texture2D m_selectionTexture;

    float m_dividerAlpha;

    float m_timeOnStatement;
    bool m_inHitbox;

    /// <summary>
    /// Direction of the last axis push; a held stick moves the selection once, until it returns to
    /// the dead zone.
    /// </summary>
    int m_axisSign;

    /// <summary>
    /// Index of the highlighted menu choice, changed by both the axis in Update and mouse hover in
    /// OnGUI.
    /// </summary>
    int m_selectedIndex;

    float m_bottomOffset;


    /// <summary>
    /// Set once the current Say line has its history entry; NextStatement clears it.
    /// </summary>
    bool m_addedToHistory;

    LinkedList<DialogGameObject> m_history;

    /// <summary>
    /// Screen-pixel region for all drawing; SetPlacement overwrites it.
    /// </summary>
    public Rect m_drawRect = new Rect(0, 0, Screen.width, Screen.height);

    public float BottomOffset
    {
        get
        {
            return m_bottomOffset;
        }
    }



    /// <summary>
    /// Blocks Fire1 from advancing on the first frame the dialog is running.
    /// </summary>
    bool justStarted;
    /// <summary>
    /// Stops repeated Pause handling from stacking waits, since Update meets the same Pause
    /// statement every frame.
    /// </summary>
    bool waiting;

    void Awake()
    {
        if (m_controller == null) m_controller = GetComponent<RenPyController>();

        // Throws in Awake unless an object tagged Settings with a FontManager is present.
        m_fontSettings = GameObject.FindGameObjectWithTag("Settings").GetComponent<FontManager>();
        m_style = new GUIStyle();
        m_style.alignment = TextAnchor.MiddleCenter;
        m_style.normal.textColor = Color.white;
        m_style.font = m_fontSettings.WrittenFont;
        m_style.wordWrap = true;
        m_style.alignment = TextAnchor.MiddleCenter;
    }

    void Start()
    {

        m_dividerAlpha = 0;
        m_timeOnStatement = 0;
        m_inHitbox = false;
        m_axisSign = 0;
        m_selectedIndex = 0;
        m_bottomOffset = 0;
        m_addedToHistory = false;

        m_history = new LinkedList<DialogGameObject>();

        justStarted = true;

        m_background = new Texture2D(1, 1);
        m_background.SetPixel(0, 0, new Color(0, 0, 0, 0.75f));
        m_background.Apply();


        if (m_autoStart == true)
        {
            m_controller.StartDialog();
        }
    }

    void Update()
    {
        // While stopped, every entry, oldest first, starts its fade-out, and justStarted is raised
        // for the next run.
        if (!m_controller.Running)
        {
            justStarted = true;

            while (m_history.Count > 0)
            {
                m_history.Last.Value.DelayedDestroy();
                m_history.RemoveLast();
            }

            m_controller.StopDialog();
            return;
        }
        
        // A null statement means nothing has been stepped to yet, so it advances first.
        if (m_controller.GetCurrentStatement() == null)
        {
            NextStatement();
        }

        RenPyStatementType type = m_controller.GetCurrentStatement().Type;
        RenPyStatement statement = m_controller.GetCurrentStatement();

        m_timeOnStatement += Time.deltaTime;

        switch (type)
        {
            case RenPyStatementType.Say:
                RenPySay say = m_controller.GetCurrentStatement() as RenPySay;
                RenPyCharacterData speaker = m_controller.GetSpeaker(say);

                // Set before AddToHistory, which copies the style and so takes the speaker's
                // colour.
                m_style.normal.textColor = speaker.Color;

                DialogGameObject.Position mode = DialogGameObject.Position.LEFT;

                // Only this one speaker name is placed on the right half.
                if (speaker.Name == "Sophie")
                {
                    mode = DialogGameObject.Position.RIGHT;
                }

                if (!m_addedToHistory)
                {
                    AddToHistory(say.Text, mode);
                    m_addedToHistory = true;
                }

                if (Input.GetButtonDown("Fire1") && !justStarted)
                {
                    NextStatement();
                }
                break;

            case RenPyStatementType.Menu:
                RenPyMenu menu = m_controller.GetCurrentStatement() as RenPyMenu;

                // Up lowers the index, and index 0 is drawn topmost, so the highlight moves up on
                // screen.
                if (Input.GetAxisRaw("Vertical") > 0.1f)
                {
                    if (m_axisSign <= 0)
                    {
                        m_axisSign = 1;
                        m_selectedIndex -= 1;
                    }
                }
                else if (Input.GetAxisRaw("Vertical") < -0.1f)
                {
                    if (m_axisSign >= 0)
                    {
                        m_axisSign = -1;
                        m_selectedIndex += 1;
                    }
                }
                else
                {
                    m_axisSign = 0;
                }

                int maxIndex = menu.GetChoices().Count - 1;
                m_selectedIndex = Mathf.Clamp(m_selectedIndex, 0, maxIndex);

                // The 0.5 s delay keeps the press that ended the previous statement from picking a
                // choice.
                if (m_timeOnStatement > 0.5f && Input.GetButtonDown("Fire1"))
                {
                    // A mouse click counts only over a choice; m_inHitbox comes from the last
                    // OnGUI pass.
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (!m_inHitbox)
                        {
                            break;
                        }
                    }

                    string choice = menu.GetChoices()[m_selectedIndex];
                    m_controller.PickChoice(menu, choice);

                    m_selectedIndex = 0;
                    // The choices are gone, so the history drops back to the bottom.
                    m_bottomOffset = 0;
                    RecalculateHistoryRects();
                    NextStatement();
                }
                break;
            case RenPyStatementType.Pause:
                RenPyPause pause = statement as RenPyPause;
                StartCoroutine(WaitNextStatement(pause.WaitTime));
                break;
            default:
                NextStatement();
                // Recurses so the statement after a skipped one is handled in the same frame; each
                // skipped statement adds one call level.
                Update();
                break;
        }

        justStarted = false;

    }

    void OnGUI()
    {
        m_style.fontSize = SettingsManager.FontSize;

        //Dialog controller box backdrop.
        GUI.depth = m_guiDepth / 2;
        if (m_controller.Running)
        {
            GUI.DrawTexture(new Rect(m_drawRect.x, m_drawRect.y, m_drawRect.width, m_drawRect.height), m_background);
        }

        GUI.depth = m_guiDepth;
        DrawDivider(m_drawRect.x + m_drawRect.width / 2, m_drawRect.y, m_drawRect.height);

        // OnGUI runs for layout and for repaint; the divider fades once a frame.
        float fade = Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
        if (!m_controller.Running || m_controller.GetCurrentStatement() == null)
        {
            // Fading by the repaint delta takes the divider from 1 to 0 in about one second.
            m_dividerAlpha = Mathf.Clamp(m_dividerAlpha - fade, 0, 1);
            return;
        }

        m_dividerAlpha = Mathf.Clamp(m_dividerAlpha + fade, 0, 1);

        // Cleared each pass and set again only when the mouse is over a choice.
        m_inHitbox = false;

        switch (m_controller.GetCurrentStatement().Type)
        {
            case RenPyStatementType.Say:
                if (m_timeOnStatement > 2f)
                {
                    //Divider bottom arrow.
                    float a = Mathf.Sin(m_timeOnStatement * Mathf.PI);
                    Rect arrowRect = m_drawRect;
                    arrowRect.x = arrowRect.x + arrowRect.width / 2 - 8;
                    arrowRect.width = 16;
                    arrowRect.y = arrowRect.y + arrowRect.height;
                    arrowRect.height = 14;
                    Color oldColor = GUI.color;
                    Color arrowColor = GUI.color;
                    arrowColor.a = a;
                    GUI.color = arrowColor;
                    GUI.DrawTexture(arrowRect, m_downArrowTexture, ScaleMode.StretchToFill);
                    GUI.color = oldColor;
                }
                break;
            case RenPyStatementType.Menu:
                m_style.normal.textColor = Color.white;
                m_style.alignment = TextAnchor.UpperLeft;

                RenPyMenu menu = m_controller.GetCurrentStatement() as RenPyMenu;


                float spacing = 18;
                float fBottomOffset = m_padding.y * 2;
                float x = m_drawRect.x + m_drawRect.width / 2 + m_padding.x + spacing;
                // Choices build upward from the bottom of the right half; x leaves room for the
                // selection arrow.
                float y = m_drawRect.y + m_drawRect.height;
                float width = m_drawRect.width / 2 - m_padding.x * 3 - spacing;
                Rect rect = new Rect (x, y, width, 0);
                List<string> choices =  menu.GetChoices();
                // Runs from last to first so each choice is placed above the one after it, leaving
                // choice 0 on top.
                for (int i = choices.Count - 1; i >= 0; i--)
                {
                    string choice = choices[i];
                    GUIContent content = new GUIContent(choice);
                    float height = m_style.CalcHeight(content, width);
					height += m_padding.y;
					rect.y -= height;
                    rect.height = height;

                    fBottomOffset += height;

                    Vector2 mousePos = Input.mousePosition;
                    // Input.mousePosition counts from the bottom, while GUI rects count from the
                    // top.
                    mousePos.y = Screen.height - mousePos.y;

                    Rect hitBox = rect;
					// Shifted up half the padding to line up with the label text.
					hitBox.y -= m_padding.y / 2;
                    if (hitBox.Contains(mousePos))
                    {
                        // Hovering selects, so a click goes to the choice under the mouse.
                        m_selectedIndex = i;
                        m_inHitbox = true;
                    }

                    Color color = Color.white;

                    if (m_selectedIndex == i)
                    {
                        color.a = 1;
                        m_style.normal.textColor = color;

                        Rect arrow = rect;
                        arrow.x -= spacing + m_padding.x / 2;
                        arrow.width = spacing;
                        arrow.height = spacing;

                        GUI.DrawTexture(arrow, m_selectionTexture);
                    }
                    else
                    {
                        color.a = 0.6f;
                        m_style.normal.textColor = color;
                    }

                    GUI.Label(rect, choice, m_style);
                }

                // Starts at 20 (two paddings) plus each choice's height; history is laid out again
                // only when this total changes.
                if (Mathf.Abs(fBottomOffset - m_bottomOffset) > float.Epsilon)
                {
                    m_bottomOffset = fBottomOffset;
                    RecalculateHistoryRects();
                }
                break;
            default:
                m_bottomOffset = 0;
                break;
        }
    }

    IEnumerator WaitNextStatement(float time)
    {
        if(!waiting)
        {
            waiting = true;
            yield return new WaitForSeconds(time);
            NextStatement();
            waiting = false;
        }
        
    }

    /// <summary>
    /// Resets the per-statement state that Say and Menu handling rely on.
    /// </summary>
    void NextStatement()
    {
        m_controller.NextStatement();
        m_addedToHistory = false;
        m_timeOnStatement = 0;
    }

    void AddToHistory(string text, DialogGameObject.Position mode)
    {
        GameObject go = new GameObject();
        go.name = "DialogGameObject";
        go.transform.parent = transform;

        Color color = m_style.normal.textColor;
        // New entries start invisible so their own fade-in shows them.
        color.a = 0;

        DialogGameObject dialog = go.AddComponent<DialogGameObject>();
        dialog.View = this;
        dialog.Style = new GUIStyle(m_style);
        dialog.Style.normal.textColor = color;
        dialog.Mode = mode;
        dialog.Text = text;
        dialog.Padding = m_padding;

        if (m_history.First != null)
        {
            // The previous newest entry now stacks above this one.
            m_history.First.Value.NextDialogGameObject = dialog;
        }

        m_history.AddFirst(dialog);

        while (m_history.Count > 100)
        {
            // Entries past the cap are destroyed at once, without a fade.
            Destroy(m_history.Last.Value.gameObject);
            m_history.RemoveLast();
        }

        RecalculateHistoryRects();

        // Needs the target from RecalculateHistoryRects, so it runs last.
        dialog.InitRect();
    }

    void RecalculateHistoryRects()
    {
        // Iterates newest first, so each entry's newer neighbour is already laid out when it reads
        // its target.
        foreach (DialogGameObject dialog in m_history)
        {
            dialog.RecalculateRect();
        }
    }

    void DrawBox(float x, float y, float width, float height)
    {
        Rect textBoxRect = new Rect(x, y, width, height);

        // Builds a new 0.6-alpha texture on every call and sets it on the current skin's box
        // style, so other boxes drawn with that skin use it too.
        Texture2D a = new Texture2D(1, 1);
        a.SetPixel(0, 0, new Color(0, 0, 0, 0.6f));
        a.Apply();

        GUI.skin.box.normal.background = a;
        GUI.Box(textBoxRect, GUIContent.none);
    }

    void DrawDivider(float x, float y, float height)
    {
        ScaleMode scaleMode = ScaleMode.StretchToFill;
        float thickness = 8;

        Color oldColor = GUI.color;
        Color transparentColor = GUI.color;
        transparentColor.a = m_dividerAlpha;
        GUI.color = transparentColor;
        // The column ends one thickness early; that bottom 8 px square uses the bottom texture.
        GUI.DrawTexture(new Rect(x - thickness / 2, y, thickness, height - thickness), m_middleTexture, scaleMode);
        GUI.DrawTexture(new Rect(x - thickness / 2, y + height - thickness, thickness, thickness), m_bottomTexture, scaleMode);

        GUI.color = oldColor;
    }

    public void SetPlacement(DialogPlacement placement)
    {
        // Placement values are screen fractions: leftPad 0.1 and width 0.8 on a 1920 px screen
        // give x 192 and width 1536.
        m_drawRect.x = placement.m_leftPad * Screen.width;
        m_drawRect.y = placement.m_topPad * Screen.height;
        m_drawRect.width = placement.m_width * Screen.width;
        m_drawRect.height = placement.m_height * Screen.height;
        RecalculateHistoryRects();
    }

}
