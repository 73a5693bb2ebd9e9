/*
 * Keeps a car's armor tier and its remaining strength: the tier comes from saved prefs for the
 * player or a random roll for a bot, InitStatistic turns it into a starting strength, and
 * WeakeningArmor wears it down until the armor model is hidden.
 */
using UnityEngine;


[System.Serializable]
public class Armor
{
    public ArmorType armT;
    public int strengthArmor;
    public int priceArmor;
    public GameObject armorObj;

    int idArm;

    bool firstArm;

    public void InitPlayer()
    {
        idArm = PlayerPrefsHelper.GetInt("idArm", 0);

        armT = (ArmorType)idArm;

        InitStatistic();
    }

    public void InitBot()
    {
        // firstArm makes the roll happen once per Armor, so a respawned bot keeps its tier;
        // Random.Range(0, 4) gives 0 to 3.
        if (firstArm == false)
        {
            idArm = Random.Range(0, 4);
            firstArm = true;
        }


        armT = (ArmorType)idArm;


        InitStatistic();
    }

    void InitStatistic()
    {
        if (armT == ArmorType.none)
        {
            strengthArmor = 0;
        }
        else if (armT == ArmorType.armor_low)
        {
            strengthArmor = 120;            
        }
        else if (armT == ArmorType.armor_mid)
        {
            strengthArmor = 180;            
        }
        else if (armT == ArmorType.armor_high)
        {
            strengthArmor = 250;            
        }
    }

    public void WeakeningArmor(int damage, GameObject _player)
    {
        // The armor takes the whole hit. For example, strength 120 and damage 150 ends at 0, the
        // tier becomes none and the model is hidden, with nothing passed on to health.
        if (strengthArmor > 0 && strengthArmor > damage)
        {
            strengthArmor = strengthArmor - damage;
            if(_player.tag == "Player")
            {
                GameController.Instance.armorSlide.value = strengthArmor;
            }
        }
        else if (strengthArmor >= 0 && strengthArmor <= damage)
        {
            strengthArmor = 0;
            if (_player.tag == "Player")
            {
                GameController.Instance.armorSlide.value = strengthArmor;
            }
            armT = ArmorType.none;
            DeadArmor();
        }
    }

    public void DeadArmor()
    {
        armorObj.SetActive(false);
    }
}
