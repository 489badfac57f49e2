/*
 * Turns the camera toward a node's Focus by slerping the rotation with a factor of FocusSpeed ×
 * deltaTime. It moves the camera toward the player's head in first-person mode, or otherwise
 * toward the node's Move point, lerping with MoveSpeed × deltaTime. Snap sets both factors to 1,
 * so the camera jumps in one frame. Roll is zeroed each update.
 */
using UnityEngine;



public class CameraFocusState : CameraState
{

    private CameraNode m_node;
	private bool firstPerson;
	private Transform playerPosition;
	private Vector3 OFFSET = new Vector3(0, 0.5f, 0);

	public CameraNode Node
	{
		get { return m_node; }
		set { m_node = value; }
	}

	public CameraFocusState(CameraNode node, bool fp = false, PlayerController pc = null)
	{ 
		m_node = node;
		firstPerson = fp;
		if(fp)
		{
			// With fp true, pc must be non-null or this throws.
			playerPosition = pc.transform;	
		}
	}

	public override void Init(CameraController camera) 
    {
        base.Init(camera);
		if (Player.GloveController != null)
		{
			Player.GloveController.HideRight = true;
		}
    }

    public override void OnUpdate()
    {
        // A null node leaves the camera where it is.
        if (m_node == null)
        {
            return;
        }

        Vector3 position = Camera.transform.position;
        Vector3? lookAt = m_node.Focus;
        Vector3? movePos = m_node.Move;
        // Each frame covers this fraction of the remaining gap. Example: speed 0.7 at 60 fps gives
        // about 0.0117, so the camera slows as it nears the target.
        float focusSpeed = Time.deltaTime * m_node.FocusSpeed;
        float moveSpeed = Time.deltaTime * m_node.MoveSpeed;

        if(m_node.Snap)
        {
            focusSpeed = 1.0f;
            moveSpeed = 1.0f;
        }

        if (lookAt.HasValue)
        {
            Quaternion rotation = Quaternion.LookRotation(lookAt.Value - position);
            Camera.transform.rotation = Quaternion.Slerp(Camera.transform.rotation, rotation, focusSpeed);
        }

		// First-person mode ignores the node's Move point.
		if(firstPerson)
		{
			Camera.transform.position = Vector3.Lerp(position, playerPosition.position + OFFSET, moveSpeed);
		}
		else if (movePos.HasValue)
        {
			Camera.transform.position = Vector3.Lerp(position, movePos.Value, moveSpeed);
        }

        Vector3 rotEul = Camera.transform.localEulerAngles;
        rotEul.z = 0.0f;
        Camera.transform.localEulerAngles = rotEul;
    }
}
