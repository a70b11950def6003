/*
 * Runs the menu scene through typed commands and checks the scenes loaded, the objects shown,
 * button states, audio, the cursor and the files written. The tests cover booting through the
 * loading screen, settings and save files across a reboot, fades, the title and main screens, each
 * page and its buttons, the idle attract loop and the idle quit. The helpers open the main screen,
 * register empty level scenes and find objects by name.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestData;

// The start, the main menu and its pages, run from the example's typed commands.
public class MenuTests
{
    StringWriter m_out = new StringWriter();

    public MenuTests()
    {
        TestData.Clean();
        // No frames run after Boot here, so each test times the start itself from 0 s.
        Boot(m_out);
    }

    // The menu loaded and its main screen open.
    static void OpenMenu()
    {
        // One second after boot the title is up, and any key (Space) moves to the main screen.
        Run("wait 1", "key Space");
    }

    // A level stands in empty: the levels are other tests'.
    static void Level(string name)
    {
        // Loading this name runs an empty setup, so a menu test can load a level without building
        // it.
        Engine.RegisterScene(name, delegate { });
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void BootLoadsTheMenuThroughTheLoadingScreen()
    {
        GameManager manager = GameManager.instance;
        Run("wait 0.08");
        // At 0.08 s only the loading scene is loaded and its circle is filling. By 0.18 s the main
        // menu has replaced it, and the same GameManager is still the instance.
        Assert.Equal(new[] { "LoadScene" }, Engine.loadedScenes);
        Assert.True(Get<Image>("Loading Circle").fillAmount > 0f);
        Run("wait 0.1");
        Assert.Equal(new[] { "MainMenu" }, Engine.loadedScenes);
        Assert.True(manager && manager == GameManager.instance);
    }

    [Fact]
    public void SettingsFileIsWrittenThenRead()
    {
        // Within one frame of the mixer change, the settings file is written with that volume,
        // 1920 width and fullscreen.
        Audio.mixer.SetFloat("musicVol", -12f);
        Run("wait 0.02");
        Assert.True(File.Exists(Path.Combine(TestData.persistentDataPath, "PlayerData", "PlayerSettings.xml")));
        Assert.Equal(1920, GameManager.currentSettings.screenWidth);
        Assert.True(GameManager.currentSettings.fullscreenMode);
        Assert.Equal(-12f, GameManager.currentSettings.musicAudioVol);
        // Booting again reads the file back and logs that it was found.
        Boot(m_out);
        Run("wait 0.02");
        Assert.Contains("Found previously saved player settings", m_out.ToString());
    }

    [Fact]
    public void SavedProgressionShowsContinueAtTheNextStart()
    {
        Run("wait 1");
        // A new game sets ability setting 6. The level and a play time of 42 are saved, survive a
        // reboot, and make Continue appear.
        GameManager.instance.SetupNewGame();
        GameManager.currentProgression.currentLevel = "R1L2";
        Engine.SetField(GameManager.instance, "m_totalPlayTime", 42f);
        GameManager.instance.SaveCurrentGame();
        Boot(m_out);
        OpenMenu();
        Assert.Equal("R1L2", GameManager.currentProgression.currentLevel);
        Assert.Equal(6, GameManager.currentProgression.currentPlayerAbilitySetting);
        Assert.Equal(42f, (float)Engine.GetField(GameManager.instance, "m_totalPlayTime"));
        Assert.True(Shown("Continue"));
    }

    [Fact]
    public void FadesAndCursor()
    {
        Run("wait 0.16");
        Color shade = Get<Image>("Fader").color;
        // At 0.16 s the fade-in is partway; by 0.66 s the fader is gone and the cursor is free.
        Assert.True(shade.a > 0f && shade.a < 1f);
        Run("wait 0.5");
        Assert.False(Shown("Fader"));
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);
        // A 0.5 s FadeOut runs through Engine.Run. 0.6 s later the screen is almost black, and
        // hiding the cursor has also locked it.
        Engine.Run(() => GameManager.FadeOut(0.5f, false));
        GameManager.instance.SetCursorVisibility(false);
        Run("wait 0.6");
        Assert.True(Get<Image>("Fader").color.a > 0.9f);
        Assert.True(!Cursor.visible && Cursor.lockState == CursorLockMode.Locked);
    }

    [Fact]
    public void AnyKeyOnTheTitleShowsTheMainScreen()
    {
        Run("wait 1");
        Assert.True(Shown("Title Screen") && !Shown("Main Screen"));
        Run("key Space");
        // With no save written in this test, Continue is not shown.
        Assert.True(Shown("Main Screen") && !Shown("Title Screen") && !Shown("Continue"));
        Assert.Contains("sound: Menu Select", m_out.ToString());
        Assert.Equal("Menu Music", Audio.music.clip.name);
    }

    [Fact]
    public void NewGameFadesAndLoadsTheFirstLevel()
    {
        Level("R1L1");
        OpenMenu();
        // With the progression cleared, New Game sets it only after the fade: it is still null at
        // 0.3 s and set by 0.6 s.
        GameManager.currentProgression = null;
        m_out.GetStringBuilder().Clear();
        Run("click New Game", "wait 0.3");
        Assert.True(Audio.music.volume < 0.7f && Shown("Fader"));
        Assert.Null(GameManager.currentProgression);
        Run("wait 0.3");
        Assert.Equal(6, GameManager.currentProgression.currentPlayerAbilitySetting);
        Assert.False(Audio.music.isPlaying);
        Run("wait 0.2");
        Assert.Equal("R1L1", Application.loadedLevelName);
        // The loading scene comes between the menu and R1L1.
        Assert.Matches("scene loaded: LoadScene[\\s\\S]*scene loaded: R1L1", m_out.ToString());
    }

    [Fact]
    public void ContinueLoadsTheSavedLevel()
    {
        PlayerProgression saved = new PlayerProgression();
        saved.currentLevel = "R1L3";
        // The progression is saved through DataManager before booting, so Continue has a level to
        // load.
        DataManager.SaveProgression(saved);
        Boot(m_out);
        Level("R1L3");
        OpenMenu();
        Run("click Continue", "wait 1");
        Assert.Equal("R1L3", Application.loadedLevelName);
    }

    [Fact]
    public void RegionSelectOpensClosesAndLoads()
    {
        Level("R1L2");
        OpenMenu();
        Run("click Region Select");
        Assert.True(Shown("Region Menu") && Shown("Underlay") && !Get<Button>("New Game").interactable);
        // The Cancel button closes the region menu and its underlay and makes the main buttons
        // interactable again, as Close does.
        Run("button Cancel");
        Assert.True(!Shown("Region Menu") && !Shown("Underlay") && Get<Button>("New Game").interactable);
        Run("click Region Select", "click Close");
        Assert.True(!Shown("Panel") && Get<Button>("Exit").interactable);
        Run("click Region Select", "click R1L2", "wait 0.5");
        Assert.Equal("R1L2", Application.loadedLevelName);
    }

    [Fact]
    public void OptionsTabsShowTheirPages()
    {
        OpenMenu();
        Run("click Options");
        // Options opens on the Graphics tab and disables the main buttons. Each tab shows only its
        // page, highlights itself and becomes the scroll view's content.
        Assert.True(Shown("Graphics") && !Shown("Audio") && !Get<Button>("Credits").interactable);
        Assert.Equal("Highlighted", Get<Animator>("Graphics Tab").currentState);
        Run("click Audio Tab");
        Assert.True(Shown("Audio") && !Shown("Graphics") && !Shown("Input"));
        Assert.Equal("Highlighted", Get<Animator>("Audio Tab").currentState);
        Assert.Equal("Normal", Get<Animator>("Graphics Tab").currentState);
        Assert.Equal("Audio", Get<ScrollRect>("Scroll View").content.name);
        Run("click Input Tab");
        Assert.True(Shown("Input") && !Shown("Audio"));
        Run("click Save");
        Assert.True(!Shown("Panel") && Get<Button>("Credits").interactable);
    }

    [Fact]
    public void GraphicsOptionsApplyTheChosenMode()
    {
        OpenMenu();
        Run("click Options");
        Dropdown resolution = Get<Dropdown>("Resolution");
        // There are three resolutions, with the third (index 2) selected; choosing index 0 and
        // unticking fullscreen takes effect on Save.
        Assert.Equal(3, resolution.options.Count);
        Assert.Equal(2, resolution.value);
        Assert.Equal("1920 x 1080 @ 60", resolution.captionText.text);
        Assert.True(Get<Toggle>("Fullscreen").isOn);
        Run("set Resolution 0", "click Fullscreen", "click Save");
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void AudioOptionsSetAndRestoreTheMixer()
    {
        Audio.mixer.SetFloat("voiceVol", -15f);
        OpenMenu();
        Run("click Options", "click Audio Tab");
        // The slider starts from the mixer's value. Cancel puts the master volume back to 0 after
        // the slider set it to -30.
        Assert.Equal(-15f, Get<Slider>("Voice Volume").value);
        Run("set Master Volume -30");
        float master;
        Audio.mixer.GetFloat("masterVol", out master);
        Assert.Equal(-30f, master);
        Run("click Cancel");
        Audio.mixer.GetFloat("masterVol", out master);
        Assert.Equal(0f, master);
        Assert.False(Shown("Panel"));
    }

    [Fact]
    public void CreditsOpenAndClose()
    {
        OpenMenu();
        Run("click Credits");
        Assert.True(Shown("Credits Page") && !Shown("Options Menu") && Shown("Underlay"));
        Run("click Close");
        Assert.False(Shown("Panel"));
        Run("click Credits", "button Cancel");
        Assert.True(!Shown("Panel") && Get<Button>("Options").interactable);
    }

    [Fact]
    public void ExitAsksThenQuits()
    {
        OpenMenu();
        Run("click Exit", "wait 0.02");
        Assert.Equal("Exit Game", Get<Text>("Title").text);
        Text title = Get<Text>("Title");
        Run("click No", "wait 0.02");
        // No closes the window and clears its title. After Yes, the game quits between 0.42 and
        // 0.62 s.
        Assert.True(!Shown("Modal Window") && title.text == string.Empty && !Engine.hasQuit);
        Run("click Exit", "wait 0.02", "click Yes", "wait 0.4");
        Assert.False(Engine.hasQuit);
        Run("wait 0.2");
        Assert.True(Engine.hasQuit);
        Assert.Contains("Application.Quit", m_out.ToString());
    }

    [Fact]
    public void HoverPlaysScrollAndMovesTheCursor()
    {
        OpenMenu();
        Run("hover Exit");
        Assert.Contains("sound: Menu Scroll", m_out.ToString());
        // Hovering moves the menu cursor to the button's height.
        Assert.Equal(GameObject.Find("Exit").transform.position.y, GameObject.Find("Cursor").transform.position.y);
    }

    [Fact]
    public void WebPageButtonOpensTheUrl()
    {
        OpenMenu();
        Run("click Web Page");
        Assert.Contains("Application.OpenURL: https://", m_out.ToString());
    }

    [Fact]
    public void AttractLoopPlaysAfterIdleAndStops()
    {
        OpenMenu();
        // 30 s of idling starts the attract movie and disables the menu, and a key stops it. Left
        // running, it ends within 20 s and the title screen returns.
        Run("wait 30");
        Assert.True(Shown("Attract Movie(Clone)") && !Object.FindObjectOfType<MainMenu>().enabled);
        Assert.Equal("Attract Movie Sound", Audio.music.clip.name);
        Run("key Space");
        Assert.True(!Shown("Attract Movie(Clone)") && Object.FindObjectOfType<MainMenu>().enabled);
        Assert.Equal("Menu Music", Audio.music.clip.name);
        Run("wait 30");
        Assert.True(Shown("Attract Movie(Clone)"));
        Run("wait 20");
        Assert.False(Shown("Attract Movie(Clone)"));
        Assert.True(Shown("Title Screen"));
    }

    [Fact]
    public void IdleQuitsAfterNinetySeconds()
    {
        // The key at 60 s restarts the idle count: 89.9 s later nothing has quit, and 90.6 s after
        // it the game has quit behind a dark fader.
        Run("wait 60", "key A", "wait 89.9");
        Assert.False(Engine.hasQuit);
        Run("wait 0.7");
        Assert.True(Engine.hasQuit && Get<Image>("Fader").color.a > 0.9f);
    }
}
