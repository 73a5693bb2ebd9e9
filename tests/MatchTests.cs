/*
 * Xunit facts for the end of a match, the leaderboard, the kill feed and the exit and
 * level-loading paths. Each one runs a fight, and long waits carry the match clock past its end so
 * the rewards and panels appear.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : Play
{
    [Fact]
    public void MatchEndRewardsFirstPlaceAndShowsTheBoardThenTheWinPanel()
    {
        PlayerPrefs.SetInt("MyMoney", 50);
        Fight();
        Calm();
        Game.playerParam.countWins = 3;
        // 124.5 s runs the match to its end: first place adds 100 to the saved 50, and the 3 kills
        // are saved.
        Do("wait 124.5");
        Assert.Equal(150, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal(3, PlayerPrefs.GetInt("countKills"));
        Assert.True(Shown("Leaderboard") && Sounding("win"));
        // 7 s later the board gives way to the win panel, showing kills, deaths and reward.
        Do("wait 7");
        Assert.True(Shown("WinPanel"));
        Assert.Equal(new[] { "3", "0", "100" }, new[] { Text("Kills"), Text("Deaths"), Text("Reward") });
        Assert.False(Shown("Leaderboard"));
    }

    [Fact]
    public void MatchEndBelowFirstPlaceLoses()
    {
        // Scene index 2 is loaded directly and BattleBtn starts the fight; one bot kill puts the
        // player below first place, which is worth 30.
        EngineHost.Load(2);
        Do("wait 0.1", "click BattleBtn", "wait 0.1");
        Calm();
        Bots[0].countWins = 1;
        Do("wait 124.5");
        Assert.Equal(30, PlayerPrefs.GetInt("MyMoney"));
        Assert.True(Sounding("lose"));
        Do("wait 7");
        Assert.True(Shown("LosePanel"));
    }

    [Fact]
    public void LeaderboardOrdersByKillsThenFewerDeathsAndScrollsToThePlayer()
    {
        Fight();
        Calm();
        MachineParametrs[] bots = Bots;
        // Bots 0 and 1 tie on 2 kills and bot 1's extra death puts it second, so the player on 1
        // kill is third and bot 2 fourth.
        bots[0].countWins = 2;
        bots[1].countWins = 2;
        bots[1].countDeaths = 1;
        Game.playerParam.countWins = 1;
        Game.leaderboardPanel.SetActive(true);
        Do("wait 0.1");
        Assert.Equal(new[] { bots[0].nickName, bots[1].nickName, "Player", bots[2].nickName }, Program.Find<Text>("Name").Select(t => t.text));
        Assert.Equal(new[] { "1", "2", "3", "4" }, Program.Find<Text>("Place").Select(t => t.text));
        Assert.Equal(3, Game.playerParam.finishPos);
        // With four rows, the player in third place gives a scroll position of 0.25.
        Assert.Equal(0.25f, Game.leaderboardPanel.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition, 3);
    }

    [Fact]
    public void KillFeedEntryGoesAfterThreeSeconds()
    {
        Fight();
        Calm();
        Game.CreateKilledInfo("Viper", "Player", Game.rocketIcon);
        Assert.Equal("Viper", Text("Killer"));
        Assert.Equal("RocketIcon", Sprite("Icon"));
        // The kill row is removed after 3 s.
        Do("wait 3.1");
        Assert.False(Shown("KillRow(Clone)"));
    }

    [Fact]
    public void EscapeOpensAndClosesTheExitPanel()
    {
        Battle();
        // Two Escapes before the battle starts leave the cursor visible and the controls hidden.
        Do("key Escape", "wait 0.1", "key Escape", "wait 0.1");
        Assert.True(Cursor.visible);
        Assert.False(Shown("Controls"));
        Do("click BattleBtn", "wait 0.1");
        Calm();
        Do("key Escape", "wait 0.1");
        Assert.True(Shown("ExitPanel") && Cursor.visible);
        Assert.False(Shown("Controls"));
        // In battle, Escape opens the exit panel without moving the pause menu out of Normal.
        Assert.Equal(UIGameMenu.UIGameMenuState.Normal, UIGameMenu.Instance.State);
        Do("click NoBtn");
        Assert.False(Shown("ExitPanel"));
        Assert.Equal(1f, Time.timeScale);
        // Escape twice opens the panel and closes it again.
        Do("key Escape", "wait 0.1", "key Escape", "wait 0.1");
        Assert.False(Shown("ExitPanel"));
        Do("key Escape", "wait 0.1", "click YesBtn", "wait 1.2");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuButtonAndLevelSelectionLoadThroughTheLoadingScreen()
    {
        Battle();
        Do("click MenuButton", "wait 0.5");
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.StartsWith("Loading: ", Text("LoadText"));
        Do("wait 0.8");
        Assert.Equal("menu", Application.loadedLevelName);
        Battle();
        UIMenu.NextLevel = -1;
        Assert.Equal(-1, UIMenu.NextLevel);
        // Loading by name also passes through the loading scene.
        SelectionLvl.Instance.LoadLevel("loca_1");
        Do("wait 0.1");
        Assert.Equal("loading", Application.loadedLevelName);
        Do("wait 1.2");
        Assert.Equal("loca_1", Application.loadedLevelName);
    }
}
