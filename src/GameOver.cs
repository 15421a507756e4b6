/*
 * End screen that shows the send-result form while sending is allowed and the thanks panel
 * otherwise; CloseForm swaps them after a successful send.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public GameObject Form;
    public GameObject Thanks;

    // Use this for initialization
    private void Start()
    {
        Form.SetActive(MainController.Instance.AllowSendData);
        Thanks.SetActive(!MainController.Instance.AllowSendData);
    }

    public void CloseForm()
    {
        Form.SetActive(false);
        Thanks.SetActive(true);
    }
}
