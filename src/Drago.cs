/*
 * When the dragon is tapped, plays one of two animator states chosen at random and reports the tap
 * to the scene's DragoPhase as phase completion. Keys 1 to 3 play states directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Drago : MonoBehaviour, IPointerDownHandler
{
    private Animator anim;
    private DragoPhase phase;

    private string[] animations = new string[] { "Do_360", "Jump" };

    // Use this for initialization
    private void Start()
    {
        anim = GetComponent<Animator>();
        phase = FindObjectOfType<DragoPhase>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown("1"))
        {
            anim.Play("Do_360");
        }
        if (Input.GetKeyDown("2"))
        {
            anim.Play("Jump");
        }
        if (Input.GetKeyDown("3"))
        {
            anim.Play("Walk");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Random.value lies in 0..1, so rounding gives 0 or 1: 0.3 picks Do_360 and 0.8 picks
        // Jump.
        int random = Mathf.RoundToInt(Random.value);
        anim.Play(animations[random]);
        // Reported on every tap; DragoPhase decides whether it ends anything.
        phase.OnPhaseComplete();
    }
}
