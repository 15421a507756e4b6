/*
 * Inventory slot that looks up its Item by name and type and shows the full model if the item was
 * found, the ghost model if not. On OpenPreview it passes the shown model to the InventoryView's
 * preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
    public ItemType Type;
    public string ItemName;
    public Item RawItem;
    public GameObject ModelPrfefab;
    public GameObject GhostPrefab;

    private GameObject currentModel;
    public GameObject model;
    public GameObject ghost;
    public Transform itemRoot;

    public Text displayName;
    private InventoryView inventoryView;

    // Use this for initialization
    private void Start()
    {
        inventoryView = GetComponentInParent<InventoryView>();
        // A null name becomes empty so the lookup always gets a string.
        if (ItemName == null)
        {
            ItemName = string.Empty;
        }

        RawItem = ItemsModel.Instance.GetItemByName(ItemName, Type);
        displayName.text = RawItem.Name;
        if (RawItem.Found)
        {
            DisplayModel(ModelPrfefab);
        }
        else
        {
            DisplayModel(GhostPrefab);
        }
    }

    public void OpenPreview()
    {
        // Nothing happens before Start has placed a model.
        if (currentModel != null)
        {
            inventoryView.OpenItemPreview(currentModel, RawItem);
        }
    }

    void DisplayModel(GameObject prefab)
    {
        // Spawned at the anchor's world position and then parented, keeping that position; the
        // scale is then set to one relative to the anchor.
        currentModel = Instantiate(prefab, itemRoot.position, Quaternion.identity);
        currentModel.transform.SetParent(itemRoot);
        currentModel.transform.localScale = Vector3.one;

    }
}
