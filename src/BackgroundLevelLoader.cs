/*
 * Loads the named scene in the background from Start and holds its activation until changeScenes
 * is called.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class BackgroundLevelLoader : MonoBehaviour 
{
	public string level;
	AsyncOperation async;

	IEnumerator Start()
	{
		async = Application.LoadLevelAsync(level);
		async.allowSceneActivation = false;
		yield return async;
	}

	public void changeScenes()
	{
		async.allowSceneActivation = true;
	}
}
