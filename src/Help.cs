/*
 * Spawns the help prefab on the parent canvas the first time a given phase's scene opens, and
 * remembers this in PlayerPrefs under Help plus the phase number.
 */
using UnityEngine;

public class Help : MonoBehaviour
{
    public GamePhase GamePhase;
    public GameObject HelpPrefab;

    // Use this for initialization
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("Help" + (int)GamePhase))
        {
            Instantiate(HelpPrefab, GetComponentInParent<Canvas>().transform, false);
        }
        // Written on every visit, for example key Help2 for a phase whose value is 2;
        // StartNewGame's DeleteAll makes help show again.
        PlayerPrefs.SetInt("Help" + (int)GamePhase, 1);
    }
}
