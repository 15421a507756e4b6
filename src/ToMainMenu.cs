/*
 * Button handler that returns to the main menu through MainController.
 */
using UnityEngine;

public class ToMainMenu : MonoBehaviour
{
    public void BachToMainMenu()
    {
        MainController.Instance.LoadMainMenu();
    }
}
