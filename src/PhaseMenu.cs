/*
 * Menu button that swaps itself for a panel of buttons; the panel hides again after 2 s.
 */
using UnityEngine;
using UnityEngine.UI;
public class PhaseMenu : MonoBehaviour {

    public Button phaseMenuBtn;
    public GameObject btnPanel;

	// Use this for initialization
	void Start () {
        phaseMenuBtn.onClick.AddListener(()=>
        {
            // Clearing any pending hide means only the Invoke from this press closes the panel.
            if (IsInvoking("HideButtons"))
            {
                CancelInvoke("HideButtons");
            }
            OpenButtons();
        });	
	}

    void OpenButtons()
    {
        phaseMenuBtn.gameObject.SetActive(false);
        btnPanel.SetActive(true);
        Invoke("HideButtons", 2);
    }

    void HideButtons()
    {
        phaseMenuBtn.gameObject.SetActive(true);
        btnPanel.SetActive(false);
    }
}
