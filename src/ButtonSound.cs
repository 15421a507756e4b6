/*
 * Plays the shared button-press clip as a UI sound whenever the Button on the same GameObject is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {
	
    AudioClip pressSound;
	// Use this for initialization
	void Start () {
        pressSound = MainController.Instance.sounds.ButtonPress;

        GetComponent<Button>().onClick.AddListener(() =>
        {
            EazyTools.SoundManager.SoundManager.PlayUISound(pressSound);
        });
	}

}
