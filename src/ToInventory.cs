/*
 * Button that opens the inventory through MainController, which remembers the current scene so the
 * inventory's Close returns to it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ToInventory : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        Button b = GetComponent<Button>();
        if (b != null)
        {
            b.onClick.AddListener(() =>
            {
                MainController.Instance.LoadInventory();
            });
        }
    }
}
