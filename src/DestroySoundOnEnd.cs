/*
 * Destroys its own GameObject on the first Update in which its AudioSource is not playing.
 */
using UnityEngine;

public class DestroySoundOnEnd : MonoBehaviour
{
    AudioSource m_audio;

    void Awake()
    {
        m_audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (m_audio.isPlaying)
        {
            return;
        }

        Destroy(gameObject);
    }
}
