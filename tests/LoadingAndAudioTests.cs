/*
 * Xunit facts for the loading screen, text localization and the two audio players: each opens the
 * menu through Menu, drives it with Do, and checks labels, the current music track and the sounds
 * queued on the SoundPlayer's AudioSource. Music checks depend on timed waits, since tracks fade
 * in, fade out and are replaced over several seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingAndAudioTests : Play
{
    [Fact]
    public void LoadingScreenCountsUpThenTheLevelFollows()
    {
        Menu();
        Do("click PlayBtn", "wait 0.5");
        Assert.StartsWith("Loading: ", Text("LoadText"));
        // Half a second into loading the slider must sit between 0.001 and 0.004, and one more
        // second brings up the level's GameController.
        Assert.InRange(One<Slider>("LoadSlider").value, 0.001f, 0.004f);
        Do("wait 1");
        Assert.NotNull(GameController.Instance);
    }

    [Fact]
    public void LabelsAreTranslatedShownAndUpperCased()
    {
        // Scenes.Built runs once the scene is built; here it adds a label whose key has no
        // translation, and that label must keep its text as is.
        Scenes.Built = scene =>
        {
            GameObject stray = new GameObject("Stray");
            stray.AddComponent<Text>().text = "no_such_key";
            stray.AddComponent<LocalizeUIText>();
        };
        Menu();
        Text play = One<Text>("Label");
        Assert.Equal("Play", play.text);
        Assert.True(play.enabled);
        // A translated label loses its LocalizeUIText component, and the Title label comes out
        // upper-cased.
        Assert.Null(play.GetComponent<LocalizeUIText>());
        Assert.Equal("CAR COMBAT", Text("Title"));
        Assert.Equal("no_such_key", Text("Stray"));
    }

    [Fact]
    public void LocalizedLabelTranslatesOnce()
    {
        Menu();
        Do("click SettingBtn", "wait 0.1");
        LocalizedUILabel title = Program.Find<LocalizedUILabel>("Title").Single();
        Assert.Equal("Settings", title.text);
        // A key written into the label after its first translation stays untranslated.
        title.text = "menu_back";
        Do("wait 0.1");
        Assert.Equal("menu_back", title.text);
    }

    [Fact]
    public void MusicFollowsTheSceneAndPlaysOn()
    {
        Menu();
        CustomMusicSource first = MusicPlayer.Instance.current_track;
        Assert.Equal("menu_theme", first.Clip.name);
        // By 4.2 s the first track object is destroyed, and a new one plays the same menu theme.
        Do("wait 4.2");
        Assert.False(first);
        Assert.Equal("menu_theme", MusicPlayer.Instance.current_track.Clip.name);
        AudioClip win = (AudioClip)Resources.Load("Sounds/win");
        MusicPlayer.Instance.Play(win);
        Assert.Equal(win, MusicPlayer.Instance.current_track.Clip);
        // 1.6 s after switching to the win clip only one CustomMusicSource remains, because the
        // old one has faded out.
        Do("wait 1.6");
        Assert.Single(Object.FindObjectsOfType<CustomMusicSource>());
        Do("click PlayBtn", "wait 4");
        Assert.Equal("battle_theme", MusicPlayer.Instance.current_track.Clip.name);
        Do("click MenuButton", "wait 2");
        Assert.DoesNotContain(Log, line => line.StartsWith("Error: "));
    }

    [Fact]
    public void TrackFadesAndFollowsMusicSettings()
    {
        Menu();
        AudioSource track = MusicPlayer.Instance.current_track.GetComponent<AudioSource>();
        // A new track starts quiet, between 0.01 and 0.2, reaches 1 by 1.5 s and is fading,
        // between 0.5 and 0.99, by 2.7 s.
        Assert.InRange(track.volume, 0.01f, 0.2f);
        Do("wait 1.5");
        Assert.Equal(1f, track.volume);
        Do("wait 1.2");
        Assert.InRange(track.volume, 0.5f, 0.99f);
        Do("wait 1.5");
        track = MusicPlayer.Instance.current_track.GetComponent<AudioSource>();
        Do("wait 1.5");
        // Turning music off fades the playing track to 0 over about 2 s, while turning it on sets
        // 1 at once, and a volume of 0.5 also applies at once.
        UserSettings.SetMusicEnabled(false);
        Do("wait 0.5");
        Assert.True(track.volume < 1f && track.isPlaying);
        Do("wait 1.5");
        Assert.Equal(0f, track.volume);
        UserSettings.SetMusicEnabled(true);
        Assert.Equal(1f, track.volume);
        UserSettings.SetMusicVolume(0.5f);
        Assert.Equal(0.5f, track.volume);
        UserSettings.SetMusicEnabled(false);
        // With music switched off before the battle loads, the new track starts at 0.
        Do("click PlayBtn", "wait 4");
        Assert.Equal(0f, MusicPlayer.Instance.current_track.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void SoundPlayerPlaysByNameOrPartAndScalesVolume()
    {
        Menu();
        SoundPlayer sounds = SoundPlayer.Instance;
        AudioSource source = sounds.GetComponent<AudioSource>();
        sounds.Play("win", 1f);
        sounds.Play("hit", 1f);
        sounds.Play("nothing", 1f);
        // Play accepts a full name or a prefix such as 'hit', and an unknown name queues nothing,
        // so only two one-shots play.
        Assert.Equal(new[] { "win", "hit" }, source.PlayingOneShots.Select(s => s.Item1.name.Substring(0, 3)));
        Assert.StartsWith("shot", SoundPlayer.GetRandomClip("shot").name);
        Assert.Null(SoundPlayer.GetRandomClip("nothing"));
        UserSettings.SetSoundVolume(0.8f);
        sounds.PlayClick();
        // PlayClick uses the sound volume set just before it, 0.8.
        Assert.Equal(0.8f, source.PlayingOneShots.Last().Item2);
        AudioSource spot = sounds.Play3D("explosion", new Vector3(5f, 0f, 0f));
        Do("wait 0.1");
        Assert.True(spot.isPlaying);
        Do("wait 0.5");
        // The 3D source is gone 0.6 s after it starts.
        Assert.False(spot);
        UserSettings.SetSoundEnabled(false);
        sounds.Play("lose", 1f);
        // With sound off, Play3D returns null and Play queues nothing.
        Assert.Null(sounds.Play3D("explosion", Vector3.zero));
        Assert.False(Sounding("lose"));
    }
}
