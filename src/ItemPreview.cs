/*
 * Preview panel that swaps in a copy of the given model under modelAnchor, fills in name and
 * description, scrolls to the top and shows itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemPreview : MonoBehaviour
{
    public Text ItemName;
    public Text Description;
    public Transform modelAnchor;
    public ScrollRect scrollRect;
    // Use this for initialization
    void Start()
    {

    }

    public void Open(GameObject prefab, Item rawItem)
    {
        // Only the first child is removed, and at once, so it is gone before the new copy is
        // added.
        if (modelAnchor.childCount > 0)
        {
            Transform t = modelAnchor.GetChild(0);
            if (t != null)
                DestroyImmediate(t.gameObject);
        }
        if (prefab != null)
        {
            GameObject go = Instantiate(prefab, modelAnchor.position, Quaternion.identity);
            go.transform.SetParent(modelAnchor);
            go.transform.localScale = Vector3.one;
            // Activated in case the source object was inactive.
            go.SetActive(true);
        }
        else
        {
            // With no model, the old one is still removed and the texts still update.
            Debug.LogWarning("no model for item " + rawItem.Name);
        }

        ItemName.text = rawItem.Name;
        Description.text = rawItem.Description;
        // 1 is the top of the scroll area in normalized coordinates.
        scrollRect.verticalNormalizedPosition = 1.0f;
        gameObject.SetActive(true);
    }

}
