/*
 * Holds padding and size values as fractions, each limited to 0..1 in the Inspector.
 */
using UnityEngine;

public class DialogPlacement : MonoBehaviour {
    [Range(0,1)]
    public float m_leftPad;
    [Range(0,1)]
    public float m_topPad;
    [Range(0,1)]
    public float m_width = 1;
    [Range(0,1)]
    public float m_height = 1;
}
