/*
 * Plays R1L1, R1L2, R1L3 and the menu through typed commands and checks the pause screen and its
 * buttons, controller names in HUD text, the kill zone and respawn, and R1L3's drone tutorial. It
 * also checks the objects set off by zones and by walking, the fake credits, fog and fade-in, the
 * keypad keys, the level list button and the line-renderer ricochet line. Dock starts a zone's
 * docking directly, without flying the drone there.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestData;

// The rest of the game (pause, R1L3 and the level objects, credits, the level list, the line
// renderer line), played in the example's scenes with its typed commands. In R1L3 the player
// starts at (0, 1, 1) facing +z (example/LevelObjects.cs places its objects).
public class RestTests
{
    StringWriter m_out = new StringWriter();

    public RestTests()
    {
        TestData.Clean();
        Boot(m_out);
        Run("wait 0.2");
    }

    static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    static PlayerController Player
    {
        get { return Object.FindObjectOfType<PlayerController>(); }
    }

    static bool Near(Vector3 a, Vector3 b, float within = 0.1f)
    {
        return Vector3.Distance(a, b) < within;
    }

    // What the drone does on reaching zone i's entry port with the waypoints it caught.
    static void Dock(int zone)
    {
        // Starts docking at the zone's entry port with the scene's drone and then runs 1.1 s,
        // after which the tests check the zone's effects.
        LevelManager.instance.levelZones[zone].entryPort.BeginDockingDrone(Object.FindObjectOfType<DroneController>().gameObject);
        Run("wait 1.1");
    }

    [Fact]
    public void PauseStopsTheGameAndItsButtonsResumeResetQuitAndExit()
    {
        Play("R1L3");
        // With this sfx volume set, pausing mutes it to -80 and resuming restores -12.
        Audio.mixer.SetFloat("sfxVol", -12f);
        Run("key Escape", "wait 0.1");
        // Pausing stops time (timeScale 0) and the music, shows the cursor and disables the
        // player.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Audio.music.isPlaying);
        float sfx;
        Audio.mixer.GetFloat("sfxVol", out sfx);
        Assert.Equal(-80f, sfx);
        Assert.True(Cursor.visible);
        Assert.False(Player.enabled);

        Run("click Options", "wait 0.1");
        Assert.NotNull(GameObject.Find("Graphics"));
        Run("click Cancel", "click Resume", "wait 0.1");
        Assert.Null(GameObject.Find("Pause Screen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Audio.music.isPlaying);
        Assert.False(Cursor.visible);
        Audio.mixer.GetFloat("sfxVol", out sfx);
        Assert.Equal(-12f, sfx);

        // Reset after a walk returns the player to the spawn at (0, 1, 1) with time running.
        Run("hold D", "wait 0.5", "release D", "key Escape", "click Reset", "wait 1");
        Assert.True(Near(Player.transform.position, new Vector3(0f, 1f, 1f)));
        Assert.Equal(1f, Time.timeScale);

        // Quit to Menu asks first. Yes loads the main menu, and Continue then brings back R1L3.
        Run("key Escape", "click Quit to Menu", "wait 0.1");
        Assert.Equal("Quit to Menu", GameObject.Find("Title").GetComponent<Text>().text);
        Run("click Yes", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Run("key Space", "click Continue", "wait 1");
        Assert.Equal("R1L3", Application.loadedLevelName);

        Play("R1L3");
        // Exit from the pause screen quits within 1 s with no Yes clicked.
        Run("key Escape", "click Exit", "wait 1");
        Assert.True(Engine.hasQuit);
    }

    [Fact]
    public void HudTextNamesTheControllerInputsWhileOneIsInUse()
    {
        Play("R1L3");
        Assert.Equal("Right Mouse Button", InputManager.GetInputName("Preview"));
        // An input with no name gives an empty string. Once the stick has been used, the hint
        // names the controller's Left Trigger rather than the mouse button.
        Assert.Equal(string.Empty, InputManager.GetInputName("Dance"));
        Run("axis Left Stick Y -1", "wait 0.3", "axis Left Stick Y 0", "wait 0.1");
        Assert.Equal("Hold Left Trigger to see where a Waypoint will go.", GameObject.Find("Tutorial Text").GetComponent<Text>().text);
    }

    [Fact]
    public void KillZoneSendsThePlayerToTheSpawnOrTheLastCheckpoint()
    {
        Play("R1L3");
        // This walk ends in the water: the drowning and worry sounds play, a fader covers the
        // screen and movement is off until the player is back at spawn 1 s later.
        Run("hold D", "wait 1.9", "release D", "hold W", "wait 1.2", "release W", "hold A", "wait 0.5", "release A", "wait 0.2");
        Assert.Contains("sound: Drowning on R1L3/Water", m_out.ToString());
        Assert.Contains("sound: Drone Worry", m_out.ToString());
        Assert.True(GameObject.Find("Fader").activeSelf);
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Run("wait 1");
        Assert.True(Near(Player.transform.position, new Vector3(0f, 1f, 1f)));
        Assert.True(Player.GetComponent<PlayerMovement>().enabled);
        Assert.Null(GameObject.Find("Fader"));

        // A shorter walk east before turning north ends at (6, 1, 3), the checkpoint, rather than
        // the spawn.
        Run("hold D", "wait 1.2", "release D", "hold W", "wait 1.2", "release W", "wait 1.5");
        Assert.True(Near(Player.transform.position, new Vector3(6f, 1f, 3f)));
    }

    [Fact]
    public void R1L3TutorialHasTheDroneShootAWaypointOntoTheSurface()
    {
        Play("R1L3");
        // Walking forward starts the tutorial, and the player is disabled while the drone shoots.
        // 5 s later the waypoint is stopped on the surface near x = -19.7, the player has control
        // again with 2 ammo, and cannot remove waypoints yet.
        Run("hold W", "wait 0.5", "release W", "wait 0.5");
        Assert.False(Player.enabled);
        Run("wait 5");
        Assert.Contains("sound: Drone Tutorial 10 on R1L3/Drone", m_out.ToString());
        PlayerBulletController waypoint = Object.FindObjectOfType<PlayerBulletController>();
        Assert.InRange(waypoint.transform.position.x, -19.75f, -19.65f);
        Assert.InRange(waypoint.transform.position.z, 12f, 16f);
        Assert.False(waypoint.isMoving);
        Assert.Equal(2, Player.playerAmmo);
        Assert.True(Player.enabled);
        Assert.False(Player.GetWaypointRemovalRediness());
        Assert.StartsWith("Plain walls bounce Waypoints.", GameObject.Find("Tutorial Text").GetComponent<Text>().text);
    }

    [Fact]
    public void ZonesAndThePlayerSetOffTheLevelsObjects()
    {
        Play("R1L1");
        Run("hold W", "wait 0.5", "release W", "wait 1.2");
        // Walking into the chime plays it and removes it. Zone 0 of R1L1 starts the shutter and,
        // 0.1 s later, has switched the lamp's material to Lamp On.
        Assert.Contains("sound: Chime", m_out.ToString());
        Assert.Null(GameObject.Find("Chime"));
        Dock(0);
        Assert.True(Find("Shutter").GetComponent<Animation>().isPlaying);
        Run("wait 0.1");
        Assert.Equal("Lamp On", Find("Lamp").GetComponent<Renderer>().sharedMaterial.name);

        Play("R1L2");
        Dock(0);
        PlayerMovement movement = Player.GetComponent<PlayerMovement>();
        // Zone 0 of R1L2 raises the speed multiplier to 1.2 and starts the fan; zone 1 stops the
        // fan; deactivating the speed boost drops the multiplier back to 1.
        Assert.Equal(1.2f, (float)Engine.GetField(movement, "m_maxSpeedMultiplier"));
        Assert.True(Find("Fan").GetComponent<AudioSource>().isPlaying);
        Dock(1);
        Assert.False(Find("Fan").GetComponent<AudioSource>().isPlaying);
        Find("Speed Boost").gameObject.SetActive(false);
        Assert.Equal(1f, (float)Engine.GetField(movement, "m_maxSpeedMultiplier"));

        Play("R1L3");
        Dock(0);
        // Zone 0 of R1L3 starts the intro music, and the loop has replaced it within 4 s.
        Assert.Equal("R1L3 Intro", Audio.music.clip.name);
        Run("wait 4");
        Assert.Equal("R1L3 Loop", Audio.music.clip.name);

        // The door opens from the south and closes from the north.
        Run("hold D", "wait 1.9", "release D", "hold W", "wait 2");
        // Walking north through the doorway raises the door to 4.5; once the player is past and
        // stopped, it is back at 1.5.
        Assert.Equal(4.5f, Find("Door").position.y, 2);
        Run("wait 1", "release W", "wait 0.6");
        Assert.Equal(1.5f, Find("Door").position.y, 2);

        // The lift rises when stepped on and carries the player up.
        Play("R1L3");
        Run("hold D", "wait 2.3", "release D", "hold W", "wait 0.35", "release W", "wait 3.5");
        Assert.Equal(2.75f, Find("Lift").position.y, 2);
        Assert.Same(Find("Lift Top"), Player.transform.parent);
        // The player is parented to the lift's top as it rises to 2.75 and ends at y = 4.
        Assert.Equal(4f, Player.transform.position.y, 1);

        // The switch starts the moving platform; the elevator goes up each time it is entered.
        Play("R1L3");
        Run("hold D", "wait 3.3", "release D", "hold W", "wait 0.5");
        // Stepping on the switch enables the platform's animator; after the walk continues, the
        // elevator is at y = 4.
        Assert.True(Find("Moving Platform").GetComponent<Animator>().enabled);
        Run("wait 1.4", "release W", "wait 2.5");
        Assert.Equal(4f, Find("Elevator").position.y, 2);
    }

    [Fact]
    public void FakeCreditsRollThenTheMainMenuLoads()
    {
        Play("R1L3");
        // Zone 1 of R1L3 rolls the credits after a delay. At 2 s the player still has control, and
        // by 3 s the controls and HUD are off and the credits hang from the camera. The text has
        // scrolled to 250-350 by 9 s, and the menu loads by 15 s.
        Dock(1);
        Run("wait 2");
        Assert.True(Player.enabled);
        Run("wait 1");
        Assert.True(Cursor.visible);
        Assert.False(Player.enabled);
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Assert.False(Object.FindObjectOfType<PlayerHUD>().enabled);
        Assert.Same(Player.playerCamera.transform, Find("Credits").parent);

        Run("wait 6");
        RectTransform text = (RectTransform)Find("Credits Text");
        Assert.InRange(text.anchoredPosition.y, 250f, 350f);
        Run("wait 6");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelSetsFogAndFadesIn()
    {
        Play("R1L3");
        // R1L3 sets exponential-squared fog at density 0.02 and fades in within 1 s; loading the
        // menu turns fog off.
        Assert.True(RenderSettings.fog);
        Assert.Equal(FogMode.ExponentialSquared, RenderSettings.fogMode);
        Assert.Equal(0.02f, RenderSettings.fogDensity);
        Assert.Equal(new Color(0.5f, 0.6f, 0.7f), RenderSettings.fogColor);
        Assert.InRange(GameObject.Find("Fader").GetComponent<Image>().color.a, 0.5f, 1f);
        Run("wait 1");
        Assert.Null(GameObject.Find("Fader"));

        Play("MainMenu");
        Assert.False(RenderSettings.fog);
    }

    [Fact]
    public void KeypadMovesTheTestElevatorAndObstacle()
    {
        Play("R1L3");
        // Keypad1 raises the test elevator, which reaches 3 to 3.03 after 5 s held in all, and the
        // obstacle stays at x = 8. Keypad2 lowers the elevator, and Keypad3 then Keypad4 leave the
        // obstacle at y = 0.75.
        Run("hold Keypad1", "wait 1", "release Keypad1");
        Assert.InRange(Find("Test Elevator").position.y, 1.2f, 1.3f);
        Assert.Equal(8f, Find("Test Obstacle").position.x, 3);
        Run("hold Keypad1", "wait 4", "release Keypad1");
        Assert.InRange(Find("Test Elevator").position.y, 3f, 3.03f);
        Run("hold Keypad2", "wait 5", "release Keypad2");
        Assert.InRange(Find("Test Elevator").position.y, 0.23f, 0.25f);
        Run("hold Keypad3", "wait 0.2", "release Keypad3", "hold Keypad4", "wait 0.1", "release Keypad4");
        Assert.Equal(0.75f, Find("Test Obstacle").position.y, 3);
    }

    [Fact]
    public void LevelListButtonLogsItsNameAndLoadsTheLevel()
    {
        // The level list's button logs its own name and loads R1L2 with its LevelManager.
        Run("wait 1", "key Space", "click Load R1L2", "wait 0.2");
        Assert.Contains("Load R1L2 was pressed.", m_out.ToString());
        Assert.Equal("R1L2", Application.loadedLevelName);
        Assert.NotNull(LevelManager.instance);
    }

    [Fact]
    public void NewRicochetLineDrawsItsSegmentsAndTheReflectedPreview()
    {
        Play("R1L3");
        NewRicochetLine line = Object.FindObjectOfType<NewRicochetLine>();
        LineRenderer renderer = line.GetComponent<LineRenderer>();
        // A new line has one position. Adding the drone and the port, then removing the drone,
        // leaves two, with the port at index 1.
        Assert.Equal(1, renderer.positionCount);
        Transform drone = Find("Drone");
        Transform port = Find("Entry Port 2");
        line.AddLineSegment(drone);
        line.AddLineSegment(port);
        line.RemoveSegment(drone);
        Assert.Equal(2, renderer.positionCount);
        Assert.Equal(port.position, renderer.GetPosition(1));

        line.SetPreviewMode(true);
        // With the first preview point on the wall at x = -20, an update adds it and the reflected
        // end at (20, 1.6, 13) after the two line points. Leaving preview mode drops the line back
        // to two positions.
        line.previewSegments[0] = new Vector3(-20f, 1.6f, 18f);
        line.UpdatePreviewLine(line.transform.position, 100f);
        Assert.Equal(4, renderer.positionCount);
        Assert.True(Near(renderer.GetPosition(2), new Vector3(-20f, 1.6f, 18f), 0.01f));
        Assert.True(Near(renderer.GetPosition(3), new Vector3(20f, 1.6f, 13f), 0.01f));
        line.SetPreviewMode(false);
        Assert.Equal(2, renderer.positionCount);
    }
}
