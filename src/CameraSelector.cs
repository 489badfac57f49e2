/*
 * Moves the player half a unit below the first child of the camera saved under "Camera" and
 * activates that camera; with no saved key, both steps use the first camera.
 */
using UnityEngine;

public class CameraSelector : MonoBehaviour
{
    public GameObject[] cameras;
    public GameObject player;

    Vector3 OFFSET = new Vector3(0, 0.5f, 0);
// Use this for initialization
    void Start () 
    {
        player.transform.position = cameras[PlayerPrefs.GetInt("Camera")].transform.GetChild(0).position - OFFSET;
        if (PlayerPrefs.HasKey("Camera"))
        {
            cameras[PlayerPrefs.GetInt("Camera")].SetActive(true);
        }
        else
            cameras[0].SetActive(true);
	}
}
