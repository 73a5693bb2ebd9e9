using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;



/// <summary>
/// Script for DogFighter main menu
/// </summary>
public class UIMenu : MonoBehaviour
{																					
    #region Enums
    // Defines possible UIMenu states
    public enum UIMenuState {Setting, 
                              Loading, 
                              Normal, 
                              Exit}
    #endregion

    #region Components (Button, Panel, Slider and Sprite)
    // This is a singleton instance of this object responsible for one scene level
    public static UIMenu Instance;
    // Variable for switching between menus
    private UIMenuState UISt;

    // This option say if the settings panel is disabled
    [Tooltip("Убирает панель настроек и включает их в меню")]
    public bool UseTheSetupMenu;

    [Header("Components (Button, Panel, Slider and Sprite)")]
    [Space(5)]
    [Header("Logo")]
    [Space(2)]
    public GameObject ApplicationLogo;

    [Header("Panel")]
    [Space(2)]
    public GameObject MenuPanel;
    public GameObject MenuTopPanel;
    public GameObject MenuCenterPanel;
    public GameObject MenuBottomPanel;

    [Header("Button")]
    [Space(2)]
    public GameObject PlayBtn;
    public GameObject SettingBtn;
    public GameObject BackBtn;
    public GameObject SettingSoundBtn;
    public GameObject SettingMusicBtn;
    public GameObject MenuSoundBtn;
    public GameObject MenuMusicBtn;

    [Header("Image Button")] 
    private Image SoundImg;
    private Image MusicImg;
    private Image SettingSoundImg;
    private Image SettingMusicImg;

    [Header("Sprite Button and Logo")]
    [Space(2)]
    public Sprite MusicOn;
    public Sprite MusicOff;
    public Sprite SoundOn;
    public Sprite SoundOff;

    [Header("Slider")]
    [Space(2)]
    public Slider MusicSlider;
    public Slider SoundSlider;
    #endregion

    #region Private fields
    /// <summary>
    /// Static, so it outlives this scene; a later load of the menu skips the waiting and calls
    /// ContinueLoad directly.
    /// </summary>
    public static bool   InitComplete;                                          // true when initialization complete
    private bool   NeedToCheckBuildParams = false;								// true when BuildParams can be loaded
    // next level to load (e.g. +1 for the next level or -1 for the previous one)
    private static int    _nextLevel = 1;
    /// <summary>
    /// Empty means no named level; LoadNewLevel then falls back to the relative NextLevel.
    /// </summary>
    private static string _nextLevelName = string.Empty;
    private bool hidden;
    private float MusicVolumeSave = 1f;
    private float SoundVolumeSave = 1f;
    #endregion

    #region Public properties 
    /// <summary>
    /// Return current state of UI
    /// </summary>
    private UIMenuState state
    {
        set {
            // Every state change restores normal time, since Time.timeScale is global and survives
            // scene loads.
            Time.timeScale = 1;
            UISt = value;

            // Only Normal and Setting touch the panels; Loading and Exit change nothing visible.
            switch (UISt)
            {
                case UIMenuState.Normal:
                    OpenAndClosesSettingPanel(1);
                    break;
                case UIMenuState.Setting:
                    OpenAndClosesSettingPanel(0);
                    break;
            }
        }

        get { return UISt; }
    }


    /// <summary>
    /// Read-only from outside; all changes go through the private setter so the panels stay in step
    /// with the state.
    /// </summary>
    public UIMenuState State { get { return state; } }

    /// <summary>
    /// Next level number to load (relative, for example it may be -1 or 1 i.e. previous or next level)
    /// </summary>
    public static int NextLevel
    {
        get { return _nextLevel; }
        set
        {
            // A value whose level, counted from the loaded one, cannot be loaded is ignored and the
            // previous one is kept, with no error.
            if (Application.CanStreamedLevelBeLoaded(Application.loadedLevel + value))
            {
                _nextLevel = value;
            }
        }
    }

    /// <summary>
    /// Next level name to load
    /// </summary>
    public static string NextLevelName
    {
        get { return _nextLevelName; }
        set
        {
            // An empty name clears the choice; a non-empty name that cannot be loaded is ignored.
            if (value != string.Empty)
            {
                if (Application.CanStreamedLevelBeLoaded(value))
                {
                    _nextLevelName = value;
                }
            }
            else
            {
                _nextLevelName = string.Empty;
            }
        }
    }
    #endregion

    #region Private methods 
    //=========================================
    // called when this object awakes
    //=========================================
    private void Awake()
    {
        // read user settings
        UserSettings.ReadPrefs();
        
        // we require this object to be a singleton
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // destroy any excessive singleton instance
            Destroy(this);
        }

        // check setup menu
        if (UseTheSetupMenu)
        {
            HideSettingPanel();
        }

        // find game components
        SoundImg = MenuSoundBtn.GetComponent<Image>();
        // These lookups must come before MenuSoundMusicInit, which assigns sprites to SoundImg and
        // MusicImg.
        MusicImg = MenuMusicBtn.GetComponent<Image>();
        SettingMusicImg = SettingMusicBtn.GetComponent<Image>();
        SettingSoundImg = SettingSoundBtn.GetComponent<Image>();

