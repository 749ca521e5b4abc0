/*
 * Drives the main menu through host clicks and frames, then checks saved settings, scene loads,
 * the opened URL, the quit request and the loading overlay. A test that needs saved values writes
 * them through Play.Save before building the menu.
 */
using System.Linq;
using UnityEngine;
using static Program;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void SettingsDefaultToOnFollowTheirPrefsAndTheMusicButtonSavesTheOpposite()
    {
        Save("SoundOn=False");
        MainMenue menu = Scenes.Menu();
        Host.Frame(Step);
        Assert.Equal("True", PlayerPrefs.GetString("MusicOn"));
        Assert.True(menu.music.activeSelf);
        Assert.False(menu.sound.activeSelf);
        // MusicOn is unset, so it reads back as True; the saved SoundOn=False hides the sound
        // object, and the music-on label is drawn once.
        Assert.Single(Drawn(menu.musicOnText));

        // The click at (150, 600) is the music toggle; the saved value flips on the next frame,
        // and the music object hides one frame after that.
        Host.Click(150, 600);
        Host.Frame(Step);
        Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
        Assert.Single(Drawn(menu.musicOffText));
        Host.Frame(Step);
        Assert.False(menu.music.activeSelf);

        // Reassigning the path, the step Save takes after writing the file, and then reading again
        // checks that both values still come back False.
        PlayerPrefs.path = PlayerPrefs.path;
        Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
        Assert.Equal("False", PlayerPrefs.GetString("SoundOn"));
    }

    [Fact]
    public void PlayShowsTheAdAndLoadsSceneOneUnderTheOverlay()
    {
        MainMenue menu = Scenes.Menu();
        Host.Frame(Step);
        Host.Click(1000, 300);
        string log = Logged(() => Host.Frame(Step));
        Assert.Contains("LeadboltAd", log);
        Assert.Contains(Host.gui, d => d.kind == "Label" && (string)d.content == "Loading...");
        Assert.Equal(1, Application.loadedLevel);
        // Loading scene 1 destroys the menu, so it equals null under the stub's rule; Music goes
        // too, while Loading stays.
        Assert.True(menu == null);
        Assert.True(GameObject.Find("Music") == null);
        Assert.True(GameObject.Find("Loading") != null);
    }

    [Theory]
    [InlineData("0", 1)]
    [InlineData("1", 2)]
    [InlineData("2", 3)]
    [InlineData("3", 0)]
    public void ContinueLoadsTheSceneAfterTheSavedLevel(string level, int scene)
    {
        Save("level=" + level);
        Scenes.Menu();
        Host.Frame(Step);
        Host.Click(1000, 400);
        Host.Frame(Step);
        Assert.Equal(scene, Application.loadedLevel);
        // A saved level of 3 wraps to scene 0, which brings the menu back.
        Assert.Equal(scene == 0, GameObject.Find("Menu") != null);
    }

    [Fact]
    public void MoreOpensTheStoreAndQuitAsksToQuit()
    {
        Scenes.Menu();
        Host.Frame(Step);
        Host.Click(1000, 500);
        Host.Frame(Step);
        Assert.Equal("https://play.google.com/store/search?q=draneren&c=apps&hl=en", Host.openedURL);
        Assert.False(Host.quitRequested);
        Host.Click(1000, 600);
        Host.Frame(Step);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void TheLoadingOverlayShowsOnlyWhileALevelLoads()
    {
        Screen.width = 800;
        Screen.height = 480;
        LoadingPageNext loading = new GameObject("Loading").AddComponent<LoadingPageNext>();
        loading.m_LoadingScreen = Scenes.Blank();
        Host.Frame(Step);
        Assert.Empty(Host.gui);

        LoadingPageNext.LoadLevel(2);
        Host.Frame(Step);
        // The overlay fills the 800 x 480 screen, and the 100 x 24 label is centred: (800 - 100) /
        // 2 = 350 and (480 - 24) / 2 = 228.
        Assert.Equal(new[] { new Rect(0, 0, 800, 480) }, Drawn(loading.m_LoadingScreen));
        Assert.Equal(new[] { new Rect(350, 228, 100, 24) }, Drawn("Loading..."));
        Assert.Equal(2, Application.loadedLevel);
        Host.Frame(Step);
        Assert.Empty(Host.gui);
    }
}
