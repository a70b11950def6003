/*
 * Exposes the game's music source, interface source and mixer as static shared state, so any
 * script can play music or sounds through the static methods. Awake takes the first two
 * AudioSource components on this object, music first and interface second, and reads the mixer
 * from the music source's output group. Music fades run as coroutines on the registered instance.
 * A fade-in stops any running fade-out first, and both fades use unscaled time, so they advance
 * even when timeScale is zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class Audio : MonoBehaviour
{
    static Audio s_instance;
    static AudioSource s_music;
    static AudioSource s_interfaceAudio;
    static AudioMixer s_mixer;

    public static AudioSource music { get { return s_music; } }
    public static AudioSource interfaceAudio { get { return s_interfaceAudio; } }
    public static AudioMixer mixer { get { return s_mixer; } }

    [SerializeField] float m_musicVolume = 1.0f;
    [SerializeField] float m_soundVolume = 1.0f;

    bool m_checkVolume = true;

    void Awake()
    {
        if(s_instance == null)
        {
            s_instance = this;
        }
        else
            Debug.LogError("AudioPlayer instance already declared!");

        AudioSource[] sources = GetComponents<AudioSource>();

        s_music = sources[0];
        s_interfaceAudio = sources[1];        

        s_mixer = s_music.outputAudioMixerGroup.audioMixer;        
    }

    void Update()
    {
        //Temporary test fix that keeps the volume right
        if(m_checkVolume)
        {
            // Whenever no fade is running these values are forced every frame, so a fade-in always
            // ends at 0.7 music volume whatever the inspector says.
            m_musicVolume = 0.7f;
            m_soundVolume = 1.0f;
        }
    }

    public static void PlayMusic(AudioClip clip, float fadeTime = 0.0f)
    {
        s_music.clip = clip;        

        // Passing exactly 707 plays the clip once with no fade; any other value loops and fades in
        // over that many seconds.
        if (fadeTime == 707.0f) //for short, non-looping music
        {
            s_music.loop = false;
            fadeTime = 0.0f;
        }            
        else
            s_music.loop = true;

        s_instance.StartCoroutine(s_instance.MusicFadeIn(fadeTime));
    }

    public static void StopMusic(float fadeTime = 0.0f)
    {        
        // Started by string name so MusicFadeIn can stop it with StopCoroutine by name, which only
        // works for coroutines started that way.
        s_instance.StartCoroutine("MusicFadeOut", fadeTime);
    }

    public static void PlaySound(AudioClip clip)
    {
        s_interfaceAudio.clip = clip;
        s_interfaceAudio.Play();
    }
        
    IEnumerator MusicFadeIn(float fadeTime)
    {        
        //Stop music fade out if it's going            

        s_instance.StopCoroutine("MusicFadeOut");

        m_checkVolume = false;
        s_music.Play();

        float desiredVolume = m_musicVolume;
        float time = 0.0f;
        // With fadeTime 0 the loop is skipped and the volume jumps straight to m_musicVolume.
        while (time < fadeTime)
        {
            s_music.volume = Mathf.Lerp(0.0f, desiredVolume, time / fadeTime);
            yield return null;
            time += Time.unscaledDeltaTime;
        }

        s_music.volume = m_musicVolume;
        m_checkVolume = true;
    }

    IEnumerator MusicFadeOut(float fadeTime)
    {
        m_checkVolume = false;

        float currentVolume = s_music.volume;
        float time = 0.0f;

        // With fadeTime 0 the music stops at once without ramping down.
        while(time < fadeTime)
        {
            s_music.volume = Mathf.Lerp(currentVolume, 0.0f, time / fadeTime);
            yield return null;
            time += Time.unscaledDeltaTime;
        }

        s_music.Stop();
        m_checkVolume = true;
    }
}
