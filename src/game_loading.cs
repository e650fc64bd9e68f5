/*
 * Waits 3.5 seconds after start, then loads the gamemenu scene asynchronously, yielding each frame
 * until loading finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class game_loading : MonoBehaviour 
{
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds (3.5f);

		AsyncOperation operation = SceneManager.LoadSceneAsync ("gamemenu");
		while (!operation.isDone){

			yield return null;

		}


	}


}
