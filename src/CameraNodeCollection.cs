/*
 * Collects the CameraNodeObject components under this object at Awake and looks one up by
 * GameObject name. A match returns a new CameraNode; with duplicate names the first match wins,
 * and no match returns null.
 */
using UnityEngine;
using static DPek.Raconteur.Static;

public class CameraNodeCollection : MonoBehaviour
{
    private CameraNodeObject[] m_nodes;

    private void Awake()
    {
        m_nodes = GetComponentsInChildren<CameraNodeObject>();
    }

    public CameraNode GetNode(string name)
    {
        foreach (CameraNodeObject obj in m_nodes)
        {
            if (obj.name == name)
            {
                return obj.ToCameraNode();
            }
        }
        return null;
    }
}
