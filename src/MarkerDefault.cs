/*
 * Vuforia marker handler: once a subclass calls RegisterTrackableEventHandler, every tracking
 * state change arrives at OnTrackableStateChanged. A new find schedules OnTrackingFound after 0.2
 * s, which enables every renderer and collider below the marker. Any other state disables them at
 * once and cancels a pending find, so a marker seen for less than 0.2 s never shows.
 */
using UnityEngine;
using Vuforia;
using DG.Tweening;

public class MarkerDefault : MonoBehaviour, ITrackableEventHandler
{
    public Transform AugmentationAnchor;
    public GameObject AugmentationPrefab;
    public Phase basePhase;

    protected TrackableBehaviour mTrackableBehaviour;

    protected void RegisterTrackableEventHandler()
    {
        // Does nothing without a TrackableBehaviour on this object, and then no tracking events
        // arrive.
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            // A find while markers are blocked is dropped, not deferred until they are allowed
            // again. A switch between tracked and extended tracking is no new find.
            if (MainController.Instance.AllowMarkerFound &&
                previousStatus != TrackableBehaviour.Status.TRACKED &&
                previousStatus != TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                // Called by name, so a subclass's override of OnTrackingFound is what runs.
                Invoke("OnTrackingFound", 0.2f);
            }
        }
        else
        {
            // Runs for every status other than the two tracked ones, even when the marker was
            // already lost.
            OnTrackingLost();
            CancelInvoke("OnTrackingFound");
        }
    }

    protected virtual void OnTrackingFound()
    {
        // The true argument includes inactive children.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }

    protected virtual void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
}
