/*
 * Plays the open or close clip through the first AudioSource found on this object or its children,
 * using PlayOneShot so the two sounds can overlap.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    AudioClip m_openSound;

    [SerializeField]
    AudioClip m_closeSound;

    AudioSource m_source;

    void Awake()
    {
        m_source = GetComponentInChildren<AudioSource>();
    }

    public void PlayOpenAudio()
    {
        m_source.PlayOneShot(m_openSound);
    }

    public void PlayCloseAudio()
    {
        m_source.PlayOneShot(m_closeSound);
    }
}
