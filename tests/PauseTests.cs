/*
 * Xunit facts for the in-battle pause menu: pausing by button or Escape, the pause settings panel,
 * win and loss states, the restart and level buttons, and the pause forced by an application
 * pause. The outcome is read from State, Time.timeScale and the visible buttons. EscapePauses has
 * to be called before Fight so that its hook runs when the scene is built.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseTests : Play
{
    static UIGameMenu.UIGameMenuState State
    {
        get { return UIGameMenu.Instance.State; }
    }

    /// <summary>A level whose pause menu takes Escape itself; the battle scene leaves Escape to GameController.</summary>
    static void EscapePauses()
    {
        Scenes.Built = scene => Object.FindObjectsOfType<UIGameMenu>().ToList().ForEach(m => m.UseKeyboardEvents = true);
    }

    [Fact]
    public void PauseButtonAndEscapePauseAndResume()
    {
        EscapePauses();
        Fight();
        Calm();
        Do("click PausaBtn");
        // Pausing stops time at timeScale 0 and swaps the pause button sprite to Resume.
        Assert.Equal(UIGameMenu.UIGameMenuState.Pause, State);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("RestartBtn"));
        Assert.Equal("Resume", Sprite("PausaBtn"));
        Do("click PausaBtn");
        Assert.Equal(1f, Time.timeScale);
        Do("key Escape", "wait 0.1");
        Assert.Equal(UIGameMenu.UIGameMenuState.Pause, State);
        Do("key Escape", "wait 0.1");
        Assert.Equal(UIGameMenu.UIGameMenuState.Normal, State);
        Assert.False(Shown("RestartBtn"));
    }

    [Fact]
    public void PauseWithSettingsPanelShowsSlidersAndToggles()
    {
        // Scenes.PauseSettings is set before Fight so the pause menu comes with the settings
        // panel.
        Scenes.PauseSettings = true;
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        Fight();
        Calm();
        Do("click PausaBtn");
        Assert.Equal(0.5f, One<Slider>("MusicSlider").value);
        Do("click SettingMusicBtn");
        // Here the music toggle restores the earlier 0.5, unlike the main menu toggle, while a
        // sound volume moved to 0 by slider comes back as 1.
        Assert.Equal(0f, UserSettings.MusicVolume);
        Assert.Equal("MusicOff", Sprite("SettingMusicBtn"));
        Do("click SettingMusicBtn", "slider SoundSlider 0");
        Assert.Equal(0.5f, UserSettings.MusicVolume);
        Assert.False(UserSettings.SoundEnabled);
        Do("click SettingSoundBtn");
        Assert.Equal(1f, UserSettings.SoundVolume);
        Do("click BackBtn");
        Assert.False(Shown("CenterAndSetting"));
    }

    [Fact]
    public void WinAndLossShowTheirTextAndEscapeGoesToTheMenu()
    {
        EscapePauses();
        Fight();
        Calm();
        UIGameMenu.Instance.OnWon();
        Assert.Equal("[You won]", Text("LossWinText"));
        // Winning slows time to half speed.
        Assert.Equal(0.5f, Time.timeScale);
        UIGameMenu.Instance.OnLost();
        Assert.Equal("[Game Over]", Text("LossWinText"));
        Do("key Escape", "wait 1.5");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void RestartReloadsOrRaisesTheRestartEvent()
    {
        Fight();
        Do("click PausaBtn", "click RestartBtn", "wait 1.2");
        Assert.Equal("loca_1", Application.loadedLevelName);
        Assert.Equal(UIGameMenu.UIGameMenuState.Normal, State);
        UIGameMenu.Instance.RestartGameEvent = true;
        // With RestartGameEvent set and no subscriber the click logs an error, and with one
        // subscriber the event is raised exactly once.
        UIGameMenu.Instance.RestartBtnClick();
        Assert.StartsWith("Error: ", Log[Log.Count - 1]);
        int raised = 0;
        UIGameMenu.RestartLvl restart = () => raised++;
        UIGameMenu.RestartEvent += restart;
        UIGameMenu.Instance.RestartBtnClick();
        UIGameMenu.RestartEvent -= restart;
        Assert.Equal(1, raised);
        Do("click PausaBtn", "click NextLvlBtn", "wait 0.1");
        Assert.Equal("loading", Application.loadedLevelName);
        Do("wait 1.2", "click PausaBtn", "click MenuBtn", "wait 1.2");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void ApplicationPauseForcesAPauseAgainAfterTheWindow()
    {
        Fight();
        Calm();
        Do("apppause true");
        Assert.Equal(UIGameMenu.UIGameMenuState.Pause, State);
        // After resuming, a second application pause 2 s later pauses again.
        Do("click PausaBtn", "wait 2", "apppause true");
        Assert.Equal(UIGameMenu.UIGameMenuState.Pause, State);
        UIGameMenu.Instance.OnLost();
        // Once the game is lost, an application pause leaves the state at Loss and the level in
        // place.
        Do("wait 4", "apppause true", "wait 1.5");
        Assert.Equal(UIGameMenu.UIGameMenuState.Loss, State);
        Assert.Equal("loca_1", Application.loadedLevelName);
    }
}
