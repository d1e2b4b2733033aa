/*
 * Drives the main menu scene from a first run. It covers panels animating between "Show" and
 * "Hiden", volumes kept in DataStorage and applied to SoundManager, the level selector, the
 * HackTest unlock, level loading and the Android back key. Wait pairs such as 1.1 then 0.2 seconds
 * put one check on each side of the moment a panel's animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuOpensAndStoresOrAppliesTheVolumes()
    {
        // These are the first-run values, since GameTest wipes PlayerPrefs before starting.
        Assert.Equal("1", DataStorage.get(Utils.KEY_MUSIC));
        Assert.Equal("1", DataStorage.get(Utils.KEY_SOUND));
        Assert.Equal("Show", State("MainMenu"));

        DataStorage.put(Utils.KEY_MUSIC, "0.25");
        DataStorage.put(Utils.KEY_SOUND, "0.75");
        // Starting again without a wipe shows that the stored volumes are applied at startup, not
        // only from the settings panel.
        Program.Start();
        Assert.Equal(0.25f, SoundManager.instance.Music.volume);
        Assert.Equal(0.75f, SoundManager.instance.Sound.volume);
    }

    [Fact]
    public void PlayShowsLevelSelectAfterTheAnimationAndBackReturns()
    {
        Run("PlayClick", "wait 1.1");
        Assert.Equal("Hiden", State("MainMenu"));
        Assert.Null(Obj("SelectLevel"));
        Run("wait 0.2");
        Assert.NotNull(Obj("SelectLevel"));

        Run("LevelBackClick", "wait 1.1");
        Assert.Equal("Hiden", State("SelectLevel"));
        Run("wait 0.2");
        Assert.Null(Obj("SelectLevel"));
        Assert.Equal("Show", State("MainMenu"));
    }

    [Fact]
    public void SettingsShowTheStoredVolumesAndStoreTheSliders()
    {
        Run("SettingClick");
        Assert.Equal(1f, Find<UIManagerScript>().slidMusic.value);
        Run("wait 1.3");
        Assert.Equal("Show", State("Setting"));

        Run("slider slidMusic 0.5", "slider slidSound 0.2", "OKSettingClick", "wait 1.3");
        Assert.Equal("0.5", DataStorage.get(Utils.KEY_MUSIC));
        Assert.Equal("0.2", DataStorage.get(Utils.KEY_SOUND));
        Assert.Equal(0.5f, SoundManager.instance.Music.volume);
        Assert.Equal(0.2f, SoundManager.instance.Sound.volume);
        Assert.Null(Obj("Setting"));
        Assert.Equal("Show", State("MainMenu"));
    }

    [Fact]
    public void HighScorePanelOpensAndGoesBack()
    {
        Run("HighscoreClick", "wait 1.3");
        Assert.Equal("Show", State("HightScore"));
        Run("HighScoreBackClick", "wait 1.3");
        Assert.Null(Obj("HightScore"));
        Assert.Equal("Show", State("MainMenu"));
    }

    [Fact]
    public void ExitHidesTheMenuAndQuitsWithoutAnAd()
    {
        Run("ExitClick", "wait 1.1");
        Assert.Equal("Hiden", State("MainMenu"));
        // The quit is recorded only when the hide animation ends, between 1.1 and 1.3 seconds
        // after the click.
        Assert.False(Application.hasQuit);
        Run("wait 0.2");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void NinthHackTestOpensThirtyLevels()
    {
        // Eight calls store nothing. The ninth stores the "Test" key, after which level 30 can be
        // picked.
        for (int i = 0; i < 8; i++) Run("HackTest");
        Assert.False(DataStorage.exist("Test"));
        Run("HackTest", "PlayClick", "wait 1.5");
        Assert.Equal("Test", DataStorage.get("Test"));
        Assert.Null(Program.Run("level 30"));
    }

    [Fact]
    public void LevelSelectLabelsTheOpenLevelsFifteenToAPage()
    {
        DataStorage.put(Utils.KEY_OPEN_LEVEL, "17");
        Run("PlayClick", "wait 1.5");
        Assert.NotNull(Obj("Page1"));
        Assert.Equal("17", Obj("Level17").transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        // Level 18 lies past the opened 17, so its label child is inactive and picking it makes
        // Program.Run return a message.
        Assert.Null(Obj("Level18").transform.GetChild(0).gameObject.activeInHierarchy ? Obj("Level18") : null);
        Assert.NotNull(Program.Run("level 18"));
    }

    [Fact]
    public void LevelButtonStoresTheLevelAndLoadsTheGameAfterThreeSeconds()
    {
        Run("PlayClick", "wait 1.5", "level 1");
        Assert.Equal("1", DataStorage.get(Utils.KEY_SELECTED_LEVEL));
        Assert.Equal("3", DataStorage.get(Utils.LIFE_DEFAULT));
        Assert.Equal("Loading...", Text("LoadingText"));
        float alpha = Obj("LoadingText").GetComponent<Text>().color.a;
        Run("wait 0.5");
        // The alpha differs half a second later, so the loading text is fading.
        Assert.NotEqual(alpha, Obj("LoadingText").GetComponent<Text>().color.a);
        Run("wait 2.3");
        // The scene switches between 2.8 and 3.1 seconds after the level click.
        Assert.Equal(Utils.MAIN_MENU_SCENE_NAME, Engine.scene);
        Run("wait 0.3");
        Assert.Equal(Utils.GAME_PLAY_SCENE_NAME, Engine.scene);
    }

    [Fact]
    public void AndroidBackKeyExits()
    {
        // Escape is ignored on the default desktop platform and exits only once the platform is
        // set to Android.
        Run("key Escape", "wait 1.3");
        Assert.False(Application.hasQuit);
        Run("platform Android", "key Escape", "wait 1.3");
        Assert.True(Application.hasQuit);
    }
}
