/*
 * Bobs this object's local height on a sine wave while movement input is held and the player isn't
 * locked, scaling the bob by input strength and setting the starting height back when input stops.
 */
using UnityEngine;

public class HeadBobbingController : MonoBehaviour
{
	const float				bobbingSpeed = 7.0f;
	const float				bobbingAmount = 0.05f;
	float					timer = 0.0f;
	float					midpoint;
	
	PlayerController		m_player;
	
	private void Awake()
	{
		GameObject obj = GameObject.FindGameObjectWithTag("Player");
		m_player = obj.GetComponent<PlayerController>();
		midpoint = transform.localPosition.y;
	}
	
	private void Update()
	{
		if (m_player.Locked)
		{
			return;
		}

		float waveSlice = 0.0f;
		float horizontal = Input.GetAxisRaw("Horizontal");
		float vertical = Input.GetAxisRaw("Vertical");
		
		// No input resets the phase, so the next step starts again at sin(0).
		if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0)
		{
			timer = 0.0f;
		}
		else
		{
			// The sine is sampled before the timer advances, so the first moving frame still gets
			// 0 and takes the rest branch.
			waveSlice = Mathf.Sin(timer);
			timer = timer + bobbingSpeed * Time.deltaTime;
			if (timer > Mathf.PI * 2)
			{
				timer = timer - (Mathf.PI * 2);
			}
		}
		
		if (waveSlice != 0)
		{
			float translateChange = waveSlice * bobbingAmount;
			float totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
			
			// Diagonal input sums to 2 and is clamped to 1, so diagonals bob no higher than
			// straight moves.
			totalAxes = Mathf.Clamp(totalAxes, 0.0f, 1.0f);
			
			translateChange = totalAxes * translateChange;

			Vector3 localPosition = transform.localPosition;
            localPosition.y = midpoint + translateChange;
            
			transform.localPosition = localPosition;
		}
		else
		{
			Vector3 localPosition = transform.localPosition;
			localPosition.y = midpoint;
			transform.localPosition = localPosition;
		}
	}
}
