/*
 * Shows the crosshair, ammo counter and tutorial text, and owns the pause state. The Pause input
 * or SetPause toggles that state, and HandlePausing disables player control, shows the pause
 * screen, reveals the cursor and mutes the sfxVol mixer parameter, undoing all of this on unpause.
 * Tutorial text goes through input-name substitution before it is displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHUD : MonoBehaviour
{
    [SerializeField]
    Image m_crosshair;

    [SerializeField]
    AmmoCount m_ammoCount;

    [SerializeField]
    UnityEngine.UI.Text m_tutorialText;

    [SerializeField]
    GameObject m_pauseScreen;

    bool m_isPausing;
    bool m_canPause = true;

    [SerializeField]
    AudioClip m_menuRevert;

    float m_previousVolume;

    void OnEnable()
    {
        m_pauseScreen.SetActive(false);
        DisplayText(string.Empty);
        GameManager.instance.SetCursorVisibility(false);
    }

    void Update()
    {
        if (m_canPause)
        {
            if (InputManager.GetInputDown(InputName.Pause))
            {
                m_isPausing = !m_isPausing;
                HandlePausing();
            }
        }
    }

    public void EnableHUD()
    {
        m_crosshair.enabled = true;
        m_ammoCount.MakeCounterVisible(true);
    }

    public void DisableHUD()
    {
        m_crosshair.enabled = false;
        m_ammoCount.MakeCounterVisible(false);
    }

    public void SetPause(bool isPausing)
    {
        m_isPausing = isPausing;
        HandlePausing();
    }

    void HandlePausing()
    {
        if (m_isPausing)
        {
            print("Pausing");
            GetComponentInParent<PlayerController>().enabled = false;
            GetComponentInParent<PlayerMovement>().enabled = false;
            m_pauseScreen.gameObject.SetActive(true);
            m_crosshair.enabled = false;
            m_tutorialText.enabled = false;
            GameManager.instance.SetCursorVisibility(true);

            // The current volume is saved only when the mixer exposes sfxVol, and the parameter is
            // then set to -80 dB; unpausing writes the saved value back.
            if(Audio.mixer.GetFloat("sfxVol", out m_previousVolume))
            {
                Audio.mixer.SetFloat("sfxVol", -80);
            }
        }
        else
        {
            print("Unpausing");
            Audio.PlaySound(m_menuRevert);
            GetComponentInParent<PlayerController>().enabled = true;
            GetComponentInParent<PlayerMovement>().enabled = true;
            // Closing the options panel first re-enables the pause menu buttons for the next
            // pause.
            m_pauseScreen.GetComponent<PauseScreen>().CloseOptionsMenu();
            m_pauseScreen.SetActive(false);
            m_crosshair.enabled = true;
            m_tutorialText.enabled = true;
            GameManager.instance.SetCursorVisibility(false);
            Audio.mixer.SetFloat("sfxVol", m_previousVolume);
        }
    }

    public void DisplayText(string text)
    {
        text = ParseTextForInputMappings(text);
        m_tutorialText.text = text;
    }

    /// <summary>
    /// Each pass takes the first pair of asterisks, looks up the enclosed name with
    /// InputManager.GetInputName, and replaces every occurrence of that marked token, until no
    /// asterisk remains. For example, "Press *Pause*" becomes "Press " followed by the name
    /// returned for "Pause". Asterisks are expected in pairs.
    /// </summary>
    string ParseTextForInputMappings(string textToParse)
    {
        while (textToParse.Contains("*"))
        {
            int firstSubstring = textToParse.IndexOf("*", 0);
            int secondSubstring = textToParse.IndexOf("*", firstSubstring + 1);
            int substringLength = secondSubstring - (firstSubstring + 1);

            string substringToFind = textToParse.Substring(firstSubstring + 1, substringLength);
            string substringToReplaceWith = InputManager.GetInputName(substringToFind);
            textToParse = textToParse.Replace("*" + substringToFind + "*", substringToReplaceWith);
        }

        return textToParse;
    }
}
