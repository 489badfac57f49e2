using UnityEngine;

public class Noise : MonoBehaviour {

	float rx;
	float ry;


	// Use this for initialization
	int count;
	void Start () {
		count = 0;
	}
	
	// Update is called once per frame
	void Update () {
		count++;
		// Rescales the guide texture about every 31 frames, so the rate depends on frame rate.
		if(count > 30) {
			rx = Random.Range( 3.5f, 4.5f );
			ry = Random.Range( 3.5f, 4.5f );
			GetComponent<Renderer>().material.SetTextureScale( "_SliceGuide", new Vector2( rx, ry ) );
			count = 0;
		}
	}
}
