using UnityEngine;
using Vuforia;
using EazyTools.SoundManager;

/// <summary>
/// Controller del singolo marker - in questo caso in stage di ritrovamento - (phase1) use per renderizzare in AR gli oggetti da ritrovare
/// </summary>
public class MarkerVintage : MarkerDefault
{
	//mock per inventario
	public GameObject mock;

	public GameObject Ghost; //if found

	public Item RawItem;

	public TextMesh Message;
	public Phase1 phase;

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
			// The first detection of an unfound item marks it found, saves it and rescores; later
			// detections only show the ghost.
			if (!RawItem.Found)
			{
				particle.Play();
				SoundManager.PlaySound(MainController.Instance.sounds.MarkerFound);
				// The spawned model lives only until tracking is lost.
				shownAugmentation = Instantiate(AugmentationPrefab, AugmentationAnchor, false);
				RawItem.Found = true;
				ItemsModel.Instance.Save();
				phase.UpdateScore();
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

		if (shownAugmentation != null) {
			Destroy(shownAugmentation);
		}

	}

	

	public void AddRawItem(Item item) {
		RawItem = item;

		// A missing prefab falls back to the mock so instantiation always has an object.
		AugmentationPrefab = MainController.Instance.GetItemPrefab(item.MarkerPrefabFull);
		if (AugmentationPrefab == null){
			AugmentationPrefab = mock;
		}

		Ghost = MainController.Instance.GetItemPrefab(item.MarkerPrefabGhost);
		if (Ghost == null)
		{
			Ghost = mock;
		}
	}

}
