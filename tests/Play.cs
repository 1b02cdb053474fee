using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's own scenes and drives them with the start's commands.</summary>
public abstract class Play
{
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Engine.quitRequested = false;
        UnityPurchasing.paidForTests = false;
        Engine.Out = log;
    }

    protected static void Load(int scene)
    {
        Engine.Load(scene);
        Engine.Step(Commands.FrameSeconds);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    /// <summary>A race as the menu leaves it: the keys saved, the tutorial seen, the start panel closed.</summary>
    protected static void Race(int mode, int level, int quickMode = 0)
    {
        PlayerPrefs.SetInt("demo", 1);
        PlayerPrefs.SetInt("GameMode", mode);
        PlayerPrefs.SetInt("QuickRaceMode", quickMode);
        PlayerPrefs.SetInt(mode == 2 ? "FreeDriveLevel" : mode == 1 ? "unlocklevel" + (quickMode + 1) : "unlocklevel", level);
        Load(2);
        Run("click GameManagerGP.startButton");
    }

    /// <summary>The player passes each checkpoint of a race level, after the given number of opponents took the final one.</summary>
    protected static void FinishRace(string level, int opponentsFirst)
    {
        for (int j = 0; j < Scenes.Checkpoints - 1; j++) Run("enter Car0 " + level + "C" + j);
        for (int k = 1; k <= opponentsFirst; k++) Run("enter " + level + "O" + k + " " + level + "C3");
        Run("enter Car0 " + level + "C3", "wait 3.1");
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
}
