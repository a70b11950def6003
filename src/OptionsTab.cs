/*
 * Sets one of four Animator triggers on this tab. The trigger names must match parameters in the
 * Animator controller, and the Animator is cached in Awake, so calls made before Awake throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsTab : MonoBehaviour
{
    Animator m_anim;

    void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    public void SetNormal()
    {
        m_anim.SetTrigger("Normal");
    }

    public void SetHighlighted()
    {
        m_anim.SetTrigger("Highlighted");
    }

    public void SetPressed()
    {
        m_anim.SetTrigger("Pressed");
    }

    public void SetDisabled()
    {
        m_anim.SetTrigger("Disabled");
    }
}
