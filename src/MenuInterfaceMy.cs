using UnityEngine;

/// <summary>
/// The garage: which item the colour swatches paint, the chosen car and guns (numbered from 1) and
/// the saved money that matches add to.
/// </summary>
public class MenuInterfaceMy : MonoBehaviour
{
    public static MenuInterfaceMy Instance;

    public enum ColorsPanelState
    {
        Tanks,
        MachineGun,
        RocketGun
    }

    public ColorsPanelState state;
    public int numCar = 1;
    public int numMachineGun = 1;
    public int numRocketGun = 1;
    public int money;
    public ScoreText scoreText;
    public GameObject buyColorBtn;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        money = PlayerPrefsHelper.GetInt("MyMoney", 0);
        scoreText.TextScoreChange();
    }

    /// <summary>
    /// The buy button shows while the chosen colour is not owned for the current item, under the
    /// keys PushButton.SaveColor reads ("ColorCar_" + car + colour equals 1 when owned).
    /// </summary>
    public void EnableBuyBtn()
    {
        string item = "ColorCar_" + numCar;
        if (state == ColorsPanelState.MachineGun)
        {
            item = "ColorMachineGun_" + numMachineGun;
        }
        else if (state == ColorsPanelState.RocketGun)
        {
            item = "ColorRocketGun_" + numRocketGun;
        }
        buyColorBtn.SetActive(PlayerPrefsHelper.GetInt(item + PlayerPrefsHelper.GetInt("numberColor", 1), 0) != 1);
    }
}
