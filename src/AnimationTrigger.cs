/*
 * Plays the assigned Animation component whenever OnPortTriggerable is called.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
    public Animation anim;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnPortTriggerable()
    {
        anim.Play();
    }
}
