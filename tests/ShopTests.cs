/*
 * Drives the battle scene's shop through the host's click and wait commands, then reads back its
 * texts, its panels and the match it starts. The numbers trace one price list: 1000 to start, with
 * car 1 at 200 in the basket by default, machine gun 1 at 350 and rocket gun 1 at 400. Because the
 * basket may not pass the money, this list shows which clicks are refused.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play
{
    [Fact]
    public void ShopOpensWithStartMoneyCarOneAndRealTimeCountdown()
    {
        Battle();
        Assert.Equal("1000", Text("ShopMoney"));
        Assert.Equal("Car: 1", Text("CarText"));
        Assert.Equal("200", Text("TotalPrice"));
        Assert.Equal(new[] { "Car1" }, Program.Find<Transform>("Select").Select(s => s.parent.name));
        Assert.False(Shown("MachineGunPanel") || Shown("RocketGunPanel") || Shown("ArmorPanel"));
        // The game is paused while the shop is open, yet three seconds of waits bring the
        // countdown to 7, so the countdown runs on real time.
        Assert.True(Time.timeScale < 1e-6f);
        Do("wait 3");
        Assert.Equal("7", Text("ShopTimer"));
    }

    [Fact]
    public void ChoicesFollowTheAffordabilityRuleAndDeleteButtons()
    {
        Battle();
        // Car 4 brings the total to 800. Machine gun 1 at 350 would make 1150, so it is refused
        // and its panel stays hidden.
        Do("click Car4", "click MachineGun1");
        Assert.Equal("800", Text("TotalPrice"));
        Assert.False(Shown("MachineGunPanel"));
        // Removing the car falls back to car 1, so the total is 200 + 350 + 400 = 950.
        Do("click RemoveCarBtn", "click MachineGun1", "click RocketGun1");
        Assert.Equal("Car: 1", Text("CarText"));
        Assert.Equal("Machine gun: 1", Text("MachineGunText"));
        Assert.Equal("950", Text("TotalPrice"));
        // With only 50 left, armour 1 is refused. After the rocket gun is removed the total is
        // 550. Armour 2 still does not fit, while armour 1 does, which gives 900.
        Do("click Armor1", "click RemoveRocketGunBtn", "click Armor2");
        Assert.False(Shown("ArmorPanel"));
        Do("click Armor1");
        Assert.Equal("Armour: 1", Text("ArmorText"));
        Assert.Equal("900", Text("TotalPrice"));
        Do("click RemoveMachineGunBtn", "click RemoveArmorBtn");
        Assert.Equal("200", Text("TotalPrice"));
    }

    [Fact]
    public void BuyChargesTheBasket()
    {
        Battle();
        // Buying charges 200 + 350 = 550 and empties the basket.
        Do("click MachineGun1", "click BuyBtn");
        Assert.Equal("450", Text("ShopMoney"));
        Assert.Equal("0", Text("TotalPrice"));
    }

    [Fact]
    public void BattleButtonStartsTheMatchWithTheBoughtCar()
    {
        Battle();
        Do("click Car2", "click BattleBtn");
        Assert.False(Shown("Shop"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("PlayerCar2(Clone)", Game.curCarPlayer.name);
        Assert.Equal(3, Bots.Length);
        Assert.Subset(new[] { "Viper", "Hammer", "Blaze", "Ghost" }.ToHashSet(), Bots.Select(b => b.nickName).ToHashSet());
        foreach (MachineParametrs bot in Bots)
        {
            // Each bot's chase target is the nearest other machine, the player's car included.
            Transform nearest = Game.allMachines.Where(m => m != bot).OrderBy(m => Vector3.Distance(m.transform.position, bot.transform.position)).First().transform;
            Assert.Equal(nearest, bot.GetComponent<RCC_AICarController>().targetChase);
        }
        Do("wait 2.1");
        Assert.Equal("1:58", Text("MatchTime"));
    }

    [Fact]
    public void CountdownEndBuysAndStartsTheMatchOnce()
    {
        Battle();
        // Ten and a half seconds passes the countdown, which buys the basket and starts the match
        // with the player and three bots. After a reload, pressing Battle first must not start a
        // second match when the countdown runs out.
        Do("click MachineGun1", "wait 10.5");
        Assert.Equal(4, Game.allMachines.Count);
        Assert.Equal(MachineGunType.machinegun_1, Game.playerParam._weapon.machineGunType);
        Assert.Equal("450", Game.myMoney.text);
        Battle();
        Do("click BattleBtn", "wait 10.5");
        Assert.Equal(4, Game.allMachines.Count);
    }
}
