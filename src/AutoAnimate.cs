/*
 * Starts the default clip of a legacy Animation component on this object at Start, and does
 * nothing when there is none.
 */
using UnityEngine;

public class AutoAnimate : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
    }
}
