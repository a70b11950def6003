/*
 * Plays the levels through typed commands (wait, key, hold, release, axis, click) and checks the
 * scene, the HUD texts and the captured output. The tests cover spawning and saving, walking,
 * jumping and sprinting, firing, losing, bouncing and returning waypoints, preview and guidance,
 * launching and docking the drone, the Hall between levels, the new-game tutorials and the region
 * feature sets. Each test starts from a cleaned, freshly booted game and most call Play for their
 * level first. The helpers below turn, aim, fire and read state for the tests.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;
using static TestData;

// The levels and the Hall, played with the example's typed commands. In R1L2 the player starts
// at (0, 1, 1) facing +z, the white surface straight ahead.
public class LevelTests
{
    /// <summary>
    /// Everything the game writes during a test lands here; tests search it for sound lines, logged
    /// messages, Exception and Error.
    /// </summary>
    StringWriter m_out = new StringWriter();

    public LevelTests()
    {
        // xUnit constructs a new instance for every test, so m_out starts empty each time, and
        // Clean runs before Boot.
        TestData.Clean();
        Boot(m_out);
        Run("wait 0.2");
    }

    // Turns right (left when negative) by a multiple of 90 degrees: 2 degrees a frame.
    static void Turn(int quarters)
    {
        // Example: Turn(-2) runs axis Mouse X -1 for 1.8 s; at 2 degrees a frame, 90 degrees take
        // 45 frames, which at 0.02 s each is 0.9 s per quarter.
        Run("axis Mouse X " + (quarters > 0 ? 1 : -1), "wait " + 0.9f * Mathf.Abs(quarters), "axis Mouse X 0");
    }

    static PlayerController Player
    {
        // Looked up on each use, so it finds the player in whatever scene is current after a Play.
        get { return Object.FindObjectOfType<PlayerController>(); }
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static VectorLine DroneLine()
    {
        // Reads the private m_line of the ricochet line; the firing test shows points3[1] is the
        // first waypoint, and the preview tests check colors[0].
        return (VectorLine)Engine.GetField(Object.FindObjectOfType<RicochetLine>(), "m_line");
    }

    static bool Near(Vector3 a, Vector3 b, float within = 0.05f)
    {
        // Strict distance check within 0.05 units unless a test passes another tolerance.
        return Vector3.Distance(a, b) < within;
    }

    // Three waypoints on the surface ahead, one above the other.
    static void FireThree()
    {
        // Each shot waits 0.4 s for the waypoint to land; between shots, one 0.02 s frame of Mouse
        // Y 1 tilts the aim up. Starting from R1L2's 3 waypoints, this empties the clip.
        Run("key Mouse0", "wait 0.4", "axis Mouse Y 1", "wait 0.02", "axis Mouse Y 0", "key Mouse0", "wait 0.4",
            "axis Mouse Y 1", "wait 0.02", "axis Mouse Y 0", "key Mouse0", "wait 0.4");
    }

    [Fact]
    public void LevelStartSpawnsTheArmedPlayerAndSaves()
    {
        Play("R1L1");
        // R1L1 spawns the player at (0, 1, 3) with 2 waypoints and the gun still disabled, and
        // binds the level's drone to the player.
        Assert.True(Near(Player.transform.position, new Vector3(0f, 1f, 3f)));
        Assert.Equal("2", Text("Ammo Text"));
        Assert.Same(Object.FindObjectOfType<DroneController>(), Player.drone);
        Assert.False(Player.GetComponent<WaypointGun>().enabled);
        Assert.Equal("R1L1 Music", Audio.music.clip.name);
        Assert.Equal(1, LevelManager.instance.levelZones[1].entryPort.zoneIndex);
        Assert.True(GameObject.Find("Tutorial Trigger 0").GetComponent<Collider>().enabled);
        Assert.Equal("R1L1", GameManager.currentProgression.currentLevel);
        // Starting the level records R1L1 as the current level and writes the save file.
        Assert.True(File.Exists(Path.Combine(TestData.persistentDataPath, "PlayerData", "SaveData.mari")));

        // A level streamed in over another replaces its manager.
        Engine.Run(delegate { Application.LoadLevelAdditiveAsync("R1L2"); });
        // 0.1 s is enough for the additive load to take over LevelManager.instance.
        Run("wait 0.1");
        Assert.Equal("R1L2", LevelManager.instance.name);
    }

    [Fact]
    public void WalkStopsAtWallsJumpsFromTheGroundAndSprints()
    {
        Play("R1L2");
        Animator model = GameObject.Find("ModelMovement").GetComponent<Animator>();
        Run("hold A", "wait 0.2");
        // Holding A gives the model a sideways speed of -1; after 5 s the player has stopped
        // against the wall at x = -19.5.
        Assert.Equal(-1f, model.GetFloat("HSpeed"));
        Run("wait 5", "release A", "wait 0.3");
        Assert.True(Near(Player.transform.position, new Vector3(-19.5f, 1f, 1f)));

        float top = 0f;
        Run("key Space");
        Assert.True(model.GetBool("Jumping"));
        // 60 frames of 0.02 s cover the whole jump. The second Space at frame 10 comes while
        // airborne, and a peak of 2.1 to 2.4 shows it starts no second jump.
        for (int i = 0; i < 60; i++)
        {
            Run(i == 10 ? "key Space" : "wait 0.02");
            top = Mathf.Max(top, Player.transform.position.y);
        }
        Assert.InRange(top, 2.1f, 2.4f);
        Assert.False(model.GetBool("Jumping"));

        // Region2 turns sprinting on (its digits in the region table below are 11101).
        PlayerFeatures.instance.SetFeaturesBasedOnRegion(LevelManager.Region.Region2);
        Run("hold W", "wait 0.5");
        Assert.Equal(1f, Player.GetComponent<Animator>().GetFloat("VSpeed"));
        float z = Player.transform.position.z;
        Run("hold LeftShift", "wait 0.5");
        // Half a second of sprinting covers 5 to 6.1 units of z and widens the field of view past
        // 72.
        Assert.InRange(Player.transform.position.z - z, 5f, 6.1f);
        Assert.True(Player.playerCamera.fieldOfView > 72f);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCameraDevKeysTuneIt()
    {
        Play("R1L2");
        Turn(1);
        Assert.True(Near(Player.transform.forward, Vector3.right, 0.01f));
        Run("axis Mouse Y 1", "wait 0.1", "axis Mouse Y 0");
        Assert.True(Player.playerCamera.transform.forward.y > 0.15f);
        // Alpha7 inverts the horizontal look, so the same Turn(1) now brings the player back to
        // facing +z.
        Run("key Alpha7");
        Turn(1);
        Assert.True(Near(Player.transform.forward, Vector3.forward, 0.01f));

        MouseLook look = (MouseLook)Engine.GetField(Player.GetComponent<PlayerMovement>(), "m_mouseLook");
        // Alpha2 and Alpha3 tune the two sensitivities, which are checked to 3 decimal places.
        Run("key Alpha2", "key Alpha3");
        Assert.Equal(2.1f, look.XSensitivity, 3);
        Assert.Equal(1.9f, look.YSensitivity, 3);
    }

    [Fact]
    public void FiredWaypointSticksToTheSurfaceAndJoinsTheLine()
    {
        Play("R1L2");
        Run("key Mouse0");
        WaypointGun gun = Player.GetComponent<WaypointGun>();
        // Right after the shot the gun is not ready, the ammo drops from 3 to 2 and the first
        // marker turns gray. 0.4 s later the waypoint has stopped on the surface near z = 29.7,
        // and the drone line uses it as its second point.
        Assert.False(gun.readyToFire);
        Assert.Equal("2", Text("Ammo Text"));
        Assert.Equal(Color.gray, GameObject.Find("Marker 1").GetComponent<Image>().color);
        Assert.Contains("sound: Waypoint Fire on Player", m_out.ToString());
        Run("wait 0.4");
        PlayerBulletController waypoint = Object.FindObjectOfType<PlayerBulletController>();
        Assert.True(gun.readyToFire);
        Assert.False(waypoint.isMoving);
        Assert.Equal(29.7f, waypoint.transform.position.z, 1);
        Assert.Equal(waypoint.transform.position, DroneLine().points3[1]);
    }

    [Fact]
    public void WaypointIsLostOrBouncesAndComesBackAfterFiveSeconds()
    {
        Play("R1L2");
        // Facing -x, the shot finds nothing to stick to: no waypoint remains, and within 0.5 s the
        // ammo is back at 3.
        Turn(-1);
        Run("key Mouse0", "wait 0.5");
        Assert.Null(Object.FindObjectOfType<PlayerBulletController>());
        Assert.Equal("3", Text("Ammo Text"));

        Play("R1L3");
        // In R1L3 the shot bounces and the waypoint stays out; after 0.5 + 4.6 = 5.1 s it is gone
        // and the ammo is 3 again.
        Run("key Mouse0", "wait 0.5");
        Assert.Contains("sound: Waypoint Bounce", m_out.ToString());
        Assert.Equal("2", Text("Ammo Text"));
        Run("wait 4.6");
        Assert.Null(Object.FindObjectOfType<PlayerBulletController>());
        Assert.Equal("3", Text("Ammo Text"));

        Player.transform.position = new Vector3(6f, 1f, 1f);
        // From (6, 1, 1), with the aim tilted down, a shot leaves the ammo at 3 after 0.5 s.
        Run("axis Mouse Y -1", "wait 0.1", "axis Mouse Y 0", "key Mouse0", "wait 0.5");
        Assert.Equal("3", Text("Ammo Text"));
    }

    [Fact]
    public void EmptyClipTurnsOrangeThenHintsUntilAmmoComesBack()
    {
        Play("R1L2");
        FireThree();
        Text ammo = GameObject.Find("Ammo Text").GetComponent<Text>();
        Assert.Equal("0", ammo.text);
        // An empty clip shows 0 in orange (1, 0.55, 0); after 2.7 s more the hint appears, naming
        // the keyboard inputs.
        Assert.Equal(new Color(1f, 0.55f, 0f), ammo.color);
        Run("wait 2.7");
        Assert.Equal("Press Q to launch Mari. Press E to retrieve used Waypoints.", Text("Tutorial Text"));
        Assert.Equal("Left Shift", InputManager.GetInputName("Sprint"));
        // Returning one waypoint with E makes the count 1 and clears the hint.
        Run("key E");
        Assert.Equal("1", ammo.text);
        Assert.Equal(string.Empty, Text("Tutorial Text"));
    }

    [Fact]
    public void ReturnTakesBackTheLastWaypointAndHoldingTakesAll()
    {
        Play("R1L2");
        FireThree();
        Vector3 last = LevelManager.instance.GetLastWaypoint().transform.position;
        // A tap of E removes only the newest of the three waypoints. After 0.4 s, holding E for
        // 0.7 s removes the rest and refills the ammo to 3.
        Run("key E", "wait 0.1");
        Assert.Equal(2, LevelManager.instance.waypointList.Count);
        Assert.NotEqual(last, LevelManager.instance.GetLastWaypoint().transform.position);
        Run("wait 0.4", "hold E", "wait 0.7", "release E", "wait 0.1");
        Assert.Empty(LevelManager.instance.waypointList);
        Assert.Equal("3", Text("Ammo Text"));
    }

    [Fact]
    public void PreviewDrawsTheShotAndColoursTheDroneLine()
    {
        Play("R1L2");
        // Region2 enables preview mode (the third digit of 11101 below).
        PlayerFeatures.instance.SetFeaturesBasedOnRegion(LevelManager.Region.Region2);
        Run("hold Mouse1", "wait 0.04");
        VectorLine preview = (VectorLine)Engine.GetField(Player.GetComponent<PreviewMode>(), "m_line");
        Assert.True(preview.active);
        // The preview runs from the waypoint spawn point to the surface near z = 29.8, and aiming
        // at that surface shows the drone line in (255, 255, 102).
        Assert.Equal(Player.waypointSpawn.position, preview.points3[0]);
        Assert.Equal(29.8f, preview.points3[1].z, 3);
        Assert.True(Player.anim.GetBool("HandRaised"));
        Assert.Equal(new Color32(255, 255, 102, 255), DroneLine().colors[0]);

        // From (0, 1, 20) facing +x the line turns green; facing +z again with the aim lowered, it
        // turns red.
        Player.transform.position = new Vector3(0f, 1f, 20f);
        Turn(1);
        Assert.Equal(new Color32(0, 255, 0, 255), DroneLine().colors[0]);
        Turn(-1);
        Run("axis Mouse Y -1", "wait 0.2", "axis Mouse Y 0");
        Assert.Equal(new Color32(255, 0, 0, 255), DroneLine().colors[0]);

        // Region3 adds bouncing, so the preview line gains a third point.
        PlayerFeatures.instance.SetFeaturesBasedOnRegion(LevelManager.Region.Region3);
        Run("wait 0.04");
        Assert.Equal(3, preview.points3.Count);
        Run("release Mouse1", "wait 0.04");
        Assert.False(preview.active);
        Assert.False(Player.anim.GetBool("HandRaised"));

        // Returning the only waypoint as the preview ends.
        Run("axis Mouse Y 1", "wait 0.2", "axis Mouse Y 0", "key Mouse0", "wait 0.4", "hold Mouse1", "wait 0.1",
            "release Mouse1", "key E", "wait 0.1");
        // With no exception logged and the ammo back at 3, the return went through while the
        // preview was ending.
        Assert.DoesNotContain("Exception", m_out.ToString());
        Assert.Equal("3", Text("Ammo Text"));
    }

    [Fact]
    public void GuidedWaypointFollowsTheAimThenControlsComeBack()
    {
        Play("R1L3");
        Run("hold Mouse1", "wait 0.1", "key Mouse0", "wait 0.1");
        // The player cannot launch while the fired waypoint is steered. 0.56 s of Mouse X -1 turns
        // the aim and the waypoint with it, and the waypoint lands near (-19.7, 1.6, 14.3).
        Assert.False(Player.GetLaunchReadiness());
        Run("axis Mouse X -1", "wait 0.56", "axis Mouse X 0", "wait 1.5");
        PlayerBulletController waypoint = Object.FindObjectOfType<PlayerBulletController>();
        Assert.False(waypoint.isMoving);
        Assert.True(Near(waypoint.transform.position, new Vector3(-19.7f, 1.6f, 14.3f), 0.2f));
        Run("release Mouse1", "wait 0.04");
        // Releasing Mouse1 hands launch and fire control back.
        Assert.True(Player.GetLaunchReadiness());
        Assert.True(Player.GetFireReadiness());
    }

    [Fact]
    public void LaunchedDroneTakesItsWaypointsAndResetsWhenThePathEnds()
    {
        Play("R1L2");
        // A waypoint fired into the idle drone at (-6, 1.6, 8) leaves it where it is.
        Run("axis Mouse X -20.3", "wait 0.02", "axis Mouse X 0", "key Mouse0", "wait 0.5",
            "axis Mouse X 20.3", "wait 0.02", "axis Mouse X 0");
        Assert.DoesNotContain("Drone hit a wall!", m_out.ToString());
        // 30 s of waiting lets the idle drone play its idle sound.
        Run("wait 30");
        Assert.Contains("sound: Drone Idle", m_out.ToString());
        DroneController drone = Player.drone;
        Vector3 start = drone.transform.position;
        // With one waypoint on the surface, the launched drone moves and soon hits the wall. A
        // second Q during the flight does not report missing waypoints.
        Run("key Mouse0", "wait 0.4", "key Q", "wait 0.1");
        Assert.True(drone.isMoving);
        Run("wait 0.3");
        Assert.Contains("Drone hit a wall!", m_out.ToString());
        Run("key Q", "wait 0.1");
        Assert.DoesNotContain("No waypoints for the drone to follow!", m_out.ToString());
        Assert.Equal("3", Text("Ammo Text"));
        // A second later the drone is back where it started, the ammo reads 2 and one waypoint
        // remains in the list.
        Run("wait 1");
        Assert.Equal(start, drone.transform.position);
        Assert.Equal("2", Text("Ammo Text"));
        Assert.Single(LevelManager.instance.waypointList);

        // With that waypoint returned, Q finds no path: the message is logged and the drone stays
        // still.
        Run("key E", "wait 0.4", "key Q", "wait 0.1");
        Assert.Contains("No waypoints for the drone to follow!", m_out.ToString());
        Assert.False(drone.isMoving);
    }

    [Fact]
    public void DockingCompletesZonesThenTheLevelOpensTheHall()
    {
        Play("R1L2");
        DroneController drone = Player.drone;
        Player.transform.position = new Vector3(0f, 1f, 20f);
        // From (0, 1, 20) the first shot hits the surface ahead. The second, facing -x, hits zone
        // 0's entry port, which lights green and holds one waypoint.
        Run("key Mouse0", "wait 0.4");
        Turn(-1);
        Run("key Mouse0", "wait 0.4");
        PortController port = LevelManager.instance.levelZones[0].entryPort;
        Assert.Equal(Color.green, port.GetComponent<Light>().color);
        Assert.Single(port.collectedWaypoints);
        // Docking hides the drone and advances to zone 1; 2.2 s later the drone shows again at
        // (-18.5, 1.6, 26).
        Run("key Q", "wait 1.5");
        Assert.Contains("Found Entry Port", m_out.ToString());
        Assert.False(drone.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(1, LevelManager.instance.currentZone);
        Run("wait 2.2");
        Assert.True(drone.GetComponent<MeshRenderer>().enabled);
        Assert.True(Near(drone.transform.position, new Vector3(-18.5f, 1.6f, 26f)));

        // Turn(2) faces +x. Docking there reaches zone 2, which plays Stage Clear, places the
        // Hallway at (17, 0, 30) and plays the exit door at speed 1.
        Turn(2);
        Run("key Mouse0", "wait 0.4", "key Q", "wait 1.5");
        Assert.Equal(2, LevelManager.instance.currentZone);
        Assert.Equal("Stage Clear", Audio.music.clip.name);
        Assert.True(Near(GameObject.Find("Hallway").transform.position, new Vector3(17f, 0f, 30f)));
        Assert.Equal(1f, GameObject.Find("Exit Door").GetComponent<Animation>().playedSpeed);
    }

    [Fact]
    public void HallStreamsTheNextLevelAndLeavesWithThePlayer()
    {
        Play("R1L2");
        // One frame of Mouse Y -0.25 lowers the aim half a degree; the launched drone then logs
        // that it hit the end node.
        Run("axis Mouse Y -0.25", "wait 0.02", "axis Mouse Y 0", "key Mouse0", "wait 1", "key Q", "wait 0.2");
        Assert.Contains("drone hit end node", m_out.ToString());
        // Walking from (17, 1, 28) into the Hall unloads R1L2 and makes R1L3 current, with the
        // Hall Exit at the origin and the Hall's entrance door playing at speed -1.
        Player.transform.position = new Vector3(17f, 1f, 28f);
        Run("hold W", "wait 1.5");
        Assert.Null(GameObject.Find("R1L2"));
        Assert.Equal("R1L3", LevelManager.instance.currentLevel);
        Assert.True(Near(GameObject.Find("Hall Exit").transform.position, Vector3.zero));
        Assert.Equal(-1f, GameObject.Find("Hall Entrance Door").GetComponent<Animation>().playedSpeed);
        Assert.True(GameObject.Find("Hall Entrance Door").GetComponent<Animation>().isPlaying);
        Assert.InRange(Player.transform.position.z, -6f, 0f);
        // 1.5 s later the Hallway is gone, and the player is inside R1L3 with a full clip and an
        // enabled gun.
        Run("wait 1.5");
        Assert.Null(GameObject.Find("Hallway"));
        Assert.Equal(-1f, GameObject.Find("Entrance Door").GetComponent<Animation>().playedSpeed);
        Assert.InRange(Player.transform.position.z, 1f, 12f);
        Assert.Equal("3", Text("Ammo Text"));
        Assert.True(Player.GetComponent<WaypointGun>().enabled);
    }

    [Fact]
    public void NewGameTutorialsTeachTheDroneThroughR1L1IntoR1L2()
    {
        // From boot this goes through the title, the main screen and New Game, then walks into
        // R1L1 until the first drone tutorial has played and the fire hint shows.
        Run("wait 0.8", "key Space", "wait 1", "click New Game", "wait 3", "hold W", "wait 1", "release W", "wait 9");
        Assert.Contains("sound: Drone Tutorial 1 on R1L1/Drone", m_out.ToString());
        Assert.True(Near(Player.transform.position, new Vector3(-13.75f, 1f, 16.4f), 0.1f));
        Assert.StartsWith("Press Left Mouse Button to fire", Text("Tutorial Text"));
        Run("key Mouse0", "hold W", "wait 0.3", "release W", "wait 5");
        Assert.Equal("Press Q to send the drone along your Waypoints.", Text("Tutorial Text"));
        // The next steps follow the hints in turn: launch, turn right and walk to the
        // white-surface hint, fire, turn back, fire, launch, then walk on into R1L2.
        Run("key Q", "wait 5");
        Turn(1);
        Run("hold W", "wait 4.4", "release W", "wait 1");
        Assert.StartsWith("Waypoints stick to white surfaces.", Text("Tutorial Text"));
        Run("key Mouse0", "wait 0.5");
        Turn(-1);
        Run("key Mouse0", "wait 0.5", "key Q", "wait 4", "hold D", "wait 0.8", "release D", "hold W", "wait 2.5");
        Assert.Equal(string.Empty, Text("Tutorial Text"));
        // Passing Tutorial Trigger 3 deactivates it.
        Assert.False(GameObject.Find("R1L1").transform.Find("Tutorial Trigger 3").gameObject.activeSelf);
        Run("wait 2.5", "release W", "wait 1");
        string output = m_out.ToString();
        Assert.Contains("sound: Drone Tutorial 3 on R1L1/Drone", output);
        Assert.Contains("sound: Drone Tutorial 7 on R1L2/Drone", output);
        Assert.DoesNotContain("Error", output);
        Assert.DoesNotContain("Exception", output);
        // R1L2's tutorial then asks for a shot at the surface ahead; firing clears it, and
        // standing at (10, 1, 20) shows that the exit is open.
        Assert.Equal("Press Left Mouse Button to fire a Waypoint at the white surface ahead.", Text("Tutorial Text"));
        Run("key Mouse0", "wait 0.1");
        Assert.Equal(string.Empty, Text("Tutorial Text"));
        Player.transform.position = new Vector3(10f, 1f, 20f);
        Run("wait 0.1");
        Assert.Equal("The exit is open.", Text("Tutorial Text"));
    }

    [Fact]
    public void RegionsAndUnlockSettersSetThePlayersFeatures()
    {
        Play("R1L2");
        LevelManager.Region[] regions = { LevelManager.Region.allOff, LevelManager.Region.Region1, LevelManager.Region.Region1_5,
            LevelManager.Region.Region2, LevelManager.Region.Region3, LevelManager.Region.Region4, LevelManager.Region.allOn };
        // The digits for each region, in order, are gun, drone launcher, preview, bounce and
        // sprint. Example: Region1_5 gives 11001, so gun and launcher are on, preview and bounce
        // off, and sprint on.
        string[] expected = { "00000", "11000", "11001", "11101", "11111", "11111", "11111" };
        for (int i = 0; i < regions.Length; i++)
        {
            PlayerFeatures.instance.SetFeaturesBasedOnRegion(regions[i]);
            PlayerFeatures f = PlayerFeatures.instance;
            string got = string.Concat(Player.GetComponent<WaypointGun>().enabled ? 1 : 0, Player.GetComponent<DroneLauncher>().enabled ? 1 : 0,
                Player.GetComponent<PreviewMode>().enabled ? 1 : 0, f.canBounce ? 1 : 0, Player.GetComponent<PlayerMovement>().canSprint ? 1 : 0);
            Assert.Equal(expected[i], got);
            // Guidance is checked apart from the digits: it is on only for Region4 and allOn.
            Assert.Equal(regions[i] == LevelManager.Region.Region4 || regions[i] == LevelManager.Region.allOn, Player.GetComponent<Guidance>().enabled);
        }
        // Region other also turns guidance on; the single setters then switch the gun and the
        // preview off.
        PlayerFeatures.instance.SetFeaturesBasedOnRegion(LevelManager.Region.other);
        Assert.True(Player.GetComponent<Guidance>().enabled);
        PlayerFeatures.instance.SetShootAndReturn(false);
        PlayerFeatures.instance.SetPreview(false);
        Assert.False(Player.GetComponent<WaypointGun>().enabled);
        Assert.False(Player.GetComponent<PreviewMode>().enabled);
    }
}
