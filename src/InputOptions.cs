/*
 * Uses the same open-flag protocol that OptionsMenu drives for the audio panel. The first enable
 * sets the flag, and SetOptionsOpen(false) clears it before the next open.
 */
using UnityEngine;

public class InputOptions : MonoBehaviour
{
    bool m_optionsOpen = false;

    public void OnEnable()
    {
        if (!m_optionsOpen)
            GetCurrentSettings();
    }

    public void GetCurrentSettings()
    {
        m_optionsOpen = true;
    }

    public void ApplyChanges()
    {
    }

    public void CancelChanges()
    {
    }

    public void SetOptionsOpen(bool isOpen)
    {
        m_optionsOpen = isOpen;
    }
}
