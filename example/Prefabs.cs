// The prefabs the levels hand out: the player (with its camera, HUD and pause screen), the
// waypoint it fires, and "SoundObject" (under Resources) that plays a sound where something went.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// These stay null until BuildPrefabs runs.
        /// </summary>
        public static PlayerController playerPrefab;
        public static PlayerBulletController waypointPrefab;
        public static AudioSource soundObjectPrefab;

        /// <summary>
        /// The order matters. BuildWaypoint reads soundObjectPrefab, and BuildPlayer reads
        /// waypointPrefab, so each must be built before the one that uses it.
        /// </summary>
        static void BuildPrefabs()
        {
            soundObjectPrefab = Engine.BuildAsset(BuildSoundObject);
            // It is registered under "SoundObject", and code looking it up by that name must use
            // the same string.
            Engine.RegisterResource("SoundObject", soundObjectPrefab.gameObject);
            waypointPrefab = Engine.BuildAsset(BuildWaypoint);
            playerPrefab = Engine.BuildAsset(BuildPlayer);
        }

        static AudioSource BuildSoundObject()
        {
            GameObject sound = new GameObject("SoundObject");
            AudioSource source = sound.AddComponent<AudioSource>();
            // DestroySoundOnEnd sits beside the AudioSource on the same object.
            sound.AddComponent<DestroySoundOnEnd>();
            return source;
        }

        /// <summary>The waypoint: a 0.2 m box that flies, sticks and comes back. Raycasts pass
        /// through it ("Ignore Raycast" layer), so the aim that guides it never lands on itself.</summary>
        static PlayerBulletController BuildWaypoint()
        {
            GameObject waypoint = new GameObject("Waypoint");
            waypoint.layer = 2;
            PlayerBulletController bullet = waypoint.AddComponent<PlayerBulletController>();
            waypoint.AddComponent<Rigidbody>();
            waypoint.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            waypoint.AddComponent<AudioSource>();
            // The waypoint's clips and its sound-object prefab are set on the object returned for
            // m_sounds, not on the bullet itself.
            object sounds = Engine.GetField(bullet, "m_sounds");
            Engine.SetField(sounds, "waypointBouncing", Clip("Waypoint Bounce", 0.3f));
            Engine.SetField(sounds, "waypointSticking", Clip("Waypoint Stick", 0.3f));
            Engine.SetField(sounds, "waypointReturning", Clip("Waypoint Return", 0.3f));
            // This reads the static set a step earlier in BuildPrefabs; built out of order, it
            // would store null.
            Engine.SetField(sounds, "soundObject", soundObjectPrefab);
            return bullet;
        }

        /// <summary>The player: a 2 m tall controller whose eyes ("Player Camera") are 0.6 m above
        /// its centre; waypoints leave from 1 m in front, a little right of and below the eyes.</summary>
        static PlayerController BuildPlayer()
        {
            GameObject player = new GameObject("Player");
            player.tag = "Player";
            player.AddComponent<CharacterController>();
            PlayerController controller = player.AddComponent<PlayerController>();
            Engine.SetField(player.AddComponent<WaypointGun>(), "m_firingSound", Clip("Waypoint Fire", 0.3f));
            player.AddComponent<PreviewMode>();
            player.AddComponent<DroneLauncher>();
            // The guidance shoot speed is fixed at 20 here rather than left at the component's
            // default.
            Engine.SetField(player.AddComponent<Guidance>(), "m_guidanceShootSpeed", 20f);
            player.AddComponent<PlayerMovement>();
            player.AddComponent<PlayerAnimController>();
            player.AddComponent<Animator>();
            player.AddComponent<AudioSource>();

            GameObject camera = Placed(player.transform, "Player Camera", new Vector3(0f, 0.6f, 0f));
            // The "MainCamera" tag is what Camera.main looks for, so this camera is the one it
            // returns.
            camera.tag = "MainCamera";
            // Unity's fieldOfView is the vertical angle in degrees.
            camera.AddComponent<Camera>().fieldOfView = 70f;
            // The HUD hangs under the camera, so it moves and turns with the view.
            BuildHUD(camera.transform);
            // ModelMovement sits at the player's centre with its own Animator, separate from the
            // one on the player object.
            Placed(player.transform, "ModelMovement", Vector3.zero).AddComponent<Animator>();
            // The offset is measured from the player's centre. Against the eyes at 0.6 it is 0.3
            // right, 0.2 below (0.6 − 0.4) and 1 forward. Its parent is the player, not the
            // camera, so it does not follow the camera's pitch.
            GameObject spawn = Placed(player.transform, "Waypoint Spawn", new Vector3(0.3f, 0.4f, 1f));

            Engine.SetField(controller, "m_waypointObject", waypointPrefab);
            Engine.SetField(controller, "m_waypointSpawn", spawn.transform);
            return controller;
        }

        static void BuildHUD(Transform camera)
        {
            GameObject hud = UI("HUD", camera);
            hud.AddComponent<Canvas>();
            PlayerHUD playerHud = hud.AddComponent<PlayerHUD>();
            Image crosshair = UI("Crosshair", hud.transform).AddComponent<Image>();

            GameObject ammo = UI("AmmoCount", hud.transform);
            AmmoCount ammoCount = ammo.AddComponent<AmmoCount>();
            UI("Ammo Text", ammo.transform).AddComponent<Text>();
            GameObject markers = UI("Markers", ammo.transform);
            // This makes five markers, "Marker 1" to "Marker 5". AmmoCount is given only their
            // container, not each image.
            for (int i = 1; i <= 5; i++)
            {
                UI("Marker " + i, markers.transform).AddComponent<Image>();
            }
            Engine.SetField(ammoCount, "m_markerContainer", markers.transform);

            Text tutorialText = UI("Tutorial Text", hud.transform).AddComponent<Text>();
            Engine.SetField(playerHud, "m_crosshair", crosshair);
            Engine.SetField(playerHud, "m_ammoCount", ammoCount);
            Engine.SetField(playerHud, "m_tutorialText", tutorialText);
            // The pause screen is built under the HUD, so it shares the camera's canvas.
            Engine.SetField(playerHud, "m_pauseScreen", BuildPauseScreen(hud.transform));
            Engine.SetField(playerHud, "m_menuRevert", Clip("Menu Revert", 0.3f));
        }

        /// <summary>The pause screen: its buttons, the panel with the options pages (as the main
        /// menu's), and the modal window that asks Yes or No. Hidden until the game pauses.</summary>
        static GameObject BuildPauseScreen(Transform hud)
        {
            GameObject pause = UI("Pause Screen", hud);
            PauseScreen screen = pause.AddComponent<PauseScreen>();
            UI("Cursor", pause.transform);
            GameObject buttons = UI("Buttons", pause.transform);
            // The buttons are added as children in this order, from Resume to Exit, under one
            // container that is handed to PauseScreen.
            PauseButton("Resume", buttons.transform).onClick.AddListener(screen.ReturnToGame);
            PauseButton("Reset", buttons.transform).onClick.AddListener(screen.ResetGame);
            PauseButton("Options", buttons.transform).onClick.AddListener(screen.OpenOptionsMenu);
            PauseButton("Quit to Menu", buttons.transform).onClick.AddListener(screen.ReturnToTitleScreen);
            PauseButton("Exit", buttons.transform).onClick.AddListener(screen.ExitGame);

            GameObject panelObject = UI("Panel", pause.transform);
            PanelScreen panel = panelObject.AddComponent<PanelScreen>();
            // This reuses the main menu's options builder, so the pause panel gets the same tabs,
            // sliders, Save and Cancel.
            panel.options = BuildOptionsMenu(panelObject.transform);
            panel.credits = UI("Credits Page", panelObject.transform);
            ModalObject modal = BuildModalWindow(pause.transform);

            Engine.SetField(screen, "m_menuSelect", Clip("Menu Select", 0.3f));
            Engine.SetField(screen, "m_menuHover", Clip("Menu Scroll", 0.2f));
            Engine.SetField(screen, "m_buttonContainer", buttons.transform);
            Engine.SetField(screen, "m_panel", panel);
            Engine.SetField(screen, "m_modalWindow", modal);
            // The pause screen is deactivated only after all its children and fields are in place.
            pause.SetActive(false);
            return pause;
        }

        /// <summary>
        /// Unlike AddMenuButton, this sets no position and adds no hover trigger; the hover clip
        /// goes to PauseScreen as m_menuHover.
        /// </summary>
        static MenuButton PauseButton(string name, Transform parent)
        {
            return UI(name, parent).AddComponent<MenuButton>();
        }

        /// <summary>An empty object at localPosition under parent.</summary>
        static GameObject Placed(Transform parent, string name, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps the object's local values rather than its world pose, so the
            // localPosition set next is measured from the parent.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }
    }
}
