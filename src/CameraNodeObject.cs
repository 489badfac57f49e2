/*
 * Scene-placed camera node: the camera moves to this object's position and looks at m_target.
 * ToCameraNode copies both positions and speeds into a new node, so later scene moves are not
 * reflected; m_target must be assigned.
 */
using UnityEngine;
using static DPek.Raconteur.Static;


public class CameraNodeObject : MonoBehaviour
{    
    public bool m_snap;
    //The look target.
    public Transform m_target;
    public float m_focusSpeed = 0.7f;
    public float m_moveSpeed = 0.7f;
    
    public CameraNode ToCameraNode()
    {
        return new CameraNode()
        {
            Snap = m_snap,
            Focus = m_target.position,
            FocusSpeed = m_focusSpeed,
            Move = transform.position,
            MoveSpeed = m_moveSpeed,
            Owner = gameObject
        };
    }
}
