/*
 * Keeps a single manager alive across scenes that counts play time, loads and saves progression
 * through DataManager, and runs scene loads, screen fades and cursor locking. Later copies destroy
 * themselves in Awake, so the static helpers always act through s_instance. Levels and the Hall
 * are streamed additively in turn, and each is placed against the other's doorway.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameManager : MonoBehaviour
{
    private static GameManager s_instance;

    public static GameManager instance
    {
        get { return s_instance; }
    }

    [SerializeField] private Image m_faderImage;

    /// <summary>
    /// Set inside BeginLoadingAdditiveScene and handed back by LoadSceneStreaming, so it always
    /// refers to the most recent additive load.
    /// </summary>
    public AsyncOperation async;
    private float m_totalPlayTime;

    public static PlayerSettings currentSettings;
    public static PlayerProgression currentProgression;
    private bool m_hideCursor = false;

    private void Awake()
    {
        // A manager carried over from an earlier scene wins, so reloading the scene that holds
        // this object does not create a second one.
        if (s_instance != null)
        {
            Debug.LogWarning("Game Manager already exists! Deleting most recent.");
            Destroy(gameObject);
            return;
        }

        s_instance = this;
        DontDestroyOnLoad(gameObject);

        if (Application.loadedLevelName == "Init")
        {
            LoadScene("MainMenu");
        }

        LoadPreviousGame();
    }

    private void Start()
    {
        InitializePlayerSettings();
    }

    private void Update()
    {
        // Reapplied every frame, so other code that changes the cursor is overridden by
        // m_hideCursor on the next frame.
        HandleCursorVisibility();

        // If the game has ever loaded into a new game...
        if (LevelManager.instance != null) m_totalPlayTime += Time.deltaTime;
    }

    // Reads the resolution, refresh rate, fullscreen mode and mixer volumes into the settings
    private void InitializePlayerSettings()
    {
        // On a failed load currentSettings stays null and nothing below runs.
        currentSettings = DataManager.LoadSettings();
        if (currentSettings == null)
        {
            Debug.LogError("Failed to load player settings");
            return;
        }

        currentSettings.screenWidth = Screen.currentResolution.width;
        currentSettings.screenHeight = Screen.currentResolution.height;
        currentSettings.refreshRate = Screen.currentResolution.refreshRate;
        currentSettings.fullscreenMode = Screen.fullScreen;

        float outVal;
        
        // GetFloat returns false when the mixer does not expose the named parameter, which leaves
        // the loaded value in place.
        if (Audio.mixer.GetFloat("masterVol", out outVal))
        {
            currentSettings.masterAudioVol = outVal;
        }
        if (Audio.mixer.GetFloat("musicVol", out outVal))
        {
            currentSettings.musicAudioVol = outVal;
        }
        if (Audio.mixer.GetFloat("interfaceVol", out outVal))
        {
            currentSettings.interfaceAudioVol = outVal;
        }
        if (Audio.mixer.GetFloat("sfxVol", out outVal))
        {
            currentSettings.soundAudioVol = outVal;
        }
        if (Audio.mixer.GetFloat("voiceVol", out outVal))
        {
            currentSettings.voiceAudioVol = outVal;
        }
    }

    /// <summary>
    /// Starts a fresh run by clearing the play-time counter and replacing any loaded progression,
    /// so a following SaveCurrentGame stores this fresh progression.
    /// </summary>
    public void SetupNewGame()
    {
        m_totalPlayTime = 0f;

        // Setup new game progression
        currentProgression = new PlayerProgression();
        currentProgression.currentPlayerAbilitySetting = (int)LevelManager.Region.allOff;
    }

    public void LoadPreviousGame()
    {
        currentProgression = DataManager.LoadProgression();

        if (currentProgression != null)
        {
            m_totalPlayTime = currentProgression.overallInGamePlayTime;
        }
    }

    public void SaveCurrentGame()
    {
        // currentProgression must be non-null here, set by LoadPreviousGame or SetupNewGame.
        currentProgression.overallInGamePlayTime = m_totalPlayTime;
        DataManager.SaveProgression(currentProgression);
    }

    // Standard load into a scene
    public static void LoadScene(string sceneName)
    {
        // The coroutine runs on a new Loader object rather than on this manager, so its lifetime
        // belongs to that object.
        GameObject go = new GameObject("Loader");
        LoadingScreen nLoader = go.AddComponent<LoadingScreen>();
        nLoader.StartCoroutine(nLoader.LoadScene(sceneName));
    }

    // Begin loading the Hub and, optionally, instantiate a level on top, to applicable reference point
    public static AsyncOperation LoadSceneStreaming(string sceneName, string currentScene)
    {
        // StartCoroutine runs the coroutine up to its first yield before returning, so async
        // already holds the new load when it is returned.
        s_instance.StartCoroutine(s_instance.BeginLoadingAdditiveScene(sceneName, currentScene));
        return s_instance.async;
    }

    private IEnumerator BeginLoadingAdditiveScene(string sceneName, string currentScene)
    {
        if (currentScene == "Hall")
        {
            async = Application.LoadLevelAdditiveAsync(sceneName);

            yield return async;

            // Once the level has loaded, the Hall is moved so that its exit lines up with
            // LevelManager.instance's transform, and the player is carried along.
            FindObjectOfType<Hallway>().MoveToLevelEntrance(LevelManager.instance.transform);

            LevelManager.instance.currentLevel = sceneName;
            LevelManager.instance.ManipulateDoor(true, true);
        }
        else
        {
            // From any level the Hall is loaded next and placed at the level's exit, and it
            // remembers sceneName as the level it will load later.
            async = Application.LoadLevelAdditiveAsync("Hall");
            yield return async;

            FindObjectOfType<Hallway>().MoveToLevelExit(LevelManager.instance.exitTransform, sceneName);
            LevelManager.instance.ManipulateDoor(true, true);
        }
    }

    public static void FadeIn(float fadeTime = 0.5f)
    {
        s_instance.StartCoroutine(s_instance.FadeInTransition(fadeTime));
    }

    public static void FadeOut(float fadeTime = 0.5f, bool hideFader = true)
    {
        s_instance.StartCoroutine(s_instance.FadeOutTransition(fadeTime, hideFader));
    }

    private IEnumerator FadeInTransition(float fadeTime)
    {
        // With fadeTime 0.5, for example, the image is half-transparent black after 0.25 seconds.
        // Unscaled time keeps fades running while Time.timeScale is zero.
        m_faderImage.gameObject.SetActive(true);

        float time = 0f;
        while (time < fadeTime)
        {
            m_faderImage.color = Color.Lerp(Color.black, Color.clear, time / fadeTime);
            yield return null;
            time += Time.unscaledDeltaTime;
        }

        m_faderImage.gameObject.SetActive(false);
    }

    private IEnumerator FadeOutTransition(float fadeTime, bool hideFader)
    {
        m_faderImage.gameObject.SetActive(true);

        float time = 0f;
        while (time < fadeTime)
        {
            m_faderImage.color = Color.Lerp(Color.clear, Color.black, time / fadeTime);
            yield return null;
            time += Time.unscaledDeltaTime;
        }

        // Passing hideFader false leaves the black image up, as KillZone does while it moves the
        // player before it calls FadeIn.
        if (hideFader) m_faderImage.gameObject.SetActive(false);
    }

    public void SetCursorVisibility(bool setVisible, bool reverseCurrent = false)
    {
        if (reverseCurrent)
        {
            m_hideCursor = !m_hideCursor;
        }
        else
        {
            m_hideCursor = !setVisible;
        }
    }

    // Big hack, but somewhere Unity re-enables cursor from menu scene to the editor scene
    private void HandleCursorVisibility()
    {
        if (m_hideCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
}
