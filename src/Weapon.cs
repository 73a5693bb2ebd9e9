/*
 * Holds one vehicle's weapon setup and sets its damage and firing stats from a machine gun type
 * and a rocket gun type. InitPlayer takes both types from the saved purchase ids, while InitBot
 * picks them at random; both end in InitStatistic, which fills in the numbers for the chosen
 * types.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Weapon
{
    public MachineGunType machineGunType;
    public RocketGunType rocketGunType;

    public int damage_0_MiniGun;
    public int damage_1_MiniGun;
    public int damage_2_MiniGun;
    public int damage_3_MiniGun;

    public int damage_0_RocketGun;
    public int damage_1_RocketGun;
    public int damage_2_RocketGun;
    public int damage_3_RocketGun;

    public float rateOfFireBullet;
    public float rateOfFireRocket;

    public int priceWeapon;
    public int missileStock;

    public GameObject machineGun_1;
    public GameObject machineGun_2;
    public GameObject rocketGun_1;
    public GameObject rocketGun_2;

    public Transform[] bulletPoints;
    public Transform bulletPoint_1;
    public Transform bulletPoint_2;
    public Transform rocketPoint_1;
    public Transform rocketPoint_2;
    public GameObject bulletPrefab;
    public GameObject rocketPrefab;
    public Animation minigun_11;
    public Animation minigun_12;
    public Animation minigun_21;
    public Animation minigun_22;

    public bool shooting;
    public bool firstWeapon; //для ботов

    int idMachineGun;
    int idRocketGun;

    public ParticleSystem rocketEffect_1;
    public ParticleSystem rocketEffect_2;
    public GameObject bulletPref;

    /// <summary>
    /// The saved ids are cast straight to the enums, so the id-to-type mapping follows the enums'
    /// integer values.
    /// </summary>
    public void InitPlayer()
    {
        idMachineGun = PlayerPrefsHelper.GetInt("idMachineGun", 0);
        machineGunType = (MachineGunType)idMachineGun;
        idRocketGun = PlayerPrefsHelper.GetInt("idRocketGun", 0);
        rocketGunType = (RocketGunType)idRocketGun;
        InitStatistic();
    }

    /// <summary>
    /// Random.Range(0, 3) with ints returns 0, 1 or 2. firstWeapon keeps the first roll, so later
    /// calls reapply the same types.
    /// </summary>
    public void InitBot()
    {
        if (!firstWeapon)
        {
            idMachineGun = UnityEngine.Random.Range(0, 3);
            idRocketGun = UnityEngine.Random.Range(0, 3);
            firstWeapon = true;
        }
        machineGunType = (MachineGunType)idMachineGun;
        rocketGunType = (RocketGunType)idRocketGun;
        InitStatistic();
    }

    /// <summary>
    /// A type other than the two named in a block leaves that block's stats unchanged. Both blocks
    /// write missileStock and the rocket block runs second, so with a rocket gun the stock is 5 or
    /// 8, and with only a listed machine gun it is 10000000.
    /// </summary>
    private void InitStatistic()
    {
        if (machineGunType == MachineGunType.machinegun_1)
        {
            damage_0_MiniGun = 15;
            damage_1_MiniGun = 12;
            damage_2_MiniGun = 10;
            damage_3_MiniGun = 7;
            rateOfFireBullet = 0.2f;
            missileStock = 10000000;
        }
        else if (machineGunType == MachineGunType.machinegun_2)
        {
            damage_0_MiniGun = 18;
            damage_1_MiniGun = 16;
            damage_2_MiniGun = 13;
            damage_3_MiniGun = 10;
            rateOfFireBullet = 0.1f;
            missileStock = 10000000;
        }

        if (rocketGunType == RocketGunType.rocketgun_1)
        {
            damage_0_RocketGun = 50;
            damage_1_RocketGun = 45;
            damage_2_RocketGun = 35;
            damage_3_RocketGun = 25;
            rateOfFireRocket = 1f;
            missileStock = 5;
        }
        else if (rocketGunType == RocketGunType.rocketgun_2)
        {
            damage_0_RocketGun = 80;
            damage_1_RocketGun = 75;
            damage_2_RocketGun = 65;
            damage_3_RocketGun = 45;
            rateOfFireRocket = 1f;
            missileStock = 8;
        }
    }
}
