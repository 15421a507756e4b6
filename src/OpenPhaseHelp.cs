using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// just an open phase help button controller, to be attached to a button to open the phase help
/// </summary>
public class OpenPhaseHelp : MonoBehaviour
{
	void Start()
	{
		var btn = GetComponent<Button>();
		if (btn != null)
		{
            btn.onClick.AddListener(()=> {
                // Looks the phase up on each click, so it follows whichever Phase is in the scene
                // then; with none, this throws.
                FindObjectOfType<Phase>().ShowHelp();
            });
		}
	}
}
