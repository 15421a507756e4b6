/*
 * Result form on the game-over screen: once the privacy box is ticked, submit checks name and
 * email locally, then a coroutine posts them to apiUrl. A JSON reply with ok true registers the
 * win in MainController and swaps the form for the thanks panel; error codes mark the wrong field
 * or show an alert. The submit button is off during the request and back on whenever a reply or a
 * network error arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SendData : MonoBehaviour
{
    public GameOver phase;
    public Button submit;
    public InputField nameInput;
    public InputField emailInput;
    public Toggle privacyToggle;

    public GameObject NetworkErrorAlert;
    public Text alertText;

    // The game's server, an inspector setting like the others.
    public string apiUrl = "https://game-api.example/apps/game/api/game_app.php";

    /// <summary>
    /// Session id returned by the server, sent back with later submits from this component.
    /// </summary>
    private string phpSessionID;

    // Use this for initialization
    private void Start()
    {
        submit.onClick.AddListener(() => { TrySendData(); });
        // Submit is usable only while the privacy toggle is on.
        privacyToggle.onValueChanged.AddListener((on) =>
        {
            submit.interactable = on;
        });
    }

    /// <summary>
    /// Marks a field light red after the server rejects it.
    /// </summary>
    private void setFieldIncorrect(InputField field)
    {
        ColorBlock clrBlock = field.colors;
        clrBlock.normalColor = new Color(1f, .7f, .7f, 1f);
        field.colors = clrBlock;
    }

    private void closeAfterSend()
    {
        phase.CloseForm();
    }

    private void openAlert(string msg)
    {
        alertText.text = msg;
        NetworkErrorAlert.SetActive(true);
    }

    private bool checkField(InputField field)
    {
        // Needs at least 5 characters: abcd fails and abcde passes; a pass resets the colour to
        // white.
        if (field.text.Length < 5)
        {
            ColorBlock clrBlock = field.colors;
            clrBlock.normalColor = new Color(1f, .7f, .7f, 1f);
            field.colors = clrBlock;
            return false;
        }
        else
        {
            ColorBlock clrBlock = field.colors;
            clrBlock.normalColor = Color.white;
            field.colors = clrBlock;
            return true;
        }
    }

    private bool checkEmail(InputField field)
    {
        if (field.text.Length > 5 && field.text.Contains("@") && field.text.Contains("."))
        {
            ColorBlock clrBlock = field.colors;
            clrBlock.normalColor = Color.white;
            field.colors = clrBlock;
            return true;
        }
        else
        {
            ColorBlock clrBlock = field.colors;
            clrBlock.normalColor = new Color(1f, .7f, .7f, 1f);
            field.colors = clrBlock;
            return false;
        }
    }

    public void EnableDisableButton(bool enable)
    {
    }

    public void TrySendData()
    {
        // The && skips the email check when the name fails, so the email colour keeps its last
        // state.
        if (checkField(nameInput) && checkEmail(emailInput))
        {
            // Off until a reply arrives, so one tap sends one request.
            submit.interactable = false;
            StartCoroutine(SendDataToAPI());
        }
    }

    IEnumerator SendDataToAPI()
    {
        Debug.Log("Send data to API");
        var form = new WWWForm();
        form.AddField("token", "YOUR_APP_TOKEN");
        if (!string.IsNullOrEmpty(phpSessionID))
        {
            form.AddField("session_id", phpSessionID);
        }
        form.AddField("name", nameInput.text);
        form.AddField("email", emailInput.text);
        WWW www = new WWW(apiUrl, form);
        // Resumes when the request finishes, with or without an error.
        yield return www;

        Debug.Log(www.text);
        // A null or empty error means a reply arrived; its body is still checked for ok.
        if (string.IsNullOrEmpty(www.error))
        {

            // A body that is no JSON (a server's warning page) counts as an answer without "ok".
            JSONNode N = null;
            try
            {
                N = JSON.Parse(www.text);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
            }

            bool ok = N != null && N["ok"].AsBool;

            if (ok)
            {
                // Only a reply carrying data.session_id updates the stored id.
                if (N["data"]["session_id"] != null)
                {
                    this.phpSessionID = N["data"]["session_id"].Value;
                }
                // Moves the game to the dragon phase and saves that no more sends are allowed,
                // then closes the form.
                MainController.Instance.OnPlayerWinRegistered();
                closeAfterSend();
            }
            else
            {
                if (N != null && N["error"] != null)
                {
                    int errorCode = N["error"]["code"].AsInt;
                    string errorMessage = N["error"]["message"].Value;
                    Debug.Log("error code: " + errorCode + ", " + errorMessage);
                    // Codes 2 and 3 both mark the email field; unknown codes and replies without
                    // an error object get the generic alert.
                    switch (errorCode)
                    {
                        case 1:
                            setFieldIncorrect(nameInput);
                            break;
                        case 2:
                            setFieldIncorrect(emailInput);
                            break;
                        case 3:
                            setFieldIncorrect(emailInput);
                            break;
                        case 4:
                            openAlert("Errore sul server, riprova più tardi");
                            break;
                        case 9:
                            openAlert("Avevi già spedito il tuo risultato");
                            break;
                        default:
                            openAlert("Errore");
                            break;
                    }
                }
                else
                {
                    openAlert("Errore");
                }
            }
            // Also runs after success, though the form is hidden by then.
            submit.interactable = true;
        }
        else
        {
            openAlert("Errore di communicazione con il server. Verifica la conessione ad internet.");
            submit.interactable = true;
        }
    }
}
