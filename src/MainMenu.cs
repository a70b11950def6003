/*
 * Drives the front end: a title screen that any key dismisses, a main screen of buttons, and a
 * shared panel showing region select, options or credits while the main buttons are made
 * non-interactive. Enabling the component reopens the title screen, starts menu music and fades
 * in. Disabling it hides both screens, which is what AttractLoopTimer's toggling of this component
 * relies on. New game, continue and quit each fade out for 0.5 seconds and wait 0.5 seconds before
 * acting. The exit prompt runs through a modal coroutine that starts the chosen follow-up by
 * method name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    GameObject          m_titleScreen;
    [SerializeField]
    GameObject          m_mainScreen;
    [SerializeField]
    ModalObject         m_modalWindow;

    [SerializeField]
    GameObject          m_panelUnderlay;
    [SerializeField]
    PanelScreen         m_panel;

    [SerializeField]
    GameObject          m_regionMenu;

    [SerializeField]
    string              m_firstLevelToLoad = string.Empty;

    [SerializeField]
    Transform           m_buttonContainer;
    [SerializeField]
    GameObject          m_continueButton;

    [SerializeField]
    MenuButton[]        m_buttons;

    Vector3             m_previousMousePosition;

    [SerializeField]
    MenuAudio           m_menuAudio = new MenuAudio();

    #region Clases
    [System.Serializable]
    private class MenuAudio
    {
        public AudioClip menuMusic;
        public AudioClip menuSelect;
        public AudioClip menuRevert;
        public AudioClip scrolling;
    }

    #endregion

    void Awake()
    {
        // Replaces any inspector assignment with the MenuButton components found under the
        // container, so the interactable loops reach every button there.
        m_buttons = m_buttonContainer.GetComponentsInChildren<MenuButton>();
        // Starts with the panel layer hidden, and each Open method turns it back on with the view
        // it shows.
        m_panelUnderlay.SetActive(false);
        m_panel.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        OpenTitleScreen();
        Audio.PlayMusic(m_menuAudio.menuMusic, 0f);
        GameManager.FadeIn(0.5f);
    }

    void Update()
    {
        // Only one screen is checked per frame. The key press that leaves the title screen is
        // therefore not also treated as main-screen input in that same frame.
        if(m_titleScreen.activeSelf)
        {
            if(Input.anyKeyDown)
                TransitionToMenu();
        }
        else if(m_mainScreen.activeSelf)
        {
            // Cancel the timer if there's any input...
            if(Input.anyKeyDown || Input.mousePosition != m_previousMousePosition)
                CancelInvoke("OpenTitleScreen");
        }

        // Cancel closes region select first, and closes credits only when region select is not
        // showing. The options view is not closed here.
        if(Input.GetButtonDown("Cancel"))
        {
            if(m_regionMenu.activeSelf)
                CloseRegionSelect();
            else if(m_panel.credits.activeSelf)
                CloseCredits();
        }

        // Recorded after the checks, so the next frame compares against this frame's position.
        m_previousMousePosition = Input.mousePosition;  // Moving this to update ensures the position is update
    }

    public void OpenTitleScreen()
    {
        m_mainScreen.SetActive(false);
        m_titleScreen.SetActive(true);
    }

    public void TransitionToMenu()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        m_mainScreen.SetActive(true);
        m_titleScreen.SetActive(false);

        // The continue button is only ever switched on here, never off.
        if(DataManager.SavedGameExists)
            m_continueButton.SetActive(true);
    }

    public void StartNewGame()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        StartCoroutine(BeginNewGame());
    }

    IEnumerator BeginNewGame()
    {
        // The fade, the music stop and the wait all last 0.5 seconds, so SetupNewGame and the
        // scene load run after both have had their full time.
        GameManager.FadeOut(0.5f, true);
        Audio.StopMusic(0.5f);
        yield return new WaitForSeconds(0.5f);
        GameManager.instance.SetupNewGame();
        GameManager.LoadScene(m_firstLevelToLoad);
    }

    public void ContinuePreviousGame()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        StartCoroutine(PlayPreviousGame());
    }

    IEnumerator PlayPreviousGame()
    {
        GameManager.FadeOut(0.5f, true);
        Audio.StopMusic(0.5f);
        yield return new WaitForSeconds(0.5f);
        GameManager.LoadScene(GameManager.currentProgression.currentLevel);
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/examplegamepage/");
    }

    public void OpenRegionSelect()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        m_panelUnderlay.SetActive(true);
        m_panel.gameObject.SetActive(true);
        m_panel.options.SetActive(false);
        m_panel.credits.SetActive(false);
        m_regionMenu.SetActive(true);

        // Makes the main buttons non-interactive while a panel view is open. The matching close
        // method turns them back on.
        foreach(MenuButton button in m_buttons)
            button.interactable = false;
    }

    public void GoToNewRegion(string newRegion)
    {
        GameManager.LoadScene(newRegion);
    }

    public void CloseRegionSelect()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        m_regionMenu.SetActive(false);
        m_panelUnderlay.SetActive(false);
        m_panel.gameObject.SetActive(false);

        foreach (MenuButton button in m_buttons)
            button.interactable = true;
    }

    public void OpenOptionsMenu()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        m_panelUnderlay.SetActive(true);
        m_panel.gameObject.SetActive(true);
        m_regionMenu.SetActive(false);
        m_panel.credits.SetActive(false);
        m_panel.options.SetActive(true);

        foreach(MenuButton button in m_buttons)
            button.interactable = false;
    }

    /// <summary>
    /// Leaves m_panel.options active itself; PanelScreen's OnDisable hides it when the panel object
    /// is deactivated.
    /// </summary>
    public void CloseOptionsMenu()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        m_panelUnderlay.SetActive(false);
        m_panel.gameObject.SetActive(false);

        foreach (MenuButton button in m_buttons)
            button.interactable = true;
    }

    public void OpenCredits()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        m_panelUnderlay.SetActive(true);
		m_panel.gameObject.SetActive (true);
        m_panel.options.SetActive(false);
		m_panel.credits.SetActive (true);

        foreach(MenuButton button in m_buttons)
            button.interactable = false;
    }

    public void CloseCredits()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        m_panel.credits.SetActive(false);
        m_panelUnderlay.SetActive(false);
        m_panel.gameObject.SetActive(false);

        foreach (MenuButton button in m_buttons)
            button.interactable = true;
    }

    public void ExitToDesktop()
    {
        Audio.PlaySound(m_menuAudio.menuSelect);

        // The last two arguments are coroutine names for the Yes and No buttons. An empty name
        // means that choice only closes the window.
        StartCoroutine(SummonModalWindow("Exit Game", "You will be returned the the desktop. Are you sure?", "Yes", "QuitGame", "No", string.Empty));
    }

    /// <summary>
    /// Started by name from SummonModalWindow, so renaming this method stops the Yes choice from
    /// doing anything.
    /// </summary>
    IEnumerator QuitGame()
    {
        GameManager.FadeOut(0.5f, true);

        yield return new WaitForSeconds(0.5f);

        Application.Quit();
    }

    public void ClosePanelScreen()
    {
        Audio.PlaySound(m_menuAudio.menuRevert);

        // Unlike the other close methods, this turns off every sub-view and plays the revert
        // sound, so it works whichever view is open.
        m_regionMenu.SetActive(false);
        m_panel.credits.SetActive(false);
        m_panel.options.SetActive(false);
        m_panelUnderlay.SetActive(false);
        m_panel.gameObject.SetActive(false);

        foreach (MenuButton button in m_buttons)
            button.interactable = true;
    }

    IEnumerator SummonModalWindow(string titleText, string mainText, string buttonAText, string optionAFunction, string buttonBText, string optionBFunction)
    {
        m_modalWindow.gameObject.SetActive(true);

        // Set all the text in the modal window object...
        m_modalWindow.title.text    = titleText;
        m_modalWindow.body.text     = mainText;
        m_modalWindow.buttonA.text  = buttonAText;
        m_modalWindow.buttonB.text  = buttonBText;

        // Polls the modal once per frame. A result of 0 yields and checks again, 1 starts option
        // A, and any other value starts option B. The loop only ends through one of the two
        // breaks.
        for(; ; )
        {
            if(m_modalWindow.CheckForChoice() == 0)
                yield return null;

            else if(m_modalWindow.CheckForChoice() == 1)
            {
                if(optionAFunction != string.Empty)
                    StartCoroutine(optionAFunction);

                break;
            }

            else
            {
                if(optionBFunction != string.Empty)
                    StartCoroutine(optionBFunction);

                break;
            }
        }

        // Cleared and hidden after a choice, so the next prompt starts from empty text.
        m_modalWindow.ClearText();
        m_modalWindow.gameObject.SetActive(false);
    }

    public void PlayHoverSound()
    {
        Audio.PlaySound(m_menuAudio.scrolling);
    }

    void OnDisable()
    {
        // Leaves neither screen visible while the component is disabled; OnEnable brings back the
        // title screen.
        m_mainScreen.SetActive(false);
        m_titleScreen.SetActive(false);
    }
}
