using System.Collections.Generic;
using UnityEngine;

public class PhaseWithItems : Phase
{
    public Score ScoreController;
	public PhaseDebugSystem debugController;

    public List<Item> items;
    public ItemType Type;

    protected void InitMarkerPhase()
	{
        // This references the model's list, so found flags set here are the ones saved.
        items = ItemsModel.Instance.GetItemList(Type);
        if (debugController != null)
        {
            debugController.InitDebugPanel(items);
        }
        UpdateScore();
    }

	/// <summary>
	/// Refreshs score on UI
	/// </summary>
    public virtual void UpdateScore()
    {
        var total = items.Count;
        var found = ItemsModel.Instance.GetFoundItemsNumber(Type);

        if (ScoreController != null)
        {
            ScoreController.UpdateScore(found, total);
        }
        
        // Runs on every refresh once all are found, so completion can fire more than once.
        if (found >= total)
        {
            OnPhaseComplete();
        }
		else
		{
			HideCompleteState();
		}
    }

	/// <summary>
	/// Displays the marker name in AR - used to debug on Phase 2 for overlapping markers
	/// </summary>
	public void DisplayMarkerNameInDebugPanel(string markerName) {
        if (debugController != null)
        {
			debugController.UpdateCurrentMarker(markerName);
		}
	}
}
