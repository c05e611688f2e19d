using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start, with the save in a folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Application.persistentDataPath = folder;
        UnityEngine.Random.InitState(1);
        Advertisement.result = ShowResult.Finished;
        Agentscript.isRageMode = false;
    }

    // A first launch, then, where the save is set, a later launch that loads it.
    protected string Launch(bool phone = false, Action<SaveData> save = null)
    {
        string screen = Program.Launch(phone);
        if (save == null)
        {
            return screen;
        }
        var controller = Find<SaveDataController>();
        save(controller.MySaveDataInUnity);
        controller.Save();
        return Program.Launch(phone);
    }

    protected static string Run(params string[] commands)
    {
        return commands.Select(Program.Run).ToList().Last();
    }

    protected static T Find<T>()
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameObject Part(string name)
    {
        return PlayerLoop.sceneObjects.First(o => o.name == name);
    }

    protected SaveData Saved()
    {
        using var file = File.OpenRead(Path.Combine(folder, "mole.man"));
        return (SaveData)new BinaryFormatter().Deserialize(file);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }
}
