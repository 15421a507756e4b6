/*
 * Quits the application when the Button on this object is clicked; Unity ignores Quit in the
 * editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Quit : MonoBehaviour {
	void Start()
	{
		var btn = GetComponent<Button>();
		btn.onClick.AddListener(() => {
			Application.Quit();
		});
	}
}
