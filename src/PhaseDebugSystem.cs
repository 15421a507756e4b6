using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug panel used while testing AR. It is hidden unless debug mode is on.
/// </summary>
public class PhaseDebugSystem : MonoBehaviour
{
	public GameObject Content;

	//preassign withoutr buttons to find
	public Transform ToglesParent;
	public GameObject TogglePrefab;
	public Text markerName;

	//the phase
	public PhaseWithItems phase;


	// Use this for initialization
	void Start () {
        if (!MainController.Instance.DebugOn)
        {
			// Hides the whole panel, including Content, unless debug mode is on.
			gameObject.SetActive(false);
		}
	}

	public void InitDebugPanel(List<Item> items)
    {
         foreach (var item in items)
        {
			// One toggle per item; calling this twice duplicates them.
			GameObject toggle = Instantiate(TogglePrefab, ToglesParent, false);
			var finder = toggle.GetComponent<FakeFinder>();
			finder.debugSystem = this;
			finder.RawItem = item;
			finder.Init();
        }

	}

	public void UpdateOnScreenScore() {
        if (phase != null)
        {
            phase.UpdateScore();
        }
	}

    public void ToggleDebugPanel()
    {
		// Flips by activeInHierarchy, so a hidden parent makes it always activate.
		Content.SetActive(!Content.activeInHierarchy);
    }

	/// <summary>
	/// Updates the current marker name
	/// </summary>
	/// <param name="marker">name of the marker istance</param>
	public void UpdateCurrentMarker(string marker) {
		markerName.text = "Current Marker: " +marker;
	}
	
}
