/*
 * Inventory screen root: at Start it fills every InventoryGrid below it, inactive ones included.
 * Close returns to the scene that opened the inventory, and OpenItemPreview forwards to the
 * preview panel.
 */
using UnityEngine;

public class InventoryView : MonoBehaviour
{
    public ItemPreview itemPreviewPanel;
    public GameObject LoadingScreen;

    InventoryGrid[] Grids;

    // Use this for initialization
    void Start()
    {
        Grids = GetComponentsInChildren<InventoryGrid>(true);
        foreach (var g in Grids)
        {
            g.CreateCells();
        }
    }

    public void Close()
    {
        MainController.Instance.InventoryBack();
    }

    public void OpenItemPreview(GameObject prefab, Item rawItem)
    {
        itemPreviewPanel.Open(prefab, rawItem);
    }

    void HideLoading()
    {
        LoadingScreen.SetActive(false);
    }

}
