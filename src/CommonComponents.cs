using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage assets shared by the colour swatches: frame sprites, the swatch colours and the materials
/// they tint, by item number minus one.
/// </summary>
public class CommonComponents : MonoBehaviour
{
    public static CommonComponents Instance;

    public Sprite selectedFrameSprite;
    public Sprite notSelectedFrameSprite;
    public Image[] colorImage;
    public Material[] matCar;
    public Material[] matMachineGun;
    public Material[] matRocketGun;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
