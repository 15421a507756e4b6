/*
 * Debug-only button: hides itself unless debug mode is on; otherwise a click skips the first Phase
 * found in the scene on to its next phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelDebugButton : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        if (!MainController.Instance.DebugOn)
        {
            gameObject.SetActive(false);
            return;
        }
        GetComponent<Button>().onClick.AddListener(() => { FindObjectOfType<Phase>().PassToNextPhase(); });
    }
}