        // disable all controls
        DisableAllControls(false);

        // init main menu sound and music
        MenuSoundMusicInit();

        // im loading scene     
        state = UIMenuState.Loading;

        // disable device screen saver
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // check if we need to wait for CustomCodeLoader
        if (!InitComplete)
        {
            // Waiting for localizator resources
            StartCoroutine(WaitingForLocalizator());

            // init custom code loading (engine must be initialized before)
            WaitForCustomCode();
        }
        else
        {
            // otherwise continue
            ContinueLoad(false);                                                // do not init any more components (already inited earlier)
        }
    }

    //=========================================
    // called when we start this scene
    //=========================================
    private void Start()
    {
    }

    //=========================================
    // called on each frame
    //=========================================
    private void Update()
    {

    }

    //=========================================
    // Check for custom code manager script existance
    //=========================================
    private void WaitForCustomCode()
    {
        OnCustomCodeLoaded();
    }

    //=========================================
    // Enable or disable UI control components
    //=========================================
    private void DisableAllControls(bool enable = true)
    {
        
    }

    //=========================================
    // Waiting for the localizator to initialize
    //=========================================
    private IEnumerator WaitingForLocalizator()
    {
        // Polled once per frame; if the localizator never initialises, the menu stays in Loading.
        while (!Localizator.isInited)
        {
            yield return null;
        }

        state = UIMenuState.Normal;
    }

    //=========================================
    // Called from Awake() and by CustomCodeLoader
    //=========================================
    private void ContinueLoad(bool first = true)
    {
        // check if custom code and localizator  set up fields have been already initialized
        if (Localizator.isInited)
        {
            // When the localizator is not ready yet, the state is left unchanged here.
            state = UIMenuState.Normal;
        }
    }

    //=========================================
    // Called when custom code (Mono scripts) has been loaded by CustomCodeLoader
    //=========================================
    private void OnCustomCodeLoaded()
    {
        if (NeedToCheckBuildParams)
        {
            CheckBuildParams();
        }

        // init localizator resources
        Localizator.Init();

        // Runs after Localizator.Init so it can see the localizator as ready and show the menu.
        ContinueLoad(true);

        // fire OnInitComplete
        OnInitComplete();
        // Set only after the event fires, so OnInitComplete handlers still read InitComplete as
        // false.
        InitComplete = true;
    }

    //=========================================
    // Check active build project params
    //=========================================
    private void CheckBuildParams()
    {
        
    }

    //=========================================
    // Loads a new level
    //=========================================
    private void LoadNewLevel()
    {
        // A set name takes precedence over the relative number.
        if (NextLevelName != string.Empty)
        {
            CustomLevelLoader.LoadLevel(NextLevelName);
        }
        else
        {
            // Relative index: with level 2 loaded and NextLevel 1, level 3 loads.
            CustomLevelLoader.LoadLevel(Application.loadedLevel + NextLevel);
        }
    }

    // Setting menu on first screen
    public void HideSettingPanel()
    {
        // enabled is this component's own flag, so while it is active the settings button is
        // hidden and the menu sound and music buttons are shown.
        SettingBtn.SetActive(!enabled);
        MenuMusicBtn.SetActive(enabled);
        MenuSoundBtn.SetActive(enabled);
    }

    // Enable setting panel
    public void OpenAndClosesSettingPanel(int i)
    {
        // 0 opens the settings panel, 1 returns to the menu, any other value does nothing.
        if (i == 0)
        {
            MenuBottomPanel.SetActive(!enabled);
            MenuTopPanel.SetActive(!enabled);
            MenuCenterPanel.SetActive(enabled);

            // Sliders are reloaded from the stored settings each time the panel opens.
            MusicSlider.value = UserSettings.MusicVolume;
            SoundSlider.value = UserSettings.SoundVolume;

            // The enabled flags are re-derived from volume: a volume of exactly 0 counts as off.
            if (MusicSlider.value > 0)
            {
                UserSettings.SetMusicEnabled(true);
                SettingMusicImg.sprite = MusicOn;
            }
            else
            {
                UserSettings.SetMusicEnabled(false);
                SettingMusicImg.sprite = MusicOff;
            }

            if (SoundSlider.value > 0)
            {
                UserSettings.SetSoundEnabled(true);
                SettingSoundImg.sprite = SoundOn;
            }
            else
            {
                UserSettings.SetSoundEnabled(false);
                SettingSoundImg.sprite = SoundOff;
            }
        }
        else if (i == 1)
        {
            MenuBottomPanel.SetActive(enabled);
            MenuTopPanel.SetActive(enabled);
            MenuCenterPanel.SetActive(!enabled);

        }             
    }
    #endregion
    
    #region Buttons functions in menu
    // Button setting
    public void SettingBtnClick()
    {
        state = UIMenuState.Setting;
    }

    //Button  Back
    public void BackBtnClick()
    {
        state = UIMenuState.Normal;
    }

    // Init sound and music enable or disable
    private void MenuSoundMusicInit()
    {
        // Sprites follow the stored enabled flags, not the volumes.
        if (UserSettings.SoundEnabled)
            SoundImg.sprite = SoundOn;
        else
            SoundImg.sprite = SoundOff;
        if (UserSettings.MusicEnabled)
            MusicImg.sprite = MusicOn;
        else
            MusicImg.sprite = MusicOff;
    }

    /// <summary>
    /// method for Play button
    /// </summary>
    public void PlayBntClick()
    {
        // Always loads this fixed scene; NextLevel and NextLevelName are not used.
        CustomLevelLoader.LoadLevel("loca_1");
    }

    /// <summary>
    /// Enable or disable sound in  menu
    /// </summary>
    public void MenuSoundEnableDisable()
    {
        // The menu toggle sets volume to 0 when muting and to full 1 when unmuting, so an earlier
        // level is not kept.
        if (UserSettings.SoundEnabled)
        {
            SoundImg.sprite = SoundOff;
            UserSettings.SetSoundEnabled(false);
            UserSettings.SetSoundVolume(0f);
        }
        else
        {
            SoundImg.sprite = SoundOn;
            UserSettings.SetSoundEnabled(true);
            UserSettings.SetSoundVolume(1f);
        }
    }

    /// <summary>
    /// Enable or disable music in  menu
    /// </summary>
    public void MenuMusicEnableDisable()
    {
        // Same rule as the sound toggle: volume 0 when off, 1 when on.
        if (UserSettings.MusicEnabled)
        {
            MusicImg.sprite = MusicOff;
            UserSettings.SetMusicEnabled(false);
            UserSettings.SetMusicVolume(0f);
        }
        else
        {
            MusicImg.sprite = MusicOn;
            UserSettings.SetMusicEnabled(true);
            UserSettings.SetMusicVolume(1f);
        }
    }

    /// <summary>
    /// Enable or disable sound in setting panel
    /// </summary>
    public void SettinSoundEnableDisable()
    {
        if (UserSettings.SoundVolume > 0)
        {
            // The current volume is kept so unmuting can restore it.
            SoundVolumeSave = UserSettings.SoundVolume;
            UserSettings.SetSoundEnabled(false);
            SoundImg.sprite = SoundOff;
            UserSettings.SetSoundVolume(0f);
            SoundSlider.value = UserSettings.SoundVolume;
            
        }
        else
        {
            UserSettings.SetSoundEnabled(true);
            // SoundVolumeSave starts at 1, so unmuting before any mute in this instance restores
            // full volume, as the menu toggle does.
            UserSettings.SetSoundVolume(SoundVolumeSave);
            SoundSlider.value = UserSettings.SoundVolume;
            SoundImg.sprite = SoundOn;
        }
    }

    /// <summary>
    /// Enable or disable music in setting panel
    /// </summary>
    public void SettinMusicEnableDisable()
    {
        
            if (UserSettings.MusicVolume > 0)
            {
                // Same save-and-restore rule as the sound toggle.
                MusicVolumeSave = UserSettings.MusicVolume;
                UserSettings.SetMusicEnabled(false);
                MusicImg.sprite = MusicOff;
                UserSettings.SetMusicVolume(0f);
                MusicSlider.value = UserSettings.MusicVolume;

                
            }
            else
            {
                
                UserSettings.SetMusicEnabled(true);
                UserSettings.SetMusicVolume(MusicVolumeSave);
                MusicSlider.value = UserSettings.MusicVolume;
                MusicImg.sprite = MusicOn;
                           
            }
    }

    /// <summary>
    /// Sound Slider
    /// </summary>
    public void VolumeSoundSlider()
    {
        // Volume is stored first; the enabled flag then follows it, with 0 or below meaning off.
        UserSettings.SetSoundVolume(SoundSlider.value);
   
        if (SoundSlider.value > 0)
        {
            UserSettings.SetSoundEnabled(true);
            if (SettingSoundImg.sprite != SoundOn)
            {
                SettingSoundImg.sprite = SoundOn;
            }       
        }
        // Exclusive with the check above, so exactly one branch runs per call.
        if (SoundSlider.value <= 0)
        {
            UserSettings.SetSoundEnabled(false);
            if (SettingSoundImg.sprite != SoundOff)
            {
                SettingSoundImg.sprite = SoundOff;
            }
        }
    }
    /// <summary>
    /// Music Slider
    /// </summary>
    public void VolumeMusicSlider()
    {
        // Same rule as the sound slider: any value above 0 turns music on.
        UserSettings.SetMusicVolume(MusicSlider.value);
    
        if (MusicSlider.value > 0)
        {
            UserSettings.SetMusicEnabled(true);
            if (SettingMusicImg.sprite != MusicOn)
            {
                SettingMusicImg.sprite = MusicOn;
            }

        }
        if (MusicSlider.value <= 0)
        {
            UserSettings.SetMusicEnabled(false);
            if (SettingMusicImg.sprite != MusicOff)
            {
                SettingMusicImg.sprite = MusicOff;
            }
        }
    }

    #endregion

    #region Declare event delegate
    //define a delegate type for everything to register to.
    public delegate void InitEvent();

    //declare the event using the delegate you just created
    public event InitEvent OnInitComplete = () => { };
    #endregion
}
