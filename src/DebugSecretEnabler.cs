/*
 * Counts taps on its button and flips MainController's debug setting after five taps made within
 * four seconds of the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSecretEnabler : MonoBehaviour
{
    public int counter;

    // Use this for initialization
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClicked);
    }

    private void OnButtonClicked()
    {
        if (!IsInvoking("ResetCounter"))
        {
            // The window starts at the first tap and is not extended by later ones; when it ends,
            // the count drops to 0.
            Invoke("ResetCounter", 4);
        }
        counter++;
        if (counter >= 5)
        {
            MainController.Instance.EnableDebug();
            ResetCounter();
        }
    }

    private void ResetCounter()
    {
        counter = 0;
    }
}
