/*
 * Pulses the object's scale by a fixed step every frame, reversing whenever the x scale reaches
 * 1.15 or drops to 0.9.
 */
using UnityEngine;

public class OscillateScale : MonoBehaviour
{
    public float m_scaleFactor = .005f;

    private Vector3 m_scaleVector;
    
    void Awake() 
    {
        m_scaleVector = new Vector3( m_scaleFactor, m_scaleFactor, m_scaleFactor );
    }

    void Update() 
    {
        if(this.gameObject.transform.localScale.x >= 1.15f || this.gameObject.transform.localScale.x <= 0.9f)
        {
        	// At the default 0.005 step, crossing the 0.25 band takes about 50 frames.
        	m_scaleFactor *= -1;
        	m_scaleVector = new Vector3( m_scaleFactor, m_scaleFactor, m_scaleFactor );
        }
        
        this.gameObject.transform.localScale += m_scaleVector;
    }
}
