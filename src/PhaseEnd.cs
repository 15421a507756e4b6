/*
 * Phase-end panel. Each time it is enabled, it moves the submit control to its own parent and
 * schedules hiding itself after 5 s. Hiding also puts submit back at bottom-centre.
 */
using UnityEngine;
using UnityEngine.UI;
using EazyTools.SoundManager;

public class PhaseEnd : MonoBehaviour
{
    public Phase phase;
    public RectTransform submit;

    private void Start()
    {
        // Replaces any inspector value with the first Phase found in the scene.
        phase = FindObjectOfType<Phase>();    
    }

    public void ShowPhaseEndContent()
    {
		gameObject.SetActive (true);
	}

	public void HidePhaseEndContent()
    {
        gameObject.SetActive(false);

        submit.gameObject.SetActive(true);
        submit.localPosition = Vector3.zero;
        submit.anchorMin = new Vector2(0.5f, 0.0f);
        submit.anchorMax = new Vector2(0.5f, 0.0f);
        submit.anchoredPosition = new Vector2(0.5f, 0.0f);
    }


    void OnEnable()
    {
        Invoke("HidePhaseEndContent", 5f);
        if (submit != null)
        {
            // Reparenting keeps submit visible after this panel is deactivated.
            submit.transform.SetParent(gameObject.transform.parent);
        }
    }

    public void EndPhase()
    {
        if (phase != null)
        {
            phase.EndPhase();
        }
    }

}
