/*
 * Mirrors five exposed mixer volumes in sliders and writes each slider change straight into the
 * shared Audio.mixer, so every change is heard at once. On the first enable after the open flag is
 * cleared, it copies the current mixer values into the five float fields. Later enables, such as
 * switching tabs, keep that copy. CancelChanges writes the copy back, and SetOptionsOpen(false)
 * from the caller lets the next open take a new copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOptions : MonoBehaviour
{
    bool m_optionsOpen = false;
    Audio m_audio;

    [SerializeField] Slider m_master;
    [SerializeField] Slider m_music;
    [SerializeField] Slider m_interface;
    [SerializeField] Slider m_sfx;
    [SerializeField] Slider m_voice;

    float masterVolume;
    float musicVolume;
    float interfaceVolume;
    float sfxVolume;
    float voiceVolume;

    void OnEnable()
    {
        if (m_audio == null)
            m_audio = GameManager.instance.GetComponentInChildren<Audio>();

        // This guard keeps re-enabling the panel from overwriting the saved copy with edited
        // values. Example: master is -10 when opened, the slider is moved to -20, then the tab is
        // switched away and back. The copy stays -10, so Cancel restores -10.
        if(!m_optionsOpen)
            GetCurrentSettings();
    }

    public void GetCurrentSettings()
    {
        // When GetFloat returns false, the slider is not assigned.
        if (Audio.mixer.GetFloat("masterVol", out masterVolume))
            m_master.value = masterVolume;

        if (Audio.mixer.GetFloat("musicVol", out musicVolume))
            m_music.value = musicVolume;

        if (Audio.mixer.GetFloat("interfaceVol", out interfaceVolume))
            m_interface.value = interfaceVolume;

        if (Audio.mixer.GetFloat("sfxVol", out sfxVolume))
            m_sfx.value = sfxVolume;

        if (Audio.mixer.GetFloat("voiceVol", out voiceVolume))
            m_voice.value = voiceVolume;

        m_optionsOpen = true;
    }

    /// <summary>
    /// The string keys must match the mixer's exposed parameter names, and the level is passed on
    /// unchanged.
    /// </summary>
    public void SetMasterVol(float masterLvl)
    {
        Audio.mixer.SetFloat("masterVol", masterLvl);
    }

    public void SetMusicVol(float musicLvl)
    {
        Audio.mixer.SetFloat("musicVol", musicLvl);
    }

    public void SetInterfaceVol(float interfaceLvl)
    {
        Audio.mixer.SetFloat("interfaceVol", interfaceLvl);
    }

    public void SetSoundVol(float soundLvl)
    {
        Audio.mixer.SetFloat("sfxVol", soundLvl);
    }

    public void SetVoiceVol(float voiceLvl)
    {
        Audio.mixer.SetFloat("voiceVol", voiceLvl);
    }

    public void ApplyChanges()
    {

    }

    public void CancelChanges()
    {
        SetMasterVol(masterVolume);
        SetMusicVol(musicVolume);
        SetInterfaceVol(interfaceVolume);
        SetSoundVol(sfxVolume);
        SetVoiceVol(voiceVolume);
    }

    public void SetOptionsOpen(bool isOpen)
    {
        m_optionsOpen = isOpen;
    }
}
