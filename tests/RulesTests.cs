/*
 * Checks the game's rules with few or no scenes: XML node paths and lists, score ordering, stats
 * set from saved ids, bot item rolls, armour wear, saved user settings and their events, the
 * string table, achievement progress and the menu spinner. Most tests build objects directly and
 * call their methods. Only the spinner test loads the menu and advances frames through the host's
 * commands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : Play
{
    [Fact]
    public void XmlNodesAreFoundByPathAndListsPopAndPush()
    {
        XMLNode first = new XMLNode { ["name"] = "tank" };
        XMLNode second = new XMLNode { ["name"] = "jeep" };
        XMLNodeList items = new XMLNodeList();
        // Push returns the list's new count, so the first push gives 1 and the second gives 2.
        Assert.Equal(1, items.Push(first));
        Assert.Equal(2, items.Push(second));
        XMLNode root = new XMLNode { ["items"] = items, ["title"] = "garage" };
        Assert.Same(items, root.GetNodeList("items"));
        // Paths join keys and list indexes with '>'. So "items>1>name" goes from the root's items
        // list to its second node, then to that node's name. A missing key anywhere along the path
        // gives null rather than an error.
        Assert.Same(second, root.GetNode("items>1"));
        Assert.Equal("jeep", root.GetValue("items>1>name"));
        Assert.Equal("garage", root.GetValue("title"));
        Assert.Null(root.GetValue("items>0>colour"));
        Assert.Null(root.GetNode("missing>0"));
        // Pop takes the last pushed node, which leaves only the first in the list.
        Assert.Same(second, items.Pop());
        Assert.Equal(new object[] { first }, items.ToArray());
    }

    [Fact]
    public void ScoresRankByKillsThenFewerDeaths()
    {
        ScorePanel.Score a = new ScorePanel.Score { Kills = 2, Deaths = 3 };
        ScorePanel.Score b = new ScorePanel.Score { Kills = 2, Deaths = 1 };
        ScorePanel.Score c = new ScorePanel.Score { Kills = 5, Deaths = 9 };
        ScorePanel.Score d = new ScorePanel.Score { Kills = 0, Deaths = 0 };
        // Kills decide first, so c with 5 ranks highest. a and b tie on 2 kills, and b's single
        // death puts it above a's three. d, with no kills, comes last.
        Assert.Equal(new[] { c, b, a, d }, new[] { a, b, c, d }.OrderByDescending(s => s));
        // Equal kills and equal deaths compare as 0.
        Assert.Equal(0, a.CompareTo(new ScorePanel.Score { Kills = 2, Deaths = 3 }));
    }

    [Fact]
    public void WeaponAndArmourStatsFollowTheSavedIds()
    {
        // The stats come from these saved ids: machine gun 2, rocket gun 1 and armour 2. The test
        // expects them to give mid armour of strength 180 and a stock of 5 missiles.
        PlayerPrefs.SetInt("idMachineGun", 2);
        PlayerPrefs.SetInt("idRocketGun", 1);
        PlayerPrefs.SetInt("idArm", 2);
        Weapon weapon = new Weapon();
        weapon.InitPlayer();
        Assert.Equal(new[] { 18, 16, 13, 10, 50, 25 }, new[] { weapon.damage_0_MiniGun, weapon.damage_1_MiniGun, weapon.damage_2_MiniGun, weapon.damage_3_MiniGun, weapon.damage_0_RocketGun, weapon.damage_3_RocketGun });
        Assert.Equal(5, weapon.missileStock);
        Armor armor = new Armor();
        armor.InitPlayer();
        Assert.Equal(ArmorType.armor_mid, armor.armT);
        Assert.Equal(180, armor.strengthArmor);
        // With rocket gun id 0 saved, a second InitPlayer on the same object replaces the stock
        // with the very large value asserted below.
        PlayerPrefs.SetInt("idRocketGun", 0);
        weapon.InitPlayer();
        Assert.Equal(10000000, weapon.missileStock);
    }

    [Fact]
    public void BotItemsAreRolledOnce()
    {
        Weapon weapon = new Weapon();
        Armor armor = new Armor();
        HashSet<string> rolls = new HashSet<string>();
        // Twenty calls on the same two objects must all leave one combination of machine gun,
        // rocket gun and armour. So later InitBot calls keep the first roll.
        for (int i = 0; i < 20; i++)
        {
            weapon.InitBot();
            armor.InitBot();
            rolls.Add(weapon.machineGunType + " " + weapon.rocketGunType + " " + armor.armT);
        }
        Assert.Single(rolls);
    }

    [Fact]
    public void ArmourAbsorbsHitsThenBreaks()
    {
        GameObject plate = new GameObject("Plate");
        GameObject car = new GameObject("Car") { tag = "Bot" };
        Armor armor = new Armor { armT = ArmorType.armor_low, strengthArmor = 120, armorObj = plate };
        // 120 minus 100 leaves 20, and the plate stays active. The next hit of 20 reaches exactly
        // 0, which clears the armour type and hides the plate.
        armor.WeakeningArmor(100, car);
        Assert.Equal(20, armor.strengthArmor);
        Assert.True(plate.activeSelf);
        armor.WeakeningArmor(20, car);
        Assert.Equal(0, armor.strengthArmor);
        Assert.Equal(ArmorType.none, armor.armT);
        Assert.False(plate.activeSelf);
    }

    [Fact]
    public void UserSettingsAreSavedAndMusicChangesAnnounced()
    {
        List<string> raised = new List<string>();
        // These handlers sit on static events. The base constructor restores the game's static
        // fields before each test, so the handlers do not reach later tests.
        UserSettings.MusicChanged += () => raised.Add("music");
        UserSettings.MusicVolumeChanged += () => raised.Add("volume");
        UserSettings.ReadPrefs();
        Assert.True(UserSettings.SoundEnabled && UserSettings.MusicEnabled);
        Assert.Equal(1f, UserSettings.MusicVolume);
        // Only the music setters raise events: turning music off and changing its volume give the
        // two entries, while the sound setters add none.
        UserSettings.SetMusicEnabled(false);
        UserSettings.SetMusicVolume(0.25f);
        UserSettings.SetSoundEnabled(false);
        UserSettings.SetSoundVolume(0.5f);
        Assert.Equal(new[] { "music", "volume" }, raised);
        // Reading the prefs again must give back the saved values, including music turned on just
        // before and the earlier volumes.
        UserSettings.SetMusicEnabled(true);
        UserSettings.ReadPrefs();
        Assert.True(UserSettings.MusicEnabled);
        Assert.False(UserSettings.SoundEnabled);
        Assert.Equal(0.25f, UserSettings.MusicVolume);
        Assert.Equal(0.5f, UserSettings.SoundVolume);
    }

    [Fact]
    public void StringTableTranslatesAndGivesBackAMissingKey()
    {
        Localizator.Init();
        Assert.True(Localizator.isInited);
        Assert.Equal(SystemLanguage.English, Localizator.defaultLanguage);
        // GetString looks up by key and Localize looks up by source text. A key with no entry
        // comes back unchanged.
        Assert.Equal("Machine gun", Localizator.GetString("re13"));
        Assert.Equal("Armour", Localizator.Localize("Броня"));
        Assert.Equal("no_such_key", Localizator.GetString("no_such_key"));
    }

    [Fact]
    public void AchievementProgressStopsAtItsGoal()
    {
        AchievmentController achievements = new GameObject("Achievements").AddComponent<AchievmentController>();
        Assert.Equal(5, achievements.item.Length);
        // Two calls of 3 would total 6, yet the saved progress is 4, so progress is capped at the
        // goal. first_victory_1 reaches its goal of 1 in one call.
        achievements.item[(int)EAchievementId.drive_cars_4].SetValue(3);
        achievements.item[(int)EAchievementId.drive_cars_4].SetValue(3);
        achievements.item[(int)EAchievementId.first_victory_1].SetValue(1);
        Assert.Equal(4, PlayerPrefs.GetInt("drive_cars_4"));
        Assert.Equal(1, PlayerPrefs.GetInt("first_victory_1"));
    }

    [Fact]
    public void RotateIndicatorTurnsAtItsSpeed()
    {
        Menu();
        Transform spinner = One<RectTransform>("Spinner");
        // Half a second of frames should turn the spinner so that its right axis points down,
        // checked to one decimal place.
        Do("wait 0.5");
        Vector3 right = spinner.rotation * new Vector3(1f, 0f, 0f);
        Assert.Equal(-1f, right.y, 1);
    }
}
