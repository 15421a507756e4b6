using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game from a fresh install as the player plays it: its scenes and its commands, with
/// frames stepped without waiting. What the player prints is kept in Output.
/// </summary>
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        // A save that the last test asked for must land before the new install, not fill it: its
        // flag clears as the write begins, which takes a few milliseconds.
        var saveRequested = typeof(ItemsModel).GetField("saveRequested", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        System.Threading.SpinWait.SpinUntil(() => !(bool)saveRequested.GetValue(ItemsModel.Instance), 5000);
        System.Threading.Thread.Sleep(100);
        foreach (var file in Directory.GetFiles(Application.persistentDataPath))
        {
            File.Delete(file);
        }
        Console.SetOut(TextWriter.Synchronized(output));
        Engine.Restart();
        Player.Start();
    }

    protected string Output => output.ToString();

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Runs player commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int start = Output.Length;
        foreach (var command in commands)
        {
            Player.Run(command);
        }
        return Output.Substring(start);
    }

    protected static void Frames(float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameLength; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>The first active T on an object of that name.</summary>
    protected static T Find<T>(string name) where T : Component
    {
        return Engine.ActiveObjects.Where(go => go.name == name).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    protected static int Shown(string name) => Engine.ActiveObjects.Count(go => go.name == name);

    protected static int Showing(string text) => Engine.ActiveObjects.Count(go => go.GetComponent<Text>()?.text == text);

    protected static Item Item(string name, ItemType type) => ItemsModel.Instance.GetItemByName(name, type);

    /// <summary>The application is closed and started again.</summary>
    protected static void Restart()
    {
        Application.Quit();
        Engine.Restart();
        Player.Start();
    }

    /// <summary>New game, through the loading scene and the phase's help slides.</summary>
    protected void NewGame()
    {
        Run("click Nuova partita");
        Frames(5);
    }

    protected void FindItems(params string[] markers)
    {
        foreach (var marker in markers)
        {
            Run("track " + marker);
            Frames(0.3f);
            Run("lose " + marker);
        }
    }

    /// <summary>The marker that carries the tech item of that name.</summary>
    protected static string TechMarker(string itemName)
    {
        return Scenes.TechKeys[ItemsModel.Instance.GetItemList(ItemType.Tech).FindIndex(item => item.Name == itemName)];
    }

    /// <summary>Tracks the marker of the shown tech target, count times.</summary>
    protected void FindTargets(int count)
    {
        for (int i = 0; i < count; i++)
        {
            FindItems(TechMarker(Find<Text>("Cerca").text));
        }
    }

    /// <summary>Plays a new game through both hunts up to the dragon.</summary>
    protected void PlayToDrago()
    {
        NewGame();
        HuntToDrago();
    }

    /// <summary>Plays both hunts from Fase1, after its help, up to the dragon.</summary>
    protected void HuntToDrago()
    {
        FindItems(Scenes.VintageKeys);
        Frames(12);
        FindTargets(5);
        Frames(12);
    }
}
