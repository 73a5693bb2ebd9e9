/*
 * Runs one car in a battle, as player or bot by its tag: Start sets health, armor and weapon from
 * carParams and the Armor and Weapon objects, and for the player it wires the HUD sliders and the
 * rocket button through GameController.Instance. The player fires from mouse input in Update,
 * while a bot fires in FixedUpdate when a forward ray from a barrel meets another car. Bullets,
 * rockets and ramming all deal damage through Weakening, which hits armor while any is fitted and
 * health after that. At zero health, Dead and then DestroyBot or DestroyPlayer hide the car and
 * leave a wreck. A bot comes back through RespawnCar, which re-runs Start and re-aims each
 * non-player machine at its nearest active rival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MachineParametrs : MonoBehaviour
{
    public CarConfiguration carParams;

    RCC_CarControllerV3 _controller;
    public Armor _armor;
    public Weapon _weapon;

    public int strengthMy;
    int numBul;

    Button rocketBtn;
    Image rocketFill;
    public GameObject DeadPrefab;
    public int countDeaths, countWins;
    bool dead, shootingRocket, firing;
    public string nickName;

    public GameObject prefDeadCar, deadCarPlayer;
    public MeshRenderer carBotMat;
    public SkinnedMeshRenderer[] minigunBotMat;
    public MeshRenderer[] rocketgunBotMat;

    public int finishPos;

    #region UnityMonoBehaviour

    void Start()
    {
        // Health restarts at the configured strength on every run of Start, so a respawned bot
        // comes back at full health.
        strengthMy = carParams.strength;

        // The tag decides the role: a Player car loads its nickname from prefs, uses the player
        // init for armor and weapon and drives the HUD; any other car uses the bot init and gets
        // random colours.
        if (gameObject.tag == "Player")
        {
            GameController.Instance.playerParam = this;

            nickName = PlayerPrefsHelper.GetString("inputText", "Player");


            rocketBtn = GameController.Instance.rocketObj.GetComponent<Button>();
            rocketFill = GameController.Instance.rocketObj.GetComponent<Image>();


            // A respawn makes a new player car, so the destroyed car's listener is cleared first.
            rocketBtn.onClick.RemoveAllListeners();
            rocketBtn.onClick.AddListener(ShootRocket);
            // The death hid the old car and ended its refill, so a part-filled button goes on here.
            if (rocketFill.fillAmount < 1)
            {
                StartCoroutine(RocketBtnFillPlus());
            }

            
            _armor.InitPlayer();
            _weapon.InitPlayer();


            // The sliders take the starting values as their maximum, so with no armor the armor
            // slider has a maximum of 0.
            GameController.Instance.healthSlide.maxValue = strengthMy;
            GameController.Instance.healthSlide.value = GameController.Instance.healthSlide.maxValue;

            GameController.Instance.armorSlide.maxValue = _armor.strengthArmor;
            GameController.Instance.armorSlide.value = GameController.Instance.armorSlide.maxValue;


            // The missile count is shown only when one of the two rocket guns is fitted.
            if (_weapon.rocketGunType == RocketGunType.rocketgun_1 || _weapon.rocketGunType == RocketGunType.rocketgun_2)
            {                
                GameController.Instance.rocketIndicator.SetActive(true);
                GameController.Instance.rocketIndicatorText.text = _weapon.missileStock.ToString();
            }
        }
        else
        {
            _armor.InitBot();
            _weapon.InitBot();


            // Each run picks a new random body colour from colorForBots, so a respawned bot can
            // change colour.
            carBotMat.materials[0].color = GameController.Instance.colorForBots[Random.Range(0, GameController.Instance.colorForBots.Length)];


            
            // Both barrels of a gun share one colour, so it is rolled once into colorIndex and
            // applied to the pair.
            if(_weapon.machineGunType == MachineGunType.machinegun_1)
            {
                int colorIndex = Random.Range(0, GameController.Instance.colorForBots.Length);
                minigunBotMat[0].materials[0].color = GameController.Instance.colorForBots[colorIndex];
                minigunBotMat[1].materials[0].color = GameController.Instance.colorForBots[colorIndex];
            }
            else if (_weapon.machineGunType == MachineGunType.machinegun_2)
            {
                int colorIndex = Random.Range(0, GameController.Instance.colorForBots.Length);
                minigunBotMat[2].materials[0].color = GameController.Instance.colorForBots[colorIndex];
                minigunBotMat[3].materials[0].color = GameController.Instance.colorForBots[colorIndex];
            }


            if (_weapon.rocketGunType == RocketGunType.rocketgun_1)
            {
                int colorIndex = Random.Range(0, GameController.Instance.colorForBots.Length);
                rocketgunBotMat[0].materials[0].color = GameController.Instance.colorForBots[colorIndex];
                rocketgunBotMat[1].materials[0].color = GameController.Instance.colorForBots[colorIndex];
            }
            else if (_weapon.rocketGunType == RocketGunType.rocketgun_2)
            {
                int colorIndex = Random.Range(0, GameController.Instance.colorForBots.Length);
                rocketgunBotMat[2].materials[0].color = GameController.Instance.colorForBots[colorIndex];
                rocketgunBotMat[3].materials[0].color = GameController.Instance.colorForBots[colorIndex];
            }
        }

        // _controller is assigned just below, so it is null only the first time Start runs on this
        // component.
        bool firstStart = _controller == null;
        _controller = GetComponent<RCC_CarControllerV3>();
        _controller.maxspeed = carParams.maxSpeed;
        // Acceleration scales torque and raises the RPM limit by 1500 per unit above 1. For
        // example, acceleration 1.2 adds 300 RPM. These adjust the controller's own values, so they
        // are applied on the first Start only, not again when RespawnCar re-runs it.
        if (firstStart)
        {
            _controller.engineTorque = _controller.engineTorque * carParams.acceleration;
            _controller.maxEngineRPM = _controller.maxEngineRPM + (1500 * (carParams.acceleration - 1));
        }


        if (_armor.armT != ArmorType.none)
        {
            _armor.armorObj.SetActive(true);
        }
        // The chosen gun's model is switched on, and its fire points come from bulletPoints by a
        // fixed layout: 0-1 for machinegun_1, 2-3 for machinegun_2, 4-5 for rocketgun_1 and 6-7
        // for rocketgun_2.
        if (_weapon.machineGunType == MachineGunType.machinegun_1)
        {
            _weapon.machineGun_1.SetActive(true);

            _weapon.bulletPoint_1 = _weapon.bulletPoints[0];
            _weapon.bulletPoint_2 = _weapon.bulletPoints[1];
        }
        else if (_weapon.machineGunType == MachineGunType.machinegun_2)
        {
            _weapon.machineGun_2.SetActive(true);

            _weapon.bulletPoint_1 = _weapon.bulletPoints[2];
            _weapon.bulletPoint_2 = _weapon.bulletPoints[3];
        }
        if (_weapon.rocketGunType == RocketGunType.rocketgun_1)
        {
            _weapon.rocketGun_1.SetActive(true);

            _weapon.rocketPoint_1 = _weapon.bulletPoints[4];
            _weapon.rocketPoint_2 = _weapon.bulletPoints[5];


            // Passing true lets GetComponentInChildren find the muzzle effect even while it is
            // inactive.
            _weapon.rocketEffect_1 = _weapon.bulletPoints[4].GetComponentInChildren<ParticleSystem>(true);
            _weapon.rocketEffect_2 = _weapon.bulletPoints[5].GetComponentInChildren<ParticleSystem>(true);
        }
        else if (_weapon.rocketGunType == RocketGunType.rocketgun_2)
        {
            _weapon.rocketGun_2.SetActive(true);

            _weapon.rocketPoint_1 = _weapon.bulletPoints[6];
            _weapon.rocketPoint_2 = _weapon.bulletPoints[7];


            _weapon.rocketEffect_1 = _weapon.bulletPoints[6].GetComponentInChildren<ParticleSystem>(true);
            _weapon.rocketEffect_2 = _weapon.bulletPoints[7].GetComponentInChildren<ParticleSystem>(true);
        }
    }


    void Update()
    {
        if (gameObject.tag == "Player")
        {

            #region Rocket

            // Like the rocket button, the right button waits until the button has refilled.
            if (Input.GetMouseButtonDown(1) && rocketBtn.interactable)
            {
                ShootRocket();
            }

            #endregion

            #region MiniGun

            // Holding the left button keeps shooting true; the release below clears it, which ends
            // the NextShootBullet loop after its current wait and shot.
            if (Input.GetMouseButtonDown(0))
            {
                if (_weapon.machineGunType != MachineGunType.none)
                {

                    _weapon.shooting = true;


                    if (_weapon.machineGunType == MachineGunType.machinegun_1)
                    {
                        _weapon.minigun_11.Play();
                        _weapon.minigun_12.Play();
                    }
                    else if (_weapon.machineGunType == MachineGunType.machinegun_2)
                    {
                        _weapon.minigun_21.Play();
                        _weapon.minigun_22.Play();
                    }


                    StartCoroutine(NextShootBullet());
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (_weapon.machineGunType != MachineGunType.none)
                {
                    _weapon.shooting = false;

                    if (_weapon.machineGunType == MachineGunType.machinegun_1)
                    {
                        _weapon.minigun_11.Stop();
                        _weapon.minigun_12.Stop();
                    }
                    else if (_weapon.machineGunType == MachineGunType.machinegun_2)
                    {
                        _weapon.minigun_21.Stop();
                        _weapon.minigun_22.Stop();
                    }
                }
            }

            #endregion
        }               
    }

    private void FixedUpdate()
    {
        if(gameObject.tag == "Bot")
        {
            if(_weapon.machineGunType != MachineGunType.none)
            {
                // The bot aims only along its own forward axis and sees up to 100 units from
                // either barrel.
                Vector3 raycastDirection = transform.TransformDirection(new Vector3(0f, 0f, 1f));

                RaycastHit hit;

                // Because of the short-circuit, hit holds the first barrel's ray whenever that ray
                // strikes something, and the second ray is tried only if the first misses. Trigger
                // colliders and parts of this car do not count as a target.
                if ((Physics.Raycast(_weapon.bulletPoint_1.position, raycastDirection, out hit, 100) || Physics.Raycast(_weapon.bulletPoint_2.position, raycastDirection, out hit, 100))
                    && hit.collider.isTrigger == false && hit.transform.root != transform)
                {
                    // shooting stays true while the ray keeps finding a target, so the bullet loop
                    // is started once and keeps firing.
                    if (!_weapon.shooting)
                    {
                        if (hit.transform.tag == "Player" || hit.transform.tag == "Bot")
                        {
                            StartCoroutine(NextShootBullet());
                            _weapon.shooting = true;
                        }
                    }
                    // shootingRocket blocks further launches until ShootRocketBot clears it after
                    // rateOfFireRocket seconds.
                    if (!shootingRocket)
                    {
                        if (hit.transform.tag == "Player" || hit.transform.tag == "Bot")
                        {
                            if (_weapon.rocketGunType != RocketGunType.none)
                            {
                                ShootingBotRocket();
                                shootingRocket = true;
                            }
                        }
                    }
                }
                else
                {
                    // A lost target clears shooting, so the running bullet loop stops after its
                    // next shot.
                    if (_weapon.shooting)
                    {
                        _weapon.shooting = false;
                    }
                }
            }
            
        }        
    }

    #endregion

    #region Rocket

    /// <summary>
    /// For a bot with no missiles left, ShootRocket launches nothing, but the cooldown still runs.
    /// </summary>
    void ShootingBotRocket()
    {
        ShootRocket();
        StartCoroutine(ShootRocketBot());
    }

    /// <summary>
    /// Ends a bot's rocket cooldown and stops both muzzle effects, whichever barrel was used.
    /// </summary>
    IEnumerator ShootRocketBot()
    {    
        yield return new WaitForSeconds(_weapon.rateOfFireRocket);

        shootingRocket = false;

            _weapon.rocketEffect_1.Stop();
            _weapon.rocketEffect_2.Stop();

        StopCoroutine(ShootRocketBot());
    }

    #endregion

    #region Damages

    /// <summary>
    /// While any armor is fitted, the whole hit goes to the armor and health is untouched; only
    /// once the armor is gone does damage lower strengthMy. For example, strengthMy 100 and damage
    /// 30 leaves 70, and a later hit of 70 or more sets it to 0 and kills.
    /// </summary>
    public void Weakening(int damage, MachineParametrs param, Sprite icon)
    {
        if (_armor.armT == ArmorType.none)
        {
            if (strengthMy > 0 && strengthMy > damage)
            {
                strengthMy = strengthMy - damage;
                if(gameObject.tag == "Player")
                {
                    GameController.Instance.healthSlide.value = strengthMy;
                }
            }
            else if (strengthMy >= 0 && strengthMy <= damage)
            {
                strengthMy = 0;

                // dead stays set until RespawnCar, so hits that land during the 0.5 second delay
                // before the car is hidden give no second kill, credit or death count.
                if (dead == false)
                {                    
                    Dead();
                    GameController.Instance.CreateKilledInfo(param.nickName, nickName, icon);
                                        
                    // The attacker passed in as param gets the win, and a player attacker reports
                    // progress to the victory and kill achievements.
                    param.countWins++;
                    if(param.gameObject.tag == "Player")
                    {
                        AchievmentController.Instanse.item[(int)EAchievementId.first_victory_1].SetValue(1);
                        AchievmentController.Instanse.item[(int)EAchievementId.kill_enemy_50].SetValue(1);
                    }
                    
                    countDeaths++;

                    dead = true;


                    if (gameObject.tag == "Player")
                    {
                        GameController.Instance.healthSlide.value = strengthMy;

                        AchievmentProv();
                    }
                }
            }
        }
        else
        {
            _armor.WeakeningArmor(damage, gameObject);
        }
    }

    /// <summary>
    /// Counts this car toward the drive_cars_4 achievement once per car number: the Car_ key, for
    /// example Car_3 for numMachine 3, is set to 1 after the first report and blocks later ones.
    /// </summary>
    void AchievmentProv()
    {
        if(PlayerPrefsHelper.GetInt("Car_" + GameController.Instance.numMachine, 0) == 0)
        {
            AchievmentController.Instanse.item[(int)EAchievementId.drive_cars_4].SetValue(1);

            PlayerPrefsHelper.SetInt("Car_" + GameController.Instance.numMachine, 1);
        }
    }

    #endregion
    
    #region Respawn

    /// <summary>
    /// The explosion prefab lives for timerSpawn seconds, and 0.5 seconds later the car itself is
    /// hidden by DestroyPlayer or DestroyBot, picked by tag.
    /// </summary>
    public void Dead()
    {
        GameObject newDeadPrefab = Instantiate(DeadPrefab, transform.position, transform.rotation);
        Destroy(newDeadPrefab, GameController.Instance.battleConfig.timerSpawn);

        if (gameObject.tag == "Player")
        {
            Invoke("DestroyPlayer", 0.5f);
        }
        else
        {
            Invoke("DestroyBot", 0.5f);
        }
    }

    /// <summary>
    /// Hides the bot, leaves a wreck for timerSpawn seconds and schedules RespawnCar for the moment
    /// the wreck is removed.
    /// </summary>
    public void DestroyBot()
    {
        gameObject.SetActive(false);

        GameObject newDeadCar = Instantiate(prefDeadCar, transform.position, transform.rotation);
        Destroy(newDeadCar, GameController.Instance.battleConfig.timerSpawn);
        Invoke("RespawnCar", GameController.Instance.battleConfig.timerSpawn);


    }

    /// <summary>
    /// Opens the leaderboard and records this component in GameController.oldPlayer; the wreck is
    /// kept in deadCarPlayer and has no timed Destroy here.
    /// </summary>
    public void DestroyPlayer()
    {
        GameController.Instance.OpenLeaderboardPanel(true);


        GameController.Instance.oldPlayer = this;


        gameObject.SetActive(false);
        deadCarPlayer = Instantiate(prefDeadCar, transform.position, transform.rotation);
    }


    void RespawnCar()
    {
        // A bot reappears at a random point of SpawnBots, and the per-life flags are reset before
        // Start runs again so the new life begins idle.
        transform.position = GameController.Instance.SpawnBots[Random.Range(0, GameController.Instance.SpawnBots.Length)].transform.position;

        dead = false;
        shootingRocket = false;
        _weapon.shooting = false;
        // Hiding the bot ended its firing loop, so none is running now.
        firing = false;

        // Start re-rolls colours and reapplies parts and fire points, but the armor keeps its
        // first random tier because InitBot rolls only once, and the torque and RPM changes are
        // skipped.
        Start();


        // Each non-player machine is re-aimed at the nearest other active machine. This car is
        // still inactive here, so no machine picks it as a target in this pass, although it can
        // get a target itself.
        for(int i = 0; i < GameController.Instance.allMachines.Count; i++)
        {
            // Starting at 1000 means a machine 1000 units or more away is never chosen; if none is
            // closer, targetChase keeps its old value.
            float distance = 1000;

            if (GameController.Instance.allMachines[i].gameObject.tag != "Player")
            {
                for (int u = 0; u < GameController.Instance.allMachines.Count; u++)
                {
                    if (GameController.Instance.allMachines[i].gameObject != GameController.Instance.allMachines[u].gameObject)
                    {
                        if (GameController.Instance.allMachines[u].gameObject.activeSelf == true)
                        {
                            float currentDistance = Vector3.Distance(GameController.Instance.allMachines[i].gameObject.transform.position, GameController.Instance.allMachines[u].gameObject.transform.position);

                            if (currentDistance < distance)
                            {
                                distance = currentDistance;
                                GameController.Instance.allMachines[i].GetComponent<RCC_AICarController>().targetChase = GameController.Instance.allMachines[u].gameObject.transform;
                            }
                        }
                    }
                }
            }
        }


        gameObject.GetComponent<RCC_AICarController>().RestartParametrs();
        gameObject.GetComponent<RCC_CarControllerV3>().RestartParametrs();

        gameObject.SetActive(true);
    }

    #endregion
    

    #region OnCollision

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Bot")
        {
            MachineParametrs param = col.gameObject.GetComponent<MachineParametrs>();

            // Each side's damage is its speed as a share of its maxSpeed, times this car's
            // collisionDamage, rounded and then halved with integer division. For example, speed
            // 50 of maxSpeed 100 with collisionDamage 30 gives 15, then 7.
            int damage1 = Mathf.RoundToInt((_controller.speed / carParams.maxSpeed) * carParams.collisionDamage) / 2;
            int damage2 = Mathf.RoundToInt((param._controller.speed / param.carParams.maxSpeed) * carParams.collisionDamage) / 2;


            // damage1 comes from this car's speed and is dealt to the other car; damage2 comes
            // from the other car's speed and is dealt to this one, with the ram icon in the kill
            // feed.
            param.Weakening(damage1, gameObject.GetComponent<MachineParametrs>(), GameController.Instance.taranIcon);

            Weakening(damage2, param, GameController.Instance.taranIcon);
        }
    }
    #endregion


    #region Gun

    /// <summary>
    /// Launches one rocket from a randomly chosen barrel and gives it this car as owner along with
    /// the weapon's rocket damages.
    /// </summary>
    public void ShootRocket()
    {
        if (_weapon.missileStock > 0)
        {
            // Random.Range with int bounds excludes the top, so _rand is 1 or 2, an even pick
            // between the two barrels.
            int _rand = Random.Range(1, 3);

            if (_rand == 1)
            {
                GameObject rocket = Instantiate(_weapon.rocketPrefab, _weapon.rocketPoint_1.position, _weapon.rocketPoint_1.rotation);
                _weapon.rocketEffect_1.Play();


                rocket.GetComponent<Rocket>().iGameObject = gameObject;
                if (_weapon.rocketGunType == RocketGunType.rocketgun_1)
                {
                    rocket.GetComponent<Rocket>().damage_0 = _weapon.damage_0_RocketGun;
                    rocket.GetComponent<Rocket>().damage_1 = _weapon.damage_1_RocketGun;
                    rocket.GetComponent<Rocket>().damage_2 = _weapon.damage_2_RocketGun;
                    rocket.GetComponent<Rocket>().damage_3 = _weapon.damage_3_RocketGun;
                }
                else if (_weapon.rocketGunType == RocketGunType.rocketgun_2)
                {
                    rocket.GetComponent<Rocket>().damage_0 = _weapon.damage_0_RocketGun;
                    rocket.GetComponent<Rocket>().damage_1 = _weapon.damage_1_RocketGun;
                    rocket.GetComponent<Rocket>().damage_2 = _weapon.damage_2_RocketGun;
                    rocket.GetComponent<Rocket>().damage_3 = _weapon.damage_3_RocketGun;
                }


                if (gameObject.tag == "Player")
                {
                    // The player's button is locked and emptied, and RocketBtnFillPlus unlocks it
                    // once the fill is back to 1.
                    rocketBtn.interactable = false;
                    rocketFill.fillAmount = 0;
                    
                    StartCoroutine(RocketBtnFillPlus());
                }
            }
            else
            {
                GameObject rocket = Instantiate(_weapon.rocketPrefab, _weapon.rocketPoint_2.position, _weapon.rocketPoint_2.rotation);
                _weapon.rocketEffect_2.Play();


                rocket.GetComponent<Rocket>().iGameObject = gameObject;
                if (_weapon.rocketGunType == RocketGunType.rocketgun_1)
                {
                    rocket.GetComponent<Rocket>().damage_0 = _weapon.damage_0_RocketGun;
                    rocket.GetComponent<Rocket>().damage_1 = _weapon.damage_1_RocketGun;
                    rocket.GetComponent<Rocket>().damage_2 = _weapon.damage_2_RocketGun;
                    rocket.GetComponent<Rocket>().damage_3 = _weapon.damage_3_RocketGun;
                }
                else if (_weapon.rocketGunType == RocketGunType.rocketgun_2)
                {
                    rocket.GetComponent<Rocket>().damage_0 = _weapon.damage_0_RocketGun;
                    rocket.GetComponent<Rocket>().damage_1 = _weapon.damage_1_RocketGun;
                    rocket.GetComponent<Rocket>().damage_2 = _weapon.damage_2_RocketGun;
                    rocket.GetComponent<Rocket>().damage_3 = _weapon.damage_3_RocketGun;
                }


                if (gameObject.tag == "Player")
                {
                    rocketBtn.interactable = false;
                    rocketFill.fillAmount = 0;
                    
                    StartCoroutine(RocketBtnFillPlus());
                }
            }


            // missileStock drops on every launch, by player or bot.
            _weapon.missileStock--;
            if (gameObject.tag == "Player")
            {
                GameController.Instance.rocketIndicatorText.text = _weapon.missileStock.ToString();
                AchievmentController.Instanse.item[(int)EAchievementId.shooting_missicles_launched_350].SetValue(1);
            }
        }
        else
        {
            // With no missiles left the player's button is locked and no refill is started, so
            // both the button and the right mouse button stay blocked.
            if(gameObject.tag == "Player")
            {
                rocketBtn.interactable = false;
            }
        }        
    }   

    /// <summary>
    /// Each step waits rateOfFireRocket / 50 seconds and adds the same amount to the fill. For
    /// example, rateOfFireRocket 2 gives steps of 0.04, so 25 steps refill the button.
    /// </summary>
    IEnumerator RocketBtnFillPlus()
    {        
        do
        {
            yield return new WaitForSeconds(_weapon.rateOfFireRocket / 50);

            rocketFill.fillAmount = rocketFill.fillAmount + (_weapon.rateOfFireRocket / 50);
        }
        while (rocketFill.fillAmount < 1);

        rocketBtn.interactable = true;

        StopCoroutine(RocketBtnFillPlus());
    }

    /// <summary>
    /// The loop waits first, then fires, so the first bullet leaves rateOfFireBullet seconds after
    /// the trigger. It fires at least once even if shooting is cleared during the wait. One loop
    /// runs at a time: a new start while a loop still waits leaves it to that loop.
    /// </summary>
    IEnumerator NextShootBullet()
    {
        if (firing)
            yield break;
        firing = true;
        do
        {
            yield return new WaitForSeconds(_weapon.rateOfFireBullet);

            ShootBullet(_weapon.bulletPoint_1, _weapon.bulletPoint_2);
        }
        while (_weapon.shooting);
        firing = false;

        StopCoroutine(NextShootBullet());
    }


    /// <summary>
    /// Alternates barrels with numBul: at 0 it fires from bulletPoint_1 and sets 1, at 1 it fires
    /// from bulletPoint_2 and sets 0, so successive shots take turns. The Bullet component is read
    /// from the prefab's first child.
    /// </summary>
    public void ShootBullet(Transform bulPoint_1, Transform bulPoint_2)
    {
        if (numBul == 0)
        {
            numBul = 1;

            GameObject bullet = Instantiate(_weapon.bulletPref, _weapon.bulletPoint_1.position, _weapon.bulletPoint_1.rotation);

            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_0 = _weapon.damage_0_MiniGun;
            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_1 = _weapon.damage_1_MiniGun;
            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_2 = _weapon.damage_2_MiniGun;
            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_3 = _weapon.damage_3_MiniGun;

            bullet.transform.GetChild(0).GetComponent<Bullet>().iGameObject = gameObject;
            
            SoundPlayer.Instance.Play(GameController.Instance.bulSounds[Random.Range(0, GameController.Instance.bulSounds.Length)], 1f);
        }
        else
        {
            numBul = 0;
            
            GameObject bullet = Instantiate(_weapon.bulletPref, _weapon.bulletPoint_2.position, _weapon.bulletPoint_2.rotation);
            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_0 = _weapon.damage_0_MiniGun;
            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_1 = _weapon.damage_1_MiniGun;
            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_2 = _weapon.damage_2_MiniGun;
            bullet.transform.GetChild(0).GetComponent<Bullet>().damage_3 = _weapon.damage_3_MiniGun;

            bullet.transform.GetChild(0).GetComponent<Bullet>().iGameObject = gameObject;
            SoundPlayer.Instance.Play(GameController.Instance.bulSounds[Random.Range(0, GameController.Instance.bulSounds.Length)], 1f);
        }
        if(gameObject.tag == "Player")
        {
            // Each bullet a player fires reports one toward the machinegun achievement.
            AchievmentController.Instanse.item[(int)EAchievementId.shooting_machinegun_5000].SetValue(1);
        }
    }
    #endregion

}
