using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a UnityEngine.UI Text on the same GameObject.
/// </summary>
public class AppVersionDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Application.version comes from the player build settings.
		GetComponent<Text> ().text = "version: " + Application.version;
	}
}
