/*
 * Shows and hides its children like any marker, and the first time it is found it asks the
 * DragoPhase to start the touch-me slides; later finds only show the children.
 */
using UnityEngine;
using Vuforia;

public class DragoMarker : MarkerDefault
{
    public DragoPhase phase;

    private bool foundOnce;

    private void Start()
    {
        // Without this, Vuforia never calls the tracking handlers for this marker.
        RegisterTrackableEventHandler();
    }

    protected override void OnTrackingFound()
    {
        base.OnTrackingFound();
        if (!foundOnce)
        {
            DragoFound();
            foundOnce = true;
        }
    }

    private void DragoFound()
    {
        phase.ShowTouchMe();
    }
}
