/*
 * Loads scene_Start asynchronously after a 0.1-second delay and shows the load progress through
 * the scrollbar's size.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLoader : MonoBehaviour {

	public Scrollbar scrollbar;

	// Use this for initialization
	void Start ()
	{
        scrollbar.size = 0;
        scrollbar.transform.gameObject.SetActive(false);

        StartCoroutine (StartLevelLoading());
	}

	IEnumerator StartLevelLoading()
	{
        yield return new WaitForSeconds(.1f);
        scrollbar.transform.gameObject.SetActive(true);

        AsyncOperation async = SceneManager.LoadSceneAsync("scene_Start");
		
		while (!async.isDone)
		{
			// Progress runs from 0 to 1, the same range as the scrollbar size.
			scrollbar.size = async.progress;
			yield return null;
		}
	}
}
