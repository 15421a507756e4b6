using UnityEngine;
using EazyTools.SoundManager;

public class Phase2 : PhaseWithItems
{
	private MarkerTech[] markers;

	public TargetItemPreview targetItem;


	void Start()
	{
		InitMarkerPhase();

		//marker will register to phase
		markers = GetComponentsInChildren<MarkerTech>();

		AttachItemsToMarkers();
		ShowHelp();

    }


    public override void OnPhaseComplete()
    {
        base.OnPhaseComplete();
    }

    public override void UpdateScore ()
	{
		base.UpdateScore();
		// A new random target is drawn once the current one is found; the saved one is kept until then.
		if (targetItem.currentItem != null && targetItem.currentItem.Found)
		{
			targetItem.SelectNextTarget();
		}
	}

	public bool MatchItemWithTarget(Item item)
    {
        if (targetItem != null && item == targetItem.currentItem)
        {
			return true;
        }
		return false;
    }

	public string GetCurrentTarget()
	{
		if (targetItem.currentItem != null)
		{
			return targetItem.currentItem.Name;
		}
		return null;
	}

	void AttachItemsToMarkers()
	{
		int j = 0;

		foreach (var marker in markers)
		{
			// Items wrap across markers exactly as in Phase1.
			if (j >= items.Count)
			{
				j = 0;
			}

			marker.phase = this;
			marker.AddRawItem(items[j]);

			j++;
		}

	}


}
