// Stand-in for Vuforia, the AR camera tracker: a device, not rebuilt. The host reports what the
// camera tracks (TrackableBehaviour.SetStatus); the camera starts with its VuforiaBehaviour and is
// paused with the application.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NOT_FOUND,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        public string TrackableName;
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>The host reports a new status: the handlers get the old and the new one.</summary>
        public void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var handler in handlers.ToList())
            {
                handler.OnTrackableStateChanged(previous, status);
            }
        }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }

    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }

    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }

    public abstract class DeviceTrackerAbstractBehaviour : MonoBehaviour { }

    public abstract class DigitalEyewearAbstractBehaviour : MonoBehaviour { }

    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }

    public class VuforiaBehaviour : MonoBehaviour
    {
        Action startedCallbacks;
        Action<bool> paused;
        bool hasStarted;

        public static VuforiaBehaviour Instance { get; private set; }

        void Awake() => Instance = this;

        void Start()
        {
            hasStarted = true;
            startedCallbacks?.Invoke();
        }

        void OnApplicationPause(bool pause) => paused?.Invoke(pause);

        /// <summary>Called once the camera has started (at once when it already has).</summary>
        public void RegisterVuforiaStartedCallback(Action callback)
        {
            if (hasStarted)
            {
                callback();
            }
            else
            {
                startedCallbacks += callback;
            }
        }

        public void RegisterOnPauseCallback(Action<bool> callback) => paused += callback;
    }

    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_CONTINUOUSAUTO
        }

        public static CameraDevice Instance { get; } = new CameraDevice();

        /// <summary>
        /// Always answers true and only prints the mode, where Vuforia's call returns false when
        /// the camera cannot use that mode.
        /// </summary>
        public bool SetFocusMode(FocusMode mode)
        {
            Console.WriteLine("camera focus: " + mode);
            return true;
        }
    }
}
