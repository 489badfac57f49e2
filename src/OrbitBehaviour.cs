/*
 * Moves the object each frame around its starting position along a closed loop of radius one,
 * starting at a random angle.
 */
using UnityEngine;

public class OrbitBehaviour : MonoBehaviour
{
	
	private Vector3 initialPos;
	private Vector3 targetPos;
    private float radian;
    private float radius = 1.0f;

    // Use this for initialization
    void Start()
    {
		radian = Random.Range(0.0f, Mathf.PI * 2);
		initialPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Advances 0.1 radian per second, so one loop takes about 63 seconds.
        radian += Time.deltaTime / 10;
        
        if(radian > Mathf.PI * 2) 
        {
            radian -= Mathf.PI * 2;
        }
        
        Vector3 pos = new Vector3();
        pos.x = Mathf.Sin(radian) * radius;
        pos.y = Mathf.Cos(radian) * radius;
        // Z repeats the sine, which tilts the loop into the plane where x equals z.
        pos.z = Mathf.Sin(radian) * radius;
		
		transform.position = pos + initialPos;
    }
}
