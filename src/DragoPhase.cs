/*
 * Phase for the dragon scene: it shows help at Start and plays the touch-me slides when the marker
 * is found. After a tap it reveals the end button, which moves to NextPhase.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragoPhase : Phase
{
    public Button endBtn;
    public AnimatedMessages touchme;

    // Use this for initialization
    private void Start()
    {
        ShowHelp();
        endBtn.onClick.AddListener(() =>
        {
            MainController.Instance.PassToNextPhase(NextPhase);
        });
    }

    public void FinishDragoPhase()
    {
        endBtn.gameObject.SetActive(true);
    }

    public void ShowTouchMe()
    {
        touchme.Show();
    }

    public override void OnPhaseComplete()
    {
        if(MainController.Instance.AllowSendData)
        {
            // Only while results may still be sent; after a registered win, the end button is
            // never revealed here.
            Invoke("FinishDragoPhase",1f);
        }
    }
}
