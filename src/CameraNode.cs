/*
 * Data object for a camera target: an optional Focus point to look at and an optional Move point
 * to go to, each with a speed factor, plus a Snap flag and an owning GameObject. By default both
 * points are null, so there is no look or move, and both speeds are 1.
 */
using UnityEngine;
using DPek.Raconteur.RenPy.Display;
using static DPek.Raconteur.Static;


public class CameraNode
{
    /// <summary>
    /// When true, CameraFocusState uses a factor of 1 and ignores both speeds.
    /// </summary>
    private bool m_snap;

    private Vector3? m_focus;
    private float m_focusSpeed;
    private Vector3? m_move;
    private float m_moveSpeed;
    /// <summary>
    /// CameraNarrativeState reads a DialogPlacement from this object.
    /// </summary>
    private GameObject m_owner;

    public CameraNode()
    {
        m_snap = false;
        m_move = null;
        m_moveSpeed = 1.0f;
        m_focus = null;
        m_focusSpeed = 1.0f;

    }

    public bool Snap
    {
        get { return m_snap; }
        set { m_snap = value; }
    }
    public Vector3? Focus
    {
        get { return m_focus; }
        set { m_focus = value; }
    }
    public float FocusSpeed
    {
        get { return m_focusSpeed; }
        set { m_focusSpeed = value; }
    }
    public Vector3? Move
    {
        get { return m_move; }
        set { m_move = value; }
    }
    public float MoveSpeed
    {
        get { return m_moveSpeed; }
        set { m_moveSpeed = value; }
    }
    public GameObject Owner
    {
        get { return m_owner; }
        set { m_owner = value; }
    }
}
