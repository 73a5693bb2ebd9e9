/*
 * Builds the battle scene loca_1 in code. Battle first creates the pause menu, the sound player,
 * achievements and level selection, then an arena of four walls and a GameController. It then
 * fills the controller's fields with the HUD, shop, result, exit and leaderboard panels and with
 * the bullet, rocket and car prefabs. Helpers such as Result, Shop, Offers, Row and CarPrefab each
 * build a subtree under a parent and hand back the objects that components keep. Buttons take
 * SelectionLvl, UIGameMenu or GameController methods as listeners, so those components are created
 * before the buttons that call them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The battle scene "loca_1": pause menu, shop, match interface, arena, and the car, bullet and
/// rocket prefabs. A match lasts two minutes with 4 cars in the shop and 3 bots.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Builds loca_1 top-down: shared objects first, then the GameController whose fields the rest
    /// fills. The HUD and panels that point back at it come next. The projectile and car prefabs
    /// come last, since every car prefab takes the bullet, rocket, explosion and wreck prefabs made
    /// just before it.
    /// </summary>
    static void Battle()
    {
        // Built first: its Start sets the time scale to 1, and GameController's, after it, freezes
        // the game for the shop.
        GameMenu();
        // Adds the SoundPlayer root and its Sound3D prefab, the same helper the menu scene calls.
        Sounds();
        Node("Achievements").AddComponent<AchievmentController>();
        // Kept in a local because its LoadMenu and LoadLevel become click listeners for the menu
        // button, the result panels and the exit panel further down.
        SelectionLvl selection = Node("SelectionLvl").AddComponent<SelectionLvl>();

        // Each wall is 50 thick and centred 125 from the origin, so its inner face sits at 125 -
        // 25 = 100 and the open floor spans -100 to 100 on x and z. The 300 length runs from -150
        // to 150, so the walls overlap at the corners.
        GameObject arena = Node("Arena");
        Wall(arena, new Vector3(125f, 0f, 0f), new Vector3(50f, 20f, 300f));
        Wall(arena, new Vector3(-125f, 0f, 0f), new Vector3(50f, 20f, 300f));
        Wall(arena, new Vector3(0f, 0f, 125f), new Vector3(300f, 20f, 50f));
        Wall(arena, new Vector3(0f, 0f, -125f), new Vector3(300f, 20f, 50f));

        GameController gc = Node("GameController").AddComponent<GameController>();
        gc.cam = Node("Camera").AddComponent<RCC_Camera>();
        gc.SpawnPlayer = Node("SpawnPlayer", arena);
        // Three bot spawns, as many as countBots below, all inside the ±100 floor at height 0: (0,
        // 60), (-60, 20) and (45, 35) on x and z.
        gc.SpawnBots = new[] { Spawn(arena, 1, 0f, 60f), Spawn(arena, 2, -60f, 20f), Spawn(arena, 3, 45f, 35f) };
        // timerGame 120 gives the two-minute match. A startMoney of 1000 against car prices of 200
        // to 800 means any single car fits the starting budget, leaving at least 1000 - 800 = 200.
        gc.battleConfig = new BattleConfiguration { timerGame = 120, timerPurchase = 10f, timerSpawn = 3f, startMoney = 1000, moneyForKills = 200, countBots = 3 };
        // Prices rise by 200 and every other stat rises with them, so index 0 is both the cheapest
        // and the weakest car. The loop below makes one player prefab per entry in this order.
        gc.cars = new[] { Car(200, 100, 90f, 1f, 40f), Car(400, 130, 100f, 1.1f, 45f), Car(600, 160, 110f, 1.2f, 50f), Car(800, 200, 120f, 1.3f, 60f) };
        gc.bulSounds = new[] { Sound("shot1"), Sound("shot2") };
        gc.noArmor = new[] { Sound("hit_body") };
        gc.yesArmor = new[] { Sound("hit_armor") };
        gc.rocketIcon = Art("RocketIcon");
        gc.bulletIcon = Art("BulletIcon");
        gc.taranIcon = Art("RamIcon");
        // Four bot names and four colours from Colors, one more of each than the three bots.
        gc.nickNameBots = new[] { "Viper", "Hammer", "Blaze", "Ghost" };
        gc.colorForBots = Colors();

        GameObject hud = Node("Hud");
        // The same object is stored in controllerButtonsPanel and is the parent of the timer, bars
        // and rocket widgets, so its active state applies to all of them.
        GameObject controls = gc.controllerButtonsPanel = Node("Controls", hud);
        gc.TimeGame = Label("MatchTime", controls, string.Empty);
        gc.healthSlide = Node("HealthBar", controls).AddComponent<Slider>();
        gc.armorSlide = Node("ArmorBar", controls).AddComponent<Slider>();
        gc.rocketObj = Btn("RocketBtn", controls, null, null, Art("Rocket")).gameObject;
        // Created inactive, with its RocketCount label as a child.
        gc.rocketIndicator = Node("RocketIndicator", controls, false);
        gc.rocketIndicatorText = Label("RocketCount", gc.rocketIndicator, string.Empty);
        gc.contentView = Node("KillFeed", hud);
        // KillRow is a prefab, not a scene object. Its KilledPanel gets references to its own
        // Killer, Icon and Dead children, and KillFeed above is the separate container stored in
        // contentView.
        gc.killedPanelPrefab = EngineHost.Prefab("KillRow");
        KilledPanel killed = gc.killedPanelPrefab.AddComponent<KilledPanel>();
        killed.killerNickName = Label("Killer", gc.killedPanelPrefab, string.Empty);
        killed.iconKill = Node("Icon", gc.killedPanelPrefab).AddComponent<Image>();
        killed.deadNickName = Label("Dead", gc.killedPanelPrefab, string.Empty);
        // One button object is shared by GameController and SelectionLvl, and clicking it loads
        // the menu through SelectionLvl.
        gc.menuBtn = selection.MenuBtn = Btn("MenuButton", hud, selection.LoadMenu, "menu").gameObject;

        Shop(gc, Node("Shop", hud));

        // The out parameters write straight into GameController's kill, death and reward text
        // fields, so the three labels of each result panel need no separate assignment.
        gc.winPanel = Result(hud, "Win", "next", selection, out gc.killsWinText, out gc.deathsWinText, out gc.moneyForGameTextWin);
        gc.losePanel = Result(hud, "Lose", "again", selection, out gc.killsLoseText, out gc.deathsLoseText, out gc.moneyForGameTextLose);
        // Inactive at build. Its Yes button loads the menu and its No button calls
        // OpenExitPanel(false) on the controller.
        gc.exitPanel = Node("ExitPanel", hud, false);
        Key("Question", gc.exitPanel, "exit_question");
        Btn("YesBtn", gc.exitPanel, selection.LoadMenu, "yes");
        Btn("NoBtn", gc.exitPanel, () => gc.OpenExitPanel(false), "no");

        gc.leaderboardPanel = Node("Leaderboard", hud, false);
        // An Image with alpha 0, so the panel has a graphic that draws nothing.
        gc.leaderboardPanel.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        ScorePanel score = gc.leaderboardPanel.AddComponent<ScorePanel>();
        score.scrollLedearboard = Node("Scroll", gc.leaderboardPanel).AddComponent<ScrollRect>();
        score.contentObj = Node("Rows", score.scrollLedearboard.gameObject);
        // Bot and player rows are two separate prefabs that Row builds with the same child layout.
        score.statPanelPrefabBot = Row("RowBot");
        score.statPanelPrefabPlayer = Row("RowPlayer");

        // The bullet keeps its physics on the root: a Rigidbody pushed by a constant force of 600
        // along its local z. Its collider and Bullet script sit on the Shell child.
        GameObject bullet = EngineHost.Prefab("Bullet");
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<ConstantForce>().relativeForce = new Vector3(0f, 0f, 600f);
        GameObject shell = Node("Shell", bullet);
        shell.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.6f);
        shell.AddComponent<Bullet>();

        GameObject rocketShell = EngineHost.Prefab("Rocket");
        rocketShell.AddComponent<Rigidbody>();
        // Unlike the bullet, the rocket's force is 100 and its collider and Rocket script sit on
        // the root itself.
        rocketShell.AddComponent<ConstantForce>().relativeForce = new Vector3(0f, 0f, 100f);
        rocketShell.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1f);
        Rocket rocket = rocketShell.AddComponent<Rocket>();
        rocket.Speed = 40f;
        rocket.MinDistance = 5f;
        rocket.DamageDistance = 4f;
        rocket.hitRocketEffect = Effect("HitEffect");
        rocket._damageSound = new[] { Sound("explosion") };
        rocket._startSound = new[] { Sound("rocket_launch") };

        // One explosion prefab and one wreck prefab are shared by every car prefab built below.
        GameObject explosion = Effect("Explosion");
        GameObject wreck = EngineHost.Prefab("Wreck");
        wreck.AddComponent<MeshRenderer>();
        // One player prefab per car configuration, named PlayerCar1 to PlayerCar4, so
        // CarsPlayerPrefab[i] and cars[i] share an index.
        gc.CarsPlayerPrefab = new GameObject[gc.cars.Length];
        for (int i = 0; i < gc.cars.Length; i++)
        {
            gc.CarsPlayerPrefab[i] = CarPrefab("PlayerCar" + (i + 1), "Player", gc.cars[i], bullet, rocketShell, explosion, wreck);
        }
        // Bots get only two prefabs, built from cars[0] and cars[2] (the 200 and 600 cars).
        gc.CarsBotPrefab = new[] { CarPrefab("BotCar1", "Bot", gc.cars[0], bullet, rocketShell, explosion, wreck), CarPrefab("BotCar2", "Bot", gc.cars[2], bullet, rocketShell, explosion, wreck) };
    }

    /// <summary>The pause menu under a root with the panels that UIGameMenu.InitPanels looks up.</summary>
    static void GameMenu()
    {
        GameObject root = Node("GameMenu");
        // UIGameMenu is added first so the buttons below can name its handlers as listeners.
        UIGameMenu menu = root.AddComponent<UIGameMenu>();
        // Comes from the pause-settings start option, which Program stores in
        // Scenes.PauseSettings.
        menu.SettingPanelGame = PauseSettings;
        // GameController owns Escape in this scene.
        menu.UseKeyboardEvents = false;
        GameObject ui = Node("UIPanel", root);
        // The node names form the tree UIPanel/TemplatePanel/MenuPanel and UIPanel/UserPanel.
        GameObject panel = Node("MenuPanel", Node("TemplatePanel", ui));
        // Must run before the Find("Top/Right") below; without it Find returns null and the
        // .gameObject access throws.
        Corners(panel);
        // Starts inactive. Its Left and Right children take the restart and menu buttons, and the
        // next-level button sits on Center itself.
        GameObject center = Node("Center", panel, false);
        Node("Left", center);
        Node("Right", center);
        Label("LossWinText", center, string.Empty).gameObject.SetActive(false);
        GameObject user = Node("UserPanel", ui);
        Corners(Node("ControlsPanel", user));
        Corners(Node("NotifyPanel", user));

        // Assigned before the pause button is built, so PausaSprite already holds the Pause sprite
        // when it is passed as that button's image.
        menu.PausaSprite = Art("Pause");
        menu.BackSprite = Art("Resume");
        menu.MusicOn = Art("MusicOn");
        menu.MusicOff = Art("MusicOff");
        menu.SoundOn = Art("SoundOn");
        menu.SoundOff = Art("SoundOff");
        menu.PausaBtn = Btn("PausaBtn", panel.transform.Find("Top/Right").gameObject, menu.BackAndPausaBtnClick, null, menu.PausaSprite).gameObject;
        menu.RestartBtn = Btn("RestartBtn", center.transform.Find("Left").gameObject, menu.RestartBtnClick, "restart").gameObject;
        menu.MenuBtn = Btn("MenuBtn", center.transform.Find("Right").gameObject, menu.OnMenuButton_Click, "menu").gameObject;
        // Loads loca_1, the only battle scene Register adds, so the next level replays the same
        // arena.
        menu.NextLvlBtn = Btn("NextLvlBtn", center, () => menu.LoadNextLevel("loca_1"), "next").gameObject;
        // Settings group, inactive at build: the back button, two unlabelled toggle buttons and
        // two volume sliders.
        GameObject setting = Node("CenterAndSetting", panel, false);
        menu.BackBtn = Btn("BackBtn", setting, menu.BackAndPausaBtnClick, "menu_back").gameObject;
        menu.SettingSoundBtn = Btn("SettingSoundBtn", setting, menu.SettinSoundEnableDisable).gameObject;
        menu.SettingMusicBtn = Btn("SettingMusicBtn", setting, menu.SettinMusicEnableDisable).gameObject;
        // Slide drops the slider's float, so VolumeSoundSlider is called with no argument on each
        // change.
        menu.SoundSlider = Slide("SoundSlider", setting, menu.VolumeSoundSlider);
        menu.MusicSlider = Slide("MusicSlider", setting, menu.VolumeMusicSlider);
    }

    /// <summary>A result panel: its title, the kills, deaths and reward, a button to play again and one to the menu.</summary>
    static GameObject Result(GameObject hud, string result, string again, SelectionLvl selection, out Text kills, out Text deaths, out Text reward)
    {
        // With result "Win" this makes an inactive WinPanel, titled by key result_win, with
        // buttons WinAgainBtn and WinMenuBtn; "Lose" gives the matching Lose names.
        GameObject panel = Node(result + "Panel", hud, false);
        Key("Title", panel, "result_" + result.ToLower());
        kills = Label("Kills", panel, string.Empty);
        deaths = Label("Deaths", panel, string.Empty);
        reward = Label("Reward", panel, string.Empty);
        // Both panels' again buttons reload loca_1; only the label key differs, next for Win and
        // again for Lose.
        Btn(result + "AgainBtn", panel, () => selection.LoadLevel("loca_1"), again);
        Btn(result + "MenuBtn", panel, selection.LoadMenu, "menu");
        return panel;
    }

    static void Corners(GameObject panel)
    {
        // Builds Top and Bottom, each with Left and Right, so paths such as Top/Right exist under
        // the panel.
        foreach (string edge in new[] { "Top", "Bottom" })
        {
            GameObject side = Node(edge, panel);
            Node("Left", side);
            Node("Right", side);
        }
    }

    /// <summary>The shop: offers with their marks and prices, the basket with its totals, Buy and Battle.</summary>
    static void Shop(GameController gc, GameObject shop)
    {
        // The shop node itself becomes startPurchasePanel.
        gc.startPurchasePanel = shop;
        gc.timerZ = Label("ShopTimer", shop, string.Empty);
        gc.myMoney = Label("ShopMoney", shop, string.Empty);
        // Offer counts are 4 cars, 2 machine guns, 2 rocket guns and 3 armours. Each call fills
        // GameController's icon, mark and price arrays for one kind through its out parameters.
        Offers(shop, "Car", 4, gc.CarSelected, out gc._machines, out gc._machineSelect, out gc._machinesPrice);
        Offers(shop, "MachineGun", 2, gc.MachineGunSelected, out gc._machineGuns, out gc._machineGunSelect, out gc._machineGunPrice);
        Offers(shop, "RocketGun", 2, gc.RocketGunSelected, out gc._rocketGuns, out gc._rocketGunSelect, out gc._rocketGunPrice);
        Offers(shop, "Armor", 3, gc.ArmorSelected, out gc._armor, out gc._armorSelect, out gc._armorPrice);
        gc.carText = Label("CarText", shop, string.Empty);
        gc.carFinalPrice = Label("CarPrice", shop, string.Empty);
        // The car's remove button sits on the shop itself. Each other kind gets a panel holding
        // its own name, price and remove button.
        gc.removeCarBtn = Btn("RemoveCarBtn", shop, gc.DeleteCar).gameObject;
        gc.MachineGunPanel = Node("MachineGunPanel", shop);
        gc.machineGunText = Label("MachineGunText", gc.MachineGunPanel, string.Empty);
        gc.macnineGunFinalPrice = Label("MachineGunPrice", gc.MachineGunPanel, string.Empty);
        Btn("RemoveMachineGunBtn", gc.MachineGunPanel, gc.DeleteMachineGun);
        gc.RocketGunPanel = Node("RocketGunPanel", shop);
        gc.rocketGunText = Label("RocketGunText", gc.RocketGunPanel, string.Empty);
        gc.rocketGunFinalPrice = Label("RocketGunPrice", gc.RocketGunPanel, string.Empty);
        Btn("RemoveRocketGunBtn", gc.RocketGunPanel, gc.DeleteRocketGun);
        gc.ArmorPanel = Node("ArmorPanel", shop);
        gc.armorText = Label("ArmorText", gc.ArmorPanel, string.Empty);
        gc.armorFinalPrice = Label("ArmorPrice", gc.ArmorPanel, string.Empty);
        Btn("RemoveArmorBtn", gc.ArmorPanel, gc.DeleteArmor);
        // Below the basket come the total, the Buy button wired to BuyBtn, and the Battle button,
        // which gets no listener here.
        gc.allPrice = Label("TotalPrice", shop, string.Empty);
        gc.BuyBtnZakup = Btn("BuyBtn", shop, gc.BuyBtn, "shop_buy");
        gc.BattleBtnZakup = Btn("BattleBtn", shop, null, "shop_battle");
    }

    static void Offers(GameObject shop, string name, int count, UnityAction<int> select, out Image[] icons, out GameObject[] marks, out Text[] prices)
    {
        icons = new Image[count];
        marks = new GameObject[count];
        prices = new Text[count];
        for (int i = 0; i < count; i++)
        {
            // Copies the counter: a lambda capturing i would share the single for-loop variable
            // and see count after the loop, while number is fresh on each pass. For name Car and i
            // = 0, the offer is Car1, its icon sprite is CarIcon1, and a click calls select(1).
            int number = i + 1;
            GameObject offer = Btn(name + number, shop, () => select(number)).gameObject;
            icons[i] = Node("Icon", offer).AddComponent<Image>();
            icons[i].sprite = Art(name + "Icon" + number);
            // Each offer's Select child holds the Selected sprite and is left active at build.
            marks[i] = Node("Select", offer);
            marks[i].AddComponent<Image>().sprite = Art("Selected");
            prices[i] = Label("Price", offer, string.Empty);
        }
    }

    /// <summary>A leaderboard row: four images, then place, name, kills and deaths at children 4 to 7.</summary>
    static GameObject Row(string name)
    {
        GameObject row = EngineHost.Prefab(name);
        // Adding the images before the texts fixes the child order: Background, Frame, Avatar and
        // Line take indices 0 to 3.
        foreach (string part in new[] { "Background", "Frame", "Avatar", "Line" })
        {
            Node(part, row).AddComponent<Image>();
        }
        foreach (string part in new[] { "Place", "Name", "Kills", "Deaths" })
        {
            Label(part, row, string.Empty);
        }
        return row;
    }

    static CarConfiguration Car(int price, int strength, float maxSpeed, float acceleration, float collisionDamage)
    {
        return new CarConfiguration { priceCar = price, strength = strength, maxSpeed = maxSpeed, acceleration = acceleration, collisionDamage = collisionDamage };
    }

    static void Wall(GameObject arena, Vector3 position, Vector3 size)
    {
        GameObject wall = Node("Wall", arena);
        // Set after parenting; with the arena left at the origin, this world position equals the
        // local one. The collider size is the whole box, centred on that point.
        wall.transform.position = position;
        wall.AddComponent<BoxCollider>().size = size;
    }

    static GameObject Spawn(GameObject arena, int number, float x, float z)
    {
        // Named SpawnBot1 to SpawnBot3, all at height 0.
        GameObject spawn = Node("SpawnBot" + number, arena);
        spawn.transform.position = new Vector3(x, 0f, z);
        return spawn;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = EngineHost.Prefab(name);
        effect.AddComponent<ParticleSystem>();
        return effect;
    }

    /// <summary>
    /// A car with its armour, both machine guns (two animated barrels each), both rocket guns and
    /// the 8 bullet points: 0-3 machine-gun barrels, 4-7 rocket tubes with a flame effect.
    /// </summary>
    static GameObject CarPrefab(string name, string tag, CarConfiguration config, GameObject bullet, GameObject rocket, GameObject explosion, GameObject wreck)
    {
        GameObject car = EngineHost.Prefab(name);
        // The tag is Player or Bot, and only Bot also gets the AI controller on top of the car
        // controller.
        car.tag = tag;
        // A 2 × 1.5 × 4 box, reaching from z -2 to 2 around the car's origin.
        car.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
        car.AddComponent<RCC_CarControllerV3>();
        if (tag == "Bot")
        {
            car.AddComponent<RCC_AICarController>();
        }
        MachineParametrs machine = car.AddComponent<MachineParametrs>();
        machine.carParams = config;
        machine.DeadPrefab = explosion;
        machine.prefDeadCar = wreck;
        machine.carBotMat = Node("Body", car).AddComponent<MeshRenderer>();
        // Each renderer in this prefab gets one new Material in a single-slot array.
        machine.carBotMat.materials = new[] { new Material() };
        // The armour and all four gun objects start inactive.
        machine._armor = new Armor { armorObj = Node("Armor", car, false) };
        Weapon weapon = machine._weapon = new Weapon { bulletPref = bullet, rocketPrefab = rocket };
        weapon.machineGun_1 = Node("MachineGun1", car, false);
        weapon.machineGun_2 = Node("MachineGun2", car, false);
        weapon.rocketGun_1 = Node("RocketGun1", car, false);
        weapon.rocketGun_2 = Node("RocketGun2", car, false);
        machine.minigunBotMat = new SkinnedMeshRenderer[4];
        machine.rocketgunBotMat = new MeshRenderer[4];
        Animation[] barrels = new Animation[4];
        for (int i = 0; i < 4; i++)
        {
            // i % 2 + 1 names the barrels 1, 2, 1, 2, and i < 2 puts the first pair under
            // machineGun_1 and the second under machineGun_2; the tubes split the same way. Index
            // 0 and 1 of minigunBotMat and rocketgunBotMat therefore belong to gun 1, and 2 and 3
            // to gun 2.
            GameObject barrel = Node("Barrel" + (i % 2 + 1), i < 2 ? weapon.machineGun_1 : weapon.machineGun_2);
            barrels[i] = barrel.AddComponent<Animation>();
            machine.minigunBotMat[i] = barrel.AddComponent<SkinnedMeshRenderer>();
            machine.minigunBotMat[i].materials = new[] { new Material() };
            machine.rocketgunBotMat[i] = Node("Tube" + (i % 2 + 1), i < 2 ? weapon.rocketGun_1 : weapon.rocketGun_2).AddComponent<MeshRenderer>();
            machine.rocketgunBotMat[i].materials = new[] { new Material() };
        }
        // minigun_11 and minigun_12 are gun 1's barrels, minigun_21 and minigun_22 are gun 2's.
        weapon.minigun_11 = barrels[0];
        weapon.minigun_12 = barrels[1];
        weapon.minigun_21 = barrels[2];
        weapon.minigun_22 = barrels[3];
        weapon.bulletPoints = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject point = Node("Point" + i, car);
            // Even points sit on the left. x is ±0.6 for points 0 to 3 and doubled to ±1.2 for 4
            // to 7, so point 5 sits at x = 1.2. All points sit at height 0.5 and z 2.6, which is
            // 0.6 ahead of the collider's front face at z 2.
            point.transform.localPosition = new Vector3((i % 2 == 0 ? -0.6f : 0.6f) * (i < 4 ? 1f : 2f), 0.5f, 2.6f);
            if (i >= 4)
            {
                // Only rocket points 4 to 7 get a Flame child with a ParticleSystem.
                Node("Flame", point).AddComponent<ParticleSystem>();
            }
            weapon.bulletPoints[i] = point.transform;
        }
        return car;
    }
}
