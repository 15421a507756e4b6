/*
 * In the intermediate loading scene, starts loading asynchronously the scene named in
 * MainController.LoadingScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScenes : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SceneManager.LoadSceneAsync(MainController.Instance.LoadingScene);
	}
}
