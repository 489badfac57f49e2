/*
 * On any trigger entry, reloads the level that is loaded now.
 */
using UnityEngine;

public class TriggerSceneReset : MonoBehaviour {
	void OnTriggerEnter() {
		Application.LoadLevel(Application.loadedLevel);
	}
}
