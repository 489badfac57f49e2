/*
 * Mouse-look state. Each update places the camera half a unit above the player. Unless the player
 * is locked, it adds the Camera X and Camera Y axes times 3 to yaw and pitch. Pitch is clamped to
 * ±89 degrees and yaw wraps within 0–360.
 */
using UnityEngine;

public class CameraFirstPersonState : CameraState
{
    private const float SENSITIVITY = 3.0f;  // Mouse sensitivity
    private Vector3 OFFSET = new Vector3(0, 0.5f, 0);

    public override void Init(CameraController camera) 
    {
        base.Init(camera);
		// Shows the right glove, which the focus states hide.
		if (Player.GloveController != null)
		{
			Player.GloveController.HideRight = false;
		}
    }    

    public override void OnUpdate()
    {
        Vector3 player = Camera.PlayerController.transform.position;

        Camera.transform.position = player + OFFSET;

        // A locked player still has the camera follow their position; only the rotation is frozen.
        if (Player.Locked == true)
        {
            return;
        }

        Vector3 velocity = new Vector3();
        velocity.x = Input.GetAxis("Camera X") * SENSITIVITY;
        velocity.y = Input.GetAxis("Camera Y") * SENSITIVITY;
        // Without the inverted setting, the vertical axis is negated before it is applied to
        // pitch.
        velocity.y *= (SettingsManager.Inverted ? (1) : (-1));

        float x = Camera.transform.localEulerAngles.x + velocity.y;
        // Euler x comes back as 0–360. NormalizeX maps 350 to -10 before clamping, so a 10° upward
        // look is kept rather than clamped to 89.
        x = this.NormalizeX(x);

        float y = Camera.transform.localEulerAngles.y + velocity.x;
        // Example: 365 becomes 5, and -10 becomes 350.
        y = Wrap(y, 0, 360);


        Camera.transform.localEulerAngles = new Vector3(x, y, 0);

    }


    private float NormalizeX(float angle)
    {
        if (angle > 180)
        {
            angle -= 360;
        }
        angle = Mathf.Clamp(angle, -89, 89);
        return angle;
    }

    private float Wrap(float value, float min, float max)
    {
        while (value < min)
        {
            value += (max - min);
        }

        // The test is strict, so exactly 360 is left as it is.
        while (value > max)
        {
            value -= (max - min);
        }

        return value;
    }
    
   
}
