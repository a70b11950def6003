// The "Init" scene (the GameManager prefab's instance) and the "LoadScene" scene, with the helpers
// every stand-in scene uses: placeholder clips, UI objects and serialized fields.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The mixer asset, exposing the five volumes the scripts read and set.</summary>
        public static AudioMixer mixer;
        /// <summary>
        /// Routing targets for the GameManager's two AudioSources, one for music and one for
        /// interface sounds.
        /// </summary>
        public static AudioMixerGroup musicGroup;
        public static AudioMixerGroup interfaceGroup;

        /// <summary>The GameManager prefab that CheckForGameManager instantiates.</summary>
        public static GameObject gameManagerPrefab;

        /// <summary>
        /// The mixer and groups must exist before the prefab is built, because BuildGameManager
        /// reads musicGroup and interfaceGroup. Built in the other order, both sources would get
        /// null groups.
        /// </summary>
        static void RegisterInitScenes()
        {
            mixer = new AudioMixer("Master", "masterVol", "musicVol", "interfaceVol", "sfxVol", "voiceVol");
            musicGroup = new AudioMixerGroup(mixer, "Music");
            interfaceGroup = new AudioMixerGroup(mixer, "Interface");
            // BuildAsset gets the builder itself, while "Init" calls it again on each load, so the
            // scene's GameManager is a separate object from this prefab.
            gameManagerPrefab = Engine.BuildAsset(BuildGameManager);

            Engine.RegisterScene("Init", () => BuildGameManager());
            Engine.RegisterScene("LoadScene", () =>
            {
                GameObject canvas = UI("Loading Canvas", null);
                // The loading circle starts with fill 0.
                UI("Loading Circle", canvas.transform).AddComponent<Image>().fillAmount = 0f;
            });
        }

        /// <summary>The GameManager object: GameManager with its fader, Audio, InputManager,
        /// DevHacks and AFKCloseApp.</summary>
        public static GameObject BuildGameManager()
        {
            GameObject manager = new GameObject("GameManager");
            GameObject canvas = UI("Fader Canvas", manager.transform);
            canvas.AddComponent<Canvas>();
            GameObject fader = UI("Fader", canvas.transform);
            Image faderImage = fader.AddComponent<Image>();
            // The fader starts fully transparent and inactive, and GameManager reaches it only
            // through m_faderImage.
            faderImage.color = Color.clear;
            fader.SetActive(false);

            AudioSource music = manager.AddComponent<AudioSource>();
            music.outputAudioMixerGroup = musicGroup;
            AudioSource interfaceAudio = manager.AddComponent<AudioSource>();
            interfaceAudio.outputAudioMixerGroup = interfaceGroup;

            Engine.SetField(manager.AddComponent<GameManager>(), "m_faderImage", faderImage);
            manager.AddComponent<Audio>();
            InputManager input = manager.AddComponent<InputManager>();
            // Each action pairs a keyboard key with a controller axis name and a value on that
            // axis. Opposite directions share one stick axis with opposite signs: forward is Left
            // Stick Y at -1 and backward is the same axis at 1.
            Engine.SetField(input, "m_inputs", new InputKey[]
            {
                Key("Move forward", KeyCode.W, "Left Stick Y", -1f),
                Key("Move backward", KeyCode.S, "Left Stick Y", 1f),
                Key("Move left", KeyCode.A, "Left Stick X", -1f),
                Key("Move right", KeyCode.D, "Left Stick X", 1f),
                Key("Jump", KeyCode.Space, "A Button", 1f),
                Key("Fire", KeyCode.Mouse0, "Right Trigger", 1f),
                Key("Return", KeyCode.E, "B Button", 1f),
                Key("Preview", KeyCode.Mouse1, "Left Trigger", 1f),
                Key("Launch", KeyCode.Q, "Y Button", 1f),
                Key("Pause", KeyCode.Escape, "Start Button", 1f),
                Key("Sprint", KeyCode.LeftShift, "Left Stick Button", 1f)
            });
            // The two move axes have an empty keyboard input, so only their controller names are
            // given.
            Engine.SetField(input, "m_axis", new InputAxis[]
            {
                Axis("Look horizontal", "Mouse X", "Right Stick X"),
                Axis("Look vertical", "Mouse Y", "Right Stick Y"),
                Axis("Move horizontal", string.Empty, "Left Stick X"),
                Axis("Move vertical", string.Empty, "Left Stick Y")
            });
            manager.AddComponent<DevHacks>();
            manager.AddComponent<AFKCloseApp>();
            return manager;
        }

        static InputKey Key(string description, KeyCode key, string controllerAxis, float axisValue)
        {
            InputKey input = new InputKey();
            input.description = description;
            input.defaultKey = key;
            input.defaultContAxis = controllerAxis;
            input.defaultAxisValue = axisValue;
            return input;
        }

        static InputAxis Axis(string description, string input, string controllerInput)
        {
            InputAxis axis = new InputAxis();
            axis.description = description;
            axis.defaultInput = input;
            axis.defaultContInput = controllerInput;
            return axis;
        }

        /// <summary>A UI object (with a RectTransform) under parent.</summary>
        public static GameObject UI(string name, Transform parent)
        {
            // Creating the object with typeof(RectTransform) makes its transform a RectTransform.
            // SetParent with false keeps local values, and a null parent leaves the object at the
            // root.
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>A placeholder clip: silent, of the given length.</summary>
        public static AudioClip Clip(string name, float seconds)
        {
            // 44100 samples per second in 2 channels, not streamed. The sample count is truncated,
            // so 1.5 s gives 66150 samples.
            return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);
        }
    }
}
