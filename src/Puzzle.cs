using UnityEngine;
/// <summary>
/// A stand-alone puzzle. Interface with a Unity GameObject.
/// </summary>
public abstract class Puzzle : MonoBehaviour
{
    protected bool m_active;
    
    public bool Active
    {
        get { return m_active; }
    }

    /// <summary>
    /// Does nothing by default. Subclasses set m_active and start their own logic.
    /// </summary>
    public virtual void StartPuzzle()
    {
    }
}
