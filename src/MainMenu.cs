/*
 * Main menu handlers: Start enables Continue only when the GameHasBeenPlayed preference exists,
 * and sets the send-data button from the stored SendData flag; the other public methods pass
 * navigation to MainController.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button ContinueGameButton;
    public GameObject Alert;
    public GameObject MainMenuPanel;
    public Button PhasesMenu;
    public Button SendDataBtn;

    // Use this for initialization
    void Start()
    {
        ContinueGameButton.interactable = PlayerPrefs.HasKey("GameHasBeenPlayed");
        PhasesMenu.interactable = true;

        // When SendData is absent, the button keeps the interactable state set in the scene.
        if (PlayerPrefs.HasKey("SendData"))
        {
            SendDataBtn.interactable = PlayerPrefs.GetInt("SendData") == 1;
        }
    }

    public void GetMarkers()
    {
        Application.OpenURL("http://downloads.example/markers/all.pdf");
    }

    /// <summary>
    /// If a saved game exists, hides the menu and shows the alert instead of starting over;
    /// otherwise starts at once.
    /// </summary>
    public void StartNewGameConditial()
    {
        if (PlayerPrefs.HasKey("GameHasBeenPlayed"))
        {
            MainMenuPanel.SetActive(false);
            Alert.SetActive(true);
        }
        else
        {
            StartNewGame();
        }
    }

    public void ResetGame()
    {
        ItemsModel.Instance.ClearItemsAndSavedFiles();
        // Runs after saved item files are cleared and removes every preference, including
        // GameHasBeenPlayed and SendData, before quitting.
        PlayerPrefs.DeleteAll();
        Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void ToInventory()
    {
        MainController.Instance.LoadInventory();
    }

    public void StartNewGame()
    {
        Debug.Log("Start new game");
        MainController.Instance.StartNewGame();
    }

    public void ContinueGame()
    {
        Debug.Log("Continue game");
        MainController.Instance.LoadCurrentGamePhase();
    }

    public void LoadPhase1()
    {
        MainController.Instance.LoadPhase(GamePhase.Phase1);
    }

    public void LoadPhase2()
    {
        MainController.Instance.LoadPhase(GamePhase.Phase2);
    }

    public void LoadDrago()
    {
        MainController.Instance.LoadPhase(GamePhase.Drago);
    }

    public void LoadGameOver()
    {
        // Setting SendData to 1 makes the send-data button interactable the next time Start runs.
        PlayerPrefs.SetInt("SendData", 1);
        MainController.Instance.LoadPhase(GamePhase.Completed);
    }
}
