// The levels, made by one level builder from what sets each apart (LevelLayout), and the "Hall"
// that streams the player from one level to the next.
//
// Every level is the same room, in level coordinates (metres, y up, identity rotations): the
// LevelManager sits at the entrance (0, 0, 0), where the Hall joins a streamed level; the floor's
// top is y = 0 over x -20..20, z 0..30; walls 6 m high stand round it, the entrance doorway in the
// back wall (x -2..2 at z = 0) and the exit doorway in the front wall (x exitX-2..exitX+2 at
// z = 30), where the Hall joins when the level is done. A player standing on the floor has its
// centre at y = 1 and its eyes at y = 1.6, so a port or surface at y = 1.6 is straight ahead.
using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>A box from its lowest corner to its highest, in level coordinates.</summary>
    public struct Box
    {
        public Vector3 min;
        public Vector3 max;

        public Box(float x1, float y1, float z1, float x2, float y2, float z2)
        {
            min = new Vector3(x1, y1, z1);
            max = new Vector3(x2, y2, z2);
        }
    }

    /// <summary>A zone: the centre of its entry port (a 2 m cube standing out of a wall, so its
    /// centre is 1 m out) and of its exit port (in the wall face), and the way both face, out of the
    /// wall into the room. The drone docks at the entry port's front face and comes out 1.5 m in
    /// front of the exit port.</summary>
    public class Zone
    {
        public Vector3 entry;
        public Vector3 exit;
        public Vector3 facing;

        public Zone(Vector3 entry, Vector3 exit, Vector3 facing)
        {
            this.entry = entry;
            this.exit = exit;
            this.facing = facing;
        }
    }

    /// <summary>A tutorial trigger: its box, the text its TutorialManager entry holds, and whether
    /// it only shows that text (else the level's scriptables act on it).</summary>
    public class TutorialSpot
    {
        public Box box;
        public string text;
        public bool textOnly;

        public TutorialSpot(Box box, string text, bool textOnly)
        {
            this.box = box;
            this.text = text;
            this.textOnly = textOnly;
        }
    }

    /// <summary>What sets one level apart from the others.</summary>
    public class LevelLayout
    {
        public string name;
        public LevelManager.Region region;
        public bool isFirstLevel;
        /// <summary>The level's TutorialScriptables subclass.</summary>
        public Type scriptables;
        public string nextLevel;
        public int ammo;
        public Vector3 playerSpawn;
        public Vector3 drone;
        /// <summary>Whether the drone is awake from the start (else a tutorial wakes it).</summary>
        public bool droneActive;
        public float exitX;
        /// <summary>Walls inside the room, besides its own.</summary>
        public Box[] walls = new Box[0];
        /// <summary>Panels tagged "Ricochet Surface": waypoints stick to them.</summary>
        public Box[] surfaces = new Box[0];
        public Zone[] zones;
        /// <summary>"Tutorial Trigger 0", "Tutorial Trigger 1", ... in this order.</summary>
        public TutorialSpot[] triggers = new TutorialSpot[0];
    }

    public static partial class Scenes
    {
        static void RegisterLevelScenes()
        {
            BuildPrefabs();
            Engine.RegisterScene("Hall", BuildHall);
            Engine.RegisterScene("R1L1", () => BuildLevel(R1L1()));
            Engine.RegisterScene("R1L2", () => BuildLevel(R1L2()));
            Engine.RegisterScene("R1L3", () => BuildLevel(R1L3()));
        }

        /// <summary>The first level: meet the drone, send it into a port, then round a wall by a
        /// surface. From the meeting place (-13.75, 1, 15.75), facing +z, port 1 is straight
        /// ahead; from (13, 1, 17) the surface is straight ahead facing +x and port 2 facing +z.</summary>
        static LevelLayout R1L1()
        {
            LevelLayout level = new LevelLayout();
            level.name = "R1L1";
            level.region = LevelManager.Region.Region1;
            level.isFirstLevel = true;
            level.scriptables = typeof(R1L1Scriptables);
            level.nextLevel = "R1L2";
            level.ammo = 2;
            level.playerSpawn = new Vector3(0f, 1f, 3f);
            level.drone = new Vector3(-13.75f, 3f, 20f);
            level.exitX = 17f;
            level.walls = new[] { new Box(4f, 0f, 25f, 6f, 6f, 30f) };
            level.surfaces = new[] { new Box(19.8f, 0.5f, 15f, 20f, 3.5f, 19f) };
            level.zones = new[]
            {
                new Zone(new Vector3(-13.75f, 1.6f, 29f), new Vector3(-8f, 1.6f, 30f), Vector3.back),
                new Zone(new Vector3(13f, 1.6f, 29f), new Vector3(9f, 1.6f, 30f), Vector3.back)
            };
            level.triggers = new[]
            {
                new TutorialSpot(new Box(-3f, 0f, 7f, 3f, 3f, 9f), "Press *Fire* to fire a Waypoint into the port. Press *Return* to take it back.", false),
                new TutorialSpot(new Box(-16f, 0f, 17.5f, -11.5f, 3f, 19f), "Press *Launch* to send the drone along your Waypoints.", false),
                new TutorialSpot(new Box(0f, 0f, 14f, 2f, 3f, 20f), "Waypoints stick to white surfaces. Fire one at the surface, then one into the port, then launch.", false),
                new TutorialSpot(new Box(15f, 0f, 24f, 19f, 3f, 26f), string.Empty, false),
                new TutorialSpot(new Box(15f, 0f, 27f, 19f, 3f, 29.5f), string.Empty, false)
            };
            return level;
        }

        /// <summary>The second level: from (0, 1, 20) the surface is straight ahead facing +z, port 1
        /// facing -x and port 2 facing +x.</summary>
        static LevelLayout R1L2()
        {
            LevelLayout level = new LevelLayout();
            level.name = "R1L2";
            level.region = LevelManager.Region.Region1;
            level.scriptables = typeof(R1L2Scriptables);
            level.nextLevel = "R1L3";
            level.ammo = 3;
            level.playerSpawn = new Vector3(0f, 1f, 1f);
            level.drone = new Vector3(-6f, 1.6f, 8f);
            level.droneActive = true;
            level.exitX = 17f;
            level.walls = new[] { new Box(-12f, 0f, 4f, -10f, 6f, 16f) };
            level.surfaces = new[] { new Box(-2f, 0.5f, 29.8f, 2f, 3.5f, 30f) };
            level.zones = new[]
            {
                new Zone(new Vector3(-19f, 1.6f, 20f), new Vector3(-20f, 1.6f, 26f), Vector3.right),
                new Zone(new Vector3(19f, 1.6f, 20f), new Vector3(20f, 1.6f, 26f), Vector3.left)
            };
            level.triggers = new[]
            {
                new TutorialSpot(new Box(-3f, 0f, 2f, 3f, 3f, 4f), "Press *Fire* to fire a Waypoint at the white surface ahead.", false),
                new TutorialSpot(new Box(-3f, 0f, 12f, 3f, 3f, 14f), string.Empty, false),
                new TutorialSpot(new Box(15f, 0f, 22f, 19f, 3f, 24f), string.Empty, false),
                new TutorialSpot(new Box(15f, 0f, 26f, 19f, 3f, 28f), string.Empty, false),
                new TutorialSpot(new Box(9f, 0f, 18f, 11f, 3f, 25f), "The exit is open.", true)
            };
            return level;
        }

        /// <summary>Builds a level from its layout, under the LevelManager object.</summary>
        static void BuildLevel(LevelLayout layout)
        {
            GameObject root = new GameObject(layout.name);
            LevelManager level = root.AddComponent<LevelManager>();
            Engine.SetField(root.AddComponent<CheckForGameManager>(), "managerObject", gameManagerPrefab);
            TutorialManager tutorials = root.AddComponent<TutorialManager>();
            root.AddComponent<PlayerFeatures>();
            TutorialScriptables scriptables = (TutorialScriptables)root.AddComponent(layout.scriptables);

            Solid(root.transform, "Floor", new Box(-20f, -1f, 0f, 20f, 0f, 30f));
            Solid(root.transform, "Back Wall Left", new Box(-21f, 0f, -1f, -2f, 6f, 0f));
            Solid(root.transform, "Back Wall Right", new Box(2f, 0f, -1f, 21f, 6f, 0f));
            Solid(root.transform, "Front Wall Left", new Box(-21f, 0f, 30f, layout.exitX - 2f, 6f, 31f));
            Solid(root.transform, "Front Wall Right", new Box(layout.exitX + 2f, 0f, 30f, 21f, 6f, 31f));
            Solid(root.transform, "Left Wall", new Box(-21f, 0f, 0f, -20f, 6f, 30f));
            Solid(root.transform, "Right Wall", new Box(20f, 0f, 0f, 21f, 6f, 30f));
            for (int i = 0; i < layout.walls.Length; i++)
            {
                Solid(root.transform, "Wall " + (i + 1), layout.walls[i]);
            }
            for (int i = 0; i < layout.surfaces.Length; i++)
            {
                Solid(root.transform, "Surface " + (i + 1), layout.surfaces[i]).tag = "Ricochet Surface";
            }

            BuildDrone(root.transform, layout.drone, layout.droneActive);
            LevelZone[] zones = new LevelZone[layout.zones.Length];
            for (int i = 0; i < zones.Length; i++)
            {
                zones[i] = new LevelZone();
                zones[i].entryPort = BuildEntryPort(root.transform, "Entry Port " + (i + 1), layout.zones[i]);
                zones[i].exitPort = BuildExitPort(root.transform, "Exit Port " + (i + 1), layout.zones[i]);
            }

            Type setType = typeof(TutorialManager).GetNestedType("TutorialSet", BindingFlags.NonPublic);
            Array sets = Array.CreateInstance(setType, layout.triggers.Length);
            for (int i = 0; i < layout.triggers.Length; i++)
            {
                GameObject trigger = Solid(root.transform, "Tutorial Trigger " + i, layout.triggers[i].box);
                TutorialTrigger tutorialTrigger = TriggerVolume<TutorialTrigger>(trigger);
                Engine.SetField(tutorialTrigger, "m_scriptable", scriptables);
                Engine.SetField(tutorialTrigger, "m_textOnly", layout.triggers[i].textOnly);
                object set = Activator.CreateInstance(setType);
                Engine.SetField(set, "triggerZone", tutorialTrigger);
                Engine.SetField(set, "tutorialText", layout.triggers[i].text);
                sets.SetValue(set, i);
            }
            Engine.SetField(tutorials, "m_tutorials", sets);

            level.levelRegion = layout.region;
            level.isFirstLevel = layout.isFirstLevel;
            Engine.SetField(level, "m_maxLevelAmmo", layout.ammo);
            Engine.SetField(level, "m_levelZones", zones);
            Engine.SetField(level, "m_playerObject", playerPrefab);
            Engine.SetField(level, "m_playerSpawn", Placed(root.transform, "Player Spawn", layout.playerSpawn).transform);
            Engine.SetField(level, "m_entranceDoor", LevelDoor(root.transform, "Entrance Door", Vector3.zero));
            Engine.SetField(level, "m_exitDoor", LevelDoor(root.transform, "Exit Door", new Vector3(layout.exitX, 0f, 30f)));
            Engine.SetField(level, "m_exitTransform", Placed(root.transform, "Exit", new Vector3(layout.exitX, 0f, 30f)).transform);
            Engine.SetField(level, "m_nextLevelToLoad", layout.nextLevel);
            Engine.SetField(level, "m_levelMusic", Clip(layout.name + " Music", 120f));
            Engine.SetField(level, "m_extraMusic", new[] { Clip("Stage Clear", 8f) });
            AddLevelObjects(layout.name, root.transform, zones);
        }

        /// <summary>The drone: a 0.6 m box that flies (no gravity), with its sound and voice, its
        /// animations (each ends by calling SetActiveTrue) and the drone line.</summary>
        static void BuildDrone(Transform level, Vector3 position, bool active)
        {
            GameObject drone = Placed(level, "Drone", position);
            DroneController controller = drone.AddComponent<DroneController>();
            drone.AddComponent<Rigidbody>().useGravity = false;
            drone.AddComponent<TrailRenderer>();
            drone.AddComponent<BoxCollider>().size = Vector3.one * 0.6f;
            drone.AddComponent<AudioSource>();
            drone.AddComponent<AudioSource>();
            drone.AddComponent<MeshRenderer>().sharedMaterial = new Material("Drone");
            Animator animator = drone.AddComponent<Animator>();
            animator.BindClip("Active", EndingClip("Drone Active", 2.5f));
            animator.BindClip("Nod", EndingClip("Drone Nod", 1f));
            animator.BindClip("Shake", EndingClip("Drone Shake", 1f));
            animator.BindClip("Shoot", EndingClip("Drone Shoot", 1f));
            drone.AddComponent<RicochetLine>();

            object sounds = Engine.GetField(controller, "m_sounds");
            Engine.SetField(sounds, "droneLaunch", Clip("Drone Launch", 0.5f));
            Engine.SetField(sounds, "droneCollision", Clip("Drone Collision", 0.5f));
            Engine.SetField(sounds, "droneWaypoint", Clip("Drone Waypoint", 0.3f));
            Engine.SetField(controller, "m_tutorialAudio", Clips("Drone Tutorial ", 8, 2f));
            Engine.SetField(controller, "m_idleAudio", Clips("Drone Idle ", 3, 1.5f));
            Engine.SetField(controller, "m_collisionAudio", Clips("Drone Ouch ", 2, 1f));
            Engine.SetField(controller, "m_playerDeathAudio", Clips("Drone Worry ", 2, 1.5f));
            Engine.SetField(controller, "m_isActive", active);
        }

        /// <summary>An animation clip of length seconds whose one event, at its end, is SetActiveTrue.</summary>
        static AnimationClip EndingClip(string name, float length)
        {
            AnimationClip clip = new AnimationClip(name, length);
            AnimationEvent end = new AnimationEvent();
            end.time = length;
            end.functionName = "SetActiveTrue";
            clip.AddEvent(end);
            return clip;
        }

        static AudioClip[] Clips(string name, int count, float seconds)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
            {
                clips[i] = Clip(name + i, seconds);
            }
            return clips;
        }

        /// <summary>The entry port: a 2 m trigger tagged "Entry Port" with its light, renderers,
        /// animator and sound; the drone docks at its front face; a caught waypoint sits at its centre.</summary>
        static PortController BuildEntryPort(Transform level, string name, Zone zone)
        {
            GameObject port = Placed(level, name, zone.entry);
            port.tag = "Entry Port";
            PortController controller = port.AddComponent<PortController>();
            BoxCollider trigger = port.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = Vector3.one * 2f;
            port.AddComponent<Light>();
            port.AddComponent<MeshRenderer>().sharedMaterial = new Material("Port");
            Placed(port.transform, "Background", Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material("Port Background");
            port.AddComponent<Animator>();
            port.AddComponent<AudioSource>();
            Engine.SetField(controller, "m_isEntry", true);
            Engine.SetField(controller, "m_dockTransform", Placed(port.transform, "Dock", zone.facing).transform);
            Engine.SetField(controller, "m_waypointTransform", Placed(port.transform, "Waypoint Point", Vector3.zero).transform);
            Engine.SetField(controller, "m_droneDockSound", Clip("Drone Dock", 0.5f));
            return controller;
        }

        static PortController BuildExitPort(Transform level, string name, Zone zone)
        {
            GameObject port = Placed(level, name, zone.exit);
            PortController controller = port.AddComponent<PortController>();
            Engine.SetField(controller, "m_dockTransform", Placed(port.transform, "Dock", zone.facing * 1.5f).transform);
            return controller;
        }

        /// <summary>A level door: an opening animation (played backwards to close) and its sounds.</summary>
        static GameObject LevelDoor(Transform level, string name, Vector3 position)
        {
            GameObject door = Placed(level, name, position);
            door.AddComponent<Animation>().AddClip(new AnimationClip("Door Open", 1f), "Door Open");
            Door script = door.AddComponent<Door>();
            door.AddComponent<AudioSource>();
            Engine.SetField(script, "m_openSound", Clip("Door Open", 1f));
            Engine.SetField(script, "m_closeSound", Clip("Door Close", 1f));
            return door;
        }

        /// <summary>The Hall: a 4 m wide, 12 m long corridor from its entrance (its origin, which
        /// GameManager puts at a level's exit) to its exit ("Hall Exit", which it puts at the next
        /// level's entrance). HallTrigger halfway along removes the level behind and streams the
        /// next; HallwayExitTrigger, 1 m past the exit, removes the Hall.</summary>
        static void BuildHall()
        {
            GameObject hall = new GameObject("Hallway");
            Hallway hallway = hall.AddComponent<Hallway>();
            Solid(hall.transform, "Hall Floor", new Box(-2f, -1f, 0f, 2f, 0f, 12f));
            Solid(hall.transform, "Hall Wall Left", new Box(-3f, 0f, 0f, -2f, 6f, 12f));
            Solid(hall.transform, "Hall Wall Right", new Box(2f, 0f, 0f, 3f, 6f, 12f));
            GameObject entrance = Placed(hall.transform, "Hall Entrance Door", Vector3.zero);
            entrance.AddComponent<Animation>().AddClip(new AnimationClip("Door Open", 1f), "Door Open");
            GameObject exitDoor = Placed(hall.transform, "Hall Exit Door", new Vector3(0f, 0f, 12f));
            exitDoor.AddComponent<Animation>().AddClip(new AnimationClip("Door Open", 1f), "Door Open");
            TriggerVolume<HallTrigger>(Solid(hall.transform, "HallTrigger", new Box(-2f, 0f, 5f, 2f, 3f, 7f)));
            TriggerVolume<HallwayExitTrigger>(Solid(hall.transform, "HallwayExitTrigger", new Box(-2f, 0f, 13f, 2f, 3f, 14f)));
            Engine.SetField(hallway, "m_exitTransform", Placed(hall.transform, "Hall Exit", new Vector3(0f, 0f, 12f)).transform);
            Engine.SetField(hallway, "m_entranceDoor", entrance.GetComponent<Animation>());
            Engine.SetField(hallway, "m_exitDoor", exitDoor.GetComponent<Animation>());
        }

        /// <summary>An object filling box with a solid BoxCollider.</summary>
        static GameObject Solid(Transform parent, string name, Box box)
        {
            GameObject go = Placed(parent, name, (box.min + box.max) * 0.5f);
            go.AddComponent<BoxCollider>().size = box.max - box.min;
            return go;
        }

        /// <summary>Makes go's collider a trigger that raycasts pass through (the "Ignore Raycast"
        /// layer, as trigger volumes are set) and adds the script T.</summary>
        static T TriggerVolume<T>(GameObject go) where T : Component
        {
            go.GetComponent<BoxCollider>().isTrigger = true;
            go.layer = 2;
            return go.AddComponent<T>();
        }
    }
}
