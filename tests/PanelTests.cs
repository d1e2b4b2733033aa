/*
 * Tests the Pause, GameOver and Finish panels inside a level and the scene loads they start.
 * WaitForScene notices a finished reload by a new main camera. Board reads a panel's score lines,
 * so each test can step from one scene into the next and check what was stored.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>Waits until the scene has been loaded anew and has started.</summary>
    static void WaitForScene(string scene)
    {
        // A reload replaces the main camera. The loop waits, for at most 300 frames of 1/60 s,
        // until Camera.main differs, and two more frames let the new scene start before its name
        // is checked.
        Camera old = Camera.main;
        for (int i = 0; i < 300 && Camera.main == old; i++) Engine.Step(1 / 60f);
        Program.Wait(2 / 60f);
        Assert.Equal(scene, Engine.scene);
    }

    static string Board(string panel, int line) { return Obj(panel).transform.GetChild(0).GetChild(line).GetComponent<UnityEngine.UI.Text>().text; }

    [Fact]
    public void PauseStopsTimeAndContinueHidesThePanel()
    {
        EnterLevel(1);
        Run("PauseClick", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Show", State("Pause"));
        // With timeScale at 0, the countdown stays at its starting 240.
        Assert.Equal("240", Text("TimeText"));
        Run("ContinueClick", "wait 2.9");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Hiden", State("Pause"));
        Run("wait 0.2");
        Assert.Null(Obj("Pause"));

        // On Android, Escape in a level opens the pause panel again.
        Run("platform Android", "key Escape");
        Assert.NotNull(Obj("Pause"));
    }

    [Fact]
    public void RestartReloadsTheLevelAndMenuLoadsTheMainMenu()
    {
        EnterLevel(1);
        GameManager first = Find<GameManager>();
        Run("RestartClick", "wait 2.8");
        // Restart waits before reloading, so at 2.8 s the old GameManager is still the live one.
        Assert.Same(first, Find<GameManager>());
        WaitForScene(Utils.GAME_PLAY_SCENE_NAME);
        Assert.NotSame(first, Find<GameManager>());
        Run("MainMenuClick");
        WaitForScene(Utils.MAIN_MENU_SCENE_NAME);
    }

    [Fact]
    public void GameOverKeepsTheHigherScorePostsItAndResetsTheScore()
    {
        // The stored maximum of 200 beats this run's 50 from one coin, so 200 is both shown and
        // posted. The replay later scores 250 + 50 = 300, which becomes the new high score.
        DataStorage.put(Global._pf_max_score, 200);
        DemoScene player = EnterLevel(1);
        Run("UpdateCoin", "GameoverClick");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Score: 50", Board("GameOver", 0));
        Assert.Equal("HighScore: 200", Board("GameOver", 1));
        Assert.Equal("0", DataStorage.get(Utils.KEY_SCORE));
        // The server's get URL answers the stored score for this device.
        Assert.Equal("200", new WWW(Global.url_get + SystemInfo.deviceUniqueIdentifier).text);
        Run("wait 2.1");
        Assert.Equal("Show", State("GameOver"));

        Run("GameOverReplayClick");
        WaitForScene(Utils.GAME_PLAY_SCENE_NAME);
        Assert.Equal("3", DataStorage.get(Utils.LIFE_DEFAULT));
        Find<DemoScene>().Score = 250;
        Run("UpdateCoin", "GameoverClick");
        Assert.Equal("HighScore: 300", Board("GameOver", 1));
        Run("GameOverMainMenClick");
        WaitForScene(Utils.MAIN_MENU_SCENE_NAME);
    }

    [Fact]
    public void FinishOpensTheNextLevelUpToTheLastMapAndKeepsTheScore()
    {
        EnterLevel(1);
        Run("UpdateCoin", "FinishClick");
        Assert.Same(Find<UIManager>().auFinish, SoundManager.instance.Sound.clip);
        Assert.Equal("2", DataStorage.get(Utils.KEY_OPEN_LEVEL));
        Assert.Equal("Score: 50", Board("Finish", 0));
        Assert.Equal("HighScore: 50", Board("Finish", 1));
        Assert.Equal("50", DataStorage.get(Utils.KEY_SCORE));
        Run("wait 2.1");
        Assert.Equal("Show", State("Finish"));

        Run("NextLevelClick");
        WaitForScene(Utils.GAME_PLAY_SCENE_NAME);
        Assert.Equal("Lv : 2", Text("Level"));
        Assert.Equal("50", Text("ScoreText"));
        // With 30 both opened and selected, finishing and taking the next level leaves both at 30.
        DataStorage.put(Utils.KEY_OPEN_LEVEL, "30");
        DataStorage.put(Utils.KEY_SELECTED_LEVEL, "30");
        Run("FinishClick", "NextLevelClick");
        Assert.Equal("30", DataStorage.get(Utils.KEY_OPEN_LEVEL));
        Assert.Equal("30", DataStorage.get(Utils.KEY_SELECTED_LEVEL));

        // Replay from the finish panel resets the lives to 3 even when only one is left.
        DataStorage.put(Utils.LIFE_DEFAULT, "1");
        Run("wait 3.5", "FinishClick", "FinishReplayClick");
        Assert.Equal("3", DataStorage.get(Utils.LIFE_DEFAULT));
        WaitForScene(Utils.GAME_PLAY_SCENE_NAME);
    }

    [Fact]
    public void ScoreTextCountsUpOneAtATime()
    {
        EnterLevel(1);
        // A change of 3 is shown one step per frame: 1 after one frame, 3 after two more.
        Find<UIManager>().UpdateScore(3);
        Engine.Step(1 / 60f);
        Assert.Equal("1", Text("ScoreText"));
        Program.Wait(2 / 60f);
        Assert.Equal("3", Text("ScoreText"));
    }
}
