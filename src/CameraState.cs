/*
 * Base for camera states. CameraController calls Init with itself, then OnEnter, then OnUpdate
 * each LateUpdate, and OnExit when the state is replaced. Camera and Player are null-backed until
 * Init has run.
 */
using UnityEngine;

public abstract class CameraState 
{

    private CameraController m_cameraController;

    public CameraController Camera
    {
        get { return m_cameraController; }
    }

    protected PlayerController Player
    {
        get { return m_cameraController.PlayerController; }
    }

    #region Methods
    
    public virtual void Init(CameraController camera)
    {
        m_cameraController = camera;
    }
    
    public virtual void OnEnter() { }

    public virtual void OnUpdate() { }

    public virtual void OnExit() { }

    #endregion
}
