using UnityEngine;
using Vuforia;
using EazyTools.SoundManager;

/// <summary>
/// Controller del singolo marker - in questo caso in stage di ritrovamento - (phase2) use per renderizzare in AR gli oggetti da ritrovare
/// </summary>
public class MarkerTech : MarkerDefault
{
	//mock per inventario
	public GameObject mock;

	public GameObject Ghost; //if found

	public Item RawItem;

	public TextMesh Message;
	public Phase2 phase;

	private GameObject shownAugmentation;

	private ParticleSystem particle;


	// Use this for initialization
	void Start()
	{
		RegisterTrackableEventHandler();
		particle = GetComponentInChildren<ParticleSystem>();
	}

	protected override void OnTrackingFound()
	{
		base.OnTrackingFound();

		if (RawItem != null)
		{
			if (!RawItem.Found)
			{
				// An unfound item counts only when it is the current target; otherwise its ghost
				// shows and it stays unfound.
				if (phase.MatchItemWithTarget(RawItem))
				{
					particle.Play();
					SoundManager.PlaySound(MainController.Instance.sounds.MarkerFound);
					shownAugmentation = Instantiate(AugmentationPrefab, AugmentationAnchor, false);

					RawItem.Found = true;
					ItemsModel.Instance.Save();
					// UpdateScore here also picks a new target.
					phase.UpdateScore();
				}
				else
				{
					phase.ChangeMessage("Qui non c'è l'oggetto che stai cercando");
					shownAugmentation = Instantiate(Ghost, AugmentationAnchor, false);

				}


				// Logged only for unfound items, to help with overlapping markers.
				phase.DisplayMarkerNameInDebugPanel(mTrackableBehaviour.TrackableName);

			}
			else
			{
				phase.ChangeMessage("Qui c'era " + RawItem.Name + ", ma lo hai già trovato");
				shownAugmentation = Instantiate(Ghost, AugmentationAnchor, false);

			}

		}

	}

	protected override void OnTrackingLost()
	{
		base.OnTrackingLost();

		if (shownAugmentation != null)
		{
			Destroy(shownAugmentation);
		}
	}

	/// <summary>
	/// Adds the raw item and sets default resources to load
	/// </summary>
	/// <param name="item">Item.</param>
	public void AddRawItem(Item item)
	{
		RawItem = item;

		AugmentationPrefab = MainController.Instance.GetItemPrefab(item.MarkerPrefabFull);
        if (AugmentationPrefab == null)
        {
			AugmentationPrefab = mock;
		}

		Ghost = MainController.Instance.GetItemPrefab(item.MarkerPrefabGhost);
        if (Ghost == null)
        {
			Ghost = mock;
        }
	}

}
