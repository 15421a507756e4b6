/*
 * Shows the current tech item to find: its name and an inventory model under ItemAnchor. The
 * target is an index into the not-found tech list. The index is kept in PlayerPrefs so it survives
 * restarts. SelectNextTarget draws a new random index after a find.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// find item target report
/// </summary>
public class TargetItemPreview : MonoBehaviour {

	public Text TargetName;
	public Transform ItemAnchor;

	//displayed in inventory
	public Item currentItem;
	//this is set dynamically by model
	public int currentTargetIndex;

	private GameObject model;

	void Start()
	{
		List<Item> notFoundItems = ItemsModel.Instance.GetNotFoundTechItems();

        if (notFoundItems.Count  < 1)
        {
			AllTargetsFound();
			return;
        }

        if (PlayerPrefs.HasKey("currentTargetIndex")) {
			currentTargetIndex = PlayerPrefs.GetInt("currentTargetIndex");
        }
        else {
           GenerateNewIndexAndSave(notFoundItems.Count);
        }

        // A stored index can fall out of range once items are found, for example index 4 with 3
        // items left, so a new one is drawn. An in-range index can name a different item than
        // before, because the list shrinks.
        if (currentTargetIndex >= notFoundItems.Count)
        {
			GenerateNewIndexAndSave(notFoundItems.Count);
        }

		currentItem = notFoundItems[currentTargetIndex];
		UpdateTarget(currentItem);
	}

	private void GenerateNewIndexAndSave(int max) {
		// Random.Range with int bounds excludes max, so the index runs from 0 to max-1.
		currentTargetIndex = UnityEngine.Random.Range(0, max);
		PlayerPrefs.SetInt("currentTargetIndex", currentTargetIndex);
		PlayerPrefs.Save();
	}

    public void SelectNextTarget()
    {
        List<Item> notFoundItems = ItemsModel.Instance.GetNotFoundTechItems();

        if (notFoundItems.Count < 1)
        {
            AllTargetsFound();
            return;
        }

        currentTargetIndex = UnityEngine.Random.Range(0, notFoundItems.Count);
        PlayerPrefs.SetInt("currentTargetIndex", currentTargetIndex);
        PlayerPrefs.Save();

		currentItem = notFoundItems[currentTargetIndex];
		UpdateTarget(currentItem);
		
	}

    private void AllTargetsFound()
    {
        if (model != null)
        {
			Destroy(model);
        }

		// Clearing currentItem means Phase2.MatchItemWithTarget matches nothing.
		currentItem = null;
		TargetName.text = "Tutti trovati";
    }

	void UpdateTarget(Item item)
    {
        // The previous model is destroyed first, so at most one preview sits under ItemAnchor.
        if (model != null)
        {
			Destroy(model);
        }

		//this should be a prefab
		TargetName.text = item.Name;
		model = Instantiate(MainController.Instance.
		                    GetItemPrefab(item.InventoryPrefabFull), 
		    ItemAnchor, false);
	}
}
