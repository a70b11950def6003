/*
 * Pause menu that freezes game time while it is active and drives the resume, restart, options,
 * quit-to-title and exit actions. Enabling it sets timeScale to 0 and pauses music, and disabling
 * it restores both; PlayerHUD.SetPause turns it on and off. Actions that leave the scene first
 * fade out, set timeScale back to 1 and wait half a second before loading or quitting.
 * Quit-to-title asks for confirmation through a modal window whose chosen option names a coroutine
 * to start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class PauseScreen : MonoBehaviour
{
    [SerializeField]
    AudioClip m_menuSelect;

    [SerializeField]
    AudioClip m_menuHover;

    [SerializeField]
    Transform m_buttonContainer;

    [SerializeField]
    PanelScreen m_panel;

    [SerializeField]
    ModalObject m_modalWindow;

    GameObject m_previousSelectedObject;
    MenuButton[] m_buttons;

    void Awake()
    {
        // Selecting the first button gives keyboard or gamepad navigation a starting point.
        m_buttons = m_buttonContainer.GetComponentsInChildren<MenuButton>();
        m_buttons[0].Select();
    }

    void OnEnable()
    {
        Time.timeScale = 0;
        Audio.music.Pause();
        m_panel.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        Time.timeScale = 1;
        // Music is only unpaused when an Audio object still exists in the scene.
        if (FindObjectOfType<Audio>() != null)
        {
            Audio.music.UnPause();
        }
    }

    /* Main options -----------------------*/
    public void ReturnToGame()
    {
        Time.timeScale = 1;
        Audio.PlaySound(m_menuSelect);
        GetComponentInParent<PlayerHUD>().SetPause(false);
    }

    public void ResetGame()
    {
        Audio.PlaySound(m_menuSelect);
        StartCoroutine(ResetLevel());
    }

    IEnumerator ResetLevel()
    {
        GameManager.FadeOut(0.5f, true);

        // timeScale must be 1 before the wait, because WaitForSeconds uses scaled time and would
        // never finish while paused.
        Time.timeScale = 1;
        yield return new WaitForSeconds(0.5f);
        Audio.music.Stop();

        GetComponentInParent<PlayerHUD>().SetPause(false);
        SceneManager.LoadScene(LevelManager.instance.currentLevel);
    }

    public void OpenOptionsMenu()
    {
        Audio.PlaySound(m_menuSelect);
        m_panel.gameObject.SetActive(true);
        m_panel.options.SetActive(true);

        // The menu buttons stay non-interactable until CloseOptionsMenu runs, which PlayerHUD also
        // calls on unpause.
        foreach (MenuButton button in m_buttons)
        {
            button.interactable = false;
        }
    }

    public void CloseOptionsMenu()
    {
        m_panel.gameObject.SetActive(false);

        foreach (MenuButton button in m_buttons)
        {
            button.interactable = true;
        }
    }

    public void ReturnToTitleScreen()
    {
        Audio.PlaySound(m_menuSelect);
        // Option A names the ToTitleScreen coroutine; the empty option B means that choosing No
        // only closes the window.
        StartCoroutine(SummonModalWindow(
            "Quit to Menu",
            "You will be returned the the title screen. Are you sure?",
            "Yes",
            "ToTitleScreen",
            "No",
            string.Empty));
    }

    IEnumerator ToTitleScreen()
    {
        GameManager.FadeOut(0.5f, true);

        Time.timeScale = 1;
        yield return new WaitForSeconds(0.5f);

        if (GameManager.currentProgression != null)
        {
            GameManager.instance.SaveCurrentGame();
        }
        GetComponentInParent<PlayerHUD>().SetPause(false);
        GameManager.instance.SetCursorVisibility(true);
        GameManager.LoadScene("MainMenu");
    }

    public void ExitGame()
    {
        Time.timeScale = 1;
        Audio.PlaySound(m_menuSelect);
        StartCoroutine(QuitGameNow());
    }

    IEnumerator QuitGameNow()
    {
        GameManager.FadeOut(0.5f, false);

        Time.timeScale = 1;
        yield return new WaitForSeconds(0.5f);

        GameManager.instance.SaveCurrentGame();
        Application.Quit();
    }

    IEnumerator SummonModalWindow(string titleText,
        string mainText,
        string buttonAText,
        string optionAFunction,
        string buttonBText,
        string optionBFunction)
    {
        m_modalWindow.gameObject.SetActive(true);
        m_modalWindow.title.text = titleText;
        m_modalWindow.body.text = mainText;
        m_modalWindow.buttonA.text = buttonAText;
        m_modalWindow.buttonB.text = buttonBText;

        // Polls with yield return null, which advances every frame even at timeScale 0. A choice
        // of 1 starts option A, and any other non-zero value starts option B, each looked up by
        // method name on this component.
        while (true)
        {
            if (m_modalWindow.CheckForChoice() == 0)
            {
                yield return null;
            }
            else if (m_modalWindow.CheckForChoice() == 1)
            {
                if (optionAFunction != string.Empty)
                {
                    StartCoroutine(optionAFunction);
                }
                break;
            }
            else
            {
                if (optionBFunction != string.Empty)
                {
                    StartCoroutine(optionBFunction);
                }
                break;
            }
        }
        // Once the window is hidden, its OnEnable clears the stored choice the next time it is
        // shown.
        m_modalWindow.ClearText();
        m_modalWindow.gameObject.SetActive(false);
        m_previousSelectedObject = null;
    }

    public void PlayHoverSound()
    {
        Audio.PlaySound(m_menuHover);
    }
}
