/*
 * Runs a car battle: a timed purchase screen where the player picks a car and an optional machine
 * gun, rocket gun and armor within a budget, then the spawning of the player and bots, a match
 * countdown and the end-of-match rewards. Each selection or removal writes a PlayerPrefsHelper
 * key. StartParams then rereads every key, redraws the icons and calls ConversionMoney to
 * recompute the unpaid total allPr against the budget myMon. The first battle spawns the player
 * and bots and starts the match timer; later rounds, reached through OpenLeaderboardPanel, only
 * replace oldPlayer. When the timer ends, rewards and kill/death totals are saved and the
 * leaderboard fades in before the result panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameController to wake. A later instance leaves it unchanged, so other
    /// scripts reach the first one through it.
    /// </summary>
    public static GameController Instance;

    public AudioClip[] bulSounds;       //Аудио звуки для пушек
    public GameObject rocketObj;
    public RCC_Camera cam;              //Камера для переключения на игрока
    public BattleConfiguration battleConfig; //конфиги для боя и закупки

    [Header("Windows For Game")]
    [Space(5)]
    public GameObject startPurchasePanel;       //Панель для покупки и запуска боя
    public GameObject controllerButtonsPanel;   //Панель для управления и использования оружия
    public GameObject winPanel;                 //Панель для выигрыша
    public GameObject losePanel;                //Панель для проигрыша
    public GameObject exitPanel;                //Панель для выхода из игры
    public GameObject leaderboardPanel;         //Панель для вывода таблицы статистики после боя
    public GameObject menuBtn;
    public Text timerZ;                         //Таймер для закупки 

    /// <summary>
    /// Seconds left in the purchase phase. TimeZakup reloads it from battleConfig.timerPurchase
    /// each time it starts, and timerZ shows it.
    /// </summary>
    public float timerZakup;
    /// <summary>
    /// Selected car id, 1-based: ConversionMoney, DeleteCar and the spawn methods index cars and
    /// CarsPlayerPrefab with numMachine - 1.
    /// </summary>
    public int numMachine;           //порядковый номер выбранной машины
    /// <summary>
    /// For the three item ids, 0 means nothing is chosen; otherwise the 1-based level indexes its
    /// price array as value - 1.
    /// </summary>
    public int numMachineGun;        //машинганы 
    public int numRocketGun;         //ракетницы
    public int numArmor;             //броня
    public Button BuyBtnZakup;
    public Button BattleBtnZakup;

    [Header("Players & Bots")]
    [Space(5)]
    public GameObject[] CarsPlayerPrefab;    //префабы машин игрока
    public GameObject[] CarsBotPrefab;       //префабы для ботов
    public GameObject SpawnPlayer;           //спавн для игрока (объект)
    public GameObject[] SpawnBots;           //спавн для ботов (массив)
    public GameObject curCarPlayer;          //выбранная машина
    /// <summary>
    /// Counts the bots spawned so far and is also the index into SpawnBots and nickNameBots;
    /// nothing in this class resets it.
    /// </summary>
    int countBots;                           //количество ботов

    [Header("Player parameters car")]
    [Space(5)]
    public Image[] _machines;                //изображения в левой верхней части экрана (отображает текущую машину)
    public Image[] _machineGuns;             //изображения в левой верхней части экрана (отображает текущие машинганы на карте)
    public Image[] _rocketGuns;              //изображения в левой верхней части экрана (отображает текущие ракетницы на карте)
    public Image[] _armor;                   //изображения в левой верхней части экрана (отображает текущую броню на карте)
    public GameObject[] _machineSelect;      //панельки для верхнего левого захвата Машин
    public GameObject[] _machineGunSelect;   //панельки для верхнего левого захвата Машингана
    public GameObject[] _rocketGunSelect;    //панельки для верхнего левого захвата Ракетниц
    public GameObject[] _armorSelect;        //панельки для верхнего левого захвата брони
    public Text[] _machinesPrice;            //цена выбора для машин
    public Text[] _machineGunPrice;          //цена выбора для машинганов
    public Text[] _rocketGunPrice;           //цена выбора для ракетниц
    public Text[] _armorPrice;               //цена выбора для брони
    public CarConfiguration[] cars;          //конфигурации машин для закупки

    [Header("Right Panel Parameters")]
    [Space(5)]
    public Text myMoney;                    //отображает на закупке ваши текущие деньги, и сколько стоит всё
    /// <summary>
    /// Money still free to spend: OpenStartPanel sets it each round and BuyBtn subtracts the paid
    /// total; the selection checks compare prices against myMon - allPr.
    /// </summary>
    int myMon;                              //устанавливает начальное количество денег перед закупкой оружия и машины
    public Text carText;                    //текст машин (правый нижний угол)

    public Text machineGunText;             //Текст машине ганов
    public Text rocketGunText;              //Текст ракетниц
    public Text armorText;                  //Текст брони
    public Text carFinalPrice;              //Итоговая цена за машину, в левом нижнем углу
    public Text macnineGunFinalPrice;
    public Text rocketGunFinalPrice;
    public Text armorFinalPrice;
    /// <summary>
    /// Unpaid cost of the current selection. ConversionMoney rebuilds it as the car price plus each
    /// chosen item, and BuyBtn zeroes it.
    /// </summary>
    int allPr;
    public Text allPrice;                   //итоговая цена за выбранные заказы

    public GameObject MachineGunPanel;      //панель для выбора машингана
    public GameObject RocketGunPanel;       //панель для выбора ракетниц
    public GameObject ArmorPanel;           //панель для выбора брони
    public GameObject removeCarBtn;
    bool uspel;                             // переменная отвечает за закупку (произошла ли покупка или нет)
    /// <summary>
    /// OpenStartPanel sets this false and BattleBtn sets it true; TimeZakup checks it at zero so a
    /// battle already started by the button is not started a second time.
    /// </summary>
    bool battle;                            // отвечает за то что именно в момент закупки начинается бой

    [Header("Game Panel Parameters")]
    [Space(5)]
    public int timerGame;          //Таймер на время игры(сек)
    public int min;                //Минуты
    public int sec;                // секунды
    public Text TimeGame;                  //текст игры (минуты:секунды)

    public Slider healthSlide;
    public Slider armorSlide;

    public string[] nickNameBots;

    public GameObject killedPanelPrefab;
    public GameObject contentView;
    public MachineParametrs playerParam;

    /// <summary>
    /// Every MachineParametrs in the match, filled by StartSpawnBots; BattleBtn treats a non-empty
    /// list as a later round and only respawns the player.
    /// </summary>
    public List<MachineParametrs> allMachines = new List<MachineParametrs>();

    public Text killsWinText;
    public Text deathsWinText;

    public Text killsLoseText;
    public Text deathsLoseText;


    public int moneyForGame;
    public Text moneyForGameTextWin;
    public Text moneyForGameTextLose;

    /// <summary>
    /// Player car to be replaced on the next respawn; RestartSpawnPlayer reads its counters and
    /// destroys it, so it must be assigned before BattleBtn runs in a later round.
    /// </summary>
    public MachineParametrs oldPlayer;

    public AudioClip[] noArmor;
    public AudioClip[] yesArmor;
    public Sprite rocketIcon;
    public Sprite bulletIcon;
    public Sprite taranIcon;

    public GameObject rocketIndicator;
    public Text rocketIndicatorText;
    public Color[] colorForBots;

    public bool winGame;
    public bool loseGame;
    public int finishPos;

    /// <summary>
    /// Prices per level, filled in Start and indexed by level - 1, so guns have levels 1-2 and
    /// armor 1-3. StartParams reads one price per UI image, so no image array may be longer than
    /// its price array.
    /// </summary>
    int[] priceMachineGun = new int[2];
    int[] priceRocketGun = new int[2];
    int[] priceArmor = new int[3];

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        if (MusicPlayer.Instance != null)
        { MusicPlayer.Instance.HandleNewSceneEvent(); }

        // Fisher-Yates shuffle of nickNameBots; StartSpawnBots takes names in array order, so the
        // bots get their names in random order.
        System.Random random = new System.Random();
        for (int i = nickNameBots.Length - 1; i >= 1; i--)
        {
            int j = random.Next(i + 1);
            string temp = nickNameBots[j];
            nickNameBots[j] = nickNameBots[i];
            nickNameBots[i] = temp;
        }
        // Example: a timerGame of 125 gives min 2 and sec 5, shown as 2:05, because single-digit
        // seconds get a leading zero.
        timerGame = battleConfig.timerGame;
        min = timerGame / 60;
        sec = timerGame % 60;
        TimeGame.text = min + ":" + (sec < 10 ? "0" : string.Empty) + sec;

        // Shows the full purchase time before TimeZakup ticks for the first time.
        timerZakup = battleConfig.timerPurchase;
        timerZ.text = timerZakup.ToString();


        priceMachineGun[0] = 350;
        priceMachineGun[1] = 600;

        priceRocketGun[0] = 400;
        priceRocketGun[1] = 700;

        priceArmor[0] = 350;
        priceArmor[1] = 500;
        priceArmor[2] = 800;

        // Wires the Battle button first; OpenStartPanel then slows time, resets the loadout and
        // starts the purchase countdown.
        BattleBtnZakup.onClick.AddListener(BattleBtn);
        OpenStartPanel(true);
        
    }



    private void Update()
    {
        // Escape toggles the exit panel in every phase; OpenExitPanel decides whether the controls
        // come back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (exitPanel.activeSelf)
            {
                OpenExitPanel(false);
            }
            else
            {
                OpenExitPanel(true);
            }
        }
    }

    /// <summary>
    /// Adds one row to the kill feed under contentView; the row's KilledPanel fills itself in and
    /// destroys itself three seconds later.
    /// </summary>
    public void CreateKilledInfo(string killedName, string deadName, Sprite icon)
    {
        GameObject killedObj = Instantiate(killedPanelPrefab, contentView.transform, false);
        killedObj.GetComponent<KilledPanel>().OutputKilled(killedName, deadName, icon);
    }

    /// <summary>
    /// Match countdown, started by StartSpawnPlayer. It waits in scaled time, so it almost stops
    /// whenever Time.timeScale is set to 0.0000001.
    /// </summary>
    IEnumerator TimeGameMinus()
    {
        do
        {
            yield return new WaitForSeconds(1);  //Ждать 1 секунду
            timerGame--;                         // минусуем каждую секунду значение
            // The text turns red at 10 seconds left and stays red.
            if (timerGame <= 10)
            {
                TimeGame.color = Color.red;
            }
            min = timerGame / 60;
            sec = timerGame % 60;
            TimeGame.text = min + ":" + (sec < 10 ? "0" : string.Empty) + sec;
             
        } while (timerGame > 0);

        // The cursor is freed for the result screens.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        // The leaderboard is refreshed before playerParam.finishPos is read; playerParam must be
        // set by the time the timer ends.
        leaderboardPanel.GetComponent<ScorePanel>().LeaderboardRefresh();
        // Only first place counts as a win and adds 100 to the saved MyMoney; any other place adds
        // 30. Example: a saved 500 becomes 600 after a win and 530 after a loss.
        if (playerParam.finishPos == 1) {
            moneyForGame = 100;
            moneyForGameTextWin.text = moneyForGame.ToString();
            PlayerPrefsHelper.SetInt("MyMoney", PlayerPrefsHelper.GetInt("MyMoney", 0) + moneyForGame);
            killsWinText.text = playerParam.countWins.ToString();
            deathsWinText.text = playerParam.countDeaths.ToString();
            leaderboardPanel.SetActive(true);
            menuBtn.SetActive(false);
            winGame = true;
            OpenWinLosePanel(true);
            SoundPlayer.Instance.Play("win", 1f);
        }
        else {
            moneyForGame = 30;
            moneyForGameTextLose.text = moneyForGame.ToString();
            PlayerPrefsHelper.SetInt("MyMoney", PlayerPrefsHelper.GetInt("MyMoney", 0) + moneyForGame);
            killsLoseText.text = playerParam.countWins.ToString();
            deathsLoseText.text = playerParam.countDeaths.ToString();
            leaderboardPanel.SetActive(true);
            menuBtn.SetActive(false);
            loseGame = true;
            OpenWinLosePanel(true);
            SoundPlayer.Instance.Play("lose", 1f);
        }

        // Lifetime kill and death totals build up across matches, whichever branch ran.
        PlayerPrefsHelper.SetInt("countKills", PlayerPrefsHelper.GetInt("countKills", 0) + playerParam.countWins);
        PlayerPrefsHelper.SetInt("countDeaths", PlayerPrefsHelper.GetInt("countDeaths", 0) + playerParam.countDeaths);

        StopCoroutine(TimeGameMinus());

    }

    /// <summary>
    /// Result sequence. It runs in real time because OpenWinLosePanel has slowed scaled time to
    /// near zero. Alpha rises 0.02 per step from its current value, so from 0 it needs 50 steps to
    /// reach 1. The leaderboard then stays for 5 seconds before the menu button and the win or lose
    /// panel replace it.
    /// </summary>
    IEnumerator TimeForEndGame() {

        do
        {
            Image img = leaderboardPanel.GetComponent<Image>();

            img.color = new Color(1f, 1f, 1f, img.color.a + 0.02f);


            // Waiting one unscaled frame time makes each fade step last about one frame.
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
           
        } while (leaderboardPanel.GetComponent<Image>().color.a < 1);

        yield return new WaitForSecondsRealtime(5);
        leaderboardPanel.SetActive(false);
        menuBtn.SetActive(true);
        // TimeGameMinus sets winGame and loseGame in separate branches, so only one of the two
        // panels appears.
        if (winGame)
        {
            winPanel.SetActive(true);
        }
        if (loseGame)
        {
            losePanel.SetActive(true);
        }

        StopCoroutine(TimeForEndGame());
    }

    /// <summary>
    /// Recomputes allPr from zero and redraws the order panel. The car always counts; each optional
    /// item counts only when its saved id is above 0. Example: with car 1 costing 1000, machine gun
    /// 2 (600) and armor 1 (350) give 1950.
    /// </summary>
    private void ConversionMoney()
    {
        allPr = 0;
        carText.text = Localizator.GetString("Car_mode") + ": " + numMachine;
        // numMachine must be at least 1, because cars is indexed from 0.
        carFinalPrice.text = cars[numMachine - 1].priceCar.ToString();
        // Car 1 is the default loadout, so its remove button image is hidden.
        if (numMachine == 1)
        {
            removeCarBtn.GetComponent<Image>().enabled = false;
        }
        else {
            removeCarBtn.GetComponent<Image>().enabled = true;
        }
        allPr += cars[numMachine - 1].priceCar;

           
         

        // StartParams reads numMachineGun from this same key, so when the key is above 0 the index
        // is the chosen level minus one.
        if (PlayerPrefsHelper.GetInt("idMachineGun", 0) > 0)
        {
            MachineGunPanel.SetActive(true);
            machineGunText.text = Localizator.GetString("re13") + ": " + numMachineGun;
            macnineGunFinalPrice.text = priceMachineGun[numMachineGun - 1].ToString();
            allPr += priceMachineGun[numMachineGun - 1];
        }
        else {
            MachineGunPanel.SetActive(false);
        }

        if (PlayerPrefsHelper.GetInt("idRocketGun", 0) > 0)
        {
            RocketGunPanel.SetActive(true);
            rocketGunText.text = Localizator.GetString("re8") + ": " + numRocketGun;
            rocketGunFinalPrice.text = priceRocketGun[numRocketGun - 1].ToString();
            allPr += priceRocketGun[numRocketGun - 1];
        }
        else {
            RocketGunPanel.SetActive(false);
        }
        if (PlayerPrefsHelper.GetInt("idArm", 0) > 0)
        {
            ArmorPanel.SetActive(true);
            armorText.text = Localizator.GetString("Броня") + ": " + numArmor;
            armorFinalPrice.text = priceArmor[numArmor - 1].ToString();
            allPr += priceArmor[numArmor - 1];
        }
        else {
            ArmorPanel.SetActive(false);
        }

        allPrice.text = allPr.ToString();
    }


    /// <summary>
    /// Loads the four saved ids, lights only the icon and highlight whose 1-based position matches
    /// each id (id 0 lights none), fills the price labels and then recomputes the totals. Every
    /// selection change ends here, so the UI follows the saved keys.
    /// </summary>
    private void StartParams()
    {
        numMachine = PlayerPrefsHelper.GetInt("idCar", 1);
        numMachineGun = PlayerPrefsHelper.GetInt("idMachineGun", 0);
        numRocketGun = PlayerPrefsHelper.GetInt("idRocketGun", 0);
        numArmor = PlayerPrefsHelper.GetInt("idArm", 0);

        for (int i = 0; i < _machines.Length; i++)
        {
            _machines[i].enabled = numMachine == i + 1 ? true : false;
            _machineSelect[i].SetActive(numMachine == i + 1  ? true : false);
            _machinesPrice[i].text = cars[i].priceCar.ToString();
        }

        for (int i = 0; i < _machineGuns.Length; i++)
        {
            _machineGuns[i].enabled = numMachineGun == i + 1 ? true : false;
            _machineGunSelect[i].SetActive(numMachineGun == i + 1 ? true : false);
            _machineGunPrice[i].text = priceMachineGun[i].ToString();
        }

        for (int i = 0; i < _rocketGuns.Length; i++)
        {
            _rocketGuns[i].enabled = numRocketGun == i + 1 ? true : false;
            _rocketGunSelect[i].SetActive(numRocketGun == i + 1 ? true : false);
            _rocketGunPrice[i].text = priceRocketGun[i].ToString();
        }

        for (int i = 0; i < _armor.Length; i++)
        {
            _armor[i].enabled = numArmor == i + 1 ? true : false;
            _armorSelect[i].SetActive(numArmor == i + 1 ? true : false);
            _armorPrice[i].text = priceArmor[i].ToString();
        }

        ConversionMoney();//вычисление итоговой цены после покупки
    }

    /// <summary>
    /// Resets the car to car 1. After the direct label updates, StartParams runs ConversionMoney,
    /// which rebuilds allPr from the saved ids.
    /// </summary>
    public void DeleteCar()
    {
        allPr -= cars[numMachine - 1].priceCar;
        allPrice.text = allPr.ToString();
        PlayerPrefsHelper.SetInt("idCar", 1);
        numMachine = PlayerPrefsHelper.GetInt("idCar", 1);
        carText.text = Localizator.GetString("Car_mode") + ": " + numMachine;
        carFinalPrice.text = cars[numMachine - 1].priceCar.ToString();
        StartParams();
    }

    /// <summary>
    /// Removes the machine gun. It indexes numMachineGun - 1, so a gun must be selected (level 1 or
    /// 2) when it is called.
    /// </summary>
    public void DeleteMachineGun()
    {
        MachineGunPanel.SetActive(false);
        allPr -= priceMachineGun[numMachineGun - 1];
        allPrice.text = allPr.ToString();
        PlayerPrefsHelper.SetInt("idMachineGun", 0);
        numMachineGun = PlayerPrefsHelper.GetInt("idMachineGun", 0);
        StartParams();
    }

    /// <summary>
    /// Same steps as DeleteMachineGun, for the rocket gun and the idRocketGun key.
    /// </summary>
    public void DeleteRocketGun()
    {
        RocketGunPanel.SetActive(false);
        allPr -= priceRocketGun[numRocketGun - 1];
        allPrice.text = allPr.ToString();
        PlayerPrefsHelper.SetInt("idRocketGun", 0);
        numRocketGun = PlayerPrefsHelper.GetInt("idRocketGun", 0);
        StartParams();
    }

    /// <summary>
    /// Same steps for armor and the idArm key; armor level 1 to 3 must be selected.
    /// </summary>
    public void DeleteArmor()
    {
        ArmorPanel.SetActive(false);
        allPr -= priceArmor[numArmor - 1];
        allPrice.text = allPr.ToString();
        PlayerPrefsHelper.SetInt("idArm", 0);
        numArmor = PlayerPrefsHelper.GetInt("idArm", 0);
        StartParams();
    }


    /// <summary>
    /// Switches car only if affordable. The current car's price counts back in the check, so the
    /// new car may cost up to that price plus the free money myMon - allPr. Example: myMon 2000 and
    /// allPr 1350 with a 1000 car leave 650 free, so cars up to 1650 pass. Otherwise nothing
    /// changes.
    /// </summary>
    public void CarSelected(int carNum)
    {
        if (cars[PlayerPrefsHelper.GetInt("idCar", 1) - 1].priceCar + (myMon - allPr) >= cars[carNum - 1].priceCar)
        {
            PlayerPrefsHelper.SetInt("idCar", carNum);
            StartParams();
        }
    }

    /// <summary>
    /// Selects machine gun level 1 or 2. If a gun is already chosen, its price counts toward the
    /// new one: myMon 1500 and allPr 1200 including gun 1 (350) give 350 + 300 = 650, enough for
    /// gun 2 (600). If none is chosen, free money alone must cover it.
    /// </summary>
    public void MachineGunSelected(int machineGunNum)
    {
        if (PlayerPrefsHelper.GetInt("idMachineGun", 0) > 0)
        {
            if (priceMachineGun[PlayerPrefsHelper.GetInt("idMachineGun", 0) - 1] + (myMon - allPr) >= priceMachineGun[machineGunNum - 1])
            {
                PlayerPrefsHelper.SetInt("idMachineGun", machineGunNum);
                StartParams();
            }
        }
        else {
            if (myMon - allPr >= priceMachineGun[machineGunNum - 1]) {
                PlayerPrefsHelper.SetInt("idMachineGun", machineGunNum);
                StartParams();
            }
        }
        
    }

    /// <summary>
    /// Same affordability rule as MachineGunSelected, over priceRocketGun and the idRocketGun key.
    /// </summary>
    public void RocketGunSelected(int rocketGunNum)
    {

        if (PlayerPrefsHelper.GetInt("idRocketGun", 0) > 0)
        {
            if (priceRocketGun[PlayerPrefsHelper.GetInt("idRocketGun", 0) - 1] + (myMon - allPr) >= priceRocketGun[rocketGunNum - 1])
            {
                PlayerPrefsHelper.SetInt("idRocketGun", rocketGunNum);
                StartParams();
            }
        }
        else {
            if (myMon - allPr >= priceRocketGun[rocketGunNum - 1])
            {
                PlayerPrefsHelper.SetInt("idRocketGun", rocketGunNum);
                StartParams();
            }
        }

    }

    /// <summary>
    /// Same rule for armor levels 1 to 3, over priceArmor and the idArm key.
    /// </summary>
    public void ArmorSelected(int armorNum)
    {
        if (PlayerPrefsHelper.GetInt("idArm", 0) > 0)
        {
            if (priceArmor[PlayerPrefsHelper.GetInt("idArm", 0) - 1] + (myMon - allPr) >= priceArmor[armorNum - 1])
            {
                PlayerPrefsHelper.SetInt("idArm", armorNum);
                StartParams();
            }
        }
        else {
            if (myMon - allPr >= priceArmor[armorNum - 1])
            {
                PlayerPrefsHelper.SetInt("idArm", armorNum);
                StartParams();
            }
        }
        
    }

    /// <summary>
    /// Purchase countdown. It waits in real time because OpenStartPanel may set Time.timeScale to
    /// nearly zero. At zero it runs BuyBtn, which pays only when myMon covers allPr, then starts
    /// the battle unless BattleBtn has already set battle.
    /// </summary>
    IEnumerator TimeZakup()
    {
        timerZakup = battleConfig.timerPurchase;
        do
        {
            yield return new WaitForSecondsRealtime(1);  //Ждать 1 секунду
            timerZakup--;                                // минусуем каждую секунду значение
            timerZ.text = timerZakup.ToString();

        } while (timerZakup > 0);                        // до тех пор пока не станет 0
        StopCoroutine(TimeZakup());

        BuyBtn();
        if (battle == false)
        {
            BattleBtn();
        }

    }

    /// <summary>
    /// Pays the whole pending total at once or not at all. After paying, allPr is 0, so later
    /// selection checks treat all remaining myMon as free.
    /// </summary>
    public void BuyBtn()
    {
        if (myMon >= allPr) //если ваши деньги больше или равны итоговой цени за атрибуты то произойдёт покупка и дальнейшее начисление потраченных средств
        {
            myMon -= allPr;
            myMoney.text = myMon.ToString();
            allPr = 0;
            allPrice.text = allPr.ToString(); // забиваем итоговую цену после покупки ваших атрибутов, нулём
            uspel = true;
        }
    }

    /// <summary>
    /// Starts a purchase round, from Start and after each respawn delay. Scaled time is slowed to
    /// near zero only while no player exists. The saved ids are reset to car 1 with no guns or
    /// armor before StartParams reads them, so every round starts from the default loadout.
    /// </summary>
    private void OpenStartPanel(bool enabled)
    {
        if (playerParam == null)
        {
            Time.timeScale = 0.0000001f;
        }

        PlayerPrefsHelper.SetInt("idCar", 1);
        PlayerPrefsHelper.SetInt("idMachineGun", 0);
        PlayerPrefsHelper.SetInt("idRocketGun", 0);
        PlayerPrefsHelper.SetInt("idArm", 0);
       
        // From the second round on, the budget grows with kills: startMoney 1000, moneyForKills 50
        // and 4 kills give 1200.
        if (playerParam != null)
        {
            myMon = battleConfig.startMoney + (battleConfig.moneyForKills * playerParam.countWins);
        }
        else {
            myMon = battleConfig.startMoney;
        }

        myMoney.text = myMon.ToString();
        // TimeZakup resets timerZakup itself, so each round gets the full purchase time.
        StartCoroutine(TimeZakup());
        StartParams();

        // Purchase panel on; controls and result panels off.
        startPurchasePanel.SetActive(enabled);

        controllerButtonsPanel.SetActive(!enabled);
        winPanel.SetActive(!enabled);
        losePanel.SetActive(!enabled);

        battle = false;
    }

    /// <summary>
    /// Leaves the purchase screen: locks the cursor for driving and restores the normal time scale.
    /// </summary>
    private void CloseStartPanel(bool enabled)
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Time.timeScale = 1;
        startPurchasePanel.SetActive(!enabled);

        controllerButtonsPanel.SetActive(enabled);
        winPanel.SetActive(!enabled);
        losePanel.SetActive(!enabled);
    }

    /// <summary>
    /// Freezes play by dropping time scale to near zero and stops and destroys the current music
    /// track if there is one. It hides the shop and controls, then starts the real-time result
    /// sequence.
    /// </summary>
    private void OpenWinLosePanel(bool enabled)
    {
        Time.timeScale = 0.0000001f;
        if (MusicPlayer.Instance != null && MusicPlayer.Instance.current_track != null)
        {
            MusicPlayer.Instance.current_track.Stop();
            Destroy(MusicPlayer.Instance.current_track);
            MusicPlayer.Instance.current_track = null;
        }
        startPurchasePanel.SetActive(!enabled);

        controllerButtonsPanel.SetActive(!enabled);

        StartCoroutine(TimeForEndGame());
    }

    /// <summary>
    /// Opening always frees the cursor and hides the controller buttons.
    /// </summary>
    public void OpenExitPanel(bool enabled)
    {
        // Closing gives back the controls and the locked cursor only in play, not over the shop,
        // the leaderboard or the match result.
        bool inPlay = !startPurchasePanel.activeSelf && !leaderboardPanel.activeSelf && !winGame && !loseGame;
        if (enabled == true)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else if (inPlay) {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        controllerButtonsPanel.SetActive(!enabled && inPlay);

        exitPanel.SetActive(enabled);
    }

    /// <summary>
    /// Shows the leaderboard with a free cursor and schedules the next purchase round after
    /// battleConfig.timerSpawn seconds.
    /// </summary>
    public void OpenLeaderboardPanel(bool enabled)
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        controllerButtonsPanel.SetActive(!enabled);
        leaderboardPanel.SetActive(enabled);
        StartCoroutine(OpenStartPanelOnTimer());
    }

    /// <summary>
    /// Waits in scaled time, then hides the leaderboard and opens a new purchase round.
    /// </summary>
    IEnumerator OpenStartPanelOnTimer()
    {
          
        yield return new WaitForSeconds(battleConfig.timerSpawn);
        StopCoroutine(OpenStartPanelOnTimer());
        leaderboardPanel.SetActive(false);
        OpenStartPanel(true);
    }

    /// <summary>
    /// Called by the Battle button or by TimeZakup. An empty allMachines means the first battle,
    /// which spawns the player and all bots; otherwise only oldPlayer is replaced.
    /// </summary>
    private void BattleBtn()
    {
        battle = true;
        if (allMachines.Count > 0)
        {
            RestartSpawnPlayer(oldPlayer);
        }
        else {
            StartSpawnPlayer();
            StartSpawnBots();
        }

        CloseStartPanel(true);
    }

    /// <summary>
    /// Spawns the selected car at SpawnPlayer, points the camera at it and starts the match timer;
    /// RestartSpawnPlayer does not start the timer again.
    /// </summary>
    private void StartSpawnPlayer()
    {
        curCarPlayer = Instantiate(CarsPlayerPrefab[numMachine - 1], SpawnPlayer.transform.position, SpawnPlayer.transform.localRotation);
        InitCamPlayer();
        StartCoroutine(TimeGameMinus());
    }

    /// <summary>
    /// Spawns a new player car and carries over the kills and deaths. It swaps the car into
    /// allMachines and the ScorePanel list in place of oldPlayer, adding the new entry at the end
    /// of each list. It then destroys the old car and its deadCarPlayer object.
    /// </summary>
    public void RestartSpawnPlayer(MachineParametrs oldPlayer)
    {
        curCarPlayer = Instantiate(CarsPlayerPrefab[numMachine - 1], SpawnPlayer.transform.position, SpawnPlayer.transform.localRotation);
        InitCamPlayer();
        curCarPlayer.GetComponent<MachineParametrs>().countDeaths = oldPlayer.countDeaths;
        curCarPlayer.GetComponent<MachineParametrs>().countWins = oldPlayer.countWins;

        for (int i = 0; i < allMachines.Count; i++)
        {
            if (allMachines[i] == oldPlayer)
            {
                allMachines.Remove(allMachines[i]);
                allMachines.Add(curCarPlayer.GetComponent<MachineParametrs>());
            }
        }
        for (int j = 0; j < leaderboardPanel.GetComponent<ScorePanel>().cars.Count; j++)
        {
            if (leaderboardPanel.GetComponent<ScorePanel>().cars[j] == oldPlayer)
            {

                leaderboardPanel.GetComponent<ScorePanel>().cars.Remove(leaderboardPanel.GetComponent<ScorePanel>().cars[j]);
                leaderboardPanel.GetComponent<ScorePanel>().cars.Add(curCarPlayer.GetComponent<MachineParametrs>());
            }
        }
        Destroy(oldPlayer.deadCarPlayer);
        Destroy(oldPlayer.gameObject);
    }

    /// <summary>
    /// The do-while spawns at least one bot. Spawn points and nicknames are taken by index, so
    /// SpawnBots and nickNameBots need at least battleConfig.countBots entries. Each bot's prefab
    /// is picked at random.
    /// </summary>
    private void StartSpawnBots()
    {
        do
        {
            GameObject curCarBot = Instantiate(CarsBotPrefab[UnityEngine.Random.Range(0, CarsBotPrefab.Length)], SpawnBots[countBots].transform.position, SpawnBots[countBots].transform.localRotation);
            curCarBot.GetComponent<MachineParametrs>().nickName = nickNameBots[countBots];
            countBots++;

        } while (countBots < battleConfig.countBots);

        // Collects every MachineParametrs in the scene, the player included, into allMachines and
        // the ScorePanel list.
        MachineParametrs[] machines = FindObjectsOfType<MachineParametrs>();

        for (int i = 0; i < machines.Length; i++)
        {
            allMachines.Add(machines[i]);
            leaderboardPanel.GetComponent<ScorePanel>().cars.Add(machines[i]);
        }

        // Each machine not tagged Player chases its nearest other machine, counting only machines
        // closer than 1000 units; if none is that close, targetChase stays as it was. Every such
        // machine needs an RCC_AICarController.
        for (int i = 0; i < allMachines.Count; i++)
        {
            float minDist = 1000;
            if (allMachines[i].gameObject.tag != "Player")
            {
              for (int j = 0; j < allMachines.Count; j++)
                {
                    if (allMachines[i].gameObject != allMachines[j].gameObject)
                    {
                        float dist = Vector3.Distance(allMachines[i].gameObject.transform.position, allMachines[j].gameObject.transform.position);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            allMachines[i].GetComponent<RCC_AICarController>().targetChase = allMachines[j].gameObject.transform;
                        }
                    }
                }
            }
           
        }
    }

    void InitCamPlayer()
    {
        cam.SetPlayerCar(curCarPlayer);
    }


}
