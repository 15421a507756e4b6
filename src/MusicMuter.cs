/*
 * Binds a UI toggle to mute. On sets global volume to 0, off sets it to 1, and each change is
 * stored in PlayerPrefs under globalVolume.
 */
using UnityEngine;
using EazyTools.SoundManager;
using UnityEngine.UI;

public class MusicMuter : MonoBehaviour
{
	private Toggle toggle;
	// Use this for initialization
	void Start ()
	{
        toggle = GetComponent<Toggle>();
		// Only a volume of exactly 0 shows as muted.
		if (SoundManager.globalVolume == 0) {
            toggle.isOn = true;
		}

        toggle.onValueChanged.AddListener((x) =>
        {
            OnChanged();
        });
	}

    public void OnChanged()
    {
        if (toggle.isOn)
        {
			SoundManager.globalVolume = 0;
        }
        else 
		{
			SoundManager.globalVolume = 1;
		}
        PlayerPrefs.SetFloat("globalVolume", SoundManager.globalVolume);

	}
}
