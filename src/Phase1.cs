/*
 * Vintage phase: loads the items, finds the child MarkerVintage components and hands items to them
 * round-robin.
 */
using UnityEngine;
using EazyTools.SoundManager;

public class Phase1 : PhaseWithItems
{
	private MarkerVintage[] markers;

	void Start()
	{
		InitMarkerPhase();

		//marker will register to phase
		markers = GetComponentsInChildren<MarkerVintage>();

		AttachItemsToMarkers();

		ShowHelp();

	}

	void AttachItemsToMarkers()
	{
		int j = 0;

		foreach (var marker in markers)
		{
			// Extra markers wrap around. For example, 7 markers and 5 items give markers 6 and 7
			// the items 1 and 2.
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
