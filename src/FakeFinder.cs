/*
 * Debug list entry bound to one Item: its toggle shows and sets the item's Found flag, then
 * refreshes the on-screen score and saves the item model. Init must run after RawItem and
 * debugSystem are assigned; OnEnable resyncs the toggle each time the entry is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeFinder : MonoBehaviour {

	public Text ItemNameText;
	public Item RawItem;
	public Toggle ItemToggle;
	public PhaseDebugSystem debugSystem;
	// Use this for initialization
	void Start () {
		
	}

	public void Init(){
		ItemNameText.text = RawItem.Name;
		name = RawItem.Name;
		SetToggleStateFromRawItem();
		ItemToggle.onValueChanged.AddListener((value)=>{
			RawItem.Found = value;
			debugSystem.UpdateOnScreenScore();
			ItemsModel.Instance.Save();
		});

	}


	void SetToggleStateFromRawItem(){
		ItemToggle.isOn = RawItem.Found;
	}

	void OnEnable(){
		SetToggleStateFromRawItem();
	}
}
