/*
 * Runs the in-game menu overlay as a single-instance state machine. Writing the private state
 * property to Normal, Pause, Win, Loss or Loading changes Time.timeScale and calls OpenPausaPanel,
 * which shows or hides panels found by name in the scene hierarchy. The Escape key, the pause/back
 * button and a forced pause all switch between Normal and Pause; forced pauses come from the
 * application being suspended or a pause flag left by the level loader. Awake fills the panel
 * fields through InitPanels before Start and the state setter use them. The settings methods keep
 * UserSettings volumes, the sliders and the on/off sprites in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameMenu : MonoBehaviour
{
    [Header("Перезапуск уровня без загрузки сцены")]
    public bool RestartGameEvent;
    public delegate void RestartLvl();
    /// <summary>
    /// The event is static, so its subscribers do not depend on which instance raises it; with
    /// RestartGameEvent set and no subscriber, restarting only logs an error.
    /// </summary>
    public static event RestartLvl RestartEvent;

    [Header("Дополнительные настройки звука")]
    [Space(5)]
    public bool SettingPanelGame = false;
    /// <summary>
    /// The first instance becomes Instance and decides pause-button visibility. Destroy(this) on a
    /// later copy removes only this component, not its GameObject. InitPanels runs in both
    /// branches.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            // The editor check comes first because IsStandalone is also true in the Windows and
            // OSX editors. On other platforms showPauseButton keeps its default of true.
            if (Application.isEditor)
            {
                showPauseButton = ShowPauseButtonInEditor;
            }
            else if (IsStandalone)
            {
                showPauseButton = false;
            }

            Subscribe();
            // Applies a pause that the level loader asked for before this scene finished loading.
            CheckBannerFromLoading();
        }
        else
            Destroy(this);

        // Awake runs before Start, so the panels exist by the time Start sets state and the setter
        // calls OpenPausaPanel.
        InitPanels();
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Runs the Normal branch of the setter: timeScale is restored to cachedTimeScale, which
        // starts at 1, and the in-game layout is shown.
        state = UIGameMenuState.Normal;

        // The settings buttons are not located by InitPanels, so their Image components come from
        // objects assigned in the Inspector.
        SettingMusicImg = SettingMusicBtn.GetComponent<Image>();
        SettingSoundImg = SettingSoundBtn.GetComponent<Image>();

        // With CustomUI set, the built-in template panel is hidden.
        TemplatePanel.SetActive(!CustomUI);
    }

    void Update()
    {
        CheckEscape();
        UpdateForcePause();
    }

    void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// status is true when the application is suspended. A pause happens only if UnityAppPause is
    /// set, or EditorPause is set while running in the editor. Returning to the application does
    /// not resume play here.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if (status)
        {
            if (UnityAppPause || (Application.isEditor && EditorPause))
            {
                ForcePause();
            }
        }
    }

    public bool AutoResume;
    public bool CustomUI;

    private bool hidden;

    /// <summary>
    /// force_pause marks a pause that code started rather than the player. While it is set, further
    /// forced pauses are ignored and ForceResume is allowed.
    /// </summary>
    private bool force_pause;
    private float force_pause_timer;
    /// <summary>
    /// Length of the force_pause window in scaled seconds.
    /// </summary>
    private float force_pause_time = 1.5f;

    private bool app_pause;

    #region Consts

    /// <summary>
    /// Set by the first Awake and used as the shared access point.
    /// </summary>
    public static UIGameMenu Instance;

    #region Events

    private void Subscribe()
    {
    }

    private void Unsubscribe()
    {
    }


    /// <summary>
    /// The 0.1 s delay goes through Invoke, so a Normal transition out of Pause can cancel it with
    /// CancelInvoke before it fires.
    /// </summary>
    private void HandlePauseEvent()
    {
        if (!force_pause)
            Invoke("ForcePause", 0.1f);
    }

    private void HandleResumeEvent()
    {
        if (force_pause)
            ForceResume();
    }

    private void CheckBannerFromLoading()
    {
        // Copies the loader's flag before deciding whether a pause is pending.
        app_pause = CustomLevelLoader.AppPause;

        if (CustomLevelLoader.NeedPause)
        {
            HandleBannerFromLoading();
        }
    }

    private void HandleBannerFromLoading()
    {
        // Clearing the loader's flag keeps the next scene from pausing again for the same request.
        CustomLevelLoader.NeedPause = false;

        if (!force_pause)
            Invoke("ForcePause", 0.1f);
    }

    private void HandleBannerClick()
    {
        if (!force_pause)
            Invoke("ForcePause", 0.1f);
    }

    private void HandleInterstitialImpression()
    {
        if (!force_pause)
            Invoke("ForcePause", 0.1f);
    }

    #endregion

    #region Pause Events

    [Header("Pause Events")]
    public bool EventAppPause = true;
    /// <summary>
    /// These two flags gate OnApplicationPause.
    /// </summary>
    public bool UnityAppPause = true;
    public bool EditorPause = true;
    public bool BannerClickPause = true;
    public bool FullscreenShowPause = true;

    #endregion

    #region Pause

    /// <summary>
    /// Pause is entered only from Normal and only once per force_pause window; a Win, Loss or
    /// Loading screen is left as it is.
    /// </summary>
    private void ForcePause()
    {
        if (state == UIGameMenuState.Normal && !force_pause)
        {
            // OnEscapeClick moves Normal to Pause, and the timer starts over at zero.
            force_pause = true;
            force_pause_timer = 0f;
            OnEscapeClick();
        }
    }

    private void ForceResume()
    {
        // Only a pause that is still inside its force_pause window is undone. A pause the player
        // started, or one whose window has expired, stays in place.
        if (state == UIGameMenuState.Pause && force_pause)
        {
            app_pause = false;
            force_pause = false;
            force_pause_timer = 0f;
            OnEscapeClick();
        }
    }

    /// <summary>
    /// Time.deltaTime is scaled, and Pause sets timeScale to 0, so the window counts only after
    /// play resumes. At 60 fps and timeScale 1 that is about 90 frames before the flags clear and
    /// another forced pause can happen.
    /// </summary>
    private void UpdateForcePause()
    {
        if (force_pause)
        {
            if (force_pause_timer < force_pause_time)
            {
                force_pause_timer += Time.deltaTime;
            }
            else
            {
                app_pause = false;
                force_pause = false;
            }
        }
    }

    private void CheckEscape()
    {
        // While hidden is true the Escape key is ignored.
        if (hidden)
            return;

        if (UseKeyboardEvents && Input.GetKeyDown(KeyCode.Escape))
            OnEscapeClick();
    }

    /// <summary>
    /// Toggles between Normal and Pause. From Win or Loss it loads the menu scene. Loading and Menu
    /// ignore the key.
    /// </summary>
    private void OnEscapeClick()
    {
        if (state == UIGameMenuState.Normal)
            state = UIGameMenuState.Pause;
        else if (state == UIGameMenuState.Pause)
            state = UIGameMenuState.Normal;
        else if (state == UIGameMenuState.Loss || state == UIGameMenuState.Win)
            OnMenuButton_Click();
    }

    /// <summary>
    /// Saved on entering Pause and restored on returning to Normal. For example, Normal at 1 goes
    /// to Pause, which caches 1 and sets 0; going back to Normal sets 1 again.
    /// </summary>
    private float cachedTimeScale = 1f;

    #endregion
    /// <summary>
    /// Menu has no case in the state setter, so assigning it only stores the value.
    /// </summary>
    public enum UIGameMenuState
    {
        Normal,
        Pause,
        Win,
        Loss,
        Loading,
        Menu
    }

    [Space(5)]
    public float winTimeScale = 0.5f;
    public float lossTimeScale = 0.5f;

    private bool showPauseButton = true;

    public bool ShowPauseButtonInEditor = true;
    public bool UseKeyboardEvents = true;

    #endregion

    /// <summary>
    /// Backing field for state. Writing it directly skips the time-scale and panel changes done by
    /// the setter.
    /// </summary>
    public UIGameMenu.UIGameMenuState st;

    public UIGameMenuState State { get { return state; } }

    /// <summary>
    /// Every transition goes through this setter. It saves the previous value so that a
    /// Pause-to-Normal change can cancel a pending forced pause.
    /// </summary>
    private UIGameMenuState state
    {
        get { return st; }
        set
        {
            var prev = st;
            st = value;

            switch (st)
            {
                case UIGameMenuState.Normal:

                    if (prev == UIGameMenuState.Pause)
                        CancelInvoke("ForcePause");//Если нажали паузу два раза подряд то отмена запуска паузы через 0.1 секунд

                    Time.timeScale = cachedTimeScale;
                    ShowNormal();
                    break;
                case UIGameMenuState.Pause:
                    // The current scale is cached before it is zeroed, so resuming returns to
                    // whatever scale was active, not always 1.
                    cachedTimeScale = Time.timeScale;
                    Time.timeScale = 0;
                    ShowPause();

                    break;
                case UIGameMenuState.Win:
                    Time.timeScale = winTimeScale;
                    ShowWin();
                    break;
                case UIGameMenuState.Loss:
                    Time.timeScale = lossTimeScale;
                    ShowLoss();
                    break;
                case UIGameMenuState.Loading:
                    // Loading freezes time and changes no panels before the scene switch.
                    Time.timeScale = 0;
                    break;
                default:
                    break;
            }
        }
    }

    private int _nextLevel;
    /// <summary>
    /// The setter ignores an index that cannot be loaded and keeps the old value, which starts at
    /// 0.
    /// </summary>
    public int NextLevel
    {
        get { return _nextLevel; }
        set
        {
            if (Application.CanStreamedLevelBeLoaded(value))
            {
                _nextLevel = value;
            }
        }
    }

    public string LevelMode = "Standard";
    private string _nextLevelName = string.Empty;
    /// <summary>
    /// An empty string clears the name. A non-empty name that cannot be loaded is ignored, leaving
    /// the previous value.
    /// </summary>
    public string NextLevelName
    {
        get { return _nextLevelName; }
        set
        {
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

    public bool IsStandalone { get { return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer; } }

    #region Panels
    /// <summary>
    /// Ссылки заполняются в при старте игра если она не была приписана вручную.
    /// Что бы не было проблем со списком панелей их состав тщательно скорректирован
    /// </summary>

    [Header("Panels")]


    private GameObject UIPanel;
    /// <summary>
    /// Cursor for LoadPanels: each lookup searches the children of whatever RootGO holds at that
    /// moment.
    /// </summary>
    private GameObject RootGO;

    private GameObject TemplatePanel;
    private GameObject UserPanel;

    #region MenuPanel

    private GameObject MenuPanel;
    private GameObject MenuPanelTop;
    private GameObject MenuPanelCenter;
    /// <summary>
    /// Alternative center panel with the volume sliders, used when SettingPanelGame is true.
    /// </summary>
    private GameObject MenuPanelCenterAndSetting;



    private GameObject MenuPanelBottom;
    private GameObject MenuPanelTopLeft;
    private GameObject MenuPanelTopRight;
    private GameObject MenuPanelCenterLeft;
    private GameObject MenuPanelCenterRight;
    private GameObject MenuPanelBottomLeft;
    private GameObject MenuPanelBottomRight;

    #endregion

    #region  Controls Panel

    private GameObject ControlsPanel;
    private GameObject ControlsPanelTop;
    private GameObject ControlsPanelTopLeft;
    private GameObject ControlsPanelTopRight;
    private GameObject ControlsPanelBottom;
    private GameObject ControlsPanelBottomLeft;
    private GameObject ControlsPanelBottomRight;

    #endregion

    #region Notify Panel

    private GameObject NotifyPanel;
    private GameObject NotifyPanelTop;
    private GameObject NotifyPanelTopLeft;
    private GameObject NotifyPanelTopRight;
    private GameObject NotifyPanelBottom;
    private GameObject NotifyPanelBottomLeft;
    private GameObject NotifyPanelBottomRight;

    #endregion

    #endregion

    #region Buttons


    [Header("Button")]
    public GameObject PausaBtn;
    public GameObject BackBtn;
    public GameObject MenuBtn;
    public GameObject RestartBtn;
    public GameObject NextLvlBtn;
    public GameObject SettingSoundBtn;
    public GameObject SettingMusicBtn;

    [Header("Sprite")]
    public Sprite PausaSprite;
    public Sprite BackSprite;

    private GameObject LossWinTextGO;
    private Text LossWinText;

    [Header("Image Button")]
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

    /// <summary>
    /// Volume restored by unmuting; it stays at 1 until a mute saves a real value.
    /// </summary>
    private float MusicVolumeSave = 1f;
    private float SoundVolumeSave = 1f;


    #endregion

    #region Methods

    private void LoadNewLevel(string levelName)
    {
        CustomLevelLoader.LoadLevel(levelName);
    }

    /// <summary>
    /// Entering Loading first freezes time during the scene switch.
    /// </summary>
    public void LoadNextLevel(string levelName)
    {
        state = UIGameMenuState.Loading;
        LoadNewLevel(levelName);
    }

    public void OnMenuButton_Click()
    {
        state = UIGameMenuState.Loading;
        LoadNewLevel("menu");
    }

    /// <summary>
    /// st already holds the new state when the setter calls these methods, so each one passes the
    /// state being entered.
    /// </summary>
    private void ShowPause()
    {
        OpenPausaPanel(st);
    }

    private void ShowNormal()
    {
        OpenPausaPanel(st);
    }

    private void ShowWin()
    {
        OpenPausaPanel(st);
    }

    private void ShowLoss()
    {
        OpenPausaPanel(st);
    }

    public void OnWon()
    {
        state = UIGameMenuState.Win;
    }

    public void OnLost()
    {
        state = UIGameMenuState.Loss;
    }

    /// <summary>
    /// На паузе нажали вперед
    /// Этот враппер используем для кнопки
    /// То есть без передачи состояния
    /// </summary>
    public void BackAndPausaBtnClick()
    {

        // Unlike OnEscapeClick, this wrapper does nothing in Win or Loss.
        if (State == UIGameMenuState.Normal)
            state = UIGameMenuState.Pause;
        else if (State == UIGameMenuState.Pause)
            state = UIGameMenuState.Normal;
    }

    /// <summary>
    /// На паузе нажали меню
    /// Этот враппер используем для кнопки
    /// То есть без передачи состояния
    /// Возврат в меню кроме стандартного уровня
    /// </summary>
    public void MenuBtnClick()
    {
        CustomLevelLoader.LoadLevel("menu");
    }

    public void RestartBtnClick()
    {
        if (!RestartGameEvent)
        {
            // Reloads the active scene by name through the loader.
            CustomLevelLoader.LoadLevel(Application.loadedLevelName);
        }
        else
        {
            if (RestartEvent != null)
            {
                RestartEvent();

            }
            else
            {
                Debug.LogError("Отмечен пункт перезапуска без загрузки сцены но на событие RestartEvent нет не одной подписи");
            }

        }

    }

    /// <summary>
    /// Если мы нажимаем паузу то открывается панель с логикой состояния паузы
    /// Закрывается любая дргая логика кроме закрытия панелей
    /// 
    /// </summary>
    /// <param name="Real"></param>
    private void OpenPausaPanel(UIGameMenuState Real)
    {
        /// Если мы нажали на паузу
        if (Real == UIGameMenuState.Pause)
        {

            // In Pause the same button acts as a back button, so it takes the back sprite.
            PausaBtn.GetComponent<Image>().sprite = BackSprite;

            ControlsPanel.SetActive(false);

            if (!SettingPanelGame)
            {
                MenuPanelCenter.SetActive(true);
            }
            else
            {
                MenuPanelCenterAndSetting.SetActive(true);

                #region App Setting Loading

                // Sliders start from the stored volumes. The enabled flag and icon follow whether
                // each volume is above zero; for example, MusicVolume 0 disables music and shows
                // MusicOff.
                MusicSlider.value = UserSettings.MusicVolume;
                SoundSlider.value = UserSettings.SoundVolume;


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
                #endregion
            }



            LossWinTextGO.SetActive(false);
            ControlsPanel.SetActive(false);

        }

        /// <summary>
        /// Возврат в игру после паузы (в сост. normal)
        /// </summary>
        if (Real == UIGameMenuState.Normal)
        {

            // Back to gameplay: the button shows the pause sprite again and the center panel that
            // Pause opened is hidden.
            PausaBtn.GetComponent<Image>().sprite = PausaSprite;

            if (!SettingPanelGame)
            {
                MenuPanelCenter.SetActive(false);
            }
            else
            {
                MenuPanelCenterAndSetting.SetActive(false);
            }



            ControlsPanel.SetActive(true);
            LossWinTextGO.SetActive(false);
            ControlsPanel.SetActive(true);


        }

        /// <summary>
        /// Цель доосигнута
        /// </summary>
        if (Real == UIGameMenuState.Win)
        {
            // Win always uses the plain Center panel whatever SettingPanelGame says, and writes
            // the result text.
            MenuPanelCenter.SetActive(true);
            ControlsPanel.SetActive(false);
            LossWinTextGO.SetActive(true);
            ControlsPanel.SetActive(false);
            LossWinText.text = "[You won]";
        }

        /// <summary>
        /// Игрок проиграл
        /// </summary>
        if (Real == UIGameMenuState.Loss)
        {
            // Loss shows the same Center panel as Win, with the game-over text.
            ControlsPanel.SetActive(false);
            ControlsPanel.SetActive(false);
            MenuPanelCenter.SetActive(true);
            LossWinText.text = "[Game Over]";
            LossWinTextGO.SetActive(true);
        }
    }
    #endregion

    #region LookingForActions

    /// <summary>
    /// Ищем панели к которым привязываем кнопки
    /// </summary>

    private void InitPanels()
    {
        // Lookups must run parent-first, because each one searches under the panel found just
        // before it. Child names such as Left and Right repeat, so RootGO decides which Top,
        // Bottom or Center panel is searched; MenuPanelTopLeft, for example, is Left under
        // MenuPanelTop.
        RootGO = this.transform.root.gameObject;

        // The private panel fields are not serialized, so they are null here and every lookup
        // runs. The public buttons are looked up only when the Inspector leaves them empty.
        if (UIPanel == null)
        {
            UIPanel = LoadPanels("UIPanel");
            RootGO = UIPanel;
        }


        if (TemplatePanel == null)
        {
            TemplatePanel = LoadPanels("TemplatePanel");
        }

        if (UserPanel == null)
        {
            UserPanel = LoadPanels("UserPanel");

        }

        if (MenuPanel == null)
        {
            RootGO = TemplatePanel;
            MenuPanel = LoadPanels("MenuPanel");
        }
        if (MenuPanelTop == null)
        {
            RootGO = MenuPanel;
            MenuPanelTop = LoadPanels("Top");
        }

        if (MenuPanelBottom == null)
        {
            RootGO = MenuPanel;
            MenuPanelBottom = LoadPanels("Bottom");
        }

        if (MenuPanelCenter == null)
        {
            RootGO = MenuPanel;
            MenuPanelCenter = LoadPanels("Center");
        }

        if (MenuPanelTopLeft == null)
        {
            RootGO = MenuPanelTop;
            MenuPanelTopLeft = LoadPanels("Left");
        }

        if (MenuPanelTopRight == null)
        {
            RootGO = MenuPanelTop;
            MenuPanelTopRight = LoadPanels("Right");
        }

        if (MenuPanelBottomLeft == null)
        {
            RootGO = MenuPanelBottom;
            MenuPanelBottomLeft = LoadPanels("Left");
        }

        if (MenuPanelBottomRight == null)
        {
            RootGO = MenuPanelBottom;
            MenuPanelBottomRight = LoadPanels("Right");
        }

        if (MenuPanelCenterLeft == null)
        {
            RootGO = MenuPanelCenter;
            MenuPanelCenterLeft = LoadPanels("Left");
        }

        if (MenuPanelCenterRight == null)
        {
            RootGO = MenuPanelCenter;
            MenuPanelCenterRight = LoadPanels("Right");
        }

        // ControlsPanel and NotifyPanel live under UserPanel, not TemplatePanel.
        if (ControlsPanel == null)
        {
            RootGO = UserPanel;
            ControlsPanel = LoadPanels("ControlsPanel");
        }

        if (NotifyPanel == null)
        {
            RootGO = UserPanel;
            NotifyPanel = LoadPanels("NotifyPanel");
        }
        #region Проверка на ControlsPanel

        if (ControlsPanelTop == null)
        {
            RootGO = ControlsPanel;
            ControlsPanelTop = LoadPanels("Top");
        }

        if (ControlsPanelBottom == null)
        {
            RootGO = ControlsPanel;
            ControlsPanelBottom = LoadPanels("Bottom");
        }

        if (ControlsPanelTopLeft == null)
        {
            RootGO = ControlsPanelTop;
            ControlsPanelTopLeft = LoadPanels("Left");
        }

        if (ControlsPanelTopRight == null)
        {
            RootGO = ControlsPanelTop;
            ControlsPanelTopRight = LoadPanels("Right");
        }

        if (ControlsPanelBottomLeft == null)
        {
            RootGO = ControlsPanelBottom;
            ControlsPanelBottomLeft = LoadPanels("Left");
        }

        if (ControlsPanelBottomRight == null)
        {
            RootGO = ControlsPanelBottom;
            ControlsPanelBottomRight = LoadPanels("Right");
        }

        #endregion

        #region Проверка на NotifyPanel

        if (NotifyPanelTop == null)
        {
            RootGO = NotifyPanel;
            NotifyPanelTop = LoadPanels("Top");
        }

        if (NotifyPanelBottom == null)
        {
            RootGO = NotifyPanel;
            NotifyPanelBottom = LoadPanels("Bottom");
        }

        if (NotifyPanelTopLeft == null)
        {
            RootGO = NotifyPanelTop;
            NotifyPanelTopLeft = LoadPanels("Left");
        }

        if (NotifyPanelTopRight == null)
        {
            RootGO = NotifyPanelTop;
            NotifyPanelTopRight = LoadPanels("Right");
        }

        if (NotifyPanelBottomLeft == null)
        {
            RootGO = NotifyPanelBottom;
            NotifyPanelBottomLeft = LoadPanels("Left");
        }

        if (NotifyPanelBottomRight == null)
        {
            RootGO = NotifyPanelBottom;
            NotifyPanelBottomRight = LoadPanels("Right");
        }
        #endregion

        if (PausaBtn == null)
        {
            RootGO = MenuPanelTopRight;
            PausaBtn = LoadPanels("PausaBtn");
        }

        if (RestartBtn == null)
        {
            RootGO = MenuPanelCenterLeft;
            RestartBtn = LoadPanels("RestartBtn");
        }
        if (MenuBtn == null)
        {
            RootGO = MenuPanelCenterRight;
            MenuBtn = LoadPanels("MenuBtn");
        }
        if (LossWinTextGO == null)
        {
            RootGO = MenuPanelCenter;
            LossWinTextGO = LoadPanels("LossWinText");
            // The Text component is read from the object just found.
            LossWinText = LossWinTextGO.GetComponent<Text>();
        }

        if (MenuPanelCenterAndSetting == null)
        {
            RootGO = MenuPanel;
            MenuPanelCenterAndSetting = LoadPanels("CenterAndSetting");
        }

    }

    private GameObject LoadPanels(string name)
    {
        // Transform.Find matches direct children by name. A miss logs an error and returns null.
        var ReturnTransform = RootGO.transform.Find(name);

        if (ReturnTransform)
            return ReturnTransform.gameObject;

        Debug.LogError("Нет панели или кнопки с именем" + name);

        return null;
    }
    #endregion

    #region APP_Setting_Methods

    /// <summary>
    /// Muting saves the current volume and sets it to 0; unmuting restores the saved value. If the
    /// volume was already 0 when the panel opened, nothing was saved yet and unmuting sets the full
    /// volume of 1.
    /// </summary>
    public void SettinSoundEnableDisable()
    {
        // Example: at volume 0.7, muting saves 0.7 and sets 0; pressing again restores 0.7 and the
        // SoundOn icon.
        if (UserSettings.SoundVolume > 0)
        {
            SoundVolumeSave = UserSettings.SoundVolume;
            UserSettings.SetSoundEnabled(false);
            SettingSoundImg.sprite = SoundOff;
            UserSettings.SetSoundVolume(0);
            SoundSlider.value = UserSettings.SoundVolume;

        }
        else
        {
            UserSettings.SetSoundEnabled(true);
            UserSettings.SetSoundVolume(SoundVolumeSave);
            SoundSlider.value = UserSettings.SoundVolume;
            SettingSoundImg.sprite = SoundOn;
        }
    }

    /// <summary>
    /// Works the same way as the sound toggle, but uses MusicVolumeSave, the music slider and the
    /// music sprites.
    /// </summary>
    public void SettinMusicEnableDisable()
    {
        if (UserSettings.MusicVolume > 0)
        {
            MusicVolumeSave = UserSettings.MusicVolume;
            UserSettings.SetMusicEnabled(false);
            SettingMusicImg.sprite = MusicOff;
            UserSettings.SetMusicVolume(0);
            MusicSlider.value = UserSettings.MusicVolume;

        }
        else
        {
            UserSettings.SetMusicEnabled(true);
            UserSettings.SetMusicVolume(MusicVolumeSave);
            MusicSlider.value = UserSettings.MusicVolume;
            SettingMusicImg.sprite = MusicOn;
        }
    }

    /// <summary>
    /// Writes the slider value first, then brings the enabled flag and icon in line. A value of
    /// exactly 0 disables sound. Sprites are reassigned only when they differ.
    /// </summary>
    public void VolumeSoundSlider()
    {
        UserSettings.SetSoundVolume(SoundSlider.value);

        if (SoundSlider.value > 0)
        {

            UserSettings.SetSoundEnabled(true);
            if (SettingSoundImg.sprite != SoundOn)
            {
                SettingSoundImg.sprite = SoundOn;
            }
        }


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
    /// Works the same way as VolumeSoundSlider, for the music volume, flag and icon.
    /// </summary>
    public void VolumeMusicSlider()
    {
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

}
