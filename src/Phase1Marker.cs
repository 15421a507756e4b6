/*
 * Vuforia trackable handler. When its marker is seen, it marks its item found, saves, and tells
 * the phase once every vintage item is found. When tracking is lost, it clears the text and the
 * anchor's children and disables all child renderers and colliders. No callbacks arrive unless
 * Start finds a TrackableBehaviour on the same object and registers with it.
 */
using UnityEngine;
using Vuforia;
using UnityEngine.SceneManagement;
using EazyTools.SoundManager;

/// <summary>
/// Controller del marker (non in uso)
/// </summary>
public class Phase1Marker : MonoBehaviour, ITrackableEventHandler
{
	//the item to be found named in the file item.dat via mocked buttons on debug panel
	//chosen from the inspector for markers which are not copies of the same marker
	public Item RawItem;

	public ParticleSystem particle;

	//inspector can override it
	public Transform ModelAnchor;
	public Phase phase;

	private TrackableBehaviour mTrackableBehaviour;
	public TextMesh Message;

	private GameObject modelToShow;
	private string resourcesPath;

	// Use this for initialization
	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	/// <summary>
	/// Falls back to this object's transform; Clear reads ModelAnchor, so it needs a value before
	/// tracking is lost.
	/// </summary>
	public void Init() {


		if (ModelAnchor == null)
		{
			ModelAnchor = this.transform;
		}
	}

	#region marker api
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{

		// Only these three statuses count as found; every other status runs the lost path.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}

	/// <summary>
	/// Checks the whole vintage list, not just this item, so the phase completes only when no
	/// vintage item is left unfound.
	/// </summary>
	void ItemFound()
    {
		if (ItemsModel.Instance.FirstPhaseCompleted())
		{
			phase.OnPhaseComplete();
		}
	}

	void ShowFullModel() {
        try
        {
        }
        catch
        {
			Message.text += "\n Error. No model.";
        }
    }

	void ShowGhost()
	{
		try
		{
		}
		catch
		{
			Message.text += "\n Error. No model.";
		}
	}

	void Clear()
	{
		if (Message != null)
		{
			Message.text = string.Empty;
		}

		// Detaching each child lets GetChild(0) move on, since Destroy takes effect only at the
		// end of the frame and childCount would otherwise never drop.
		while (ModelAnchor.childCount > 0)
		{
			Transform child = ModelAnchor.GetChild(0);
			Destroy(child.gameObject);
			child.SetParent(null);
		}
	}

	#endregion

	private void OnTrackingFound()
	{
		if (RawItem != null)
		{
			if (!RawItem.Found)
            {
                particle.Play();
				Message.text = "Bravo, hai trovato " + RawItem.Name;
				ShowFullModel();
				// Found is set on the shared list object, which is what Save writes.
				RawItem.Found = true;
				ItemsModel.Instance.Save();
				ItemFound();
			}
			else
			{
				Message.text = "Qui avevi trovato " + RawItem.Name;
				ShowGhost();
			}
		}
		else
		{
			Message.text = "NO ITEM";
		}

		// Enable rendering:
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		foreach (var component in rendererComponents)
			component.enabled = true;

		foreach (var component in colliderComponents)
			component.enabled = true;
	}

	private void OnTrackingLost()
	{
		Clear();

		// Disable rendering:
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		foreach (var component in rendererComponents)
			component.enabled = false;

		foreach (var component in colliderComponents)
			component.enabled = false;
	}
}
