/*
 * Erases every saved PlayerPrefs entry when this component starts.
 */
using UnityEngine;

public class ResetPlayerPrefs : MonoBehaviour
{

    private void Start()
    {
        PlayerPrefs.DeleteAll();
    }
}
