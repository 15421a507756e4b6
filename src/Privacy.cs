/*
 * Opens the privacy notice document in the system browser when its button is clicked; without a
 * Button component it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Privacy : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        Button b = GetComponent<Button>();
        if (b != null)
        {
            b.onClick.AddListener(() =>
            {
                Application.OpenURL("http://privacy.example/informativa-privacy/Informativa_Privacy.pdf");
            });
        }
    }
}
