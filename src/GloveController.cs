using UnityEngine;

public class GloveController : MonoBehaviour
{
    // Glove hands
    public GameObject 				m_rightHand;
    /// <summary>
    /// Nullable so that Update can tell a missing hand, which it leaves alone, from a recorded
    /// position.
    /// </summary>
    public Vector3?	               	m_originalRightPosition;
	private float					m_rightVisible;
	private bool					m_hideRight;
	
	public GameObject				m_leftHand;
    public Vector3?	               	m_originalLeftPosition; //allows for null value
	private float					m_leftVisible;
	private bool					m_hideLeft;
	
	public bool HideRight 
	{ 
		get { return m_hideRight; } 
		set { m_hideRight = value; } 
	}
	
	public bool HideLeft 
	{ 
		get { return m_hideLeft; } 
		set { m_hideLeft = value; } 
	}

    private void Awake()
    {
        if (null != m_rightHand)
        {
            // Recorded in Awake, before Update moves the hand, so it is the true rest position.
            m_originalRightPosition = m_rightHand.transform.localPosition; //on awake, transform initial position
        }

        if (null != m_leftHand)
        {
            m_originalLeftPosition = m_leftHand.transform.localPosition; //on awake, transform initial position  right/lefthanded
        }
    }

    void Start()
    {
        // Both gloves start hidden and lowered; showing one only needs its Hide flag cleared.
        m_rightVisible = 0.0f;
        m_leftVisible = 0.0f;
        HideRight = true;
        HideLeft = true;
    }

    void Update()
    {
        float rightVisibility = (HideRight) ? 0 : 1;
        float leftVisibility = (HideLeft) ? 0 : 1;


        // A rate of 2 per second: at 60 fps each frame closes about 3% of the remaining gap, which
        // slows as the hand nears its target.
        float speed = 2.0f * Time.deltaTime;

        // limit speed to 1, so lerp cant overshoot
        speed = Mathf.Min(speed, 1.0f);

        // Transition the glove visibility
        m_rightVisible = Mathf.Lerp(m_rightVisible, rightVisibility, speed);
		m_leftVisible = Mathf.Lerp (m_leftVisible, leftVisibility, speed);

        // Move hand slightly up and down
        Vector3 offset = new Vector3(0, -0.5f, -0.2f);

        if (m_originalRightPosition != null)
        {
            var v = m_originalRightPosition.Value;
            var from = v + offset;
            var to = Vector3.Lerp(from, v, m_rightVisible);

            // Transition it out
            m_rightHand.transform.localPosition = to; //moves from from to original position
        }

		if (m_originalLeftPosition != null)
		{
			var v = m_originalLeftPosition.Value;
			var from = v + offset;
			var to = Vector3.Lerp(from, v, m_leftVisible);

			// Transition it out
			m_leftHand.transform.localPosition = to;
		}
    }
}
