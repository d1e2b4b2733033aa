using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh on a first run, with its own score server.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly ScoreServer server = new ScoreServer();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Program.UseServer(server.url);
        Program.Start();
    }

    public void Dispose() { server.Dispose(); }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Program.Run(command));
    }

    protected static GameObject Obj(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }

    protected static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static string State(string name) { return Obj(name).GetComponent<Animator>().state; }

    /// <summary>Picks the level in the menu and waits until its scene has started.</summary>
    protected static DemoScene EnterLevel(int level = 1)
    {
        Run("PlayClick", "wait 1.5", "level " + level);
        while (Engine.scene != Utils.GAME_PLAY_SCENE_NAME) Engine.Step(1 / 60f);
        Program.Wait(2 / 60f);
        return Find<DemoScene>();
    }

    /// <summary>Puts the player at a place of the level, standing on what is under it.</summary>
    protected static DemoScene Teleport(float x, float y = -4.5f)
    {
        DemoScene player = Find<DemoScene>();
        player.transform.position = new Vector3(x, y);
        return player;
    }
}
