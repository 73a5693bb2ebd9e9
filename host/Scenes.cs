/*
 * Provides the shared building blocks for the code-built scenes. Register maps menu, loading and
 * loca_1 to builders wrapped by Build, which runs the builder and then raises Built. Node, Label,
 * Key, Btn and Slide create named objects under a parent and attach UI components and listeners.
 * Art makes a blank named Sprite, Sound loads from Resources/Sounds, and Colors and Materials
 * return new arrays on each call. Menu, Garage and Loading build the two other scenes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code from its real classes, with the objects, values, blank named
/// sprites, prefabs and listeners that the engine's scene files would hold. The build order is the
/// build index: menu, loading, loca_1.
/// </summary>
public static partial class Scenes
{
    /// <summary>Called with a scene's name once it is built, before its objects wake.</summary>
    public static Action<string> Built;

    /// <summary>The inspector settings UIMenu.UseTheSetupMenu and UIGameMenu.SettingPanelGame.</summary>
    public static bool SetupMenu, PauseSettings;

    public static void Register()
    {
        EngineHost.ClearScenes();
        // Each builder is passed as a lambda, so a scene is built only when EngineHost runs it,
        // and every run creates new objects.
        EngineHost.AddScene("menu", () => Build("menu", Menu));
        EngineHost.AddScene("loading", () => Build("loading", Loading));
        EngineHost.AddScene("loca_1", () => Build("loca_1", Battle));
    }

    static void Build(string name, Action build)
    {
        // Built fires only after the whole scene exists, so a listener can reach every object in
        // it.
        build();
        if (Built != null)
        {
            Built(name);
        }
    }

    static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // SetParent with false keeps the local position, rotation and scale rather than
            // preserving the world ones.
            go.transform.SetParent(parent, false);
        }
        // Applied after parenting, so a node made with active false is inactive together with
        // anything later placed under it.
        go.SetActive(active);
        return go;
    }

    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        // This overload dereferences parent, so a root node uses the Transform overload with its
        // null default.
        return Node(name, parent.transform, active);
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A label that holds a key of the string table until it is translated.</summary>
    static Text Key(string name, GameObject parent, string key)
    {
        // The text starts as the raw key, for example menu_play, with LocalizeUIText on the same
        // object.
        Text label = Label(name, parent, key);
        label.gameObject.AddComponent<LocalizeUIText>();
        return label;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick, string key = null, Sprite sprite = null, bool active = true)
    {
        GameObject go = Node(name, parent, active);
        // Every button gets an Image, whose sprite is null unless one is passed. A non-null key
        // adds a Label child, so buttons built without a key have no text.
        go.AddComponent<Image>().sprite = sprite;
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        if (key != null)
        {
            Key("Label", go, key);
        }
        return button;
    }

    static Slider Slide(string name, GameObject parent, UnityAction onChange)
    {
        Slider slider = Node(name, parent).AddComponent<Slider>();
        // The new value is dropped and onChange runs with no argument on every change.
        slider.onValueChanged.AddListener(value => onChange());
        return slider;
    }

    static Sprite Art(string name)
    {
        // A blank sprite carrying only its name, which ScreenLines prints.
        return new Sprite { name = name };
    }

    static AudioClip Sound(string name)
    {
        // A null result passes through the cast unchanged.
        return (AudioClip)Resources.Load("Sounds/" + name);
    }

    static Color[] Colors()
    {
        // A new array on each call: red, green, blue and yellow, used both for bot colours and for
        // the garage swatches.
        return new[] { Color.red, new Color(0f, 0.8f, 0f), new Color(0f, 0.4f, 1f), new Color(1f, 0.9f, 0f) };
    }

    static Material[] Materials(string name, int count)
    {
        Material[] materials = new Material[count];
        for (int i = 0; i < count; i++)
        {
            // Names count from 1, so count 4 with name Car gives Car1 to Car4.
            materials[i] = new Material { name = name + (i + 1) };
        }
        return materials;
    }

    static void Sounds()
    {
        GameObject player = Node("SoundPlayer");
        player.AddComponent<AudioSource>().playOnAwake = false;
        GameObject source = EngineHost.Prefab("Sound3D");
        source.AddComponent<CustomAudioSource>();
        player.AddComponent<SoundPlayer>().CustomSource = source;
    }

    static void Menu()
    {
        GameObject canvas = Node("Menu");
        UIMenu menu = canvas.AddComponent<UIMenu>();
        menu.UseTheSetupMenu = SetupMenu;
        // The menu's own root object is its MenuPanel.
        menu.MenuPanel = canvas;
        menu.MusicOn = Art("MusicOn");
        menu.MusicOff = Art("MusicOff");
        menu.SoundOn = Art("SoundOn");
        menu.SoundOff = Art("SoundOff");
        menu.ApplicationLogo = Node("Logo", canvas);
        menu.ApplicationLogo.AddComponent<Image>().sprite = Art("Logo");

        GameObject top = menu.MenuTopPanel = Node("Top", canvas);
        Key("Title", top, "menu_title").gameObject.AddComponent<TextToLower>();
        menu.PlayBtn = Btn("PlayBtn", top, menu.PlayBntClick, "menu_play").gameObject;
        menu.SettingBtn = Btn("SettingBtn", top, menu.SettingBtnClick, "menu_settings").gameObject;
        // The two quick sound and music buttons start inactive, as does the Settings panel below.
        menu.MenuSoundBtn = Btn("MenuSoundBtn", top, menu.MenuSoundEnableDisable, null, null, false).gameObject;
        menu.MenuMusicBtn = Btn("MenuMusicBtn", top, menu.MenuMusicEnableDisable, null, null, false).gameObject;

        GameObject center = menu.MenuCenterPanel = Node("Settings", canvas, false);
        Node("Title", center).AddComponent<LocalizedUILabel>().text = "menu_settings";
        menu.BackBtn = Btn("BackBtn", center, menu.BackBtnClick, "menu_back").gameObject;
        menu.SettingSoundBtn = Btn("SettingSoundBtn", center, menu.SettinSoundEnableDisable).gameObject;
        menu.SettingMusicBtn = Btn("SettingMusicBtn", center, menu.SettinMusicEnableDisable).gameObject;
        menu.SoundSlider = Slide("SoundSlider", center, menu.VolumeSoundSlider);
        menu.MusicSlider = Slide("MusicSlider", center, menu.VolumeMusicSlider);

        menu.MenuBottomPanel = Node("Bottom", canvas);
        Garage(menu.MenuBottomPanel);
        Node("Spinner", menu.MenuBottomPanel).AddComponent<UIRotateIndicator>().SpeedVector = new Vector3(0f, 0f, -180f);

        GameObject track = EngineHost.Prefab("Track");
        track.AddComponent<AudioSource>().playOnAwake = false;
        track.AddComponent<CustomMusicSource>();
        // MusicPlayer gets the Track prefab, whose AudioSource also does not play on awake.
        Node("MusicPlayer").AddComponent<MusicPlayer>().TrackPrefab = track;
        Sounds();
    }

    /// <summary>Colour swatches for the garage's car and guns, and the money the player has.</summary>
    static void Garage(GameObject parent)
    {
        GameObject garage = Node("Garage", parent);
        // CommonComponents and MenuInterfaceMy share the Garage object.
        CommonComponents common = garage.AddComponent<CommonComponents>();
        MenuInterfaceMy shop = garage.AddComponent<MenuInterfaceMy>();
        common.selectedFrameSprite = Art("FrameSelected");
        common.notSelectedFrameSprite = Art("Frame");
        common.matCar = Materials("Car", 4);
        common.matMachineGun = Materials("MachineGun", 2);
        common.matRocketGun = Materials("RocketGun", 2);
        Color[] colors = Colors();
        common.colorImage = new Image[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            // Swatch i + 1 takes colors[i], so Color1 is red.
            Button swatch = Btn("Color" + (i + 1), garage, null);
            common.colorImage[i] = swatch.GetComponent<Image>();
            common.colorImage[i].color = colors[i];
            PushButton push = swatch.gameObject.AddComponent<PushButton>();
            push.numberColor = i + 1;
            // The listener reads push.numberColor at click time rather than the loop counter.
            swatch.onClick.AddListener(() => push.PushButtonPress(push.numberColor));
            GameObject mark = Node("Selected", swatch.gameObject, false);
            // Tagged children mark each swatch: the check starts hidden, and the frame shows the
            // unselected sprite.
            mark.tag = "SelectedImage";
            mark.AddComponent<Image>().sprite = Art("Check");
            GameObject frame = Node("Frame", swatch.gameObject);
            frame.tag = "SelectedFrame";
            frame.AddComponent<Image>().sprite = common.notSelectedFrameSprite;
        }
        // The buy button starts inactive.
        shop.buyColorBtn = Btn("BuyColorBtn", garage, null, "garage_buy", null, false).gameObject;
        GameObject money = Node("Money", garage);
        // The Text is added first so that the GetComponent below finds it for ScoreText.
        money.AddComponent<Text>();
        shop.scoreText = money.AddComponent<ScoreText>();
        shop.scoreText.textScore = money.GetComponent<Text>();
    }

    static void Loading()
    {
        GameObject canvas = Node("Loading");
        LoadingInterface loading = canvas.AddComponent<LoadingInterface>();
        // The loading slider and text go straight into LoadingInterface's fields.
        loading.slideLoad = Node("LoadSlider", canvas).AddComponent<Slider>();
        loading.textLoad = Label("LoadText", canvas, string.Empty);
    }
}
