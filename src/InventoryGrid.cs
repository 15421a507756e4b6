/*
 * Fills its own transform with one cell per item of its ItemType from the item model. Each cell
 * gets its item and a back-reference to this grid, so a click can reach ItemPreview.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryGrid : MonoBehaviour
{
    public GameObject ItemCell;
    public ItemType ItemType;
    public ItemPreview ItemPreview;
    public string ResourcesPath;
    // Use this for initialization
    private void Start()
    {
    }

    public void CreateCells()
    {
        List<Item> list = ItemsModel.Instance.GetItemList(ItemType);
        foreach (var item in list)
        {
            GameObject obj = Instantiate(ItemCell, this.transform, false);
            InventoryItemCell cell = obj.GetComponent<InventoryItemCell>();
            cell.RawItem = item;
            // Cells read Grid only when clicked, so it need not be set before their Start.
            cell.Grid = this;
        }
    }
}
