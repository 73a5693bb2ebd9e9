/*
 * Xunit facts for the main menu: saved PlayerPrefs values are set before Menu opens the scene,
 * then clicks and slider moves through Do change the sound and music settings, the car colour and
 * the scene. The results are read back from PlayerPrefs, UserSettings and button sprites. The
 * menu's toggles and the settings panel's mute buttons follow different rules for restoring
 * volume.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuOpensWithStringsAndSavedToggles()
    {
        PlayerPrefs.SetInt("SoundEnabled", 0);
        Menu();
        Assert.Equal(UIMenu.UIMenuState.Normal, UIMenu.Instance.State);
        Assert.True(Localizator.isInited);
        Assert.False(Shown("Settings"));
        // SoundEnabled 0 shows the sound button off, while music, with no saved key, shows on.
        Assert.Equal("SoundOff", UIMenu.Instance.MenuSoundBtn.GetComponent<Image>().sprite.name);
        Assert.Equal("MusicOn", UIMenu.Instance.MenuMusicBtn.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SettingsPanelShowsSavedVolumesAndGoesBack()
    {
        PlayerPrefs.SetFloat("SoundVolume", 0.5f);
        // A saved music volume of 0 counts as music off.
        PlayerPrefs.SetFloat("MusicVolume", 0f);
        Menu();
        Do("click SettingBtn");
        Assert.True(Shown("Settings"));
        Assert.False(Shown("PlayBtn"));
        Assert.Equal(0.5f, One<Slider>("SoundSlider").value);
        Assert.False(UserSettings.MusicEnabled);
        Assert.Equal("MusicOff", Sprite("SettingMusicBtn"));
        Do("click BackBtn");
        Assert.False(Shown("Settings"));
        Assert.True(Shown("PlayBtn"));
    }

    static void SetupMenu()
    {
        // The flag is set before Menu so the scene is built in the mode where the toggle buttons
        // replace the settings button.
        Scenes.SetupMenu = true;
        Menu();
    }

    [Fact]
    public void MenuTogglesSetVolumeToZeroOrOne()
    {
        PlayerPrefs.SetFloat("MusicVolume", 0.4f);
        SetupMenu();
        // The menu toggle sets volume straight to 0 or 1: music at 0.4 goes to 0, then back to 1,
        // not 0.4.
        Do("click MenuMusicBtn");
        Assert.False(UserSettings.MusicEnabled);
        Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
        Do("click MenuMusicBtn", "click MenuSoundBtn");
        Assert.Equal(1f, UserSettings.MusicVolume);
        Assert.Equal("MusicOn", Sprite("MenuMusicBtn"));
        Assert.Equal(0f, UserSettings.SoundVolume);
    }

    [Fact]
    public void SetupMenuModeHidesSettingsButton()
    {
        SetupMenu();
        Assert.False(Shown("SettingBtn"));
        Assert.True(Shown("MenuSoundBtn") && Shown("MenuMusicBtn"));
    }

    [Fact]
    public void SettingsMuteKeepsTheVolumeForUnmute()
    {
        PlayerPrefs.SetFloat("SoundVolume", 0.6f);
        Menu();
        // The settings mute moves the slider to 0 but keeps 0.6 to restore on unmute; after the
        // menu is reopened that kept value is gone and unmute gives 1.
        Do("click SettingBtn", "click SettingSoundBtn");
        Assert.Equal(0f, One<Slider>("SoundSlider").value);
        Assert.False(UserSettings.SoundEnabled);
        Do("click SettingSoundBtn");
        Assert.Equal(0.6f, UserSettings.SoundVolume);
        Assert.True(UserSettings.SoundEnabled);
        Do("click SettingSoundBtn");
        Menu();
        Do("click SettingBtn", "click SettingSoundBtn");
        Assert.Equal(1f, UserSettings.SoundVolume);
    }

    [Fact]
    public void VolumeSliderStoresVolumeAndZeroMeansOff()
    {
        Menu();
        Do("click SettingBtn", "slider MusicSlider 0.3");
        // The slider value is saved and checked to three decimals, and 0 turns music off with the
        // button sprite following.
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"), 3);
        Assert.True(UserSettings.MusicEnabled);
        Do("slider MusicSlider 0");
        Assert.False(UserSettings.MusicEnabled);
        Assert.Equal("MusicOff", Sprite("SettingMusicBtn"));
    }

    [Fact]
    public void PlayShowsLoadingThenBattle()
    {
        Menu();
        Do("click PlayBtn", "wait 0.2");
        Assert.Equal("loading", Application.loadedLevelName);
        Do("wait 1");
        Assert.Equal("loca_1", Application.loadedLevelName);
    }

    [Fact]
    public void SwatchMarksColourAndSavesItOnlyWhenOwned()
    {
        // With ColorCar_11 and ColorCar_13 set, Color3 and Color1 are saved to ColorCar_1, while
        // Color2 is not and shows the buy button instead.
        PlayerPrefs.SetInt("ColorCar_11", 1);
        PlayerPrefs.SetInt("ColorCar_13", 1);
        Menu();
        Do("click Color3");
        Assert.True(Program.Find<Transform>("Selected").Single().parent.name == "Color3");
        // Only the third of four frames, the clicked one, uses the selected sprite.
        Assert.Equal(new[] { "Frame", "Frame", "FrameSelected", "Frame" }, Program.Find<Image>("Frame").Select(i => i.sprite.name));
        // Clicking also paints the first car material with the swatch colour.
        Assert.Equal(new Color(0f, 0.4f, 1f).ToString(), CommonComponents.Instance.matCar[0].color.ToString());
        Assert.Equal(3, PlayerPrefs.GetInt("ColorCar_1"));
        Assert.False(Shown("BuyColorBtn"));
        Do("click Color2");
        Assert.Equal(3, PlayerPrefs.GetInt("ColorCar_1"));
        Assert.True(Shown("BuyColorBtn"));
        Do("click Color1");
        Assert.Equal(1, PlayerPrefs.GetInt("ColorCar_1"));
    }

    [Fact]
    public void MoneyShowsTheSavedTotal()
    {
        PlayerPrefs.SetInt("MyMoney", 250);
        Menu();
        Assert.Equal("250", Text("Money"));
    }
}
