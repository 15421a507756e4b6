using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The saved data of a test run: its own folder, and waits for ItemsModel's deferred save.</summary>
static class Saved
{
    [ModuleInitializer]
    internal static void UseOwnFolder()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
    }

    public static string File(string name) => Path.Combine(Application.persistentDataPath, name);

    /// <summary>Waits (in real time) until the item files are written again after a save was asked for.</summary>
    public static bool WaitForItems(DateTime since)
    {
        for (int i = 0; i < 100 && System.IO.File.GetLastWriteTimeUtc(File("tech_items.dat")) <= since; i++)
        {
            Thread.Sleep(50);
        }
        return System.IO.File.GetLastWriteTimeUtc(File("tech_items.dat")) > since;
    }
}
