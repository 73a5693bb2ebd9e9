/*
 * Xunit facts for the battle: each starts a fight through Fight, often with the item names the
 * player takes in, usually settles it with Calm, and drives it with command strings passed to Do,
 * such as mouse, click and wait steps. The outcome is then read from Game, the bots, PlayerPrefs
 * counters and the screen text. Since waits advance play time, every expected count below depends
 * on the exact wait lengths in its sequence.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : Play
{
    [Fact]
    public void PlayerCarGetsTheBoughtItems()
    {
        Fight("MachineGun1", "RocketGun1");
        MachineParametrs player = Game.playerParam;
        // The screen dump line for the health bar is split at ': ' and its second part must read
        // 'slider 100/100', while with no armour bought the armour slider's maximum stays 0.
        Assert.Equal("slider 100/100", string.Join(",", Program.Run("screen").Where(l => l.StartsWith("Hud/Controls/HealthBar"))).Split(": ")[1]);
        Assert.Equal(0f, Game.armorSlide.maxValue);
        // Taking RocketGun1 shows the rocket indicator with a stock of 5.
        Assert.True(Shown("RocketIndicator"));
        Assert.Equal("5", Text("RocketCount"));
        Assert.True(player._weapon.machineGun_1.activeSelf && player._weapon.rocketGun_1.activeSelf);
        Assert.False(player._weapon.machineGun_2.activeSelf || player._armor.armorObj.activeSelf);
        // bulletPoints must hold the firing points in order, with bulletPoint_1 at index 0 and
        // rocketPoint_2 at index 5.
        Assert.Equal(player._weapon.bulletPoints[0], player._weapon.bulletPoint_1);
        Assert.Equal(player._weapon.bulletPoints[5], player._weapon.rocketPoint_2);
    }

    [Fact]
    public void BotsRollTheirItemsAndColours()
    {
        Fight();
        // Colours are compared as printed by ToString, so each bot's material colour must equal
        // one palette entry exactly.
        string[] palette = Game.colorForBots.Select(c => c.ToString()).ToArray();
        foreach (MachineParametrs bot in Bots)
        {
            Assert.Contains(bot.carBotMat.materials[0].color.ToString(), palette);
            // Each shown model must match the rolled type: the armour object is active only when
            // armour was rolled, and likewise for the second machine gun and the first rocket gun.
            Assert.Equal(bot._armor.armT != ArmorType.none, bot._armor.armorObj.activeSelf);
            Assert.Equal(bot._weapon.machineGunType == MachineGunType.machinegun_2, bot._weapon.machineGun_2.activeSelf);
            Assert.Equal(bot._weapon.rocketGunType == RocketGunType.rocketgun_1, bot._weapon.rocketGun_1.activeSelf);
        }
        // Joining the three types gives one key per bot, and more than one distinct key shows the
        // rolls are not all alike.
        Assert.True(Bots.Select(b => b._weapon.machineGunType.ToString() + b._armor.armT + b._weapon.rocketGunType).Distinct().Count() > 1);
    }

    [Fact]
    public void MachineGunFiresAlternatingBarrelsWhileHeld()
    {
        Fight("MachineGun1");
        Calm();
        // Holding for 1.25 s must bring the counter to 5; after release and 1 s more it reads 6,
        // so one more count lands after the button comes up.
        Do("mouse 0 down", "wait 1.25");
        Assert.Equal(5, PlayerPrefs.GetInt("shooting_machinegun_5000"));
        Assert.True(Game.playerParam._weapon.minigun_11.isPlaying);
        Assert.True(Sounding("shot1") || Sounding("shot2"));
        Do("mouse 0 up", "wait 1");
        Assert.Equal(6, PlayerPrefs.GetInt("shooting_machinegun_5000"));
        Assert.False(Game.playerParam._weapon.minigun_11.isPlaying);
        // A 0.1 s tap, a 0.05 s gap and a 1 s hold together add 5 more, reaching 11.
        Do("mouse 0 down", "wait 0.1", "mouse 0 up", "wait 0.05", "mouse 0 down", "wait 1", "mouse 0 up", "wait 1");
        Assert.Equal(11, PlayerPrefs.GetInt("shooting_machinegun_5000"));
    }

    [Fact]
    public void RocketsUseTheStockAndTheButtonRefills()
    {
        Fight("RocketGun1");
        Calm();
        // Two right-button presses 0.2 s apart launch only once, so the stock goes from 5 to 4,
        // the launch counter reads 1 and the button is off while reloading.
        Do("mouse 1 down", "wait 0.1", "mouse 1 up", "wait 0.1", "mouse 1 down", "wait 0.1");
        Assert.Equal("4", Text("RocketCount"));
        Assert.Equal("button off", Program.Run("screen").First(l => l.StartsWith("Hud/Controls/RocketBtn")).Split(", ")[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("shooting_missicles_launched_350"));
        // Four clicks 1.8 s apart each launch one rocket, spending the stock from 4 to 0, and a
        // click at 0 leaves the button not interactable.
        Do("wait 1.8", "click RocketBtn", "wait 1.8", "click RocketBtn", "wait 1.8", "click RocketBtn", "wait 1.8", "click RocketBtn", "wait 1.8");
        Assert.Equal("0", Text("RocketCount"));
        Do("click RocketBtn");
        Assert.False(One<Button>("RocketBtn").interactable);
    }

    /// <summary>
    /// The only bot left, standing still and unarmed the given distance ahead of the player, without
    /// armour; shots already fired are taken away.
    /// </summary>
    static MachineParametrs Target(float distance, int index = 0)
    {
        MachineParametrs bot = Bots[index];
        Calm();
        bot.gameObject.SetActive(true);
        // Facing along +x puts the bot side-on across the player's line of fire, the given
        // distance ahead on z.
        Park(bot, new Vector3(0f, 0f, distance), new Vector3(1f, 0f, 0f));
        bot._armor.armT = ArmorType.none;
        bot._weapon.machineGunType = MachineGunType.none;
        // Bullets are destroyed through transform.root so the whole projectile object goes, not
        // only the part carrying the Bullet component.
        foreach (Bullet shot in Object.FindObjectsOfType<Bullet>())
        {
            Object.Destroy(shot.transform.root.gameObject);
        }
        foreach (Rocket shot in Object.FindObjectsOfType<Rocket>())
        {
            Object.Destroy(shot.gameObject);
        }
        return bot;
    }

    [Fact]
    public void RocketHitsTheCarAheadWithSplashDamage()
    {
        Fight("RocketGun1");
        MachineParametrs bot = Target(15f);
        MachineParametrs near = Bots[1];
        // A second bot 8 units to the side of the target must come out unhurt, while the target's
        // loss must lie between 10 and 30.
        Park(near, new Vector3(8f, 0f, 15f), new Vector3(1f, 0f, 0f));
        Do("mouse 1 down", "wait 1");
        Assert.InRange(bot.carParams.strength - bot.strengthMy, 10, 30);
        Assert.Equal(near.carParams.strength, near.strengthMy);
        // No rocket clone may remain after the hit.
        Assert.Empty(Program.Find<Rocket>("Rocket(Clone)"));
    }

    [Fact]
    public void RocketTurnsToACarAheadWhenTheFirstGuessIsBehind()
    {
        Fight("RocketGun1");
        MachineParametrs ahead = Target(20f, 1);
        // The target is moved 6 units off the firing line and the other machine is parked at z =
        // -10, behind the player; the rocket must still damage the one ahead.
        ahead.transform.position = new Vector3(6f, 0f, 20f);
        Park(Game.allMachines.First(m => m != Game.playerParam), new Vector3(0f, 0f, -10f), new Vector3(1f, 0f, 0f));
        Do("mouse 1 down", "wait 1");
        Assert.True(ahead.strengthMy < ahead.carParams.strength);
    }

    [Fact]
    public void AClickWhoseHandlerThrowsIsLoggedAndPlayGoesOn()
    {
        Fight("MachineGun1");
        Calm();
        // With only the machine gun taken, clicking the rocket button throws inside its handler;
        // exactly one log line starting with 'Error: ' must appear and play must go on.
        Do("click RocketBtn", "wait 1");
        Assert.StartsWith("Error: ", Log.Single());
    }

    [Fact]
    public void BulletHitDealsDamageByArmourWithSound()
    {
        Fight("MachineGun1");
        MachineParametrs bot = Target(12f);
        // A 0.25 s hold must land exactly two bullets of 15 damage each on the unarmoured target,
        // so strength drops by 30.
        Do("mouse 0 down", "wait 0.25", "mouse 0 up", "wait 0.5");
        Assert.Equal(bot.carParams.strength - 2 * 15, bot.strengthMy);
        Assert.True(Sounding("hit_body"));
        Assert.Empty(Program.Find<Transform>("Bullet(Clone)"));
    }

    [Fact]
    public void DamageGoesToArmourFirstThenHealthAndAKillIsCounted()
    {
        Fight();
        MachineParametrs bot = Bots[0], player = Game.playerParam;
        // With 120 armour, hits of 100 and 50 leave health full and strip the armour, so the 30
        // past the armour does not reach health.
        bot._armor.armT = ArmorType.armor_low;
        bot._armor.strengthArmor = 120;
        bot.Weakening(100, player, Game.bulletIcon);
        bot.Weakening(50, player, Game.bulletIcon);
        Assert.Equal(bot.carParams.strength, bot.strengthMy);
        Assert.Equal(ArmorType.none, bot._armor.armT);
        // The 1000 hit kills, and the later 10 on a dead bot must not add a second kill or death.
        bot.Weakening(1000, player, Game.bulletIcon);
        bot.Weakening(10, player, Game.bulletIcon);
        Assert.Equal(1, player.countWins);
        Assert.Equal(1, bot.countDeaths);
        Assert.Equal(new[] { "Player", bot.nickName }, new[] { Text("Killer"), Text("Dead") });
        // Kill counters are kept in PlayerPrefs and each reads 1 after the single kill.
        Assert.Equal(1, PlayerPrefs.GetInt("kill_enemy_50"));
        Assert.Equal(1, PlayerPrefs.GetInt("first_victory_1"));
    }

    [Fact]
    public void RammingDamagesByBothSpeeds()
    {
        Fight();
        // Target places the bot, then Park is called again to turn it toward the player, 4.3 units
        // ahead.
        MachineParametrs player = Game.playerParam, bot = Target(4.3f);
        Park(bot, new Vector3(0f, 0f, 4.3f), new Vector3(0f, 0f, -1f));
        // maxSpeed is divided by 3.6 to turn km/h into m/s, so the bot drives at full speed into
        // the player.
        bot.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, -bot.carParams.maxSpeed / 3.6f);
        Do("wait 0.05");
        // Each side's collision damage is rounded, then halved with integer division: for damages
        // 25 and 40 the player loses 12 + 20 = 32, while the bot loses nothing.
        int expected = Mathf.RoundToInt(player.carParams.collisionDamage) / 2 + Mathf.RoundToInt(bot.carParams.collisionDamage) / 2;
        Assert.Equal(player.carParams.strength - expected, player.strengthMy);
        Assert.Equal(bot.carParams.strength, bot.strengthMy);
    }

    [Fact]
    public void BotFiresOnlyWhileACarIsAhead()
    {
        Fight();
        MachineParametrs bot = Bots.First(b => b._weapon.machineGunType != MachineGunType.none);
        Calm();
        bot.gameObject.SetActive(true);
        // Parked 30 units ahead and facing the player, the armed bot must be shooting within 0.1
        // s, and once turned to face up it must stop.
        Park(bot, new Vector3(0f, 0f, 30f), new Vector3(0f, 0f, -1f));
        Do("wait 0.1");
        Assert.True(bot._weapon.shooting);
        bot.transform.rotation = Quaternion.LookRotation(Vector3.up);
        Do("wait 0.1");
        Assert.False(bot._weapon.shooting);
        Park(bot, new Vector3(0f, 0f, 30f), new Vector3(0f, 0f, -1f));
        Do("wait 0.1");
        // After the kill, 3.6 s covers the 0.6 s until the wreck plus 3 s until respawn, as in the
        // next fact, and the bot must then hurt the player again within 0.5 s.
        bot._armor.armT = ArmorType.none;
        bot.Weakening(1000, Game.playerParam, Game.bulletIcon);
        Do("wait 3.6");
        Park(bot, new Vector3(0f, 0f, 30f), new Vector3(0f, 0f, -1f));
        int health = Game.playerParam.strengthMy;
        Do("wait 0.5");
        Assert.True(Game.playerParam.strengthMy < health);
    }

    [Fact]
    public void DeadBotLeavesAWreckAndRespawnsWithItsItems()
    {
        Fight();
        MachineParametrs bot = Bots.First(b => b._weapon.rocketGunType != RocketGunType.none);
        Calm();
        bot.gameObject.SetActive(true);
        string items = bot._weapon.machineGunType + " " + bot._weapon.rocketGunType + " " + bot._armor.armT;
        RCC_CarControllerV3 engine = bot.GetComponent<RCC_CarControllerV3>();
        float[] tuning = { engine.engineTorque, engine.maxEngineRPM };
        // Parked 90 units ahead with no chase target, so it stays put while dying.
        Park(bot, new Vector3(0f, 0f, 90f), Vector3.forward);
        bot.GetComponent<RCC_AICarController>().targetChase = null;
        bot._armor.armT = ArmorType.none;
        bot.Weakening(1000, Game.playerParam, Game.bulletIcon);
        Do("wait 0.6");
        Assert.False(bot.gameObject.activeSelf);
        Assert.True(Shown("Wreck(Clone)"));
        // 3 s after the wreck appears, the bot must be back at one of the SpawnBots positions with
        // full health and its old items.
        Do("wait 3");
        Assert.True(bot.gameObject.activeSelf);
        Assert.False(Shown("Wreck(Clone)"));
        Assert.Contains(bot.transform.position.ToString(), Game.SpawnBots.Select(s => s.transform.position.ToString()));
        Assert.Equal(bot.carParams.strength, bot.strengthMy);
        Assert.Equal(items, bot._weapon.machineGunType + " " + bot._weapon.rocketGunType + " " + bot._armor.armT);
        Assert.NotNull(bot.GetComponent<RCC_AICarController>().targetChase);
        Assert.NotNull(bot._weapon.rocketEffect_1);
        // Engine torque and max RPM must match their values from before death.
        Assert.Equal(tuning, new[] { engine.engineTorque, engine.maxEngineRPM });
    }

    [Fact]
    public void DeadPlayerSeesTheBoardThenTheShopWithKillBonusAndRespawns()
    {
        Fight("RocketGun1");
        Calm();
        MachineParametrs old = Game.playerParam;
        // The player has two kills before dying; the shop then shows 1400 money, and the new car
        // must carry the 2 kills plus 1 death.
        old.countWins = 2;
        // One launch before death, then one by mouse and one by click after respawn, bring the
        // counter to 3, so it spans the respawn.
        Do("click RocketBtn");
        old.Weakening(1000, Bots[0], Game.bulletIcon);
        Do("wait 0.6");
        Assert.False(old.gameObject.activeSelf);
        Assert.True(Shown("Leaderboard"));
        Do("wait 3");
        Assert.True(Shown("Shop"));
        Assert.Equal("1400", Text("ShopMoney"));
        Do("click RocketGun1", "click BuyBtn", "click BattleBtn", "wait 0.1");
        // A destroyed UnityEngine.Object compares as false, so the old car must be gone and
        // replaced, leaving 4 machines.
        Assert.False(old);
        Assert.Equal(new[] { 2, 1 }, new[] { Game.playerParam.countWins, Game.playerParam.countDeaths });
        Assert.Contains(Game.playerParam, Game.allMachines);
        Assert.Equal(4, Game.allMachines.Count);
        Do("wait 1.8", "mouse 1 down", "wait 0.1", "mouse 1 up");
        // The new car's stock starts full again, so one launch leaves 4.
        Assert.Equal("4", Text("RocketCount"));
        Do("wait 1.8", "click RocketBtn");
        Assert.Equal(3, PlayerPrefs.GetInt("shooting_missicles_launched_350"));
        Assert.Empty(Log);
    }
}
