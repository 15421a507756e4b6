/*
 * Base controller for a phase scene: it queues bottom messages, shows help and outro animations,
 * and advances the game through MainController. On completion it records NextPhase as the current
 * phase. Two seconds later it shows the outro. When the outro's duration has passed, it asks
 * MainController to load NextPhase if autoEndPhase is set.
 */
using UnityEngine;
using UnityEngine.UI;
using EazyTools.SoundManager;

public class Phase : MonoBehaviour
{


	public PhaseEnd PhaseEndController;

	public GameObject StartHelp;

	public GameObject MessagePanel;
	public BottomMessagingSystem animatedMessages;

	public AnimatedMessages initialHelp;
	public AnimatedMessages outro;

	private Text message;

	public GamePhase gamePhase;
	public GamePhase NextPhase;

    public void ChangeMessage(string msg)  {
		if (animatedMessages != null)
		{
			animatedMessages.AddMessage(msg);
		}
	}

	private void CacheMessageReference() {
		if (MessagePanel != null && message == null)
		{
			message = MessagePanel.GetComponentInChildren<Text>();
		}
	}

	public virtual void OnPhaseComplete()
	{
		//we check it cause ending credits scenes will also go through this path when exiting, not to be double counted
		if (gamePhase != GamePhase.Completed) {
			MainController.Instance.ChangeCurrentGamePhase(NextPhase);
		}
		
		// Invoke looks methods up by their string names, so renaming ShowOutro or PassToNextPhase
		// breaks these calls without a compile error.
		Invoke("ShowOutro", 2);
	}

	public void ShowOutro() {
		if (outro != null)
		{
			// The value from outro.Show() is the delay before PassToNextPhase runs; with no outro,
			// this path does not advance the phase.
			Invoke("PassToNextPhase", outro.Show());
		}
	}

	public void ShowEndDelayed() {
        if (PhaseEndController != null)
        {
            PhaseEndController.ShowPhaseEndContent();
		}
    }

	private void ShowPhaseComplete() {
        if (PhaseEndController != null)
        {
            PhaseEndController.ShowPhaseEndContent();
		}
    }

	public void HideCompleteState()
    {
		if (PhaseEndController != null)
        {
            PhaseEndController.HidePhaseEndContent();
		}
    }

	public virtual void EndPhase() {
        
		PassToNextPhase();
	}

	public void PassToNextPhase()
    {
        if (gamePhase != GamePhase.Completed && MainController.Instance.autoEndPhase)
        {
            MainController.Instance.PassToNextPhase(NextPhase);
        }
	}


	public void ToInventory()
	{
		MainController.Instance.LoadInventory();
	}

	/// <summary>
	/// show current phase help if was not shown so far
	/// call this on Start of each phase IMPORTANT
	/// </summary>
	protected void ShowHelpIfNewerShown()
	{
		// One key per phase enum name; the flag is set even when ShowHelp displays nothing.
		string key = "help_phase_" + this.gamePhase.ToString();
		if (!PlayerPrefs.HasKey(key))
		{
			ShowHelp();
			PlayerPrefs.SetInt(key, 1);
		}


	}

	/// <summary>
	/// Help is skipped while LoadPhaseWithHelp is false, and the flag is then set to true, so only
	/// the first request after it was cleared is suppressed.
	/// </summary>
	public void ShowHelp()
	{
		if (initialHelp != null && MainController.Instance.LoadPhaseWithHelp)
		{
			initialHelp.Show();
		}

		MainController.Instance.LoadPhaseWithHelp = true;
	}

}
