/*
 * Drives the game through the host's commands to check debug mode: runs of five secret taps switch
 * it and its saved DebugEnabled preference, the debug panel lists the five hidden items and marks
 * one found in its toggle, the score and the item file, and the next-level button leads to the
 * second phase, whose panel names the tracked marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 11, debug mode: the secret button, the phase debug panel and the next-level button.</summary>
public class DebugTests : Play
{
    void Taps(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Run("click Segreto");
        }
    }

    [Fact]
    public void Job11_SecretTapsSwitchDebugAndThePanelMarksItemsFound()
    {
        // Four taps, a four-frame pause and one more tap must leave debug off, so the pause breaks
        // the run of five.
        Taps(4);
        Frames(4);
        Taps(1);
        Assert.False(MainController.Instance.DebugOn);
        Taps(5);
        Assert.True(MainController.Instance.DebugOn);
        Taps(5);
        Assert.False(MainController.Instance.DebugOn);
        Assert.Contains("DebugEnabled\tint\t0", File.ReadAllText(Saved.File("PlayerPrefs.txt")));
        Taps(5);
        Assert.Contains("DebugEnabled\tint\t1", File.ReadAllText(Saved.File("PlayerPrefs.txt")));

        NewGame();
        Run("click Debug");
        Assert.Equal(new[] { "PC", "Stampante", "Telefono", "TV", "Floppy" },
            Engine.ActiveObjects.Where(go => go.GetComponent<FakeFinder>() != null).Select(go => go.name));
        var since = DateTime.UtcNow;
        Run("click PC");
        Assert.True(Find<Toggle>("PC").isOn);
        Assert.Equal("1/5", Find<Text>("Punteggio").text);
        Assert.True(Saved.WaitForItems(since));
        using (var file = File.OpenRead(Saved.File("vintage_items.dat")))
        {
            Assert.True(((List<Item>)new BinaryFormatter().Deserialize(file)).Single(item => item.Name == "PC").Found);
        }

        Run("click Menu", "click Livello successivo");
        Frames(5);
        Assert.Equal("Fase2", Scene);
        Run("track robot");
        Frames(0.3f);
        Run("click Debug");
        Assert.Equal("Current Marker: robot", Find<Text>("Marker").text);
    }
}
