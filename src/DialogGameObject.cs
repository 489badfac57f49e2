/*
 * Acts as one line of dialog history owned by a DialogRenPyView, drawn as a GUI label with its own
 * copied style. The view sets its fields, calls RecalculateRect to compute m_target, then InitRect
 * to place m_rect one height lower so Update slides it up into place. Each entry is stacked
 * directly above NextDialogGameObject, the newer line, so the newest sits at the bottom of the
 * view. Update fades text in over 1 s and then ties alpha to height, dimming lines in the upper
 * half. After DelayedDestroy it fades out and destroys its GameObject.
 */
using UnityEngine;

/// <summary>
/// Dialog game object.
/// </summary>
public class DialogGameObject : MonoBehaviour
{
    /// <summary>
    /// Represents what side of the screen the dialogue should occupy.
    /// </summary>
    public enum Position
    {
        LEFT,
        RIGHT
    }

    DialogRenPyView m_view;
    DialogGameObject m_nextDialogGameObject;

    GUIStyle m_style;
    Position m_mode;
    string m_text;
    Vector2 m_padding;

    Rect m_target;
    Rect m_rect;

    Rect m_viewRect;

    /// <summary>
    /// Seconds of fade-in so far; text alpha follows it until it reaches 1.
    /// </summary>
    float m_fadein;
    /// <summary>
    /// Null means no fade-out requested; zero or below means the fade-out finished and the object
    /// is destroyed.
    /// </summary>
    float? m_fadeout;

    public DialogRenPyView View
    {
        get
        {
            return m_view;
        }
        set
        {
            m_view = value;
        }
    }

    public DialogGameObject NextDialogGameObject
    {
        get
        {
            return m_nextDialogGameObject;
        }
        set
        {
            m_nextDialogGameObject = value;
        }
    }

    public GUIStyle Style
    {
        get
        {
            return m_style;
        }
        set
        {
            m_style = value;
        }
    }

    public Position Mode
    {
        get
        {
            return m_mode;
        }
        set
        {
            m_mode = value;
        }
    }

    public string Text
    {
        get
        {
            return m_text;
        }
        set
        {
            m_text = value;
        }
    }

    public Vector2 Padding
    {
        get
        {
            return m_padding;
        }
        set
        {
            m_padding = value;
        }
    }

    public Rect Target
    {
        get
        {
            return m_target;
        }
    }

    public Rect Rect
    {
        get
        {
            return m_rect;
        }
    }

    void Awake()
    {
        m_fadein = 0;
        m_fadeout = null;
    }

    void Update()
    {
        if (m_fadeout != null && m_fadeout <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            // Left-side lines align right and right-side lines align left, so both sides hug the
            // centre of the view.
            switch (m_mode)
            {
                case Position.LEFT:
                    m_style.alignment = TextAnchor.UpperRight;
                    break;
                case Position.RIGHT:
                    m_style.alignment = TextAnchor.UpperLeft;
                    break;
            }

            // Size snaps to the target at once; only the position is eased.
            m_rect.width = m_target.width;
            m_rect.height = m_target.height;
            // At 60 fps t is about 0.05, so the label covers about 5% of the remaining distance
            // each frame.
            m_rect = LerpRectPos(m_rect, m_target, Time.deltaTime * 3);

            if (m_fadein < 1)
            {
                m_fadein += Time.deltaTime;
                float alpha = Mathf.Clamp(m_fadein, 0, 1);
                Color color = m_style.normal.textColor;
                color.a = alpha;
                m_style.normal.textColor = color;
                // A fade-out asked for during the fade-in is held at 1, so it counts down only
                // once the text is fully shown.
                if (m_fadeout != null)
                {
                    m_fadeout = 1;
                }
            }
            else
            {
                if (m_fadeout != null && m_fadeout > 0)
                {
                    m_fadeout -= Time.deltaTime;
                    float alpha = Mathf.Clamp((float)m_fadeout, 0, 1);
                    Color color = m_style.normal.textColor;
                    color.a = alpha;
                    m_style.normal.textColor = color;
                }
                else
                {
                    Color color = m_style.normal.textColor;
                    // Settled lines take their alpha from height, so they dim as newer lines push
                    // them up.
                    color.a = CalculateAlpha();
                    m_style.normal.textColor = color;
                }
            }
        }
    }

    void OnGUI()
    {
        GUI.Label(m_rect, m_text, m_style);
    }

    /// <summary>
    /// Call after RecalculateRect, since it starts from m_target.
    /// </summary>
    public void InitRect()
    {
        m_rect = m_target;
        m_rect.y += m_target.height;
    }

    /// <summary>
    /// Reads the newer entry's m_target, so that entry must be recalculated first.
    /// </summary>
    public void RecalculateRect()
    {
        m_viewRect = m_view.m_drawRect;

        m_target.x = m_viewRect.x;

        if (m_mode == Position.LEFT)
        {
            m_target.x += m_padding.x;
        }
        else
        {
            // With a view at x 0, width 800 and padding 10: LEFT gets x 10, RIGHT gets x 410, and
            // both get width 380.
            m_target.x += m_viewRect.width / 2 + m_padding.x;
        }

        m_target.width = m_viewRect.width / 2 - (m_padding.x * 2);

        GUIContent content = new GUIContent(m_text);
        float height = m_style.CalcHeight(content, m_target.width);

        float y = m_viewRect.y + m_viewRect.height - height;

        // The newest line is raised by BottomOffset so it sits above any menu choices drawn
        // beneath it.
        y -= m_view.BottomOffset;

        if (m_nextDialogGameObject != null)
        {
            // Older lines ignore the bottom edge and stack directly on top of the newer line's
            // target.
            y = m_nextDialogGameObject.m_target.y - height;
        }

        m_target.y = y - m_padding.y;
        m_target.height = height + m_padding.y;
    }

    public void DelayedDestroy()
    {
        // Starts the fade-out from the current alpha so the text doesn't jump.
        m_fadeout = CalculateAlpha();
    }

    float CalculateAlpha()
    {
        float alpha = 1;

        float bottom = m_rect.y + m_rect.height;
        // Alpha stays 1 while the bottom edge is in the lower half. With view y 0, height 600 and
        // bottom 150, it becomes (150 / 300)^3 = 0.125.
        if (bottom - m_viewRect.y < m_viewRect.height / 2)
        {
            alpha = (bottom - m_viewRect.y) / (m_viewRect.height / 2);
            alpha = Mathf.Clamp(alpha, 0, 1);
            alpha = Mathf.Pow(alpha, 3);
        }

        return alpha;
    }

    Rect LerpRectPos(Rect from, Rect to, float t)
    {
        // Snaps once the gap drops below float.Epsilon, so the lerp doesn't keep creeping forever.
        if (Mathf.Abs(from.x - to.x) < float.Epsilon)
        {
            from.x = to.x;
        }
        else
        {
            from.x = Mathf.Lerp(from.x, to.x, t);
        }

        if (Mathf.Abs(from.y - to.y) < float.Epsilon)
        {
            from.y = to.y;
        }
        else
        {
            from.y = Mathf.Lerp(from.y, to.y, t);
        }

        return from;
    }
}
