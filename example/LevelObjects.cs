// The objects a level holds besides its room, drone, ports and tutorials (LevelScenes.cs): those a
// zone sets off when it is done (its entry port's triggerable objects get OnPortTriggerable) and
// those the player walks into, in level coordinates; and the main menu's level list.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void AddLevelObjects(string level, Transform root, LevelZone[] zones)
        {
            switch (level)
            {
                case "R1L1":
                    R1L1Objects(root, zones);
                    break;
                case "R1L2":
                    R1L2Objects(root, zones);
                    break;
                case "R1L3":
                    R1L3Objects(root, zones);
                    break;
            }
        }

        /// <summary>A chime on the way in (z 5..6); zone 1 opens the shutter over port 1 and lights
        /// its lamp.</summary>
        static void R1L1Objects(Transform root, LevelZone[] zones)
        {
            GameObject chime = Solid(root, "Chime", new Box(-3f, 0f, 5f, 3f, 3f, 6f));
            chime.AddComponent<AudioSource>().clip = Clip("Chime", 1f);
            TriggerVolume<PlaySoundTrigger>(chime);

            GameObject shutter = Placed(root, "Shutter", new Vector3(-13.75f, 3.5f, 29.5f));
            Animation animation = shutter.AddComponent<Animation>();
            animation.AddClip(new AnimationClip("Shutter Open", 1f), "Shutter Open");
            shutter.AddComponent<AnimationTrigger>().anim = animation;

            GameObject lamp = Placed(root, "Lamp", new Vector3(-13.75f, 4.5f, 29.5f));
            lamp.AddComponent<MeshRenderer>().sharedMaterial = new Material("Lamp Off");
            lamp.AddComponent<ToggleEmissive>().emissiveMat = new Material("Lamp On");
            Engine.SetField(zones[0].entryPort, "m_triggerableObjects", new[] { shutter, lamp });
        }

        /// <summary>Zone 1 boosts the player's speed until the level goes and starts the fan; zone 2
        /// stops it. Walking into the back right corner (x 17..19, z 1..3) opens the exit at once,
        /// as does the drone flying into the end node, low in front of the surface (y 0..1), on
        /// its way to a waypoint on the surface's lower edge.</summary>
        static void R1L2Objects(Transform root, LevelZone[] zones)
        {
            GameObject boost = Placed(root, "Speed Boost", new Vector3(-19f, 4f, 20f));
            boost.AddComponent<HubSpeedBoost>();
            GameObject fan = Placed(root, "Fan", new Vector3(0f, 5f, 15f));
            AudioSource hum = fan.AddComponent<AudioSource>();
            hum.clip = Clip("Fan Hum", 10f);
            hum.loop = true;
            fan.AddComponent<PlaySoundOnTrigger>();
            Engine.SetField(zones[0].entryPort, "m_triggerableObjects", new[] { boost, fan });
            Engine.SetField(zones[1].entryPort, "m_triggerableObjects", new[] { fan });

            TriggerVolume<TriggerTest>(Solid(root, "Test Exit Trigger", new Box(17f, 0f, 1f, 19f, 3f, 3f)));
            TriggerVolume<EndNodeTrigger>(Solid(root, "End Node", new Box(-2f, 0f, 27f, 2f, 1f, 29.5f)));
        }

        /// <summary>Port 1 starts the level's second tune, port 2 the credits. On the right: a
        /// checkpoint (x 4..8, z 2..4) before the water (z 6..10); the lift (x 10..13, z 2..5) that
        /// rises when stepped on and carries the player; the switch (x 15..19, z 2..4) that starts
        /// the moving platform; the door (x 9..13, z 12) that opens from the south (z 9..11) and
        /// closes from the north (z 16..18); the elevator (x 15..19, z 10..14) that goes up each time
        /// it is entered; the test movers (Keypad1-4) at (5, 0, 14) and (5.5, 0, 16.5). The water's
        /// bed is tagged "DWater", so waypoints fired into it are lost.</summary>
        static void R1L3Objects(Transform root, LevelZone[] zones)
        {
            Engine.SetField(root.GetComponent<R1L3Scriptables>(), "m_waypointLocation", Placed(root, "Waypoint Target", new Vector3(-19.8f, 1.6f, 14f)).transform);
            Engine.SetField(root.Find("Drone").GetComponent<DroneController>(), "m_tutorialAudio", Clips("Drone Tutorial ", 11, 2f));

            GameObject settings = Placed(root, "Scene Settings", Vector3.zero);
            FogController fog = settings.AddComponent<FogController>();
            fog.m_fogDensity = 0.02f;
            fog.m_fogColor = new Color(0.5f, 0.6f, 0.7f);
            fog.m_ambientColor = new Color(0.3f, 0.3f, 0.4f);
            Engine.SetField(settings.AddComponent<LevelFadeIn>(), "m_fadeTime", 1f);

            GameObject tune = Placed(root, "Music Box", new Vector3(-17f, 4f, 29f));
            tune.AddComponent<AudioSource>();
            Engine.SetField(tune.AddComponent<PlayAudioOnTrigger>(), "m_audioClip", new[] { Clip("R1L3 Intro", 4f), Clip("R1L3 Loop", 60f) });
            Engine.SetField(zones[0].entryPort, "m_triggerableObjects", new[] { tune });
            Engine.SetField(zones[1].entryPort, "m_triggerableObjects", new[] { Credits(root) });

            TriggerVolume<KillZoneRespawn>(Solid(root, "Checkpoint", new Box(4f, 0f, 2f, 8f, 3f, 4f)));
            GameObject water = Solid(root, "Water", new Box(4f, 0f, 6f, 8f, 0.5f, 10f));
            Solid(root, "Water Bed", new Box(4f, 0f, 6f, 8f, 0.02f, 10f)).tag = "DWater";
            water.AddComponent<AudioSource>();
            Engine.SetField(TriggerVolume<KillZone>(water), "m_drowningClip", Clip("Drowning", 1.5f));

            GameObject lift = Solid(root, "Lift", new Box(10f, -0.5f, 2f, 13f, 0f, 5f));
            Platform platform = lift.AddComponent<Platform>();
            Engine.SetField(platform, "m_targetHeight", 2.75f);
            Engine.SetField(platform, "m_raiseTime", 3f);
            TriggerVolume<PlatformParenting>(Solid(lift.transform, "Lift Top", new Box(-1.5f, 0.25f, -1.5f, 1.5f, 2.25f, 1.5f)));
            Engine.SetField(TriggerVolume<PlayerTriggerable>(Solid(root, "Lift Switch", new Box(10f, 0f, 2f, 13f, 2f, 5f))), "m_targetObject", lift);

            Animator mover = Placed(root, "Moving Platform", new Vector3(17f, 2f, 8f)).AddComponent<Animator>();
            mover.enabled = false;
            Engine.SetField(TriggerVolume<PlatformTrigger>(Solid(root, "Platform Switch", new Box(15f, 0f, 2f, 19f, 3f, 4f))), "platformAnimator", mover);

            GameObject door = Solid(root, "Door", new Box(9f, 0f, 12f, 13f, 3f, 12.5f));
            Mover(door, new Vector3(11f, 4.5f, 12.25f), 0.5f);
            Engine.SetField(TriggerVolume<PlayerDoorTrigger>(Solid(root, "Door Trigger", new Box(9f, 0f, 9f, 13f, 3f, 11f))), "m_triggerableObjects", new[] { door });
            PlayerDoorTrigger close = TriggerVolume<PlayerDoorTrigger>(Solid(root, "Door Close Trigger", new Box(9f, 0f, 16f, 13f, 3f, 18f)));
            Engine.SetField(close, "m_triggerableObjects", new[] { door });
            close.moveopposite = true;

            GameObject elevator = Solid(root, "Elevator", new Box(15f, 0f, 10f, 19f, 2f, 14f));
            Mover(elevator, new Vector3(17f, 4f, 12f), 2f);
            TriggerVolume<ElevatorTrigger>(elevator);

            ElevatorTest testElevator = Solid(root, "Test Elevator", new Box(4f, 0f, 13f, 6f, 0.5f, 15f)).AddComponent<ElevatorTest>();
            Engine.SetField(testElevator, "m_elevatorSpeed", 1f);
            Engine.SetField(testElevator, "m_maximumHeight", 3f);
            Engine.SetField(Solid(root, "Test Obstacle", new Box(5f, 0f, 16f, 6f, 1f, 17f)).AddComponent<MovingObstacleTest>(), "m_moveSpeed", 0.05f);

            GameObject line = Placed(root, "Line Renderer Line", new Vector3(-4f, 1.6f, 20f));
            line.AddComponent<LineRenderer>();
            Engine.SetField(line.AddComponent<NewRicochetLine>(), "m_previewLineCount", 2);
            Placed(root, "Hue Cube", new Vector3(4f, 1f, 26f)).AddComponent<ProBuilder2.Examples.HueCube>();
        }

        static void Mover(GameObject go, Vector3 target, float seconds)
        {
            EnvironmentVectorLerp lerp = go.AddComponent<EnvironmentVectorLerp>();
            Engine.SetField(lerp, "m_targetPosition", target);
            Engine.SetField(lerp, "m_moveTime", seconds);
        }

        /// <summary>The credits canvas: its scroll (hidden until they roll) and the text that
        /// crawls up by its own height.</summary>
        static GameObject Credits(Transform root)
        {
            GameObject canvas = UI("Credits", root);
            canvas.AddComponent<Canvas>();
            FakeCredits credits = canvas.AddComponent<FakeCredits>();
            GameObject scroll = UI("Credits Scroll", canvas.transform);
            Text text = UI("Credits Text", scroll.transform).AddComponent<Text>();
            text.text = "The End\nThank you for playing.";
            ((RectTransform)text.transform).sizeDelta = new Vector2(800f, 600f);
            scroll.SetActive(false);
            Engine.SetField(credits, "m_creditsObject", scroll);
            Engine.SetField(credits, "m_textTransform", text.transform);
            Engine.SetField(credits, "m_secondsAfterTriggered", 3f);
            Engine.SetField(credits, "m_creditsCrawlLength", 10f);
            return canvas;
        }

        /// <summary>The main menu's level list: a button per level that logs its name and loads it.</summary>
        static void BuildLevelList(Transform parent)
        {
            GameObject panel = UI("Level List", parent);
            LevelList list = panel.AddComponent<LevelList>();
            foreach (string level in new[] { "R1L1", "R1L2", "R1L3" })
            {
                string name = level;
                Button button = UI("Load " + name, panel.transform).AddComponent<Button>();
                button.onClick.AddListener(button.gameObject.AddComponent<PrintButtonPressed>().PrintName);
                button.onClick.AddListener(() => list.LoadLevel(name));
            }
        }
    }
}
