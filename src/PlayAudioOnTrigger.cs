/*
 * Plays music through the Audio class when OnPortTriggerable is invoked. With one clip it plays
 * that clip; with two or more it plays the first, then the second.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class PlayAudioOnTrigger : MonoBehaviour {

    [SerializeField]
    private AudioClip[] m_audioClip = new AudioClip[1];

    /// <summary>
    /// Plays audio, if it exists, when the trigger is hit.
    /// </summary>
    public void OnPortTriggerable()
    {
        if (m_audioClip.Length > 1)
        {
            StartCoroutine(PlayMusicPre());
        }
        else
        {
            Audio.PlayMusic(m_audioClip[0]);
        }
    }

    private IEnumerator PlayMusicPre()
    {
        float length = m_audioClip[0].length;

        Audio.PlayMusic(m_audioClip[0]);

        // Waits for the first clip's length so the second starts as the first ends.
        yield return new WaitForSeconds(length);

        Audio.PlayMusic(m_audioClip[1]);
    }
}
