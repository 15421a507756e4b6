/*
 * Grid cell that spawns the item's full or ghost inventory model by prefab name, and falls back to
 * the mock object when MainController has no prefab of that name. When clicked, it opens the
 * grid's preview with that model.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemCell : MonoBehaviour
{

    public Item RawItem;
    public Text DisplayName;
    public Transform ModelRoot;

    public GameObject mock;

    [HideInInspector]
    public InventoryGrid Grid;
    GameObject model;
    Button selfButton;
    // Use this for initialization
    void Start()
    {
        selfButton = GetComponent<Button>();
        // The lambda reads model at click time, so it sees the instance created further down.
        selfButton.onClick.AddListener(() => { Grid.ItemPreview.Open(model, RawItem); });
        GameObject prefab;
        if (RawItem.Found)
        {
            prefab = MainController.Instance.GetItemPrefab(RawItem.InventoryPrefabFull);
        }
        else
        {
            prefab = MainController.Instance.GetItemPrefab(RawItem.InventoryPrefabGhost);
        }
        if(prefab == null ){
            prefab = mock;
        }
        model = Instantiate(prefab, ModelRoot, false);
        DisplayName.text = RawItem.Name;
    }
}
