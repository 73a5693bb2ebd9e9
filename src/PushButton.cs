/*
 * A colour-choice button for the menu. Every enabled instance listens to one static event, so a
 * press on any button broadcasts a colour number and each button redraws itself as selected or not
 * selected. Only the instance whose numberColor matches stores that colour in preferences and
 * tints a material. Which material it tints depends on the menu's current panel state: car,
 * machine gun or rocket gun. Every instance then refreshes the buy button. Awake has to find the
 * tagged child objects before any event arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushButton : MonoBehaviour
{
    public int numberColor;
    GameObject selected;
    /// <summary>
    /// The empty-lambda initial value keeps the event non-null, so PushButtonPress can raise it
    /// even when nothing is subscribed. Because the event is static, one call reaches every enabled
    /// instance.
    /// </summary>
    public static event EventEnemiesScore Event_Selected = (a) => { };
    Image selectedFrame;
    Transform[] childrens;
    Color colorForMaterial;

    private void Awake()
    {
        Init();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Inactive children are searched too, because of the true argument. If several children share
    /// a tag, the last one found is kept. ApplyColor needs both selected and selectedFrame to be
    /// set.
    /// </summary>
    void Init()
    {
        childrens = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < childrens.Length; i++)
        {
            if (childrens[i].tag == "SelectedImage")
            {
                selected = childrens[i].gameObject;
            }
        }
        for (int i = 0; i < childrens.Length; i++)
        {
            if (childrens[i].tag == "SelectedFrame")
            {
                selectedFrame = childrens[i].GetComponent<Image>();
            }
        }
    }

    /// <summary>
    /// Pairing subscription with OnEnable and OnDisable means a hidden button ignores selections,
    /// and the static event stops holding a reference to it.
    /// </summary>
    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        Event_Selected += ApplyColor;
    }

    void UnSubscribe()
    {
        Event_Selected -= ApplyColor;
    }

    void ApplyColor(int _numColor)
    {
        selected.SetActive(_numColor == numberColor ? true : false);
        selectedFrame.sprite = _numColor == numberColor ? CommonComponents.Instance.selectedFrameSprite : CommonComponents.Instance.notSelectedFrameSprite;

        // Colour numbers are 1-based, so colour 1 maps to colorImage[0]. Every instance computes
        // colorForMaterial, but only the matching instance uses it. If no index matches, the
        // previous value stays.
        for (int i = 0; i < CommonComponents.Instance.colorImage.Length; i++)
        {
            if (_numColor == i + 1)
            {
                colorForMaterial = CommonComponents.Instance.colorImage[i].color;
            }
        }
        if (_numColor == numberColor)
        {
            PlayerPrefsHelper.SetInt("numberColor", numberColor);
            SaveColor();
        }
        MenuInterfaceMy.Instance.EnableBuyBtn();
    }

    public void PushButtonPress(int _numColor)
    {
        Event_Selected(_numColor);
    }

    /// <summary>
    /// The colour is written to the item's material at once, as a preview. It is saved as the
    /// item's colour only if a flag key equals 1, and that key joins the prefix, the item number
    /// and the colour number as text. For example, car 2 with colour 3 checks "ColorCar_23". Item
    /// numbers are 1-based indexes into the material arrays.
    /// </summary>
    void SaveColor()
    {
        if (MenuInterfaceMy.Instance.state == MenuInterfaceMy.ColorsPanelState.Tanks)
        {
            CommonComponents.Instance.matCar[MenuInterfaceMy.Instance.numCar - 1].color = colorForMaterial;
            if (PlayerPrefsHelper.GetInt("ColorCar_" + MenuInterfaceMy.Instance.numCar + numberColor, 0) == 1)
            {
                PlayerPrefsHelper.SetInt("ColorCar_" + MenuInterfaceMy.Instance.numCar, numberColor);
            }
        }
        else if (MenuInterfaceMy.Instance.state == MenuInterfaceMy.ColorsPanelState.MachineGun)
        {
            CommonComponents.Instance.matMachineGun[MenuInterfaceMy.Instance.numMachineGun - 1].color = colorForMaterial;
            if (PlayerPrefsHelper.GetInt("ColorMachineGun_" + MenuInterfaceMy.Instance.numMachineGun + numberColor, 0) == 1)
            {
                PlayerPrefsHelper.SetInt("ColorMachineGun_" + MenuInterfaceMy.Instance.numMachineGun, numberColor);
            }
        }
        else if (MenuInterfaceMy.Instance.state == MenuInterfaceMy.ColorsPanelState.RocketGun)
        {
            CommonComponents.Instance.matRocketGun[MenuInterfaceMy.Instance.numRocketGun - 1].color = colorForMaterial;
            if (PlayerPrefsHelper.GetInt("ColorRocketGun_" + MenuInterfaceMy.Instance.numRocketGun + numberColor, 0) == 1)
            {
                PlayerPrefsHelper.SetInt("ColorRocketGun_" + MenuInterfaceMy.Instance.numRocketGun, numberColor);
            }
        }
    }
    public delegate void EventEnemiesScore(int _numColor);
}
