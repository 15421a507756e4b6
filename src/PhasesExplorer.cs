/*
 * Menu that enables a button for each phase already reached, comparing the saved phase in
 * GamePhase declaration order, and enables the data-send button only while sending is allowed. The
 * states are read once at Start, so later changes are not followed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhasesExplorer : MonoBehaviour
{
    public Button lvl1;
    public Button lvl2;
    public Button lvl3;
    public Button dataSend;

    // Use this for initialization
    private void Start()
    {
        lvl1.interactable = (MainController.Instance.currentGamePhase >= GamePhase.Phase1);
        lvl2.interactable = (MainController.Instance.currentGamePhase >= GamePhase.Phase2);
        lvl3.interactable = (MainController.Instance.currentGamePhase >= GamePhase.Phase3);
        dataSend.interactable = MainController.Instance.AllowSendData;
    }

    void Update()
    {
    }
}
