/*
 * Shows a fixed list of text-and-sprite slides one at a time on a repeating timer, spawning one
 * prefab copy per slide under this object. Show starts the sequence and returns its expected
 * length. While it runs, MainController.AllowMarkerFound stays false, so marker finds are dropped.
 * The tick after the last slide clears that block, resets the position and stops the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimatedMessages : MonoBehaviour
{
    [System.Serializable]
    public struct Element
    {
        public string text;
        public Sprite sprite;
    }

    public GameObject ElementPrefab;
    public Element[] StartingElements;
    public float delayBetweenSlides = 3.5f;

    /// <summary>
    /// Position of the next slide in StartingElements; set back to 0 when the sequence ends, so a
    /// later Show replays from the start.
    /// </summary>
    private int index;

    // Use this for initialization
    private void Start()
    {
    }

    private void StartShowing()
    {
        // A Show during a running sequence neither restarts it nor stacks a second timer.
        if (!IsInvoking("ShowNextElement"))
        {
            MainController.Instance.AllowMarkerFound = false;

            InvokeRepeating("ShowNextElement", 0, delayBetweenSlides);
        }
    }

    protected virtual void ShowPrivate()
    {
        StartShowing();
    }

    private void ShowNextElement()
    {
        if (index < StartingElements.Length)
        {
            GameObject go = Instantiate(ElementPrefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(transform, false);

            Element elem = StartingElements[index];
            Text txt = go.GetComponentInChildren<Text>();
            Image img = go.GetComponentInChildren<Image>();

            if (elem.sprite != null)
            {
                img.sprite = elem.sprite;
            }

            // An empty or missing text blanks the prefab's label instead of leaving its default
            // text; a null sprite keeps the prefab's image.
            if (!string.IsNullOrEmpty(elem.text))
            {
                txt.text = elem.text;
            }
            else
            {
                txt.text = string.Empty;
            }
            index++;
        }
        else
        {
            // This tick comes one interval after the last slide: with 3 slides and 3.5 s they
            // appear at 0, 3.5 and 7 s, and markers come back at 10.5 s.
            index = 0;
            CancelInvoke("ShowNextElement");
            MainController.Instance.AllowMarkerFound = true;
        }
    }

    public float Show()
    {
        ShowPrivate();
        // Slide count times the delay, 10.5 in the example above, which matches when markers are
        // allowed again.
        return delayBetweenSlides * StartingElements.Length;
    }
}
