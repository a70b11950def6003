// The "MainMenu" scene: title and main screens, the menu buttons, region menu, the panel with the
// options pages and credits, the modal window, "Cursor" and the attract loop's movie.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The movie is built once here, outside the scene lambda, and the lambda captures that one
        /// reference, so every build of "MainMenu" hands the same movie object to its
        /// AttractLoopTimer instead of making a new one.
        /// </summary>
        static void RegisterMenuScenes()
        {
            GameObject movie = Engine.BuildAsset(() =>
            {
                GameObject plane = new GameObject("Attract Movie");
                Material material = new Material("Attract Movie");
                // The same 20f is passed to the movie texture and to the clip it carries as its
                // sound.
                material.mainTexture = new MovieTexture("Attract Movie", 20f, Clip("Attract Movie Sound", 20f));
                plane.AddComponent<MeshRenderer>().sharedMaterial = material;
                return plane;
            });
            // Only the builder is registered here; BuildMainMenu runs each time the engine invokes
            // this lambda, not at registration.
            Engine.RegisterScene("MainMenu", () => BuildMainMenu(movie));
        }

        static void BuildMainMenu(GameObject movie)
        {
            new GameObject("Movie Plane Transform");
            // The root gets a null parent; the title, main, underlay and panel screens and the
            // modal window all hang under its transform.
            GameObject canvas = UI("Main Menu", null);
            MainMenu menu = canvas.AddComponent<MainMenu>();
            Engine.SetField(canvas.AddComponent<AttractLoopTimer>(), "m_videoObject", movie);
            // The four menu clips below are set on the object returned for m_menuAudio, not on the
            // MainMenu itself.
            object menuAudio = Engine.GetField(menu, "m_menuAudio");
            Engine.SetField(menuAudio, "menuMusic", Clip("Menu Music", 120f));
            Engine.SetField(menuAudio, "menuSelect", Clip("Menu Select", 0.3f));
            Engine.SetField(menuAudio, "menuRevert", Clip("Menu Revert", 0.3f));
            Engine.SetField(menuAudio, "scrolling", Clip("Menu Scroll", 0.2f));

            GameObject title = UI("Title Screen", canvas.transform);
            GameObject main = UI("Main Screen", canvas.transform);
            // The cursor starts at x -200, left of the button column at x 0, and at y 100, level
            // with the first button ("Continue").
            UI("Cursor", main.transform).transform.localPosition = new Vector3(-200f, 100f, 0f);
            GameObject buttons = UI("Buttons", main.transform);
            // Buttons step down by 50 from 100 to -150, so the six never overlap. "Continue"
            // starts hidden and is looked up by this exact name when the menu's fields are set, so
            // renaming it breaks that lookup.
            AddMenuButton(buttons, "Continue", 100f, menu.ContinuePreviousGame, menu).SetActive(false);
            AddMenuButton(buttons, "New Game", 50f, menu.StartNewGame, menu);
            AddMenuButton(buttons, "Region Select", 0f, menu.OpenRegionSelect, menu);
            AddMenuButton(buttons, "Options", -50f, menu.OpenOptionsMenu, menu);
            AddMenuButton(buttons, "Credits", -100f, menu.OpenCredits, menu);
            AddMenuButton(buttons, "Exit", -150f, menu.ExitToDesktop, menu);
            // This is a plain Button, not a MenuButton, so it gets no hover trigger. It sits at
            // (300, -200), apart from the column.
            AddButton(main, "Web Page", menu.OpenFacebookPage).transform.localPosition = new Vector3(300f, -200f, 0f);
            BuildLevelList(main.transform);

            // The underlay is created before the panel, so it is the panel's earlier sibling under
            // the canvas.
            GameObject underlay = UI("Underlay", canvas.transform);
            GameObject panel = UI("Panel", canvas.transform);
            PanelScreen panelScreen = panel.AddComponent<PanelScreen>();
            AddButton(panel, "Close", menu.ClosePanelScreen);
            GameObject regions = UI("Region Menu", panel.transform);
            // The region menu starts hidden inside the panel.
            regions.SetActive(false);
            foreach (string level in new[] { "R1L1", "R1L2", "R1L3" })
            {
                // Each lambda captures its own copy, so the "R1L2" button calls
                // GoToNewRegion("R1L2").
                string name = level;
                AddButton(regions, name, () => menu.GoToNewRegion(name));
            }
            // The options page and the credits page both start inactive, so an opened panel shows
            // neither until one is activated.
            panelScreen.options = BuildOptionsMenu(panel.transform);
            panelScreen.credits = UI("Credits Page", panel.transform);
            panelScreen.credits.SetActive(false);

            // These fields are set by their names as strings, so each string must match a field on
            // MainMenu.
            Engine.SetField(menu, "m_titleScreen", title);
            Engine.SetField(menu, "m_mainScreen", main);
            Engine.SetField(menu, "m_modalWindow", BuildModalWindow(canvas.transform));
            Engine.SetField(menu, "m_panelUnderlay", underlay);
            Engine.SetField(menu, "m_panel", panelScreen);
            Engine.SetField(menu, "m_regionMenu", regions);
            // The first level to load is the same "R1L1" that the first region button passes.
            Engine.SetField(menu, "m_firstLevelToLoad", "R1L1");
            Engine.SetField(menu, "m_buttonContainer", buttons.transform);
            // Find searches only the direct children of "Buttons" by name. If "Continue" is
            // missing, Find returns null and reading .gameObject throws.
            Engine.SetField(menu, "m_continueButton", buttons.transform.Find("Continue").gameObject);
        }

        /// <summary>The options page: three tabs over the graphics, audio and input pages, Save and
        /// Cancel. Returned inactive; its panel's owner opens it.</summary>
        public static GameObject BuildOptionsMenu(Transform panel)
        {
            // The root is deactivated before any component is added. Components added under an
            // inactive object get no Awake or OnEnable until it is activated, and by then every
            // field below has been set.
            GameObject root = UI("Options Menu", panel);
            root.SetActive(false);
            OptionsMenu options = root.AddComponent<OptionsMenu>();
            // The three content pages are children of the scroll view, and each tab's click calls
            // the method that shows its page.
            ScrollRect scroll = UI("Scroll View", root.transform).AddComponent<ScrollRect>();

            GameObject graphics = UI("Graphics", scroll.transform);
            GraphicsOptions graphicsOptions = graphics.AddComponent<GraphicsOptions>();
            Dropdown resolution = UI("Resolution", graphics.transform).AddComponent<Dropdown>();
            // The caption is the Text the dropdown writes its selected option into.
            resolution.captionText = UI("Label", resolution.transform).AddComponent<Text>();
            Engine.SetField(graphicsOptions, "m_resolutionDrop", resolution);
            Engine.SetField(graphicsOptions, "m_fullScreen", UI("Fullscreen", graphics.transform).AddComponent<Toggle>());

            GameObject audio = UI("Audio", scroll.transform);
            AudioOptions audioOptions = audio.AddComponent<AudioOptions>();
            // Each slider is stored on AudioOptions and also calls one of its setters with the new
            // value. AddSlider gives every slider the same -80 to 0 range.
            Engine.SetField(audioOptions, "m_master", AddSlider(audio, "Master Volume", audioOptions.SetMasterVol));
            Engine.SetField(audioOptions, "m_music", AddSlider(audio, "Music Volume", audioOptions.SetMusicVol));
            Engine.SetField(audioOptions, "m_interface", AddSlider(audio, "Interface Volume", audioOptions.SetInterfaceVol));
            Engine.SetField(audioOptions, "m_sfx", AddSlider(audio, "Sound Volume", audioOptions.SetSoundVol));
            Engine.SetField(audioOptions, "m_voice", AddSlider(audio, "Voice Volume", audioOptions.SetVoiceVol));

            GameObject input = UI("Input", scroll.transform);
            input.AddComponent<InputOptions>();

            Engine.SetField(options, "m_scrollView", scroll);
            Engine.SetField(options, "m_graphicsContent", graphics.transform);
            Engine.SetField(options, "m_audioContent", audio.transform);
            Engine.SetField(options, "m_inputContent", input.transform);
            // AddTab returns the tab's Animator rather than its Button, so these fields hold
            // Animators; the click is already wired inside AddTab.
            Engine.SetField(options, "m_graphicsTab", AddTab(root, "Graphics Tab", options.SetGraphicsContent));
            Engine.SetField(options, "m_audioTab", AddTab(root, "Audio Tab", options.SetAudioContent));
            Engine.SetField(options, "m_inputTab", AddTab(root, "Input Tab", options.SetInputContent));
            // Save has two listeners, run in the order added: first UpdateScreenSettings applies
            // the graphics choice, then SaveChanges.
            Button save = AddButton(root, "Save", graphicsOptions.UpdateScreenSettings);
            save.onClick.AddListener(options.SaveChanges);
            AddButton(root, "Cancel", options.CancelChanges);
            return root;
        }

        /// <summary>The modal window: title, body and the two choices' labels. Inactive until
        /// summoned.</summary>
        public static ModalObject BuildModalWindow(Transform parent)
        {
            GameObject window = UI("Modal Window", parent);
            window.SetActive(false);
            ModalObject modal = window.AddComponent<ModalObject>();
            modal.title = UI("Title", window.transform).AddComponent<Text>();
            modal.body = UI("Body", window.transform).AddComponent<Text>();
            // Yes maps to option A and No to option B.
            Button yes = AddButton(window, "Yes", modal.ChooseOptionA);
            Button no = AddButton(window, "No", modal.ChooseOptionB);
            // The label Text components are added to the button objects themselves, not to
            // children.
            modal.buttonA = yes.gameObject.AddComponent<Text>();
            modal.buttonB = no.gameObject.AddComponent<Text>();
            Engine.SetField(modal, "m_optionSelect", Clip("Option Select", 0.3f));
            return modal;
        }

        /// <summary>
        /// The button is placed at (0, height) under the container. A PointerEnter trigger plays
        /// the menu's hover sound, so moving the pointer over any column button sounds without a
        /// click; the event data is ignored.
        /// </summary>
        static GameObject AddMenuButton(GameObject container, string name, float height, UnityAction click, MainMenu menu)
        {
            GameObject go = UI(name, container.transform);
            go.transform.localPosition = new Vector3(0f, height, 0f);
            go.AddComponent<MenuButton>().onClick.AddListener(click);
            EventTrigger.Entry hover = new EventTrigger.Entry();
            hover.eventID = EventTriggerType.PointerEnter;
            hover.callback.AddListener(data => menu.PlayHoverSound());
            go.AddComponent<EventTrigger>().triggers.Add(hover);
            return go;
        }

        static Button AddButton(GameObject parent, string name, UnityAction click)
        {
            Button button = UI(name, parent.transform).AddComponent<Button>();
            button.onClick.AddListener(click);
            return button;
        }

        /// <summary>
        /// The tab is an ordinary button with an Animator and an OptionsTab added to the same
        /// object.
        /// </summary>
        static Animator AddTab(GameObject parent, string name, UnityAction click)
        {
            Button button = AddButton(parent, name, click);
            Animator animator = button.gameObject.AddComponent<Animator>();
            button.gameObject.AddComponent<OptionsTab>();
            return animator;
        }

        /// <summary>
        /// Every slider spans -80 to 0. Each move calls change with the new value, e.g. the top of
        /// the range passes 0f.
        /// </summary>
        static Slider AddSlider(GameObject parent, string name, UnityAction<float> change)
        {
            Slider slider = UI(name, parent.transform).AddComponent<Slider>();
            slider.minValue = -80f;
            slider.maxValue = 0f;
            slider.onValueChanged.AddListener(change);
            return slider;
        }
    }
}
