/*
 * Destroys the game object it sits on whenever its public DestroySelf is called.
 */
using UnityEngine;

public class AnimationAutoDestroy : MonoBehaviour
{
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
